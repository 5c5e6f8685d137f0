/*
 * Runs a spectrometer measurement, single or as a series, inside one click handler on the UI
 * thread. After an optional Yes/No question and an optional series dialog, it sends the averages
 * and step settings when they changed. It then loops: it sends a scan command, gathers the reply
 * in short reads, classifies it, builds baseSeries and plots it on ToolPanel, queries status
 * values into cellValues, may append a row to the log file whose path is AppConfig.Culture, and
 * pauses. The isPaused field is the stop flag checked between these steps, and triggeredReply
 * makes the pass use receivedText instead of sending a scan command. Controls, timers and the
 * reception path are restored afterwards, and runFinished is set last.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

public sealed partial class MainForm : Form
{
	// Start measurement
	public void OnRunClicked(object sender, EventArgs e)
	{
		// Runs one measurement or a series on the UI thread. It locks the controls and may set
		// averages and step first. Each pass then triggers a scan, evaluates the reply,
		// plots, reads status values into the grid, logs a row and pauses. Setting isPaused stops
		// the series. rowIndexes must hold every row key used in this method.
		string response, separator, header;
		bool showItem;
		string headerText;
		string[] parts;
		string command, received;
		// Starts as the default value so the variable is assigned before any branch reads it; each
		// use below first fills it from ReadResponse.
		PortConnection.ReadResult result = default(PortConnection.ReadResult);
		response = string.Empty;
		bool continuous;
		DateTime now;
		string status;
		bool finished;
		// Number of measurements still to be taken
		int remaining = 1;
		int count;
		string filterValues, filterHeaders;
		string[] fields;
		int pauseSeconds = 0;
		int lineIndex, sampleIndex, columnIndex;
		int filterIndex;
		int zeroIndex;
		Timer waitTimer;
		// Counts finished passes. It drives the "#n" label and picks the first continuous pass as
		// footerColumn.
		int scanIndex = 0;
		continuous = false;
		showItem = false;
		double[] normalized;
		float wavelength;
		string peakLabel;
		int elapsed, timeout;
		double[] emptySamples;
		bool complete;
		// Set only when Abort is chosen in the low-exposure warning. From then on, every later
		// pass of this run skips the details panel update.
		bool skipDetails = false;
		string[] pairs;
		// In debug mode every command and reply is echoed through SidePanel.AppendOutput. This
		// makes sure ViewToolButton is checked, or focuses SidePanel when it already is.
		if (AppConfig.DebugMode)
		{
			if (!ViewToolButton.Checked)
			{
				ViewToolButton.Checked = true;
			}
			else
			{
				SidePanel.Focus();
			}
		}
		// Cleared on entry so a stop from an earlier run does not block this one. The dialog, the
		// device commands and every error branch below may set it again.
		isPaused = false;
		// idleTimer is stopped for the run and restarted at the end under the same
		// HighlightSelection condition, even when the question below skips the measurement.
		if (AppConfig.HighlightSelection)
		{
			idleTimer.Enabled = false;
			idleTimer.Stop();
		}
		// The run goes ahead unless logging is active to a path longer than three characters and
		// Language is set and differs from UnitCode. Only then is the question asked, and only a
		// No answer (the default button) skips the measurement. The restore code after this block
		// runs either way.
		if (!AppConfig.IsBusy || AppConfig.Culture.Length <= 3 || AppConfig.Language.Length <= 0 || AppConfig.Language == AppConfig.UnitCode || MessageBox.Show(this, "Is the configuration '" + AppConfig.Language + "' currently being used.\r" + Environment.NewLine + "Would you like to save the changes?", "Save", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.No)
		{
			// Disable controls during measurement
			toolStrip.Enabled = false;
			optionsGroup.Enabled = false;
			runButton.Enabled = false;
			runButton.Visible = false;
			calibrateButton.Enabled = false;
			seriesCheckBox.Enabled = false;
			AutoStartCheckBox.Enabled = false;
			ToolPanel.Enabled = false;
			ViewPanel.Enabled = false;
			TerminalPanel.Enabled = false;
			cancelButton.Enabled = true;
			cancelButton.Visible = true;
			this.Cursor = Cursors.WaitCursor;
			this.KeyPreview = false;
			// Switches off asynchronous reception for the whole run: the DataReceived path on
			// Windows, pollTimer elsewhere. Both are switched back on at the end only when
			// AutoStartCheckBox is checked.
			if (AppConfig.IsWindows)
			{
				AppConfig.Preferences.SetDataReceivedEnabled(false);
			}
			else
			{
				pollTimer.Enabled = false;
			}
			// autoTimer is restarted at the end only if the checkbox is still checked then.
			if (AutoStartCheckBox.Checked)
			{
				autoTimer.Stop();
			}
			// Defaults for one plain pass: one measurement, not continuous, no pause. The series
			// dialog may change all three.
			remaining = 1;
			continuous = false;
			pauseSeconds = 0;
			chartReady = false;
			// Anything waiting on runFinished now blocks until the final Set at the end of this
			// method.
			runFinished.Reset();
			// With triggeredReply set, this whole setup is skipped: no series dialog and no
			// averages or step command. The loop then makes a single pass on receivedText.
			if (!triggeredReply)
			{
				// Hidden during the run. It is shown again after the loop only when a series kept
				// spectra in pendingColumns.
				advancedGroup.Visible = false;
				if (seriesCheckBox.Checked)
				{
					using (OptionsDialog dialog = new OptionsDialog())
					{
						if (dialog.ShowDialog(this) == DialogResult.OK)
						{
							// RepetitionCount is the number of repetitions; zero means repeat until
							// stopped.
							remaining = AppConfig.RepetitionCount;
							// Example: RepetitionCount 3 gives three passes, and RepetitionCount 0
							// sets continuous with remaining still 0.
							if (remaining == 0)
							{
								continuous = true;
							}
							// Measure until a point in time
							if (AppConfig.SeriesEndTicks > 0L)
							{
								// An end time overrides the repetition count. The series runs
								// continuously, and the end check after each pause compares the
								// clock with SeriesEndTicks.
								remaining = 0;
								continuous = true;
								countdownLabel.Text = "Measurement";
								countdownBar.Value = 0;
								progressPanel2.Visible = true;
								countdownBar.Visible = true;
								countdownTimer.Start();
							}
							else
							{
								countdownBar.Visible = false;
							}
							// Pause between repetitions
							pauseSeconds = AppConfig.PauseSeconds;
							// pendingColumns is emptied only here, so each confirmed series starts
							// a new list of kept spectra.
							pendingColumns.Clear();
						}
						else
						{
							// Cancelling keeps the main loop from running; the averages and
							// step settings below still run.
							isPaused = true;
						}
					}
				}
				// Only perform when the averages have changed
				if (AppConfig.RetryCount != (int)averagesInput.Value)
				{
					// The number of averages is sent as two digits, e.g. 3 gives "g03". RetryCount is
					// updated only on success, so a failed set is tried again on the next run.
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "g" + averagesInput.Value.ToString("00"), ref response, 1200))
					{
						MessageBox.Show(this, "Grating couldn't be set.\r\nPlease verify your connection to the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
					}
					else
					{
						AppConfig.RetryCount = (int)averagesInput.Value;
					}
				}
				// Only perform if the step has been changed
				if (stepTrackBar.Value != (int)(AppConfig.Opacity * 10f))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("nm " + (stepTrackBar.Value / 10f).ToString("0.0").Replace(',', '.'), false);
					}
					AppConfig.Preferences.SendCommand("nm " + (stepTrackBar.Value / 10f).ToString("0.0").Replace(',', '.'));
					// Reads until a carriage return for up to 500 ms. Opacity is updated only on a
					// valid reply, so after a failure the next run sends the step again.
					result = AppConfig.Preferences.ReadResponse(500, 0, "\r", false);
					// Verify response time
					if (result.ElapsedMs >= 500)
					{
						MessageBox.Show(this, "Measuring time exceeded.\r\nPlease verify the device and retry.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
					}
					else if (result.LinkLost || result.Text.Length == 0)
					{
						MessageBox.Show(this, "Data Reading Error.\r\nPlease, disconnect and reconnect the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
					}
					else
					{
						AppConfig.Opacity = stepTrackBar.Value / 10f;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(result.Text, true);
					}
				}
			}
			// The & evaluates both sides. The start of a timed series is kept in SeriesStartTicks.
			if (AppConfig.SeriesEndTicks > 0L & continuous)
			{
				// Start time of the measurement series
				now = DateTime.Now;
				AppConfig.SeriesStartTicks = now.Ticks;
			}
			// Main repetition
			while (!isPaused)
			{
				// The progress bar is reset for each pass and moves through fixed values as the
				// pass advances.
				exportProgressBar.Value = 0;
				exportProgressBar.Visible = true;
				progressPanel.Visible = true;
				// The previous spectrum is greyed while the new one is measured. It turns red
				// again once series 0 is updated.
				if (ToolPanel.GetSeriesCount() > 0)
				{
					ToolPanel.SetSeriesColor(0, Color.Gray);
				}
				DateTime startTime = DateTime.Now;
				finished = false;
				// The label shows the 1-based pass number only for series runs, e.g. the second
				// pass shows "#2".
				statusLabel.Visible = seriesCheckBox.Checked;
				if (statusLabel.Visible)
				{
					statusLabel.Text = "#" + (scanIndex + 1).ToString();
				}
				// Chooses the scan command and the read timeout. Without manual exposure the
				// command is "nm 000000" and the timeout is MaxItems seconds; e.g. MaxItems 5
				// allows 5000 ms of reported read time.
				if (!manualExposureCheckBox.Checked)
				{
					ShowProgress(true, 100);
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("nm 000000", false);
					}
					if (!triggeredReply)
					{
						AppConfig.Preferences.SendCommand("nm 000000");
					}
					timeout = AppConfig.MaxItems * 1000;
				}
				else if (ModeComboBox.SelectedIndex == 0)
				{
					if (!triggeredReply)
					{
						command = "nm " + SpeedTrackBar.Value.ToString("0.000").Replace(',', '.');
						if (AppConfig.DebugMode)
						{
							SidePanel.AppendOutput(command, false);
						}
						AppConfig.Preferences.SendCommand(command);
					}
					// SpeedTrackBar.Value / 1000 is integer division. Example: 20000 with 3
					// averages gives (20 + 150) * 3 + 1000 = 1510 ms timeout. The progress bar gets 510
					// ms, without the 1000 ms margin.
					timeout = (SpeedTrackBar.Value / 1000 + 150) * (int)averagesInput.Value + 1000;
					ShowProgress(false, (SpeedTrackBar.Value / 1000 + 150) * (int)averagesInput.Value);
				}
				else
				{
					if (!triggeredReply)
					{
						// With "nm/min" in DeviceModel the value is scaled by 1000 and sent with
						// three decimals, so 100 becomes "nm 100000.000". Otherwise it is sent as
						// an integer, "nm 100".
						if (AppConfig.DeviceModel.Contains("nm/min"))
						{
							command = "nm " + (SpeedTrackBar.Value * 1000).ToString("0.000").Replace(',', '.');
						}
						else
						{
							command = "nm " + SpeedTrackBar.Value.ToString("0");
						}
						if (AppConfig.DebugMode)
						{
							SidePanel.AppendOutput(command, false);
						}
						AppConfig.Preferences.SendCommand(command);
					}
					// Example: 100 with 2 averages gives (100 + 300) * 2 + 1000 = 1800 ms timeout.
					// The progress bar uses (100 + 150) * 2 = 500 ms.
					timeout = (SpeedTrackBar.Value + 300) * (int)averagesInput.Value + 1000;
					ShowProgress(false, (SpeedTrackBar.Value + 150) * (int)averagesInput.Value);
				}
				// Read spectrum data
				elapsed = 0;
				complete = false;
				status = string.Empty;
				// When triggeredReply is set, no scan command is sent, and the text already in
				// receivedText is evaluated as the reply.
				if (!triggeredReply)
				{
					received = string.Empty;
				}
				else
				{
					received = receivedText;
				}
				// Reads in 100 ms slices and sums the reported time against timeout. The loop ends
				// on an end keyword, on timeout or on a matched read. In continuous mode without
				// StopOnError, the last two only end this pass instead of stopping the run.
				do
				{
					// If ReadResponse throws, the run stops with a message and the loop is left at
					// once. The "notool" block further down is not reached on this path.
					try
					{
						result = AppConfig.Preferences.ReadResponse(100, 0, "\r", false);
					}
					catch
					{
						MessageBox.Show(this, "Data Reading Error." + Environment.NewLine + "Please, disconnect and reconnect the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					elapsed = elapsed + result.ElapsedMs;
					// received accumulates across slices, so a keyword split over two reads still
					// matches.
					received += result.Text;
					// The keyword test comes before the time test, so a reply that ends on the
					// same slice that reaches the timeout still counts as complete. "OVERFLOW" is
					// matched case-sensitively, the others in upper case. "E129" and "E13F" end
					// the read but match no branch of the evaluation below except the last one.
					if (received.Contains("OVERFLOW") || received.ToUpper().Contains("TIMEOUT") || received.ToUpper().Contains("ERROR") || received.ToUpper().Contains("E129") || received.ToUpper().Contains("E13F"))
					{
						complete = true;
					}
					else if (elapsed >= timeout)
					{
						// In a continuous run without StopOnError, a timeout only marks the pass
						// finished, and the reply is still evaluated below.
						if (!continuous || AppConfig.StopOnError)
						{
							MessageBox.Show(this, "Measuring time exceeded.\r\nPlease verify the device and retry.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							// Stop spectrometer
							AppConfig.Preferences.SendCommand("notool");
							isPaused = true;
							break;
						}
						finished = true;
					}
					else if (result.LinkLost)
					{
						if (!continuous || AppConfig.StopOnError)
						{
							// The message depends on the text received so far, e.g. a partial
							// reply containing "lamp" gives the device message instead of the
							// reading error.
							if (received.ToLower().Contains("lamp"))
							{
								MessageBox.Show(this, "No supported device connected." + Environment.NewLine + "Please disconnect and start again.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							}
							else if (received.ToLower().Contains("true"))
							{
								MessageBox.Show(this, "No supported device connected.\r\nPlease disconnect and start again.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							}
							else
							{
								MessageBox.Show(this, "Data Reading Error.\r\nPlease, disconnect and reconnect the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							}
							isPaused = true;
							break;
						}
						finished = true;
					}
					// Every stop set inside this loop breaks before reaching this point, so this
					// block runs only when isPaused was set elsewhere during the reads. The device
					// is sent "notool" (failures ignored), then one long read with a 120000 ms
					// limit is made before leaving.
					if (isPaused)
					{
						try
						{
							// Stop spectrometer
							AppConfig.Preferences.SendCommand("notool");
						}
						catch
						{
						}
						result = AppConfig.Preferences.ReadResponse(120000, 0, "\r", true);
						break;
					}
				} while (!complete && !finished);
				HideProgress();
				if (AppConfig.DebugMode)
				{
					SidePanel.AppendOutput(received, true);
				}
				// With AutoStartCheckBox, "qlon" is sent after every pass and "qlof" once when the
				// run ends.
				if (AutoStartCheckBox.Checked)
				{
					AppConfig.SendCommand(ref AppConfig.Preferences, "qlon", ref response, 1200);
				}
				// Evaluate device response
				if (!isPaused)
				{
					if (received.Contains("OVERFLOW"))
					{
						lastStatus = "OVERFLOW";
						status = "OVERFLOW";
						// chartReady was cleared at the start of the run and is set only by an
						// OVERFLOW reply.
						chartReady = true;
					}
					else if (received.ToLower().Contains("true"))
					{
						// OK calls Calibrate with the same sender and arguments. Either answer
						// stops this run.
						if (MessageBox.Show(this, "File saving error. The file cannot be saved because it is opened somewhere else." + Environment.NewLine + "Try again?", "Device Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
						{
							Calibrate(sender, e);
						}
						isPaused = true;
						status = "File Issue";
					}
					else if (received.ToLower().Contains("no data written"))
					{
						finished = true;
						// rowIndexes must hold "errorRow"; a missing key throws here.
						cellValues[rowIndexes["errorRow"], 0] = "errorRow";
						cellValues[rowIndexes["errorRow"], 1] = "Empty File";
						status = "Empty Document";
						isPaused = true;
					}
					else if (received.ToUpper().Contains("TIMEOUT"))
					{
						finished = true;
						// Without seriesCheckBox, or with StopOnError, the error stops the run
						// with a message. In a confirmed series it is written to the error row and
						// the series goes on.
						if (!seriesCheckBox.Checked || AppConfig.StopOnError)
						{
							MessageBox.Show(this, "Lamp problem with the spectrometer." + Environment.NewLine + "After switching on the lamp" + Environment.NewLine + "may need up to 30 seconds to stabilise." + Environment.NewLine + "If this problem occurs again after switching on the lamp," + Environment.NewLine + "please contact us.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							isPaused = true;
						}
						else
						{
							cellValues[rowIndexes["errorRow"], 0] = "errorRow";
							cellValues[rowIndexes["errorRow"], 1] = "TIMEOUT";
						}
						status = "TIMEOUT";
					}
					else if (received.ToUpper().Contains("ERROR"))
					{
						finished = true;
						if (!seriesCheckBox.Checked || AppConfig.StopOnError)
						{
							// A '?' in HardwareVersion only changes the message wording,
							// "repetition data" instead of "data".
							if (AppConfig.HardwareVersion.Contains('?'))
							{
								if (!manualExposureCheckBox.Checked)
								{
									MessageBox.Show(this, "Device returned an error message." + Environment.NewLine + "The repetition data may not be correct.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
								else
								{
									MessageBox.Show(this, "Device returned an error message." + Environment.NewLine + "The repetition data could be corrupted.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
							}
							else
							{
								if (!manualExposureCheckBox.Checked)
								{
									MessageBox.Show(this, "Device returned an error message." + Environment.NewLine + "The data may not be correct.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
								else
								{
									MessageBox.Show(this, "Device returned an error message." + Environment.NewLine + "The data could be corrupted.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								}
							}
							status = "ERROR";
							isPaused = true;
						}
						else
						{
							cellValues[rowIndexes["errorRow"], 0] = "errorRow";
							cellValues[rowIndexes["errorRow"], 1] = "ERROR";
							status = "ERROR";
						}
					}
					else if (received.ToLower().Contains("lamp"))
					{
						finished = true;
						// The lamp case always shows its message and stops the run, even in a
						// series without StopOnError.
						MessageBox.Show(this, "The lamp is not turned on." + Environment.NewLine + "You need to turn on the light to spectrometer or cancel.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						cellValues[rowIndexes["errorRow"], 0] = "errorRow";
						cellValues[rowIndexes["errorRow"], 1] = "Lamp error";
						status = "Lamp error";
						isPaused = true;
					}
					else
					{
						finished = true;
						if (!seriesCheckBox.Checked || AppConfig.StopOnError)
						{
							MessageBox.Show(this, "Data Reading Error.\r\nPlease, disconnect and reconnect the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							isPaused = true;
						}
						else
						{
							cellValues[rowIndexes["errorRow"], 0] = "errorRow";
							cellValues[rowIndexes["errorRow"], 1] = "Device Error";
						}
						status = "Device Error";
					}
					// Fixed progress values mark the stages of a pass: 20 after evaluation, 55
					// after plotting, then up to 100 after the status queries.
					exportProgressBar.Value = 20;
				}
				// Updated on every pass, including a stop before evaluation, which leaves status
				// empty.
				lastStatus = status;
				if (isPaused)
				{
					break;
				}
				else if (finished)
				{
					PopulateSettingsGrid(AppConfig.HardwareType, true);
					if (continuous)
					{
						continue;
					}
				}
				// Disabled while the series is built and enabled again after the loop.
				ResetMenuItem.Enabled = false;
				// Create new data series
				baseSeries = default(DataSeries);
				// There is one slot per step over 400 units plus two, e.g. step 0.5 gives 802
				// slots. The parse below stores one value per data line without a bound check, so
				// the reply must not have more data lines than this. stepInput must be above
				// zero here and for the empty-graph size.
				baseSeries.Samples = new double[(int)(400f / (float)stepInput.Value) + 2];
				// Starts far below any reading so the first sample becomes the running peak. Total
				// later divides the samples for the normalised plot.
				baseSeries.Total = -9.9E+100;
				baseSeries.Created = startTime;
				baseSeries.Status = status;
				baseSeries.IsActive = false;
				// Minimum holds the step, Width the averages, and Height the speed only with
				// manual exposure, otherwise 0.
				baseSeries.Minimum = (double)stepInput.Value;
				baseSeries.Width = (int)averagesInput.Value;
				baseSeries.Height = (manualExposureCheckBox.Checked) ? ((int)SpeedInput.Value) : 0;
				baseSeries.IsVisible = true;
				baseSeries.Rank = 1;
				baseSeries.LineColor = Color.Red;
				baseSeries.Title = "Spectro";
				baseSeries.Name = AppConfig.HardwareType;
				baseSeries.Description = AppConfig.ApplicationVersion;
				baseSeries.Category = AppConfig.HardwareVersion;
				// Without AutoConnect no spectrum is read, and an all-zero graph is drawn instead.
				if (AppConfig.AutoConnect)
				{
					// Read spectral data
					if (AppConfig.IsRecentFirmware)
					{
						// Recent firmware gets the command configured for "Slit (A)" on this
						// hardware type. Older firmware gets a literal command. The reply may take
						// up to 14000 ms.
						command = AppConfig.GetCommand("Slit (A)", AppConfig.HardwareType);
					}
					else
					{
						command = "spectral resolution";
					}
					AppConfig.Preferences.SendCommand(command);
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(command, false);
					}
					result = AppConfig.Preferences.ReadResponse(14000, 0, "\r", false);
					// Verify response time
					if (result.ElapsedMs >= 14000)
					{
						MessageBox.Show(this, "Measuring time exceeded.\r\nPlease verify the device and retry.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					else if (result.LinkLost || result.Text.Length == 0)
					{
						MessageBox.Show(this, "Data Reading Error.\r\nPlease, disconnect and reconnect the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(result.Text, true);
					}
					// CR and LF both split lines, and empty entries are dropped. Lines of three
					// characters or fewer are skipped and not counted, so count indexes only data
					// lines.
					parts = result.Text.Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
					count = 0;
					// The field names are used differently here: Maximum tracks the smallest
					// wavelength seen and Average the largest. Example: lines from 380 to 780
					// leave Maximum 380 and Average 780, the plot range passed to ToolPanel.
					baseSeries.Maximum = 9000d;
					baseSeries.Average = 0d;
					for (lineIndex = 0; lineIndex < parts.Length; lineIndex++)
					{
						if (parts[lineIndex].Length > 3)
						{
							// Each data line needs at least two space-separated fields:
							// wavelength, then value. A third field, when present, is joined onto
							// the normalised value before ParseNumber, and a non-numeric value is
							// stored as 0.
							fields = parts[lineIndex].Split(new char[] {' '});
							if (AppConfig.IsNumeric(fields[1]))
							{
								if (fields.Length > 2)
								{
									baseSeries.Samples[count] = AppConfig.ParseNumber(AppConfig.NormalizeDecimal(fields[1]) + fields[2]);
								}
								else
								{
									baseSeries.Samples[count] = Convert.ToDouble(AppConfig.NormalizeDecimal(fields[1]));
								}
							}
							else
							{
								baseSeries.Samples[count] = 0d;
							}
							// Total ends up as the largest sample, the peak used for normalising.
							if (baseSeries.Samples[count] > baseSeries.Total)
							{
								baseSeries.Total = baseSeries.Samples[count];
							}
							wavelength = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(fields[0]));
							if (wavelength > baseSeries.Average)
							{
								baseSeries.Average = wavelength;
							}
							if (wavelength < baseSeries.Maximum)
							{
								baseSeries.Maximum = wavelength;
							}
							count++;
						}
					}
					// SampleCount is the number of data lines parsed, not the array size. Only
					// this many samples are plotted and logged.
					baseSeries.SampleCount = count;
					ToolPanel.Threshold = 20d;
					normalized = new double[baseSeries.SampleCount];
					// AbsoluteDisplay plots raw values; otherwise each sample is divided by the peak,
					// e.g. 2, 5, 10 become 0.2, 0.5, 1.0. With a zero peak the array stays all
					// zeros.
					if (AppConfig.AbsoluteDisplay)
					{
						Array.Copy(baseSeries.Samples, normalized, baseSeries.SampleCount);
					}
					else if (baseSeries.Total != 0d)
					{
						// Standardization
						for (sampleIndex = 0; sampleIndex < baseSeries.SampleCount; sampleIndex++)
						{
							normalized[sampleIndex] = baseSeries.Samples[sampleIndex] / baseSeries.Total;
						}
					}
					// Series 0 is reused after the first pass, and AddSeries runs only while the
					// chart is empty.
					if (ToolPanel.GetSeriesCount() > 0)
					{
						ToolPanel.UpdateSeries(normalized, baseSeries.SampleCount, baseSeries.Maximum, baseSeries.Average, 0);
					}
					else
					{
						ToolPanel.AddSeries(normalized, baseSeries.SampleCount, baseSeries.Maximum, baseSeries.Average, true, Color.Red, "Spectro");
					}
					if (!ToolPanel.IsSeriesVisible(0))
					{
						ToolPanel.ShowSeries(0);
					}
					// The best scale is picked only for absolute values when columnSpecs is empty.
					if (AppConfig.AbsoluteDisplay && columnSpecs.Count == 0)
					{
						SelectBestScale();
					}
				}
				else
				{
					// Draw empty graph
					baseSeries.Maximum = 380d;
					baseSeries.Average = 780d;
					baseSeries.SampleCount = Convert.ToInt32((baseSeries.Average - baseSeries.Maximum) / baseSeries.Minimum);
					baseSeries.Total = 0d;
					emptySamples = new double[baseSeries.SampleCount];
					for (zeroIndex = 0; zeroIndex < baseSeries.SampleCount; zeroIndex++)
					{
						emptySamples[zeroIndex] = 0d;
					}
					if (ToolPanel.GetSeriesCount() > 0)
					{
						ToolPanel.UpdateSeries(emptySamples, baseSeries.SampleCount, baseSeries.Maximum, baseSeries.Average, 0);
						if (!ToolPanel.IsSeriesVisible(0))
						{
							ToolPanel.ShowSeries(0);
						}
					}
					else
					{
						ToolPanel.AddSeries(emptySamples, baseSeries.SampleCount, baseSeries.Maximum, baseSeries.Average, true, Color.Red, "Spectro");
					}
				}
				// Series 0 turns red again after the gray used during measurement.
				ToolPanel.SetSeriesColor(0, Color.Red);
				exportProgressBar.Value = 55;
				if (isPaused)
				{
					break;
				}
				// IsActive becomes true only once the spectrum has been plotted and the run has
				// not stopped.
				baseSeries.IsActive = true;
				// The grid is scrolled back to its first column before the rows are refilled.
				resultsGrid.FirstDisplayedScrollingColumnIndex = 0;
				resultsGrid.HorizontalScrollingOffset = 0;
				PopulateSettingsGrid(AppConfig.HardwareType, true);
				// The error row gets this pass's status on every plotted pass, e.g. "OVERFLOW" on
				// a normal reply.
				cellValues[rowIndexes["errorRow"], 0] = "errorRow";
				cellValues[rowIndexes["errorRow"], 1] = status;
				// Position
				baseSeries.MinX = 0f;
				baseSeries.MaxX = 0f;
				baseSeries.MinY = 0f;
				baseSeries.MaxY = 0f;
				// Each status block below follows the same pattern: a default value, then a query
				// when the options form is open and its checkbox asks for it, when StartMinimized
				// is off, or when the flag for that item is set. A failed query shows a message,
				// sets isPaused and leaves the loop.
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowPosition;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838963151)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("ax?", false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "ax?", ref response, 1200))
					{
						MessageBox.Show(this, "Please check the spectrometer is turned on or the cable is attached.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					// The reply must hold at least two fields separated by single spaces.
					// ConvertCoordinates fills MinY and MaxY from them.
					parts = response.Split(new char[] {' '});
					baseSeries.MinX = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(parts[0]));
					baseSeries.MaxX = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(parts[1]));
					// The grid shows the converted pair in nm view and the raw pair otherwise,
					// each with three decimals, e.g. "532.100 / 540.250".
					AppConfig.ConvertCoordinates(baseSeries.MinX, baseSeries.MaxX, ref baseSeries.MinY, ref baseSeries.MaxY);
					if (AppConfig.CurrentView == AppConfig.ViewMode.nm)
					{
						cellValues[rowIndexes["POSITION"], 0] = "Position (nm)";
						cellValues[rowIndexes["POSITION"], 1] = baseSeries.MinY.ToString("F3") + " / " + baseSeries.MaxY.ToString("F3");
					}
					else
					{
						cellValues[rowIndexes["POSITION"], 0] = "Frequency (cm-1)";
						cellValues[rowIndexes["POSITION"], 1] = baseSeries.MinX.ToString("F3") + " / " + baseSeries.MaxX.ToString("F3");
					}
					// ViewPanel gets the raw pair and TerminalPanel the converted pair. Point 0 is
					// added once and updated on later passes.
					if (ViewPanel.GetPointCount() == 0)
					{
						ViewPanel.AddPoint(baseSeries.MinX, baseSeries.MaxX, "Spectro", true, baseSeries.LineColor);
					}
					else
					{
						ViewPanel.UpdatePoint(0, baseSeries.MinX, baseSeries.MaxX, "Spectro", true);
					}
					if (TerminalPanel.GetPointCount() == 0)
					{
						TerminalPanel.AddPoint(baseSeries.MinY, baseSeries.MaxY, "Spectro", true, baseSeries.LineColor);
					}
					else
					{
						TerminalPanel.UpdatePoint(0, baseSeries.MinY, baseSeries.MaxY, "Spectro", true);
					}
				}
				// Boxcar
				exportProgressBar.Value = 60;
				baseSeries.OffsetX = 0f;
				baseSeries.OffsetY = 0f;
				baseSeries.Scale = 0f;
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowBoxcar;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838963952)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("bx?", false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "bx?", ref response, 1200))
					{
						MessageBox.Show(this, "Error checking boxcar mode.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					// The "bx?" reply must hold three space-separated numbers, shown without
					// decimals, e.g. "3 / 10 / 1".
					parts = response.Split(new char[] {' '});
					baseSeries.OffsetX = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(parts[0]));
					baseSeries.OffsetY = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(parts[1]));
					baseSeries.Scale = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(parts[2]));
					cellValues[rowIndexes["BOXCAR"], 0] = "BOXCAR";
					cellValues[rowIndexes["BOXCAR"], 1] = baseSeries.OffsetX.ToString("F0") + " / " + baseSeries.OffsetY.ToString("F0") + " / " + baseSeries.Scale.ToString("F0");
				}
				// Filter
				exportProgressBar.Value = 64;
				baseSeries.Code = "0";
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowFilter;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838988392)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("af?", false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "af?", ref response, 4200))
					{
						MessageBox.Show(this, "Error checking automatic filter mode.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					// Carriage returns are removed before display. The log later splits the "AF
					// Alert" cell on " / " to build its filter columns.
					baseSeries.Code = response.Replace("\r", string.Empty);
					ApplyRowWrapping();
					cellValues[rowIndexes["AF Alert"], 0] = "AF Alert";
					cellValues[rowIndexes["AF Alert"], 1] = SelectSummaryLine(baseSeries.Code, AppConfig.IsLocked);
					// notes is loaded only while the form is open and addedCount is 0.
					if (IsFormOpen(ResourceStrings.GetString(-838966309)) && addedCount == 0)
					{
						notes.LoadValues(baseSeries.Code, "Spectro");
					}
				}
				exportProgressBar.Value = 68;
				// Even when no query in the group above failed, a pause requested elsewhere stops
				// the run here.
				if (isPaused)
				{
					break;
				}
				// Integration time
				baseSeries.IntegrationTime = "Time: " + AppConfig.GetDefaultValue("Integration Time (usec)", AppConfig.HardwareType);
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowIntegrationTime;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838983124)]))
				{
					command = AppConfig.GetCommand("Integration Time (usec)", AppConfig.HardwareType);
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(command, false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, command, ref response, 1500))
					{
						MessageBox.Show(this, "Integration time couldn't be confirmed.\r\nCommand Error: " + command, "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					// "it value" in the reply is relabelled "it   Val:" for the grid.
					baseSeries.IntegrationTime = response.Replace("it value", "it   Val:");
					cellValues[rowIndexes["Integration Time (usec)"], 0] = AppConfig.GetFieldCaption("Integration Time (usec)", AppConfig.HardwareType);
					cellValues[rowIndexes["Integration Time (usec)"], 1] = baseSeries.IntegrationTime;
				}
				// Averaging time
				exportProgressBar.Value = 72;
				// Same pattern as the integration time, using the "Time Math Avg (usec)" command,
				// default and caption.
				baseSeries.Version = "Time: " + AppConfig.GetDefaultValue("Time Math Avg (usec)", AppConfig.HardwareType);
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowAverageTime;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838963162)]))
				{
					command = AppConfig.GetCommand("Time Math Avg (usec)", AppConfig.HardwareType);
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(command, false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, command, ref response, 1500))
					{
						MessageBox.Show(this, "Integration time couldn't be confirmed.\r\nCommand Error: " + command, "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					baseSeries.Version = response.Replace("it value", "it   Val:");
					cellValues[rowIndexes["Time Math Avg (usec)"], 0] = AppConfig.GetFieldCaption("Time Math Avg (usec)", AppConfig.HardwareType);
					cellValues[rowIndexes["Time Math Avg (usec)"], 1] = baseSeries.Version;
				}
				// Interpolation
				exportProgressBar.Value = 76;
				baseSeries.Author = " ";
				baseSeries.Notes = " ";
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowInterpolation;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838988303)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("yi?", false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "yi?", ref response, 1500))
					{
						MessageBox.Show(this, "Spectrometer did not respond.\r\nPlease review the connection to the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					// The "yi?" reply needs two space-separated fields. The first is shown with "
					// nm" appended and must be an integer for detailsForm.
					parts = response.Split(new char[] {' '});
					baseSeries.Author = parts[0] + " nm";
					baseSeries.Notes = parts[1];
					cellValues[rowIndexes["Interpolation Status"], 0] = "Interpolation Status";
					cellValues[rowIndexes["Interpolation Status"], 1] = baseSeries.Author;
					cellValues[rowIndexes["Wavelength Status"], 0] = "Wavelength";
					cellValues[rowIndexes["Wavelength Status"], 1] = baseSeries.Notes;
					if (IsFormOpen(ResourceStrings.GetString(-838988538)) && addedCount == 0)
					{
						detailsForm.SetTitleAndPage(Convert.ToInt32(parts[0]), "Spectro");
					}
				}
				exportProgressBar.Value = 80;
				if (isPaused)
				{
					break;
				}
				// CPU temperature
				baseSeries.SourceName = "0";
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowCpuTemperature;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838963199)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("lt?", false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "lt?", ref response, 1200))
					{
						MessageBox.Show(this, "CPU device temperature unknown.\r\nPlease verify your connection to the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					// "°C" is appended when missing, e.g. "35.2" becomes "35.2°C". The log strips
					// it again with ParseSuffixedValue.
					baseSeries.SourceName = response;
					if (!baseSeries.SourceName.Contains("°C"))
					{
						baseSeries.SourceName = baseSeries.SourceName + "°C";
					}
					cellValues[rowIndexes["cpu_temp"], 0] = "CPU Temp.";
					cellValues[rowIndexes["cpu_temp"], 1] = baseSeries.SourceName;
				}
				// eQE setting
				exportProgressBar.Value = 84;
				baseSeries.TargetName = "0";
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowEqeSetting;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838962968)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("qe0?", false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "qe0?", ref response, 2500))
					{
						MessageBox.Show(this, "eQE inversion failed.\r\nPlease verify your connection to the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					// The eQE setting reply is stored and shown with "°C" appended in the same way
					// as the CPU temperature.
					baseSeries.TargetName = response;
					if (!baseSeries.TargetName.Contains("°C"))
					{
						baseSeries.TargetName = baseSeries.TargetName + "°C";
					}
					cellValues[rowIndexes["eqe_setting"], 0] = "eQE Setting";
					cellValues[rowIndexes["eqe_setting"], 1] = baseSeries.TargetName;
				}
				exportProgressBar.Value = 88;
				if (isPaused)
				{
					break;
				}
				// eQE period
				baseSeries.Comment = "0";
				if (IsFormOpen(ResourceStrings.GetString(-838964109)))
				{
					showItem = OptionsControl.ShowEqePeriod;
				}
				else
				{
					showItem = false;
				}
				if (showItem || !AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838962989)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("qe02?", false);
					}
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "qe02?", ref response, 2500))
					{
						MessageBox.Show(this, "eQE value readin failed.\r\nPlease verify your connection to the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						break;
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					// This reply is stored as it comes, with no unit appended.
					baseSeries.Comment = response;
					cellValues[rowIndexes["eqe_period"], 0] = "eQE °C Period";
					cellValues[rowIndexes["eqe_period"], 1] = baseSeries.Comment;
				}
				// Exposure
				exportProgressBar.Value = 92;
				baseSeries.Tag = "0";
				// Unlike the blocks above, this block ignores the options form and depends only on
				// StartMinimized and its flag.
				if (!AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838963954)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("va?", false);
					}
					// If "va?" fails, "vq!" is tried. Only when both fail does the run stop.
					if (!AppConfig.SendCommand(ref AppConfig.Preferences, "va?", ref response, 1200))
					{
						if (AppConfig.DebugMode)
						{
							SidePanel.AppendOutput("vq!", false);
						}
						if (!AppConfig.SendCommand(ref AppConfig.Preferences, "vq!", ref response, 1200))
						{
							MessageBox.Show(this, "Math average format is unknown.\r\nPlease verify your connection to the spectrometer.", "Device Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							isPaused = true;
							break;
						}
					}
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput(response, true);
					}
					baseSeries.Tag = response;
					cellValues[rowIndexes["MATH AVERAGE"], 0] = "Exposure";
					cellValues[rowIndexes["MATH AVERAGE"], 1] = baseSeries.Tag;
					// Readings below 0.1 raise a warning. Ignore clears warnOfLowExposure, so the
					// warning stays off until that flag is set again. Abort suppresses the details
					// update for the rest of this run, and Retry, the default, changes nothing.
					if (IsFormOpen(ResourceStrings.GetString(-838964109)) && warnOfLowExposure && OptionsControl.WarnsOfLowExposure() && AppConfig.ParseNumber(baseSeries.Tag) < 0.1)
					{
						Refresh();
						DialogResult choice = MessageBox.Show(this, "It might be something wrong with the communication channel to the spectrometer." + Environment.NewLine + "When using USB port, verify that it is plugged in on the back of the box." + Environment.NewLine + "If using a serial port, change the COM number to another available port." + Environment.NewLine + "When using AVASPEC Ethernet product revision 11 and later," + Environment.NewLine + "we recommend using static IP instead of DHCP." + Environment.NewLine + "" + Environment.NewLine + "", "Communication Error: Exposure time", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
						if (choice == DialogResult.Ignore)
						{
							warnOfLowExposure = false;
						}
						else if (choice == DialogResult.Abort)
						{
							skipDetails = true;
						}
					}
				}
				// Scans to average
				exportProgressBar.Value = 96;
				baseSeries.DisplayLabel = "-";
				// A failed "as?" is ignored: DisplayLabel stays "-" and the grid row is left
				// unchanged.
				if (!AppConfig.StartMinimized || (AppConfig.StartMinimized && AppConfig.Flags[ResourceStrings.Get(-838963728)]))
				{
					if (AppConfig.DebugMode)
					{
						SidePanel.AppendOutput("as?", false);
					}
					if (AppConfig.SendCommand(ref AppConfig.Preferences, "as?", ref response, 1200))
					{
						if (AppConfig.DebugMode)
						{
							SidePanel.AppendOutput(response, true);
						}
						baseSeries.DisplayLabel = response;
						cellValues[rowIndexes["SCANS TO AVERAGE"], 0] = "Scans to Average";
						cellValues[rowIndexes["SCANS TO AVERAGE"], 1] = baseSeries.DisplayLabel;
					}
				}
				exportProgressBar.Value = 100;
				// With referenceButton checked, the peak name is looked up at the current
				// position, in TerminalPanel for nm view and in ViewPanel otherwise. An empty
				// result shows "No Peak".
				if (referenceButton.Checked)
				{
					peakLabel = string.Empty;
					if (AppConfig.CurrentView == AppConfig.ViewMode.nm)
					{
						peakLabel = TerminalPanel.FindSeriesNameAt(baseSeries.MinY, baseSeries.MaxY);
					}
					else
					{
						peakLabel = ViewPanel.FindSeriesNameAt(baseSeries.MinX, baseSeries.MaxX);
					}
					if (peakLabel.Length > 0)
					{
						cellValues[rowIndexes["BOXCAR_LE"], 1] = peakLabel;
					}
					else
					{
						cellValues[rowIndexes["BOXCAR_LE"], 1] = "No Peak";
					}
				}
				else
				{
					cellValues[rowIndexes["BOXCAR_LE"], 1] = "-";
				}
				// Write log file
				if (AppConfig.IsBusy && AppConfig.Culture.Length > 3)
				{
					header = string.Empty;
					// The separator follows ServerName: a tab gives ",", a newline gives the text
					// "LF", a carriage return gives "CR", and anything else gives ";".
					if (AppConfig.ServerName == "\t")
					{
						separator = ",";
					}
					else if (AppConfig.ServerName == "\n")
					{
						separator = "LF";
					}
					else if (AppConfig.ServerName == "\r")
					{
						separator = "CR";
					}
					else
					{
						separator = ";";
					}
					response = string.Empty;
					// Each column group follows one rule. If its flag is set, names and values are
					// added. Otherwise EnableLogging adds empty columns so later columns keep
					// their places, and with neither nothing is added. Example: IsDirty false with
					// EnableLogging true adds two separators.
					if (AppConfig.IsDirty)
					{
						header = header + "Date" + separator + "Time";
						// Fields are not zero-padded, e.g. 9:05:07 is written as 9:5:7.
						response = response + DateTime.Now.Day.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Year.ToString() + separator + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString();
					}
					else if (AppConfig.EnableLogging)
					{
						response = response + separator + separator;
						header = header + separator + separator;
					}
					if (AppConfig.IsPinned)
					{
						header = header + separator + "Frequency" + separator + "DURATION";
						// ToString follows the current culture, so a decimal comma is replaced
						// with a point in every logged number.
						response = response + separator + baseSeries.MinX.ToString().Replace(',', '.') + separator + baseSeries.MaxX.ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response = response + separator + separator;
						header = header + separator + separator;
					}
					if (AppConfig.IsHidden)
					{
						header = header + separator + "Wavelength" + separator + "VALUE";
						response = response + separator + baseSeries.MinY.ToString().Replace(',', '.') + separator + baseSeries.MaxY.ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response = response + separator + separator;
						header = header + separator + separator;
					}
					if (AppConfig.IsSelected)
					{
						header = header + separator + "Boxcar" + separator + "Width" + separator + "Data";
						response = response + separator + baseSeries.OffsetX.ToString().Replace(',', '.') + separator + baseSeries.OffsetY.ToString().Replace(',', '.') + separator + baseSeries.Scale.ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response = response + separator + separator + separator;
						header = header + separator + separator + separator;
					}
					if (AppConfig.IsVisible)
					{
						filterValues = string.Empty;
						filterHeaders = string.Empty;
						// Example: the cell "A=3 / 5" gives the values 3 and 5 under the headers
						// "Filter A'" and "Filter [D]". Only the part after the first '=' is kept.
						parts = cellValues[rowIndexes["AF Alert"], 1].ToString().Split(new string[] {" / "}, StringSplitOptions.RemoveEmptyEntries);
						for (filterIndex = 0; filterIndex < parts.Length; filterIndex++)
						{
							if (parts[filterIndex].Trim().Length > 0)
							{
								filterValues += separator;
								filterHeaders += separator;
								if (parts[filterIndex].Contains('='))
								{
									pairs = parts[filterIndex].Split('=');
									filterValues += pairs[1];
									filterHeaders = filterHeaders + "Filter " + pairs[0] + "'";
								}
								else
								{
									filterValues += parts[filterIndex];
									filterHeaders += "Filter [D]";
								}
							}
						}
						header += filterHeaders;
						response += filterValues;
					}
					else if (AppConfig.EnableLogging)
					{
						response += separator;
						header += separator;
					}
					if (AppConfig.IsModified)
					{
						header = header + separator + "'" + AppConfig.GetFieldCaption("Integration Time (usec)", AppConfig.HardwareType) + " " + AppConfig.GetFieldUnit("Integration Time (usec)", AppConfig.HardwareType) + "'[µs]";
						// ParseNumber reads the number out of the stored text, whether it came
						// from the device reply or the "Time: " default.
						response = response + separator + AppConfig.ParseNumber(baseSeries.IntegrationTime).ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response += separator;
						header += separator;
					}
					if (AppConfig.IsLoaded)
					{
						header = header + separator + "'" + AppConfig.GetFieldCaption("Time Math Avg (usec)", AppConfig.HardwareType) + " " + AppConfig.GetFieldUnit("Time Math Avg (usec)", AppConfig.HardwareType) + "'[µs]";
						response = response + separator + AppConfig.ParseNumber(baseSeries.Version).ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response += separator;
						header += separator;
					}
					if (AppConfig.IsRunning)
					{
						header = header + separator + "Interpolated" + separator + "'Diff. [nm]'";
						response = response + separator + AppConfig.ParseSuffixedValue(baseSeries.Author.ToString()).ToString().Replace(',', '.') + separator + AppConfig.ParseSuffixedValue(baseSeries.Notes.ToString()).ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response = response + separator + separator;
						header = header + separator + separator;
					}
					if (AppConfig.IsConnected)
					{
						header = header + separator + "'CPU Ta.[[degree]C]'";
						response = response + separator + AppConfig.ParseSuffixedValue(baseSeries.SourceName.ToString()).ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response += separator;
						header += separator;
					}
					if (AppConfig.IsClosing)
					{
						header = header + separator + "'eQE set T.[[degree]C]'";
						response = response + separator + AppConfig.ParseSuffixedValue(baseSeries.TargetName.ToString()).ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response += separator;
						header += separator;
					}
					if (AppConfig.IsReloading)
					{
						header = header + separator + "'eQE Ta.[[degree]C]'";
						response = response + separator + AppConfig.ParseSuffixedValue(baseSeries.Comment.ToString()).ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response += separator;
						header += separator;
					}
					if (AppConfig.IsSaving)
					{
						header = header + separator + "Exposure [ms]";
						// The exposure reading is multiplied by 1000 and rounded to three
						// decimals, e.g. 0.0123456 becomes 12.346.
						response = response + separator + Math.Round(AppConfig.ParseNumber(baseSeries.Tag.ToString()) * 1000d, 3).ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response += separator;
						header += separator;
					}
					if (AppConfig.IsPaused)
					{
						header = header + separator + "'Scans to average'";
						response = response + separator + AppConfig.ParseSuffixedValue(baseSeries.DisplayLabel).ToString().Replace(',', '.');
					}
					else if (AppConfig.EnableLogging)
					{
						response += separator;
						header += separator;
					}
					// Spectrum values
					if (AppConfig.IsExpanded)
					{
						// One column per parsed sample. Its header is the start wavelength plus
						// step times index, rounded to one decimal, e.g. start 380, step 0.5 and
						// index 3 give '381.5'.
						for (columnIndex = 0; columnIndex < baseSeries.SampleCount; columnIndex++)
						{
							response = response + separator + baseSeries.Samples[columnIndex].ToString().Replace(',', '.');
							header = header + separator + "'" + Math.Round((decimal)ToolPanel.GetStartWavelength() + stepInput.Value * columnIndex, 1).ToString() + "'";
						}
					}
					// Without EnableLogging, a leading separator is stripped only when it is ",";
					// a leading ";" stays.
					if (!AppConfig.EnableLogging)
					{
						if (response.StartsWith(","))
						{
							response = response.Substring(1);
						}
						if (header.StartsWith(","))
						{
							header = header.Substring(1);
						}
					}
					// The header, with the optional preamble first, is written only when the file
					// does not yet exist, so a file started by an earlier run keeps its first
					// header. Trim removes only whitespace, not separators.
					if (!File.Exists(AppConfig.Culture))
					{
						// Write header
						if (AppConfig.ShowLineNumbers)
						{
							headerText = string.Empty;
							headerText = headerText + "Welcome" + Environment.NewLine;
							headerText = headerText + "Date: " + DateTime.Now.Day.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Year.ToString() + separator + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + Environment.NewLine;
							headerText = headerText + "Saved Options: " + AppConfig.UnitCode + Environment.NewLine;
							headerText = headerText + "Saved comments: " + AppConfig.FirmwareVersion + Environment.NewLine;
							headerText = headerText + "Saved List: " + AppConfig.DeviceModel + Environment.NewLine;
							headerText = headerText + "Saved filter options: " + AppConfig.CalibrationDate + Environment.NewLine;
							headerText = headerText + "Growth Track data: " + AppConfig.HardwareType + Environment.NewLine;
							headerText = headerText + "Graphing device: " + AppConfig.ApplicationVersion + Environment.NewLine;
							headerText = headerText + "Graphing type: " + AppConfig.HardwareVersion + Environment.NewLine;
							headerText = headerText + "Data:" + Environment.NewLine;
							AppConfig.AppendToFile(headerText, AppConfig.Culture);
						}
						AppConfig.AppendToFile(header.Trim(), AppConfig.Culture);
					}
					// A data row is appended on every pass that reaches this point.
					AppConfig.AppendToFile(response.Trim(), AppConfig.Culture);
					// Once a row is written, Language equals UnitCode, so the question before a
					// run is not asked again until Language changes.
					AppConfig.Language = AppConfig.UnitCode;
				}
				// GetType().ToString() gives the full type name, so any type in the
				// System.Windows.Forms namespace matches this test too.
				if (DetailsPanelShown && (!skipDetails) && (sender.GetType().ToString().Contains("Form")))
				{
					// Two values are read back from resultsGrid cells rather than from baseSeries,
					// so the grid must already show this pass's rows.
					DetailsPanel details = OptionsControl;
					details.SetValues(new string[]
					{
						baseSeries.MinX.ToString(),
						baseSeries.MaxX.ToString(),
						baseSeries.OffsetX.ToString(),
						baseSeries.OffsetY.ToString(),
						baseSeries.Scale.ToString(),
						AppConfig.Preferences.ExtractNumber(resultsGrid.Rows[rowIndexes["AF Alert"]].Cells[1].Value.ToString()),
						AppConfig.ParseNumber(resultsGrid.Rows[rowIndexes["Integration Time (usec)"]].Cells[1].Value.ToString()).ToString(),
						AppConfig.ParseNumber(baseSeries.Version).ToString(),
						AppConfig.Preferences.ExtractNumber(baseSeries.Author),
						AppConfig.Preferences.ExtractNumber(baseSeries.Notes),
						AppConfig.Preferences.ExtractNumber(baseSeries.SourceName),
						AppConfig.Preferences.ExtractNumber(baseSeries.TargetName),
						AppConfig.Preferences.ExtractNumber(baseSeries.Comment)
					});
				}
				// Keep the spectrum of a measurement series
				if (seriesCheckBox.Checked && AppConfig.KeepSeriesSpectra && (!continuous))
				{
					// The elapsed time is measured from the first kept spectrum. Example: with
					// RepetitionCount 3 the titles are "Single4", "Single3" and "Single2", because
					// remaining counts down before the next pass.
					DateTime first = (pendingColumns.Count() > 0) ? pendingColumns[0].Created : baseSeries.Created;
					string title = "Single" + (remaining + 1).ToString() + " (@" + AppConfig.FormatElapsed(first, baseSeries.Created);
					baseSeries.Title = title;
					pendingColumns.Add(baseSeries);
				}
				else if (continuous)
				{
					// In continuous mode the first pass becomes footerColumn, and the difference
					// report is refreshed on every pass.
					if (scanIndex == 0)
					{
						footerColumn = baseSeries;
					}
					ShowDifferenceReport();
				}
				// With WrapText each pass is also passed to AddMeasurementClick with the same
				// sender.
				if (AppConfig.WrapText)
				{
					AddMeasurementClick(sender, e);
				}
				// Continuous mode holds remaining at 1, so only a stop, the end time or triggeredReply
				// ends the loop.
				remaining = (continuous) ? 1 : (remaining - 1);
				// In triggeredReply mode only one pass is made.
				if (remaining <= 0 || triggeredReply)
				{
					break;
				}
				// The pass counter advances only when another pass follows.
				scanIndex = scanIndex + 1;
				// Pause between repetitions
				if (pauseSeconds > 0 && remaining > 0 || pauseSeconds > 0 & continuous)
				{
					// Example: a 5 second pause gives a bar maximum of 50, one step for each 100
					// ms timer tick. The wait ends when pauseElapsed is signalled or isPaused
					// becomes true.
					AppConfig.RetryAttempts = 0;
					waitTimer = new Timer();
					waitTimer.Interval = 100;
					waitTimer.Tick += new EventHandler(OnPauseTick);
					waitTimer.Start();
					progressBar.Maximum = pauseSeconds * 10;
					progressBar.Value = 0;
					progressLabel.Text = pauseSeconds.ToString() + " seconds";
					progressLabel.Visible = true;
					progressBar.Visible = true;
					// Reset before waiting, so an earlier signal cannot end this pause at once.
					pauseElapsed.Reset();
					while (true)
					{
						if (pauseElapsed.WaitOne(50) || isPaused)
						{
							break;
						}
						// DoEvents keeps the form responsive during the pause, which lets a stop
						// set isPaused.
						Application.DoEvents();
					}
					progressLabel.Text = "Please wait...";
					progressLabel.Visible = false;
					progressBar.Visible = false;
					waitTimer.Stop();
					waitTimer.Dispose();
				}
				// The end time is checked after the pause, so the last pass can finish up to one
				// pause length past SeriesEndTicks.
				if (AppConfig.SeriesEndTicks > 0L & continuous)
				{
					now = DateTime.Now;
					if (now.Ticks >= AppConfig.SeriesEndTicks)
					{
						break;
					}
				}
				if (continuous)
				{
					resultsGrid.Invalidate();
				}
			}
			resultsGrid.Invalidate();
			// The browser for kept spectra opens only after a series that was not stopped.
			// Example: four spectra give indexBar a range of 0 to 3.
			if (seriesCheckBox.Checked && pendingColumns.Count > 0 && !isPaused)
			{
				advancedGroup.Visible = true;
				advancedGroup.Enabled = true;
				advancedGroup.BringToFront();
				advancedGroup.Location = optionsGroup.Location;
				indexBar.Maximum = pendingColumns.Count() - 1;
				indexBar.Value = 0;
				scaleLabel.Text = pendingColumns.Count() + " Spectra";
				dpiLabel.Text = "1st: " + pendingColumns[0].Created.ToString("yy/MM/dd h:mm:ss");
				scaleValueLabel.Text = "Last: " + pendingColumns[pendingColumns.Count() - 1].Created.ToString("yy/MM/dd h:mm:ss");
				SelectScanIndex(0);
			}
			// These items are enabled only when the measurement block ran, not when the question
			// was answered No.
			exportDropDown.Enabled = true;
			printButton.Enabled = true;
			cursorsItem.Enabled = true;
			fwhmItem.Enabled = true;
			cursorReadingItem.Enabled = true;
			ResetMenuItem.Enabled = true;
			if (columnSpecs.Count > 0)
			{
				compareMenuItem.Enabled = true;
			}
		}
		// From here on the code runs on both paths, whether or not a measurement was taken.
		toolStrip.Enabled = true;
		// The options controls stay disabled while the options form is open.
		if (!IsFormOpen(ResourceStrings.GetString(-838964109)))
		{
			optionsGroup.Enabled = true;
			seriesCheckBox.Enabled = true;
			AutoStartCheckBox.Enabled = true;
		}
		runButton.Enabled = true;
		calibrateButton.Enabled = true;
		ToolPanel.Enabled = true;
		// Only the panel for the current view is enabled again; the other keeps its state from
		// before the run.
		if (AppConfig.CurrentView == AppConfig.ViewMode.nm)
		{
			TerminalPanel.Enabled = true;
		}
		else
		{
			ViewPanel.Enabled = true;
		}
		runButton.Visible = true;
		cancelButton.Visible = false;
		// Sends "qlof", clears receivedText and restores reception and autoTimer, only while
		// AutoStartCheckBox is checked.
		if (AutoStartCheckBox.Checked)
		{
			AppConfig.SendCommand(ref AppConfig.Preferences, "qlof", ref response, 1200);
			receivedText = string.Empty;
			if (AppConfig.IsWindows)
			{
				AppConfig.Preferences.SetDataReceivedEnabled(true);
			}
			else
			{
				pollTimer.Enabled = true;
			}
			autoTimer.Start();
		}
		// Clears triggeredReply so the next run sends commands to the device again.
		triggeredReply = false;
		exportProgressBar.Visible = false;
		progressPanel.Visible = false;
		if (AppConfig.HighlightSelection)
		{
			idleTimer.Enabled = true;
			idleTimer.Start();
		}
		// The countdown UI started for a timed series is hidden and stopped whether or not it was
		// used.
		progressPanel2.Visible = false;
		countdownTimer.Stop();
		this.Cursor = Cursors.Default;
		this.KeyPreview = true;
		runButton.Focus();
		backdropPending = true;
		// runFinished is reset at the start and set only here, once the run has finished.
		runFinished.Set();
	}
}
