using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// A radio button drawn as a flat button with a rounded outline. The setters repaint only when the
/// value actually changes.
/// </summary>
public sealed class RoundedToggleButton : RadioButton
{
	public bool HoverEffect;

	public bool ShowBorder;

	public Color FillColor = Color.FromName(ResourceStrings.bpn(-838937974));

	public int CornerRadius = 2;

	public Color DisabledColor;

	private IContainer components;

	protected RadioButton InnerButton;

	public RoundedToggleButton()
	{
		InitializeComponent();
		Appearance = Appearance.Button;
		FlatStyle = FlatStyle.Flat;
		base.FlatAppearance.BorderSize = 0;
		// This overrides the field initializer, so the starting radius is 4, not 2.
		SetCornerRadius(4);
	}

	public AutoScaleMode GetAutoScaleMode()
	{
		return AutoScaleMode.None;
	}

	public void SetAutoScaleMode(AutoScaleMode mode)
	{
	}

	public int GetCornerRadius()
	{
		return CornerRadius;
	}

	public void SetCornerRadius(int radius)
	{
		if (CornerRadius != radius)
		{
			CornerRadius = radius;
			Invalidate();
		}
	}

	public Color GetFillColor()
	{
		return FillColor;
	}

	public void SetFillColor(Color color)
	{
		if (FillColor != color)
		{
			FillColor = color;
			Invalidate();
		}
	}

	public Color GetDisabledColor()
	{
		return DisabledColor;
	}

	public void SetDisabledColor(Color color)
	{
		if (DisabledColor != color)
		{
			DisabledColor = color;
			Invalidate();
		}
	}

	/// <summary>
	/// Drawing order matters because later draws overwrite earlier ones. The fill comes first, then
	/// base painting, then a 5 px stroke in the default back colour, then the border path on top.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics graphic = e.Graphics;
		using Pen pen = new Pen(base.FlatAppearance.BorderColor, base.FlatAppearance.BorderSize);
		using Pen pen1 = new Pen(Control.DefaultBackColor, 5f);
		using SolidBrush solidBrush = new SolidBrush(FillColor);
		// The rectangle is inset 1 px. A 100x30 client gives (1,1,98,28).
		Rectangle rectangle = new Rectangle(1, 1, checked(ClientRectangle.Width - 2), checked(ClientRectangle.Height - 2));
		using GraphicsPath graphicsPath = new GraphicsPath();
		// Nothing is drawn for an empty client area.
		if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
		{
			return;
		}
		if (!Enabled)
		{
			solidBrush.Color = GetDisabledColor();
		}
		graphic.SmoothingMode = SmoothingMode.AntiAlias;
		// With width 98 and radius 4, the top edge runs from x=4 to x=93 at y=2. The top-right arc
		// box starts at x=89 and is 8x8.
		graphicsPath.AddLine(GetCornerRadius(), 2, checked(checked(rectangle.Width - GetCornerRadius()) - 1), 2);
		checked {
			// Checked arithmetic throws OverflowException instead of wrapping.
			graphicsPath.AddArc(checked(rectangle.Width - CornerRadius * 2 - 1), 2, CornerRadius * 2, CornerRadius * 2, 270f, 90f);
		}
		checked {
			graphicsPath.AddArc(checked(checked(rectangle.Width - GetCornerRadius() * 2) - 1), checked(checked(rectangle.Height - GetCornerRadius() * 2) - 1), GetCornerRadius() * 2, GetCornerRadius() * 2, 0f, 90f);
		}
		checked {
			graphicsPath.AddArc(2, checked(checked(rectangle.Height - GetCornerRadius() * 2) - 1), GetCornerRadius() * 2, GetCornerRadius() * 2, 90f, 90f);
		}
		checked {
			graphicsPath.AddArc(2, 2, GetCornerRadius() * 2, GetCornerRadius() * 2, 180f, 90f);
		}
		// The region is made from the finished outline.
		using Region region = new Region(graphicsPath);
		graphic.FillRegion(solidBrush, region);
		base.OnPaint(e);
		graphic.DrawRectangle(pen1, rectangle);
		graphic.DrawPath(pen, graphicsPath);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		InnerButton = new RadioButton();
		SuspendLayout();
		InnerButton.Appearance = Appearance.Button;
		InnerButton.AutoSize = true;
		InnerButton.BackColor = Color.LightGray;
		InnerButton.FlatAppearance.BorderColor = Color.Silver;
		InnerButton.FlatAppearance.CheckedBackColor = Color.WhiteSmoke;
		InnerButton.FlatAppearance.MouseDownBackColor = SystemColors.Menu;
		InnerButton.FlatAppearance.MouseOverBackColor = SystemColors.Menu;
		InnerButton.FlatStyle = FlatStyle.Flat;
		InnerButton.Location = new Point(0, 0);
		InnerButton.Name = ResourceStrings.bpn(-838929307);
		InnerButton.Size = new Size(104, 24);
		InnerButton.TabIndex = 0;
		InnerButton.TabStop = true;
		InnerButton.Text = ResourceStrings.bpn(-838929307);
		InnerButton.UseVisualStyleBackColor = false;
		CheckAlign = ContentAlignment.MiddleCenter;
		base.FlatAppearance.BorderSize = 0;
		FlatStyle = FlatStyle.Flat;
		ResumeLayout(false);
	}
}
