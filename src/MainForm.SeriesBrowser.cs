/*
 * Combines, shows, plays back and adds the scans held by the main form. MergeScans adds or
 * subtracts two curves chosen in a dialog, and ComputeDeviationScan builds a per-sample standard
 * deviation over pendingColumns; both pass their result to AddMeasurement. DisplayScan draws one
 * scan in ToolPanel, ViewPanel and TerminalPanel and writes its fields into cellValues at the rows
 * found through rowIndexes. SelectScanIndex calls it when indexBar moves. PlaySequence runs a loop
 * that pumps messages and waits on frameTick, which SignalTick sets on each timer tick;
 * RequestStop ends the loop by setting isPaused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

public sealed partial class MainForm : Form
{
    /// <summary>
    /// Adds or subtracts two curves picked in SpectrumArithmeticDialog and adds the outcome through
    /// AddMeasurement. The pair must match on IsVisible, Minimum, Maximum and Average, or a message
    /// is shown and nothing is added. A Name mismatch only asks for confirmation.
    /// </summary>
    private void MergeScans(object sender, EventArgs e)
    {
        DataSeries first, second;
        int[] choice;
        int sample;
        DataSeries result;
        List<string> titles = new List<string>();
        // baseShown decides whether the base curve is the first entry in titles, and so how dialog
        // indexes map back to columnSpecs below.
        bool baseShown = ToolPanel.IsSeriesVisible(0);
        if (baseShown)
            titles.Add(ResourceStrings.bpn(-838963059));
        int index;
        if (columnSpecs.Count > 0)
        {
            for (index = 0; index < columnSpecs.Count; index = checked(index + 1))
            {
                titles.Add(columnSpecs[index].Title);
            }
        }
        // The dialog needs at least two curves to choose from. A hidden base curve with one column
        // gives one title, and this message is shown.
        if (titles.Count < 2)
        {
            MessageBox.Show(this, ResourceStrings.bpn(-838974655), ResourceStrings.bpn(-838974681), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }
        SpectrumArithmeticDialog dialog = new SpectrumArithmeticDialog(titles);
        // The dialog is disposed in finally on every exit, including the early return on Cancel,
        // and choice is read before that.
        try
        {
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            choice = dialog.Result;
        }
        finally
        {
            if (dialog != null)
            {
                ((IDisposable)dialog).Dispose();
            }
        }
        // In choice[0] and choice[2], while the base curve is shown, 0 selects baseSeries and n
        // selects columnSpecs[n − 1]; while it is hidden, n selects columnSpecs[n]. In choice[1],
        // 0 adds and any other value subtracts.
        if (baseShown && choice[0] == 0)
        {
            first = baseSeries;
        }
        else
        {
            first = columnSpecs[checked(choice[0] - (baseShown ? 1 : 0))];
        }
        if (baseShown && choice[2] == 0)
        {
            second = baseSeries;
        }
        else
        {
            second = columnSpecs[checked(choice[2] - (baseShown ? 1 : 0))];
        }
        // Each check returns before result is touched, so a rejected pair leaves nothing added.
        if (first.IsVisible != second.IsVisible)
        {
            MessageBox.Show(this, ResourceStrings.bpn(-838974712), ResourceStrings.bpn(-838974531), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }
        if (first.Minimum != second.Minimum)
        {
            MessageBox.Show(this, ResourceStrings.bpn(-838974559), ResourceStrings.bpn(-838974885), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }
        if (first.Maximum != second.Maximum || first.Average != second.Average)
        {
            MessageBox.Show(this, ResourceStrings.bpn(-838974911), ResourceStrings.bpn(-838974976), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }
        // The && short-circuits, so the Yes/No box appears only when the names differ. Answering
        // No abandons the merge.
        if (first.Name != second.Name && MessageBox.Show(this, ResourceStrings.bpn(-838974752) + Environment.NewLine + ResourceStrings.bpn(-838974831), ResourceStrings.bpn(-838943384), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
        {
            return;
        }
        // result starts as a copy of first's fields, so fields not reassigned below, such as
        // Minimum, Maximum, Average, IsVisible and Name, keep first's values.
        result = first;
        // The four range bounds are combined pairwise and rounded to four decimals. With MinX of
        // 1.5 and 0.25, adding gives 1.75 and subtracting gives 1.25.
        result.MinX = (float)Math.Round(choice[1] == 0 ? first.MinX + second.MinX : first.MinX - second.MinX, 4);
        result.MaxX = (float)Math.Round(choice[1] == 0 ? first.MaxX + second.MaxX : first.MaxX - second.MaxX, 4);
        result.MinY = (float)Math.Round(choice[1] == 0 ? first.MinY + second.MinY : first.MinY - second.MinY, 4);
        result.MaxY = (float)Math.Round(choice[1] == 0 ? first.MaxY + second.MaxY : first.MaxY - second.MaxY, 4);
        result.Author = ResourceStrings.bpn(-838977382);
        result.Notes = ResourceStrings.bpn(-838977382);
        result.Code = ResourceStrings.bpn(-838977382);
        result.LineColor = Color.Black;
        // These text fields are parsed to numbers, combined in the same way and rounded to two
        // decimals before being stored back as text. Parsed values 3.456 and 1.2 subtract to
        // 2.256, which is stored as 2.26.
        double value = Math.Round(choice[1] == 0 ? AppConfig.ParseSuffixedValue(first.Version) + AppConfig.ParseSuffixedValue(second.Version) : AppConfig.ParseSuffixedValue(first.Version) - AppConfig.ParseSuffixedValue(second.Version), 2);
        result.Version = value.ToString();
        value = Math.Round(choice[1] == 0 ? AppConfig.ParseSuffixedValue(first.TargetName) + AppConfig.ParseSuffixedValue(second.TargetName) : AppConfig.ParseSuffixedValue(first.TargetName) - AppConfig.ParseSuffixedValue(second.TargetName), 2);
        result.TargetName = value.ToString();
        value = Math.Round(choice[1] == 0 ? AppConfig.ParseSuffixedValue(first.SourceName) + AppConfig.ParseSuffixedValue(second.SourceName) : AppConfig.ParseSuffixedValue(first.SourceName) - AppConfig.ParseSuffixedValue(second.SourceName), 2);
        result.SourceName = value.ToString();
        value = Math.Round(choice[1] == 0 ? AppConfig.ParseSuffixedValue(first.IntegrationTime) + AppConfig.ParseSuffixedValue(second.IntegrationTime) : AppConfig.ParseSuffixedValue(first.IntegrationTime) - AppConfig.ParseSuffixedValue(second.IntegrationTime), 2);
        result.IntegrationTime = value.ToString();
        value = Math.Round(choice[1] == 0 ? AppConfig.ParseSuffixedValue(first.Comment) + AppConfig.ParseSuffixedValue(second.Comment) : AppConfig.ParseSuffixedValue(first.Comment) - AppConfig.ParseSuffixedValue(second.Comment), 2);
        result.Comment = value.ToString();
        // A fresh array sized from first.SampleCount receives the combined samples.
        result.Samples = new double[first.SampleCount];
        // Total begins far below any real sample, so the first sample always replaces it and the
        // loop leaves Total equal to the largest combined value.
        result.Total = -9.9E+100;
        result.IsActive = true;
        for (sample = 0; sample < result.SampleCount; sample = checked(sample + 1))
        {
            // Each combined sample is made non-negative. Subtracting 7 from 5 gives 2, not −2.
            result.Samples[sample] = Math.Abs(choice[1] == 0 ? first.Samples[sample] + second.Samples[sample] : first.Samples[sample] - second.Samples[sample]);
            if (result.Samples[sample] > result.Total)
            {
                result.Total = result.Samples[sample];
            }
        }
        // Rank is set two past the current column count.
        result.Rank = checked(columnSpecs.Count + 2);
        result.Title = ResourceStrings.bpn(-838961329);
        AddMeasurement(result, true, string.Empty);
        // A merged curve now exists among the measurements, so the two menu items that act on them
        // are switched on.
        collapseItem.Enabled = true;
        addMenuItem.Enabled = true;
    }
    /// <summary>
    /// Returns the whole text when fullText is true. Otherwise it returns the 15th non-empty line,
    /// or the last one when there are fewer; three lines give the third. Null or empty text, and
    /// text of line breaks alone, give an empty string.
    /// </summary>
    private string SelectSummaryLine(string text, bool fullText)
    {
        if (text == null) return string.Empty;
        if (text.Length == 0) return string.Empty;
        if (fullText) return text;
        char[] separators = new char[2] { '\r', '\n' };
        string[] lines = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        if (lines.Length >= 15) return lines[14];
        if (lines.Length == 0) return string.Empty;
        return lines[checked(lines.Length - 1)];
    }
    /// <summary>
    /// Marks any key combination that includes Ctrl as handled, so the grid does not act on it.
    /// Other keys pass through unchanged.
    /// </summary>
    private void IgnoreCtrlKeyOnGrid(object sender, KeyEventArgs e)
    {
        if (e.Control)
        {
            e.Handled = true;
            return;
        }
    }
    /// <summary>
    /// Same as IgnoreCtrlKeyOnGrid, wired to the list.
    /// </summary>
    private void IgnoreCtrlKeyOnList(object sender, KeyEventArgs e)
    {
        if (e.Control)
        {
            e.Handled = true;
            return;
        }
    }
    /// <summary>
    /// Same as IgnoreCtrlKeyOnGrid, wired to the panel.
    /// </summary>
    private void IgnoreCtrlKeyOnPanel(object sender, KeyEventArgs e)
    {
        if (e.Control)
        {
            e.Handled = true;
            return;
        }
    }
    /// <summary>
    /// Same as IgnoreCtrlKeyOnGrid, wired to the chart.
    /// </summary>
    private void IgnoreCtrlKeyOnChart(object sender, KeyEventArgs e)
    {
        if (e.Control)
        {
            e.Handled = true;
            return;
        }
    }
    /// <summary>
    /// The drop-down takes the image of the chosen menu item, and its Tag stores the chosen mode
    /// for code that reads it later.
    /// </summary>
    private void SelectCodeMode(object sender, EventArgs e)
    {
        ModeDropDown.Image = BootMenuItem.Image;
        ModeDropDown.Tag = ResourceStrings.bpn(-838965906);
    }
    private void SelectPortMode(object sender, EventArgs e)
    {
        ModeDropDown.Image = UpdateMenuItem.Image;
        ModeDropDown.Tag = ResourceStrings.bpn(-838943406);
    }
    /// <summary>
    /// Timer handler that shows the time left until SeriesEndTicks and fills countdownBar in
    /// thousandths of the span from SeriesStartTicks. With a ten-minute span and 2.5 minutes left,
    /// the bar reads 1000 / total × 7.5 minutes of ticks = 750.
    /// </summary>
    private void UpdateCountdown(object sender, EventArgs e)
    {
        DateTime now = DateTime.Now;
        // Once the current time passes SeriesEndTicks, the timer stops and the label and bar keep
        // their last values.
        if (now.Ticks > AppConfig.SeriesEndTicks)
        {
            countdownTimer.Stop();
            return;
        }
        TimeSpan remaining = new DateTime(AppConfig.SeriesEndTicks) - now;
        // Only the Hours, Minutes and Seconds parts of the TimeSpan are printed, each with the
        // same format string.
        countdownLabel.Text = ResourceStrings.bpn(-838943416) + remaining.Hours.ToString(ResourceStrings.bpn(-838979244)) + ResourceStrings.bpn(-838971011) + remaining.Minutes.ToString(ResourceStrings.bpn(-838979244)) + ResourceStrings.bpn(-838971011) + remaining.Seconds.ToString(ResourceStrings.bpn(-838979244));
        // The span is converted to float before dividing, so the scale factor 1000 / total is
        // fractional rather than an integer quotient.
        float total = System.Convert.ToSingle(checked(AppConfig.SeriesEndTicks - AppConfig.SeriesStartTicks));
        countdownBar.Value = System.Convert.ToInt32(1000f / total * System.Convert.ToSingle(total - remaining.Ticks));
    }
    private void HideSeriesBrowser(object sender, EventArgs e)
    {
        advancedGroup.Visible = false;
    }
    /// <summary>
    /// Shows one scan everywhere it appears on the form. It draws the curve in ToolPanel as series
    /// 0, sets the first point of ViewPanel and TerminalPanel from the X and Y ranges, writes each
    /// field into its row of cellValues, and then repaints resultsGrid.
    /// </summary>
    private void DisplayScan(DataSeries scan)
    {
        double[] values;
        int i, j;
        string summary;
        // With AutoConnect the real samples are drawn, in a form that depends on AbsoluteDisplay.
        // Without it, a zero curve of the same length is drawn.
        if (AppConfig.AutoConnect)
        {
            ToolPanel.Threshold = 20d;
            values = new double[scan.SampleCount];
            // Equal AbsoluteDisplay and IsVisible draw the raw samples, and AbsoluteDisplay with a hidden scan
            // draws zeros. Otherwise the samples are divided by Total, so 2 with a Total of 4
            // becomes 0.5, and a Total of 0 leaves the array at zeros.
            if (AppConfig.AbsoluteDisplay == scan.IsVisible)
            {
                Array.Copy(scan.Samples, values, scan.SampleCount);
            }
            else if (AppConfig.AbsoluteDisplay && !scan.IsVisible)
            {
                values = Enumerable.ToArray(Enumerable.Repeat(0d, scan.SampleCount));
            }
            else if (!AppConfig.AbsoluteDisplay && scan.IsVisible)
            {
                if (scan.Total != 0)
                {
                    for (i = 0; i < scan.SampleCount; i = checked(i + 1))
                    {
                        values[i] = scan.Samples[i] / scan.Total;
                    }
                }
            }
            // Series 0 is created on the first call and updated in place afterwards, so repeated
            // calls never add more series.
            if (ToolPanel.GetSeriesCount() > 0)
            {
                ToolPanel.UpdateSeries(values, scan.SampleCount, scan.Maximum, scan.Average, 0);
            }
            else
            {
                ToolPanel.AddSeries(values, scan.SampleCount, scan.Maximum, scan.Average, true, Color.Red, ResourceStrings.bpn(-838963059));
            }
            if (!ToolPanel.IsSeriesVisible(0))
            {
                ToolPanel.ShowSeries(0);
            }
            // In AbsoluteDisplay mode with no columns, this runs addButton's click handler.
            if (AppConfig.AbsoluteDisplay && columnSpecs.Count == 0)
            {
                addButton.PerformClick();
            }
        }
        else
        {
            // A new double array already holds zeros, and the loop sets each element to 0 as well.
            double[] zeros = new double[scan.SampleCount];
            for (j = 0; j < scan.SampleCount; j = checked(j + 1))
            {
                zeros[j] = 0;
            }
            if (ToolPanel.GetSeriesCount() > 0)
            {
                ToolPanel.UpdateSeries(zeros, scan.SampleCount, scan.Maximum, scan.Average, 0);
                if (!ToolPanel.IsSeriesVisible(0))
                {
                    ToolPanel.ShowSeries(0);
                }
            }
            else
            {
                ToolPanel.AddSeries(zeros, scan.SampleCount, scan.Maximum, scan.Average, true, Color.Red, ResourceStrings.bpn(-838963059));
            }
        }
        // In Absolute view the range row shows MinY to MaxY; in any other view it shows MinX to
        // MaxX, both with the same number format.
        if (AppConfig.CurrentView == AppConfig.ViewMode.Absolute)
        {
            cellValues[rowIndexes[ResourceStrings.bpn(-838963151)], 0] = ResourceStrings.bpn(-838968358);
            cellValues[rowIndexes[ResourceStrings.bpn(-838963151)], 1] = scan.MinY.ToString(ResourceStrings.bpn(-838976070)) + ResourceStrings.bpn(-838968361) + scan.MaxY.ToString(ResourceStrings.bpn(-838976070));
        }
        else
        {
            cellValues[rowIndexes[ResourceStrings.bpn(-838963151)], 0] = ResourceStrings.bpn(-838968370);
            cellValues[rowIndexes[ResourceStrings.bpn(-838963151)], 1] = scan.MinX.ToString(ResourceStrings.bpn(-838976070)) + ResourceStrings.bpn(-838968361) + scan.MaxX.ToString(ResourceStrings.bpn(-838976070));
        }
        // Point 0 of each side panel is added once and then updated on every later call, in the
        // same way as series 0.
        if (ViewPanel.GetPointCount() == 0)
        {
            ViewPanel.AddPoint(scan.MinX, scan.MaxX, ResourceStrings.bpn(-838963059), true, scan.LineColor);
        }
        else
        {
            ViewPanel.UpdatePoint(0, scan.MinX, scan.MaxX, ResourceStrings.bpn(-838963059), true);
        }
        if (TerminalPanel.GetPointCount() == 0)
        {
            TerminalPanel.AddPoint(scan.MinY, scan.MaxY, ResourceStrings.bpn(-838963059), true, scan.LineColor);
        }
        else
        {
            TerminalPanel.UpdatePoint(0, scan.MinY, scan.MaxY, ResourceStrings.bpn(-838963059), true);
        }
        cellValues[rowIndexes[ResourceStrings.bpn(-838963952)], 0] = ResourceStrings.bpn(-838963952);
        cellValues[rowIndexes[ResourceStrings.bpn(-838963952)], 1] = scan.OffsetX.ToString(ResourceStrings.bpn(-838943439)) + ResourceStrings.bpn(-838968361) + scan.OffsetY.ToString(ResourceStrings.bpn(-838943439)) + ResourceStrings.bpn(-838968361) + scan.Scale.ToString(ResourceStrings.bpn(-838943439));
        // When IsLocked is set, the summary row grows to 200 pixels with wrapping and top-left
        // alignment. This matches the whole text that SelectSummaryLine returns in that case,
        // rather than one line.
        if (AppConfig.IsLocked)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.bpn(-838988392)]].Height = 200;
            resultsGrid.Rows[rowIndexes[ResourceStrings.bpn(-838988392)]].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            resultsGrid.Rows[rowIndexes[ResourceStrings.bpn(-838988392)]].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
        }
        else
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.bpn(-838988392)]].Height = 19;
            resultsGrid.Rows[rowIndexes[ResourceStrings.bpn(-838988392)]].DefaultCellStyle.WrapMode = DataGridViewTriState.False;
            resultsGrid.Rows[rowIndexes[ResourceStrings.bpn(-838988392)]].DefaultCellStyle.Alignment = DataGridViewContentAlignment.NotSet;
        }
        cellValues[rowIndexes[ResourceStrings.bpn(-838988392)], 0] = ResourceStrings.bpn(-838988392);
        cellValues[rowIndexes[ResourceStrings.bpn(-838988392)], 1] = SelectSummaryLine(scan.Code, AppConfig.IsLocked);
        // The open notes and details forms are refreshed with this scan only while addedCount is
        // 0.
        if (IsFormOpen(ResourceStrings.bpn(-838966309)))
        {
            if (addedCount == 0)
            {
                notes.LoadValues(scan.Code, ResourceStrings.bpn(-838963059));
            }
        }
        // The caption cells for these two rows come from GetFieldCaption for the current
        // HardwareType, so the labels follow the connected hardware.
        cellValues[rowIndexes[ResourceStrings.bpn(-838983124)], 0] = AppConfig.GetFieldCaption(ResourceStrings.bpn(-838983124), AppConfig.HardwareType);
        cellValues[rowIndexes[ResourceStrings.bpn(-838983124)], 1] = scan.IntegrationTime;
        cellValues[rowIndexes[ResourceStrings.bpn(-838963162)], 0] = AppConfig.GetFieldCaption(ResourceStrings.bpn(-838963162), AppConfig.HardwareType);
        cellValues[rowIndexes[ResourceStrings.bpn(-838963162)], 1] = scan.Version;
        cellValues[rowIndexes[ResourceStrings.bpn(-838988303)], 0] = ResourceStrings.bpn(-838988303);
        cellValues[rowIndexes[ResourceStrings.bpn(-838988303)], 1] = scan.Author;
        cellValues[rowIndexes[ResourceStrings.bpn(-838963178)], 0] = ResourceStrings.bpn(-838970016);
        cellValues[rowIndexes[ResourceStrings.bpn(-838963178)], 1] = scan.Notes;
        if (IsFormOpen(ResourceStrings.bpn(-838988538)))
        {
            if (addedCount == 0)
            {
                // Author is parsed as an integer here and passed to the details form.
                detailsForm.SetTitleAndPage(AppConfig.ParseInt(scan.Author), ResourceStrings.bpn(-838963059));
            }
        }
        cellValues[rowIndexes[ResourceStrings.bpn(-838963199)], 0] = ResourceStrings.bpn(-838969888);
        cellValues[rowIndexes[ResourceStrings.bpn(-838963199)], 1] = scan.SourceName;
        cellValues[rowIndexes[ResourceStrings.bpn(-838962968)], 0] = ResourceStrings.bpn(-838970241);
        cellValues[rowIndexes[ResourceStrings.bpn(-838962968)], 1] = scan.TargetName;
        cellValues[rowIndexes[ResourceStrings.bpn(-838962989)], 0] = ResourceStrings.bpn(-838970349);
        cellValues[rowIndexes[ResourceStrings.bpn(-838962989)], 1] = scan.Comment;
        cellValues[rowIndexes[ResourceStrings.bpn(-838963954)], 0] = ResourceStrings.bpn(-838970222);
        cellValues[rowIndexes[ResourceStrings.bpn(-838963954)], 1] = scan.Tag;
        // The summary row is filled only while referenceButton is checked. An empty summary is
        // replaced with fixed text.
        if (referenceButton.Checked)
        {
            summary = string.Empty;
            if (AppConfig.CurrentView == AppConfig.ViewMode.Absolute)
            {
                // The panel searched matches the range row above: TerminalPanel with the Y range
                // in Absolute view, ViewPanel with the X range otherwise.
                summary = TerminalPanel.FindSeriesNameAt(scan.MinY, scan.MaxY);
            }
            else
            {
                summary = ViewPanel.FindSeriesNameAt(scan.MinX, scan.MaxX);
            }
            if (summary.Length > 0)
            {
                cellValues[rowIndexes[ResourceStrings.bpn(-838963740)], 1] = summary;
            }
            else
            {
                cellValues[rowIndexes[ResourceStrings.bpn(-838963740)], 1] = ResourceStrings.bpn(-838969657);
            }
        }
        else
        {
            cellValues[rowIndexes[ResourceStrings.bpn(-838963740)], 1] = ResourceStrings.bpn(-838977382);
        }
        // The new values were written only into cellValues, so the grid is invalidated to repaint
        // with them.
        resultsGrid.Invalidate();
    }
    /// <summary>
    /// Moving indexBar shows the scan at that position in pendingColumns.
    /// </summary>
    private void OnTrackScroll(object sender, EventArgs e)
    {
        SelectScanIndex(indexBar.Value);
    }
    /// <summary>
    /// index must be a valid position in pendingColumns, and pendingColumns[0] must exist, because
    /// it is the reference for the elapsed time. The label shows the 1-based scan number and
    /// creation time, with the elapsed time since the first scan on a second line.
    /// </summary>
    private void SelectScanIndex(int index)
    {
        string elapsed = AppConfig.FormatElapsed(pendingColumns[0].Created, pendingColumns[index].Created);
        infoLabel.Text = ResourceStrings.bpn(-838943454) + checked(index + 1).ToString() + ResourceStrings.bpn(-838970565) + pendingColumns[index].Created.ToString(ResourceStrings.bpn(-838970384)) + Environment.NewLine + ResourceStrings.bpn(-838943477) + elapsed;
        DisplayScan(pendingColumns[index]);
    }
    /// <summary>
    /// Replays pendingColumns in time order, scaled by speed from scaleUpDown. The curve is blended
    /// linearly between neighbouring scans according to their Created times. pendingColumns[1] is
    /// read on entry, so at least two scans are needed. Controls are disabled for the run, and
    /// okButton is shown and focused.
    /// </summary>
    private void PlaySequence(object sender, EventArgs e) // play frames
    {
        int frame, i;
        double[] interpolated;
        Timer tickTimer;
        int j;
        double[] last;
        int k, m;
        double peak;
        DateTime start = DateTime.Now;
        // frame names the upper scan of the pair being blended. It starts at 1, so the first pair
        // is scans 0 and 1.
        frame = 1;
        tickTimer = new Timer();
        double speed = System.Convert.ToDouble(scaleUpDown.Value);
        isPaused = false;
        toolStrip.Enabled = false;
        runButton.Enabled = false;
        resultsGrid.Enabled = false;
        scaleUpDown.Enabled = false;
        moveButton.Enabled = false;
        indexBar.Enabled = false;
        cancelButton2.Enabled = false;
        progressPanel.Visible = true;
        exportProgressBar.Visible = true;
        progressBar.Visible = false;
        progressLabel.Visible = true;
        statusLabel.Visible = false;
        Cursor = Cursors.WaitCursor;
        okButton.Visible = true;
        okButton.Focus();
        // The bar steps once each time frame advances, so its Maximum is the scan count.
        exportProgressBar.Maximum = pendingColumns.Count();
        exportProgressBar.Value = 0;
        exportProgressBar.Step = 1;
        progressLabel.Text = ResourceStrings.bpn(-838943237);
        // 1000 / 20 gives a 50 ms interval, so frameTick is set at most about twenty times a
        // second.
        tickTimer.Interval = System.Convert.ToInt32(1000d / System.Convert.ToDouble(20));
        tickTimer.Tick += new EventHandler(SignalTick);
        tickTimer.Start();
        frameTick.Reset();
        // A Windows Forms timer raises Tick only through the message loop, so the
        // Application.DoEvents call in the else branch is what lets SignalTick run and set
        // frameTick. The same call lets click handlers such as RequestStop run, and their
        // isPaused flag is checked at the end of each pass.
        do
        {
            TimeSpan frameOffset = pendingColumns[frame].Created - pendingColumns[0].Created;
            double fraction;
            TimeSpan elapsed = DateTime.Now - start;
            // A 5 ms wait that finds frameTick set draws one frame. A timeout pumps messages
            // instead.
            if (frameTick.WaitOne(5))
            {
                frameTick.Reset();
                // Once scaled elapsed time reaches the current frame's offset, frame moves on by
                // one. The loop ends when it passes the last scan.
                if (elapsed.TotalMilliseconds * speed >= frameOffset.TotalMilliseconds)
                {
                    frame = checked(frame + 1);
                    if (frame >= pendingColumns.Count)
                    {
                        break;
                    }
                    frameOffset = pendingColumns[frame].Created - pendingColumns[0].Created;
                    exportProgressBar.PerformStep();
                }
                TimeSpan previousOffset = pendingColumns[checked(frame - 1)].Created - pendingColumns[0].Created;
                TimeSpan frameSpan = pendingColumns[frame].Created - pendingColumns[checked(frame - 1)].Created;
                // fraction is the position between the two scans in scaled time. With speed 2 and
                // 3 s elapsed, scan time is 6 s; a previous offset of 5 s and a frame span of 2 s
                // give (6 − 5) / 2 = 0.5, so each value lies halfway between the two scans.
                fraction = (elapsed.TotalSeconds * speed - previousOffset.TotalSeconds) / frameSpan.TotalSeconds;
                interpolated = new double[pendingColumns[frame].SampleCount];
                // peak starts just below zero, so any positive interpolated value replaces it.
                peak = -9.9E-98;
                for (i = 0; i < pendingColumns[frame].SampleCount; i = checked(i + 1))
                {
                    interpolated[i] = checked(pendingColumns[frame - 1].Samples[i] + (pendingColumns[frame].Samples[i] - pendingColumns[frame - 1].Samples[i]) * fraction);
                    if (interpolated[i] > peak)
                    {
                        peak = interpolated[i];
                    }
                }
                // When not AbsoluteDisplay, the curve is scaled by its own peak so that its largest value
                // becomes 1. For example, with a peak of 8, a value of 2 becomes 0.25.
                if (!AppConfig.AbsoluteDisplay)
                {
                    for (j = 0; j < pendingColumns[frame].SampleCount; j = checked(j + 1))
                    {
                        interpolated[j] = interpolated[j] / peak;
                    }
                }
                // Series 0 is only updated here, so DisplayScan must have created it before
                // playback.
                ToolPanel.UpdateSeries(interpolated, interpolated.Length, pendingColumns[frame].Maximum, pendingColumns[frame].Average, 0);
                if (!ToolPanel.IsSeriesVisible(0))
                {
                    ToolPanel.ShowSeries(0);
                }
                progressLabel.Text = ResourceStrings.bpn(-838970551) + frame.ToString() + ResourceStrings.bpn(-838976075) + AppConfig.FormatElapsed(start, DateTime.Now);
            }
            else
            {
                Application.DoEvents();
                // When no tick arrives and real elapsed time exceeds twice the current frame's
                // offset, the loop ends.
                if (elapsed.TotalMilliseconds > frameOffset.TotalMilliseconds * 2)
                {
                    break;
                }
            }
        }
        while (!isPaused);
        // After the last frame, the final scan is drawn exactly rather than interpolated. When not
        // AbsoluteDisplay it is divided by its Total, as DisplayScan does, and Total = 0 leaves it
        // unscaled.
        if (frame >= pendingColumns.Count)
        {
            // frame is pulled back to the last valid index before the final scan is read.
            frame = checked(pendingColumns.Count - 1);
            last = new double[pendingColumns[frame].SampleCount];
            for (k = 0; k < pendingColumns[frame].SampleCount; k = checked(k + 1))
            {
                last[k] = pendingColumns[frame].Samples[k];
            }
            if (!AppConfig.AbsoluteDisplay && pendingColumns[frame].Total != 0)
            {
                for (m = 0; m < pendingColumns[frame].SampleCount; m = checked(m + 1))
                {
                    last[m] = last[m] / pendingColumns[frame].Total;
                }
            }
            ToolPanel.UpdateSeries(last, last.Length, pendingColumns[frame].Maximum, pendingColumns[frame].Average, 0);
            if (!ToolPanel.IsSeriesVisible(0))
            {
                ToolPanel.ShowSeries(0);
            }
            ToolPanel.Invalidate();
        }
        // The handler is detached and the timer disposed so that no further ticks set
        // frameTick. Controls are then restored, and the bar's Maximum returns to 100.
        tickTimer.Stop();
        tickTimer.Tick -= new EventHandler(SignalTick);
        tickTimer.Dispose();
        frameTick.Reset();
        toolStrip.Enabled = true;
        runButton.Enabled = true;
        resultsGrid.Enabled = true;
        scaleUpDown.Enabled = true;
        moveButton.Enabled = true;
        indexBar.Enabled = true;
        cancelButton2.Enabled = true;
        progressPanel.Visible = false;
        exportProgressBar.Visible = false;
        progressBar.Visible = false;
        exportProgressBar.Maximum = 100;
        progressLabel.Visible = false;
        progressLabel.Text = ResourceStrings.bpn(-838966383);
        Cursor = Cursors.Default;
        // The whole form is enabled and the cursor reset, so the form is usable again however the
        // loop ended.
        Enabled = true;
        okButton.Visible = false;
    }
    /// <summary>
    /// Timer handler; setting frameTick lets the next WaitOne in PlaySequence draw a frame.
    /// </summary>
    private void SignalTick(object sender, EventArgs e) // frame timer tick
    {
        frameTick.Set();
    }
    /// <summary>
    /// Sets the flag that ends PlaySequence's loop after its current pass.
    /// </summary>
    private void RequestStop(object sender, EventArgs e) // break
    {
        isPaused = true;
    }
    private void ShowMenuAtButton(object sender, EventArgs e)
    {
        // The button's location is relative to advancedGroup, so it is converted through that
        // control to screen coordinates. Its height is then added, so the menu opens just below
        // the button.
        Point location = advancedGroup.PointToScreen(cancelButton2.Location);
        location.Y = checked(location.Y + cancelButton2.Height);
        contextMenu.Show(location);
    }
    /// <summary>
    /// Adds the scan that indexBar currently points to.
    /// </summary>
    private void AddShownScan(object sender, EventArgs e)
    {
        AddMeasurement(pendingColumns[indexBar.Value], true, string.Empty);
    }
    /// <summary>
    /// Adds scans from pendingColumns, at most 30 of them. Thirty or fewer are all added without a
    /// prompt. Above 30, Yes adds the first 30, No adds evenly spaced scans, and Cancel adds
    /// nothing.
    /// </summary>
    private void AddAllScans(object sender, EventArgs e)
    {
        int i, j;
        DialogResult answer = DialogResult.Yes;
        if (pendingColumns.Count > 30)
        {
            answer = MessageBox.Show(this, ResourceStrings.bpn(-838943249) + 30.ToString() + ResourceStrings.bpn(-838943276) + Environment.NewLine + ResourceStrings.bpn(-838943305) + Environment.NewLine + ResourceStrings.bpn(-838943347) + Environment.NewLine + ResourceStrings.bpn(-838943662), ResourceStrings.bpn(-838943744), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
        }
        int step;
        if (answer == DialogResult.Yes)
        {
            i = 0;
            while (i < pendingColumns.Count)
            {
                // The while loop stops by returning once 30 scans have been added.
                if (i < 30)
                {
                    AddMeasurement(pendingColumns[i], true, string.Empty);
                    i = checked(i + 1);
                    continue;
                }
                return;
            }
        }
        else if (answer == DialogResult.No)
        {
            // step is the integer quotient of the count by 30. The loop stops at index 30, not
            // after 30 scans. With 90 scans, step is 3, and indexes 0, 3, … 27 add ten scans.
            step = checked(pendingColumns.Count / 30);
            j = 0;
            while (j < pendingColumns.Count && j < 30)
            {
                AddMeasurement(pendingColumns[j], true, string.Empty);
                j = checked(j + step);
            }
        }
    }
    /// <summary>
    /// Builds a per-sample standard deviation across all pendingColumns and
    /// adds it as a new measurement. pendingColumns must hold at least one scan, and no scan may
    /// have more samples than pendingColumns[0], which sizes the mean and result arrays.
    /// </summary>
    private void ComputeDeviationScan(object sender, EventArgs e)
    {
        int i, j;
        DataSeries result;
        result = default(DataSeries);
        result.SampleCount = pendingColumns[0].SampleCount;
        result.Samples = new double[result.SampleCount];
        double sourceMean;
        int k;
        // mean collects, for each sample index, the sum over all scans and then the average.
        double[] mean = new double[pendingColumns[0].SampleCount];
        result.IsVisible = true;
        float minXMean, maxXMean, minYMean, maxYMean;
        double integrationTimeMean, versionMean, authorMean, notesMean, targetMean, sourceVar;
        int n;
        for (n = 0; n < result.SampleCount; n = checked(n + 1))
        {
            result.Samples[n] = 0;
            mean[n] = 0;
        }
        // These chained assignments leave every range accumulator and every range field of result
        // at 0 before summing.
        float zeroX = maxXMean = 0f;
        result.MaxX = zeroX;
        result.MinX = minXMean = zeroX;
        float zeroY = maxYMean = 0f;
        minYMean = zeroY;
        result.MaxY = zeroX = zeroY;
        result.MinY = zeroY = zeroX;
        result.Title = ResourceStrings.bpn(-838943512);
        int s, t, u;
        double integrationTimeVar, versionVar, authorVar, notesVar, targetVar;
        integrationTimeVar = integrationTimeMean = 0;
        versionVar = versionMean = 0;
        result.Author = string.Empty;
        authorVar = authorMean = 0;
        result.Notes = string.Empty;
        notesVar = notesMean = 0;
        result.Width = System.Convert.ToInt32(averagesInput.Value);
        result.SourceName = string.Empty;
        sourceVar = sourceMean = 0;
        result.Description = AppConfig.ApplicationVersion;
        result.Name = AppConfig.HardwareType;
        result.Category = AppConfig.HardwareVersion;
        // Height comes from SpeedTrackBar only while manualExposureCheckBox is checked, and is 0 otherwise.
        result.Height = manualExposureCheckBox.Checked ? SpeedTrackBar.Value : 0;
        result.TargetName = string.Empty;
        targetVar = targetMean = 0;
        result.SourceName = string.Empty;
        sourceVar = sourceMean = 0;
        // Minimum, Maximum and Average come from baseSeries rather than from the scans.
        result.Minimum = baseSeries.Minimum;
        result.Maximum = baseSeries.Maximum;
        result.Average = baseSeries.Average;
        // First pass: sums each sample index and each numeric field over all scans, so they can be
        // divided into means below.
        for (i = 0; i < pendingColumns.Count; i = checked(i + 1))
        {
            for (s = 0; s < pendingColumns[i].SampleCount; s = checked(s + 1))
            {
                mean[s] += pendingColumns[i].Samples[s];
            }
            minXMean += pendingColumns[i].MinX;
            maxXMean += pendingColumns[i].MaxX;
            minYMean += pendingColumns[i].MinY;
            maxYMean += pendingColumns[i].MaxY;
            integrationTimeMean += AppConfig.ParseSuffixedValue(pendingColumns[i].IntegrationTime);
            versionMean += AppConfig.ParseSuffixedValue(pendingColumns[i].Version);
            authorMean += AppConfig.ParseSuffixedValue(pendingColumns[i].Author);
            notesMean += AppConfig.ParseSuffixedValue(pendingColumns[i].Notes);
            targetMean += AppConfig.ParseSuffixedValue(pendingColumns[i].TargetName);
            sourceMean += AppConfig.ParseSuffixedValue(pendingColumns[i].SourceName);
        }
        for (t = 0; t < result.SampleCount; t = checked(t + 1))
        {
            mean[t] = mean[t] / System.Convert.ToDouble(pendingColumns.Count);
        }
        minXMean /= System.Convert.ToSingle(pendingColumns.Count);
        maxXMean /= System.Convert.ToSingle(pendingColumns.Count);
        minYMean /= System.Convert.ToSingle(pendingColumns.Count);
        maxYMean /= System.Convert.ToSingle(pendingColumns.Count);
        integrationTimeMean /= System.Convert.ToSingle(pendingColumns.Count);
        versionMean /= System.Convert.ToSingle(pendingColumns.Count);
        authorMean /= System.Convert.ToSingle(pendingColumns.Count);
        notesMean /= System.Convert.ToSingle(pendingColumns.Count);
        targetMean /= System.Convert.ToSingle(pendingColumns.Count);
        sourceMean /= System.Convert.ToSingle(pendingColumns.Count);
        // Second pass: adds x² − mean² for each scan. Divided by the count, this equals the mean
        // of the squares minus the square of the mean, the population variance. Samples 2 and 4
        // give mean 3, then (4 − 9) + (16 − 9) = 2, 2 / 2 = 1 and √1 = 1.
        for (j = 0; j < pendingColumns.Count; j = checked(j + 1))
        {
            for (k = 0; k < pendingColumns[j].SampleCount; k = checked(k + 1))
            {
                result.Samples[k] += System.Math.Pow(pendingColumns[j].Samples[k], 2d) - System.Math.Pow(mean[k], 2d);
            }
            result.MinX += System.Convert.ToSingle(System.Math.Pow(pendingColumns[j].MinX, 2d) - System.Math.Pow(minXMean, 2d));
            result.MaxX += System.Convert.ToSingle(System.Math.Pow(pendingColumns[j].MaxX, 2d) - System.Math.Pow(maxXMean, 2d));
            result.MinY += System.Convert.ToSingle(System.Math.Pow(pendingColumns[j].MinY, 2d) - System.Math.Pow(minYMean, 2d));
            result.MaxY += System.Convert.ToSingle(System.Math.Pow(pendingColumns[j].MaxY, 2d) - System.Math.Pow(maxYMean, 2d));
            integrationTimeVar += System.Convert.ToSingle(System.Math.Pow(AppConfig.ParseSuffixedValue(pendingColumns[j].IntegrationTime), 2d) - System.Math.Pow(integrationTimeMean, 2d));
            versionVar += System.Convert.ToSingle(System.Math.Pow(AppConfig.ParseSuffixedValue(pendingColumns[j].Version), 2d) - System.Math.Pow(versionMean, 2d));
            authorVar += System.Convert.ToSingle(System.Math.Pow(AppConfig.ParseSuffixedValue(pendingColumns[j].Author), 2d) - System.Math.Pow(authorMean, 2d));
            notesVar += System.Convert.ToSingle(System.Math.Pow(AppConfig.ParseSuffixedValue(pendingColumns[j].Notes), 2d) - System.Math.Pow(notesMean, 2d));
            targetVar += System.Convert.ToSingle(System.Math.Pow(AppConfig.ParseSuffixedValue(pendingColumns[j].TargetName), 2d) - System.Math.Pow(targetMean, 2d));
            sourceVar += System.Convert.ToSingle(System.Math.Pow(AppConfig.ParseSuffixedValue(pendingColumns[j].SourceName), 2d) - System.Math.Pow(sourceMean, 2d));
        }
        for (u = 0; u < result.SampleCount; u = checked(u + 1))
        {
            // Dividing by the scan count rather than the count minus one gives the population
            // form.
            result.Samples[u] = System.Math.Sqrt(result.Samples[u] / System.Convert.ToDouble(pendingColumns.Count));
        }
        // Total is the largest deviation, as in MergeScans.
        result.Total = result.Samples.Max();
        result.MinX = System.Convert.ToSingle(System.Math.Sqrt(result.MinX / System.Convert.ToSingle(pendingColumns.Count)));
        result.MaxX = System.Convert.ToSingle(System.Math.Sqrt(result.MaxX / System.Convert.ToSingle(pendingColumns.Count)));
        result.MinY = System.Convert.ToSingle(System.Math.Sqrt(result.MinY / System.Convert.ToSingle(pendingColumns.Count)));
        result.MaxY = System.Convert.ToSingle(System.Math.Sqrt(result.MaxY / System.Convert.ToSingle(pendingColumns.Count)));
        integrationTimeVar = System.Convert.ToSingle(System.Math.Sqrt(integrationTimeVar / System.Convert.ToSingle(pendingColumns.Count)));
        // Each deviation is formatted and followed by a suffix; for the first two the unit comes
        // from GetFieldUnit for the current HardwareType.
        result.IntegrationTime = integrationTimeVar.ToString(ResourceStrings.bpn(-838943532)) + AppConfig.GetFieldUnit(ResourceStrings.bpn(-838983124), AppConfig.HardwareType);
        versionVar = System.Convert.ToSingle(System.Math.Sqrt(versionVar / System.Convert.ToSingle(pendingColumns.Count)));
        result.Version = versionVar.ToString(ResourceStrings.bpn(-838943532)) + AppConfig.GetFieldUnit(ResourceStrings.bpn(-838963162), AppConfig.HardwareType);
        authorVar = System.Convert.ToSingle(System.Math.Sqrt(authorVar / System.Convert.ToSingle(pendingColumns.Count)));
        result.Author = authorVar.ToString(ResourceStrings.bpn(-838943558)) + ResourceStrings.bpn(-838976196);
        notesVar = System.Convert.ToSingle(System.Math.Sqrt(notesVar / System.Convert.ToSingle(pendingColumns.Count)));
        result.Notes = notesVar.ToString(ResourceStrings.bpn(-838943561));
        targetVar = System.Convert.ToSingle(System.Math.Sqrt(targetVar / System.Convert.ToSingle(pendingColumns.Count)));
        result.TargetName = targetVar.ToString(ResourceStrings.bpn(-838976070)) + ResourceStrings.bpn(-838969878);
        sourceVar = System.Convert.ToSingle(System.Math.Sqrt(sourceVar / System.Convert.ToSingle(pendingColumns.Count)));
        result.SourceName = sourceVar.ToString(ResourceStrings.bpn(-838976070)) + ResourceStrings.bpn(-838969878);
        // Code, Comment, Tag and Status all receive the same resource string.
        result.Code = result.Comment = result.Tag = result.Status = ResourceStrings.bpn(-838977382);
        result.IsActive = true;
        AddMeasurement(result, true, string.Empty);
    }
}
