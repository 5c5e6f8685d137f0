/*
 * Keeps a list of measurement series (columnSpecs) in step with the results grid, the chart panel
 * (ToolPanel) and two point panels (ViewPanel, TerminalPanel). A series at list position Index is
 * series or point Index+1 in the panels and grid column Rank, kept at Index+2, while column 1 and
 * panel entry 0 belong to the base series held in baseSeries. Device text arrives either through a
 * serial or FTDI callback when AppConfig.IsWindows is set, or through pollTimer and
 * OnResponseReceived otherwise; it builds up in receivedText until a marker string appears, which
 * starts a run. SendChangedSettings pushes integration time and averaging count to the device
 * while reception is paused, then puts reception back as it was. Child-window placement, options
 * reloading, printing, clipboard export and cursor readouts round out the form.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using FTD2XX_NET;

/// <summary>
/// Main form: series, settings grid, printing and device communication
/// </summary>
public sealed partial class MainForm : Form
{
    #region Settings grid
    /// <summary>
    /// Fill the settings grid from the given settings path
    /// </summary>
    /// <param name="SettingsPath">Settings path</param>
    /// <param name="InvalidateGrid">Invalidate the whole grid</param>
    private void PopulateSettingsGrid(string SettingsPath, bool InvalidateGrid)
    {
        // FillHeaderColumn runs before any value is written; each later write looks up its row in
        // rowIndexes by key and fills column 1, the base series column.
        FillHeaderColumn(SettingsPath);
        if (AppConfig.CurrentView == AppConfig.ViewMode.Expert)
            cellValues[rowIndexes[ResourceStrings.Get(-838963151)], 1] = ResourceStrings.Get(-838973878);
        else
            cellValues[rowIndexes[ResourceStrings.Get(-838963151)], 1] = ResourceStrings.Get(-838973878);

        cellValues[rowIndexes[ResourceStrings.Get(-838963952)], 1] = ResourceStrings.Get(-838973891);
        cellValues[rowIndexes[ResourceStrings.Get(-838988392)], 1] = ResourceStrings.Get(-838978529);
        // These two cells join a shared prefix with the unit that AppConfig.GetFieldUnit returns
        // for the same key under SettingsPath, so the units shown follow the settings path passed
        // in.
        cellValues[rowIndexes[ResourceStrings.Get(-838983124)], 1] = ResourceStrings.Get(-838967148) + AppConfig.GetFieldUnit(ResourceStrings.Get(-838983124), SettingsPath);
        cellValues[rowIndexes[ResourceStrings.Get(-838963162)], 1] = ResourceStrings.Get(-838967148) + AppConfig.GetFieldUnit(ResourceStrings.Get(-838963162), SettingsPath);
        cellValues[rowIndexes[ResourceStrings.Get(-838988303)], 1] = ResourceStrings.Get(-838968647);
        cellValues[rowIndexes[ResourceStrings.Get(-838963178)], 1] = ResourceStrings.Get(-838968649);
        cellValues[rowIndexes[ResourceStrings.Get(-838963199)], 1] = ResourceStrings.Get(-838970031);
        cellValues[rowIndexes[ResourceStrings.Get(-838962968)], 1] = ResourceStrings.Get(-838970031);
        cellValues[rowIndexes[ResourceStrings.Get(-838962989)], 1] = ResourceStrings.Get(-838970031);
        cellValues[rowIndexes[ResourceStrings.Get(-838963954)], 1] = ResourceStrings.Get(-838970362);
        cellValues[rowIndexes[ResourceStrings.Get(-838963728)], 1] = ResourceStrings.Get(-838973929);
        cellValues[rowIndexes[ResourceStrings.Get(-838963001)], 1] = ResourceStrings.Get(-838977382);
        cellValues[rowIndexes[ResourceStrings.Get(-838963740)], 1] = ResourceStrings.Get(-838977382);

        // The whole grid is repainted only on request, but cells in column 1, rows 0 to 2, are
        // always invalidated, and Refresh then paints them at once.
        if (InvalidateGrid)
        {
            resultsGrid.Invalidate();
        }
        resultsGrid.InvalidateCell(1, 0);
        resultsGrid.InvalidateCell(1, 1);
        resultsGrid.InvalidateCell(1, 2);
        resultsGrid.Refresh();

        // Ranges, offsets and scale of the base series go back to zero, and its text fields are
        // read back from the column 1 cells just written, so baseSeries and the grid hold the same
        // values. The casts work because every one of these cells was given a string above.
        baseSeries.MinX = 0f;
        baseSeries.MaxX = 0f;
        baseSeries.MinY = 0f;
        baseSeries.MaxY = 0f;
        baseSeries.OffsetX = 0f;
        baseSeries.OffsetY = 0f;
        baseSeries.Scale = 0f;
        baseSeries.Code = (string)cellValues[rowIndexes[ResourceStrings.Get(-838988392)], 1];
        baseSeries.IntegrationTime = (string)cellValues[rowIndexes[ResourceStrings.Get(-838983124)], 1];
        baseSeries.Version = (string)cellValues[rowIndexes[ResourceStrings.Get(-838963162)], 1];
        baseSeries.Author = (string)cellValues[rowIndexes[ResourceStrings.Get(-838988303)], 1];
        baseSeries.Notes = (string)cellValues[rowIndexes[ResourceStrings.Get(-838963178)], 1];
        baseSeries.SourceName = (string)cellValues[rowIndexes[ResourceStrings.Get(-838963199)], 1];
        baseSeries.TargetName = (string)cellValues[rowIndexes[ResourceStrings.Get(-838962968)], 1];
        baseSeries.Comment = (string)cellValues[rowIndexes[ResourceStrings.Get(-838962989)], 1];
        baseSeries.Tag = (string)cellValues[rowIndexes[ResourceStrings.Get(-838963954)], 1];
        baseSeries.Status = (string)cellValues[rowIndexes[ResourceStrings.Get(-838963728)], 1];
        baseSeries.DisplayLabel = (string)cellValues[rowIndexes[ResourceStrings.Get(-838963001)], 1];
    }
    #endregion

    #region Series management
    /// <summary>
    /// Set spectrum name
    /// </summary>
    /// <param name="Index">Spectrum number</param>
    /// <param name="Name">Name</param>
    public void RenameSeries(int Index, string Name)
    {
        // The grid header is found through the series Rank, not through Index, since column 0 and
        // column 1 come before the series columns.
        resultsGrid.Columns[columnSpecs[Index].Rank].HeaderText = Name;
        // The entry is read, changed and stored back, so the new title lands in columnSpecs even
        // if DataSeries is a value type.
        DataSeries TempEntry = columnSpecs[Index];
        TempEntry.Title = Name;
        columnSpecs[Index] = TempEntry;
        // Panels count series from 1 because their entry 0 is the base series placeholder, hence
        // Index + 1.
        ToolPanel.SetSeriesName(Index + 1, Name);
        ViewPanel.SetPointLabel(Index + 1, Name);
        TerminalPanel.SetPointLabel(Index + 1, Name);
    }
    /// <summary>
    /// Set color for spectrum
    /// </summary>
    /// <param name="Index">Spectrum number</param>
    /// <param name="NewColor">New color</param>
    public void RecolorSeries(int Index, Color NewColor)
    {
        // Same read, change and store-back pattern as RenameSeries; the grid is not touched, only
        // the stored color and the two panels.
        DataSeries TempEntry = columnSpecs[Index];
        TempEntry.LineColor = NewColor;
        columnSpecs[Index] = TempEntry;
        ToolPanel.SetSeriesColor(Index + 1, NewColor);
        ViewPanel.SetPointColor(Index + 1, NewColor);
    }
    /// <summary>
    /// Open a spectrum file and add it to charts and tables
    /// </summary>
    /// <param name="FilePath">File to open; empty to ask the user</param>
    public void AddSeries(string FilePath)
    {
        int i;
        DataSeries TempEntry;
        // Red marks "no free palette color found yet"; the check after the loop tests for it.
        InitMeasurement(out TempEntry);
        TempEntry.LineColor = Color.Red;
        int Max, j;
        // Takes the first palette color that no existing series uses. With palette A, B, C and
        // series colored A and C, the new series gets B.
        for (Max = 0; Max < palette.Count(); Max++)
        {
            bool Present = false;
            for (j = 0; j < columnSpecs.Count; j++)
            {
                if (columnSpecs[j].LineColor == palette[Max])
                {
                    Present = true;
                    break;
                }
            }
            if (!Present)
            {
                TempEntry.LineColor = palette[Max];
                break;
            }
        }
        // When every palette color is already in use, colors cycle by series count: with a
        // three-color palette and four series, index 4 % 3 = 1 is used.
        if (TempEntry.LineColor == Color.Red)
            TempEntry.LineColor = palette[columnSpecs.Count % palette.Count()];

        // Rank 2 + Count puts the new grid column after the header column, the base column and all
        // existing series columns.
        TempEntry.Rank = 2 + columnSpecs.Count;
        TempEntry.IsActive = true;
        TempEntry.Title = string.Empty;
        // Counter ends at the largest value AppConfig.ParseInt gives for any existing title, or 0
        // for an empty list. If the titles yield 2 and 5, the new title is Meas_6, and the first
        // series is Meas_1.
        int Counter = 0;
        for (i = 0; i < columnSpecs.Count; i++)
        {
            int Pos = AppConfig.ParseInt(columnSpecs[i].Title);
            if (Pos > Counter)
            {
                Counter = Pos;
            }
        }
        TempEntry.Title = "Meas_" + (Counter + 1).ToString();
        string TempPath = FilePath;
        // An empty path opens a file dialog. Cancel returns before anything is added, and the
        // finally block disposes the dialog on every path.
        if (TempPath.Length == 0)
        {
            OpenFileDialog DialogBox = new OpenFileDialog();
            try
            {
                DialogBox.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                DialogBox.Filter = "txt files (*.txt)|*.txt|spu files (*.spu)|*.spu";
                DialogBox.Title = "Select reference";
                if (DialogBox.ShowDialog(this) == DialogResult.Cancel)
                    return;
                TempPath = DialogBox.FileName;
            }
            finally
            {
                DialogBox.Dispose();
            }
        }
        bool Replace = false;
        // LoadFile fills TempEntry and sets Replace; a false result aborts with nothing added to
        // the grid or panels.
        if (!LoadFile(TempPath, ref TempEntry, ref Replace))
            return;

        // Without Replace the user is asked, and Yes marks the entry visible. With Replace but an
        // invisible entry, only a notice is shown. In both cases the entry is still added below.
        if (!Replace)
        {
            if (MessageBox.Show(this, "Do you want open this file and use it as reference now?" + Environment.NewLine + "(if you want open measurement without loading it into reference please check opening settings from \"Settings\" menu)" + Environment.NewLine + Environment.NewLine + "Use this file as reference", "Replacing reference confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                TempEntry.IsVisible = true;
        }
        else
        {
            if (!TempEntry.IsVisible)
                MessageBox.Show(this, "Reference could be changed only by using \"Open spectrum\" previously created with NewMaya support.", "Can not replace", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        // Each panel gets a placeholder at position 0 when it is empty, so the base entry exists
        // before series are added at positions 1 and up.
        if (ViewPanel.GetPointCount() == 0)
        {
            ViewPanel.AddPoint(0.33f, 0.33f, "S-Pol\nW: 380-780", false, TempEntry.LineColor);
        }
        if (TerminalPanel.GetPointCount() == 0)
        {
            TerminalPanel.AddPoint(0.33f, 0.33f, "S-Pol\nW: 380-780", false, TempEntry.LineColor);
        }
        if (ToolPanel.GetSeriesCount() == 0)
        {
            // The placeholder curve holds 4100 zero samples spread from 380 to 780.
            double[] LightFreqarr = new double[4100];
            for (int ii = 0; ii < 4100; ii++)
            {
                LightFreqarr[ii] = 0d;
            }
            ToolPanel.AddSeries(LightFreqarr, 4100, 380d, 780d, false, Color.Red, "S-Pol\nW: 380-780");
        }
        // Once the series is added, printing and the cursor tools are enabled. Compare needs at
        // least two series.
        AddMeasurement(TempEntry, false, string.Empty);
        printButton.Enabled = true;
        cursorsItem.Enabled = true;
        fwhmItem.Enabled = true;
        cursorReadingItem.Enabled = true;
        // Expert view enables TerminalPanel; every other view enables ViewPanel.
        if (AppConfig.CurrentView == AppConfig.ViewMode.Expert)
            TerminalPanel.Enabled = true;
        else
            ViewPanel.Enabled = true;
        ToolPanel.Enabled = true;
        if (columnSpecs.Count > 1)
            compareMenuItem.Enabled = true;
    }
    /// <summary>
    /// Redraw spectrum on charts and tables
    /// </summary>
    /// <param name="Index">Spectrum number</param>
    public void RedrawSeries(int Index)
    {
        // Hands the stored entry and its title to ExportData, which does the actual drawing and
        // table update.
        ExportData(columnSpecs[Index], columnSpecs[Index].Title);
    }
    /// <summary>
    /// Copy spectrum to clipboard
    /// </summary>
    /// <param name="Index">Spectrum to copy</param>
    public void CopySeriesToClipboard(int Index)
    {
        DataSeries TempEntry = columnSpecs[Index];
        System.IO.StringWriter Writer = new System.IO.StringWriter();
        // The maximum covers the whole Samples array, and LINQ Max throws
        // InvalidOperationException on an empty one. In relative mode each sample is divided by
        // it: with max 200, a sample of 50 is written as 0.25.
        double Max = TempEntry.Samples.Max();
        for (int i = 0; i < TempEntry.SampleCount; i++)
        {
            double Data = TempEntry.Samples[i];
            if (!absoluteCheckBox.Checked)
            {
                Data /= Max;
            }
            // The track bar holds the step input times 10, so dividing by 10 gives the step.
            // With value 5, sample 3 sits at start + 1.5. Commas become dots so the output has a
            // dot decimal separator in any culture, with a semicolon between the two columns.
            Writer.WriteLine((ToolPanel.GetStartWavelength() + Math.Round(stepTrackBar.Value * (float)i / 10f, 1)).ToString().Replace(',', '.') + ";" + Data.ToString().Replace(',', '.'));
        }
        // Each line is "wavelength;value". The whole text is put on the clipboard in one call
        // before the writer is disposed.
        Clipboard.SetText(Writer.ToString());
        Writer.Dispose();
    }
    /// <summary>
    /// Remove spectrum and its data from charts and tables
    /// </summary>
    /// <param name="Index">Spectrum to remove</param>
    public void RemoveSeries(int Index)
    {
        // The panel curve and the grid column are removed while the old Rank is still stored, and
        // only then is the list entry removed.
        ToolPanel.RemoveSpectrum(Index + 1);
        resultsGrid.Columns.RemoveAt(columnSpecs[Index].Rank);
        columnSpecs.RemoveAt(Index);
        // Ranks are renumbered to Index + 2 because the grid shifted later columns left. Removing
        // index 1 of three moves the old index 2 (rank 4) to index 1 with rank 3, which matches
        // its grid column.
        for (int CurrentMeasurement = 0; CurrentMeasurement < columnSpecs.Count; CurrentMeasurement++)
        {
            DataSeries TempMeasurementClass = columnSpecs[CurrentMeasurement];
            TempMeasurementClass.Rank = CurrentMeasurement + 2;
            columnSpecs[CurrentMeasurement] = TempMeasurementClass;
        }
        ViewPanel.RemovePoint(Index + 1);
        TerminalPanel.RemovePoint(Index + 1);
        // chartWindow may be null. Its channels count from 0, unlike the panels.
        chartWindow?.RemoveChannel(Index);
        //Checking if anything left in charts/table
        if (columnSpecs.Count == 0)
        {
            collapseItem.Enabled = false;
            compareMenuItem.Enabled = false;
            resultsGrid.Columns[1].Width = 200;
        }
        else if (columnSpecs.Count > 1 || ToolPanel.IsSeriesVisible(0))
        {
            compareMenuItem.Enabled = true;
        }
        // Export is only available while more than one series remains.
        exportItem.Enabled = columnSpecs.Count > 1;
        //Take care about settings if any
        if (Index <= addedCount - 1)
        {
            if (columnSpecs.Count > 0)
                addedCount--;
            else
                addedCount = 0;
            // An open details form is closed and disposed when nothing is left and chartReady is
            // false. Otherwise it switches to the last counted series, or to the base series with
            // the fixed label.
            if (IsFormOpen(ResourceStrings.GetString(-838988538)))
            {
                if (addedCount == 0 && !chartReady)
                {
                    detailsForm.Close();
                    detailsForm.Dispose();
                }
                else
                {
                    string TempString; string TempString2;
                    if (addedCount == 0)
                    {
                        TempString = baseSeries.Author;
                        TempString2 = "S-Pol\nW: 380-780";
                    }
                    else
                    {
                        TempString = columnSpecs[addedCount - 1].Author;
                        TempString2 = columnSpecs[addedCount - 1].Title;
                    }
                    // The first space-separated token of Author must be numeric; Convert.ToInt32
                    // throws FormatException otherwise.
                    string[] TempList = TempString.Split(' ');
                    detailsForm.SetTitleAndPage(Convert.ToInt32(TempList[0]), TempString2);
                }
            }
            // Same handling for the notes form, using Code instead of Author.
            if (IsFormOpen(ResourceStrings.GetString(-838966309)))
            {
                if (addedCount == 0 && !chartReady)
                {
                    notes.Close();
                    notes.Dispose();
                }
                else
                {
                    string TempString; string TempString2;
                    if (addedCount == 0)
                    {
                        TempString = baseSeries.Code;
                        TempString2 = "S-Pol\nW: 380-780";
                    }
                    else
                    {
                        TempString = columnSpecs[addedCount - 1].Code;
                        TempString2 = columnSpecs[addedCount - 1].Title;
                    }
                    notes.LoadValues(TempString, TempString2);
                }
            }
        }
        // The grid is refreshed once, after all columns, ranks and side forms have been updated.
        RefreshGrid();
    }
    /// <summary>
    /// Show or hide spectrum on charts and tables
    /// </summary>
    /// <param name="Index">Spectrum number</param>
    /// <param name="Visible">Show spectrum</param>
    public void SetSeriesVisible(int Index, bool Visible)
    {
        // IsActive stores the visibility flag. The show branch returns early, and the hide branch
        // below mirrors it using HideCurve.
        DataSeries TempEntry = columnSpecs[Index];
        TempEntry.IsActive = Visible;
        columnSpecs[Index] = TempEntry;
        if (Visible)
        {
            ToolPanel.ShowSeries(Index + 1);
            resultsGrid.Columns[columnSpecs[Index].Rank].Visible = true;
            resultsGrid.Refresh();
            ViewPanel.SetPointVisible(Index + 1, true);
            TerminalPanel.SetPointVisible(Index + 1, true);
            return;
        }
        ToolPanel.HideCurve(Index + 1);
        resultsGrid.Columns[columnSpecs[Index].Rank].Visible = false;
        resultsGrid.Refresh();
        ViewPanel.SetPointVisible(Index + 1, false);
        TerminalPanel.SetPointVisible(Index + 1, false);
    }
    /// <summary>
    /// Check if spectrum holds enough data to be plotted
    /// </summary>
    /// <param name="Index">Spectrum number</param>
    /// <returns>True if spectrum can be plotted</returns>
    public bool IsSeriesPlottable(int Index)
    {
        DataSeries TempEntry = columnSpecs[Index];
        // Both conditions must hold: a positive SampleCount and more than 10 array slots. An array
        // of exactly 10 samples is not plottable.
        return TempEntry.SampleCount > 0 && TempEntry.Samples.Length > 10;
    }
    /// <summary>
    /// Update spectrum on charts and tables
    /// </summary>
    /// <param name="Index">Spectrum number</param>
    public void ApplySeriesName(int Index)
    {
        DataSeries TempEntry = columnSpecs[Index];
        // The entry is passed by ref along with its own title as the name to save under.
        SaveCurveToFile(ref TempEntry, TempEntry.Title);
    }
    /// <summary>
    /// Remove all spectra after confirmation
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void ClearAllSeries(object sender, EventArgs e)
    {
        // Nothing happens with an empty list or when the user answers No.
        if (columnSpecs.Count == 0)
            return;
        if (MessageBox.Show(this, ResourceStrings.Get(-838973702), ResourceStrings.Get(-838973761), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;
        // Removing from the last index down means RemoveSeries never renumbers an entry the loop
        // has yet to visit.
        for (int i = columnSpecs.Count - 1; i >= 0; i--)
        {
            RemoveSeries(i);
        }
        // Both items are switched off explicitly after the loop, whatever RemoveSeries left them
        // as.
        compareMenuItem.Enabled = false;
        exportItem.Enabled = false;
    }
    #endregion

    #region Acquisition state
    /// <summary>
    /// Mark acquisition as started
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void StopMeasurement(object sender, EventArgs e)
    {
        // cancelButton stays disabled until other code enables it again.
        isPaused = true;
        cancelButton.Enabled = false;
    }
    /// <summary>
    /// Start listening for device data
    /// </summary>
    public void StartPolling()
    {
        // Nothing happens while AutoStartCheckBox is checked.
        if (!AutoStartCheckBox.Checked)
        {
            if (AppConfig.IsWindows)
            {
                // The callback is set and reception enabled only when reception is off, so an
                // active handler is never replaced.
                if (!AppConfig.Preferences.IsDataReceivedEnabled())
                {
                    AppConfig.Preferences.receivedHandler = new PortConnection.DataReceivedCallback(OnSerialDataReceived);
                    AppConfig.Preferences.SetDataReceivedEnabled(true);
                }
            }
            else
            {
                // Outside Windows, pollTimer drives reading through OnResponseReceived instead of
                // a data callback.
                pollTimer.Enabled = true;
            }
        }
    }
    /// <summary>
    /// Stop listening for device data
    /// </summary>
    public void StopPolling()
    {
        if (!AutoStartCheckBox.Checked)
        {
            if (AppConfig.IsWindows)
            {
                // Reception is switched off before the handler is cleared. The return skips the
                // timer, which is only used on the other platform.
                AppConfig.Preferences.SetDataReceivedEnabled(false);
                AppConfig.Preferences.receivedHandler = null;
                return;
            }
            pollTimer.Enabled = false;
        }
    }
    /// <summary>
    /// Update status text
    /// </summary>
    public void UpdateTitle()
    {
        // string.Concat on an object array calls ToString on each part, so the numeric BaudRate
        // needs no conversion.
        StatusMessageLabel.Text = string.Concat(new object[] { "Status: Server: ", PendingStatusText, ". Case ID: ", AppConfig.BaudRate, ResourceStrings.Get(-838967005) });
    }
    #endregion

    #region Child windows
    /// <summary>
    /// Show or close the side window next to the main form
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void ToggleChildWindow(object sender, EventArgs e)
    {
        if (ViewToolButton.Checked)
        {
            // A closed modeless form is disposed, so a fresh CommandForm is built and its close
            // handler attached to the new instance.
            if (SidePanel.IsDisposed)
            {
                SidePanel = new CommandForm(this);
                SidePanel.FormClosed += OnTerminalWindowClosed;
            }
            SidePanel.StartPosition = FormStartPosition.Manual;
            //If no space on right side of the main form
            if (this.Left + this.Width + SidePanel.Width > Screen.PrimaryScreen.Bounds.Width)
            {
                if (Location.X - SidePanel.Width > 0)
                {
                    SidePanel.Location = new Point(Location.X - SidePanel.Width, this.Top);
                }
                else if (Location.X > Screen.PrimaryScreen.Bounds.Width - (Location.X + this.Width))
                {
                    SidePanel.Location = new Point(0, this.Top);
                }
                else
                {
                    SidePanel.Location = new Point(Screen.PrimaryScreen.Bounds.Width - SidePanel.Width, this.Top);
                }
            }
            else
            {
                SidePanel.Location = new Point(this.Left + this.Width, this.Top);
            }
            // Show is called only when the panel is hidden, so a visible panel is just moved.
            if (!SidePanel.Visible)
            {
                SidePanel.Show(this);
            }
            // The panel stays disabled while openButton is visible.
            if (openButton.Visible)
            {
                SidePanel.Enabled = false;
                return;
            }
            SidePanel.Enabled = true;
            return;
        }
        // Unchecking closes the panel. A failure, such as the panel already being closed, is
        // swallowed.
        try
        {
            SidePanel.Close();
        }
        catch
        {
            //Form was closed already
        }
    }
    /// <summary>
    /// Show the options form centered over the main form
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void ShowOptionsForm(object sender, EventArgs e)
    {
        // The optionsForm field and the local Dialog are the same instance; the field lets
        // ReloadDisplay reach it later.
        using (OptionsForm Dialog = optionsForm = new OptionsForm(this, SpeedInput.Value, (int)SpeedInput.Minimum, (int)SpeedInput.Maximum, ModeComboBox.SelectedIndex, manualExposureCheckBox.Checked))
        {
            // Input and repainting stop before the modal dialog opens. ReloadDisplay, reached
            // through FormClosed, turns them back on.
            this.Enabled = false;
            KeyPreview = false;
            SuspendRefresh();
            optionsForm.StartPosition = FormStartPosition.Manual;
            // Centers the dialog: form at X 100, width 800, dialog width 400 gives Left = 100 +
            // 400 - 200 = 300.
            optionsForm.Left = Location.X + this.Width / 2 - optionsForm.Width / 2;
            optionsForm.Top = Location.Y + this.Height / 2 - optionsForm.Height / 2;
            optionsForm.FormClosed += OnOptionsFormClosed;
            optionsForm.ShowDialog(this);
        }
    }
    /// <summary>
    /// Reload display after the options form was closed
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void OnOptionsFormClosed(object sender, FormClosedEventArgs e)
    {
        ReloadDisplay();
    }
    /// <summary>
    /// Apply changed settings to views and tables
    /// </summary>
    private void ReloadDisplay()
    {
        rawMenuItem.Checked = AppConfig.ShowRuler;
        fastModeItem.Checked = AppConfig.EnableSounds;
        UpdateStatusBar();
        bool Reload = false;
        // The grid is rebuilt when the integration time caption cell is empty, or when either
        // caption differs from the one AppConfig.GetFieldCaption returns for the current hardware
        // type.
        if (cellValues[rowIndexes[ResourceStrings.Get(-838983124)], 0] == null)
        {
            Reload = true;
        }
        else if (cellValues[rowIndexes[ResourceStrings.Get(-838983124)], 0].ToString() != AppConfig.GetFieldCaption(ResourceStrings.Get(-838983124), AppConfig.HardwareType)
            || cellValues[rowIndexes[ResourceStrings.Get(-838963162)], 0].ToString() != AppConfig.GetFieldCaption(ResourceStrings.Get(-838963162), AppConfig.HardwareType))
        {
            Reload = true;
        }
        if (Reload)
        {
            // After the rebuild, which uses HardwareType as the settings path, the base
            // placeholder at position 0 is hidden in each panel that has one.
            PopulateSettingsGrid(AppConfig.HardwareType, true);
            if (ViewPanel.GetPointCount() > 0)
            {
                ViewPanel.SetPointVisible(0, false);
            }
            if (TerminalPanel.GetPointCount() > 0)
            {
                TerminalPanel.SetPointVisible(0, false);
            }
            if (ToolPanel.GetSeriesCount() > 0)
            {
                ToolPanel.HideCurve(0);
            }
            RefreshUnitItems();
        }
        // The timer later disposes the options form and returns focus; refresh resumes right away.
        StartFocusTimer(optionsForm);
        ResumeRefresh();
        string SummaryKey = ResourceStrings.Get(-838988392);
        // Column 0 of the summary row gets its key as label only while base curve 0 is visible.
        // Column 1 always gets the line chosen for the base code and lock state.
        if (ToolPanel.IsSeriesVisible(0))
        {
            cellValues[rowIndexes[SummaryKey], 0] = SummaryKey;
        }
        cellValues[rowIndexes[SummaryKey], 1] = SelectSummaryLine(baseSeries.Code, AppConfig.IsLocked);
        ToolPanel.SetZoom(AppConfig.ZoomLevel);
        ApplyRowWrapping();
        // The form is enabled again only after every display update above, matching the disable in
        // ShowOptionsForm.
        this.Enabled = true;
        KeyPreview = true;
        resultsGrid.Refresh();
    }
    /// <summary>
    /// Set wrapping of the summary row
    /// </summary>
    private void ApplyRowWrapping()
    {
        string SummaryKey = ResourceStrings.Get(-838988392);
        // When locked, the summary row is 200 pixels tall and wraps top-left. Otherwise it returns
        // to a single 19-pixel line with no wrapping.
        if (AppConfig.IsLocked)
        {
            resultsGrid.Rows[rowIndexes[SummaryKey]].Height = 200;
            resultsGrid.Rows[rowIndexes[SummaryKey]].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            resultsGrid.Rows[rowIndexes[SummaryKey]].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
        }
        else
        {
            resultsGrid.Rows[rowIndexes[SummaryKey]].Height = 19;
            resultsGrid.Rows[rowIndexes[SummaryKey]].DefaultCellStyle.WrapMode = DataGridViewTriState.False;
            resultsGrid.Rows[rowIndexes[SummaryKey]].DefaultCellStyle.Alignment = DataGridViewContentAlignment.NotSet;
        }
        cellValues[rowIndexes[SummaryKey], 1] = SelectSummaryLine(baseSeries.Code, AppConfig.IsLocked);
        // Summary cells follow the rank mapping: column 1 for the base series, column i + 2 for
        // series i.
        for (int i = 0; i < columnSpecs.Count; i++)
        {
            cellValues[rowIndexes[SummaryKey], i + 2] = SelectSummaryLine(columnSpecs[i].Code, AppConfig.IsLocked);
        }
    }
    /// <summary>
    /// Return focus to the main form once the timer fires
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void OnFocusTimerTick(object sender, EventArgs e)
    {
        // The timer runs once: it is stopped, unhooked and disposed before the stored form is
        // disposed and focus returns.
        progressTimer.Stop();
        progressTimer.Tick -= OnFocusTimerTick;
        progressTimer.Dispose();
        ownerForm.Dispose();
        this.Focus();
    }
    /// <summary>
    /// Start timer that disposes the given form and focuses the main form
    /// </summary>
    /// <param name="TargetForm">Form to dispose</param>
    private void StartFocusTimer(Form TargetForm)
    {
        // The form waits in ownerForm until the tick 200 ms later. Each call puts a new timer into
        // progressTimer.
        ownerForm = TargetForm;
        progressTimer = new Timer();
        progressTimer.Interval = 200;
        progressTimer.Tick += OnFocusTimerTick;
        progressTimer.Start();
    }
    /// <summary>
    /// Show options dialog or focus the open options window
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void ShowOptionsDialog(object sender, EventArgs e)
    {
        // Without the details panel, a ProcessDataDialog comes first. Cancel resumes refresh and
        // returns. Otherwise OptionsControl opens modeless and warnOfLowExposure is set; refresh
        // is not resumed on this path. When the panel is already shown, it only gets focus.
        if (!DetailsPanelShown)
        {
            SuspendRefresh();
            using (ProcessDataDialog Dialog = new ProcessDataDialog(this))
            {
                if (Dialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    ResumeRefresh();
                    return;
                }
                OptionsControl.Show(this);
                warnOfLowExposure = true;
            }
        }
        else
        {
            OptionsControl.Focus();
        }
    }
    #endregion

    #region Charts related
    /// <summary>
    /// Print spectrum
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void PrintChart(object sender, EventArgs e)
    {
        PrintDialog DialogBox = new PrintDialog();
        try
        {
            // Earlier settings are offered to the dialog, and any error from assigning them is
            // ignored.
            try
            {
                DialogBox.PrinterSettings = printerSettings;
            }
            catch
            {
                //Client printers are not ready
            }
            // Cancel returns before printing, and the finally block still disposes the dialog.
            // Accepted settings are kept for the next print.
            if (DialogBox.ShowDialog(this) == DialogResult.Cancel)
                return;
            else
                printerSettings = DialogBox.PrinterSettings;
        }
        finally
        {
            DialogBox.Dispose();
        }
        // The print file name is a resource prefix followed by AppConfig.UnitCode, and the
        // document prints with the stored settings.
        printerSettings.PrintFileName = ResourceStrings.Get(-838973807) + AppConfig.UnitCode;
        printDocument.PrinterSettings = printerSettings;
        printDocument.Print();
    }
    /// <summary>
    /// Log peak to peak distance between cursors
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void OnCursorDifferenceChanged(object sender, RangeChangedEventArgs e)
    {
        // Second cursor minus first, rounded to 3 decimals: 512.34567 and 500.1 give 12.246 nm.
        differenceLabel.Text = "P2P d: " + Math.Round(ToolPanel.GetSecondCursor() - ToolPanel.GetFirstCursor(), 3).ToString() + " nm";
    }
    /// <summary>
    /// Log width between range cursors
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void OnCursorRangeChanged(object sender, RangeChangedEventArgs e)
    {
        // The decimal count grows as the width shrinks: absolute value of the rounded log10 of the
        // width, plus 2. A width of 250 gives 2 + 2 = 4 decimals. 0.0004 gives 3 + 2 = 5, shown
        // with the default format. 0.000002 gives 6 + 2 = 8, which is above 5, so a fixed
        // ten-decimal format is used.
        int TmpRoundCounter = Convert.ToInt32(Math.Abs(Math.Log10(Math.Abs(ToolPanel.GetRightCursor() - ToolPanel.GetLeftCursor())))) + 2;
        double TempPeakToPeakDistance = Math.Round(ToolPanel.GetRightCursor() - ToolPanel.GetLeftCursor(), TmpRoundCounter);
        differenceLabel.Text = TmpRoundCounter <= 5 ? "FWHM d: " + TempPeakToPeakDistance.ToString() : "FWHM d: " + TempPeakToPeakDistance.ToString("0.0000000000");
    }
    /// <summary>
    /// Copy the client area to the clipboard and keep a faded copy as backdrop
    /// </summary>
    /// <param name="Target">Graphics</param>
    private void CopyWindowImage(Graphics Target)
    {
        // cachedBackdrop is replaced on every call, sized to the client area.
        cachedBackdrop = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
        Bitmap Snapshot = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
        Graphics SnapshotGraphics = Graphics.FromImage(Snapshot);
        // The border is half the width difference (816 outer, 800 client gives 8). The title
        // height is the client's screen top minus the window top. Together they locate the client
        // area on screen for CopyFromScreen.
        int BorderWidth = (this.Width - this.ClientRectangle.Width) / 2;
        int TitleHeight = this.RectangleToScreen(this.ClientRectangle).Top - this.Top;
        SnapshotGraphics.CopyFromScreen(new Point(Location.X + BorderWidth, Location.Y + TitleHeight), new Point(0, 0), new Size(this.ClientRectangle.Width, this.ClientRectangle.Height));
        SnapshotGraphics.Dispose();
        // The unaltered capture goes to the clipboard. A faded copy is drawn into the backdrop
        // next.
        Clipboard.SetImage(Snapshot);
        Graphics BackdropGraphics = Graphics.FromImage(cachedBackdrop);
        // Matrix33 scales alpha, so the backdrop is drawn at 15% opacity. A light gray frame is
        // then added, sized to overlayPanel.
        ColorMatrix Matrix = new ColorMatrix();
        Matrix.Matrix33 = 0.15f;
        ImageAttributes Attributes = new ImageAttributes();
        Attributes.SetColorMatrix(Matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        BackdropGraphics.DrawImage(Snapshot, new Rectangle(0, 0, Snapshot.Width, Snapshot.Height), 0, 0, cachedBackdrop.Width, cachedBackdrop.Height, GraphicsUnit.Pixel, Attributes);
        BackdropGraphics.DrawRectangle(new Pen(Color.LightGray), 0, 0, overlayPanel.Width - 1, overlayPanel.Height - 1);
        BackdropGraphics.Dispose();
        Snapshot.Dispose();
    }
    /// <summary>
    /// Use cursor
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void ToggleFwhm(object sender, EventArgs e)
    {
        // Active cursor modes are unchecked first, so FWHM does not run alongside cursor reading
        // or plain cursors.
        if (ToolPanel.IsCursorShown())
        {
            cursorReadingItem.Checked = false;
        }
        if (ToolPanel.IsCursorActive())
        {
            cursorsItem.Checked = false;
        }
        // The FWHM state is also stored in AppConfig.EnableShortcuts.
        ToolPanel.EnableFWHMAndPointerAxis(fwhmItem.Checked);
        AppConfig.EnableShortcuts = fwhmItem.Checked;
        if (cursorsItem.Checked)
        {
            differenceLabel.Text = "FWHM d: " + (ToolPanel.GetRightCursor() - ToolPanel.GetLeftCursor()).ToString();
        }
        // The difference label stays visible while any cursor, marker or cursor reading mode is
        // on.
        if (ToolPanel.IsCursorActive() || ToolPanel.IsMarkerActive() || ToolPanel.IsCursorShown())
        {
            differenceLabel.Visible = true;
        }
        else
        {
            differenceLabel.Visible = false;
        }
    }
    /// <summary>
    /// Open help link
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void OpenHelpLink(object sender, EventArgs e)
    {
        // A Win32Exception is shown only for that one error code; other Win32Exceptions are
        // swallowed. Any other exception is shown.
        try
        {
            Process.Start(ResourceStrings.Get(-838975138));
        }
        catch (Win32Exception Ex)
        {
            if (Ex.ErrorCode == -2147467259)
            {
                MessageBox.Show(this, Ex.Message, ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(this, Ex.Message, ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
    #endregion

    #region Speed controls
    /// <summary>
    /// Copy step value to track bar
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void SyncStepFromInput(object sender, EventArgs e)
    {
        // The track bar holds the step times 10: a step of 1.5 gives 15. It is updated only while
        // stepInput has focus.
        if (stepInput.Focused)
        {
            stepTrackBar.Value = (int)(stepInput.Value * 10m);
        }
        // Setting the signal lets the next SendChangedSettings call get past its WaitOne.
        settingsChanged.Set();
    }
    /// <summary>
    /// Copy step value to track bar on scroll
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void SyncStepOnScroll(object sender, ScrollEventArgs e)
    {
        // Copies only while the value is within the input's range and the input has focus.
        if (stepInput.Value >= stepInput.Minimum && stepInput.Value <= stepInput.Maximum && stepInput.Focused)
        {
            stepTrackBar.Value = (int)(stepInput.Value * 10m);
        }
    }
    /// <summary>
    /// Copy step value to track bar on change
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void ApplyStepInput(object sender, EventArgs e)
    {
        // Same range check as on scroll, but without the focus condition.
        if (stepInput.Value >= stepInput.Minimum && stepInput.Value <= stepInput.Maximum)
        {
            stepTrackBar.Value = (int)(stepInput.Value * 10m);
        }
    }
    #endregion

    #region Device communication
    /// <summary>
    /// Read pending device response and start run when the end marker arrives
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void OnResponseReceived(object sender, EventArgs e)
    {
        string Received = string.Empty;
        // pollTimer is off while the read runs and is switched back on at the end.
        pollTimer.Enabled = false;
        Received = AppConfig.Preferences.ReadAvailable();
        if (Received.Length > 0)
        {
            // Received text is echoed to a visible side panel, marshalled through Invoke when
            // called off its thread.
            if (SidePanel.Visible)
            {
                if (SidePanel.InvokeRequired)
                    SidePanel.Invoke(new Action(() => SidePanel.AppendOutput(Received, true)));
                else
                    SidePanel.AppendOutput(Received, true);
            }
            // Text builds up across calls, so a marker split over two reads is still found.
            // LastIndexOf finds the latest marker.
            receivedText += Received;
            int MarkerIndex = receivedText.LastIndexOf(ResourceStrings.Get(-838975174));
            if (MarkerIndex != -1)
            {
                // The idle timer stops, the buffer keeps only text from 15 characters past the
                // marker start, and triggeredReply is set before the run starts.
                idleTimer.Stop();
                receivedText = receivedText.Substring(MarkerIndex + 15);
                triggeredReply = true;
                // The run starts on the UI thread, either by invoking OnRunClicked or by clicking
                // runButton directly.
                if (runButton.InvokeRequired)
                {
                    EventCallback Callback = new EventCallback(OnRunClicked);
                    this.Invoke(Callback, new object[] { sender, new EventArgs() });
                }
                else
                {
                    runButton.PerformClick();
                }
            }
        }
        pollTimer.Enabled = true;
    }
    /// <summary>
    /// Send changed connection settings to the device
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void SendChangedSettings(object sender, EventArgs e)
    {
        // Reception state is captured first so it can be put back exactly at the end.
        bool WasReceiving = AppConfig.IsWindows ? AppConfig.Preferences.IsDataReceivedEnabled() : pollTimer.Enabled;
        // Returns early when manual exposure was not sent last time and fixed integration time is
        // still off.
        if (!sentManualExposure && sentManualExposure == AppConfig.FixedIntegrationTime)
            return;
        // Continues only if settingsChanged is signalled within 1 ms. The Reset at the end clears
        // it, so each Set allows one pass.
        if (!settingsChanged.WaitOne(1))
            return;
        autoTimer.Enabled = false;
        // This block runs when integration time or the fixed flag differs from the values last
        // sent. The form is disabled only for senders whose type name contains the resource
        // string.
        if (sentSpeed != AppConfig.IntegrationTime || sentManualExposure != AppConfig.FixedIntegrationTime)
        {
            if (sender.GetType().ToString().Contains(ResourceStrings.Get(-838975188)))
            {
                this.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                KeyPreview = false;
            }
            KeyPreview = false;
            if (AppConfig.IsWindows)
                AppConfig.Preferences.SetDataReceivedEnabled(false);
            else
                pollTimer.Enabled = false;
            // Sent values are recorded before the command goes out.
            sentSpeed = AppConfig.IntegrationTime;
            sentManualExposure = AppConfig.FixedIntegrationTime;
            if (AppConfig.FixedIntegrationTime)
            {
                // With fixed integration time, the command carries the speed value. Models
                // matching the resource string get the value times 1000 (0.25 becomes 250); others
                // get it as is, each with its own format. Without fixed time, a different command
                // with no value is sent.
                if (AppConfig.DeviceModel.Contains(ResourceStrings.Get(-838984495)))
                    AppConfig.Preferences.SendCommand(ResourceStrings.Get(-838975208) + (SpeedInput.Value * 1000m).ToString(ResourceStrings.Get(-838984497)));
                else
                    AppConfig.Preferences.SendCommand(ResourceStrings.Get(-838975208) + SpeedInput.Value.ToString(ResourceStrings.Get(-838984519)));
            }
            else
            {
                AppConfig.Preferences.SendCommand(ResourceStrings.Get(-838975229));
            }
            // Waits up to 500 ms for the reply. An Elapsed of 500 or more counts as no answer. A
            // failure is reported and the restore at the end still runs.
            PortConnection.ReadResult Result = AppConfig.Preferences.ReadResponse(500, 0, ResourceStrings.Get(-838979039), false);
            if (Result.ElapsedMs >= 500)
            {
                MessageBox.Show(this, ResourceStrings.Get(-838968020) + Environment.NewLine + ResourceStrings.Get(-838974999), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                KeyPreview = true;
            }
            else if (Result.LinkLost || Result.Text.Length == 0)
            {
                MessageBox.Show(this, ResourceStrings.Get(-838975042) + Environment.NewLine + ResourceStrings.Get(-838974999), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                KeyPreview = true;
            }
        }
        // The averaging count is sent only when it differs from AppConfig.RetryCount, with a 1200
        // ms wait. RetryCount is updated only on success, so a failed send is tried again on a
        // later pass.
        if (AppConfig.RetryCount != (int)averagesInput.Value)
        {
            string Response = string.Empty;
            if (sender.GetType().ToString().Contains(ResourceStrings.Get(-838975188)))
            {
                this.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                KeyPreview = false;
            }
            if (AppConfig.IsWindows)
                AppConfig.Preferences.SetDataReceivedEnabled(false);
            else
                pollTimer.Enabled = false;
            if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.Get(-838966607) + averagesInput.Value.ToString(ResourceStrings.Get(-838979244)), ref Response, 1200))
                MessageBox.Show(this, ResourceStrings.Get(-838966624), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                AppConfig.RetryCount = (int)averagesInput.Value;
        }
        // The form is re-enabled only if a block above disabled it.
        if (!this.Enabled)
        {
            this.Enabled = true;
            this.Cursor = Cursors.Default;
            KeyPreview = true;
        }
        // Reception goes back to its state at entry rather than simply on. autoTimer restarts and
        // the signal is cleared.
        if (AppConfig.IsWindows)
            AppConfig.Preferences.SetDataReceivedEnabled(WasReceiving);
        else
            pollTimer.Enabled = WasReceiving;
        autoTimer.Enabled = true;
        settingsChanged.Reset();
    }
    /// <summary>
    /// Read data from serial port or FTDI device and start run when the end marker arrives
    /// </summary>
    /// <param name="sender">SerialPort or FTDI device</param>
    /// <param name="e">Event args</param>
    private void OnSerialDataReceived(object sender, SerialDataReceivedEventArgs e)
    {
        string Received = string.Empty;
        // A SerialPort sender is read with ReadExisting. Any other sender is handled as an FTDI
        // device: the available byte count is queried and that many bytes are read. Either path
        // returns early when nothing arrived.
        if (sender is SerialPort)
        {
            SerialPort Port = (SerialPort)sender;
            if (Port.BytesToRead == 0)
                return;
            Received = Port.ReadExisting();
        }
        else
        {
            FTDI Device = (FTDI)sender;
            uint Available = 0u;
            Device.GetRxBytesAvailable(ref Available);
            if (Available == 0u)
                return;
            uint BytesRead = 0u;
            Device.Read(out Received, Available, ref BytesRead);
            if (BytesRead == 0u)
                return;
        }
        if (Received.Length == 0)
            return;
        if (SidePanel.Visible)
        {
            if (SidePanel.InvokeRequired)
                SidePanel.Invoke(new Action(() => SidePanel.AppendOutput(Received, true)));
            else
                SidePanel.AppendOutput(Received, true);
        }
        // Same buffering and marker search as OnResponseReceived.
        receivedText += Received;
        int MarkerIndex = receivedText.LastIndexOf(ResourceStrings.Get(-838975174));
        if (MarkerIndex != -1)
        {
            if (this.InvokeRequired)
                this.Invoke(new Action(StartupRoutine));
            else
                StopPolling();
            // After the marker, the idle timer stops, the buffer is trimmed from 15 characters
            // past the marker start, and triggeredReply is set.
            idleTimer.Stop();
            receivedText = receivedText.Substring(MarkerIndex + 15);
            triggeredReply = true;
            // From a non-UI thread the run handler is invoked and the method returns; otherwise
            // runButton is clicked directly.
            if (runButton.InvokeRequired)
            {
                EventCallback Callback = new EventCallback(OnRunClicked);
                this.Invoke(Callback, new object[] { sender, new EventArgs() });
                return;
            }
            runButton.PerformClick();
        }
    }
    /// <summary>
    /// Restart acquisition when auto start mode changes
    /// </summary>
    /// <param name="sender">Object</param>
    /// <param name="e">Event args</param>
    private void OnAutoStartChanged(object sender, EventArgs e)
    {
        // Nothing happens when the checkbox already matches PendingAutoStart.
        if (AutoStartCheckBox.Checked == PendingAutoStart)
            return;
        // Input is blocked and the wait cursor shown while StartAcquisition runs, then both are
        // restored.
        this.Enabled = false;
        this.Cursor = Cursors.WaitCursor;
        KeyPreview = false;
        StartAcquisition();
        this.Enabled = true;
        this.Cursor = Cursors.Default;
        KeyPreview = true;
    }
    #endregion
}
