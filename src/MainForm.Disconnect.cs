/*
 * Tears down a connected session and returns the window to its unconnected state, and drives a
 * progress bar with its label. Disconnect does nothing while one particular form is open.
 * Otherwise it stops timers and the device, closes the port, clears series, grid data and child
 * forms, disables controls, and swaps the disconnect button for the open button. ShowProgress
 * either starts a marquee or creates a 100 ms timer whose OnProgressTick handler steps the bar
 * until full, then calls HideProgress. HideProgress stops that timer only in continuous mode, so
 * it relies on ShowProgress having set the timer field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using FTD2XX_NET;
using System.Linq;
using System.Xml.Serialization;

sealed partial class MainForm : Form
	{
        /// <summary>
        /// The wait cursor and the disabled form set here last for the whole reset and are restored
        /// only in its final two lines; the early return below happens before either is changed.
        /// </summary>
        private void Disconnect(object sender, EventArgs e)
        {
            if (IsFormOpen(ResourceStrings.bpn(-838964109)))
            {
                MessageBox.Show(this, ResourceStrings.bpn(-838966483), ResourceStrings.bpn(-838966276), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (IsFormOpen(ResourceStrings.bpn(-838962325)))
            {
                previewForm.Close();
            }
            this.Cursor = Cursors.WaitCursor;
            this.Enabled = false;
            AppConfig.SaveSettings(this);
            disconnectButton.Enabled = false;
            // Timers are touched only when auto start is checked or the side panel is showing. On
            // Windows, data-received notification is turned off through Preferences instead of
            // stopping pollTimer.
            if (AutoStartCheckBox.Checked || SidePanel.Visible)
            {
                autoTimer.Enabled = false;
                if (AppConfig.IsWindows)
                {
                    AppConfig.Preferences.SetDataReceivedEnabled(false);
                }
                else
                {
                    pollTimer.Enabled = false;
                }
            }
            if (AppConfig.HighlightSelection)
            {
                idleTimer.Stop();
            }
            // Preferences is passed by ref, so StopDevice may replace the reference, and ClosePort
            // then runs on whatever object the field holds afterwards.
            AppConfig.StopDevice(ref AppConfig.Preferences);
            recentCodes.Clear();
            AppConfig.Preferences.ClosePort();
            chartReady = false;
            AppConfig.AppDataPath = string.Empty;
            ToolPanel.ClearSeries();
            for (int i = 0; i < baseSeries.SampleCount; i++)
            {
                baseSeries.Samples[i] = 0d;
            }
            // The sample buffer is replaced by a one-element array while SampleCount drops to
            // zero, so later code sees an empty series backed by a non-null array.
            baseSeries.Samples = new double[1];
            baseSeries.SampleCount = 0;
            baseSeries.Total = -9.9e+100;
            columnSpecs.Clear();
            if (IsFormOpen(ResourceStrings.bpn(-838961320)))
            {
                chartWindow.Close();
                chartWindow.Dispose();
            }
            if (IsFormOpen(ResourceStrings.bpn(-838988538)))
            {
                detailsForm.Close();
                detailsForm.Dispose();
            }
            if (IsFormOpen(ResourceStrings.bpn(-838966309)))
            {
                notes.Close();
                notes.Dispose();
            }
            addedCount = 0;
            if (IsFormOpen(ResourceStrings.bpn(-838964109)))
            {
                OptionsControl.Enabled = false;
            }
            if (resultsGrid.Columns.Count > 2)
            {
                // Columns are removed from the highest index down so the indexes still to be
                // visited stay valid. Only columns 0 and 1 remain, e.g. five columns become two
                // after removing indexes 4, 3 and 2.
                for (int col = resultsGrid.Columns.Count - 1; col > 1; col--)
                {
                    resultsGrid.Columns.RemoveAt(col);
                }
            }
            resultsGrid.Columns[1].Width = 200;
            for (int row = 0; row < 11; row++)
            {
                cellValues[row, 0] = string.Empty;
                cellValues[row, 1] = string.Empty;
            }
            // The new array is sized to the larger of rowIndexes.Count and the grid's RowCount,
            // with two columns. Every entry starts as null.
            cellValues = new object[Math.Max(rowIndexes.Count, resultsGrid.RowCount), 2];
            resultsGrid.Invalidate();
            optionsGroup.Enabled = false;
            advancedGroup.Enabled = false;
            advancedGroup.Visible = false;
            resultsGrid.Enabled = false;
            runButton.Enabled = false;
            calibrateButton.Enabled = false;
            seriesCheckBox.Enabled = false;
            AutoStartCheckBox.Enabled = false;
            if (cursorsItem.Checked)
            {
                cursorsItem.Checked = false;
            }
            if (fwhmItem.Checked)
            {
                fwhmItem.Checked = false;
            }
            if (cursorReadingItem.Checked)
            {
                cursorReadingItem.Checked = false;
            }
            ViewPanel.RemoveAllPoints();
            ViewPanel.ResetZoom();
            TerminalPanel.RemoveAllPoints();
            TerminalPanel.ResetZoom();
            differenceLabel.Text = ResourceStrings.bpn(-838966315);
            differenceLabel.Visible = false;
            exportDropDown.Enabled = false;
            printButton.Enabled = false;
            cursorsItem.Enabled = false;
            fwhmItem.Enabled = false;
            cursorReadingItem.Enabled = false;
            ResetMenuItem.Enabled = false;
            collapseItem.Enabled = false;
            compareMenuItem.Enabled = false;
            exportItem.Enabled = false;
            SaveToolButton.Enabled = false;
            MenuDropDown.Enabled = false;
            ViewToolButton.Enabled = false;
            referenceButton.Enabled = false;
            RefreshToolButton.Enabled = false;
            ToolPanel.Enabled = false;
            ViewPanel.Enabled = false;
            TerminalPanel.Enabled = false;
            ConfigMenuItem.Enabled = false;
            // disconnectButton was disabled at the start of the reset. It is re-enabled here but
            // hidden, and openButton is shown in its place.
            disconnectButton.Enabled = true;
            disconnectButton.Visible = false;
            openButton.Enabled = true;
            openButton.Visible = true;
            if (AppConfig.CodeEntryMode)
            {
                BootMenuItem.Visible = true;
                UpdateMenuItem.Visible = true;
            }
            ModeDropDown.Enabled = true;
            ClearRecentItems();
            if (SidePanel.Visible)
            {
                SidePanel.Enabled = false;
            }
            StatusMessageLabel.Text = ResourceStrings.bpn(-838965379);
            DeviceLabel.Text = ResourceStrings.bpn(-838965402);
            PortLabel.Text = ResourceStrings.bpn(-838965417);
            VersionLabel.Text = ResourceStrings.bpn(-838965437);
            ChannelStatusLabel.Text = ResourceStrings.bpn(-838977382);
            WarningLabel.Visible = false;
            InfoStatusLabel.Text = ResourceStrings.bpn(-838965441);
            // The colour is copied from PortLabel, and the font below is rebuilt as regular,
            // undoing any emphasis set earlier.
            InfoStatusLabel.ForeColor = PortLabel.ForeColor;
            InfoStatusLabel.Font = new Font(InfoStatusLabel.Font, FontStyle.Regular);
            this.Cursor = Cursors.Default;
            this.Enabled = true;
        }

        private void OnProgressTick(object sender, EventArgs e)
        {
            progressBar.PerformStep();
            progressBar.Update();
            // Percentage is Value*100/Maximum rounded to one decimal. For example, value 1 of
            // maximum 30 gives 3.333…, shown as 3.3.
            progressLabel.Text = ResourceStrings.bpn(-838966330) + Math.Round(progressBar.Value * 100d / progressBar.Maximum, 1).ToString(ResourceStrings.bpn(-838966355)) + ResourceStrings.bpn(-838966373);
            // Once the bar is full, the timer is torn down through HideProgress, so ticks stop.
            if (progressBar.Value >= progressBar.Maximum)
            {
                HideProgress();
            }
        }

        private void HideProgress()
        {
            // A hidden label means progress was never shown or is already hidden, so a repeated
            // call does nothing.
            if (!progressLabel.Visible)
            {
                return;
            }
            if (progressBar.Style == ProgressBarStyle.Continuous)
            {
                progressTimer.Stop();
                // A new delegate for the same method and target compares equal to the one added in
                // ShowProgress, so this removes that subscription.
                progressTimer.Tick -= new EventHandler(OnProgressTick);
                progressTimer.Dispose();
            }
            progressLabel.Visible = false;
            progressBar.Visible = false;
        }

        private void ShowProgress(bool marquee, int duration)
        {
            progressBar.Step = 1;
            progressBar.Value = 0;
            if (marquee)
            {
                progressBar.Maximum = 100;
                progressBar.Style = ProgressBarStyle.Marquee;
                progressLabel.Text = ResourceStrings.bpn(-838966383);
            }
            else
            {
                // Durations under 1100 ms show nothing at all. At 1100 the bar gets eleven steps.
                if (duration < 1100)
                {
                    return;
                }
                progressBar.Style = ProgressBarStyle.Continuous;
                // Integer division at one step per 100 ms tick. For example, 5000 ms gives Maximum
                // 50, about five seconds of ticks, and 5050 ms also gives 50.
                progressBar.Maximum = duration / 100;
                // A fresh timer is created on each call and kept in the field so HideProgress can
                // stop and dispose it.
                progressTimer = new Timer();
                progressTimer.Interval = 100;
                progressTimer.Tick += new EventHandler(OnProgressTick);
                progressTimer.Start();
                progressLabel.Text = ResourceStrings.bpn(-838966663);
            }
            progressLabel.Visible = true;
            progressBar.Visible = true;
        }
	}
