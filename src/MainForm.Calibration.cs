/*
 * Runs a measuring device over a serial link and keeps the plots, the results grid and the helper
 * windows in step with its data. StartAcquisition and Calibrate both pause incoming data, meaning
 * the Windows data-received callback or the poll timer. They then trade commands and timed replies
 * through AppConfig.Preferences, and re-arm autoTimer and reception only on the paths that finish
 * as planned. The absolute-display handler, UpdateDifference and SelectBestScale share countCombo
 * and orientationCombo: the product of the selected count and unit entries is the plot scale. The
 * grid runs in virtual mode over cellValues, and rowIndexes maps keys to rows; the view switches
 * and reference mode rewrite or hide those rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
	/// <summary>
	/// Needs two exchanges in order: a mode command chosen by AutoStartCheckBox, then an
	/// integration command. Each reply is awaited synchronously with a 400 ms and then a 500 ms
	/// limit. PendingAutoStart takes the checkbox state only after both replies arrive, so any
	/// failure leaves the earlier mode in place.
	/// </summary>
	private void StartAcquisition()
	{
		// Clears the receive text and trigger flag. settingsChanged is reset here and set again
		// only when automatic mode is armed at the end.
		receivedText = string.Empty;
		triggeredReply = false;
		settingsChanged.Reset();

		PortConnection.ReadResult result;
		result = default(PortConnection.ReadResult);

		// Reception is switched off before any command is sent, so the replies are read here by
		// ReadResponse and not by the callback or the poll timer.
		if (AppConfig.IsWindows)
		    AppConfig.Preferences.SetDataReceivedEnabled(false);
		else
			pollTimer.Enabled = false;

		// A running automatic mode is paused for the exchange. Only the failure branches of the
		// first exchange restart it.
		if (PendingAutoStart)
			autoTimer.Stop();

		sentSpeed = default(decimal);

		if (AutoStartCheckBox.Checked)
		    AppConfig.Preferences.SendCommand(ResourceStrings.Get(-838970419));
		else
		    AppConfig.Preferences.SendCommand(ResourceStrings.Get(-838968131));
		result = AppConfig.Preferences.ReadResponse(400, 0, ResourceStrings.Get(-838983828), false);
		// An elapsed time at or past the timeout means no reply came. Each failure path turns the
		// form back on before returning; when the mode command fails, a running automatic mode
		// goes on reading.
		if (result.ElapsedMs >= 400)
		{
			MessageBox.Show(this, ResourceStrings.Get(-838968020) + Environment.NewLine + ResourceStrings.Get(-838974999), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			KeyPreview = true;
			Enabled = true;
			Cursor = Cursors.Default;
			if (PendingAutoStart)
			{
				autoTimer.Start();
				if (AppConfig.IsWindows)
					AppConfig.Preferences.SetDataReceivedEnabled(true);
				else
					pollTimer.Enabled = true;
			}
			return;
		}
		if (result.LinkLost || result.Text.Length == 0)
		{
			MessageBox.Show(this, ResourceStrings.Get(-838975042) + Environment.NewLine + ResourceStrings.Get(-838974999), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			KeyPreview = true;
			Enabled = true;
			Cursor = Cursors.Default;
			if (PendingAutoStart)
			{
				autoTimer.Start();
				if (AppConfig.IsWindows)
					AppConfig.Preferences.SetDataReceivedEnabled(true);
				else
					pollTimer.Enabled = true;
			}
			return;
		}

		// With a fixed integration time, the value in SpeedInput is formatted and appended to the
		// command. Otherwise a command with no value is sent.
		if (AppConfig.FixedIntegrationTime)
			AppConfig.Preferences.SendCommand(ResourceStrings.Get(-838975208) + SpeedInput.Value.ToString(ResourceStrings.Get(-838984519)));
		else
			AppConfig.Preferences.SendCommand(ResourceStrings.Get(-838975229));

		result = AppConfig.Preferences.ReadResponse(500, 0, ResourceStrings.Get(-838979039), false);
		// Unlike the first exchange, the failure branches here leave autoTimer and reception
		// stopped, even when PendingAutoStart was set.
		if (result.ElapsedMs >= 500)
		{
			MessageBox.Show(this, ResourceStrings.Get(-838968020) + Environment.NewLine + ResourceStrings.Get(-838974999), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			KeyPreview = true;
			Enabled = true;
			Cursor = Cursors.Default;
			return;
		}
		if (result.LinkLost || result.Text.Length == 0)
		{
			MessageBox.Show(this, ResourceStrings.Get(-838975042) + Environment.NewLine + ResourceStrings.Get(-838974999), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			KeyPreview = true;
			Enabled = true;
			Cursor = Cursors.Default;
			return;
		}

		PendingAutoStart = AutoStartCheckBox.Checked;

		if (PendingAutoStart)
		{
			// The current settings are pushed before the timer starts. The handler is reassigned
			// before reception is enabled, so the first callback already reaches
			// OnSerialDataReceived.
			SendChangedSettings(this, new EventArgs());
			autoTimer.Start();
			// Windows uses the data-received callback. Otherwise the poll timer reads the
			// port.
			if (AppConfig.IsWindows)
			{
				AppConfig.Preferences.receivedHandler = new PortConnection.DataReceivedCallback(OnSerialDataReceived);
				AppConfig.Preferences.SetDataReceivedEnabled(true);
			}
			else
			    pollTimer.Enabled = true;
			settingsChanged.Set();
		}
		else
			autoTimer.Stop();
	}

	/// <summary>
	/// Enables the scale controls only when absolute display is chosen, updates the latch, and
	/// redraws the base series (slot 0) and every column series (slot index + 1). It then refreshes
	/// the cursor reading and, when checked, picks the best scale.
	/// </summary>
	private void OnAbsoluteDisplayChanged(object obj, EventArgs eventargs)
	{
		baseFontLabel.Enabled = absoluteCheckBox.Checked;
		countCombo.Enabled = absoluteCheckBox.Checked;
		orientationCombo.Enabled = absoluteCheckBox.Checked;
		addButton.Enabled = absoluteCheckBox.Checked;

		// AbsoluteDisplay works as a latch, so the axis title and scale are reset only when the checkbox
		// actually changes state.
		if (absoluteCheckBox.Checked && !AppConfig.AbsoluteDisplay)
		{
			AppConfig.AbsoluteDisplay = true;
			ToolPanel.SetYAxisTitle(AppConfig.GetFieldCaption(ResourceStrings.Get(-838983124), AppConfig.HardwareType) + ResourceStrings.Get(-838978627) + AppConfig.GetValueUnit(AppConfig.HardwareType) + ResourceStrings.Get(-838963776));
		}
		else if (!absoluteCheckBox.Checked && AppConfig.AbsoluteDisplay)
		{
			AppConfig.AbsoluteDisplay = false;
			ToolPanel.SetScale(1);
			ToolPanel.SetYAxisTitle(ResourceStrings.Get(-838963779));
		}

		// Both combos need a selection, or indexing with -1 throws. Scale is the count entry times
		// ParseScaled of the unit entry; for example, count "2" with a unit that parses to 1000
		// gives 2000.
		if (AppConfig.AbsoluteDisplay)
			ToolPanel.SetScale(double.Parse(countCombo.Items[countCombo.SelectedIndex].ToString()) * AppConfig.ParseScaled(ResourceStrings.Get(-838975077) + orientationCombo.Items[orientationCombo.SelectedIndex]));

		if (ToolPanel.GetSeriesCount() > 0 &&
			ToolPanel.IsSeriesVisible(0))
		{
			// Raw samples are plotted when AbsoluteDisplay and IsVisible agree. A hidden series under
			// AbsoluteDisplay plots as zeros. A visible series without AbsoluteDisplay is divided by its peak,
			// and a peak of zero or below gives all zeros.
			if (AppConfig.AbsoluteDisplay == baseSeries.IsVisible)
				ToolPanel.UpdateSeries(baseSeries.Samples, baseSeries.SampleCount, baseSeries.Maximum, baseSeries.Average, 0, AppConfig.GetFieldUnit(ResourceStrings.Get(-838963162), AppConfig.HardwareType));
			else if (AppConfig.AbsoluteDisplay && !baseSeries.IsVisible)
			{
				double[] zeros = new double[baseSeries.SampleCount];
				for (int i = 0; i < baseSeries.SampleCount; i++)
					zeros[i] = 0;
				ToolPanel.UpdateSeries(zeros, baseSeries.SampleCount, baseSeries.Maximum, baseSeries.Average, 0, string.Empty);
			}
			else if (!AppConfig.AbsoluteDisplay && baseSeries.IsVisible)
			{
				// The sentinel makes the first sample the starting peak. Samples 2, 4, 8 give a
				// peak of 8 and plot as 0.25, 0.5, 1.
				double peak = -9.9e+100;
				for (int i = 0; i < baseSeries.SampleCount; i++)
				{
					if (baseSeries.Samples[i] > peak)
						peak = baseSeries.Samples[i];
				}

				double[] scaled = new double[baseSeries.SampleCount];
				for (int i = 0; i < baseSeries.SampleCount; i++)
					if (peak > 0)
						scaled[i] = baseSeries.Samples[i] / peak;
					else
						scaled[i] = 0;
				ToolPanel.UpdateSeries(scaled, baseSeries.SampleCount, baseSeries.Maximum, baseSeries.Average, 0, string.Empty);
			}
		}

		if (ToolPanel.GetSeriesCount() > 1)
		{
			for (int index = 0; index < columnSpecs.Count(); index++)
			{
				double[] values = new double[columnSpecs[index].SampleCount];
				// Same three cases as the base series, but normalising divides by Total instead of
				// the peak. When Total is 0, or no case applies, values stays all zeros as
				// allocated.
				if (AppConfig.AbsoluteDisplay == columnSpecs[index].IsVisible)
				{
					Array.Copy(columnSpecs[index].Samples, values, columnSpecs[index].SampleCount);
					AppConfig.GetFieldUnit(ResourceStrings.Get(-838963162), columnSpecs[index].Name);
				}
				else if (AppConfig.AbsoluteDisplay && !columnSpecs[index].IsVisible)
					for (int i = 0; i < columnSpecs[index].SampleCount; i++)
						values[i] = 0;
				else if (!AppConfig.AbsoluteDisplay && columnSpecs[index].IsVisible && columnSpecs[index].Total != 0)
					for (int i = 0; i < columnSpecs[index].SampleCount; i++)
						values[i] = columnSpecs[index].Samples[i] / columnSpecs[index].Total;

				ToolPanel.UpdateSeries(values, columnSpecs[index].SampleCount, columnSpecs[index].Maximum, columnSpecs[index].Average, index + 1);
			}
		}

		// When absolute display is on and only the base series is plotted, the add button is
		// clicked from code.
		if (AppConfig.AbsoluteDisplay && ToolPanel.GetSeriesCount() == 1)
			addButton.PerformClick();

		// A synthetic left click at 0,0 makes the cursor readout recompute with the new scale.
		if (ToolPanel.IsCursorShown())
			ShowCursorReading(obj, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

		// Runs last, so it sees the redrawn visibility. It may change both combos and call
		// UpdateDifference.
		if (absoluteCheckBox.Checked)
			SelectBestScale();
	}

	/// <summary>
	/// Builds four unit entries: three prefixes plus the empty one, each followed by the value unit
	/// for the current AppConfig.HardwareType. SelectBestScale walks this list in order, so the
	/// order decides which unit wins.
	/// </summary>
	private void RefreshUnitItems()
	{
		string pre = AppConfig.GetValueUnit(AppConfig.HardwareType);

		int selectedIndex = orientationCombo.SelectedIndex;

		string[] unitNames = { ResourceStrings.Get(-838975086), ResourceStrings.Get(-838975094), ResourceStrings.Get(-838975102), string.Empty };
		orientationCombo.Items.Clear();
		for (int i = 0; i < unitNames.Count(); i++)
		    orientationCombo.Items.Add(unitNames[i] + pre);
		// The list is always rebuilt with the same four entries, so the previous index stays
		// valid; the first time (-1) the unit without prefix is chosen.
		orientationCombo.SelectedIndex = selectedIndex < 0 ? unitNames.Count() - 1 : selectedIndex;
	}

	/// <summary>
	/// Does nothing until absolute display is checked and chartReady is set. It reapplies the combo
	/// scale, then shows the distance between the two cursors when both are positive and fwhmItem
	/// is checked.
	/// </summary>
	private void UpdateDifference()
	{
		if (absoluteCheckBox.Checked && chartReady)
		{
			ToolPanel.SetScale(double.Parse(countCombo.Items[countCombo.SelectedIndex].ToString()) * AppConfig.ParseScaled(ResourceStrings.Get(-838975077) + orientationCombo.Items[orientationCombo.SelectedIndex]));
			if (ToolPanel.GetSecondCursor() > 0 && ToolPanel.GetFirstCursor() > 0 && fwhmItem.Checked)
			{
				// Digits grow with the size of either cursor's log10, large or small. Cursors
				// 0.002 and 0.005 give max(3, 2) + 2 = 5, shown with plain ToString. Cursors near
				// 1e-5 give 7, which uses the format string. Math.Round accepts at most 15 digits.
				int digits = Convert.ToInt32(Math.Max(Math.Round(Math.Abs(Math.Log10(ToolPanel.GetSecondCursor()))), Math.Round(Math.Abs(Math.Log10(ToolPanel.GetFirstCursor()))))) + 2;
				double difference = Math.Round(ToolPanel.GetSecondCursor() - ToolPanel.GetFirstCursor(), digits);
				differenceLabel.Text = (digits <= 5 ? ResourceStrings.Get(-838975112) + difference.ToString() : ResourceStrings.Get(-838975112) + difference.ToString(ResourceStrings.Get(-838975123)));
			}
		}
	}

	/// <summary>
	/// Changes to the range and unit combos both rescale through UpdateDifference.
	/// </summary>
	private void OnRangeChanged(object obj, EventArgs eventargs)
	{
		UpdateDifference();
	}

	private void OnUnitChanged(object obj, EventArgs eventargs)
	{
		UpdateDifference();
	}

	/// <summary>
	/// Text is dropped silently when the console form was never created or has been closed and
	/// disposed.
	/// </summary>
	public void LogToConsole(string txt, string rawTxt)
	{
		if (consoleForm == null)
			return;

		if (consoleForm.IsDisposed)
			return;
		consoleForm.HandleBroadcast(txt, rawTxt);
	}

	public void SetConsoleTopMost(bool value)
	{
		if (consoleForm == null)
			return;

		if (consoleForm.IsDisposed)
			return;
		consoleForm.TopMost = value;
	}

	/// <summary>
	/// Locks the UI, asks for an integration value, and sets the averages count on the device when
	/// it changed. It then repeats a calibration run while the user rejects the curve shown. There
	/// is no early return: every path, including cancel and failures, reaches the shared restore
	/// block at the end.
	/// </summary>
	private void Calibrate(object obj, EventArgs eventargs)
	{
		decimal selectedValue;
		bool retry;
		string text = string.Empty;
		IntegrationTimeDialog valueDialog;
		PortConnection.ReadResult response;
		bool noCurve = true;
		bool aborted = false;

		retry = false;
		// isPaused is set again only when the averages command or the curve read fails.
		isPaused = false;
		if (AppConfig.HighlightSelection)
		{
			idleTimer.Enabled = false;
			idleTimer.Stop();
		}
		toolStrip.Enabled = false;
		optionsGroup.Enabled = false;
		runButton.Enabled = false;
		calibrateButton.Enabled = false;
		seriesCheckBox.Enabled = false;
		AutoStartCheckBox.Enabled = false;
		ToolPanel.Enabled = false;
		ViewPanel.Enabled = false;
		TerminalPanel.Enabled = false;
		Cursor = Cursors.WaitCursor;
		KeyPreview = false;
		Cursor = Cursors.WaitCursor;
		// Reception and autoTimer are restored only on cancel and on the success path, and only
		// with AutoStartCheckBox checked. After a failure they stay off.
		if (AppConfig.IsWindows)
		    AppConfig.Preferences.SetDataReceivedEnabled(false);
		else
			pollTimer.Enabled = false;
		if (AutoStartCheckBox.Checked)
			autoTimer.Enabled = false;
		LogToConsole(ResourceStrings.Get(-838963380), ResourceStrings.Get(-838986281));
		selectedValue = default(decimal);
		// The dialog is seeded with the SpeedInput bounds and value, the mode index and the manual
		// exposure state. Its ResultValue is read only when it was not cancelled.
		valueDialog = new IntegrationTimeDialog((int)SpeedInput.Minimum, (int)SpeedInput.Maximum, SpeedInput.Value, ModeComboBox.SelectedIndex, manualExposureCheckBox.Checked);
		using (valueDialog)
		{
			if (valueDialog.ShowDialog(this) == DialogResult.Cancel)
			{
				if (AutoStartCheckBox.Checked)
				{
					autoTimer.Enabled = true;
					if (AppConfig.IsWindows)
					    AppConfig.Preferences.SetDataReceivedEnabled(true);
					else
						pollTimer.Enabled = true;
				}

				aborted = true;
			}
			else
				selectedValue = valueDialog.ResultValue;
		}

		if (!aborted)
		{
			progressPanel.Visible = true;
			progressBar.Visible = true;
			progressBar.Style = ProgressBarStyle.Marquee;
			// The averages command goes out only when it differs from the device count kept in
			// AppConfig.RetryCount. That count changes only on success, so a failed attempt is
			// sent again next time.
			if (AppConfig.RetryCount != (int)averagesInput.Value)
			{
				if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.Get(-838966607) + averagesInput.Value.ToString(ResourceStrings.Get(-838979244)), ref text, 1200))
				{
					MessageBox.Show(this, ResourceStrings.Get(-838966624), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					isPaused = true;
					aborted = true;
				}
				else
					AppConfig.RetryCount = (int)averagesInput.Value;
			}
		}

		if (!aborted)
		{
			// retry is assigned only from the curve dialog, so without SortItems the run happens
			// once.
			do
			{
				ShowOverlay(true, ResourceStrings.Get(-838975366));
				// A failed run skips the success restore, so automatic mode is not re-armed.
				if (!AppConfig.RunCalibration(this, selectedValue))
				{
					ShowOverlay(false, string.Empty);
					aborted = true;
					break;
				}
				LogToConsole(ResourceStrings.Get(-838963380), ResourceStrings.Get(-838986309));
				ShowOverlay(false, string.Empty);
				if (AppConfig.SortItems)
				{
					AppConfig.Preferences.SendCommand(ResourceStrings.Get(-838975394));
					response = AppConfig.Preferences.ReadResponse(14000, 0, ResourceStrings.Get(-838979039), false);
					if (response.LinkLost || response.ElapsedMs > 14000)
					{
						MessageBox.Show(this, ResourceStrings.Get(-838975416), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						isPaused = true;
						aborted = true;
						break;
					}
					// A marker is removed from the reply. Only replies longer than 20 characters
					// are parsed, as lines of space-separated fields: field 0 is the wavelength
					// and later fields are columns of values.
					text = response.Text.Replace(ResourceStrings.Get(-838975960), string.Empty);
					if (text.Length > 20)
					{
						string[] lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
						int column = 1;
						double[] curve = new double[400];
						int[] counts = new int[400];
						if (lines.Length != 0)
						{
							// Unless manual exposure is on, the column with the largest value in
							// any line is used. Lines "400 10 35 20" and "401 12 30 40" give
							// maxima 12, 35, 40, so column 3 is chosen. Slot 0 keeps -99999 and
							// never wins over real data, and ties go to the first column.
							if (!manualExposureCheckBox.Checked)
							{
								string[] fields = lines[0].Split(new char[] { ' ' });
								float[] maxima = new float[fields.Length];
								for (int i = 0; i < maxima.Length; i++)
									maxima[i] = -99999;
								for (int j = 0; j < lines.Length; j++)
								{
									fields = lines[j].Split(new char[] { ' ' });
									// Fields past the first line's count are ignored, and
									// unparsable ones count as 0.
									for (int i = 1; i < fields.Length && i < maxima.Length; i++)
									{
										float value;
										if (!float.TryParse(AppConfig.NormalizeDecimal(fields[i]), out value))
											value = 0;
										if (value > maxima[i])
											maxima[i] = value;
									}
								}
								column = Array.IndexOf(maxima, maxima.Max());
							}
							for (int j = 0; j < curve.Length; j++)
							{
								curve[j] = 0;
								counts[j] = 0;
							}

							// Slot k of curve stands for wavelength 380 + k, so the 400 slots
							// cover 380 to 779. Lines outside 380 to 783 are skipped.
							float lastWavelength = 380;
							int lastIndex = -1;
							float lastValue = 0;
							for (int j = 0; j < lines.Length; j++)
							{
								string[] fields = lines[j].Split(new char[] { ' ' });
								float wavelength;
								if (!float.TryParse(AppConfig.NormalizeDecimal(fields[0]), out wavelength))
									wavelength = 0;
								if (wavelength >= 380 && wavelength <= 783)
								{
									float value;
									if (!float.TryParse(AppConfig.NormalizeDecimal(fields[column]), out value))
										value = 0;
									// The first wavelength in range always lands in slot 0,
									// whatever its exact value.
									if (lastIndex == -1)
									{
										curve[0] = value;
										lastIndex = 0;
									}
									else
									{
										// Slots still at zero, from the previous slot up to
										// floor(wavelength) - 380, are filled by linear
										// interpolation. With 10 at 380 and 20 at 382.5, slot 1
										// becomes 14 and slot 2 becomes 18. Targets past 399 are
										// cut off by the length check.
										int targetIndex = Convert.ToInt32(Math.Floor(wavelength)) - 380;
										int k = lastIndex;
										while (k <= targetIndex && k < curve.Length)
										{
											if (curve[k] == 0)
												curve[k] = lastValue + (k - lastIndex) * (value - lastValue) / (wavelength - lastWavelength);
											k = k + 1;
										}
										// The last slot visited becomes the start of the next
										// segment. It is already filled, so the zero check skips
										// it.
										lastIndex = k - 1;
									}
									lastValue = value;
									lastWavelength = wavelength;
								}
							}

							// A positive peak scales the curve so its maximum is 1. A non-positive
							// curve that is not flat is shifted so its peak becomes 1; peak -2 and
							// minimum -5 become 1 and -2. A flat non-positive curve is left as it
							// is.
							double peak = curve.Max();
							if (peak > 0)
							{
								for (int j = 0; j < curve.Length; j++)
									curve[j] = curve[j] / peak;
							}
							else if (peak != curve.Min())
							{
								for (int j = 0; j < curve.Length; j++)
									curve[j] = curve[j] + (1 - peak);
							}
							CurveDialog curveDialog = new CurveDialog(curve, 380, 780, 1);
							using (curveDialog)
							{
								// Any result other than OK repeats the whole calibration run.
								retry = curveDialog.ShowDialog(this) != DialogResult.OK;
							}
							// Only a curve actually shown clears noCurve. Otherwise an information
							// message follows the loop.
							noCurve = false;
						}
					}
				}
			}
			while (retry);
		}

		if (!aborted)
		{
			if (noCurve)
			    MessageBox.Show(this, ResourceStrings.Get(-838975484), ResourceStrings.Get(-838975264), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

			decimal currentValue;
			// A dialog result of zero turns the limit off. Any other value turns it on, and that
			// state becomes FixedIntegrationTime below.
			if (selectedValue == decimal.Zero)
				manualExposureCheckBox.Checked = false;
			else
			{
				manualExposureCheckBox.Checked = true;
				// Mode 1 holds whole units on the track bar, other modes thousandths; a track bar
				// value of 2500 in mode 0 reads as 2.5.
				currentValue = (ModeComboBox.SelectedIndex == 1 ? (decimal)SpeedTrackBar.Value : (decimal)SpeedTrackBar.Value / 1000);
				if (selectedValue != currentValue)
				{
					// For models matching this string, values up to 4 switch to mode 0 in
					// thousandths (2.5 becomes 2500). Larger values switch to mode 1 with the
					// integer part (12.7 becomes 12). The track bar throws if a value falls
					// outside its Minimum and Maximum.
					if (AppConfig.DeviceModel.Contains(ResourceStrings.Get(-838984495)))
					{
						if (selectedValue <= 4)
						{
							ModeComboBox.SelectedIndex = 0;
							SpeedTrackBar.Value = Convert.ToInt32(selectedValue * 1000);
							SpeedInput.Value = (decimal)SpeedTrackBar.Value;
						}
						else
						{
							ModeComboBox.SelectedIndex = 1;
							SpeedTrackBar.Value = (int)selectedValue;
							SpeedInput.Value = (decimal)SpeedTrackBar.Value;
						}
					}
					else
					{
						SpeedTrackBar.Value = (int)selectedValue;
						SpeedInput.Value = (decimal)SpeedTrackBar.Value;
					}
					// IntegrationTime is stored only when the chosen value differs from the one on
					// the controls.
					AppConfig.IntegrationTime = selectedValue;
				}
			}
			AppConfig.FixedIntegrationTime = manualExposureCheckBox.Checked;
			if (AutoStartCheckBox.Checked)
			{
				autoTimer.Enabled = true;
			    if (AppConfig.IsWindows)
			        AppConfig.Preferences.SetDataReceivedEnabled(true);
				else
					pollTimer.Enabled = true;
			}
		}

		// The restore block that every path reaches. It mirrors the lock at the start, and the
		// idle timer again depends on HighlightSelection.
		progressPanel.Visible = false;
		progressBar.Visible = false;
		progressBar.Style = ProgressBarStyle.Continuous;
		toolStrip.Enabled = true;
		optionsGroup.Enabled = true;
		runButton.Enabled = true;
		calibrateButton.Enabled = true;
		seriesCheckBox.Enabled = true;
		AutoStartCheckBox.Enabled = true;
		ToolPanel.Enabled = true;
		ViewPanel.Enabled = true;
		TerminalPanel.Enabled = true;
		if (AppConfig.HighlightSelection)
		{
			idleTimer.Enabled = true;
			idleTimer.Start();
		}
		Enabled = true;
		Cursor = Cursors.Default;
		KeyPreview = true;
	}

	/// <summary>
	/// Splits the trimmed text into a leading run of digits and the characters '+', ',', '-', '.',
	/// followed by the rest. " 12.5kHz " gives "12.5" and "kHz", and empty text gives two empty
	/// strings. The sign and separator characters are accepted in any number and any order.
	/// </summary>
	private string[] SplitNumericPrefix(string text)
	{
		string number = string.Empty;
		string rest = string.Empty;
		int index = 0;
		text = text.Trim();
		for (index = 0; index < text.Length; index++)
		{
			char chr = text[index];
			if ((chr < '+' || chr > '.') && (chr < '0' || chr > '9'))
			{
				break;
			}
			number = string.Concat(number, text[index].ToString());
		}
		try
		{
			rest = text.Substring(index);
		}
		catch
		{
		}
		return new string[] { number, rest };
	}

	/// <summary>
	/// Compares Form.Name across Application.OpenForms and returns on the first match.
	/// </summary>
	private bool IsFormOpen(string formName)
	{
		foreach (object openForm in Application.OpenForms)
		{
			if (((Form)openForm).Name == formName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A new channel list is built only when no form with that name is open; an open one is neither
	/// refreshed nor focused. Each column spec becomes one channel, and the window is placed 25
	/// pixels in from the form's top-right corner.
	/// </summary>
	private void ShowCurveListWindow(object obj, EventArgs eventargs)
	{
		if (!IsFormOpen(ResourceStrings.Get(-838961320)))
		{
			chartWindow = new ChannelListForm();
			for (int i = 0; i < columnSpecs.Count(); i++)
			{
				chartWindow.AddChannel(i, columnSpecs[i].Title, columnSpecs[i].LineColor, columnSpecs[i].Samples, columnSpecs[i].SampleCount, columnSpecs[i].IsActive);
			}
			chartWindow.Top = Top + 25;
			chartWindow.Left = Left + Width - chartWindow.Width - 25;
			chartWindow.Show(this);
		}
	}

	/// <summary>
	/// Only two keyed rows react, and column 0 is ignored. Column 1 means the base series; column c
	/// of 2 or more means columnSpecs[c - 2]. addedCount records the series number, with 0 for the
	/// base series.
	/// </summary>
	private void OnResultsCellClick(object obj, DataGridViewCellEventArgs dataGridViewCellEventArg)
	{
		string author;
		string title;
		string code;
		string codeTitle;
		if (dataGridViewCellEventArg.ColumnIndex >= 1 && rowIndexes[ResourceStrings.Get(-838988303)] == dataGridViewCellEventArg.RowIndex)
		{
			// An open form with this name is assumed to be the one held in detailsForm, which is
			// shown again rather than rebuilt.
			if (IsFormOpen(ResourceStrings.Get(-838988538)))
			{
				detailsForm.Show();
			}
			else
			{
				detailsForm = new PreviewForm();
				detailsForm.Top = Top + 40;
				detailsForm.Left = Left + Width - detailsForm.Width - 25;
				detailsForm.Show(this);
			}
			if (dataGridViewCellEventArg.ColumnIndex <= 1)
			{
				author = baseSeries.Author;
				addedCount = 0;
				title = ResourceStrings.Get(-838963059);
			}
			else
			{
				author = columnSpecs[dataGridViewCellEventArg.ColumnIndex - 2].Author;
				addedCount = dataGridViewCellEventArg.ColumnIndex - 1;
				title = columnSpecs[dataGridViewCellEventArg.ColumnIndex - 2].Title;
			}
			if (author != null)
			{
				if (author.Length <= 0)
				{
					detailsForm.SetTitleAndPage(0, title);
				}
				else
				{
					// The whole number in the first space-separated token of Author is taken as a
					// page number, 0 when it holds none. A null or empty Author uses page 0.
					string[] parts = author.Split(new char[] { ' ' });
					detailsForm.SetTitleAndPage(AppConfig.ParseInt(parts[0]), title);
				}
			}
			else
			{
				detailsForm.SetTitleAndPage(0, title);
			}
		}
		if (dataGridViewCellEventArg.ColumnIndex >= 1 && rowIndexes[ResourceStrings.Get(-838988392)] == dataGridViewCellEventArg.RowIndex)
		{
			if (IsFormOpen(ResourceStrings.Get(-838966309)))
				notes.Show();
			else
			{
				notes = new DataForm();
				notes.Top = Top + 40;
				notes.Left = Left + Width - notes.Width - 25;
				notes.Show(this);
			}
			if (dataGridViewCellEventArg.ColumnIndex <= 1)
			{
				code = baseSeries.Code;
				addedCount = 0;
				codeTitle = ResourceStrings.Get(-838963059);
			}
			else
			{
				code = columnSpecs[dataGridViewCellEventArg.ColumnIndex - 2].Code;
				addedCount = dataGridViewCellEventArg.ColumnIndex - 1;
				codeTitle = columnSpecs[dataGridViewCellEventArg.ColumnIndex - 2].Title;
			}
			notes.LoadValues(code, codeTitle);
		}
	}

	/// <summary>
	/// Copies the number ParseScaled reads from the first selected cell's text, in its default
	/// string form, and not the cell's text itself.
	/// </summary>
	private void OnResultsKeyDown(object obj, KeyEventArgs keyEventArg)
	{
		if (resultsGrid.SelectedCells.Count == 0)
		    return;

		if (keyEventArg.Control && keyEventArg.Shift && keyEventArg.KeyCode == Keys.C)
		    Clipboard.SetText(AppConfig.ParseScaled(resultsGrid.SelectedCells[0].Value.ToString()).ToString());
	}

	/// <summary>
	/// Header clicks (row -1) are ignored. A right click makes the clicked cell current and selects
	/// its row, as a left click would.
	/// </summary>
	private void OnResultsCellMouseDown(object obj, DataGridViewCellMouseEventArgs dataGridViewCellMouseEventArg)
	{
		if (dataGridViewCellMouseEventArg.RowIndex < 0)
		    return;

		if (dataGridViewCellMouseEventArg.Button == MouseButtons.Right)
		{
			resultsGrid.CurrentCell = resultsGrid.Rows[dataGridViewCellMouseEventArg.RowIndex].Cells[dataGridViewCellMouseEventArg.ColumnIndex];
			resultsGrid.Rows[dataGridViewCellMouseEventArg.RowIndex].Selected = true;
			resultsGrid.Focus();
		}
	}

	/// <summary>
	/// Virtual-mode storage: the grid reads and writes cellValues by row and column, so the array
	/// must cover every row and column the grid shows.
	/// </summary>
	private void OnResultsCellValueNeeded(object obj, DataGridViewCellValueEventArgs dataGridViewCellValueEventArg)
	{
		dataGridViewCellValueEventArg.Value = cellValues[dataGridViewCellValueEventArg.RowIndex, dataGridViewCellValueEventArg.ColumnIndex];
	}

	private void OnResultsCellValuePushed(object obj, DataGridViewCellValueEventArgs dataGridViewCellValueEventArg)
	{
		cellValues[dataGridViewCellValueEventArg.RowIndex, dataGridViewCellValueEventArg.ColumnIndex] = dataGridViewCellValueEventArg.Value;
	}

	/// <summary>
	/// Turning reference mode on can load an outline file; a cancelled file choice keeps the
	/// current outlines. The mode stays on only when the active view has points. It then hides rows
	/// 1 to 9, so the grid needs at least ten rows, and shows four keyed rows. Turning it off
	/// restores row visibility from AppConfig.Flags and hides the reference row.
	/// </summary>
	private void ToggleReferenceMode(object obj, EventArgs eventargs)
	{
		if (referenceButton.Checked)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = AppConfig.GetInitialDirectory(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal));
			openFileDialog.Filter = ResourceStrings.Get(-838971926);
			openFileDialog.Title = ResourceStrings.Get(-838971959);
			if (openFileDialog.ShowDialog(this) != DialogResult.Cancel)
			{
				AppConfig.BasePath = Path.GetDirectoryName(openFileDialog.FileName);
				// Both panels are cleared before loading, so a failed load leaves them empty.
				ViewPanel.ClearSeries();
				TerminalPanel.ClearSeries();
				if (!LoadOutlines(openFileDialog.FileName))
				{
					referenceButton.Checked = false;
					return;
				}
				cellValues[rowIndexes[ResourceStrings.Get(-838963740)], 1] = ResourceStrings.Get(-838977382);
			}
			if (ViewPanel.GetPointCount() == 0 && AppConfig.CurrentView == AppConfig.ViewMode.Table)
			{
				referenceButton.Checked = false;
				return;
			}
			if (TerminalPanel.GetPointCount() == 0 && AppConfig.CurrentView == AppConfig.ViewMode.Chart)
			{
				referenceButton.Checked = false;
				return;
			}

			if (AppConfig.CurrentView == AppConfig.ViewMode.Chart)
				TerminalPanel.SetReferenceMode(true);
			else
				ViewPanel.SetReferenceMode(true);

			for (int i = 1; i < 10; i++)
				resultsGrid.Rows[i].Visible = false;
			resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838988303)]].Visible = true;
			resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963178)]].Visible = true;
			resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963740)]].Visible = true;
			resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963162)]].Visible = true;
		}
		else
		{
			ViewPanel.SetReferenceMode(false);
			TerminalPanel.SetReferenceMode(false);
			foreach (KeyValuePair<string, bool> flag in AppConfig.Flags)
				resultsGrid.Rows[rowIndexes[flag.Key]].Visible = flag.Value;
			resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963740)]].Visible = false;
		}
	}

	/// <summary>
	/// Refused while reference mode is on. It swaps the visible panel, then rewrites the range row:
	/// a label in column 0, the base series X range in column 1, and each column spec's range in
	/// column i + 1.
	/// </summary>
	private void ShowTableView(object obj, EventArgs eventargs)
	{
		if (AppConfig.CurrentView != AppConfig.ViewMode.Table)
		{
			if (referenceButton.Checked)
			{
				MessageBox.Show(this, ResourceStrings.Get(-838975268) + System.Environment.NewLine + ResourceStrings.Get(-838975342), ResourceStrings.Get(-838974603), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			TerminalPanel.Visible = false;
			TerminalPanel.Enabled = false;
			ViewPanel.Visible = true;
			ViewPanel.Enabled = true;
			MenuDropDown.Image = listModeItem.Image;
			AppConfig.CurrentView = AppConfig.ViewMode.Table;
			cellValues[rowIndexes[ResourceStrings.Get(-838963151)], 0] = ResourceStrings.Get(-838968370);
			for (int i = 0; i < columnSpecs.Count() + 1; i++)
			{
				string text;
				if (i != 0)
				{
					text = string.Concat(columnSpecs[i - 1].MinX.ToString(ResourceStrings.Get(-838976070)), ResourceStrings.Get(-838968361), columnSpecs[i - 1].MaxX.ToString(ResourceStrings.Get(-838976070)));
				}
				else
				{
					text = string.Concat(baseSeries.MinX.ToString(), ResourceStrings.Get(-838968361), baseSeries.MaxX.ToString());
				}
				cellValues[rowIndexes[ResourceStrings.Get(-838963151)], i + 1] = text;
			}
		}
	}

	/// <summary>
	/// Mirrors ShowTableView for the chart, using the Y ranges instead of X.
	/// </summary>
	private void ShowChartView(object obj, EventArgs eventargs)
	{
		if (AppConfig.CurrentView != AppConfig.ViewMode.Chart)
		{
			if (referenceButton.Checked)
			{
				MessageBox.Show(this, ResourceStrings.Get(-838975268) + System.Environment.NewLine + ResourceStrings.Get(-838975342), ResourceStrings.Get(-838974603), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			ViewPanel.Visible = false;
			ViewPanel.Enabled = false;
			TerminalPanel.Visible = true;
			TerminalPanel.Enabled = true;
			MenuDropDown.Image = chartViewItem.Image;
			AppConfig.CurrentView = AppConfig.ViewMode.Chart;
			cellValues[rowIndexes[ResourceStrings.Get(-838963151)], 0] = ResourceStrings.Get(-838968358);
			for (int i = 0; i < columnSpecs.Count() + 1; i++)
			{
				string text;
				if (i != 0)
				{
					text = string.Concat(columnSpecs[i - 1].MinY.ToString(ResourceStrings.Get(-838976070)), ResourceStrings.Get(-838968361), columnSpecs[i - 1].MaxY.ToString(ResourceStrings.Get(-838976070)));
				}
				else
				{
					text = string.Concat(baseSeries.MinY.ToString(), ResourceStrings.Get(-838968361), baseSeries.MaxY.ToString());
				}
				cellValues[rowIndexes[ResourceStrings.Get(-838963151)], i + 1] = text;
			}
		}
	}

	/// <summary>
	/// The view mode is passed to the dialog as an int. After OK, the range string for the active
	/// view is read back from AppConfig and applied as six floats, and the matching custom-range
	/// flag is set.
	/// </summary>
	private void SetDiagramRange(object obj, EventArgs eventargs)
	{
		ParameterDialog dialog = new ParameterDialog((int)AppConfig.CurrentView);
		if (dialog.ShowDialog(this) == DialogResult.Cancel)
		{
			return;
		}
		if (AppConfig.CurrentView == AppConfig.ViewMode.Chart)
		{
			// At least six numbers are expected, or indexing throws. Because ',' is a separator
			// here, a value cannot contain a decimal comma: the dialog writes decimal points.
			string[] parts = AppConfig.UvRange.Split(new char[] { ';', ',' });
			TerminalPanel.SetCustomTriangle(Convert.ToSingle(parts[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(parts[1], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(parts[2], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(parts[3], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(parts[4], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(parts[5], System.Globalization.CultureInfo.InvariantCulture));
			AppConfig.UvCustomRange = true;
			return;
		}
		string[] headerParts = AppConfig.XyRange.Split(new char[] { ';', ',' });
		ViewPanel.SetCustomTriangle(Convert.ToSingle(headerParts[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(headerParts[1], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(headerParts[2], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(headerParts[3], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(headerParts[4], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(headerParts[5], System.Globalization.CultureInfo.InvariantCulture));
		AppConfig.XyCustomRange = true;
	}

	/// <summary>
	/// The assignment clears the custom-range flag for the active view and passes false to the
	/// panel in one expression.
	/// </summary>
	private void ResetDiagramRange(object obj, EventArgs eventargs)
	{
		if (AppConfig.CurrentView == AppConfig.ViewMode.Chart)
		{
			TerminalPanel.SetCustomRange(AppConfig.UvCustomRange = false);
			return;
		}
		ViewPanel.SetCustomRange(AppConfig.XyCustomRange = false);
	}

	/// <summary>
	/// The menu item's checked state is saved into UseAnimations and applied to both diagram
	/// panels.
	/// </summary>
	private void ToggleDiagramAnimation(object obj, EventArgs eventargs)
	{
		ChartPanel panel = TerminalPanel;
		CieChartControl chart = ViewPanel;
		bool animate = compactItem.Checked;
		AppConfig.UseAnimations = animate;
		bool animateCopy = animate;
		chart.SetAnimated(animate);
		panel.SetAnimated(animateCopy);
	}

	private void HandleNoAction(object obj, EventArgs eventargs)
	{
	}

	/// <summary>
	/// Finds the largest Total among visible series, then tries every count entry for the first
	/// unit entry, then for the next unit, and so on. The first combination whose parsed value
	/// reaches that Total is selected. With a Total of 3 and a unit whose combinations parse to 1,
	/// 2 and 5, the count 5 is picked. With no visible series, or no combination that fits, the
	/// combos stay unchanged.
	/// </summary>
	private void SelectBestScale()
	{
		double highest = -9.9e+100;
		// The base series counts only when slot 0 exists and is visible; column i is checked
		// through slot i + 1.
		if (ToolPanel.GetSeriesCount() > 0 && ToolPanel.IsSeriesVisible(0) && baseSeries.Total > highest)
		    highest = baseSeries.Total;
		if (columnSpecs.Count > 0)
			for (int i = 0; i < columnSpecs.Count; i++)
				if (ToolPanel.IsSeriesVisible(i + 1) && columnSpecs[i].Total > highest)
					highest = columnSpecs[i].Total;
		if (highest == -9.9e+100)
		    return;
		for (int j = 0; j < orientationCombo.Items.Count; j++)
			for (int k = 0; k < countCombo.Items.Count; k++)
				if (highest <= AppConfig.ParseScaled(countCombo.Items[k].ToString() + orientationCombo.Items[j].ToString()))
				{
					countCombo.SelectedIndex = k;
					orientationCombo.SelectedIndex = j;
					UpdateDifference();
					return;
				}
	}

	private void OnSelectBestClicked(object obj, EventArgs eventargs)
	{
		SelectBestScale();
	}

	/// <summary>
	/// The tip is placed at the add button in form coordinates and shown for 1000 ms. The checked
	/// block makes an int overflow in the position sums throw.
	/// </summary>
	private void ShowHint(object obj, EventArgs eventargs)
	{
		checked
		{
			hintTip.Show(ResourceStrings.Get(-838974638), this, optionsGroup.Left + addButton.Left, optionsGroup.Top + addButton.Top + 10, 1000);
		}
	}
}
