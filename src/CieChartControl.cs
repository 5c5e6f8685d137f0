using System;
using System.Drawing;

/// <summary>
/// CIE 1931 (x, y) chromaticity diagram (MainForm.ViewPanel).
/// </summary>
public sealed class CieChartControl : ChromaticityChart
{
    public struct ChromaPoint
    {
        public float X;
        public float Y;
    }

    public CieChartControl() : base(false, new RectangleF(-0.05f, -0.05f, 0.85f, 0.95f))
    {
    }

    /// <summary>
    /// The vertices of loaded outline index.
    /// </summary>
    public ChromaPoint[] GetSeriesPoints(int index)
    {
        return Array.ConvertAll(SeriesVertices(index), p => new ChromaPoint { X = p.X, Y = p.Y });
    }
}
