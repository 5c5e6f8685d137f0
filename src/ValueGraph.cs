using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Bar graph of DataForm's 15 values, numbered 1 to 15, on a scale from 0 (or the lowest value)
/// to 100 (or the highest), with optional grid lines every tenth of the scale. It draws into
/// BackgroundImage and redraws when resized.
/// </summary>
public sealed class ValueGraph : UserControl
{
	/// <summary>
	/// SetValues keeps the caller's array itself. It needs at least one value, because
	/// RenderGraph's Min and Max throw on an empty array.
	/// </summary>
	private float[] values = new float[15];

	private Color lineColor = Color.Gray;

	private bool gridVisible;

	private Font axisFont = Control.DefaultFont;

	public void SetValues(float[] values)
	{
		this.values = values;
		RenderGraph();
	}

	public void SetLineColor(Color color)
	{
		lineColor = color;
		RenderGraph();
	}

	public void SetGridVisible(bool visible)
	{
		gridVisible = visible;
		RenderGraph();
	}

	public void SetAxisFont(Font font)
	{
		axisFont = font;
		RenderGraph();
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		RenderGraph();
	}

	private void RenderGraph()
	{
		const int left = 34, top = 8, right = 8, bottom = 20;
		// The margins hold the axis numbers (left) and the bar numbers (bottom). With no room left
		// for the plot, nothing is drawn.
		if (Width <= left + right || Height <= top + bottom)
		{
			return;
		}
		Bitmap image = new Bitmap(Width, Height);
		// The scale always spans 0 to 100 and widens to take values outside. For values from −20
		// to 130 the scale is −20..130, and toY(55) lands halfway down.
		float low = Math.Min(0f, values.Min()), high = Math.Max(100f, values.Max());
		float width = Width - left - right, height = Height - top - bottom;
		Func<float, float> toY = value => top + height * (high - value) / (high - low);
		using (Graphics g = Graphics.FromImage(image))
		using (Pen pen = new Pen(lineColor))
		using (Brush text = new SolidBrush(ForeColor))
		{
			g.Clear(BackColor);
			// Eleven levels at tenths of the scale, but only the even ones get a number. On 0..100
			// that gives 0, 20, …, 100.
			for (int i = 0; i <= 10; i++)
			{
				float value = low + (high - low) * i / 10f;
				if (gridVisible)
				{
					g.DrawLine(pen, left, toY(value), left + width, toY(value));
				}
				if (i % 2 == 0)
				{
					g.DrawString(Math.Round(value).ToString(), axisFont, text, 0f, toY(value) - axisFont.Height / 2f);
				}
			}
			// Each value gets an equal slot. The bar takes the middle 70 %, offset 15 % from the
			// slot's left.
			float slot = width / values.Length;
			for (int i = 0; i < values.Length; i++)
			{
				// Bars run from the zero line, so negative values hang below it. Min and Abs keep
				// the height positive either way.
				float y = toY(values[i]), zero = toY(0f);
				g.FillRectangle(Brushes.SteelBlue, left + slot * i + slot * 0.15f, Math.Min(y, zero), slot * 0.7f, Math.Abs(zero - y));
				g.DrawString((i + 1).ToString(), axisFont, text, left + slot * i + slot * 0.2f, top + height + 3f);
			}
			g.DrawRectangle(pen, left, top, width, height);
		}
		Image old = BackgroundImage;
		BackgroundImage = image;
		if (old != null)
		{
			old.Dispose();
		}
	}
}
