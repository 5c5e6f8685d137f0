using System;
using System.Drawing;

/// <summary>
/// CIE 1976 (u', v') chromaticity diagram (MainForm.TerminalPanel).
/// </summary>
public sealed class ChartPanel : ChromaticityChart
{
    public struct ChartPoint
    {
        public float X;
        public float Y;
    }

    public ChartPanel() : base(true, new RectangleF(-0.05f, -0.05f, 0.7f, 0.7f))
    {
    }

    /// <summary>
    /// The vertices of loaded outline index.
    /// </summary>
    public ChartPoint[] GetSeriesPoints(int index)
    {
        return Array.ConvertAll(SeriesVertices(index), p => new ChartPoint { X = p.X, Y = p.Y });
    }
}
