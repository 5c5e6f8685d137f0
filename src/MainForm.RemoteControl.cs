/*
 * Turns remote text commands into form actions or readings, shows an idle prompt, finds serial
 * ports that answer as a known device, and shows a dimmed overlay panel. ExecuteCommand tests the
 * upper-cased command against resource strings in a fixed order. It reads values from baseSeries,
 * AppConfig and controls, and passes changes to controls through ControlExtensions.InvokeOnUi,
 * using small setter objects that carry the parsed argument. OnWatchdogTick pauses incoming data
 * and the auto timer while it asks about calibrating. FindDevicePorts fills AppConfig.Entries,
 * starts probe threads and filters the results, while ProbePort identifies the device on one
 * entry's port. ShowOverlay reuses one cached faded screen capture as the panel background.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Drawing.Imaging;
using System.Xml.Schema;
using System.Linq;
using System.Security.Cryptography;
using System.Management;
using FTD2XX_NET;

public sealed partial class MainForm : Form
{
    #region remote command handling

    /// <summary>
    /// Returns true on success and false on failure, with response holding either the value read or
    /// a message. Branches that only click a control leave the default response set at the top, and
    /// exceptions from any branch become a false result.
    /// </summary>
    private bool ExecuteCommand(string command, string argument, out string response)
    {
        // Only the copy used for matching is upper-cased. The original command is kept because two
        // branches read single characters from it, where lower x/y must stay distinct from upper
        // X/Y/Z.
        string upper = command.ToUpper();

        try
        {
            // This default is what commands that set a value or click a button return on success.
            response = ResourceStrings.Get(-838979067);
            // The first three branches work whether or not a device is connected. The fourth
            // rejects every later command while openButton is visible, so a command that must work
            // while disconnected has to be placed above it. The second branch clicks openButton
            // and then fails if the button is still visible afterwards.
            if (upper == ResourceStrings.Get(-838964219)) { response = openButton.Visible ? ResourceStrings.Get(-838964000) : ResourceStrings.Get(-838963989); }
            else if (upper == ResourceStrings.Get(-838963808)) { ControlExtensions.InvokeOnUi(this, new Action<MainForm>((frmMain) => { frmMain.openButton.PerformClick(); })); if (openButton.Visible) { response = ResourceStrings.Get(-838964004); return false; } }
            else if (upper == ResourceStrings.Get(-838963822)) { if (disconnectButton.Visible) { ControlExtensions.InvokeOnUi(this, new Action<MainForm>((frmMain) => { frmMain.disconnectButton.PerformClick(); })); } }
            else if (openButton.Visible) { response = ResourceStrings.Get(-838964004); return false; }
            else if (upper == ResourceStrings.Get(-838964032)) { response = AppConfig.UnitCode; }
            else if (upper == ResourceStrings.Get(-838964048)) { response = AppConfig.Entries[AppConfig.ConnectedEntry].Key; }
            else if (upper == ResourceStrings.Get(-838964062)) { AppConfig.ConfigEntry entry = AppConfig.Entries[AppConfig.ConnectedEntry]; response = entry.BaudRate.ToString(); }
            else if (upper == ResourceStrings.Get(-838964080)) { if (!AppConfig.SendCommand(ref AppConfig.Preferences, argument, ref response, 12000)) { response = ResourceStrings.Get(-838964083); return false; } }
            else if (upper == ResourceStrings.Get(-838963839)) { ControlExtensions.InvokeOnUi(this, new Action<MainForm>((frmMain) => { frmMain.calibrateButton.PerformClick(); })); response = lastStatus; }
            else if (upper == ResourceStrings.Get(-838963345))
            {
                // Waits for runFinished until the argument's timeout in milliseconds passes, or
                // fails early if the connection drops.
                bool signaled = false;
                int timeoutMs = 1000;
                DateTime startTime = DateTime.Now;
                double elapsedMs = 0.0;
                // The event is reset before waiting, so a run that finished before this command
                // cannot count as the awaited one.
                runFinished.Reset();
                // TryParse writes timeoutMs even when it fails, so a non-numeric argument gives 0.
                // The loop is then skipped and the timeout response is returned at once.
                int.TryParse(argument, out timeoutMs);
                while (elapsedMs < timeoutMs)
                {
                    // Polling in 10 ms slices lets the loop notice a disconnect between waits.
                    // With an argument of 500, the loop runs roughly 50 times before timing out.
                    if (runFinished.WaitOne(10)) { signaled = true; break; }
                    if (openButton.Visible) { response = ResourceStrings.Get(-838964004); return false; }
                    elapsedMs = (DateTime.Now - startTime).TotalMilliseconds;
                }
                if (signaled)
                {
                    response = lastStatus;
                    return true;
                }
                else if (elapsedMs >= timeoutMs)
                {
                    // Reached when the whole timeout passed without the event; elapsedMs is at
                    // least timeoutMs here.
                    response = ResourceStrings.Get(-838963374);
                    return false;
                }
                else return false;
            }
            else if (upper == ResourceStrings.Get(-838963380)) { ControlExtensions.InvokeOnUi(this, new Action<MainForm>((frmMain) => { frmMain.calibrateButton.PerformClick(); })); }
            else if (upper.Contains(ResourceStrings.Get(-838963399)) && command.Length == 11)
            {
                // Only an exact 11-character command that contains the resource text reaches this
                // branch. Its last character selects the field: x gives MinX, y gives MaxX, X
                // gives OffsetX, Y gives OffsetY and Z gives Scale. Any other character leaves the
                // default response.
                if (command[10] == 'x') { response = baseSeries.MinX.ToString(); }
                else if (command[10] == 'y') { response = baseSeries.MaxX.ToString(); }
                else if (command[10] == 'X') { response = baseSeries.OffsetX.ToString(); }
                else if (command[10] == 'Y') { response = baseSeries.OffsetY.ToString(); }
                else if (command[10] == 'Z') { response = baseSeries.Scale.ToString(); }
            }
            else if (upper == ResourceStrings.Get(-838963416) || upper == ResourceStrings.Get(-838963419) || upper == ResourceStrings.Get(-838963438))
            {
                // The three exact names use the same letter-to-field mapping as above, read from
                // the character at index 3 of the command as typed.
                if (command[3] == 'x') { response = baseSeries.MinX.ToString(); }
                else if (command[3] == 'y') { response = baseSeries.MaxX.ToString(); }
                else if (command[3] == 'X') { response = baseSeries.OffsetX.ToString(); }
                else if (command[3] == 'Y') { response = baseSeries.OffsetY.ToString(); }
                else if (command[3] == 'Z') { response = baseSeries.Scale.ToString(); }
            }
            else if (upper == ResourceStrings.Get(-838963441) || upper == ResourceStrings.Get(-838963201)) { response = baseSeries.MinY.ToString(); }
            else if (upper == ResourceStrings.Get(-838963221) || upper == ResourceStrings.Get(-838963237)) { response = baseSeries.MaxY.ToString(); }
            else if (upper == ResourceStrings.Get(-838963241) || upper == ResourceStrings.Get(-838963257)) { response = baseSeries.Version; }
            else if (upper == ResourceStrings.Get(-838983144)) { response = baseSeries.IntegrationTime; }
            else if (upper == ResourceStrings.Get(-838963276)) { response = averagesInput.Value.ToString(); }
            else if (upper == ResourceStrings.Get(-838963302)) { response = baseSeries.Author; }
            else if (upper == ResourceStrings.Get(-838963307)) { response = baseSeries.Notes; }
            else if (upper == ResourceStrings.Get(-838978967)) { response = baseSeries.Code; }
            else if (upper == ResourceStrings.Get(-838963323)) { response = baseSeries.SourceName; }
            else if (upper == ResourceStrings.Get(-838963615)) { response = baseSeries.TargetName; }
            else if (upper == ResourceStrings.Get(-838963639)) { response = baseSeries.Comment; }
            else if (upper == ResourceStrings.Get(-838963662)) { response = baseSeries.Tag; }
            else if (upper == ResourceStrings.Get(-838963687)) { response = baseSeries.DisplayLabel; }
            else if (upper == ResourceStrings.Get(-838963700))
            {
                // The clone gives a result array the same length as Samples, so the division below
                // never changes the stored samples. Entries at or beyond SampleCount keep their
                // cloned raw values.
                double[] result = (double[])baseSeries.Samples.Clone();

                double maxValue = baseSeries.Samples.Max();
                for (int i = 0; i < baseSeries.SampleCount; i++)
                {
                    double normalized = baseSeries.Samples[i];
                    // With absoluteCheckBox unchecked, each value is divided by the maximum. For
                    // example, samples 2, 4 and 8 become 0.25, 0.5 and 1.
                    if (!absoluteCheckBox.Checked) normalized /= maxValue;
                    result[i] = normalized;
                }
                // Values are joined with the same resource separator that the raw-samples branch
                // below uses.
                response = string.Join(ResourceStrings.Get(-838977374), result.ToArray());

            }
            else if (upper == ResourceStrings.Get(-838963457)) { response = string.Join(ResourceStrings.Get(-838977374), baseSeries.Samples.ToArray()); }
            else if (upper == ResourceStrings.Get(-838963473)) { ManualExposureSetter holder = new ManualExposureSetter(); if (!AppConfig.TryParseBool(argument.Trim().ToUpper(), out holder.IsChecked)) { response = ResourceStrings.Get(-838963497); return false; } ControlExtensions.InvokeOnUi(this, new Action<MainForm>(holder.ApplyChecked)); }
            else if (upper == ResourceStrings.Get(-838963526)) { ManualExposureReader capture = new ManualExposureReader(); capture.Owner = this; capture.IsChecked = false; ControlExtensions.InvokeOnUi(this, new Action<MainForm>(capture.ReadChecked)); response = capture.IsChecked.ToString(); }
            else if (upper == ResourceStrings.Get(-838963550))
            {
                // The parsed speed must lie within SpeedInput's Minimum and Maximum inclusive. An
                // out-of-range number and a non-numeric argument give two different failure
                // messages.
                SpeedSetter setter = new SpeedSetter();
                argument = argument.Trim().ToUpper();
                setter.Speed = 0;

                if (int.TryParse(argument, out setter.Speed))
                {
                    if ((SpeedInput.Minimum <= setter.Speed) && (SpeedInput.Maximum >= setter.Speed))
                    {
                        // Two separate UI calls set the numeric input and the track bar, so both
                        // controls show the new speed.
                        ControlExtensions.InvokeOnUi(this, new Action<MainForm>(setter.ApplyToInput));
                        ControlExtensions.InvokeOnUi(this, new Action<MainForm>(setter.ApplyToTrackBar));
                    }
                    else
                    {
                        response = ResourceStrings.Get(-838963573);
                        return false;
                    }
                }
                else
                {
                    response = ResourceStrings.Get(-838964878);
                    return false;
                }
            }
            else if (upper == ResourceStrings.Get(-838964896)) { response = SpeedInput.Value.ToString(); }
            else if (upper == ResourceStrings.Get(-838964919))
            {
                // Uses the same parse and range rules as the speed branch, bounded by
                // averagesInput's Minimum and Maximum, and updates that one control.
                AveragesSetter setter = new AveragesSetter();
                argument = argument.Trim().ToUpper();
                setter.Amount = 0;
                
                if (int.TryParse(argument, out setter.Amount))
                {
                    if ((averagesInput.Minimum <= setter.Amount) && (averagesInput.Maximum >= setter.Amount))
                    {
                        ControlExtensions.InvokeOnUi(this, new Action<MainForm>(setter.ApplyAmount));
                    }
                    else
                    {
                        response = ResourceStrings.Get(-838963573);
                        return false;
                    }
                }
                else
                {
                    response = ResourceStrings.Get(-838964878);
                    return false;
                }
            }
            else if (upper == ResourceStrings.Get(-838964929)) { response = stepInput.Value.ToString(); }
            else if (upper == ResourceStrings.Get(-838964953)) { AbsoluteDisplaySetter binder = new AbsoluteDisplaySetter(); if (!AppConfig.TryParseBool(argument.Trim().ToUpper(), out binder.IsChecked)) { response = ResourceStrings.Get(-838963497); return false; } ControlExtensions.InvokeOnUi(this, new Action<MainForm>(binder.ApplyChecked)); AppConfig.AbsoluteDisplay = binder.IsChecked; }
            else if (upper == ResourceStrings.Get(-838964981)) { response = AppConfig.AbsoluteDisplay.ToString(); }
            else if (upper == ResourceStrings.Get(-838964737)) { AutoStartSetter setter = new AutoStartSetter(); if (!AppConfig.TryParseBool(argument.Trim().ToUpper(), out setter.IsChecked)) { response = ResourceStrings.Get(-838963497); return false; } ControlExtensions.InvokeOnUi(this, new Action<MainForm>(setter.ApplyChecked)); }
            else if (upper == ResourceStrings.Get(-838964762)) { bool isChecked = AutoStartCheckBox.Checked; response = isChecked.ToString(); }
            else if (upper == ResourceStrings.Get(-838964787)) { SeriesSetter setter = new SeriesSetter(); if (!AppConfig.TryParseBool(argument.Trim().ToUpper(), out setter.IsChecked)) { response = ResourceStrings.Get(-838963497); return false; } ControlExtensions.InvokeOnUi(this, new Action<MainForm>(setter.ApplyChecked)); }
            else if (upper == ResourceStrings.Get(-838964815)) { bool isChecked = seriesCheckBox.Checked; response = isChecked.ToString(); }
            else if (upper == ResourceStrings.Get(-838964827))
            {
                // The button is clicked only when the requested view differs from the current one;
                // asking for the view already shown succeeds without a click.
                if (argument.Trim().ToUpper().Contains(ResourceStrings.Get(-838964849))) { if (AppConfig.CurrentView != AppConfig.ViewMode.Extended) ControlExtensions.InvokeOnUi(this, new Action<MainForm>((frmMain) => { frmMain.listModeItem.PerformClick(); })); }
                else if (argument.Trim().ToUpper().Contains(ResourceStrings.Get(-838964860))) { if (AppConfig.CurrentView != AppConfig.ViewMode.Standard) ControlExtensions.InvokeOnUi(this, new Action<MainForm>((frmMain) => { frmMain.chartViewItem.PerformClick(); })); }
                else
                {
                    // An argument containing neither view keyword fails. If it contains both, the
                    // first check wins and the extended view is chosen.
                    response = ResourceStrings.Get(-838963497);
                    return false;
                }
            }
            else if (upper == ResourceStrings.Get(-838965135))
            {
                // A CurrentView that is neither mode is reported as a failure rather than as a
                // value.
                if (AppConfig.CurrentView == AppConfig.ViewMode.Extended) response = ResourceStrings.Get(-838983639);
                else if (AppConfig.CurrentView == AppConfig.ViewMode.Standard) response = ResourceStrings.Get(-838965157);
                else { response = ResourceStrings.Get(-838963497); return false; }
            }
            else if (upper == ResourceStrings.Get(-838965163))
            {
                // The defaults set here are replaced only by non-empty parts: part 0 sets the
                // text, part 1 the title and part 2 an icon keyword. An unknown keyword keeps the
                // Question icon.
                MessageDisplay display = new MessageDisplay();

                display.MessageText = ResourceStrings.Get(-838965180);
                display.MessageTitle = ResourceStrings.Get(-838965214);
                display.MessageIcon = MessageBoxIcon.Question;
                argument = argument.Trim();
                // parts[0] is read without a length check, so SplitArguments must return at least
                // one element. An empty array would throw, and the catch below would turn that
                // into a false result.
                string[] parts = AppConfig.SplitArguments(argument);

                if (parts[0].Trim().Length > 0)
                {
                    display.MessageText = parts[0].Trim();
                }
                if (parts.Count() > 1)
                {
                    if (parts[1].Trim().Length > 0)
                    {
                        display.MessageTitle = parts[1].Trim();
                    }
                    if (parts.Count() > 2)
                    {
                        if (parts[2].Trim().Length > 0)
                        {
                            if (parts[2].Trim().ToUpper() == ResourceStrings.Get(-838965217)) display.MessageIcon = MessageBoxIcon.Exclamation;
                            else if (parts[2].Trim().ToUpper() == ResourceStrings.Get(-838965235)) display.MessageIcon = MessageBoxIcon.Asterisk;
                            else if (parts[2].Trim().ToUpper() == ResourceStrings.Get(-838965005)) display.MessageIcon = MessageBoxIcon.Hand;
                        }
                    }
                }
                // The message is built here on the calling thread and only shown through the UI
                // call.
                ControlExtensions.InvokeOnUi(this, new Action<MainForm>(display.ShowMessage));
            }
            else if (upper == ResourceStrings.Get(-838965009))
            {
                // Uses the same argument layout and defaults logic as the branch above, but calls
                // MessageBox.Show directly with Yes/No buttons. The answer is mapped to one of two
                // response texts.
                string text = ResourceStrings.Get(-838965039);
                string caption = ResourceStrings.Get(-838965070);
                MessageBoxIcon icon = MessageBoxIcon.Question;

                argument = argument.Trim();
                string[] parts = AppConfig.SplitArguments(argument);

                if (parts[0].Trim().Length > 0)
                {
                    text = parts[0].Trim();
                }
                if (parts.Count() > 1)
                {
                    if (parts[1].Trim().Length > 0)
                    {
                        caption = parts[1].Trim();
                    }
                    if (parts.Count() > 2)
                    {
                        if (parts[2].Trim().Length > 0)
                        {
                            if (parts[2].Trim().ToUpper() == ResourceStrings.Get(-838965217)) icon = MessageBoxIcon.Exclamation;
                            else if (parts[2].Trim().ToUpper() == ResourceStrings.Get(-838965235)) icon = MessageBoxIcon.Asterisk;
                            else if (parts[2].Trim().ToUpper() == ResourceStrings.Get(-838965005)) icon = MessageBoxIcon.Hand;
                        }
                    }
                }
                DialogResult result = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, icon);
                if (result == DialogResult.Yes) response = ResourceStrings.Get(-838983747);
                else if (result == DialogResult.No) response = ResourceStrings.Get(-838983805);
            }
            else if (upper == ResourceStrings.Get(-838965100))
            {
                CursorReadingSetter setter = new CursorReadingSetter();
                // An argument that TryParseBool rejects fails before anything is sent to the UI.
                if (!AppConfig.TryParseBool(argument.Trim().ToUpper(), out setter.IsChecked)) { response = ResourceStrings.Get(-838963497); return false; }
                ControlExtensions.InvokeOnUi(this, new Action<MainForm>(setter.ApplyChecked));
            }
            else if (upper == ResourceStrings.Get(-838965116)) { response = AppConfig.CalibrationDate; }
            else if (upper == ResourceStrings.Get(-838964373)) { response = AppConfig.ApplicationVersion; }
            else if (upper == ResourceStrings.Get(-838964380)) { response = AppConfig.HardwareType; }
            else if (upper == ResourceStrings.Get(-838964404)) { response = AppConfig.HardwareVersion; }
            else if (upper == ResourceStrings.Get(-838985670))
            {
                // The argument is appended to a fixed prefix and shown in a plain message box, and
                // a fixed response text is then returned.
                MessageBox.Show(ResourceStrings.Get(-838984846) + argument, ResourceStrings.Get(-838984850));
                response = ResourceStrings.Get(-838964432);
            }
            else
            {
                // Any command not matched by a branch above ends here as a failure.
                response = ResourceStrings.Get(-838964460);
                return false;
            }
        }
        catch (Exception ex)
        {
            // Any exception, such as ConnectedEntry being outside Entries, is reported through its
            // message.
            response = ex.Message;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Unlike the matching ExecuteCommand branch, this clicks openButton directly rather than
    /// through InvokeOnUi. It then fails if openButton is still visible, meaning the click did not
    /// take effect.
    /// </summary>
    private bool ClickStop(string command, out string response)
    {
        openButton.PerformClick();
        if (openButton.Visible)
        {
            response = ResourceStrings.Get(-838964004);
            return false;
        }
        response = ResourceStrings.Get(-838979067);
        return true;
    }

    /// <summary>
    /// Returns true whether or not disconnectButton was visible, and the empty string set first is
    /// replaced before returning.
    /// </summary>
    private bool ClickSkip(string command, out string response)
    {
        response = string.Empty;
        if (disconnectButton.Visible)
        {
            disconnectButton.PerformClick();
        }
        response = ResourceStrings.Get(-838979067);
        return true;
    }

    /// <summary>
    /// Refuses while openButton is visible. The success response is set before runButton is
    /// clicked.
    /// </summary>
    private bool ClickRun(string command, out string response)
    {
        if (openButton.Visible)
        {
            response = ResourceStrings.Get(-838964004);
            return false;
        }
        response = ResourceStrings.Get(-838979067);
        runButton.PerformClick();
        return true;
    }

    #endregion

    #region idle watchdog

    private void OnWatchdogTick(object sender, EventArgs e)
    {
        // While the form is disabled, no idle check is made at all.
        if (!Enabled)
            return;
        // Idle seconds are measured from the last activity time stored in LastActivityTime.
        // TimeoutSeconds is multiplied by 60, so a value of 5 means 300 seconds.
        if (Convert.ToInt32(AppConfig.GetTimeStamp() - AppConfig.LastActivityTime) > AppConfig.TimeoutSeconds * 60)
        {
            // Stopping idleTimer keeps the tick from running again while DoEvents and the modal
            // dialog below pump messages.
            idleTimer.Stop();

            // Keep the UI responsive until windowActive is set; a window closed meanwhile asks nothing.
            while (!windowActive.WaitOne(100) && !IsDisposed)
            {
                // DoEvents keeps painting and input working while this handler waits on
                // windowActive in 100 ms steps.
                Application.DoEvents();
            }
            if (IsDisposed)
                return;

            // Incoming data is paused so it is not handled while the prompt is open. On Windows
            // the data-received handling is switched off, and elsewhere the polling timer is
            // stopped.
            if (AppConfig.IsWindows)
                AppConfig.Preferences.SetDataReceivedEnabled(false);
            else
                pollTimer.Enabled = false;

            if (AutoStartCheckBox.Checked)
                autoTimer.Enabled = false;

            // OK clicks calibrateButton. Cancel resets LastActivityTime, so the next timeout is
            // counted from this moment.
            if (MessageBox.Show(this, ResourceStrings.Get(-838964226) + Environment.NewLine + ResourceStrings.Get(-838964276), ResourceStrings.Get(-838964340), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                calibrateButton.PerformClick();
            }
            else
            {
                AppConfig.LastActivityTime = AppConfig.GetTimeStamp();
            }
            // Data reception and autoTimer are resumed only inside this AutoStartCheckBox branch.
            // With the box unchecked, the state set above is left as it is.
            if (AutoStartCheckBox.Checked)
            {
                autoTimer.Enabled = true;
                if (AppConfig.IsWindows)
                    AppConfig.Preferences.SetDataReceivedEnabled(true);
                else
                    pollTimer.Enabled = true;
            }
            // The timer restarts only after the prompt is handled, so another prompt cannot appear
            // before the user answers.
            idleTimer.Start();
        }
    }

    #endregion

    #region port detection

    /// <summary>
    /// Tries to identify the device on Entries[index]. On success it stores the port index, model
    /// and version in that entry; otherwise the entry is left unchanged.
    /// </summary>
    private void ProbePort(int index)
    {
        string deviceType = string.Empty;
        string version = string.Empty;
        PortConnection connection = new PortConnection();
        

        // OpenPort fills portIndex by reference, and the value is later stored in the entry's
        // BaudRate field.
        int portIndex = 0;

        // On Windows, the probe connection is given the FTDI device list loaded by
        // FindDevicePorts.
        if (AppConfig.IsWindows) { connection.deviceList = AppConfig.Preferences.deviceList; connection.deviceCount = AppConfig.Preferences.deviceCount; }

        try
        {
            // Ports that Preferences already has open are excluded, so a probe does not take over
            // the port in use.
            connection.SetExcludedPorts(AppConfig.Preferences.GetOpenPorts());

            if (connection.OpenPort(AppConfig.Entries[index].Key, ref portIndex, true))
            {
                try
                {
                    deviceType = AppConfig.ReadIdentity(ref connection);

                    // An entry is accepted only if the identity is non-empty, matches one of three
                    // resource names, and the version command answers within 80 ms.
                    if ((deviceType.Trim().Length > 0) && ((new[] { ResourceStrings.Get(-838964620), ResourceStrings.Get(-838964645), ResourceStrings.Get(-838964662) }).Contains(deviceType)) && (AppConfig.SendCommand(ref connection, ResourceStrings.Get(-838964032), ref version, 80)))
                    {
                        // The entry is read, changed and written back at the same index. Each
                        // probe thread writes only its own index.
                        AppConfig.ConfigEntry entry = AppConfig.Entries[index];
                        entry.BaudRate = portIndex;
                        entry.DeviceModel = deviceType;
                        entry.Value = version;
                        AppConfig.Entries[index] = entry;
                    }
                }
                catch { }
                connection.ClosePort();
            }
        }
        catch (Exception ex)
        {
            // Errors from excluding or opening ports are shown to the user instead of being thrown
            // to the caller.
            MessageBox.Show(this, ex.Message);
        }
    }

    private void FindDevicePorts()
    {
        // The FTDI list must be loaded before probing, because ProbePort copies it on Windows.
        if (AppConfig.IsWindows) AppConfig.Preferences.LoadFtdiDeviceList();
        // One entry per serial port is created, each with an empty DeviceModel. When ProbePorts is
        // off, no probing happens and the entries stay unfiltered, except by RequestedPort.
        AppConfig.Entries = new List<AppConfig.ConfigEntry>();

        for (int i = 0; i < AppConfig.Preferences.ports.Count(); i++)
        {
            AppConfig.ConfigEntry entry = new AppConfig.ConfigEntry();
            entry.Key = AppConfig.Preferences.ports[i].PortName;
            entry.DeviceModel = string.Empty;
            entry.BaudRate = 0;
            AppConfig.Entries.Add(entry);
        }
        if (AppConfig.ProbePorts)
        {
            // The array has one slot per entry, so slots line up with entry indices.
            Thread[] threads = new Thread[AppConfig.Entries.Count()];

            for (int i = 0; i < AppConfig.Entries.Count(); i++)
            {
                if ((AppConfig.RequestedPort.Length == 0) || ((AppConfig.RequestedPort.Length > 0) && (AppConfig.RequestedPort == AppConfig.Entries[i].Key)))
                {
                    PortProbe invoker = new PortProbe();

                    invoker.Target = this;
                    invoker.Index = i;

                    // Each started thread gets its own PortProbe with the form and the entry
                    // index.
                    threads[i] = new Thread(invoker.Run);
                    threads[i].Start();
                }
            }
            // Every started thread is joined before the DeviceModel filter below reads entries, so
            // no probe is still writing when entries are removed.
            for (int i = 0; i < AppConfig.Entries.Count(); i++)
            {
                // Threads are created only for entries that pass the RequestedPort filter, so other
                // slots are null and must not be joined.
                if ((threads[i] != null) && (threads[i].ThreadState != System.Threading.ThreadState.Unstarted))
                    threads[i].Join();
            }
            for (int i = 0; i < AppConfig.Entries.Count(); i++)
            {
                // An empty DeviceModel means ProbePort did not recognise a device on that port,
                // so the entry is dropped.
                if (AppConfig.Entries[i].DeviceModel == string.Empty)
                {
                    // Decrementing i after RemoveAt rechecks the element that moved into this
                    // slot. With two empty entries A and B, removing A at 0 brings B to 0, and B
                    // is then checked too.
                    AppConfig.Entries.RemoveAt(i);
                    i--;
                }
            }
        }
        // A non-empty RequestedPort limits the result to the single port with that name.
        if (AppConfig.RequestedPort.Length > 0)
        {
            // Uses the same remove-and-step-back pattern to keep only entries whose Key equals
            // RequestedPort.
            for (int i = 0; i < AppConfig.Entries.Count(); i++)
            {
                if (AppConfig.Entries[i].Key != AppConfig.RequestedPort)
                {
                    AppConfig.Entries.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    #endregion

    #region small global functions

    /// <summary>
    /// Shows the panel centred on the form with the given message, or hides it and clears its
    /// background.
    /// </summary>
    public void ShowOverlay(bool show, string message)
    {
        if (show)
        {
            // Centring example: a form 800 wide with a panel 300 wide gives Left = 400 - 150 =
            // 250.
            overlayPanel.Left = (Width / 2) - (overlayPanel.Width / 2);
            overlayPanel.Top = (Height / 2) - (overlayPanel.Height / 2);
            if (overlayPanel.BackgroundImage == null)
            {
                // The backdrop is built only once while backdropPending is true; later calls reuse
                // cachedBackdrop.
                if (backdropPending)
                {
                    backdropPending = false;
                    Bitmap screenshot = new Bitmap(overlayPanel.Width, overlayPanel.Height);
                    Graphics screenGraphics = Graphics.FromImage(screenshot);
                    // backdrop is copied from screenshot before the screen capture, so it starts
                    // as the blank bitmap and not as the captured image.
                    Bitmap backdrop = new Bitmap(screenshot);
                    Graphics backdropGraphics = Graphics.FromImage(backdrop);
                    // Copies the screen area under the panel's position into screenshot.
                    screenGraphics.CopyFromScreen(this.PointToScreen(overlayPanel.Location), new Point(0, 0), overlayPanel.Size);
                    var matrix = new ColorMatrix();
                    // Matrix33 scales alpha, so the capture is drawn at 15 percent opacity.
                    matrix.Matrix33 = 0.15f;
                    var attributes = new ImageAttributes();
                    attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    backdropGraphics.DrawImage(screenshot, new Rectangle(0, 0, screenshot.Width, screenshot.Height), 0, 0, backdrop.Width, backdrop.Height, GraphicsUnit.Pixel, attributes);
                    // Width - 1 and Height - 1 keep the right and bottom border lines inside the
                    // bitmap.
                    backdropGraphics.DrawRectangle(new Pen(Color.LightGray), 0, 0, overlayPanel.Width - 1, overlayPanel.Height - 1);
                    screenGraphics.Dispose();
                    backdropGraphics.Dispose();
                    screenshot.Dispose();
                    cachedBackdrop = backdrop;
                }
                // Assigned only while the panel has no background. The hide branch clears it, so
                // the next show assigns the cached backdrop again.
                overlayPanel.BackgroundImage = cachedBackdrop;
                overlayPanel.Update();
            }
            overlayPanel.BringToFront();
            overlayPanel.Visible = true;
            overlayLabel.Text = message;
            // Refresh paints the new text immediately instead of waiting for the message loop.
            overlayLabel.Refresh();
        }
        else if (overlayPanel.Visible)
        {
            overlayPanel.Visible = false;
            // Clearing the image here is what lets the next show reach the assignment above.
            overlayPanel.BackgroundImage = null;
        }
    }

    #endregion
}
