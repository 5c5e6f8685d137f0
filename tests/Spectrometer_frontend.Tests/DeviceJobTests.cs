using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The device jobs J1-J10 and the command-line options, run as a user runs them against the
/// spectrometer stand-in. Its lamp peaks at 450 nm (1 + 0.6 e^-4 = 1.010989) with a second band at
/// 570 nm (0.6), reported calibrated (0.012 per unit of the lamp, at any exposure); automatic
/// exposure is 0.8 * 65535 / 500 ms.
/// </summary>
public class DeviceJobTests
{
	/// <summary>
	/// NonPublic is included so the forms' private controls and fields can be reached.
	/// </summary>
	internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	internal static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, Members).GetValue(owner);
	}

	/// <summary>Clicks a button, menu item or status label of the main window, as the user does.</summary>
	internal static void Click(RunningProgram program, string name)
	{
		program.On(form =>
		{
			object control = Field<object>(form, name);
			// Called by reflection so that buttons, menu items and status labels, which share no
			// common type with PerformClick, all go through one helper.
			control.GetType().GetMethod("PerformClick").Invoke(control, null);
			return 0;
		});
	}

	/// <summary>Raises a control's own event, e.g. OnScroll once the user has moved a track bar.</summary>
	internal static void Raise(Control control, string method, EventArgs e = null)
	{
		// The method is looked up by the runtime type of e, so the event data must be of the type
		// the On method declares.
		e = e ?? EventArgs.Empty;
		control.GetType().GetMethod(method, Members, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
	}

	private static string Text(RunningProgram program, string name)
	{
		return program.On(form => Field<ToolStripItem>(form, name).Text);
	}

	/// <summary>The samples of a curve of the spectrum chart.</summary>
	internal static double[] Plotted(RunningProgram program, int index = 0)
	{
		return program.On(form =>
		{
			object series = Field<IList>(Field<SpectrumChart>(form, "ToolPanel"), "seriesList")[index];
			return (double[])series.GetType().GetField("Values").GetValue(series);
		});
	}

	/// <summary>The value the results grid shows in the row of the key (column 1: the measurement).</summary>
	internal static string Cell(RunningProgram program, string key, int column = 1)
	{
		// rowIndexes maps a key to its grid row; a key that is not there throws.
		return program.On(form => Convert.ToString(Field<DataGridView>(form, "resultsGrid").Rows[Field<Dictionary<string, int>>(form, "rowIndexes")[key]].Cells[column].Value));
	}

	/// <summary>A list of MainForm's spectra (baseSeries kept in pendingColumns or columnSpecs).</summary>
	internal static List<object> Spectra(RunningProgram program, string name)
	{
		return program.On(form => Field<IList>(form, name).Cast<object>().ToList());
	}

	internal static void WaitFor(Func<bool> condition)
	{
		// Waits at most 200 x 50 ms = 10 s and then returns without failing, so callers assert the
		// condition afterwards.
		for (int i = 0; i < 200 && !condition(); i++)
		{
			Thread.Sleep(50);
		}
	}

	/// <summary>
	/// The window becomes the active one, as the user's window is; the idle reminder, which waits
	/// for that and comes at once after a connect, is answered (Cancel by default) before going on.
	/// </summary>
	private static void Activate(RunningProgram program)
	{
		program.On(form =>
		{
			Raise(form, "OnActivated");
			return 0;
		});
		// Returns once AppConfig.LastActivityTime has been set, or after 10 s if it never is.
		WaitFor(() => AppConfig.LastActivityTime != 0);
	}

	/// <summary>
	/// The program with its stand-in, once the stand-in answers (its Mono start can take longer
	/// than the program's probe waits).
	/// </summary>
	private static RunningProgram Started()
	{
		RunningProgram program = new RunningProgram(withStandIn: true);
		Ready(RunningProgram.StandInPort);
		return program;
	}

	private static void Ready(string port)
	{
		PortConnection connection = new PortConnection();
		int baudRate = 0;
		// OpenPort is retried until it succeeds, for up to 10 s.
		WaitFor(() => connection.OpenPort(port, ref baudRate, true));
		connection.SendCommand("type?");
		// Waits up to 20000 ms for any non-empty answer to "type?".
		Assert.NotEqual(string.Empty, connection.ReadResponse(20000, 0, "\r", false).Text);
		// Closes the port again so the program can open it itself.
		connection.ClosePort();
	}

	internal static RunningProgram Connected()
	{
		RunningProgram program = Started();
		Click(program, "openButton");
		Activate(program);
		// disconnectButton is visible only while connected.
		if (!program.On(form => Field<ToolStripItem>(form, "disconnectButton").Visible))
		{
			// Assert.Fail throws, so the program is disposed first; otherwise its window and port
			// would stay open for the next test.
			program.Dispose();
			Assert.Fail("not connected");
		}
		return program;
	}

	/// <summary>A second stand-in behind socat on the port, with its code and calibration date.</summary>
	private static Process StandIn(string port, string arguments)
	{
		ProcessStartInfo start = new ProcessStartInfo("socat", "PTY,link=" + port + ",raw,echo=0 \"EXEC:mono " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpectrometerStandIn.exe") + " " + arguments + "\"");
		start.UseShellExecute = false;
		Process socat = Process.Start(start);
		try
		{
			Ready(port);
		}
		catch
		{
			Stop(socat, port);
			throw;
		}
		return socat;
	}

	/// <summary>
	/// Ends a stand-in behind socat, waiting a few seconds at most (a hung run once kept waiting for a
	/// killed socat that the test host never reaped), and removes its link, which a killed socat
	/// leaves, whatever happens.
	/// </summary>
	internal static void Stop(Process socat, string port)
	{
		try
		{
			socat.Kill();
			// Waits 5000 ms at most.
			socat.WaitForExit(5000);
		}
		finally
		{
			// Runs even when Kill throws; File.Delete does nothing when the link is already gone.
			File.Delete(port);
		}
	}

	[Fact]
	public void PortListRowsAddedAfterTheItemFontShowItAndLeaveItToItsOwner()
	{
		using (Font font = new Font("Courier New", 9.75f))
		{
			SelectionList list = new SelectionList();
			list.SetItemFont(font);
			list.SetItemHeight(28);
			list.AddItem("[0001] /dev/ttyUSB9");
			Label row = Field<List<Label>>(list, "ListItems")[0];
			// The row holds the same Font instance it was given.
			Assert.Same(font, row.Font);
			Assert.NotEqual(0, row.Padding.Top);
			// After the list is disposed, the font must still work: the using block, not the list,
			// owns it.
			list.Dispose();
			Assert.True(font.GetHeight() > 0);
		}
	}

	[Fact]
	public void J1ConnectOffersTwoStandInsAndShowsTheChosenOnesInformationAndCalibrationAge()
	{
		// A calibration 400 days old raises the age warning (a MessageDialog) and the orange
		// information text.
		string calibrated = DateTime.Now.AddDays(-400).ToString("yyyy-MM-dd");
		Process second = StandIn("/dev/ttyUSB8", "0002 " + calibrated);
		try
		{
			using (RunningProgram program = Started())
			{
				// Cancelling the choice leaves the window as it was, uncovered.
				Click(program, "openButton");
				Assert.True(program.On(form => Field<ToolStripItem>(form, "openButton").Visible && !Field<Panel>(form, "overlayPanel").Visible));
				List<string> offered = new List<string>();
				bool aged = false;
				program.Answer = dialog =>
				{
					aged |= dialog is MessageDialog;
					SelectionDialog selection = dialog as SelectionDialog;
					if (selection == null)
					{
						return DialogResult.Cancel;
					}
					offered.AddRange(Field<List<Label>>(Field<SelectionList>(selection, "itemList"), "ListItems").Select(item => item.Text));
					// SelectedIndex counts in AppConfig.Entries order, so the index is looked up
					// there, not in the displayed list.
					selection.SelectedIndex = AppConfig.Entries.FindIndex(entry => entry.Key == "/dev/ttyUSB8");
					return DialogResult.OK;
				};
				Click(program, "openButton");
				Activate(program);
				// The two units are not probed in a fixed order, so the offers are sorted before
				// comparing.
				Assert.Equal(new[] { "[0001] /dev/ttyUSB9", "[0002] /dev/ttyUSB8" }, offered.OrderBy(item => item));
				Assert.False(Field<ToolStripItem>(program.Form, "openButton").Visible);
				Assert.Equal(ResourceStrings.Get(-838967010) + ResourceStrings.Get(-838964645), Text(program, "DeviceLabel"));
				Assert.Equal(ResourceStrings.Get(-838967032) + "0002", Text(program, "PortLabel"));
				Assert.Equal(ResourceStrings.Get(-838966424) + "A1" + ResourceStrings.Get(-838966439) + "S1" + ResourceStrings.Get(-838966452) + "V1", Text(program, "ChannelStatusLabel"));
				Assert.StartsWith(ResourceStrings.Get(-838966815) + calibrated + ResourceStrings.Get(-838978627) + "1" + ResourceStrings.Get(-838966798), Text(program, "InfoStatusLabel"));
				Assert.Equal(Color.DarkOrange, program.On(form => Field<ToolStripItem>(form, "InfoStatusLabel").ForeColor));
				Assert.True(aged);
				Assert.Equal(ResourceStrings.Get(-838967148) + AppConfig.GetFieldUnit(ResourceStrings.Get(-838983124), "S1"), Cell(program, "Integration Time (usec)"));
			}
		}
		finally
		{
			Stop(second, "/dev/ttyUSB8");
		}
	}

	[Fact]
	public void J1AUnitThatAnswersItsIdentityButNotItsInformationIsNotTakenAsConnected()
	{
		// A unit that answers the probe and the two start commands, and nothing else.
		string script = Path.Combine(Path.GetTempPath(), "spectro-" + Guid.NewGuid().ToString("N") + ".sh");
		// The script answers the probe and a few other commands and stays silent on every other
		// command, so the information request never gets a reply.
		File.WriteAllText(script, "while IFS= read -r -d $'\\r' c; do case \"$c\" in 'type?') printf '%s\\r\\n' -838964645;; -838964032) printf '0003\\r\\n';; -838966027|-838966127) printf '%s\\r\\n' \"$c\";; esac; done\n");
		ProcessStartInfo start = new ProcessStartInfo("socat", "PTY,link=/dev/ttyUSB8,raw,echo=0 \"EXEC:bash " + script + "\"");
		start.UseShellExecute = false;
		Process unit = Process.Start(start);
		try
		{
			// The program probes only once the link exists.
			WaitFor(() => File.Exists("/dev/ttyUSB8"));
			using (RunningProgram program = new RunningProgram())
			{
				Click(program, "openButton");
				Assert.True(program.On(form => Field<ToolStripItem>(form, "openButton").Visible && !Field<Button>(form, "runButton").Enabled && !Field<Panel>(form, "overlayPanel").Visible));
			}
		}
		finally
		{
			Stop(unit, "/dev/ttyUSB8");
			File.Delete(script);
		}
	}

	[Fact]
	public void J2ConnectByCodeRefusesAShortCodeAndReconnectsFromTheRecentList()
	{
		using (RunningProgram program = Started())
		{
			// The empty code and the two-digit code are both refused, which is why two refusals
			// are expected; "0001" is the code that connects.
			Queue<string> typed = new Queue<string>(new[] { "", "12", "0001" });
			int refused = 0;
			program.Answer = dialog =>
			{
				CodeEntryForm entry = dialog as CodeEntryForm;
				// A code is typed only while the entry form is the one modal form; while the
				// refusal message is up over it, nothing is typed, so each refusal uses up exactly
				// one code.
				if (entry != null && Application.OpenForms.Cast<Form>().Count(f => f.Modal) == 1 && typed.Count > 0)
				{
					string code = typed.Dequeue();
					// BeginInvoke queues the typing and the OK click on the entry form's own loop,
					// so they run after this answer returns and the form is showing.
					entry.BeginInvoke(new Action(() =>
					{
						Field<TextBox>(entry, "codeTextBox").Text = code;
						Field<Button>(entry, "okButton").PerformClick();
					}));
				}
				refused += dialog.Text == ResourceStrings.Get(-838929519) ? 1 : 0;
				return entry != null ? entry.DialogResult : dialog.Text == ResourceStrings.Get(-838965993) ? DialogResult.OK : DialogResult.Cancel;
			};
			Click(program, "BootMenuItem");
			Click(program, "openButton");
			Activate(program);
			Assert.Equal(2, refused);
			Assert.Equal("0001", AppConfig.ConnectedCode);
			ToolStripItem recent = program.On(form => Field<ToolStripDropDownButton>(form, "ModeDropDown").DropDownItems.Cast<ToolStripItem>().Single(item => item.Available && item.Text == "0001"));
			program.On(form =>
			{
				// UnitCode is cleared so the reconnect can only come from the recent item.
				AppConfig.UnitCode = string.Empty;
				recent.PerformClick();
				return 0;
			});
			Assert.Equal(ResourceStrings.Get(-838967032) + "0001", Text(program, "PortLabel"));
			Thread.Sleep(1000);
			Click(program, "runButton");
			Assert.Equal("OVERFLOW", Cell(program, "errorRow"));
		}
	}

	[Fact]
	public void J3ChannelIsChosenFromTheStatusBar()
	{
		using (RunningProgram program = Connected())
		{
			int chosen = 2;
			bool help = false;
			program.Answer = dialog =>
			{
				ChannelChoiceDialog choice = dialog as ChannelChoiceDialog;
				if (choice != null)
				{
					choice.selectedIndex = chosen;
					return DialogResult.OK;
				}
				help |= dialog is HelpDialog;
				return DialogResult.Cancel;
			};
			Click(program, "ChannelStatusLabel");
			Assert.Equal(ResourceStrings.Get(-838966424) + "A2" + ResourceStrings.Get(-838966439) + "S2" + ResourceStrings.Get(-838966452) + "V2", Text(program, "ChannelStatusLabel"));
			Assert.Equal(ResourceStrings.Get(-838966466) + "2", Text(program, "WarningLabel"));
			chosen = 0;
			Click(program, "WarningLabel");
			Assert.True(help);
		}
	}

	[Fact]
	public void J3ChannelWithAParameterSuffixShowsItsPicture()
	{
		string[] channels = { string.Empty, "1 A1 _10ms" };
		using (ChannelChoiceDialog choice = new ChannelChoiceDialog("channels", channels))
		{
			choice.AddHeaderItem();
			choice.AddChoice(channels[1]);
			PictureBox picture = Field<PictureBox>(choice, "PicBx1");
			Image before = picture.Image;
			Label row = Field<IList>(Field<SelectionList>(choice, "SelectionList1"), "ListItems")[1] as Label;
			typeof(Control).GetMethod("OnClick", Members).Invoke(row, new object[] { EventArgs.Empty });
			Assert.Equal(1, choice.selectedIndex);
			Assert.NotSame(before, picture.Image);
		}
	}

	[Fact]
	public void J4DisconnectClosesThePortClearsTheWindowAndOffersConnectAgain()
	{
		using (RunningProgram program = Connected())
		{
			Click(program, "runButton");
			Click(program, "disconnectButton");
			Assert.True(program.On(form => Field<ToolStripItem>(form, "openButton").Visible && !Field<Button>(form, "runButton").Enabled));
			Assert.Empty(AppConfig.Preferences.GetOpenPorts());
			Assert.Equal(0, program.On(form => Field<SpectrumChart>(form, "ToolPanel").GetSeriesCount()));
			Assert.Equal(string.Empty, Cell(program, "errorRow"));
			Click(program, "openButton");
			Assert.True(program.On(form => Field<ToolStripItem>(form, "disconnectButton").Visible));
		}
	}

	[Fact]
	public void J5RunPlotsTheSpectrumFillsTheGridAndLogsEachRunOfASeriesThatCanBeStopped()
	{
		string log = Path.Combine(Path.GetTempPath(), "spectro-" + Guid.NewGuid().ToString("N") + ".csv");
		using (RunningProgram program = Connected())
		{
			// With IsBusy and IsPaused set and Culture set to the log path, each run is written to
			// the log; all of these are restored in finally.
			AppConfig.IsBusy = AppConfig.IsPaused = true;
			AppConfig.Culture = log;
			try
			{
				Click(program, "runButton");
				// 401 samples from 380 nm: index 70 is 450 nm, the peak shown as 1.0, and index
				// 190 is 570 nm, the 0.6 band divided by the peak (0.6 / 1.010989).
				Assert.Equal(401, Plotted(program).Length);
				Assert.Equal(1.0, Plotted(program)[70], 6);
				Assert.Equal(0.6 / 1.010989, Plotted(program)[190], 5);
				Assert.Equal("0.346 / 0.348", Cell(program, "POSITION"));
				Assert.Equal("4", Cell(program, "SCANS TO AVERAGE"));
				int repetitions = 3;
				program.Answer = dialog =>
				{
					if (dialog is OptionsDialog)
					{
						Field<NumericUpDown>(dialog, "repetitionsInput").Value = repetitions;
						Field<NumericUpDown>(dialog, "pauseInput").Value = 1;
						Field<Button>(dialog, "okButton").PerformClick();
					}
					return dialog is OptionsDialog ? DialogResult.OK : DialogResult.Cancel;
				};
				program.On(form => Field<CheckBox>(form, "seriesCheckBox").Checked = true);
				Stopwatch series = Stopwatch.StartNew();
				Click(program, "runButton");
				// 3 repetitions with a 1 s pause between them give at least two pauses, so at
				// least 2000 ms.
				Assert.True(series.ElapsedMilliseconds >= 2000);
				// The header, the first single run, and the 3 runs of the series.
				Assert.Equal(1 + 4, File.ReadAllLines(log).Length);
				// Each logged run ends with its 4 scans to average.
				Assert.All(File.ReadAllLines(log).Skip(1), line => Assert.EndsWith(";4", line));
				repetitions = 0;
				// BeginInvoke queues the run without waiting for it, because a series with 0
				// repetitions keeps running until cancelButton is clicked.
				program.Form.BeginInvoke(new Action(() => Field<Button>(program.Form, "runButton").PerformClick()));
				Thread.Sleep(2000);
				Click(program, "cancelButton");
				WaitFor(() => program.On(form => Field<Button>(form, "runButton").Visible));
				// The 4 earlier lines plus 1 to 3 runs logged in the 2 s before the cancel, after
				// the header.
				Assert.InRange(File.ReadAllLines(log).Length, 1 + 5, 1 + 7);
			}
			finally
			{
				// AppConfig is static and shared by every test, so everything this test changed is
				// put back.
				AppConfig.IsBusy = AppConfig.IsPaused = false;
				AppConfig.Culture = string.Empty;
				AppConfig.RepetitionCount = 1;
				AppConfig.PauseSeconds = 0;
				File.Delete(log);
			}
		}
	}

	[Fact]
	public void J5AnErrorTheUnitReportsInAConfirmedSeriesStaysWithItsSpectrum()
	{
		using (RunningProgram program = Connected())
		{
			Click(program, "runButton");
			// The unit's reply, as triggered mode receives it, reports an error.
			program.On(form =>
			{
				Field<CheckBox>(form, "seriesCheckBox").Checked = true;
				// The reply is placed in the form's fields, as triggered mode would have received
				// it, before the run reads it.
				typeof(MainForm).GetField("receivedText", Members).SetValue(form, "ERROR\r\n");
				typeof(MainForm).GetField("triggeredReply", Members).SetValue(form, true);
				Field<Button>(form, "runButton").PerformClick();
				return Field<CheckBox>(form, "seriesCheckBox").Checked = false;
			});
			Assert.Equal("ERROR", Cell(program, "errorRow"));
		}
	}

	[Fact]
	public void J5FilterReplyOfLineBreaksAloneGivesAnEmptySummaryLine()
	{
		// The line the run shows of the filter reply (its line feeds, once the carriage returns are removed).
		object form = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainForm));
		// GetUninitializedObject makes a MainForm without running its constructor, so no window or
		// field is set up; SelectSummaryLine has to do without them.
		Assert.Equal(string.Empty, typeof(MainForm).GetMethod("SelectSummaryLine", Members).Invoke(form, new object[] { "\n\n", false }));
	}

	[Fact]
	public void J6SeriesBrowserShowsReplaysAddsAndReducesTheScans()
	{
		using (RunningProgram program = Connected())
		{
			program.Answer = dialog =>
			{
				if (dialog is OptionsDialog)
				{
					Field<NumericUpDown>(dialog, "repetitionsInput").Value = 3;
					Field<Button>(dialog, "okButton").PerformClick();
				}
				return dialog is OptionsDialog ? DialogResult.OK : DialogResult.Cancel;
			};
			program.On(form => Field<CheckBox>(form, "seriesCheckBox").Checked = true);
			Click(program, "runButton");
			// Set back at once so later runs in this test measure only once.
			AppConfig.RepetitionCount = 1;
			Assert.True(program.On(form => Field<GroupBox>(form, "advancedGroup").Visible));
			Assert.Equal(3, Spectra(program, "pendingColumns").Count);
			// Index 2 is the third scan, which the label shows as "3".
			program.On(form => Field<TrackBar>(form, "indexBar").Value = 2);
			Assert.StartsWith(ResourceStrings.Get(-838943454) + "3" + ResourceStrings.Get(-838970565), program.On(form => Field<Label>(form, "infoLabel").Text));
			Assert.Matches(@"^\d+ / \d+ / \d+$", Cell(program, "BOXCAR"));
			Click(program, "applyButton");
			Assert.Equal(ResourceStrings.Get(-838966383), program.On(form => Field<Label>(form, "progressLabel").Text));
			Click(program, "trayShowItem");
			Click(program, "trayHideItem");
			Click(program, "trayOpenItem");
			Click(program, "trayExitItem");
			List<object> added = Spectra(program, "columnSpecs");
			Assert.Equal(new[] { "Single2", "Single4", "Single3", "Single2", ResourceStrings.Get(-838943614), ResourceStrings.Get(-838943512) }, added.Select(spectrum => Field<string>(spectrum, "Title").Split(' ')[0]));
			// The mean of identical scans in absolute units: 0.012 x 1.010989 = 0.012131868 at 450
			// nm.
			Assert.Equal(0.012 * 1.010989, Field<double[]>(added[4], "Samples")[70], 6);
			// The mean's grid column (2 + its place in the set) holds the scans' times,
			// interpolation and wavelength as numbers.
			object scan = Spectra(program, "pendingColumns")[0];
			string[] keys = { "Integration Time (usec)", "Time Math Avg (usec)", "Interpolation Status", "Wavelength Status" };
			string[] fields = { "IntegrationTime", "Version", "Author", "Notes" };
			Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(AppConfig.ParseSuffixedValue(Field<string>(scan, fields[i])), AppConfig.ParseSuffixedValue(Cell(program, keys[i], 2 + 4)), 1));
			// The identical scans' variance, E[x²] - mean², is rounding noise, below zero at some
			// samples (NaN).
			Assert.All(Field<double[]>(added[5], "Samples").Where(deviation => !double.IsNaN(deviation)), deviation => Assert.InRange(deviation, 0.0, 1e-6));
			// The measurement plus the six added spectra.
			Assert.Equal(1 + 6, program.On(form => Field<SpectrumChart>(form, "ToolPanel").GetSeriesCount()));
		}
	}

	[Fact]
	public void J7TriggeredModePlotsWhatTheStandInMeasuresOnItsOwn()
	{
		using (RunningProgram program = Connected())
		{
			program.On(form => Field<CheckBox>(form, "AutoStartCheckBox").Checked = true);
			Assert.Equal(0, program.On(form => Field<SpectrumChart>(form, "ToolPanel").GetSeriesCount()));
			WaitFor(() => program.On(form => Field<SpectrumChart>(form, "ToolPanel").GetSeriesCount()) > 0 && Cell(program, "SCANS TO AVERAGE") == "4");
			Assert.Equal(1.0, Plotted(program)[70], 6);
			Assert.Equal("OVERFLOW", Cell(program, "errorRow"));
			program.On(form => Field<CheckBox>(form, "AutoStartCheckBox").Checked = false);
			Thread.Sleep(1000);
			Click(program, "runButton");
			Assert.Equal("0.346 / 0.348", Cell(program, "POSITION"));
		}
	}

	[Fact]
	public void J7ScansThatEndAsTheNextTriggerComesKeepTheProgramMeasuring()
	{
		using (RunningProgram program = Connected())
		{
			// 249 ms and 8 averages: each scan ends 8 ms before the stand-in's next trigger, which
			// starts the next scan before the program holds the unit for the spectrum's request.
			program.On(form =>
			{
				Field<NumericUpDown>(form, "averagesInput").Value = 8;
				Field<CheckBox>(form, "manualExposureCheckBox").Checked = true;
				Field<TrackBar>(form, "SpeedTrackBar").Value = 249;
				Raise(Field<TrackBar>(form, "SpeedTrackBar"), "OnScroll");
				return Field<CheckBox>(form, "AutoStartCheckBox").Checked = true;
			});
			Thread.Sleep(9000);
			// The wait handle completes only if the window's thread still takes messages, so a
			// thread that ended fails here after 5 s instead of hanging.
			Assert.True(program.Form.BeginInvoke(new Action(() => { })).AsyncWaitHandle.WaitOne(5000), "the window's thread ended");
			Assert.Equal("8", Cell(program, "SCANS TO AVERAGE"));
			// 249 ms is sent as 249000 µs.
			Assert.EndsWith(" 249000", Cell(program, "Integration Time (usec)"));
			program.On(form => Field<CheckBox>(form, "AutoStartCheckBox").Checked = false);
		}
	}

	[Fact]
	public void J8AveragesStepAndExposureReachTheStandInInTheNextRun()
	{
		using (RunningProgram program = Connected())
		{
			program.On(form =>
			{
				Field<NumericUpDown>(form, "averagesInput").Value = 8;
				Field<TrackBar>(form, "stepTrackBar").Value = 20;
				Raise(Field<TrackBar>(form, "stepTrackBar"), "OnScroll");
				Field<CheckBox>(form, "manualExposureCheckBox").Checked = true;
				Field<TrackBar>(form, "SpeedTrackBar").Value = 50;
				Raise(Field<TrackBar>(form, "SpeedTrackBar"), "OnScroll");
				return 0;
			});
			Click(program, "runButton");
			Assert.Equal(201, Plotted(program).Length);
			Assert.Equal("8", Cell(program, "SCANS TO AVERAGE"));
			// 50 ms is sent as 50000 µs.
			Assert.EndsWith(" 50000", Cell(program, "Integration Time (usec)"));
		}
	}

	[Fact]
	public void J8ExposureInThousandthsOrNmPerMinuteReachesTheStandInUnderACommaCulture()
	{
		using (RunningProgram program = Connected())
		{
			// The window's thread runs the calls in the culture of the caller (BeginInvoke passes it).
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			string model = AppConfig.DeviceModel;
			try
			{
				// de-DE writes decimals with a comma; the exposure must still reach the unit as a
				// value it reads.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				program.On(form =>
				{
					Field<CheckBox>(form, "manualExposureCheckBox").Checked = true;
					Field<ComboBox>(form, "ModeComboBox").SelectedIndex = 0;
					Field<TrackBar>(form, "SpeedTrackBar").Value = 5000;
					Raise(Field<TrackBar>(form, "SpeedTrackBar"), "OnScroll");
					return 0;
				});
				Click(program, "runButton");
				Assert.EndsWith(" 5000", Cell(program, "Integration Time (usec)"));
				// The model name ends in "nm/min" for the run in the second mode; finally restores
				// it.
				AppConfig.DeviceModel = model + "nm/min";
				program.On(form =>
				{
					Field<ComboBox>(form, "ModeComboBox").SelectedIndex = 1;
					Field<TrackBar>(form, "SpeedTrackBar").Value = 7;
					Raise(Field<TrackBar>(form, "SpeedTrackBar"), "OnScroll");
					return 0;
				});
				Click(program, "runButton");
				Assert.EndsWith(" 7000", Cell(program, "Integration Time (usec)"));
			}
			finally
			{
				AppConfig.DeviceModel = model;
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}
	}

	[Fact]
	public void J7J8J9AUnitThatStopsAnsweringLeavesTheWindowUsableAndItsSettingsToBeSentAgain()
	{
		const string silentPort = "/dev/ttyUSB8";
		// This unit takes every byte and never answers.
		ProcessStartInfo start = new ProcessStartInfo("socat", "PTY,link=" + silentPort + ",raw,echo=0 \"SYSTEM:cat >/dev/null\"");
		start.UseShellExecute = false;
		Process silent = Process.Start(start);
		try
		{
			// The unit stays until the window has closed: a link that goes away under the polling
			// of triggered mode throws in the window's thread.
			using (RunningProgram program = Connected())
			{
				WaitFor(() => File.Exists(silentPort));
				// The step before the change, expected back because the unit never confirms the
				// new one.
				float step = AppConfig.Opacity;
				Assert.True(program.On(form => AppConfig.Preferences.Connect(silentPort, 115200)));
				// J8: the step the unit did not take is sent again with the next run.
				program.On(form =>
				{
					Field<TrackBar>(form, "stepTrackBar").Value = 20;
					Raise(Field<TrackBar>(form, "stepTrackBar"), "OnScroll");
					return 0;
				});
				Click(program, "runButton");
				Assert.Equal(step, AppConfig.Opacity);
				// J9: a calibration the unit does not answer leaves the window uncovered.
				program.Answer = dialog =>
				{
					if (dialog is IntegrationTimeDialog)
					{
						Field<RadioButton>(dialog, "radioButtonFixed").Checked = true;
						Field<NumericUpDown>(dialog, "numericUpDown1").Value = 50;
						Field<Button>(dialog, "buttonOk").PerformClick();
					}
					return dialog is IntegrationTimeDialog ? DialogResult.OK : DialogResult.Cancel;
				};
				Click(program, "calibrateButton");
				Assert.False(program.On(form => Field<Panel>(form, "overlayPanel").Visible));
				// J7: triggered mode runs, then the unit stops answering a restart of the mode and
				// a changed exposure; the mode goes on reading and the window stays usable.
				program.On(form =>
				{
					// Triggered mode is started on the answering unit, then the port is switched
					// to the silent one, so the restart and the new exposure go unanswered.
					AppConfig.Preferences.Connect(RunningProgram.StandInPort, 115200);
					Field<CheckBox>(form, "AutoStartCheckBox").Checked = true;
					return AppConfig.Preferences.Connect(silentPort, 115200);
				});
				program.On(form => typeof(MainForm).GetMethod("StartAcquisition", Members).Invoke(form, null));
				Assert.True(program.On(form => Field<System.Windows.Forms.Timer>(form, "pollTimer").Enabled && Field<System.Windows.Forms.Timer>(form, "autoTimer").Enabled));
				program.On(form =>
				{
					System.Windows.Forms.Timer autoTimer = Field<System.Windows.Forms.Timer>(form, "autoTimer");
					Field<CheckBox>(form, "manualExposureCheckBox").Checked = true;
					return typeof(MainForm).GetMethod("SendChangedSettings", Members).Invoke(form, new object[] { autoTimer, EventArgs.Empty });
				});
				// WaitOne(0) checks the event without blocking.
				Assert.True(program.On(form => form.Enabled && Field<System.Windows.Forms.Timer>(form, "pollTimer").Enabled && Field<System.Windows.Forms.Timer>(form, "autoTimer").Enabled && !Field<ManualResetEvent>(form, "settingsChanged").WaitOne(0)));
			}
		}
		finally
		{
			Stop(silent, silentPort);
		}
	}

	[Fact]
	public void J9IdleReminderCalibratesShowsTheCurveAndRestartsItsCountdown()
	{
		using (RunningProgram program = Started())
		{
			int reminders = 0;
			double[] curve = null;
			program.Answer = dialog =>
			{
				// Counts the reminders by their title; exactly one is expected.
				reminders += dialog.Text == ResourceStrings.Get(-838964340) ? 1 : 0;
				if (dialog is IntegrationTimeDialog)
				{
					Field<RadioButton>(dialog, "radioButtonFixed").Checked = true;
					Field<NumericUpDown>(dialog, "numericUpDown1").Value = 50;
					Field<Button>(dialog, "buttonOk").PerformClick();
				}
				curve = dialog is CurveDialog ? Field<double[]>(dialog, "curve") : curve;
				// A dialog that closed itself keeps its own result; any other one is answered OK.
				return dialog.DialogResult == DialogResult.None ? DialogResult.OK : dialog.DialogResult;
			};
			Click(program, "openButton");
			Activate(program);
			WaitFor(() => curve != null);
			// Gives a second reminder time to come up if one were due.
			Thread.Sleep(1000);
			Assert.Equal(1, reminders);
			Assert.Equal(1.0, curve[70], 6);
			Assert.Equal(0.6 / 1.010989, curve[190], 5);
			Assert.True(program.On(form => Field<CheckBox>(form, "manualExposureCheckBox").Checked));
			Assert.Equal(50m, program.On(form => Field<NumericUpDown>(form, "SpeedInput").Value));
		}
	}

	[Fact]
	public void J9CalibrationCurveIsShownFromAReplyWhoseLaterLinesHaveMoreColumns()
	{
		// A unit that ends each scan at once and reports three samples, the second with an extra
		// column.
		string script = Path.Combine(Path.GetTempPath(), "spectro-" + Guid.NewGuid().ToString("N") + ".sh");
		// The samples 1, 2 and 4 are shown divided by their largest, giving 0.25, 0.5 and 1.0; the
		// second line's extra column 9 must be ignored.
		File.WriteAllText(script, "while IFS= read -r -d $'\\r' c; do case \"$c\" in 'nm '*) printf 'OVERFLOW\\r\\n';; -838975394) printf '380 1\\r\\n381 2 9\\r\\n382 4\\r\\n-838979039\\r\\n';; esac; done\n");
		ProcessStartInfo start = new ProcessStartInfo("socat", "PTY,link=/dev/ttyUSB8,raw,echo=0 \"EXEC:bash " + script + "\"");
		start.UseShellExecute = false;
		Process unit = Process.Start(start);
		try
		{
			using (RunningProgram program = Connected())
			{
				WaitFor(() => File.Exists("/dev/ttyUSB8"));
				Assert.True(program.On(form => AppConfig.Preferences.Connect("/dev/ttyUSB8", 115200)));
				double[] curve = null;
				program.Answer = dialog =>
				{
					if (dialog is IntegrationTimeDialog)
					{
						Field<RadioButton>(dialog, "radioButtonFixed").Checked = true;
						Field<NumericUpDown>(dialog, "numericUpDown1").Value = 50;
						Field<Button>(dialog, "buttonOk").PerformClick();
					}
					curve = dialog is CurveDialog ? Field<double[]>(dialog, "curve") : curve;
					return dialog is IntegrationTimeDialog || dialog is CurveDialog ? DialogResult.OK : DialogResult.Cancel;
				};
				Click(program, "calibrateButton");
				Assert.Equal(new[] { 0.25, 0.5, 1.0 }, curve.Take(3));
			}
		}
		finally
		{
			Stop(unit, "/dev/ttyUSB8");
			File.Delete(script);
		}
	}

	[Fact]
	public void J10AbsoluteDisplayShowsTheValuesOnTheChosenScale()
	{
		using (RunningProgram program = Connected())
		{
			Click(program, "runButton");
			program.On(form => Field<CheckBox>(form, "absoluteCheckBox").Checked = true);
			// Absolute display shows the calibrated value, 0.012 x 1.010989.
			Assert.Equal(0.012 * 1.010989, Plotted(program)[70], 6);
			Assert.Equal(new[] { "nS1", "uS1", "mS1", "S1" }, program.On(form => Field<ComboBox>(form, "orientationCombo").Items.Cast<string>().ToArray()));
			program.On(form =>
			{
				Field<ComboBox>(form, "countCombo").SelectedIndex = 7;
				Field<ComboBox>(form, "orientationCombo").SelectedIndex = 2;
				return 0;
			});
			Assert.Equal(0.2, program.On(form => Field<double>(Field<SpectrumChart>(form, "ToolPanel"), "maxValue")), 9);
			// The best fit is the smallest full scale, in the combos' order, that holds the peak:
			// 20 m of the unit.
			Click(program, "addButton");
			Assert.Equal(0.02, program.On(form => Field<double>(Field<SpectrumChart>(form, "ToolPanel"), "maxValue")), 9);
			Assert.InRange(Plotted(program).Max(), 0.01, 0.02);
			// A measurement in absolute display picks the scale the same way.
			program.On(form => Field<ComboBox>(form, "countCombo").SelectedIndex = 0);
			Click(program, "runButton");
			Assert.Equal(0.02, program.On(form => Field<double>(Field<SpectrumChart>(form, "ToolPanel"), "maxValue")), 9);
			program.On(form => Field<CheckBox>(form, "absoluteCheckBox").Checked = false);
			Assert.Equal(1.0, Plotted(program)[70], 6);
		}
	}

	/// <summary>
	/// The calls handed to the thread that runs Main; an empty array ends that thread.
	/// </summary>
	private static readonly BlockingCollection<string[]> mainCalls = new BlockingCollection<string[]>();

	/// <summary>
	/// Starts the program through Program.cs's Main with these arguments (one thread makes every
	/// call and holds the single-instance mutex), clicks Connect and answers the dialogs; returns
	/// the main window, or null when the program has ended.
	/// </summary>
	private static MainForm StartAndConnect(string[] args, Func<Form, DialogResult> answer)
	{
		MainForm form = null;
		mainCalls.Add(args);
		WaitFor(() => (form = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible)) != null);
		// Connect is clicked once no dialog is up, as the user can: a dialog answered here leaves
		// OpenForms at once but its loop ends later (the tips shown at the start).
		List<Form> answered = new List<Form>();
		bool clicked = false;
		Action connect = () =>
		{
			// A dialog answered here leaves OpenForms at once but stays modal until its loop ends,
			// so forms already answered still count as up and hold back the click on Connect.
			if (!clicked && !answered.Concat(Application.OpenForms.Cast<Form>()).Any(f => f.Modal))
			{
				clicked = true;
				Field<ToolStripItem>(form, "openButton").PerformClick();
			}
		};
		// Gives up after 400 x 50 ms = 20 s.
		for (int i = 0; i < 400; i++)
		{
			if (!clicked)
			{
				form.BeginInvoke(connect);
			}
			Thread.Sleep(50);
			List<Form> dialogs = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList();
			// Done once no dialog is up and the program has either ended or connected.
			if (dialogs.Count == 0 && (form.IsDisposed || RunningProgram.Call(form, () => Field<ToolStripItem>(form, "disconnectButton").Visible)))
			{
				break;
			}
			dialogs.ForEach(dialog => dialog.BeginInvoke(new Action(() =>
			{
				answered.Add(dialog);
				dialog.DialogResult = answer(dialog);
			})));
		}
		return form.IsDisposed ? null : form;
	}

	/// <summary>
	/// Closes the window, active as the user's is (a due idle reminder asks instead of waiting
	/// under the question), and answers Yes to its question.
	/// </summary>
	private static void Close(MainForm form)
	{
		form.BeginInvoke(new Action(() =>
		{
			Raise(form, "OnActivated");
			form.Close();
		}));
		WaitFor(() =>
		{
			// Every question still up is answered Yes on each poll until the window is gone.
			Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(dialog => dialog.BeginInvoke(new Action(() => dialog.DialogResult = DialogResult.Yes)));
			return form.IsDisposed;
		});
	}

	[Fact]
	public void OptionsLimitProbingToOnePortOrTurnItOff()
	{
		Process second = StandIn("/dev/ttyUSB8", "0002");
		Process first = StandIn(RunningProgram.StandInPort, "0001");
		MethodInfo main = typeof(Launcher).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
		Thread thread = new Thread(() =>
		{
			for (string[] args = mainCalls.Take(); args.Length > 0; args = mainCalls.Take())
			{
				main.Invoke(null, new object[] { args });
			}
		});
		// Windows Forms needs a single-threaded apartment on the thread that runs Main.
		thread.SetApartmentState(ApartmentState.STA);
		// A background thread does not keep the test host alive if Main never returns.
		thread.IsBackground = true;
		thread.Start();
		try
		{
			MainForm form = StartAndConnect(new[] { ResourceStrings.Get(-838985626), RunningProgram.StandInPort }, dialog => DialogResult.Cancel);
			// Only the port given on the command line is probed.
			Assert.Equal(new[] { RunningProgram.StandInPort }, AppConfig.Entries.Select(entry => entry.Key));
			Assert.Equal(ResourceStrings.Get(-838967032) + "0001", RunningProgram.Call(form, () => Field<ToolStripItem>(form, "PortLabel").Text));
			Close(form);
			// With a port that has no unit, the program ends and no window is returned.
			Assert.Null(StartAndConnect(new[] { ResourceStrings.Get(-838985626), "/dev/ttyUSB7" }, dialog => DialogResult.Cancel));
			// Application.Exit raises no FormClosed under Mono; the process's end frees the server port.
			AppConfig.Host.Dispose();
			// Cleared so the next start probes every port.
			AppConfig.RequestedPort = string.Empty;
			List<string> offered = new List<string>();
			form = StartAndConnect(new[] { ResourceStrings.Get(-838985646) }, dialog =>
			{
				SelectionDialog selection = dialog as SelectionDialog;
				if (selection == null)
				{
					return DialogResult.Cancel;
				}
				offered.AddRange(Field<List<Label>>(Field<SelectionList>(selection, "itemList"), "ListItems").Select(item => item.Text));
				selection.SelectedIndex = AppConfig.Entries.FindIndex(entry => entry.Key == RunningProgram.StandInPort);
				return DialogResult.OK;
			});
			Assert.Subset(new HashSet<string>(offered), new HashSet<string> { RunningProgram.StandInPort, "/dev/ttyUSB8" });
			// Only the chosen port's entry carries a model.
			Assert.Equal(new[] { RunningProgram.StandInPort }, AppConfig.Entries.Where(entry => entry.DeviceModel.Length > 0).Select(entry => entry.Key));
			Assert.True(RunningProgram.Call(form, () => Field<ToolStripItem>(form, "disconnectButton").Visible));
			Close(form);
		}
		finally
		{
			// Ends the loop of the Main thread.
			mainCalls.Add(new string[0]);
			Assert.True(thread.Join(30000));
			AppConfig.RequestedPort = string.Empty;
			AppConfig.ProbePorts = true;
			Stop(first, RunningProgram.StandInPort);
			Stop(second, "/dev/ttyUSB8");
		}
	}
}
