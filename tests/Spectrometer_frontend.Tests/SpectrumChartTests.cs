using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class SpectrumChartTests
{
	/// <summary>The chart as MainForm holds it: on a shown form, enabled, with the live curve added.</summary>
	private static SpectrumChart ShowChart(Form form, double[] values)
	{
		SpectrumChart chart = new SpectrumChart();
		// A fixed client size keeps the drawn layout the same from one run to the next.
		form.ClientSize = new Size(594, 261);
		chart.Dock = DockStyle.Fill;
		form.Controls.Add(chart);
		form.Show();
		chart.Enabled = true;
		// 41 samples over 380..780 give a 10 nm step, so sample 17 lies at 380 + 17 * 10 = 550,
		// the wavelength expected at 178.
		chart.AddSeries(values, values.Length, 380d, 780d, true, Color.Red, string.Empty);
		return chart;
	}

	private static void Mouse(SpectrumChart chart, string handler, int x, int y)
	{
		// The mouse handlers are protected, so they are invoked directly to drive the chart
		// without a real pointer.
		typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
	}

	/// <summary>Centre of the topmost run of red pixels in the drawn chart: the tip of the spike.</summary>
	private static Point SpikeTip(SpectrumChart chart)
	{
		Bitmap image = (Bitmap)chart.BackgroundImage;
		for (int y = 0; y < image.Height; y++)
		{
			int first = -1, last = -1;
			for (int x = 0; x < image.Width; x++)
				if (image.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
				{
					first = first < 0 ? x : first;
					last = x;
				}
			if (first >= 0)
				return new Point((first + last) / 2, y);
		}
		throw new InvalidOperationException();
	}

	private static double[] Spike()
	{
		double[] values = new double[41];
		values[17] = 1;
		return values;
	}

	[Fact]
	public void ReadoutFindsTheSampleDrawnUnderThePointer()
	{
		using (Form form = new Form())
		{
			SpectrumChart chart = ShowChart(form, Spike());
			chart.SetCursorShown(true);
			Point tip = SpikeTip(chart);
			// The readout goes by the column under the pointer, so 5 px below the tip still
			// selects sample 17.
			Mouse(chart, "OnMouseMove", tip.X, tip.Y + 5);
			Assert.Equal(1d, chart.GetCursorValue());
			Assert.Equal(550d, chart.GetCursorWavelength());
		}
	}

	[Fact]
	public void MovingACursorRaisesTheRangeEventWithBothCursors()
	{
		using (Form form = new Form())
		{
			SpectrumChart chart = ShowChart(form, Spike());
			RangeChangedEventArgs range = null;
			chart.AddCursorRangeHandler((sender, e) => range = e);
			chart.SetCursorsEnabled(true);
			Point tip = SpikeTip(chart);
			Mouse(chart, "OnMouseDown", tip.X, tip.Y + 5);
			Mouse(chart, "OnMouseUp", tip.X, tip.Y + 5);
			Assert.NotNull(range);
			// The 549..551 window allows for rounding between pixels and wavelengths.
			Assert.InRange(range.GetLower(), 549d, 551d);
			Assert.Equal(chart.GetLeftCursor(), range.GetLower());
			Assert.Equal(chart.GetRightCursor(), range.GetUpper());
		}
	}

	[Fact]
	public void FWHMOfAGaussianPeakIsWithinOneStep()
	{
		double sigma = 20;
		double[] values = new double[401];
		for (int i = 0; i < values.Length; i++)
			values[i] = Math.Exp(-Math.Pow(380 + i - 550, 2) / (2 * sigma * sigma));
		using (Form form = new Form())
		{
			SpectrumChart chart = ShowChart(form, values);
			RangeChangedEventArgs width = null;
			chart.AddCursorDifferenceHandler((sender, e) => width = e);
			chart.EnableFWHMAndPointerAxis(true);
			Assert.InRange(chart.GetSecondCursor() - chart.GetFirstCursor(), 2 * Math.Sqrt(2 * Math.Log(2)) * sigma - 1, 2 * Math.Sqrt(2 * Math.Log(2)) * sigma + 1);
			Assert.Equal(chart.GetFirstCursor(), width.GetLower());
			Assert.Equal(chart.GetSecondCursor(), width.GetUpper());
		}
	}

	[Fact]
	public void SavedImageIsAReadablePng()
	{
		// A GUID name keeps parallel runs from writing to the same file.
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
		using (Form form = new Form())
		{
			SpectrumChart chart = ShowChart(form, Spike());
			chart.SaveImage(path);
			using (Bitmap saved = new Bitmap(path))
			{
				// The image format is checked by its GUID, not by the file extension.
				Assert.Equal(ImageFormat.Png.Guid, saved.RawFormat.Guid);
				Assert.Equal(chart.ClientSize, saved.Size);
			}
		}
		// The file is deleted after the using, because an open Bitmap keeps its file locked.
		File.Delete(path);
	}
}
