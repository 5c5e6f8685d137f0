using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Xunit;

/// <summary>Controls that no job shows, run or drawn on plain input.</summary>
public class ControlTests
{
	[Fact]
	public void BitmapPixelsReadsAndWritesTheRowsOfAPaddedBitmap()
	{
		// Three pixels at 24 bpp make 9 bytes a row, which the bitmap pads to 12.
		using (Bitmap bitmap = new Bitmap(3, 2, PixelFormat.Format24bppRgb))
		{
			bitmap.SetPixel(0, 1, Color.Red);
			BitmapPixels pixels = new BitmapPixels(bitmap);
			pixels.Lock();
			Assert.Equal(Color.Red.ToArgb(), pixels.GetPixel(0, 1).ToArgb());
			pixels.SetPixel(2, 1, Color.Blue);
			pixels.Unlock();
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, 1).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(2, 1).ToArgb());
		}
	}

	[Fact]
	public void ShadowedLabelDrawsBottomAlignedTextWholeAtTheBottom()
	{
		foreach (ContentAlignment align in new[] { ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight })
		{
			using (ShadowedLabel label = new ShadowedLabel { Size = new Size(200, 60), Text = "Ag", ForeColor = Color.Red, TextAlign = align })
			using (Bitmap image = new Bitmap(200, 60))
			using (Graphics graphics = Graphics.FromImage(image))
			{
				float height = graphics.MeasureString(label.Text, label.Font).Height;
				label.DrawToBitmap(image, new Rectangle(0, 0, 200, 60));
				int top = -1;
				for (int y = 0; y < 60 && top < 0; y++)
					for (int x = 0; x < 200; x++)
					{
						Color pixel = image.GetPixel(x, y);
						if (pixel.R > 200 && pixel.G < 100 && pixel.B < 100)
						{
							top = y;
							break;
						}
					}
				// The text box ends at the bottom edge, so its ink starts in the box's upper half.
				Assert.InRange(top, 60 - height, 60 - height / 2);
			}
		}
	}
}
