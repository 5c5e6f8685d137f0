using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// PreviewForm's panel: a vertical colour-temperature scale with a marker at the value it was
/// given (ShowValue(int)), drawn into BackgroundImage.
/// </summary>
public sealed class TextPreviewPanel : UserControl
{
	private const int ScaleMin = 1000;
	private const int ScaleMax = 10000;

	private Font textFont = DefaultFont;

	/// <summary>
	/// -1 hides the marker. Render draws it only for values of 0 or more, so any negative value
	/// hides it.
	/// </summary>
	private int value = -1;

	public TextPreviewPanel()
	{
		DoubleBuffered = true;
		// The image is as large as the control, so every resize redraws it.
		Resize += (sender, e) => Render();
	}

	/// <summary>Shows the value on the scale.</summary>
	public void ShowValue(int value)
	{
		this.value = value;
		Render();
	}

	/// <summary>Font of the scale's numbers.</summary>
	public void SetTextFont(Font font)
	{
		textFont = font;
		Render();
	}

	/// <summary>Clears the marker.</summary>
	public void ClearMarker()
	{
		value = -1;
		Render();
	}

	/// <summary>
	/// Clamps to 1000–10000 K and maps linearly, 1000 at the bar's bottom and 10000 at its top. For
	/// a bar 200 px high, 5500 K gives (5500−1000)/9000 = 0.5, so y = Bottom − 100.
	/// </summary>
	private int ToY(int kelvin, Rectangle bar)
	{
		double share = (double)(Math.Min(Math.Max(kelvin, ScaleMin), ScaleMax) - ScaleMin) / (ScaleMax - ScaleMin);
		return bar.Bottom - (int)Math.Round(share * bar.Height);
	}

	private void Render()
	{
		// A Bitmap of zero width or height throws, so nothing is drawn until the control has a
		// size.
		if (Width <= 0 || Height <= 0)
		{
			return;
		}
		Bitmap bitmap = new Bitmap(Width, Height);
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			graphics.Clear(BackColor);
			// The 10 px inset above and below leaves room for the 1000 and 10000 labels, which are
			// centred on their ticks.
			Rectangle bar = new Rectangle(8, 10, 20, Height - 20);
			using (LinearGradientBrush brush = new LinearGradientBrush(bar, Color.FromArgb(170, 200, 255), Color.FromArgb(255, 140, 40), LinearGradientMode.Vertical))
			{
				graphics.FillRectangle(brush, bar);
			}
			graphics.DrawRectangle(Pens.Gray, bar);
			for (int kelvin = ScaleMin; kelvin <= ScaleMax; kelvin += 1000)
			{
				int y = ToY(kelvin, bar);
				graphics.DrawLine(Pens.Gray, bar.Right, y, bar.Right + 4, y);
				graphics.DrawString(kelvin.ToString(CultureInfo.CurrentCulture), textFont, Brushes.Black, bar.Right + 6, y - textFont.Height / 2);
			}
			if (value >= 0)
			{
				int y = ToY(value, bar);
				graphics.FillPolygon(Brushes.Black, new[] { new Point(bar.Left - 6, y - 4), new Point(bar.Left, y), new Point(bar.Left - 6, y + 4) });
				graphics.DrawLine(Pens.Black, bar.Left, y, bar.Right, y);
			}
		}
		// The old image is disposed only after the new one is assigned, so the control never holds
		// a disposed image.
		Image previous = BackgroundImage;
		BackgroundImage = bitmap;
		previous?.Dispose();
	}
}
