/*
 * Handles events for a results grid and two charts on the main form. It merges the active series
 * into one new series of per-sample deviations. It shows or hides grid rows from check items,
 * saving each choice in AppConfig.Flags, and copies or exports the visible grid values. It also
 * fits chart bounds to the data, sets the speed control's range by device model and mode, and
 * fills a report of differences from a second column. baseSeries and the columnSpecs list are the
 * data source for the statistics and the bounds. rowIndexes maps resource keys to grid row
 * numbers, and the filter, export and menu-state handlers all rely on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;

using FTD2XX_NET;



    public sealed partial class MainForm
    {
        /// <summary>
        /// Combines baseSeries with every active entry of columnSpecs into one new DataSeries. The
        /// result holds, per sample, the population standard deviation across those series, and it
        /// is passed to AddMeasurement.
        /// </summary>
        private void CalculateAverageAndDeviation(object sender, EventArgs e)
        {
            // An empty columnSpecs returns with no message. A non-empty list with too few active
            // series is caught later and shows a warning instead.
            if (columnSpecs.Count() == 0)
            {

                return;

            }


            #region Усреднение и расчет СКО векторов



            DataSeries TargetCura = new DataSeries();
            TargetCura.Title = ResourceStrings.Get(-838944512);
            TargetCura.LineColor = Color.Black;
            // Name, Category, Description and Maximum, Average and Minimum are copied from
            // baseSeries even when baseSeries is inactive. Only Samples, Total and the MinX to
            // MaxY fields are computed below.
            TargetCura.Name = baseSeries.Name;
            TargetCura.Category = baseSeries.Category;
            TargetCura.Description = baseSeries.Description;
            TargetCura.Width = 0;
            TargetCura.Created = DateTime.Now;
            // The length comes from baseSeries, so each active column must hold at least this many
            // samples, or the loops below throw IndexOutOfRangeException.
            TargetCura.Samples = new double[baseSeries.Samples.Length];
            TargetCura.SampleCount = baseSeries.Samples.Length;
            TargetCura.IsVisible = true;
            TargetCura.Status = ResourceStrings.Get(-838977382);
            TargetCura.Author = string.Empty;
            TargetCura.Code = ResourceStrings.Get(-838977382);
            TargetCura.Notes = ResourceStrings.Get(-838977382);
            TargetCura.SourceName = ResourceStrings.Get(-838977382);
            TargetCura.Height = 0;
            TargetCura.Tag = ResourceStrings.Get(-838977382);
            TargetCura.Version = ResourceStrings.Get(-838977382);
            TargetCura.TargetName = ResourceStrings.Get(-838977382);
            TargetCura.IntegrationTime = ResourceStrings.Get(-838977382);
            TargetCura.Comment = ResourceStrings.Get(-838977382);
            TargetCura.Maximum = baseSeries.Maximum;
            TargetCura.Average = baseSeries.Average;
            TargetCura.Minimum = baseSeries.Minimum;

            // index becomes the number of contributing series and is the divisor in every mean and
            // deviation below. For example, an active baseSeries plus two active columns gives 3.
            int index = 0;

            if (baseSeries.IsActive) index += 1;

            int target;

            for (int i = 0; i < columnSpecs.Count(); i += 1)
                if (columnSpecs[i].IsActive) index += 1;

            // Fewer than two active series would give a deviation over a single value, so the
            // method warns and returns without adding anything.
            if (index < 2)
            {
                MessageBox.Show(this, ResourceStrings.Get(-838943033), ResourceStrings.Get(-838944412), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }



            // The very low seed lets the first sample replace it, so Total ends as the largest
            // value computed in the loop.
            TargetCura.Total = -9.9e+100;

            // Each Samples[i] here is the plain mean of sample i across the active series.
            for (int i = 0; i < TargetCura.SampleCount; i++)
            {
                double sum = 0;

                if (baseSeries.IsActive) sum += baseSeries.Samples[i];

                for (int j = 0; j < columnSpecs.Count(); j++)
                    if (columnSpecs[j].IsActive) sum += columnSpecs[j].Samples[i];

                TargetCura.Samples[i] = sum / Convert.ToDouble(index);

                if (TargetCura.Samples[i] > TargetCura.Total) TargetCura.Total = TargetCura.Samples[i];
            }



            // Total is seeded again, so after the next loop it holds the largest deviation.
            TargetCura.Total = -9.9e+100;

            for (int i = 0; i < TargetCura.SampleCount; i += 1)
            {
                double sum = 0;

                if (baseSeries.IsActive)
                {
                    sum += baseSeries.Samples[i];
                }
                for (int j = 0; j < columnSpecs.Count(); j += 1)
                {
                    if (columnSpecs[j].IsActive)
                    {
                        sum += columnSpecs[j].Samples[i];
                    }
                }

                // The per-sample mean is computed again here because the deviation loop needs it
                // as its centre.
                sum /= Convert.ToDouble(index);


                double sumOfSquare = 0;

                if (baseSeries.IsActive)
                {
                    sumOfSquare += Math.Pow(baseSeries.Samples[i] - sum, 2);
                }
                for (int j = 0; j < columnSpecs.Count(); j += 1)
                {
                    if (columnSpecs[j].IsActive)
                    {
                        sumOfSquare += Math.Pow(columnSpecs[j].Samples[i] - sum, 2);
                    }
                }

                // This is the population form, dividing by index and not index - 1. For example,
                // samples 2 and 4 give a mean of 3, squared offsets 1 + 1 = 2, 2 / 2 = 1, and sqrt
                // 1 = 1.
                TargetCura.Samples[i] = Math.Sqrt(sumOfSquare / index);
                if (TargetCura.Samples[i] > TargetCura.Total) TargetCura.Total = TargetCura.Samples[i];
            }

            // The four range fields are averaged across the same active series, then their spread
            // is computed the same way as for the samples.
            double averageMinX = 0, averageMaxX = 0, averageMinY = 0, averageMaxY = 0;

            if (baseSeries.IsActive)
            {
                averageMinX += baseSeries.MinX;
                averageMaxX += baseSeries.MaxX;
                averageMinY += baseSeries.MinY;
                averageMaxY += baseSeries.MaxY;
            }
            for (int j = 0; j < columnSpecs.Count(); j += 1)
            {
                if (columnSpecs[j].IsActive)
                {
                    averageMinX += columnSpecs[j].MinX;
                    averageMaxX += columnSpecs[j].MaxX;
                    averageMinY += columnSpecs[j].MinY;
                    averageMaxY += columnSpecs[j].MaxY;
                }
            }

            averageMinX /= Convert.ToSingle(index);
            averageMaxX /= Convert.ToSingle(index);
            averageMinY /= Convert.ToSingle(index);
            averageMaxY /= Convert.ToSingle(index);

            // The fields are zeroed because they act as accumulators of squared offsets before the
            // square root below.
            TargetCura.MinX = 0;
            TargetCura.MaxX = 0;
            TargetCura.MinY = 0;
            TargetCura.MaxY = 0;

            if (baseSeries.IsActive)
            {
                TargetCura.MinX += Convert.ToSingle(Math.Pow(baseSeries.MinX - averageMinX, 2));
                TargetCura.MaxX += Convert.ToSingle(Math.Pow(baseSeries.MaxX - averageMaxX, 2));
                TargetCura.MinY += Convert.ToSingle(Math.Pow(baseSeries.MinY - averageMinY, 2));
                TargetCura.MaxY += Convert.ToSingle(Math.Pow(baseSeries.MaxY - averageMaxY, 2));
            }
            for (target = 0; target < columnSpecs.Count(); target += 1)
            {
                if (columnSpecs[target].IsActive)
                {
                    TargetCura.MinX += Convert.ToSingle(Math.Pow(columnSpecs[target].MinX - averageMinX, 2));
                    TargetCura.MaxX += Convert.ToSingle(Math.Pow(columnSpecs[target].MaxX - averageMaxX, 2));
                    TargetCura.MinY += Convert.ToSingle(Math.Pow(columnSpecs[target].MinY - averageMinY, 2));
                    TargetCura.MaxY += Convert.ToSingle(Math.Pow(columnSpecs[target].MaxY - averageMaxY, 2));
                }
            }

            // For example, MinX values 0.30 and 0.34 have a mean of 0.32 and squared offsets of
            // 0.0004 each. Their sum of 0.0008, divided by 2, is 0.0004, and its root gives 0.02.
            TargetCura.MinX = Convert.ToSingle(Math.Sqrt(TargetCura.MinX / index));
            TargetCura.MaxX = Convert.ToSingle(Math.Sqrt(TargetCura.MaxX / index));
            TargetCura.MinY = Convert.ToSingle(Math.Sqrt(TargetCura.MinY / index));
            TargetCura.MaxY = Convert.ToSingle(Math.Sqrt(TargetCura.MaxY / index));
            TargetCura.IsActive = true;



            AddMeasurement(TargetCura, true, string.Empty);



            #endregion
        }

        /// <summary>
        /// Runs the start-up steps. Focus moves to the tool strip and the open button, and then a
        /// modal tips dialog opens when AppConfig.UseDarkTheme is set.
        /// </summary>
        private void ShowStartTips(object sender, EventArgs e)
        {
            toolStrip.Focus();
            openButton.Select();

            if (AppConfig.UseDarkTheme)
            {
                // ShowDialog blocks, so backdropPending and FindHelpFile run only after the dialog
                // closes. The using block disposes the dialog.
                using (TipsDialog MyForm = new TipsDialog())
                {
                    MyForm.ShowDialog(this);
                }
            }

            backdropPending = true;
            FindHelpFile();
        }

        /// <summary>
        /// Runs before the grid menu opens and makes each item's enabled, checked and text state
        /// match the selection and the stored flags.
        /// </summary>
        private void UpdateGridMenuState(object sender, CancelEventArgs e)
        {
            bool remove = false, add = false, mark = false;

            if (resultsGrid.SelectedCells.Count > 0)
            {
                // Removal is offered only when the first selected cell is outside column 0. The
                // copy handlers treat column 0 as the label column.
                if (resultsGrid.SelectedCells[0].ColumnIndex > 0)
                {
                    remove = true;
                }

                add = true;
                mark = true;
            }

            themeNoneItem.Enabled = remove;
            themeCustomItem.Enabled = add;
            themeDefaultItem.Enabled = mark;

            fontLargeItem.Checked = AppConfig.IsLocked;
            // This item is usable only while the flag under this key is set. That same key drives
            // themeGrayItem and its grid row.
            fontLargeItem.Enabled = AppConfig.Flags[ResourceStrings.Get(-838988392)];

            // The same item has a different caption in the chart view than in the other views.
            if (AppConfig.CurrentView == AppConfig.ViewMode.Chart)
            {
                themeRedItem.Text = ResourceStrings.Get(-838944285);
            }
            else
            {
                themeRedItem.Text = ResourceStrings.Get(-838944304);
            }

            // These two captions come from GetFieldCaption and depend on AppConfig.HardwareType.
            themeSepiaItem.Text = AppConfig.GetFieldCaption(ResourceStrings.Get(-838983124), AppConfig.HardwareType);
            themeContrastItem.Text = AppConfig.GetFieldCaption(ResourceStrings.Get(-838963162), AppConfig.HardwareType);
            // Each check mark mirrors a flag that the matching filter handler below writes, so the
            // menu reopens in the state last chosen.
            themeRedItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838963151)];
            sideShowItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838963952)];
            themeGrayItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838988392)];
            themeSepiaItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838983124)];
            themeContrastItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838963162)];
            themeWarmItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838988303)];
            fontSmallItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838963178)];
            themeDarkItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838963199)];
            themeBlueItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838962968)];
            themeCoolItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838962989)];
            themeGreenItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838963954)];
            themeLightItem.Checked = AppConfig.Flags[ResourceStrings.Get(-838963001)];
        }

        private void OnFirstFilterChanged(object sender, EventArgs e)
        {
            // rowIndexes must hold this key, or the lookup throws KeyNotFoundException. Row
            // visibility and the stored flag change together, so UpdateGridMenuState shows the same
            // state next time. The other filter handlers follow the same pattern.
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963151)]].Visible = themeRedItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838963151)] = themeRedItem.Checked;
        }

        private void OnSecondFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963952)]].Visible = sideShowItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838963952)] = sideShowItem.Checked;
        }

        private void OnThirdFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838988392)]].Visible = themeGrayItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838988392)] = themeGrayItem.Checked;

            // Hiding this row also closes notes, but only when a form under the given name is open
            // and addedCount is zero.
            if (!themeGrayItem.Checked && IsFormOpen(ResourceStrings.Get(-838966309)) && addedCount == 0)
            {
                notes.Close();
            }
        }

        private void OnFourthFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838983124)]].Visible = themeSepiaItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838983124)] = themeSepiaItem.Checked;
        }

        private void OnFifthFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963162)]].Visible = themeContrastItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838963162)] = themeContrastItem.Checked;
        }

        private void OnSixthFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838988303)]].Visible = themeWarmItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838988303)] = themeWarmItem.Checked;
        }

        private void OnSeventhFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963178)]].Visible = fontSmallItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838963178)] = fontSmallItem.Checked;
        }

        private void OnEighthFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963199)]].Visible = themeDarkItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838963199)] = themeDarkItem.Checked;
        }

        private void OnNinthFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838962968)]].Visible = themeBlueItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838962968)] = themeBlueItem.Checked;
        }

        private void OnTenthFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838962989)]].Visible = themeCoolItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838962989)] = themeCoolItem.Checked;
        }

        private void OnEleventhFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963954)]].Visible = themeGreenItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838963954)] = themeGreenItem.Checked;
        }

        private void OnTwelfthFilterChanged(object sender, EventArgs e)
        {
            resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838963001)]].Visible = themeLightItem.Checked;
            AppConfig.Flags[ResourceStrings.Get(-838963001)] = themeLightItem.Checked;
        }

        // •••••••••••••••••••••••••••••••••••••••••••••••• Additional Purpose Copy Data ••••••••••••••••••••••••••••••••••••••••••••••••

        private void CopyConvertedCellValue(object sender, EventArgs e)
        {
            // With no selection nothing is copied, and the clipboard keeps its earlier content.
            if (resultsGrid.SelectedCells.Count == 0) return;

            // Only the first selected cell is used. It is parsed to a number and reformatted by
            // ToDecimalPoint, while CopyCellText copies the raw text.
            Clipboard.SetText(AppConfig.ToDecimalPoint(AppConfig.ParseSuffixedValue(resultsGrid.SelectedCells[0].Value.ToString()).ToString()));
        }

        /// <summary>
        /// Copies the first selected cell's text unchanged.
        /// </summary>
        private void CopyCellText(object sender, EventArgs e)
        {
            if (resultsGrid.SelectedCells.Count == 0) return;

            Clipboard.SetText(resultsGrid.SelectedCells[0].Value.ToString());
        }

        /// <summary>
        /// Copies every visible cell of the first selected cell's column, one value per line, with
        /// no newline after the last one.
        /// </summary>
        private void CopyVisibleColumnValues(object sender, EventArgs e)
        {
            if (resultsGrid.SelectedCells.Count == 0) return;

            var i = resultsGrid.SelectedCells[0].ColumnIndex;
            var list = string.Empty;

            for (var j = 0; j < resultsGrid.Rows.Count; j += 1)
            {
                if (resultsGrid.Rows[j].Visible)
                {
                    if (list.Length > 0) list += Environment.NewLine;

                    // Column 0 keeps its text as it is, while other columns go through
                    // ParseSuffixedValue and the number's default ToString. Unlike the file
                    // export, any decimal comma is left in place.
                    if (i == 0)
                        list += resultsGrid.Rows[j].Cells[i].Value.ToString();
                    else
                        list += AppConfig.ParseSuffixedValue(resultsGrid.Rows[j].Cells[i].Value.ToString()).ToString();
                }
            }

            Clipboard.SetText(list);
        }

        /// <summary>
        /// Writes every visible grid row to a chosen file, turning each cell into text or a number.
        /// Any failure during the build or the write shows a warning with the exception message.
        /// </summary>
        private void ExportTableToFile(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            dialog.Title = ResourceStrings.Get(-838944313);
            dialog.Filter = ResourceStrings.Get(-838944338);

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // BasePath is updated as soon as a file is chosen, before writing, so it changes
                // even if the export later fails.
                AppConfig.BasePath = Path.GetDirectoryName(dialog.FileName);

                try
                {
                    // The whole text is built first and written in one step, so an exception while
                    // reading cells leaves the target file untouched.
                    string text = string.Empty;

                    for (int row = 0; row < resultsGrid.RowCount; row += 1)
                    {
                        List<string> lines = new List<string>();

                        // Hidden rows are skipped, so the file matches what the grid shows.
                        if (!resultsGrid.Rows[row].Visible) continue;

                        for (int column = 0; column < resultsGrid.ColumnCount; column += 1)
                        {
                            // Rows under these two keys hold several ';'- or '/'-separated numbers in one
                            // cell. They are written as one line per number: two lines here and
                            // three under the next key. A cell with fewer parts throws
                            // IndexOutOfRangeException, which the catch reports as a warning.
                            if (row == rowIndexes[ResourceStrings.Get(-838963151)])
                            {
                                if (column == 0)
                                {
                                    // The two header lines for this row depend on whether the
                                    // chromaticity view is active.
                                    if (AppConfig.CurrentView == AppConfig.ViewMode.Chromaticity)
                                    {
                                        lines.Add(ResourceStrings.Get(-838944367));
                                        lines.Add(ResourceStrings.Get(-838944377));
                                    }
                                    else
                                    {
                                        lines.Add(ResourceStrings.Get(-838944651));
                                        lines.Add(ResourceStrings.Get(-838944678));
                                    }
                                }
                                else
                                {
                                    string[] parts = resultsGrid.Rows[row].Cells[column].Value.ToString().Split(new char[] { ';', '/' }, StringSplitOptions.RemoveEmptyEntries);

                                    // Each part is parsed, and ',' is replaced by '.', so a number
                                    // that formats as "1,5" is written as "1.5". Each part goes to
                                    // its own line, after the separator string.
                                    lines[0] = lines[0] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[0].Trim()).ToString().Replace(',', '.');
                                    lines[1] = lines[1] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[1].Trim()).ToString().Replace(',', '.');
                                }
                            }
                            else if (row == rowIndexes[ResourceStrings.Get(-838963952)])
                            {
                                if (column == 0)
                                {
                                    lines.Add(ResourceStrings.Get(-838944689));
                                    lines.Add(ResourceStrings.Get(-838944707));
                                    lines.Add(ResourceStrings.Get(-838944733));
                                }
                                else
                                {
                                    string[] parts = resultsGrid.Rows[row].Cells[column].Value.ToString().Split(new char[] { ';', '/' }, StringSplitOptions.RemoveEmptyEntries);

                                    lines[0] = lines[0] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[0].Trim()).ToString().Replace(',', '.');
                                    lines[1] = lines[1] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[1].Trim()).ToString().Replace(',', '.');
                                    lines[2] = lines[2] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[2].Trim()).ToString().Replace(',', '.');
                                }
                            }
                            else if (row == rowIndexes[ResourceStrings.Get(-838963728)])
                            {
                                if (column == 0)
                                    lines.Add(ResourceStrings.Get(-838979564) + resultsGrid.Rows[row].Cells[column].Value.ToString() + ResourceStrings.Get(-838979564));
                                else
                                    lines[0] = lines[0] + ResourceStrings.Get(-838970689) + resultsGrid.Rows[row].Cells[column].Value.ToString() + ResourceStrings.Get(-838979564);
                            }
                            else if (column == 0)
                            {
                                lines.Add(ResourceStrings.Get(-838979564) + resultsGrid.Rows[row].Cells[column].Value.ToString() + ResourceStrings.Get(-838979564));
                            }
                            else
                            {
                                lines[0] = lines[0] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(resultsGrid.Rows[row].Cells[column].Value.ToString()).ToString().Replace(',', '.');
                            }
                        }

                        foreach (string line in lines)
                            text = text + line + Environment.NewLine;
                    }

                    // StreamWriter on a path replaces any existing file and writes UTF-8 text.
                    using (StreamWriter writer = new StreamWriter(dialog.FileName))
                    {
                        writer.Write(text);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ResourceStrings.Get(-838944751) + ex.Message, ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // The dialog is disposed here and not in a using block, so this line runs only if
            // nothing above threw outside the try.
            dialog.Dispose();
        }

        /// <summary>
        /// Stores the option in AppConfig.IsLocked, which UpdateGridMenuState reads back as the
        /// check state, and then calls ApplyRowWrapping.
        /// </summary>
        private void ToggleRowWrapping(object sender, EventArgs e)
        {
            AppConfig.IsLocked = fontLargeItem.Checked;
            ApplyRowWrapping();
        }

        /// <summary>
        /// Sets the visible bounds of the active chart so they cover the plotted points and the
        /// column ranges, with padding. The chromaticity view uses ViewPanel and the X fields,
        /// while other views use TerminalPanel and the Y fields.
        /// </summary>
        private void FitViewToData(object sender, EventArgs e)
        {
            int count = 0;

            if (baseSeries.IsActive) count += 1;

            for (int i = 0; i < columnSpecs.Count; i += 1)
                if (columnSpecs[i].IsActive) count += 1;

            if (AppConfig.CurrentView == AppConfig.ViewMode.Chromaticity)
            {
                // Nothing changes when there is no active series and the panel has no series of
                // its own.
                if (count == 0 && ViewPanel.SeriesCount() == 0) return;

                float left, top, right, bottom;

                // An active baseSeries seeds the box as a single point, with MinX on the
                // horizontal axis and MaxX on the vertical.
                if (baseSeries.IsActive)
                {
                    left = right = baseSeries.MinX;
                    top = bottom = baseSeries.MaxX;
                }
                else
                {
                    // The seeds are passed by the first point or column, whatever its sign.
                    left = top = float.MaxValue;
                    right = bottom = float.MinValue;
                }

                for (int i = 0; i < ViewPanel.SeriesCount(); i += 1)
                {
                    CieChartControl.ChromaPoint[] points = ViewPanel.GetSeriesPoints(i);

                    for (int j = 0; j < points.Length; j += 1)
                    {
                        if (points[j].X < left) left = points[j].X;
                        if (points[j].X > right) right = points[j].X;
                        if (points[j].Y < top) top = points[j].Y;
                        if (points[j].Y > bottom) bottom = points[j].Y;
                    }
                }

                // Every entry of columnSpecs widens the box, whatever its IsActive value, using
                // MinX horizontally and MaxX vertically.
                for (int i = 0; i < columnSpecs.Count; i += 1)
                {
                    if (columnSpecs[i].MinX < left) left = columnSpecs[i].MinX;
                    if (columnSpecs[i].MinX > right) right = columnSpecs[i].MinX;
                    if (columnSpecs[i].MaxX < top) top = columnSpecs[i].MaxX;
                    if (columnSpecs[i].MaxX > bottom) bottom = columnSpecs[i].MaxX;
                }

                // The padding is 15% of each span on every side. For example, a range of 0.30 to
                // 0.50 becomes 0.27 to 0.53.
                float marginX = (right - left) * 0.15f;
                float marginY = (bottom - top) * 0.15f;

                left -= marginX;
                right += marginX;
                top -= marginY;
                bottom += marginY;

                // A single series can collapse to one point with zero span, so a fixed 0.023 is
                // added on each side. A lone point at 0.33 then spans 0.307 to 0.353.
                if (count == 1)
                {
                    left -= 0.023f;
                    right += 0.023f;
                    top -= 0.023f;
                    bottom += 0.023f;
                }

                // top holds the smaller vertical value, so the rectangle's height, bottom - top,
                // is positive.
                ViewPanel.SetViewBounds(new RectangleF(left, top, right - left, bottom - top));
                return;
            }

            // The same fit is done for the other chart, with MinY and MaxY as the point
            // coordinates.
            if (count == 0 && TerminalPanel.SeriesCount() == 0) return;

            float minimumX, minimumY, maximumX, maximumY;

            if (baseSeries.IsActive)
            {
                minimumX = maximumX = baseSeries.MinY;
                minimumY = maximumY = baseSeries.MaxY;
            }
            else
            {
                minimumX = minimumY = float.MaxValue;
                maximumX = maximumY = float.MinValue;
            }

            for (int i = 0; i < TerminalPanel.SeriesCount(); i += 1)
            {
                ChartPanel.ChartPoint[] points = TerminalPanel.GetSeriesPoints(i);

                for (int j = 0; j < points.Length; j += 1)
                {
                    if (points[j].X < minimumX) minimumX = points[j].X;
                    if (points[j].X > maximumX) maximumX = points[j].X;
                    if (points[j].Y < minimumY) minimumY = points[j].Y;
                    if (points[j].Y > maximumY) maximumY = points[j].Y;
                }
            }

            for (int i = 0; i < columnSpecs.Count; i += 1)
            {
                if (columnSpecs[i].MinY < minimumX) minimumX = columnSpecs[i].MinY;
                if (columnSpecs[i].MinY > maximumX) maximumX = columnSpecs[i].MinY;
                if (columnSpecs[i].MaxY < minimumY) minimumY = columnSpecs[i].MaxY;
                if (columnSpecs[i].MaxY > maximumY) maximumY = columnSpecs[i].MaxY;
            }

            float paddingX = (maximumX - minimumX) * 0.15f;
            float paddingY = (maximumY - minimumY) * 0.15f;

            minimumX -= paddingX;
            maximumX += paddingX;
            minimumY -= paddingY;
            maximumY += paddingY;

            if (count == 1)
            {
                minimumX -= 0.023f;
                maximumX += 0.023f;
                minimumY -= 0.023f;
                maximumY += 0.023f;
            }

            TerminalPanel.SetViewBounds(new RectangleF(minimumX, minimumY, maximumX - minimumX, maximumY - minimumY));
        }

        /// <summary>
        /// Switches to the other diagram by simulating a click on the matching menu item, so that
        /// item's own Click handlers do the work.
        /// </summary>
        private void SwitchDiagram(object sender, EventArgs e)
        {
            if (AppConfig.CurrentView == AppConfig.ViewMode.Chromaticity)
            {
                chartViewItem.PerformClick();
                return;
            }

            listModeItem.PerformClick();
        }

        /// <summary>
        /// Performs the same export as ExportTableToFile but writes only column 0 and column 1. A
        /// grid without a second column ends in the warning from the catch.
        /// </summary>
        private void ExportTableToFileLimited(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            dialog.Title = ResourceStrings.Get(-838944313);
            dialog.Filter = ResourceStrings.Get(-838944338);

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // Here BasePath is set inside the try, so an exception from GetDirectoryName
                    // is reported by the same warning.
                    AppConfig.BasePath = Path.GetDirectoryName(dialog.FileName);

                    string text = string.Empty;

                    for (int row = 0; row < resultsGrid.RowCount; row += 1)
                    {
                        List<string> lines = new List<string>();

                        if (!resultsGrid.Rows[row].Visible) continue;

                        for (int column = 0; column <= 1; column += 1)
                        {
                            if (row == rowIndexes[ResourceStrings.Get(-838963151)])
                            {
                                if (column == 0)
                                {
                                    if (AppConfig.CurrentView == AppConfig.ViewMode.Chromaticity)
                                    {
                                        lines.Add(ResourceStrings.Get(-838944367));
                                        lines.Add(ResourceStrings.Get(-838944377));
                                    }
                                    else
                                    {
                                        lines.Add(ResourceStrings.Get(-838944651));
                                        lines.Add(ResourceStrings.Get(-838944678));
                                    }
                                }
                                else
                                {
                                    string[] parts = resultsGrid.Rows[row].Cells[column].Value.ToString().Split(new char[] { ';', '/' }, StringSplitOptions.RemoveEmptyEntries);

                                    lines[0] = lines[0] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[0].Trim()).ToString().Replace(',', '.');
                                    lines[1] = lines[1] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[1].Trim()).ToString().Replace(',', '.');
                                }
                            }
                            else if (row == rowIndexes[ResourceStrings.Get(-838963952)])
                            {
                                if (column == 0)
                                {
                                    lines.Add(ResourceStrings.Get(-838944689));
                                    lines.Add(ResourceStrings.Get(-838944707));
                                    lines.Add(ResourceStrings.Get(-838944733));
                                }
                                else
                                {
                                    string[] parts = resultsGrid.Rows[row].Cells[column].Value.ToString().Split(new char[] { ';', '/' }, StringSplitOptions.RemoveEmptyEntries);

                                    lines[0] = lines[0] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[0].Trim()).ToString().Replace(',', '.');
                                    lines[1] = lines[1] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[1].Trim()).ToString().Replace(',', '.');
                                    lines[2] = lines[2] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(parts[2].Trim()).ToString().Replace(',', '.');
                                }
                            }
                            else if (row == rowIndexes[ResourceStrings.Get(-838963728)])
                            {
                                if (column == 0)
                                    lines.Add(ResourceStrings.Get(-838979564) + resultsGrid.Rows[row].Cells[column].Value.ToString() + ResourceStrings.Get(-838979564));
                                else
                                    lines[0] = lines[0] + ResourceStrings.Get(-838970689) + resultsGrid.Rows[row].Cells[column].Value.ToString() + ResourceStrings.Get(-838979564);
                            }
                            else if (column == 0)
                            {
                                lines.Add(ResourceStrings.Get(-838979564) + resultsGrid.Rows[row].Cells[column].Value.ToString() + ResourceStrings.Get(-838979564));
                            }
                            else
                            {
                                lines[0] = lines[0] + ResourceStrings.Get(-838977021) + AppConfig.ParseSuffixedValue(resultsGrid.Rows[row].Cells[column].Value.ToString()).ToString().Replace(',', '.');
                            }
                        }

                        foreach (string line in lines)
                            text = text + line + Environment.NewLine;
                    }

                    using (StreamWriter writer = new StreamWriter(dialog.FileName))
                    {
                        writer.Write(text);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ResourceStrings.Get(-838944751) + ex.Message, ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            dialog.Dispose();
        }

        private void ConfigureSpeedRange(object sender, EventArgs e)
        {
            // An empty FirmwareVersion leaves the slider and input unchanged.
            if (AppConfig.FirmwareVersion.Length == 0) return;

            int maximum, minimum;

            // The range depends on DeviceModel and the selected mode. The first range applies in
            // either mode.
            if (!AppConfig.DeviceModel.Contains(ResourceStrings.Get(-838984495)))
            {
                maximum = 15000;
                minimum = 2;
            }
            else if (ModeComboBox.SelectedIndex == 0)
            {
                maximum = 50000;
                minimum = 10;
            }
            else
            {
                maximum = 4000;
                minimum = 1;
            }

            int value = (int)SpeedInput.Value;

            // The value is rescaled by 1000 to the selected mode's unit. In mode 1, 2500 becomes 2
            // by integer division, and in mode 0, 5 becomes 5000.
            if (ModeComboBox.SelectedIndex == 1)
            {
                if (value > 1000) value /= 1000;
            }
            else if (value < 1000)
            {
                value *= 1000;
            }

            // Clamping before the assignment keeps Value inside the new limits, so the controls
            // raise no out-of-range exception. For example, 20000 with a 15000 maximum becomes
            // 15000.
            if (value > maximum) value = maximum;
            if (value < minimum) value = minimum;

            SpeedTrackBar.Maximum = maximum;
            SpeedInput.Maximum = maximum;
            SpeedTrackBar.Minimum = minimum;
            SpeedInput.Minimum = minimum;
            // For example, 15000 / 32 gives ticks every 468 units, and 4000 / 32 every 125.
            SpeedTrackBar.TickFrequency = maximum / 32;
            SpeedInput.Value = value;
            SpeedTrackBar.Value = value;
        }

        /// <summary>
        /// Remembers the text of the sender while SpeedInput has focus, so changes made while it
        /// lacks focus are not cached.
        /// </summary>
        private void CacheFocusedText(object sender, EventArgs e)
        {
            if (SpeedInput.Focused)
            {
                TextBox box = sender as TextBox;
                typedSpeedText = box.Text;
            }
        }

        private void NormalizeNumericUnit(object sender, CancelEventArgs e)
        {
            // A mode-0 value above the maximum is treated as entered in the smaller unit. For
            // example, 60000 becomes 60 and the mode switches to 1. The typed text is read, as
            // the control keeps Value within its Maximum.
            decimal entered;
            if (ModeComboBox.SelectedIndex == 0 && decimal.TryParse(((TextBox)sender).Text, out entered) && entered > SpeedInput.Maximum)
            {
                // Math.Min keeps the rescaled value within the same Maximum that the typed value
                // went over.
                SpeedInput.Value = Math.Min(entered / 1000m, SpeedInput.Maximum);
                ModeComboBox.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Stores the menu item's checked state in AppConfig.AutoConnect and does nothing else.
        /// </summary>
        private void ToggleSpectrumReading(object sender, EventArgs e)
        {
            AppConfig.AutoConnect = autoScaleMenuItem.Checked;
        }

        /// <summary>
        /// Fills an InfoForm with the grid rows, then replaces selected rows with differences
        /// computed as baseSeries minus footerColumn.
        /// </summary>
        private void ShowDifferenceReport()
        {
            // An already open form is reused through previewForm, so previewForm must still refer
            // to that open instance.
            if (!IsFormOpen(ResourceStrings.Get(-838962325)))
            {
                previewForm = new InfoForm();
                previewForm.Show();
            }

            // cellValues must have at least as many rows as the grid. Column 0 is used as the row
            // key and column 1 as the text, and each row's visibility is mirrored.
            for (int row = 0; row < resultsGrid.Rows.Count; row += 1)
            {
                previewForm.SetValue((string)cellValues[row, 0], (string)cellValues[row, 1]);
                previewForm.SetRowVisible((string)cellValues[row, 0], resultsGrid.Rows[row].Visible);
            }

            previewForm.SetValue(ResourceStrings.Get(-838963151), (baseSeries.MinX - footerColumn.MinX).ToString(ResourceStrings.Get(-838976070)) + ResourceStrings.Get(-838968361) + (baseSeries.MaxX - footerColumn.MaxX).ToString(ResourceStrings.Get(-838976070)));
            previewForm.SetValue(ResourceStrings.Get(-838983124), (AppConfig.ParseSuffixedValue(baseSeries.IntegrationTime) - AppConfig.ParseSuffixedValue(footerColumn.IntegrationTime)).ToString(ResourceStrings.Get(-838943561)) + ResourceStrings.Get(-838976149) + AppConfig.GetFieldUnit(ResourceStrings.Get(-838983124), AppConfig.HardwareType));
            previewForm.SetValue(ResourceStrings.Get(-838963162), (AppConfig.ParseSuffixedValue(baseSeries.Version) - AppConfig.ParseSuffixedValue(footerColumn.Version)).ToString(ResourceStrings.Get(-838943561)) + ResourceStrings.Get(-838976149) + AppConfig.GetFieldUnit(ResourceStrings.Get(-838963162), AppConfig.HardwareType));
            // The checked context makes an overflowing integer difference throw OverflowException
            // instead of wrapping around.
            previewForm.SetValue(ResourceStrings.Get(-838988303), checked(AppConfig.ParseInt(baseSeries.Author) - AppConfig.ParseInt(footerColumn.Author)).ToString() + ResourceStrings.Get(-838976196));
            previewForm.SetValue(ResourceStrings.Get(-838963178), (AppConfig.ParseSuffixedValue(baseSeries.Notes) - AppConfig.ParseSuffixedValue(footerColumn.Notes)).ToString(ResourceStrings.Get(-838976070)));
            // Differences here are rounded to two decimals, so 12.346 - 10.0 shows as 2.35. The
            // last row rounds to one decimal.
            previewForm.SetValue(ResourceStrings.Get(-838963199), Math.Round(AppConfig.ParseSuffixedValue(baseSeries.SourceName) - AppConfig.ParseSuffixedValue(footerColumn.SourceName), 2).ToString() + ResourceStrings.Get(-838969878));
            previewForm.SetValue(ResourceStrings.Get(-838962968), Math.Round(AppConfig.ParseSuffixedValue(baseSeries.TargetName) - AppConfig.ParseSuffixedValue(footerColumn.TargetName), 2).ToString() + ResourceStrings.Get(-838969878));
            previewForm.SetValue(ResourceStrings.Get(-838962989), Math.Round(AppConfig.ParseSuffixedValue(baseSeries.Comment) - AppConfig.ParseSuffixedValue(footerColumn.Comment), 2).ToString() + ResourceStrings.Get(-838969878));
            previewForm.SetValue(ResourceStrings.Get(-838963001), Math.Round(AppConfig.ParseSuffixedValue(baseSeries.DisplayLabel) - AppConfig.ParseSuffixedValue(footerColumn.DisplayLabel), 1).ToString() + ResourceStrings.Get(-838944560));
        }

        /// <summary>
        /// Calls AddSeries with an empty string instead of a path.
        /// </summary>
        private void AddSeriesFromFile(object sender, EventArgs e)
        {
            AddSeries(string.Empty);
        }

    }
