/*
 * Draws an animated pointer: a ring of dots around a target rectangle, with one dot lit and the
 * rest fading behind it, plus a text tip on a coloured box below the ring. A WinForms timer moves
 * the lit dot one step per tick and invalidates the control. The Set* methods only store a value
 * and raise needsRebuild. The next paint redraws the static frame bitmap, and in transparent mode
 * it also clips the control's Region to the dots and the label box. Every paint copies that frame
 * into a second buffer, draws the dots there with alpha by their age, and blits the buffer to the
 * screen. PointAt sizes and places the panel around a target, then shows it and starts the timer;
 * HidePointer stops the timer and hides the panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

public sealed partial class AnimatedPanel : UserControl
{
    /// <summary>
    /// When true, DrawFrame sets the control's Region to the union of the label box and the dot
    /// squares, so the parent shows through everywhere else.
    /// </summary>
    private bool isTransparent = false;

    private bool fillParent = false;
    /// <summary>
    /// Static layer holding the background, the label box and the text; it is recreated only when
    /// needsRebuild is set or it is null.
    /// </summary>
    private Bitmap frameBitmap;
    private Bitmap backBitmap;
    private Bitmap maskBitmap;
    /// <summary>
    /// Composite for one step: frameBitmap copied in, then the dots for the current frameIndex; it
    /// is recreated together with frameBitmap at the same size.
    /// </summary>
    private Bitmap bufferBitmap;

    private Point lastPosition;
    /// <summary>
    /// Index of the lit dot; the tick handler and SetStepCount keep it in 0..stepCount-1.
    /// </summary>
    private int frameIndex = 0;
    /// <summary>
    /// OnPaint draws nothing until the constructor sets this as one of its last steps.
    /// </summary>
    private bool paintEnabled = false;
    /// <summary>
    /// Raised by every setter that changes looks or geometry; DrawFrame clears it once the frame
    /// bitmap and Region are rebuilt.
    /// </summary>
    private bool needsRebuild = true;
    private bool isLoaded;
    private Rectangle clientBounds;
    /// <summary>
    /// Several saved* fields get a copy of the value in the Set* wrappers below, at the same time
    /// as the matching control property is set.
    /// </summary>
    private bool savedAllowDrop;
    private AnchorStyles savedAnchor;
    private bool savedAutoScroll;
    private Size savedAutoScrollMargin;
    private Size savedAutoScrollMinSize;
    private bool savedAutoSize;
    private AutoSizeMode savedAutoSizeMode;
    private bool savedAutoValidateEnabled;
    private Color savedBackColor;
    private BorderStyle labelBorderStyle;
    private bool savedCausesValidation;
    private ContextMenuStrip savedContextMenuStrip;
    private Cursor savedCursor;
    private DockStyle savedDock;
    private bool savedEnabled;
    private Font savedFont;
    private Color savedForeColor;
    private ImeMode savedImeMode;
    private Size savedMaximumSize;
    private Size savedMinimumSize;
    private RightToLeft savedRightToLeft;
    private int savedTabIndex;
    private bool savedTabStop;
    private object savedTag;
    private bool savedUseWaitCursor;
    private IContainer components;

    private DisplayMode displayMode = DisplayMode.Dots;
    private Point offset = new Point(0, 0);
    private int elementSize = 30;
    /// <summary>
    /// Sets the dot size through DotSize, 2 * lineWidth + 2, so the default 3 gives dots 8 pixels
    /// across.
    /// </summary>
    private int lineWidth = 3;
    private Color panelColor = Color.White;
    private Color indicatorColor = Color.Orange;
    private string labelText = "0pt";
    private Font textFont = DefaultFont;
    private Color textColor = Color.White;
    private bool showText = true;
    /// <summary>
    /// Centre of the ring in client coordinates: half the panel width across and half of
    /// indicatorHeight down, so the label area below the ring does not move it.
    /// </summary>
    private Point center = new Point(150, 150);
    /// <summary>
    /// Outer box of the ring: the target size plus a margin on each side; dot centres sit half a
    /// dot inside this box.
    /// </summary>
    private int indicatorWidth = 100;
    private int indicatorHeight = 100;
    private System.Windows.Forms.Timer animationTimer = new System.Windows.Forms.Timer();
    private bool autoCenter = true;
    private bool circular = true;
    /// <summary>
    /// Number of dots and of animation steps per turn; SetStepCount keeps it at 1 or more.
    /// </summary>
    private int stepCount = 12;

    public enum DisplayMode
    {
        Dots
    }

    public AnimatedPanel()
    {
        InitializeComponent();
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        DoubleBuffered = true;
        SetIndicatorColor(Color.Orange);
        // The panel starts in transparent mode, so its first rebuild clips it down to the dots and
        // the label box.
        UpdateTransparency(true);
        Visible = false;
        EnableAnimation(false);
        if (fillParent)
        {
            Left = 0;
            Top = 0;
            Width = Parent.Width;
            Height = Parent.Height;
        }
        clientBounds = ClientRectangle;
        // Set only after the styles, colours and bounds are in place, so an earlier paint returns
        // without drawing.
        paintEnabled = true;
        needsRebuild = true;
        Resize += new EventHandler(AnimatedPanel_Resize);
        animationTimer.Enabled = false;
        // At 50 ms per step and the default 12 dots, the lit dot goes once round the ring every
        // 600 ms.
        animationTimer.Interval = 50;
        animationTimer.Tick += new EventHandler(AnimationTimer_Tick);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Runs before anything else so that a move or resize is noticed even when no Resize event
        // came in.
        RebuildIfBoundsChanged();
        if (!paintEnabled)
        {
            return;
        }
        if (frameBitmap == null)
        {
            needsRebuild = true;
        }
        DrawFrame(e.Graphics);
    }

    private void InitializeComponent()
    {
        components = new Container();
        AutoScaleMode = AutoScaleMode.Font;
        Name = nameof(AnimatedPanel);
    }

    public void SetAnchorStyle(AnchorStyles anchor)
    {
        savedAnchor = anchor;
        Anchor = anchor;
    }

    public void SetScrollMargin(Size margin)
    {
        savedAutoScrollMargin = margin;
        AutoScrollMargin = margin;
    }

    public void SetScrollMinSize(Size size)
    {
        savedAutoScrollMinSize = size;
        AutoScrollMinSize = size;
    }

    public void SetSizeMode(AutoSizeMode mode)
    {
        savedAutoSizeMode = mode;
        AutoSizeMode = mode;
    }

    /// <summary>Frames the tip text with a border.</summary>
    public void SetShowBorder(bool show)
    {
        labelBorderStyle = show ? BorderStyle.FixedSingle : BorderStyle.None;
        needsRebuild = true;
    }

    /// <summary>Runs the dots on an ellipse around the target; otherwise on its rectangle.</summary>
    public void SetCircular(bool on)
    {
        circular = on;
        needsRebuild = true;
    }

    public void SetIndicatorColor(Color color)
    {
        indicatorColor = color;
        needsRebuild = true;
    }

    public void SetInnerColor(Color color)
    {
        panelColor = color;
        needsRebuild = true;
    }

    public void SetSpokeWidth(int width)
    {
        lineWidth = width;
        needsRebuild = true;
    }

    public void SetLabelFont(Font font)
    {
        textFont = font;
        needsRebuild = true;
    }

    public void SetLabelColor(Color color)
    {
        textColor = color;
        needsRebuild = true;
    }

    public void SetLabelOffset(Point labelOffset)
    {
        offset = labelOffset;
        needsRebuild = true;
    }

    public void SetLabelText(string text)
    {
        labelText = text;
        needsRebuild = true;
    }

    /// <summary>Milliseconds between two animation steps.</summary>
    public void SetInterval(int interval)
    {
        // The WinForms Timer rejects an Interval below 1 with an ArgumentOutOfRangeException.
        animationTimer.Interval = interval;
    }

    /// <summary>Number of dots on the ring, one lit per step.</summary>
    public void SetStepCount(int count)
    {
        // A count of 0 or less becomes 1; frameIndex is then wrapped, for example index 9 under a
        // new count of 6 becomes 3.
        stepCount = Math.Max(1, count);
        frameIndex %= stepCount;
        needsRebuild = true;
    }

    public void EnableAnimation(bool on)
    {
        animationTimer.Enabled = on;
    }

    /// <summary>With transparency on, only the dots and the tip show; the rest shows the parent.</summary>
    public void UpdateTransparency(bool on)
    {
        isTransparent = on;
        needsRebuild = true;
        // Invalidate is needed so the next paint rebuilds and sets or clears the Region.
        Invalidate();
    }

    /// <summary>Rebuilds the frame when the panel has moved or changed size since the last one.</summary>
    private void RebuildIfBoundsChanged()
    {
        if (Location != lastPosition || ClientRectangle != clientBounds)
        {
            lastPosition = Location;
            clientBounds = ClientRectangle;
            needsRebuild = true;
        }
    }

    /// <summary>Sets the tip text.</summary>
    public void SetTipText(string text)
    {
        SetLabelText(text);
        // A hidden panel is not repainted here; its next paint after PointAt draws the new text.
        if (Visible)
        {
            Invalidate();
        }
    }

    /// <summary>
    /// Points at the rectangle at location (form coordinates) of the given size: the ring of dots
    /// runs around it and the tip text stands below it. The panel comes to the front, shows and runs.
    /// </summary>
    public void PointAt(Point location, int width, int height)
    {
        // With lineWidth 3 the margin is 8 + 4 = 12, so a 100 x 40 target gives a ring box of 124
        // x 64.
        int margin = DotSize() + 4;
        indicatorWidth = width + 2 * margin;
        indicatorHeight = height + 2 * margin;
        Size label = LabelSize();
        // The panel is as wide as the ring or as the label plus its horizontal offset, whichever
        // is larger; with a 160-wide label and the 124-wide ring it is 160.
        int panelWidth = Math.Max(indicatorWidth, label.Width + Math.Abs(offset.X));
        // The extra width is split evenly left and right, so the ring stays centred on the target:
        // in the 160 case X moves a further 18 pixels left, and the height adds the label below
        // the ring.
        Bounds = new Rectangle(location.X - margin - (panelWidth - indicatorWidth) / 2, location.Y - margin, panelWidth, indicatorHeight + label.Height + Math.Abs(offset.Y));
        center = new Point(Width / 2, indicatorHeight / 2);
        needsRebuild = true;
        // Brings the panel in front of its sibling controls so the ring is drawn over the target.
        BringToFront();
        Visible = true;
        EnableAnimation(true);
        Invalidate();
    }

    /// <summary>Stops the animation and hides the pointer.</summary>
    public void HidePointer()
    {
        EnableAnimation(false);
        Visible = false;
    }

    private int DotSize()
    {
        return 2 * lineWidth + 2;
    }

    private Size LabelSize()
    {
        // Gives no label area when the text is hidden or empty; otherwise the measured text is
        // padded by 8 pixels across and 4 down.
        if (!showText || string.IsNullOrEmpty(labelText))
        {
            return Size.Empty;
        }
        Size text = TextRenderer.MeasureText(labelText, textFont);
        return new Size(text.Width + 8, text.Height + 4);
    }

    private PointF DotPosition(int index)
    {
        // Index 0 is at minus a quarter turn, the top of the ring since screen y grows downward,
        // and indices run clockwise; with 12 steps index 3 is at angle 0, on the right.
        double angle = 2 * Math.PI * index / stepCount - Math.PI / 2;
        // The radii leave half a dot inside the ring box on each side, so no dot is cut off at the
        // panel edge.
        float rx = (indicatorWidth - DotSize()) / 2f;
        float ry = (indicatorHeight - DotSize()) / 2f;
        float x = (float)Math.Cos(angle);
        float y = (float)Math.Sin(angle);
        // At 45 degrees x and y are both about 0.707, the scale is about 1.414, and the dot lands
        // on the corner (1, 1) of the rectangle.
        if (!circular)
        {
            // Projects the ellipse point onto the rectangle around it.
            float scale = 1f / Math.Max(Math.Abs(x), Math.Abs(y));
            x *= scale;
            y *= scale;
        }
        return new PointF(center.X + x * rx, center.Y + y * ry);
    }

    private Rectangle LabelBounds()
    {
        Size label = LabelSize();
        // The label's top edge is at indicatorHeight plus offset.Y, right under the ring box; it
        // is centred on center.X and moved by offset.X.
        return new Rectangle(center.X - label.Width / 2 + offset.X, indicatorHeight + offset.Y, label.Width, label.Height);
    }

    /// <summary>
    /// Draws the ring of dots, the lit one in indicatorColor and the others fading behind it, and
    /// the tip text on an indicatorColor box below the ring.
    /// </summary>
    private void DrawFrame(Graphics target)
    {
        if (Width <= 0 || Height <= 0)
        {
            return;
        }
        int dot = DotSize();
        if (needsRebuild || frameBitmap == null)
        {
            // The old bitmaps are disposed before they are replaced, since a rebuild can happen on
            // every resize or setting change.
            frameBitmap?.Dispose();
            bufferBitmap?.Dispose();
            frameBitmap = new Bitmap(Width, Height);
            bufferBitmap = new Bitmap(Width, Height);
            Rectangle label = LabelBounds();
            using (Graphics graphics = Graphics.FromImage(frameBitmap))
            {
                graphics.Clear(panelColor);
                if (!label.IsEmpty)
                {
                    using (SolidBrush brush = new SolidBrush(indicatorColor))
                    {
                        graphics.FillRectangle(brush, label);
                    }
                    if (labelBorderStyle != BorderStyle.None)
                    {
                        graphics.DrawRectangle(Pens.Black, label.X, label.Y, label.Width - 1, label.Height - 1);
                    }
                    TextRenderer.DrawText(graphics, labelText, textFont, label, textColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
            if (isTransparent)
            {
                // Region starts from the label box and adds a square per dot; the extra pixel in
                // each square covers the truncation of the float dot position to int.
                Region shape = new Region(label);
                for (int i = 0; i < stepCount; i++)
                {
                    PointF p = DotPosition(i);
                    shape.Union(new Rectangle((int)(p.X - dot / 2f), (int)(p.Y - dot / 2f), dot + 1, dot + 1));
                }
                Region = shape;
            }
            else
            {
                // A null Region gives back the full rectangular control.
                Region = null;
            }
            needsRebuild = false;
        }
        // The buffer is refilled from frameBitmap on every paint, so the dots of the previous step
        // do not remain.
        using (Graphics graphics = Graphics.FromImage(bufferBitmap))
        {
            graphics.DrawImageUnscaled(frameBitmap, 0, 0);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            for (int i = 0; i < stepCount; i++)
            {
                // Age is how many steps ago dot i was lit; adding stepCount keeps the value
                // non-negative before the modulo.
                int age = (frameIndex - i + stepCount) % stepCount;
                // Alpha falls by 255 / min(stepCount, 12) per step of age, down to a floor of 40;
                // with 12 dots age 0 gives 255, age 1 gives 234 and age 11 would give 22, which is
                // raised to 40.
                int alpha = Math.Max(40, 255 - age * 255 / Math.Max(1, Math.Min(stepCount, 12)));
                PointF p = DotPosition(i);
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, indicatorColor)))
                {
                    graphics.FillEllipse(brush, p.X - dot / 2f, p.Y - dot / 2f, dot, dot);
                }
            }
        }
        target.DrawImageUnscaled(bufferBitmap, 0, 0);
    }

    private void AnimatedPanel_Resize(object sender, EventArgs e)
    {
        clientBounds = ClientRectangle;
        if (autoCenter)
        {
            // Keeps the ring centred on the new width; the vertical position depends only on
            // indicatorHeight.
            center = new Point(Width / 2, indicatorHeight / 2);
        }
        needsRebuild = true;
        Invalidate();
    }

    private void AnimationTimer_Tick(object sender, EventArgs e)
    {
        // Wraps from stepCount - 1 back to 0, and Invalidate triggers the paint that draws the new
        // step.
        frameIndex = (frameIndex + 1) % stepCount;
        Invalidate();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
