/*
 * Connects the form to a serial device and sets up the controls from the device's replies.
 * HandleConnectClick rescans ports, lets the user pick a device entry when there are several, and
 * opens its port. It then hands over to CompleteConnection, which records the connection in shared
 * AppConfig fields, may negotiate a faster baud rate or run the code-entry flow, and calls
 * LoadDeviceInfo. LoadDeviceInfo sends a fixed sequence of queries and calls SelectChannel, which
 * reads the channel settings and may switch channel. A false result anywhere in that chain sends
 * HandleConnectClick into its cleanup, which stops the device, closes the port and resets the
 * labels.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
    /// <summary>
    /// Opens the connection to the selected device and initialises the controls
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleConnectClick(object sender, EventArgs e)
    {
        // Both stay empty unless a stored record is found for the chosen entry.
        string portName = string.Empty;
        string model = string.Empty;

        // The form is disabled and the wait cursor shown while the port work blocks the UI thread;
        // every early return below restores both.
        this.Cursor = Cursors.WaitCursor;
        this.Enabled = false;
        StatusMessageLabel.Text = ResourceStrings.GetString(-838964680);
        ShowOverlay(true, StatusMessageLabel.Text);
        // The port list is rescanned before it is counted, so the count reflects the current state
        // rather than a stale scan.
        AppConfig.Preferences.RefreshPorts();
        StatusMessageLabel.Text = ResourceStrings.GetString(-838964699);
        ShowOverlay(true, StatusMessageLabel.Text);

        // An empty port list ends the attempt here, before any entry lookup, so no port has been
        // opened and no cleanup is needed.
        if (AppConfig.Preferences.ports.Count() == 0)
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838964727), ResourceStrings.GetString(-838964490), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            ShowOverlay(false, string.Empty);
            this.Cursor = Cursors.Default;
            this.Enabled = true;
            // With a non-empty RequestedPort the application closes when no port is available.
            if (AppConfig.RequestedPort.Length > 0)
                Application.Exit();
            return;
        }

        // Cleared so the status text is never left over from an earlier connection;
        // CompleteConnection sets it to the chosen entry's Key, and LoadDeviceInfo copies it into
        // the status bar.
        PendingStatusText = string.Empty;
        // AppConfig.Entries is read right after this call to decide which device to use.
        FindDevicePorts();

        // Starts true, so with no entries at all the flow falls straight to the not-found message
        // and the cleanup.
        bool deviceNotFound = true;
        if (AppConfig.Entries.Count() > 0)
        {
            int index = 0;

            // The selection dialog appears only with two or more entries, and its SelectedIndex is
            // used directly as an index into Entries.
            if (AppConfig.Entries.Count() > 1)
            {
                using (SelectionDialog selection = new SelectionDialog())
                {
                    if (selection.ShowDialog(this) == DialogResult.OK)
                    {
                        index = selection.SelectedIndex;
                    }
                    else
                    {
                        index = -1;
                    }
                }
            }

            // Index -1 means the selection dialog was cancelled. The overlay is hidden and the
            // form is re-enabled, but the port is not closed and the labels are not reset. With a
            // single entry no dialog is shown and index 0 is used.
            if (index < 0)
            {
                ShowOverlay(false, string.Empty);
                this.Cursor = Cursors.Default;
                this.Enabled = true;
                return;
            }

            // Once an entry is chosen, later steps set this flag again only when OpenPort fails.
            deviceNotFound = false;
            bool recordFound = true;
            // Without probing, the stored record is read first, and an empty DeviceModel
            // means no record exists. That case clears deviceNotFound, so no second message
            // appears, but the port is still closed below.
            if (!AppConfig.ProbePorts)
            {
                // ProbePort is called with the chosen index before its DeviceModel is read, which
                // is why the empty-model test comes after it.
                ProbePort(index);
                if (AppConfig.Entries[index].DeviceModel == string.Empty)
                {
                    MessageBox.Show(this, ResourceStrings.GetString(-838964513) + AppConfig.Entries[index].Key, ResourceStrings.GetString(-838964581), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    recordFound = false;
                }
            }

            // When ProbePorts is set, no stored record is checked and this stays true.
            if (recordFound)
            {
                model = AppConfig.Entries[index].DeviceModel;
                portName = AppConfig.Entries[index].Value;
                // The port is opened with the entry's Key and BaudRate, while its Value becomes
                // portName and later AppConfig.UnitCode; a false result marks the device as not
                // found.
                if (AppConfig.Preferences.OpenPort(AppConfig.Entries[index].Key, AppConfig.Entries[index].BaudRate))
                {
                    // Only a true result returns with the port left open; a false result falls
                    // through to the shared cleanup, which closes the port.
                    if (CompleteConnection(index, portName, model, sender, e))
                        return;
                }
                else
                {
                    deviceNotFound = true;
                }
            }
        }

        // Reached when there were no entries or OpenPort failed; as with the empty port list, a
        // non-empty RequestedPort closes the application.
        if (deviceNotFound)
        {
            this.Cursor = Cursors.Default;
            this.Enabled = true;
            MessageBox.Show(this, ResourceStrings.GetString(-838964727), ResourceStrings.GetString(-838964490), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            if (AppConfig.RequestedPort.Length > 0)
                Application.Exit();
        }

        // Every path that does not return earlier ends here: no entries, a failed open, a missing
        // record, or CompleteConnection returning false. Exceptions from stopping or closing are
        // ignored so the labels below are still reset.
        try
        {
            if (AppConfig.Preferences != null)
            {
                // The device is stopped while the port is still open, and only then is the port
                // closed.
                AppConfig.StopDevice(ref AppConfig.Preferences);
                AppConfig.Preferences.ClosePort();
            }
        }
        catch
        {
        }
        ShowOverlay(false, string.Empty);
        this.Cursor = Cursors.Default;
        this.Enabled = true;
        // The labels go back to their disconnected texts, undoing what LoadDeviceInfo and
        // UpdateStatusBar wrote.
        StatusMessageLabel.Text = ResourceStrings.GetString(-838965379);
        DeviceLabel.Text = ResourceStrings.GetString(-838965402);
        PortLabel.Text = ResourceStrings.GetString(-838965417);
        VersionLabel.Text = ResourceStrings.GetString(-838965437);
        ChannelStatusLabel.Text = ResourceStrings.GetString(-838977382);
        InfoStatusLabel.Text = ResourceStrings.GetString(-838965441);
        // LoadDeviceInfo may have turned this label red or orange and bold, so its colour and
        // weight are reset to match PortLabel.
        InfoStatusLabel.ForeColor = PortLabel.ForeColor;
        InfoStatusLabel.Font = new Font(InfoStatusLabel.Font, FontStyle.Regular);
    }

    /// <summary>
    /// Finishes the connection on an opened port
    /// </summary>
    /// <returns>false when the connection has to be closed again</returns>
    private bool CompleteConnection(int index, string portName, string model, object sender, EventArgs e)
    {
        string response = string.Empty;

        // These fields are written before any command is sent, so they stay set even if the method
        // later returns false.
        selectedIndex = index;
        PendingStatusText = AppConfig.Entries[index].Key;
        AppConfig.UnitCode = portName;
        AppConfig.DeviceModel = model;
        // The recent-code list is emptied for each new connection.
        recentCodes.Clear();
        AppConfig.ConnectedEntry = index;
        // BaudRate starts as the entry's stored rate and changes only if the rate upgrade below
        // succeeds.
        AppConfig.BaudRate = AppConfig.Entries[index].BaudRate;

        // Target rate for the optional upgrade. With FTDI, models whose name contains the marker
        // get 921600 and others 460800; without FTDI it is 115200. For example, a non-FTDI link
        // whose entry is already at 115200 never gets the question, because 115200 is not below
        // 115200.
        int baudRate;
        if (AppConfig.Preferences.useFtdi)
        {
            baudRate = AppConfig.DeviceModel.Contains(ResourceStrings.GetString(-838984495)) ? 921600 : 460800;
        }
        else
        {
            baudRate = 115200;
        }

        // The overlay stays up through every query and is hidden only after LoadDeviceInfo
        // succeeds.
        ShowOverlay(true, ResourceStrings.GetString(-838964595));

        // Under this mode the user must confirm and enter a code, and the file it names must load.
        // CodeEntryMode marks this mode for the menu changes at the end.
        if ((string)ModeDropDown.Tag == ResourceStrings.GetString(-838965906))
        {
            // Cancelling either dialog returns false, so the caller closes the port again.
            if (MessageBox.Show(this, ResourceStrings.GetString(-838965915), ResourceStrings.GetString(-838965993), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
                return false;

            using (CodeEntryForm codeEntry = new CodeEntryForm(AppConfig.Entries[index].Value))
            {
                if (codeEntry.ShowDialog(this) == DialogResult.Cancel)
                    return false;
                AppConfig.ConnectedCode = codeEntry.EnteredCode;
            }

            // CodeEntryMode is set before ConnectByCode runs; it stays set even if that call
            // fails.
            AppConfig.CodeEntryMode = true;
            if (!ConnectByCode(AppConfig.ConnectedCode))
                return false;
        }
        else
        {
            // Outside code-entry mode any stored code is cleared so it does not carry over from an
            // earlier session.
            AppConfig.CodeEntryMode = false;
            AppConfig.ConnectedCode = string.Empty;
            if (AppConfig.AskBaudRateChange)
            {
                // FirmwareVersion is only refreshed later by LoadDeviceInfo, so this test sees
                // whatever value was stored before this call.
                if (!AppConfig.FirmwareVersion.Contains(ResourceStrings.GetString(-838965765)) || AppConfig.ParseNumber(AppConfig.FirmwareVersion) >= 37)
                {
                    // The question is asked only when the entry's rate is below the target. For
                    // example, an FTDI entry at 115200 on a model without the marker has a target
                    // of 460800 and is asked.
                    if (AppConfig.Entries[index].BaudRate < baudRate)
                    {
                        // The flag starts true and is passed by reference, so the dialog's option
                        // box can change it; AskBaudRateChange then becomes its opposite.
                        bool dontAskAgain = true;
                        string question = ResourceStrings.GetString(-838965799) + Environment.NewLine + ResourceStrings.GetString(-838965826) + baudRate + ResourceStrings.GetString(-838965876);
                        if (AppConfig.ShowMessageWithOption(this, ResourceStrings.GetString(-838965774), question, MessageBoxButtons.YesNo, ref dontAskAgain) == DialogResult.Yes)
                        {
                            StatusMessageLabel.Text = ResourceStrings.GetString(-838966145);
                            // The rate command is a fixed prefix followed by the target's decimal
                            // digits, for example the prefix plus "460800", sent with an 80 ms
                            // timeout.
                            if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838966172) + baudRate.ToString(), ref response, 80))
                            {
                                // A refused rate change is only reported; the connection goes on
                                // at the old rate.
                                MessageBox.Show(this, ResourceStrings.GetString(-838966186), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                // The device is told the new rate first, then the host port
                                // follows. The pause gives the link time to settle before the next
                                // command. BaudRate then holds the new rate, which the status
                                // bar shows.
                                AppConfig.Preferences.SetBaudRate(baudRate);
                                Thread.Sleep(300);
                                AppConfig.BaudRate = baudRate;
                            }
                        }
                        AppConfig.AskBaudRateChange = !dontAskAgain;
                    }
                }
            }
        }

        // Two setup commands with 500 ms timeouts follow; a failure in either shows the same
        // message and ends the connection.
        StatusMessageLabel.Text = ResourceStrings.GetString(-838966249);
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838966027), ref response, 500))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838966063), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838966127), ref response, 500))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838966063), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }

        // A device information query that fails makes the caller close the port again, like the
        // commands above.
        if (!LoadDeviceInfo())
            return false;
        ShowOverlay(false, string.Empty);
        // Unit items are refreshed only after all device information has been loaded.
        RefreshUnitItems();

        optionsGroup.Enabled = true;
        resultsGrid.Enabled = true;
        runButton.Enabled = true;
        calibrateButton.Enabled = true;
        seriesCheckBox.Enabled = true;
        // The cursor and reading menu items always start disabled on a fresh connection, whatever
        // their earlier state.
        cursorsItem.Enabled = false;
        fwhmItem.Enabled = false;
        cursorReadingItem.Enabled = false;
        SaveToolButton.Enabled = true;
        ViewToolButton.Enabled = true;
        referenceButton.Enabled = true;
        RefreshToolButton.Enabled = true;
        ToolPanel.Enabled = true;
        MenuDropDown.Enabled = true;

        // The terminal panel is enabled and shown in both branches; only ViewPanel depends on the
        // view mode.
        if (AppConfig.CurrentView == AppConfig.ViewMode.TerminalOnly)
        {
            ViewPanel.Enabled = false;
            ViewPanel.Visible = false;
            TerminalPanel.Enabled = true;
            TerminalPanel.Visible = true;
        }
        else
        {
            ViewPanel.Enabled = true;
            ViewPanel.Visible = true;
            TerminalPanel.Enabled = true;
            TerminalPanel.Visible = true;
        }

        // The check state of the view button follows the side panel's visibility, so the two
        // cannot disagree after connecting.
        if (SidePanel.Visible)
        {
            SidePanel.Enabled = true;
            ViewToolButton.Checked = true;
        }
        else
        {
            ViewToolButton.Checked = false;
        }

        // The options control is enabled only when the form with that name is already open.
        if (IsFormOpen(ResourceStrings.GetString(-838964109)))
            OptionsControl.Enabled = true;

        resultsGrid.ScrollBars = ScrollBars.Both;

        // The speed controls can be edited only while manual exposure is checked.
        if (manualExposureCheckBox.Checked)
        {
            SpeedTrackBar.Enabled = true;
            SpeedInput.Enabled = true;
        }
        else
        {
            SpeedTrackBar.Enabled = false;
            SpeedInput.Enabled = false;
        }

        // LoadDeviceInfo sets PendingAutoStart from the device's reply. It is cleared here so it
        // acts once, and the change handler is called directly with this click's sender and event
        // arguments.
        if (PendingAutoStart)
        {
            PendingAutoStart = false;
            AutoStartCheckBox.Checked = true;
            OnAutoStartChanged(sender, e);
        }

        ConfigMenuItem.Enabled = true;
        this.Cursor = Cursors.Default;
        this.Enabled = true;
        runButton.Focus();
        // The open and disconnect buttons swap, so only the action that fits the current state is
        // offered.
        openButton.Visible = false;
        disconnectButton.Visible = true;

        // In code-entry mode the mode drop-down stays usable and the boot and update items are
        // hidden; otherwise the mode is locked while connected.
        if (AppConfig.CodeEntryMode)
        {
            ModeDropDown.Enabled = true;
            BootMenuItem.Visible = false;
            UpdateMenuItem.Visible = false;
        }
        else
        {
            ModeDropDown.Enabled = false;
        }
        return true;
    }

    /// <summary>
    /// PerformClick raises the disconnect button's Click event, so other code can disconnect
    /// through the same handler as a user click.
    /// </summary>
    public void TriggerDisconnectClick()
    {
        disconnectButton.PerformClick();
    }

    /// <summary>
    /// Reads the device identification and settings
    /// </summary>
    /// <returns></returns>
    private bool LoadDeviceInfo()
    {
        // One response buffer is passed by reference to every command, and each successful command
        // overwrites it.
        string response = string.Empty;

        StatusMessageLabel.Text = ResourceStrings.GetString(-838965459);
        // The first reply is stored as FirmwareVersion. CompleteConnection's baud-rate test runs
        // before this, and the firmware rules further down run after it.
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838965484), ref response, 80))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838965253), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }
        AppConfig.FirmwareVersion = response;

        StatusMessageLabel.Text = ResourceStrings.GetString(-838965304);
        // The second reply can span several lines and is searched for the calibration line.
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838978972), ref response, 80))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838965253), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }

        // Cleared first, so a reply with no calibration line leaves it empty, which is shown below
        // as a missing calibration.
        AppConfig.CalibrationDate = string.Empty;
        string[] lines = response.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = lines[i].Trim();
            // The line is lowered before the comparison, so the match ignores case as long as the
            // resource key is lower case; only the first matching line is used, because of the
            // break.
            if (lines[i].Length > 0 && lines[i].ToLower().Contains(ResourceStrings.GetString(-838965328)))
            {
                // Only the text between the first and the second colon is taken. A value holding
                // '?' counts as unset and leaves CalibrationDate empty.
                string[] parts = lines[i].Split(':');
                if (!parts[1].Contains('?'))
                    AppConfig.CalibrationDate = parts[1].Trim();
                break;
            }
        }

        // && binds tighter than ||, so each line is one rule: a two-letter prefix with its own
        // number limit (30, 36 or 25). Substring(0, 2) needs FirmwareVersion to hold at least two
        // characters. IsRecentFirmware later decides whether absoluteCheckBox can be used.
        if (AppConfig.ParseNumber(AppConfig.FirmwareVersion) < 30 && AppConfig.FirmwareVersion.Substring(0, 2).ToUpper() == ResourceStrings.GetString(-838965765)
            || AppConfig.ParseNumber(AppConfig.FirmwareVersion) < 36 && AppConfig.FirmwareVersion.Substring(0, 2).ToUpper() == ResourceStrings.GetString(-838965351)
            || AppConfig.ParseNumber(AppConfig.FirmwareVersion) < 25 && AppConfig.FirmwareVersion.Substring(0, 2).ToUpper() == ResourceStrings.GetString(-838965360))
        {
            AppConfig.IsRecentFirmware = false;
        }
        else
        {
            AppConfig.IsRecentFirmware = true;
        }

        StatusMessageLabel.Text = ResourceStrings.GetString(-838965361);
        // This query is optional: a failure or a reply without the marker both give Normal, and
        // only an upper-cased reply that contains the marker gives High.
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838965641), ref response, 80))
        {
            AppConfig.TaskPriority = AppConfig.Priority.Normal;
        }
        else if (response.ToUpper().Contains(ResourceStrings.GetString(-838965657)))
        {
            AppConfig.TaskPriority = AppConfig.Priority.High;
        }
        else
        {
            AppConfig.TaskPriority = AppConfig.Priority.Normal;
        }

        StatusMessageLabel.Text = ResourceStrings.GetString(-838965677);
        // The retry count is required. A reply that does not parse as an integer falls back to 1,
        // while a failed command ends the connection.
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838965703), ref response, 80))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838965720), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }
        if (!int.TryParse(response, out AppConfig.RetryCount))
            AppConfig.RetryCount = 1;
        // Maximum is set before Value because NumericUpDown throws on a Value outside its range.
        // Marker models allow 450 and all others 60.
        averagesInput.Maximum = AppConfig.DeviceModel.Contains(ResourceStrings.GetString(-838984495)) ? 450 : 60;
        averagesInput.Value = AppConfig.RetryCount;

        StatusMessageLabel.Text = ResourceStrings.GetString(-838965533);
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838964929), ref response, 80))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838965564), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }
        // Only the first four characters of the reply are trimmed, normalised and parsed. For
        // example, "1.5 " gives 1.5, so the track bar gets 15 and the input 1.5. A parse failure
        // leaves Opacity at 0.
        float.TryParse(AppConfig.NormalizeDecimal(response.Substring(0, 4).Trim()), out AppConfig.Opacity);
        // The checked cast throws instead of wrapping if Opacity times ten does not fit in an int.
        stepTrackBar.Value = checked((int)(AppConfig.Opacity * 10f));
        stepInput.Value = (decimal)AppConfig.Opacity;

        StatusMessageLabel.Text = ResourceStrings.GetString(-838966926);
        // A failed auto-start query disables the check box. Otherwise PendingAutoStart is true
        // only when the reply equals the marker text exactly.
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838966958), ref response, 80))
        {
            PendingAutoStart = false;
            AutoStartCheckBox.Enabled = false;
        }
        else
        {
            AutoStartCheckBox.Enabled = true;
            PendingAutoStart = response == ResourceStrings.GetString(-838966981);
        }

        // This is the same model-name test used for the baud target and the averages limit.
        bool isFastModel = AppConfig.DeviceModel.Contains(ResourceStrings.GetString(-838984495));
        if (isFastModel)
        {
            SpeedInput.Maximum = new Decimal(50000);
        }
        else
        {
            SpeedInput.Maximum = new Decimal(15000);
        }
        // The chained assignment sets both minima together: 10 on fast models and 2 on the others.
        SpeedInput.Minimum = SpeedTrackBar.Minimum = isFastModel ? 10 : 2;
        ModeComboBox.SelectedIndex = isFastModel ? 0 : 1;
        // The mode choice can be changed only on fast models with FixedIntegrationTime set.
        ModeComboBox.Enabled = isFastModel & AppConfig.FixedIntegrationTime;
        // The track bar's range is copied from SpeedInput so the two controls share limits before
        // any Value is assigned.
        SpeedTrackBar.Maximum = Convert.ToInt32(SpeedInput.Maximum);
        SpeedTrackBar.Minimum = Convert.ToInt32(SpeedInput.Minimum);
        // Integer division sets the tick spacing: 50000 / 32 gives 1562, and 15000 / 32 gives 468.
        SpeedTrackBar.TickFrequency = SpeedTrackBar.Maximum / 32;

        if (isFastModel)
        {
            // For fast models an IntegrationTime of 50 or less that is not a multiple of 10 is scaled by
            // 1000 (2.5 becomes 2500) and then clamped. Values such as 10, 20 or 50 fall through
            // to the last branch and are used as they are.
            if (AppConfig.IntegrationTime <= 50 && AppConfig.IntegrationTime % 10 != 0)
            {
                ModeComboBox.SelectedIndex = 0;
                // Small values that are not multiples of 10 are scaled and clamped, for example
                // 2.5 becomes 2500 and 0.005 becomes 5, which is clamped up to 10.
                SpeedTrackBar.Value = Math.Max(Math.Min(Convert.ToInt32(AppConfig.IntegrationTime * 1000), SpeedTrackBar.Maximum), SpeedTrackBar.Minimum);
            }
            else if (AppConfig.IntegrationTime <= 0)
            {
                // This branch sees only zero and negative multiples of 10, because 0 % 10 is 0; a
                // value like -5 leaves a remainder of -5 and goes to the first branch, where -5000
                // is clamped to 10.
                ModeComboBox.SelectedIndex = 1;
                SpeedTrackBar.Value = 20;
            }
            else
            {
                ModeComboBox.SelectedIndex = 1;
                // The int cast truncates, so 120.7 becomes 120 before it is clamped.
                SpeedTrackBar.Value = Math.Max(Math.Min((int)AppConfig.IntegrationTime, SpeedTrackBar.Maximum), SpeedTrackBar.Minimum);
            }
        }
        else
        {
            // Convert.ToInt32 rounds a fractional value to the nearest integer, with ties to even,
            // instead of truncating like the cast above; for example 2.5 becomes 2.
            SpeedTrackBar.Value = Math.Max(Math.Min(Convert.ToInt32(AppConfig.IntegrationTime), SpeedTrackBar.Maximum), SpeedTrackBar.Minimum);
        }

        // SpeedInput takes the track bar's clamped value, so both controls show the same number.
        SpeedInput.Value = SpeedTrackBar.Value;

        SpeedTrackBar.Refresh();
        SpeedInput.Refresh();

        // AllowResize decides whether the user is prompted. SelectChannel's result is not checked
        // here, so LoadDeviceInfo goes on even when the channel reads fail.
        SelectChannel(AppConfig.AllowResize, false);

        // The status text joins the entry key, an FTDI suffix when that adapter is used, and
        // BaudRate, which already holds the new rate if the upgrade succeeded.
        StatusMessageLabel.Text = PendingStatusText;
        StatusMessageLabel.Text += AppConfig.Preferences.useFtdi ? ResourceStrings.GetString(-838966986) : string.Empty;
        StatusMessageLabel.Text = StatusMessageLabel.Text + ResourceStrings.GetString(-838978627) + AppConfig.BaudRate + ResourceStrings.GetString(-838967005);
        DeviceLabel.Text = ResourceStrings.GetString(-838967010) + AppConfig.DeviceModel;
        PortLabel.Text = ResourceStrings.GetString(-838967032) + AppConfig.UnitCode;
        VersionLabel.Text = ResourceStrings.GetString(-838967035) + AppConfig.FirmwareVersion;

        if (AppConfig.CalibrationDate.Length > 0)
        {
            try
            {
                // The date must match the resource format exactly, read with the invariant
                // culture. A mismatch throws and is caught below, giving the same red text as a
                // missing date.
                DateTime calibrationDate = DateTime.ParseExact(AppConfig.CalibrationDate, ResourceStrings.GetString(-838987853), CultureInfo.InvariantCulture);
                TimeSpan dateDifference = DateTime.Now.Subtract(calibrationDate);
                // Years count 360-day blocks and months count 30-day blocks of the remainder. For
                // example, 800 days gives 2 years and, since 800 % 360 is 80, 2 months. 370 days
                // gives 1 year and 0 months, so the month part is left out.
                int years = Convert.ToInt32(Math.Floor(Convert.ToSingle(dateDifference.Days) / 360f));
                int months = Convert.ToInt32(Math.Floor(Convert.ToSingle(dateDifference.Days) % 360f / 30f));

                if (dateDifference.Days >= 365)
                {
                    // Between 365 and 729 days the label is dark orange and regular; from 730 days
                    // it is red and bold.
                    InfoStatusLabel.ForeColor = dateDifference.Days >= 730 ? Color.Red : Color.DarkOrange;
                    InfoStatusLabel.Font = dateDifference.Days >= 730 ? new Font(InfoStatusLabel.Font, FontStyle.Bold) : new Font(InfoStatusLabel.Font, FontStyle.Regular);
                    string ageText = years.ToString() + ResourceStrings.GetString(-838966798);
                    if (months > 0)
                    {
                        ageText = ageText + ResourceStrings.GetString(-838976149) + months.ToString() + ResourceStrings.GetString(-838966807);
                    }
                    InfoStatusLabel.Text = ResourceStrings.GetString(-838966815) + AppConfig.CalibrationDate + ResourceStrings.GetString(-838978627) + ageText + ResourceStrings.GetString(-838978636);

                    // CalibrationWarnedUnit remembers the unit for which the aged-calibration dialog
                    // was last shown, so the dialog appears once until another unit is connected.
                    if (AppConfig.CalibrationWarnedUnit != AppConfig.UnitCode)
                    {
                        AppConfig.CalibrationWarnedUnit = AppConfig.UnitCode;
                        // The dialog receives the unit and the date and is disposed once it has
                        // been closed.
                        MessageDialog messageDialog = new MessageDialog(AppConfig.UnitCode, AppConfig.CalibrationDate);
                        messageDialog.ShowDialog(this);
                        messageDialog.Dispose();
                    }
                }
                else
                {
                    // This branch does not set ForeColor, so the label keeps its current colour.
                    InfoStatusLabel.Font = new Font(InfoStatusLabel.Font, FontStyle.Regular);
                    string monthString = string.Empty;
                    if (months > 0)
                    {
                        monthString = ResourceStrings.GetString(-838978627) + months.ToString() + ResourceStrings.GetString(-838966832);
                    }
                    InfoStatusLabel.Text = ResourceStrings.GetString(-838966815) + AppConfig.CalibrationDate + monthString;
                }
            }
            catch
            {
                InfoStatusLabel.ForeColor = Color.Red;
                InfoStatusLabel.Font = new Font(InfoStatusLabel.Font, FontStyle.Bold);
                InfoStatusLabel.Text = ResourceStrings.GetString(-838966833);
            }
        }
        else
        {
            InfoStatusLabel.ForeColor = Color.Red;
            InfoStatusLabel.Font = new Font(InfoStatusLabel.Font, FontStyle.Bold);
            InfoStatusLabel.Text = ResourceStrings.GetString(-838966833);
        }

        // Reset before the optional reading, so a connection that skips the reading always starts
        // from 0.
        AppConfig.LastActivityTime = 0;
        if (AppConfig.DeviceModel.Contains(ResourceStrings.GetString(-838984495))
            && AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838966869), ref response, 500)
            && !response.Contains(ResourceStrings.GetString(-838966888)))
        {
            // ParseNumber turns the reply into a whole number of minutes before the comparison
            // below.
            int minutes = AppConfig.ParseNumber(response);
            if (minutes < AppConfig.TimeoutSeconds)
            {
                // The reading is in minutes and is turned into seconds before it is subtracted
                // from the time stamp, so 5 minutes moves the stamp back by 300. The subtraction
                // is checked and throws if the result would fall below zero. LastActivityTime stays 0
                // when the model does not match, the command fails, the reply holds the marker or
                // the value is not below TimeoutSeconds.
                AppConfig.LastActivityTime = checked(AppConfig.GetTimeStamp() - (ulong)(minutes * 60));
            }
        }

        // With HighlightSelection on, the reminder unit is switched to the connected unit and the
        // idle timer starts; otherwise the timer is not started here.
        if (AppConfig.HighlightSelection)
        {
            if (AppConfig.IdleReminderUnit != AppConfig.UnitCode)
                AppConfig.IdleReminderUnit = AppConfig.UnitCode;
            idleTimer.Start();
        }

        // Older firmware gets the box unchecked before it is disabled, so absolute mode cannot
        // stay on without a way to clear it.
        if (AppConfig.IsRecentFirmware)
        {
            absoluteCheckBox.Enabled = true;
        }
        else
        {
            absoluteCheckBox.Checked = false;
            absoluteCheckBox.Enabled = false;
        }

        // The settings grid is filled for the HardwareType that SelectChannel has just read.
        PopulateSettingsGrid(AppConfig.HardwareType, true);
        return true;
    }

    /// <summary>
    /// Reads the active channel settings and lets the user pick another stored channel
    /// </summary>
    /// <param name="promptUser"></param>
    /// <param name="forceSelection"></param>
    private bool SelectChannel(bool promptUser, bool forceSelection)
    {
        string commandResult = string.Empty;

        StatusMessageLabel.Text = ResourceStrings.GetString(-838966903);
        // Each reply is written by reference straight into its AppConfig field. Failing to read
        // the application version or the hardware type ends the selection, while a failed
        // hardware-version read is ignored.
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988394), ref AppConfig.ApplicationVersion, 500))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838967189), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // The failure helper still refreshes the channel rows and the status bar with whatever
            // values are held, then returns false.
            return ChannelSelectionFailed();
        }

        StatusMessageLabel.Text = ResourceStrings.GetString(-838967235);
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988741), ref AppConfig.HardwareType, 500))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838967189), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return ChannelSelectionFailed();
        }

        StatusMessageLabel.Text = ResourceStrings.GetString(-838967272);
        AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988753), ref AppConfig.HardwareVersion, 500);

        string channelList = string.Empty;
        // A channel list is assumed to exist and is ruled out only when both list commands fail,
        // or when the fallback reply has fewer than two lines.
        AppConfig.HasChannelList = true;
        // The active channel is read with a short 150 ms timeout; on failure ActiveChannel keeps
        // its earlier value.
        if (AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838967292), ref channelList, 150))
        {
            AppConfig.ActiveChannel = AppConfig.ParseNumber(channelList);
        }
        // Two list commands are tried in turn; if the first succeeds, its reply is used as it is.
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838978988), ref channelList, 500))
        {
            if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838979011), ref channelList, 500))
            {
                AppConfig.HasChannelList = false;
            }
            else
            {
                // Replies are split on CR, LF and the 0x04 character, so a reply with a single
                // non-empty line counts as having no list.
                if (channelList.Split(new char[] { '\r', '\n', '\u0004' }, StringSplitOptions.RemoveEmptyEntries).Length < 2)
                    AppConfig.HasChannelList = false;
                // The pause and the ReadAvailable call on the port happen only on this fallback
                // path.
                Thread.Sleep(30);
                AppConfig.Preferences.ReadAvailable();
            }
        }

        if (promptUser | forceSelection)
        {
            // Both arrays have 21 slots and slot 0 is unused, so channels 1 to 20 sit at their own
            // number. Each slot starts with a default text and is marked absent.
            string[] channelItems = new string[21];
            bool[] channelPresent = new bool[21];
            for (int i = 1; i < channelItems.Length; i++)
            {
                channelItems[i] = i.ToString(ResourceStrings.GetString(-838979244)) + ResourceStrings.GetString(-838990061);
                channelPresent[i] = false;
            }

            int chosenChannel = 0;
            bool chooseChannel = false;

            if (AppConfig.HasChannelList)
            {
                string[] lines = channelList.Split(new char[] { '\r', '\n', '\u0004' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < lines.Length; i++)
                {
                    // Fields are split on single spaces. The number in field 0 is used directly as
                    // an array index, so it has to lie between 0 and 20.
                    string[] fields = lines[i].Split(' ');
                    int channel = Convert.ToInt32(AppConfig.ParseNumber(fields[0]));
                    if (fields.Length >= 6 && fields[5].Contains(ResourceStrings.GetString(-838990066)))
                    {
                        // Quotes and '?' are trimmed from both ends of the sixth field and the
                        // cleaned name replaces it in the line; for example, "abc" in quotes
                        // becomes abc.
                        string channelName = fields[5].Trim('"', '?');
                        lines[i] = lines[i].Replace(fields[5], channelName);
                    }
                    // The line for the active channel gets a marker suffix, so the choice dialog
                    // shows which channel is current.
                    if (AppConfig.ActiveChannel == channel)
                    {
                        lines[i] += ResourceStrings.GetString(-838989831);
                    }
                    channelItems[channel] = lines[i];
                    channelPresent[channel] = true;
                }
            }

            if (promptUser)
            {
                LogToConsole(ResourceStrings.GetString(-838967061), ResourceStrings.GetString(-838984779));
                using (AboutDialog aboutDialog = new AboutDialog(false))
                {
                    // Any result other than OK counts as a request to choose a channel.
                    chooseChannel = aboutDialog.ShowDialog(this) != DialogResult.OK;
                }
            }

            if (chooseChannel | forceSelection)
            {
                // Without a channel list no choice dialog is shown and chosenChannel stays 0,
                // which leads to the help dialog below.
                if (AppConfig.HasChannelList)
                {
                    LogToConsole(ResourceStrings.GetString(-838967061), ResourceStrings.GetString(-838985109));
                    ChannelChoiceDialog choiceDialog = new ChannelChoiceDialog(ResourceStrings.GetString(-838967068), channelItems);
                    choiceDialog.AddHeaderItem();
                    for (int i = 1; i < channelItems.Length; i++)
                    {
                        choiceDialog.AddChoice(channelItems[i]);
                    }
                    if (choiceDialog.ShowDialog(this) == DialogResult.Cancel)
                        return ChannelSelectionFailed();
                    // The selected index is taken as the channel number, and 0 leads to the help
                    // dialog.
                    chosenChannel = choiceDialog.selectedIndex;
                }

                if (chosenChannel == 0)
                {
                    LogToConsole(ResourceStrings.GetString(-838967061), ResourceStrings.GetString(-838984820));
                    using (HelpDialog helpDialog = new HelpDialog())
                    {
                        if (helpDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            LogToConsole(ResourceStrings.GetString(-838967061), ResourceStrings.GetString(-838984741));
                        }
                    }
                }
                else
                {
                    // Choosing a channel slot that the device did not list ends the selection with
                    // a warning.
                    if (!channelPresent[chosenChannel])
                    {
                        MessageBox.Show(this, ResourceStrings.GetString(-838967098), ResourceStrings.GetString(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return ChannelSelectionFailed();
                    }

                    // If the item text already contains the current application version and
                    // hardware type, the channel counts as active and no switch command is sent.
                    if (!channelItems[chosenChannel].Contains(AppConfig.ApplicationVersion + ResourceStrings.GetString(-838976149) + AppConfig.HardwareType))
                    {
                        // Switching channels gets a longer 3500 ms timeout. Afterwards all three
                        // settings are read again, and ActiveChannel changes only once the first
                        // read succeeds.
                        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838990120) + chosenChannel.ToString(ResourceStrings.GetString(-838979244)), ref commandResult, 3500))
                        {
                            MessageBox.Show(this, ResourceStrings.GetString(-838990129), ResourceStrings.GetString(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return ChannelSelectionFailed();
                        }

                        StatusMessageLabel.Text = ResourceStrings.GetString(-838966903);
                        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988394), ref AppConfig.ApplicationVersion, 500))
                        {
                            MessageBox.Show(this, ResourceStrings.GetString(-838967189), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return ChannelSelectionFailed();
                        }
                        AppConfig.ActiveChannel = chosenChannel;

                        StatusMessageLabel.Text = ResourceStrings.GetString(-838967235);
                        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988741), ref AppConfig.HardwareType, 500))
                        {
                            MessageBox.Show(this, ResourceStrings.GetString(-838967189), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return ChannelSelectionFailed();
                        }

                        StatusMessageLabel.Text = ResourceStrings.GetString(-838967272);
                        AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988753), ref AppConfig.HardwareVersion, 500);
                    }
                    LogToConsole(ResourceStrings.GetString(-838967061), ResourceStrings.GetString(-838984741));
                }
            }

            // The channel rows are rebuilt after any prompt, whether or not a switch took place;
            // without either flag this call is skipped.
            UpdateChannelRows();
        }

        // The progress text is cleared before the status bar is rebuilt from the values just read.
        StatusMessageLabel.Text = string.Empty;
        UpdateStatusBar();
        return true;
    }

    /// <summary>
    /// The same refresh as the success path, except that the status text is not cleared; it returns
    /// false so callers can write return ChannelSelectionFailed().
    /// </summary>
    private bool ChannelSelectionFailed()
    {
        UpdateChannelRows();
        UpdateStatusBar();
        return false;
    }

    /// <summary>
    /// Two grid rows, found by key in rowIndexes, get a caption in column 0 and a unit with a fixed
    /// prefix in column 1. Both depend on the current HardwareType, so this must run after it is
    /// read.
    /// </summary>
    private void UpdateChannelRows()
    {
        cellValues[rowIndexes[ResourceStrings.GetString(-838983124)], 0] = AppConfig.GetFieldCaption(ResourceStrings.GetString(-838983124), AppConfig.HardwareType);
        cellValues[rowIndexes[ResourceStrings.GetString(-838983124)], 1] = ResourceStrings.GetString(-838967148) + AppConfig.GetFieldUnit(ResourceStrings.GetString(-838983124), AppConfig.HardwareType);
        cellValues[rowIndexes[ResourceStrings.GetString(-838963162)], 0] = AppConfig.GetFieldCaption(ResourceStrings.GetString(-838963162), AppConfig.HardwareType);
        cellValues[rowIndexes[ResourceStrings.GetString(-838963162)], 1] = ResourceStrings.GetString(-838967148) + AppConfig.GetFieldUnit(ResourceStrings.GetString(-838963162), AppConfig.HardwareType);
    }

    /// <summary>
    /// Shows the active channel settings in the status bar
    /// </summary>
    private void UpdateStatusBar()
    {
        // A '?' in a value marks it as unknown. When all three are unknown one fixed text is
        // shown; otherwise each unknown value is replaced by a placeholder. The status bar is
        // refreshed only in that second case.
        if (AppConfig.ApplicationVersion.Contains('?') && AppConfig.HardwareType.Contains('?') && AppConfig.HardwareVersion.Contains('?'))
        {
            ChannelStatusLabel.Text = ResourceStrings.GetString(-838967165);
        }
        else
        {
            ChannelStatusLabel.Text = ResourceStrings.GetString(-838966424);
            if (AppConfig.ApplicationVersion.Contains('?'))
                ChannelStatusLabel.Text += ResourceStrings.GetString(-838977382);
            else
                ChannelStatusLabel.Text += AppConfig.ApplicationVersion;

            ChannelStatusLabel.Text += ResourceStrings.GetString(-838966439);
            if (AppConfig.HardwareType.Contains('?'))
                ChannelStatusLabel.Text += ResourceStrings.GetString(-838977382);
            else
                ChannelStatusLabel.Text += AppConfig.HardwareType;

            ChannelStatusLabel.Text += ResourceStrings.GetString(-838966452);
            if (AppConfig.HardwareVersion.Contains('?'))
                ChannelStatusLabel.Text += ResourceStrings.GetString(-838977382);
            else
                ChannelStatusLabel.Text += AppConfig.HardwareVersion;

            StatusBar.Refresh();
        }

        // The label shows the active channel number only when the device provided a channel list;
        // otherwise it is hidden.
        if (AppConfig.HasChannelList)
        {
            WarningLabel.Text = ResourceStrings.GetString(-838966466) + AppConfig.ActiveChannel.ToString();
            WarningLabel.Visible = true;
            return;
        }
        WarningLabel.Visible = false;
    }
}
