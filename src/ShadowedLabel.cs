/*
 * Label that paints its own text over a cached shadow bitmap. UpdateShadow renders the text in
 * shadow colours into a bitmap the size of the client area. It keeps that bitmap until the bounds
 * change or it is marked dirty, and Resize and the Font setter both ask for this update. OnPaint
 * draws the bitmap first, widens the padding on the side chosen by shadowPosition, then places the
 * text by TextAlign, so the unpadded shadow shows on that side. A disabled label draws its text at
 * reduced alpha but keeps the shadow opaque.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

public sealed partial class ShadowedLabel : Label
{
	/// <summary>
	/// Selects the side whose padding OnPaint widens, by shadowOffsetX for Left or Right and by
	/// shadowOffsetY for Top or Bottom; the offsets never move the shadow itself.
	/// </summary>
	private ShadowedLabel.ShadowPosition shadowPosition = ShadowedLabel.ShadowPosition.Left;

	private int shadowOffsetY = 5;

	private int shadowOffsetX = 5;

	/// <summary>
	/// Number of layers for the Soft style, read as at least 1.
	/// </summary>
	private int shadowDepth = 3;

	private Color shadowColor = SystemColors.ControlDark;

	private Color shadowEdgeColor = Color.DarkGray;

	private Font textFont = SystemFonts.DefaultFont;

	/// <summary>
	/// Left unset, so it starts at Solid, the enum's zero value, and a single layer is drawn.
	/// </summary>
	private ShadowedLabel.ShadowStyle shadowStyle;

	private Bitmap textBitmap;

	private Bitmap shadowBitmap;

	private bool paintEnabled;

	/// <summary>
	/// Forces the next UpdateShadow to rebuild even when the bounds still match lastBounds.
	/// </summary>
	private bool shadowDirty;

	/// <summary>
	/// Client rectangle at the last rebuild; a different rectangle means the bitmap no longer fits.
	/// </summary>
	private Rectangle lastBounds;

	private IContainer components;

	/// <summary>
	/// Kept in textFont instead of the base Label font, so OnPaint and UpdateShadow measure and
	/// draw with this value; the setter requests a shadow update and a repaint.
	/// </summary>
	public override Font Font
	{
		get
		{
			return this.textFont;
		}
		set
		{
			this.textFont = value;
			this.UpdateShadow();
			this.Invalidate();
		}
	}

	public ShadowedLabel()
	{
		this.InitializeComponent();
		// UserPaint and AllPaintingInWmPaint hand all drawing to OnPaint, transparent back colours
		// become allowed, and double buffering keeps the two-step paint from flickering.
		this.SetStyle(ControlStyles.UserPaint, true);
		this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		this.DoubleBuffered = true;
		this.lastBounds = base.ClientRectangle;
		this.paintEnabled = true;
		// Starting dirty makes the first UpdateShadow build the bitmap even though lastBounds
		// already equals the client rectangle.
		this.shadowDirty = true;
		base.Resize += this.UpdateShadow;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		// Enabled text is opaque; disabled text is drawn at alpha 100 out of 255.
		int alpha = base.Enabled ? 255 : 100;
		Padding padding = base.Padding;
		if (!this.paintEnabled)
		{
			return;
		}

		// The first paint builds the bitmap on demand if no resize has done so yet.
		if (this.shadowBitmap == null)
		{
			this.shadowDirty = true;
			this.UpdateShadow();
		}

		Graphics graphics = e.Graphics;
		graphics.DrawImageUnscaled(this.shadowBitmap, 0, 0);
		checked
		{
			// Only one side is widened: with Left, shadowOffsetX 5 and zero padding, left-aligned
			// text moves to x = 5 while the shadow stays at x = 0.
			if (this.shadowPosition == ShadowedLabel.ShadowPosition.Left)
			{
				padding.Left += this.shadowOffsetX;
			}
			else
			{
				if (this.shadowPosition == ShadowedLabel.ShadowPosition.Right)
				{
					padding.Right += this.shadowOffsetX;
				}
				else
				{
					if (this.shadowPosition == ShadowedLabel.ShadowPosition.Top)
					{
						padding.Top += this.shadowOffsetY;
					}
					else
					{
						if (this.shadowPosition == ShadowedLabel.ShadowPosition.Bottom)
						{
							padding.Bottom += this.shadowOffsetY;
						}
					}
				}
			}

			// Each branch positions the text from this measured size. For MiddleLeft, a
			// 13-pixel-high line in a 31-pixel client lands at 31 / 2 - 6.5 = 15 - 6.5 = 8.5,
			// because the height is divided as an integer.
			SizeF sizeF = graphics.MeasureString(this.Text, this.Font);
			using SolidBrush solidBrush = new SolidBrush(Color.FromArgb(alpha, this.ForeColor));
			if (this.TextAlign == ContentAlignment.MiddleLeft)
			{
				graphics.DrawString(this.Text, this.textFont, solidBrush, (float)padding.Left, (float)(this.ClientRectangle.Height / 2) - sizeF.Height / 2f);
			}
			else
			{
				if (this.TextAlign == ContentAlignment.MiddleRight)
				{
					graphics.DrawString(this.Text, this.textFont, solidBrush, unchecked((float)this.ClientRectangle.Width - (float)padding.Right - sizeF.Width), (float)(padding.Top + (this.ClientRectangle.Height - padding.Top - padding.Bottom) / 2) - sizeF.Height / 2f - (float)padding.Bottom);
				}
				else
				{
					if (this.TextAlign == ContentAlignment.TopLeft)
					{
						graphics.DrawString(this.Text, this.textFont, solidBrush, (float)padding.Left, (float)padding.Top);
					}
					else
					{
						if (this.TextAlign == ContentAlignment.TopCenter)
						{
							graphics.DrawString(this.Text, this.textFont, solidBrush, unchecked((float)padding.Left + unchecked((float)(this.ClientRectangle.Width - padding.Left - padding.Right) - sizeF.Width) / 2f) - (float)padding.Right, (float)padding.Top);
						}
						else
						{
							if (this.TextAlign == ContentAlignment.TopRight)
							{
								graphics.DrawString(this.Text, this.textFont, solidBrush, unchecked((float)this.ClientRectangle.Width - (float)padding.Right - sizeF.Width), (float)padding.Top);
							}
							else
							{
								if (this.TextAlign == ContentAlignment.BottomLeft)
								{
									graphics.DrawString(this.Text, this.textFont, solidBrush, (float)padding.Left, unchecked((float)this.ClientRectangle.Height - (float)padding.Bottom) - sizeF.Height);
								}
								else
								{
									if (this.TextAlign == ContentAlignment.BottomCenter)
									{
										graphics.DrawString(this.Text, this.textFont, solidBrush, (float)padding.Left + unchecked((float)(this.ClientRectangle.Width - padding.Left - padding.Right) - sizeF.Width) / 2f - (float)padding.Right, unchecked((float)this.ClientRectangle.Height - (float)padding.Bottom) - sizeF.Height);
									}
									else
									{
										if (this.TextAlign == ContentAlignment.BottomRight)
										{
											graphics.DrawString(this.Text, this.textFont, solidBrush, unchecked((float)this.ClientRectangle.Width - (float)padding.Right - sizeF.Width), unchecked((float)this.ClientRectangle.Height - (float)padding.Bottom) - sizeF.Height);
										}
										else
										{
											// The one remaining value, MiddleCenter, centres the
											// text within the padded area and adds 1 pixel. Width
											// 100, left padding 5, right 0 and text width 40 give
											// 95 / 2 = 47, then 47 - 20 + 5 + 1 = 33.
											graphics.DrawString(this.Text, this.textFont, solidBrush, (float)((this.ClientRectangle.Width - padding.Left - padding.Right) / 2) - sizeF.Width / 2f + (float)padding.Left + 1f, (float)((this.ClientRectangle.Height - padding.Top - padding.Bottom) / 2) - sizeF.Height / 2f + (float)padding.Top);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public enum ShadowPosition
	{
		Left,
		Right,
		Top,
		Bottom
	}

	public enum ShadowStyle
	{
		Solid,
		Soft
	}

	private void InitializeComponent()
	{
		this.components = new Container();
	}

	/// <summary>
	/// Adapter that lets the parameterless rebuild be attached to the Resize event.
	/// </summary>
	private void UpdateShadow(object sender, EventArgs e)
	{
		this.UpdateShadow();
	}

	/// <summary>
	/// Rebuilds the shadow at client size: the text at its unpadded place in shadowColor, drawn
	/// shadowDepth times towards shadowEdgeColor when the style is Soft. OnPaint pads the real text
	/// away from the shadow side, so the shadow shows there.
	/// </summary>
	private void UpdateShadow()
	{
		// Skips the rebuild when nothing asked for one, a bitmap exists and the client rectangle
		// is unchanged.
		if (!this.shadowDirty && this.shadowBitmap != null && this.lastBounds == base.ClientRectangle)
		{
			return;
		}
		// Bitmap rejects a zero width or height, so a collapsed label still gets a 1 by 1 bitmap.
		Size size = new Size(Math.Max(1, base.ClientRectangle.Width), Math.Max(1, base.ClientRectangle.Height));
		// The old bitmap is disposed before it is replaced, which releases its GDI+ memory.
		this.shadowBitmap?.Dispose();
		this.shadowBitmap = new Bitmap(size.Width, size.Height);
		using (Graphics graphics = Graphics.FromImage(this.shadowBitmap))
		{
			graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
			SizeF textSize = graphics.MeasureString(this.Text, this.textFont);
			PointF origin = new PointF(base.Padding.Left, (size.Height - textSize.Height) / 2f);
			int layers = this.shadowStyle == ShadowedLabel.ShadowStyle.Soft ? Math.Max(1, this.shadowDepth) : 1;
			// Layers are drawn from the farthest in, each offset right and down by its own index
			// whatever shadowPosition is. With Soft and depth 3, layers 2, 1 and 0 get shares 1,
			// 0.5 and 0. The far layer is therefore shadowEdgeColor, and the nearest, in
			// shadowColor, ends up on top.
			for (int layer = layers - 1; layer >= 0; layer--)
			{
				float share = layers == 1 ? 0f : (float)layer / (layers - 1);
				// The three-argument FromArgb gives an opaque colour.
				Color color = Color.FromArgb(
					(int)(this.shadowColor.R + (this.shadowEdgeColor.R - this.shadowColor.R) * share),
					(int)(this.shadowColor.G + (this.shadowEdgeColor.G - this.shadowColor.G) * share),
					(int)(this.shadowColor.B + (this.shadowEdgeColor.B - this.shadowColor.B) * share));
				using (SolidBrush brush = new SolidBrush(color))
				{
					graphics.DrawString(this.Text, this.textFont, brush, origin.X + layer, origin.Y + layer);
				}
			}
		}
		// Recording the bounds and clearing the flag is what lets the next call return early.
		this.lastBounds = base.ClientRectangle;
		this.shadowDirty = false;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}

		base.Dispose(disposing);
	}
}
