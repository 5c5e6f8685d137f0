using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Spectrometer_frontend.Properties;
using Xunit;
using static DeviceJobTests;

/// <summary>
/// Jobs J24-J29 run through the program's own window and controls, against the stand-in.
/// </summary>
public class WindowJobTests
{
	/// <summary>A key message as the focused control gets it from the keyboard.</summary>
	private static void Key(Control control, int message, Keys key)
	{
		// ProcessKeyMessage is non-public. The messages used are 0x100 key down, 0x101 key up and
		// 0x102 character.
		typeof(Control).GetMethod("ProcessKeyMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)key, IntPtr.Zero) });
	}

	private static bool Until(Func<bool> condition)
	{
		// Up to 100 tries 50 ms apart, about 5 s. The last check decides the result.
		for (int i = 0; i < 100 && !condition(); i++)
		{
			Thread.Sleep(50);
		}
		return condition();
	}

	/// <summary>Connected, and the active window as the user's is, unless the test wants it inactive.</summary>
	private static RunningProgram Connected(bool active = true)
	{
		RunningProgram program = new RunningProgram(withStandIn: true);
		program.Answer = dialog => dialog is AboutDialog ? DialogResult.OK : DialogResult.Cancel;
		Click(program, "openButton");
		Assert.True(program.On(form => Field<ToolStripButton>(form, "disconnectButton").Visible));
		if (active)
		{
			// The idle reminder that is due comes once the window is active, and is answered.
			ulong since = AppConfig.LastActivityTime;
			// This is worked out before activation, because answering the reminder updates
			// LastActivityTime.
			bool due = Convert.ToInt32(AppConfig.GetTimeStamp() - since) > AppConfig.TimeoutSeconds * 60;
			program.On(form => { Raise(form, "OnActivated"); return 0; });
			// When no reminder was due, there is nothing to wait for.
			DeviceJobTests.WaitFor(() => !due || AppConfig.LastActivityTime != since);
		}
		return program;
	}

	[Fact]
	public void J24TerminalSendsWhatIsTypedShowsTheReplyKeepsHistoryAndReconnectsAtANewRate()
	{
		using (RunningProgram program = Connected())
		{
			program.Answer = dialog => dialog.Text == ResourceStrings.Get(-838933703) ? DialogResult.Yes : DialogResult.Cancel;
			Click(program, "ViewToolButton");
			Func<MainForm, TextBox> input = form => Field<TextBox>(Field<CommandForm>(form, "SidePanel"), "inputTextBox");
			Func<string> output = () => program.On(form => Field<RichTextBox>(Field<CommandForm>(form, "SidePanel"), "outputTextBox").Text);
			// A '\r' character message is Enter as typed, which sends the text.
			Action<string> type = text => program.On(form => { input(form).Text = text; Key(input(form), 0x102, (Keys)'\r'); return 0; });
			type(ResourceStrings.Get(-838964032));
			Assert.True(Until(() => output().Contains("0001")));
			// Up arrow on key down recalls the last command sent.
			program.On(form => { Key(input(form), 0x100, Keys.Up); return 0; });
			Assert.Equal(ResourceStrings.Get(-838964032), program.On(form => input(form).Text));
			type(ResourceStrings.Get(-838966172) + ResourceStrings.Get(-838934508));
			Assert.Equal(9600, AppConfig.BaudRate);
			type(ResourceStrings.Get(-838964032));
			// Three parts after splitting means "0001" appears twice: the reply before and the
			// reply after the reconnect at the new rate.
			Assert.True(Until(() => output().Split(new[] { "0001" }, StringSplitOptions.None).Length == 3));
		}
	}

	[Fact]
	public void J24CommandSentWhileTextIsSelectedStartsOnANewLineAfterTheReply()
	{
		using (CommandForm terminal = new CommandForm(null))
		{
			RichTextBox output = Field<RichTextBox>(terminal, "outputTextBox");
			terminal.AppendOutput("0001", true);
			// A selection in the output must not change where appended text goes.
			output.Select(0, 2);
			terminal.AppendOutput("cmd", false);
			Assert.Equal("0001\ncmd\n", output.Text);
		}
	}

	[Fact]
	public void J25ProcessingWindowAsksForItsStatusesWarnsOfLowExposureAndKeepsTheDeviceConnected()
	{
		List<string> captions = new List<string>();
		using (RunningProgram program = Connected())
		{
			// Only the rows shown are queried, and the position row is hidden; the exposure is fixed
			// at 10 ms.
			AppConfig.StartMinimized = true;
			AppConfig.Flags[ResourceStrings.Get(-838963151)] = false;
			program.On(form => { Field<CheckBox>(form, "manualExposureCheckBox").Checked = true; Field<TrackBar>(form, "SpeedTrackBar").Value = 10; return 0; });
			try
			{
				program.Answer = dialog =>
				{
					captions.Add(dialog.Text);
					// The dialog is filled only while smoothing is still 0; every other showing is
					// cancelled.
					if (dialog is ProcessDataDialog && Field<NumericUpDown>(dialog, "smoothingPointsUpDown").Value == 0)
					{
						Field<CheckBox>(dialog, "taskCheckBox1").Checked = true;
						Field<RadioButton>(dialog, "intensityRadioButton").Checked = true;
						Field<NumericUpDown>(dialog, "smoothingPointsUpDown").Value = 30;
						Field<Button>(dialog, "okButton").PerformClick();
						return DialogResult.OK;
					}
					return DialogResult.Cancel;
				};
				Click(program, "RefreshToolButton");
				Click(program, "runButton");
				string x = program.On(form => (string)Field<DataGridView>(form.OptionsControl, "historyGrid").Rows[0].Cells[0].Value);
				Assert.InRange(double.Parse(x), 0.2, 0.5);
				Assert.Contains("Communication Error: Exposure time", captions);
				Click(program, "disconnectButton");
				Assert.Contains(ResourceStrings.Get(-838966276), captions);
				Assert.True(program.On(form => Field<ToolStripButton>(form, "disconnectButton").Visible));
			}
			finally
			{
				AppConfig.StartMinimized = false;
				AppConfig.Flags[ResourceStrings.Get(-838963151)] = true;
			}
		}
	}

	[Fact]
	public void J25ProcessingTasksKeepTheirOwnLabels()
	{
		using (ProcessDataDialog dialog = new ProcessDataDialog(null))
		{
			Assert.Equal("Scan", Field<CheckBox>(dialog, "taskCheckBox3").Text);
			Assert.Equal("Apply modified data to all files", Field<CheckBox>(dialog, "taskCheckBox5").Text);
		}
	}

	[Fact]
	public void J26SettingsChangeWhatTheCodeReadsThemForAndComeBackAtTheNextStart()
	{
		string saved = Settings.GetInstance().SavedOptions;
		// Saving first puts the current configuration into SavedOptions, so "before" is the state
		// to reload at the end.
		AppConfig.SaveSettings(null);
		string before = Settings.GetInstance().SavedOptions;
		string log = Path.Combine(Path.GetTempPath(), "spectro-" + Guid.NewGuid().ToString("N") + ".csv");
		bool ruler = AppConfig.ShowRuler;
		try
		{
			using (RunningProgram program = Connected())
			{
				program.Answer = dialog =>
				{
					if (dialog is OptionsForm && !Field<CheckBox>(dialog, "logFileCheckBox").Checked)
					{
						Field<CheckBox>(dialog, "useDarkThemeCheckBox").Checked = false;
						Field<CheckBox>(dialog, "showRulerCheckBox").Checked = !ruler;
						Field<CheckBox>(dialog, "logFileCheckBox").Checked = true;
						Field<TextBox>(dialog, "logFileTextBox").Text = log;
						Field<CheckBox>(dialog, "isDirtyCheckBox").Checked = true;
						Field<CheckBox>(dialog, "isPinnedCheckBox").Checked = true;
						Field<RadioButton>(dialog, "customServerRadioButton").Checked = true;
						Field<ComboBox>(dialog, "serverComboBox").SelectedIndex = 0;
						Field<CheckBox>(dialog, "highlightSelectionCheckBox").Checked = false;
						Field<CheckBox>(dialog, "taskPriorityCheckBox").Checked = true;
						Field<Button>(dialog, "okButton").PerformClick();
						return DialogResult.OK;
					}
					return dialog is AboutDialog ? DialogResult.OK : DialogResult.Cancel;
				};
				Click(program, "SaveToolButton");
				Assert.Equal(!ruler, program.On(form => Field<ToolStripMenuItem>(form, "rawMenuItem").Checked));
				Assert.False(program.On(form => Field<System.Windows.Forms.Timer>(form, "idleTimer").Enabled));
				Click(program, "runButton");
				string[] lines = File.ReadAllLines(log);
				Assert.Equal(2, lines.Length);
				Assert.StartsWith("Date,Time,Frequency,DURATION", lines[0]);
				// Empty fields are not counted; the row must carry exactly 4 non-empty fields.
				Assert.Equal(4, lines[1].Split(',').Length - lines[1].Split(',').Count(field => field.Length == 0));
				// The device keeps the priority; the next connection reads it back.
				Click(program, "disconnectButton");
				// The local value is reset, so the High read after reconnecting can only come from
				// the device.
				AppConfig.TaskPriority = AppConfig.Priority.Normal;
				Click(program, "openButton");
				Assert.Equal(AppConfig.Priority.High, AppConfig.TaskPriority);
			}
			// These are set against the stored values, so the asserts below can only pass if the
			// next start loads the settings.
			AppConfig.UseDarkTheme = true;
			AppConfig.ShowRuler = ruler;
			AppConfig.ServerName = string.Empty;
			using (RunningProgram program = new RunningProgram())
			{
				Assert.False(AppConfig.UseDarkTheme);
				Assert.Equal(!ruler, AppConfig.ShowRuler);
				Assert.Equal("\t", AppConfig.ServerName);
				Assert.Equal(log, AppConfig.Culture);
				Assert.False(AppConfig.HighlightSelection);
			}
		}
		finally
		{
			// Reload the state from before the test, then write back the string that was stored,
			// so the user's settings file ends unchanged.
			Settings.GetInstance().SavedOptions = before;
			AppConfig.LoadSettings();
			Settings.GetInstance().SavedOptions = saved;
			Settings.GetInstance().Save();
			File.Delete(log);
		}
	}

	[Fact]
	public void J26SwitchingToTheOtherSeparatorOffersItsChoice()
	{
		string separator = AppConfig.ServerName;
		AppConfig.ServerName = ResourceStrings.GetString(-838978957);
		try
		{
			using (OptionsForm dialog = new OptionsForm(null, 0m, 0, 0, 0, false))
			{
				// The dialog is never shown, so Load is raised by hand to fill its controls.
				Raise(dialog, "OnLoad");
				Field<CheckBox>(dialog, "logFileCheckBox").Checked = true;
				Field<RadioButton>(dialog, "customServerRadioButton").Checked = true;
				ComboBox choice = Field<ComboBox>(dialog, "serverComboBox");
				Assert.True(choice.Enabled);
				Assert.Equal(0, choice.SelectedIndex);
			}
		}
		finally
		{
			AppConfig.ServerName = separator;
		}
	}

	[Fact]
	public void J27TipsHelpAboutLinkAndTheGuidedTourThatPointsAtControlsAndFollowsTheRun()
	{
		bool tipsAtStart = false, started = false;
		// The tips dialog opens during startup, before Connected returns, so a background thread
		// watches OpenForms. Enumerating it can throw when a form opens or closes, and that
		// attempt is simply retried.
		Thread watch = new Thread(() =>
		{
			while (!started)
			{
				try
				{
					tipsAtStart |= Application.OpenForms.OfType<TipsDialog>().Any();
				}
				catch (InvalidOperationException)
				{
				}
				Thread.Sleep(20);
			}
		}) { IsBackground = true };
		watch.Start();
		List<string> opened = new List<string>();
		using (RunningProgram program = Connected())
		{
			started = true;
			Assert.True(tipsAtStart);
			program.Answer = dialog => { opened.Add(dialog is MessageDialog || dialog.GetType().Name.StartsWith("MessageBox") ? dialog.Text : dialog.GetType().Name); return DialogResult.Cancel; };
			Click(program, "selectAllItem");
			Click(program, "filterNoneItem");
			Click(program, "filterCustomItem");
			program.On(form => { typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<PictureBox>(form, "logoPictureBox"), new object[] { EventArgs.Empty }); return 0; });
			Assert.Equal(new[] { nameof(TipsDialog), ResourceStrings.Get(-838944195), nameof(AboutForm), ResourceStrings.Get(-838979145) }, opened);
			// The calibration tour: its seventh page points at the calibration button, and the
			// calibration reports to the tour.
			Func<MainForm, ContentForm> tour = form => Field<ContentForm>(form, "consoleForm");
			program.On(form => { Clipboard.SetText("kept"); return 0; });
			Click(program, "dataRefreshItem");
			// Six Next clicks move from the first page to the seventh.
			for (int page = 0; page < 6; page++)
			{
				program.On(form => { Field<Button>(tour(form), "nextButton").PerformClick(); return 0; });
			}
			// The pages shown leave the user's clipboard as it was.
			Assert.Equal("kept", program.On(form => Clipboard.GetText()));
			Assert.True(program.On(form => Field<AnimatedPanel>(form, "dataSource").Visible && Field<AnimatedPanel>(form, "dataSource").Bounds.Contains(Field<Button>(form, "calibrateButton").Bounds)));
			Click(program, "calibrateButton");
			Assert.Equal(7, program.On(form => Field<int>(tour(form), "currentPage")));
			// The channel tour: its third page points at the channel label, and the channel choice
			// reports to the tour.
			Click(program, "dataReloadItem");
			for (int page = 0; page < 2; page++)
			{
				program.On(form => { Field<Button>(tour(form), "nextButton").PerformClick(); return 0; });
			}
			// The label's bounds are relative to its status strip, so the strip's location is
			// added to get form coordinates.
			Assert.True(program.On(form => Field<AnimatedPanel>(form, "dataSource").Bounds.Contains(Field<ToolStripStatusLabel>(form, "ChannelStatusLabel").Bounds.Location + (System.Drawing.Size)Field<StatusStrip>(form, "StatusBar").Location)));
			// The assignment sets selectedIndex to 1, and 1 * 0 + DialogResult.OK leaves the
			// result as OK.
			program.Answer = dialog => dialog is ChannelChoiceDialog ? (((ChannelChoiceDialog)dialog).selectedIndex = 1) * 0 + DialogResult.OK : DialogResult.Cancel;
			program.On(form => { Field<ToolStripStatusLabel>(form, "ChannelStatusLabel").PerformClick(); return 0; });
			Assert.Equal(6, program.On(form => Field<int>(tour(form), "currentPage")));
		}
	}

	[Fact]
	public void J28DataFoldersOpenOrTheCodeSaysTheyAreNotThere()
	{
		List<string> captions = new List<string>();
		using (RunningProgram program = new RunningProgram())
		{
			program.Answer = dialog => { captions.Add(dialog.Text); return DialogResult.Cancel; };
			foreach (string item in new[] { "dataClearItem", "dataFilterItem", "dataLogItem", "dataStatsItem" })
			{
				Click(program, item);
			}
			Assert.Equal(Enumerable.Repeat(ResourceStrings.Get(-838975969), 4), captions);
		}
	}

	[Fact]
	public void J29SecondStartActivationResizeEscapeDropAndClose()
	{
		List<string> captions = new List<string>();
		using (RunningProgram program = Connected(active: false))
		{
			// A second start shows the single-instance message and ends once it is answered.
			Process second = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Spectrometer_frontend.exe")) { UseShellExecute = false });
			string window = string.Empty;
			Assert.True(Until(() => (window = Xdotool("search --name -- " + ResourceStrings.Get(-838985584))).Length > 0));
			// Only the first matching window id is used; Return answers the message.
			Xdotool("key --window " + window.Split('\n')[0] + " Return");
			Assert.True(second.WaitForExit(10000));
			// The idle reminder waits while the window is inactive and asks once it is active.
			program.Answer = dialog => { captions.Add(dialog.Text); return dialog is OptionsDialog && captions.Count == 1 ? Series(dialog) : DialogResult.Cancel; };
			// The window is inactive for 300 ms, and no dialog may appear in that time.
			Thread.Sleep(300);
			Assert.Empty(captions);
			program.On(form => { Raise(form, "OnActivated"); return 0; });
			Assert.True(Until(() => captions.Contains(ResourceStrings.Get(-838964340))));
			program.On(form => { Raise(form, "OnDeactivate"); return 0; });
			captions.Clear();
			// A resize puts the overlay back in the middle.
			program.On(form => { form.Width += 100; return 0; });
			// The overlay's centre must be within 1 px of the form's centre, allowing for integer
			// halving.
			Assert.True(program.On(form => Math.Abs(Field<Panel>(form, "overlayPanel").Left + Field<Panel>(form, "overlayPanel").Width / 2 - form.Width / 2) <= 1));
			// Escape stops the replay of a recorded series.
			program.On(form => { Field<CheckBox>(form, "seriesCheckBox").Checked = true; return 0; });
			Click(program, "runButton");
			Stopwatch replay = Stopwatch.StartNew();
			// The click is queued instead of run through On, which leaves the test thread free to
			// send Escape while the replay runs.
			program.Form.BeginInvoke(new Action(() => Field<Button>(program.Form, "applyButton").PerformClick()));
			Thread.Sleep(300);
			program.On(form => { Key(form.ActiveControl, 0x100, Keys.Escape); Key(form.ActiveControl, 0x101, Keys.Escape); return 0; });
			Assert.True(Until(() => program.On(form => Field<ToolStrip>(form, "toolStrip").Enabled)));
			// The Escape must end the replay within 1.5 s.
			Assert.InRange(replay.ElapsedMilliseconds, 0, 1500);
			// A file dropped on the window goes to the spectrum reader, which refuses a file of
			// another kind with its own message.
			string file = Path.GetTempFileName();
			captions.Clear();
			program.On(form =>
			{
				// The temporary file is empty, so the reader meets a file that is not a spectrum.
				DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
				Raise(form, "OnDragEnter", drop);
				Raise(form, "OnDragDrop", drop);
				return drop.Effect;
			});
			Assert.True(Until(() => captions.Contains(ResourceStrings.Get(-838979145))));
			File.Delete(file);
			// Closing asks; without a Yes the window stays open (Dispose answers Yes).
			captions.Clear();
			program.On(form => { form.Close(); return 0; });
			// Only the close question appears, titled with the window's own text.
			Assert.Equal(new[] { program.Form.Text }, captions);
			Assert.True(program.On(form => form.Visible));
		}
	}

	/// <summary>Two measurements a second apart.</summary>
	private static DialogResult Series(Form dialog)
	{
		Field<NumericUpDown>(dialog, "repetitionsInput").Value = 2;
		Field<NumericUpDown>(dialog, "pauseInput").Value = 1;
		Field<Button>(dialog, "okButton").PerformClick();
		return DialogResult.OK;
	}

	private static string Xdotool(string arguments)
	{
		Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true });
		// A 10 s bound makes a stuck xdotool fail the test instead of hanging it.
		Assert.True(process.WaitForExit(10000), "xdotool did not end within 10 s");
		return process.StandardOutput.ReadToEnd().Trim();
	}
}
