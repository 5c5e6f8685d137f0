using System.Drawing;
using Xunit;

/// <summary>
/// Tests of where the colour diagrams draw markers and which outline encloses a point.
/// </summary>
public class ColourDiagramTests
{
	/// <summary>Renders the chart and returns the mean pixel position of the colour, and its pixel count.</summary>
	private static PointF Find(ChromaticityChart chart, Color color, out int count)
	{
		chart.RenderChart();
		Bitmap image = (Bitmap)chart.BackgroundImage;
		float sumX = 0, sumY = 0;
		count = 0;
		// Only exact ARGB matches count, so blended edge pixels of a marker are left out.
		for (int y = 0; y < image.Height; y++)
			for (int x = 0; x < image.Width; x++)
				if (image.GetPixel(x, y).ToArgb() == color.ToArgb())
				{
					sumX += x;
					sumY += y;
					count++;
				}
		// With no matching pixel, count is 0 and both coordinates come out NaN.
		return new PointF(sumX / count, sumY / count);
	}

	[Fact]
	public void PointInsideLoadedOutlineIsNamedByIt()
	{
		using (CieChartControl chart = new CieChartControl())
		{
			chart.AddSeries("A", new[] { 0.30f, 0.40f, 0.35f }, new[] { 0.30f, 0.30f, 0.40f }, 3, true);
			chart.AddSeries("B", new[] { 0.50f, 0.60f, 0.60f, 0.50f }, new[] { 0.30f, 0.30f, 0.40f, 0.40f }, 4, true);
			chart.ShowSeries(true);
			chart.SetReferenceMode(true);
			Assert.Equal("A", chart.FindSeriesNameAt(0.35f, 0.33f));
			Assert.Equal("B", chart.FindSeriesNameAt(0.55f, 0.38f));
			// This point lies between the triangle and the square, inside neither.
			Assert.Equal(string.Empty, chart.FindSeriesNameAt(0.45f, 0.33f));
		}
	}

	[Fact]
	public void FittedViewBoundsHoldEveryMarker()
	{
		using (CieChartControl chart = new CieChartControl { Size = new Size(264, 261) })
		{
			float[,] points = { { 0.31f, 0.33f }, { 0.45f, 0.41f }, { 0.36f, 0.52f }, { 0.29f, 0.37f } };
			Color[] colors = { Color.Red, Color.Blue, Color.Lime, Color.Magenta };
			for (int i = 0; i < colors.Length; i++)
				chart.AddPoint(points[i, 0], points[i, 1], i.ToString(), true, colors[i]);
			// The bounds as MainForm's FitViewToData makes them: the markers' box with a 15 % margin.
			float margin = 0.15f;
			// The markers span x 0.29–0.45 (0.16) and y 0.33–0.52 (0.19). With a 15 % margin, x
			// starts at 0.29 − 0.024 = 0.266 and the width is 0.16·1.3 = 0.208.
			chart.SetViewBounds(new RectangleF(0.29f - 0.16f * margin, 0.33f - 0.19f * margin, 0.16f * (1 + 2 * margin), 0.19f * (1 + 2 * margin)));
			Assert.True(chart.IsZoomed());
			foreach (Color color in colors)
			{
				Find(chart, color, out int count);
				// At least 20 pixels of each colour means no marker is lost at the view's edge.
				Assert.True(count >= 20, color.Name + " " + count);
			}
		}
	}

	[Fact]
	public void MarkerPixelMapsBackToItsCoordinates()
	{
		ChromaticityChart[] charts = { new CieChartControl(), new ChartPanel() };
		PointF[] points = { new PointF(0.3127f, 0.3290f), new PointF(0.1978f, 0.4683f) };
		RectangleF[] bounds = { new RectangleF(0.25f, 0.28f, 0.2f, 0.1f), new RectangleF(0.15f, 0.40f, 0.1f, 0.15f) };
		for (int i = 0; i < charts.Length; i++)
			using (ChromaticityChart chart = charts[i])
			{
				chart.Size = new Size(264, 261);
				chart.SetViewBounds(bounds[i]);
				chart.AddPoint(points[i].X, points[i].Y, string.Empty, true, Color.Magenta);
				PointF pixel = Find(chart, Color.Magenta, out int count);
				// Image rows grow downward, so y is measured from the view's bottom.
				float x = bounds[i].X + pixel.X * bounds[i].Width / chart.ClientSize.Width;
				float y = bounds[i].Bottom - pixel.Y * bounds[i].Height / chart.ClientSize.Height;
				// The tolerance is one pixel's share of the view on each side.
				Assert.InRange(x, points[i].X - bounds[i].Width / 264, points[i].X + bounds[i].Width / 264);
				Assert.InRange(y, points[i].Y - bounds[i].Height / 261, points[i].Y + bounds[i].Height / 261);
			}
	}
}
