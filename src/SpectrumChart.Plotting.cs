using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public sealed partial class SpectrumChart : UserControl
{
    #region Display settings
    private int borderWidth;
    private int decimalPlaces;
    private Color gridColor = Color.LightGray;
    private bool logScale;
    private bool showLegend;
    private bool showMarkers;
    private bool showSpectrumColors = true;
    private bool showValues;
    private bool xAxisReversed;
    /// <summary>
    /// Small swatch at (Width - 40, 3) in the colour of the followed curve. A click on it raises
    /// the curve-list mouse event with coordinates relative to the swatch.
    /// </summary>
    private Label lblCurveList;
    #endregion

    #region Tool state
    private bool cursorsEnabled;
    private double leftCursor;
    private double rightCursor;
    private bool fwhmEnabled;
    private double fwhmLeft;
    private double fwhmRight;
    private double fwhmLevel;
    #endregion

    private void InitializeComponent()
    {
        components = new Container();
        lbltooltip = new Label();
        lblCurveList = new Label();
        SuspendLayout();
        lbltooltip.AutoSize = true;
        lbltooltip.BackColor = SystemColors.Info;
        lbltooltip.BorderStyle = BorderStyle.FixedSingle;
        lbltooltip.Visible = false;
        lblCurveList.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblCurveList.BorderStyle = BorderStyle.FixedSingle;
        lblCurveList.Location = new Point(Width - 40, 3);
        lblCurveList.Size = new Size(37, 12);
        lblCurveList.Visible = false;
        lblCurveList.MouseClick += CurveListClick;
        Controls.Add(lbltooltip);
        Controls.Add(lblCurveList);
        ResumeLayout(false);
    }

    private void InitializeChart()
    {
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        BackgroundImageLayout = ImageLayout.None;
        Resize += ResizeChart;
        MouseDown += ChartMouseDown;
        MouseUp += ChartMouseUp;
        isInitialized = true;
        ResizeChart(this, EventArgs.Empty);
    }

    #region Series
    /// <summary>
    /// Appends a curve of pointCount samples spread evenly from start to end (nm). Without a colour
    /// the next colour of the palette is used.
    /// </summary>
    public void AddSeries(double[] values, int pointCount, double start, double end, bool visible, Color color = default(Color), string name = null)
    {
        SeriesData series = new SeriesData();
        series.LineColor = color.IsEmpty ? seriesColors[seriesList.Count % seriesColors.Length] : color;
        series.Name = name ?? string.Empty;
        series.Units = string.Empty;
        series.IsVisible = visible;
        seriesList.Add(series);
        UpdateSeries(values, pointCount, start, end, seriesList.Count - 1);
    }

    /// <summary>
    /// Replaces the samples of curve index and finds its peaks again; colour, name and visibility
    /// stay. Units, when given, replace the curve's units.
    /// </summary>
    public void UpdateSeries(double[] values, int pointCount, double start, double end, int index, string units = null)
    {
        SeriesData series = seriesList[index];
        series.Values = new double[pointCount];
        Array.Copy(values, series.Values, Math.Min(pointCount, values.Length));
        series.PointCount = pointCount;
        series.StartWavelength = start;
        series.EndWavelength = end;
        series.WavelengthStep = (end - start) / (pointCount - 1);
        series.Markers = FindPeaks(series.Values);
        if (units != null)
            series.Units = units;
        seriesList[index] = series;
        RenderPlot();
    }

    /// <summary>
    /// Contiguous runs of samples at or above Threshold percent of the curve's highest sample,
    /// each labelled at its highest sample.
    /// </summary>
    private List<MarkerRange> FindPeaks(double[] values)
    {
        List<MarkerRange> markers = new List<MarkerRange>();
        double level = values.Length > 0 ? values.Max() * Threshold / 100 : 0;
        for (int h = 0; h < values.Length; h++)
        {
            if (level <= 0 || values[h] < level)
                continue;
            MarkerRange marker = new MarkerRange { StartIndex = h, LabelIndex = h };
            for (; h < values.Length && values[h] >= level; h++)
                if (values[h] > values[marker.LabelIndex])
                    marker.LabelIndex = h;
            marker.EndIndex = h - 1;
            markers.Add(marker);
        }
        return markers;
    }

    public int GetSeriesCount() => seriesList.Count;

    /// <summary>
    /// True when curve index exists and is shown.
    /// </summary>
    public bool IsSeriesVisible(int index) => index < seriesList.Count && seriesList[index].IsVisible;

    public void ShowSeries(int index) => SetVisible(index, true);

    public void HideCurve(int index) => SetVisible(index, false);

    private void SetVisible(int index, bool visible)
    {
        SeriesData series = seriesList[index];
        series.IsVisible = visible;
        seriesList[index] = series;
        RenderPlot();
    }

    public void SetSeriesName(int index, string name)
    {
        SeriesData series = seriesList[index];
        series.Name = name;
        seriesList[index] = series;
        RenderPlot();
    }

    public void SetSeriesColor(int index, Color color)
    {
        SeriesData series = seriesList[index];
        series.LineColor = color;
        seriesList[index] = series;
        RenderPlot();
    }

    /// <summary>
    /// Removes curve index; the followed and selected curves keep pointing at the same curves.
    /// </summary>
    public void RemoveSpectrum(int index)
    {
        seriesList.RemoveAt(index);
        hoveredSeries = -1;
        activeMarkerLabel = -1;
        selectedSeries = selectedSeries == index ? -1 : selectedSeries > index ? selectedSeries - 1 : selectedSeries;
        if (activeSeries > index)
            activeSeries--;
        activeSeries = Math.Min(activeSeries, Math.Max(0, seriesList.Count - 1));
        RenderPlot();
    }

    public void ClearSeries()
    {
        seriesList.Clear();
        hoveredSeries = -1;
        selectedSeries = -1;
        activeSeries = 0;
        activeMarkerLabel = -1;
        isInMarker = false;
        RenderPlot();
    }

    /// <summary>
    /// Selects the curve that the readout and the FWHM marker follow: -1 none, 0 the base curve.
    /// </summary>
    public void SelectSeries(int index)
    {
        selectedSeries = index;
        if (index >= 0)
            activeSeries = index;
        RenderPlot();
    }

    /// <summary>
    /// The curve the readout and the FWHM marker follow (never -1).
    /// </summary>
    public int GetSelectedSeries() => activeSeries;
    #endregion

    #region View and export
    /// <summary>
    /// Saves the chart image; the format follows the file extension, PNG when none matches.
    /// </summary>
    public void SaveImage(string fileName)
    {
        string extension = Path.GetExtension(fileName).ToUpperInvariant();
        ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
        ImageCodecInfo codec = encoders.FirstOrDefault(c => extension.Length > 1 && c.FilenameExtension.ToUpperInvariant().Contains(extension));
        plotBitmap.Save(fileName, codec != null ? new ImageFormat(codec.FormatID) : ImageFormat.Png);
    }

    public Image GetChartImage() => new Bitmap(plotBitmap);

    public void SetShowGrid(bool show)
    {
        showGridLines = show;
        Rebuild();
    }

    public bool GetShowGrid() => showGridLines;

    /// <summary>
    /// Zooms the wavelength axis (zoom level + 1 times) around the last pressed point, or back out.
    /// </summary>
    public void SetZoomed(bool on)
    {
        if (on && !isZoomed)
        {
            double half = (endWavelength - startWavelength) / (2 * (zoomFactor + 1));
            double centre = Math.Min(Math.Max(dragStartX, startWavelength + half), endWavelength - half);
            zoomStart = centre - half;
            zoomEnd = centre + half;
        }
        isZoomed = on;
        Rebuild();
    }

    public bool IsZoomed() => isZoomed;

    public void SetZoom(int level) => zoomFactor = level;

    /// <summary>
    /// Full scale of the value axis, in the units of the plotted values (1 for normalised curves).
    /// </summary>
    public void SetScale(double factor)
    {
        maxValue = factor;
        Rebuild();
    }

    public void SetYAxisTitle(string title)
    {
        unitsText = title;
        Rebuild();
    }

    public string GetYAxisTitle() => unitsText;

    /// <summary>
    /// Start of the wavelength axis, whatever the zoom.
    /// </summary>
    public double GetStartWavelength() => startWavelength;

    public void SetBorderWidth(int width)
    {
        borderWidth = width;
        Rebuild();
    }

    /// <summary>
    /// Decimal places of the wavelength labels.
    /// </summary>
    public void SetDecimalPlaces(int places)
    {
        decimalPlaces = places;
        Rebuild();
    }

    public void SetGridColor(Color color)
    {
        gridColor = color;
        Rebuild();
    }

    public void SetLineWidth(int width)
    {
        lineWidth = width;
        RenderPlot();
    }

    /// <summary>
    /// Logarithmic value axis over three decades below the full scale (or from YMin when above 0).
    /// </summary>
    public void SetLogScale(bool on)
    {
        logScale = on;
        Rebuild();
    }

    public void SetShowLegend(bool show)
    {
        showLegend = show;
        RenderPlot();
    }

    /// <summary>
    /// Marks the peak of every peak range of the shown curves.
    /// </summary>
    public void SetShowMarkers(bool show)
    {
        showMarkers = show;
        RenderPlot();
    }

    public void SetShowSpectrumColors(bool show)
    {
        showSpectrumColors = show;
        Rebuild();
    }

    /// <summary>
    /// Writes the peak wavelength beside every peak of the shown curves.
    /// </summary>
    public void SetShowValues(bool show)
    {
        showValues = show;
        RenderPlot();
    }

    public void SetTitleFont(Font font)
    {
        labelFont.Dispose();
        labelFont = font;
        Rebuild();
    }

    public void SetTitle(string title)
    {
        titleText = title;
        Rebuild();
    }

    public void SetWavelengthMax(double wavelength)
    {
        endWavelength = wavelength;
        Rebuild();
    }

    public void SetWavelengthMin(double wavelength)
    {
        startWavelength = wavelength;
        Rebuild();
    }

    /// <summary>
    /// Spacing of the wavelength grid and labels.
    /// </summary>
    public void SetWavelengthStep(double step)
    {
        stepSize = step;
        Rebuild();
    }

    public void SetXAxisReversed(bool reversed)
    {
        xAxisReversed = reversed;
        Rebuild();
    }

    public void SetYMax(double value)
    {
        maxValue = value;
        Rebuild();
    }

    public void SetYMin(double value)
    {
        minValue = value;
        Rebuild();
    }
    #endregion

    #region Measurement tools
    /// <summary>
    /// Two wavelength cursors: a press picks the nearer one, the release drops it there and raises
    /// the cursor-range event with both cursors. Turning it on ends the other two tools.
    /// </summary>
    public void SetCursorsEnabled(bool on)
    {
        if (on && leftCursor == rightCursor)
        {
            leftCursor = Math.Round(XToWavelength(plotLeft + plotWidth / 3), 1);
            rightCursor = Math.Round(XToWavelength(plotLeft + plotWidth * 2 / 3), 1);
        }
        SetTool(on, fwhmEnabled && !on, showCursor && !on);
    }

    public bool IsCursorActive() => cursorsEnabled;

    public double GetLeftCursor() => Math.Min(leftCursor, rightCursor);

    public double GetRightCursor() => Math.Max(leftCursor, rightCursor);

    /// <summary>
    /// FWHM marker of the followed curve: the half-maximum level with pointer axes at its two
    /// crossings. Each new width raises the cursor-difference event. Turning it on ends the other
    /// two tools.
    /// </summary>
    public void EnableFWHMAndPointerAxis(bool on) => SetTool(cursorsEnabled && !on, on, showCursor && !on);

    public bool IsMarkerActive() => fwhmEnabled;

    /// <summary>
    /// Wavelength where the followed curve first rises to half its maximum.
    /// </summary>
    public double GetFirstCursor() => fwhmLeft;

    /// <summary>
    /// Wavelength where the followed curve last falls to half its maximum.
    /// </summary>
    public double GetSecondCursor() => fwhmRight;

    /// <summary>
    /// Value readout: the tooltip follows the mouse over the followed curve. Turning it on ends the
    /// other two tools.
    /// </summary>
    public void SetCursorShown(bool on) => SetTool(cursorsEnabled && !on, fwhmEnabled && !on, on);

    public bool IsCursorShown() => showCursor;

    public double GetCursorWavelength() => cursorWavelength;

    public double GetCursorValue() => cursorValue;

    private void SetTool(bool cursors, bool fwhm, bool readout)
    {
        cursorsEnabled = cursors;
        fwhmEnabled = fwhm;
        showCursor = readout;
        lbltooltip.Visible = readout;
        RenderPlot();
    }

    /// <summary>
    /// Finds the half-maximum crossings of the followed curve, interpolated between samples.
    /// </summary>
    private void UpdateFWHM()
    {
        if (activeSeries >= seriesList.Count || seriesList[activeSeries].PointCount < 2)
            return;
        SeriesData series = seriesList[activeSeries];
        double[] v = series.Values;
        int top = Array.IndexOf(v, v.Max());
        double level = v[top] / 2;
        int left = top;
        int right = top;
        while (left > 0 && v[left - 1] >= level)
            left--;
        while (right < v.Length - 1 && v[right + 1] >= level)
            right++;
        double first = series.StartWavelength + left * series.WavelengthStep;
        double second = series.StartWavelength + right * series.WavelengthStep;
        if (left > 0)
            first -= series.WavelengthStep * (v[left] - level) / (v[left] - v[left - 1]);
        if (right < v.Length - 1)
            second += series.WavelengthStep * (v[right] - level) / (v[right] - v[right + 1]);
        if (first != fwhmLeft || second != fwhmRight || level != fwhmLevel)
        {
            fwhmLeft = first;
            fwhmRight = second;
            fwhmLevel = level;
            if (cursorDifferenceHandler != null)
                cursorDifferenceHandler(this, new RangeChangedEventArgs(first, second));
        }
    }
    #endregion

    #region Events
    public void AddCursorDifferenceHandler(RangeChangedEventHandler handler) => cursorDifferenceHandler += handler;

    public void AddCursorRangeHandler(RangeChangedEventHandler handler) => cursorRangeHandler += handler;

    public void AddCurveListMouseHandler(MouseEventHandler handler) => curveListMouseHandler += handler;

    private void CurveListClick(object sender, MouseEventArgs ev)
    {
        if (curveListMouseHandler != null)
            curveListMouseHandler(this, ev);
    }

    private void ChartMouseDown(object sender, MouseEventArgs ev)
    {
        dragStartX = XToWavelength(ev.X);
        isDragging = cursorsEnabled && ev.Button == MouseButtons.Left;
    }

    private void ChartMouseUp(object sender, MouseEventArgs ev)
    {
        if (!isDragging)
            return;
        isDragging = false;
        double wavelength = Math.Round(XToWavelength(ev.X), 1);
        if (Math.Abs(dragStartX - leftCursor) <= Math.Abs(dragStartX - rightCursor))
            leftCursor = wavelength;
        else
            rightCursor = wavelength;
        RenderPlot();
        if (cursorRangeHandler != null)
            cursorRangeHandler(this, new RangeChangedEventArgs(GetLeftCursor(), GetRightCursor()));
    }

    private void ResizeChart(object sender, EventArgs ev)
    {
        Bitmap oldPlot = plotBitmap;
        Bitmap oldBackground = backgroundBitmap;
        plotBitmap = new Bitmap(Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1));
        backgroundBitmap = new Bitmap(plotBitmap.Width, plotBitmap.Height);
        Rebuild();
        if (oldPlot != null)
        {
            oldPlot.Dispose();
            oldBackground.Dispose();
        }
    }
    #endregion

    #region Drawing
    private double ViewStart() => isZoomed ? zoomStart : startWavelength;

    private double ViewEnd() => isZoomed ? zoomEnd : endWavelength;

    private float WavelengthToX(double wavelength)
    {
        double offset = (wavelength - ViewStart()) * plotWidth / (ViewEnd() - ViewStart());
        return (float)(xAxisReversed ? plotLeft + plotWidth - offset : plotLeft + offset);
    }

    private double XToWavelength(double x)
    {
        double offset = xAxisReversed ? plotLeft + plotWidth - x : x - plotLeft;
        return ViewStart() + offset * (ViewEnd() - ViewStart()) / plotWidth;
    }

    private float ValueToY(double value)
    {
        double low = minValue > 0 || !logScale ? minValue : maxValue / 1000;
        double fraction = logScale ? (Math.Log10(Math.Max(value, low)) - Math.Log10(low)) / (Math.Log10(maxValue) - Math.Log10(low)) : (value - minValue) / (maxValue - minValue);
        return (float)(plotTop + plotHeight * (1 - Math.Max(-1, Math.Min(2, fraction))));
    }

    /// <summary>
    /// The inverse of the x mapping: the sample of the followed curve drawn at column x.
    /// </summary>
    private int GetDataIndex(int x, int y)
    {
        SeriesData series = seriesList[activeSeries];
        double index = Math.Round((XToWavelength(x) - series.StartWavelength) / series.WavelengthStep);
        return (int)Math.Max(0, Math.Min(series.PointCount - 1, double.IsNaN(index) ? 0 : index));
    }

    /// <summary>
    /// Shows wavelength, value and units of the readout beside the sample under the mouse.
    /// </summary>
    private void UpdateTooltip()
    {
        SeriesData series = seriesList[activeSeries];
        lbltooltip.Text = string.Join(Environment.NewLine, new object[] { cursorWavelength, Math.Round(cursorValue, 4), series.Units }).TrimEnd();
        int x = (int)WavelengthToX(series.StartWavelength + cursorIndex * series.WavelengthStep) + 8;
        int y = (int)ValueToY(cursorValue) - lbltooltip.Height - 4;
        lbltooltip.Location = new Point(Math.Min(x, Width - lbltooltip.Width), Math.Max(y, 0));
    }

    /// <summary>
    /// Colour of a wavelength from the CIE 1931 locus through the wide-gamut RGB matrix.
    /// </summary>
    private static Color SpectrumColor(double wavelength)
    {
        int i = (int)Math.Max(0, Math.Min(cieWavelengths.Length - 1, Math.Round(wavelength) - cieWavelengths[0]));
        TristimulusValues t;
        t.TristimulusX = cieX[i] / cieY[i];
        t.TristimulusY = 1;
        t.TristimulusZ = (1 - cieX[i] - cieY[i]) / cieY[i];
        double r = Math.Max(0, xyzToRgb11 * t.TristimulusX + xyzToRgb12 * t.TristimulusY + xyzToRgb13 * t.TristimulusZ);
        double g = Math.Max(0, xyzToRgb21 * t.TristimulusX + xyzToRgb22 * t.TristimulusY + xyzToRgb23 * t.TristimulusZ);
        double b = Math.Max(0, xyzToRgb31 * t.TristimulusX + xyzToRgb32 * t.TristimulusY + xyzToRgb33 * t.TristimulusZ);
        double max = Math.Max(r, Math.Max(g, b));
        return Color.FromArgb((int)(255 * Math.Pow(r / max, 1 / 2.2)), (int)(255 * Math.Pow(g / max, 1 / 2.2)), (int)(255 * Math.Pow(b / max, 1 / 2.2)));
    }

    private void Rebuild()
    {
        needsUpdate = true;
        RenderPlot();
    }

    /// <summary>
    /// Lays out the plot rectangle and draws the fixed layer: border, titles, grid, axis labels,
    /// spectrum-colour strip and axes.
    /// </summary>
    private void DrawBackground()
    {
        int text = labelFont.Height;
        int width = backgroundBitmap.Width;
        int height = backgroundBitmap.Height;
        plotLeft = 8 + 4 * text;
        plotTop = 2 * text;
        plotWidth = Math.Max(width - plotLeft - 16, 1);
        plotHeight = Math.Max(height - plotTop - 2 * text - 8, 1);
        float bottom = (float)(plotTop + plotHeight);
        using (Graphics g = Graphics.FromImage(backgroundBitmap))
        using (Brush brush = new SolidBrush(textColor))
        using (Pen grid = new Pen(gridColor))
        {
            g.Clear(backgroundColor);
            if (borderWidth > 0)
                using (Pen border = new Pen(borderColor, borderWidth))
                    g.DrawRectangle(border, borderWidth / 2f, borderWidth / 2f, width - borderWidth, height - borderWidth);
            if (showTitle)
                g.DrawString(titleText, labelFont, brush, (width - g.MeasureString(titleText, labelFont).Width) / 2, 2);
            g.DrawString(unitsText, labelFont, brush, 2, 2);
            double step = isZoomed ? stepSize / (zoomFactor + 1) : stepSize;
            for (double wl = Math.Ceiling(ViewStart() / step) * step; step > 0 && wl <= ViewEnd() + step / 1000; wl += step)
            {
                float x = WavelengthToX(wl);
                if (showGridLines)
                    g.DrawLine(grid, x, (float)plotTop, x, bottom);
                string label = Math.Round(wl, decimalPlaces).ToString();
                g.DrawString(label, labelFont, brush, x - g.MeasureString(label, labelFont).Width / 2, bottom + 8);
            }
            List<double> ticks = new List<double>();
            if (logScale)
                for (double v = Math.Pow(10, Math.Ceiling(Math.Log10(minValue > 0 ? minValue : maxValue / 1000))); v <= maxValue; v *= 10)
                    ticks.Add(v);
            else
                for (int k = 0; k <= 10; k++)
                    ticks.Add(minValue + k * (maxValue - minValue) / 10);
            yStep = (maxValue - minValue) / 10;
            int digits = (int)Math.Min(15, Math.Max(0, 1 - Math.Floor(Math.Log10(Math.Abs(yStep)))));
            foreach (double v in ticks)
            {
                float y = ValueToY(v);
                if (showGridLines)
                    g.DrawLine(grid, (float)plotLeft, y, (float)(plotLeft + plotWidth), y);
                string label = (logScale ? v : Math.Round(v, digits)).ToString();
                SizeF size = g.MeasureString(label, labelFont);
                g.DrawString(label, labelFont, brush, (float)plotLeft - size.Width - 2, y - size.Height / 2);
            }
            if (showSpectrumColors)
                for (int x = 0; x <= plotWidth; x++)
                    using (Pen pen = new Pen(SpectrumColor(XToWavelength(plotLeft + x))))
                        g.DrawLine(pen, (float)plotLeft + x, bottom + 2, (float)plotLeft + x, bottom + 6);
            if (showAxes)
                using (Pen axis = new Pen(borderColor))
                    g.DrawRectangle(axis, (float)plotLeft, (float)plotTop, (float)plotWidth, (float)plotHeight);
        }
        needsUpdate = false;
    }

    /// <summary>
    /// Redraws the chart into plotBitmap (the fixed layer, the curves, peaks, legend and the tool
    /// overlays) and shows it as the control's background image.
    /// </summary>
    private void RenderPlot()
    {
        if (!isInitialized || plotBitmap == null)
            return;
        if (needsUpdate)
            DrawBackground();
        if (fwhmEnabled)
            UpdateFWHM();
        using (Graphics g = Graphics.FromImage(plotBitmap))
        using (Brush brush = new SolidBrush(textColor))
        using (Pen tool = new Pen(textColor))
        {
            g.DrawImage(backgroundBitmap, 0, 0, backgroundBitmap.Width, backgroundBitmap.Height);
            g.SetClip(new RectangleF((float)plotLeft, (float)plotTop, (float)plotWidth + 1, (float)plotHeight + 1));
            for (int i = 0; i < seriesList.Count; i++)
            {
                SeriesData series = seriesList[i];
                if (!series.IsVisible || series.PointCount < 2)
                    continue;
                PointF[] points = new PointF[series.PointCount];
                for (int h = 0; h < series.PointCount; h++)
                    points[h] = new PointF(WavelengthToX(series.StartWavelength + h * series.WavelengthStep), ValueToY(series.Values[h]));
                bool highlighted = i == hoveredSeries || i == selectedSeries;
                using (Pen pen = new Pen(Enabled ? series.LineColor : SystemColors.GrayText, highlighted ? lineWidth + 1 : lineWidth))
                    g.DrawLines(pen, points);
                foreach (MarkerRange marker in series.Markers)
                {
                    double wavelength = series.StartWavelength + marker.LabelIndex * series.WavelengthStep;
                    PointF peak = points[marker.LabelIndex];
                    if (showMarkers)
                        g.FillPolygon(brush, new[] { peak, new PointF(peak.X - 4, peak.Y - 7), new PointF(peak.X + 4, peak.Y - 7) });
                    string label = Math.Round(wavelength, 1).ToString();
                    if (i == activeSeries && marker.LabelIndex == activeMarkerLabel)
                        label = string.Join(Environment.NewLine, label, Math.Round(series.Values[marker.LabelIndex], 4));
                    else if (!showValues)
                        continue;
                    g.DrawString(label, labelFont, brush, peak.X + 4, Math.Max(peak.Y - 2 * labelFont.Height - 8, (float)plotTop));
                }
            }
            tool.DashStyle = DashStyle.Dash;
            if (cursorsEnabled)
                foreach (double wavelength in new[] { leftCursor, rightCursor })
                {
                    float x = WavelengthToX(wavelength);
                    g.DrawLine(tool, x, (float)plotTop, x, (float)(plotTop + plotHeight));
                    g.DrawString(wavelength.ToString(), labelFont, brush, x + 2, (float)plotTop);
                }
            if (fwhmEnabled && seriesList.Count > activeSeries)
            {
                float y = ValueToY(fwhmLevel);
                float left = WavelengthToX(fwhmLeft);
                float right = WavelengthToX(fwhmRight);
                g.DrawLine(tool, left, y, right, y);
                g.DrawLine(tool, left, y, left, (float)(plotTop + plotHeight));
                g.DrawLine(tool, right, y, right, (float)(plotTop + plotHeight));
            }
            g.ResetClip();
            if (showLegend)
            {
                float y = (float)plotTop + 4;
                foreach (SeriesData series in seriesList.Where(s => s.IsVisible))
                {
                    using (Pen pen = new Pen(Enabled ? series.LineColor : SystemColors.GrayText, 2))
                        g.DrawLine(pen, (float)plotLeft + 6, y + labelFont.Height / 2f, (float)plotLeft + 22, y + labelFont.Height / 2f);
                    g.DrawString(series.Name, labelFont, brush, (float)plotLeft + 26, y);
                    y += g.MeasureString(series.Name, labelFont).Height;
                }
            }
        }
        lblCurveList.Visible = seriesList.Count > 1;
        if (activeSeries < seriesList.Count)
            lblCurveList.BackColor = seriesList[activeSeries].LineColor;
        BackgroundImage = plotBitmap;
        Invalidate();
    }
    #endregion
}
