using System;
using System.Windows.Forms;

/// <summary>
/// The main window's own event handlers: start, activation, closing, file drop, layout and keys.
/// </summary>
public sealed partial class MainForm : Form
{
    /// <summary>
    /// The results grid's rows in order, by the keys behind ids, and the visible keys that
    /// OnRunClicked uses for the same rows.
    /// </summary>
    private static readonly int[] resultRowIds = { -838963151, -838963952, -838988392, -838983124, -838963162, -838988303, -838963178, -838963199, -838962968, -838962989, -838963954, -838963728, -838963001, -838963740 };
    private static readonly string[] resultRowKeys = { "POSITION", "BOXCAR", "AF Alert", "Integration Time (usec)", "Time Math Avg (usec)", "Interpolation Status", "Wavelength Status", "cpu_temp", "eqe_setting", "eqe_period", "MATH AVERAGE", "SCANS TO AVERAGE", "errorRow", "BOXCAR_LE" };

    private void InitializeForm(object sender, EventArgs e)
    {
        AppConfig.LoadSettings();
        rawMenuItem.Checked = AppConfig.ShowRuler;
        fastModeItem.Checked = AppConfig.EnableSounds;
        compactItem.Checked = AppConfig.UseAnimations;
        // An item left unchecked raises no CheckedChanged, and the diagrams start with both shown.
        TogglePlanckianLocus(sender, e);
        TogglePointLabels(sender, e);
        for (int row = 0; row < resultRowIds.Length; row++)
        {
            string key = ResourceStrings.Get(resultRowIds[row]);
            rowIndexes[key] = row;
            rowIndexes[resultRowKeys[row]] = row;
            if (!AppConfig.Flags.ContainsKey(key))
            {
                AppConfig.Flags[key] = true;
            }
        }
        cellValues = new object[resultRowIds.Length, 2];
        resultsGrid.RowCount = resultRowIds.Length;
        for (int row = 0; row < resultRowIds.Length; row++)
        {
            resultsGrid.Rows[row].Visible = AppConfig.Flags[ResourceStrings.Get(resultRowIds[row])];
        }
        // The comparison row is shown in reference mode only, as ToggleReferenceMode leaves it.
        resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963740)]].Visible = false;
        SidePanel = new CommandForm(this);
        SidePanel.FormClosed += OnTerminalWindowClosed;
        pollTimer.Tick += OnResponseReceived;
        autoTimer.Tick += SendChangedSettings;
        idleTimer.Tick += OnWatchdogTick;
        countdownTimer.Tick += UpdateCountdown;
        // A registered address goes to its own handler; every other request to ExecuteCommand.
        AppConfig.Host.AddFallbackHandler(ExecuteCommand);
        AppConfig.Host.Handlers[nameof(ClickStop)] = ClickStop;
        AppConfig.Host.Handlers[nameof(ClickSkip)] = ClickSkip;
        AppConfig.Host.Handlers[nameof(ClickRun)] = ClickRun;
        isLoaded = true;
    }

    /// <summary>
    /// The terminal window was closed: its button comes up again.
    /// </summary>
    private void OnTerminalWindowClosed(object sender, FormClosedEventArgs e)
    {
        ViewToolButton.Checked = false;
    }

    /// <summary>
    /// The idle watchdog asks only while the window is active.
    /// </summary>
    private void OnWindowActivated(object sender, EventArgs e)
    {
        windowActive.Set();
    }

    private void OnWindowDeactivated(object sender, EventArgs e)
    {
        windowActive.Reset();
    }

    /// <summary>
    /// Asks the user before the window closes; once confirmed, stops the timers and the device,
    /// closes the port and keeps the settings. A close by the program itself (Application.Exit)
    /// or by the system does not ask. The question's id is new: no line of the sources holds it.
    /// </summary>
    private void ConfirmClosing(object sender, FormClosingEventArgs e)
    {
        if (e.CloseReason == CloseReason.UserClosing && MessageBox.Show(this, ResourceStrings.Get(-838927000), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            e.Cancel = true;
            return;
        }
        SuspendRefresh();
        if (disconnectButton.Visible)
        {
            AppConfig.StopDevice(ref AppConfig.Preferences);
            AppConfig.Preferences.ClosePort();
        }
        AppConfig.SaveSettings(this);
    }

    /// <summary>
    /// The request server's listener would keep the process alive: it is stopped with the window.
    /// </summary>
    private void ExitOnClosed(object sender, FormClosedEventArgs e)
    {
        AppConfig.Host.Dispose();
        Application.Exit();
    }

    private void AllowFileDrop(object sender, DragEventArgs e)
    {
        e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    private void ReceiveFileDrop(object sender, DragEventArgs e)
    {
        string[] paths = e.Data.GetData(DataFormats.FileDrop) as string[];
        if (paths != null && paths.Length > 0)
        {
            droppedPath = paths[0];
            dropTimer.Start();
        }
    }

    /// <summary>
    /// A dropped file opens as a spectrum of the comparison set.
    /// </summary>
    private void ProcessDroppedFile(object sender, EventArgs e)
    {
        // A file dropped while another one is opening waits for a later tick.
        if (dropBusy)
        {
            return;
        }
        dropTimer.Stop();
        string path = droppedPath;
        droppedPath = string.Empty;
        if (path.Length == 0)
        {
            return;
        }
        dropBusy = true;
        try
        {
            AddSeries(path);
        }
        finally
        {
            dropBusy = false;
        }
    }

    /// <summary>
    /// After a resize the overlay's faded backdrop is captured anew at its next show.
    /// </summary>
    private void RefreshDisplay(object sender, EventArgs e)
    {
        backdropPending = true;
        overlayPanel.BackgroundImage = null;
    }

    private void RecenterStatus(object sender, EventArgs e)
    {
        overlayPanel.Left = (Width / 2) - (overlayPanel.Width / 2);
        overlayPanel.Top = (Height / 2) - (overlayPanel.Height / 2);
        progressPanel.Left = (ClientSize.Width / 2) - (progressPanel.Width / 2);
        progressPanel2.Left = (ClientSize.Width / 2) - (progressPanel2.Width / 2);
    }

    /// <summary>
    /// The window draws nothing of its own; its controls paint themselves.
    /// </summary>
    private void HandlePaint(object sender, PaintEventArgs e)
    {
    }

    private void HandleKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            escapePressed = true;
        }
    }

    /// <summary>
    /// Escape stops a running measurement series or replay, as the stop button does.
    /// </summary>
    private void HandleKeyUp(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape && escapePressed)
        {
            escapePressed = false;
            isPaused = true;
        }
    }
}
