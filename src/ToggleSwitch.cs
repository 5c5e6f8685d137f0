using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ToggleSwitch : UserControl
{
    private bool m_check, m_mouseDown, m_preventClick, m_preventCheck;
    private MouseButtons m_mouseDownButton;
    private IContainer components;
    private Font m_font = new Font(ResourceStrings.Get(-838976947), 8.25F, FontStyle.Regular);
    private Color m_foreColor = Color.Black;
    private Color m_borderLight = Color.FromArgb(255, 255, 255);
    private Color m_borderDark = Color.FromArgb(160, 160, 160);
    private Color m_backColor = SystemColors.Control;
    private Color m_backColorUnpressed = SystemColors.Control;
    private Color m_backcolorPressed = Color.FromArgb(241, 245, 162);
    private int m_borderRadius = 8;
    private string m_text = ResourceStrings.Get(-838937684);

    /// <summary>
    /// Constructor
    /// </summary>
    public ToggleSwitch()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Paint event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
        // The whole client area is cleared to BackColor first, so that color shows in the padding
        // and in the corners outside the rounded body.
        Graphics gr = e.Graphics;
        gr.Clear(m_backColor);

        // Pens for border
        using Pen borderPenDark = new Pen(m_borderDark);
        using Pen borderPenLight = new Pen(m_borderLight);

        // Brush for content area
        using Brush bodyBrush = new SolidBrush(m_check ? m_backcolorPressed : m_backColorUnpressed);

        // Make sure there's an area to paint
        if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
            return;

        // Draw border
        gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
        // Four quarter pies of size 2*radius form the rounded corners, with start angles 180 (top
        // left), 270 (top right), 0 (bottom right) and 90 (bottom left), each sweeping 90 degrees.
        gr.FillPie(bodyBrush, Padding.Left, Padding.Top, m_borderRadius * 2, m_borderRadius * 2, 180, 90);
        gr.FillPie(bodyBrush, ClientRectangle.Width - Padding.Right - m_borderRadius * 2, Padding.Top, m_borderRadius * 2, m_borderRadius * 2, 270, 90);
        gr.FillPie(bodyBrush, ClientRectangle.Width - Padding.Right - m_borderRadius * 2, ClientRectangle.Height - Padding.Bottom - m_borderRadius * 2, m_borderRadius * 2, m_borderRadius * 2, 0, 90);
        gr.FillPie(bodyBrush, Padding.Left, ClientRectangle.Height - Padding.Bottom - m_borderRadius * 2, m_borderRadius * 2, m_borderRadius * 2, 90, 90);

        // Two overlapping rectangles fill the rest of the body. With the default 193x59 size, zero
        // padding and radius 8, this one is x=8, width 177, height 59.
        gr.FillRectangle(bodyBrush, Padding.Left + m_borderRadius, Padding.Top, ClientRectangle.Width - Padding.Left - m_borderRadius * 2 - Padding.Right, ClientRectangle.Height - Padding.Top - Padding.Bottom);
        // With the same numbers this one is y=8, width 193, height 43, covering the sides between
        // the corner pies.
        gr.FillRectangle(bodyBrush, Padding.Left, Padding.Top + m_borderRadius, ClientRectangle.Width - Padding.Left - Padding.Right, ClientRectangle.Height - Padding.Top - Padding.Bottom - m_borderRadius * 2);

        SizeF size = gr.MeasureString(m_text, m_font);
        // The text starts one radius in from the left padding and is centred vertically. The first
        // term is integer division, so with height 59 and no padding a 13 px high text lands at 29
        // - 6.5 = 22.5.
        using Brush textBrush = new SolidBrush(m_foreColor);
        gr.DrawString(m_text, m_font, textBrush, m_borderRadius + Padding.Left, (ClientRectangle.Height - Padding.Bottom - Padding.Top) / 2 - size.Height / 2 + Padding.Top);

        // Smoothen
        gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        
        // Draw outside border
        gr.DrawArc(borderPenDark, Padding.Left, Padding.Top, m_borderRadius * 2, m_borderRadius * 2, 180, 90);
        // The top and left edges use the dark pen and the bottom and right edges use the light
        // pen. The top right and bottom left arcs are split at 45 degrees where the two colors
        // meet.
        gr.DrawLine(borderPenDark, Padding.Left + m_borderRadius, Padding.Top, ClientRectangle.Width - m_borderRadius - Padding.Right, Padding.Top);
        
        gr.DrawArc(borderPenDark, ClientRectangle.Width - Padding.Right - m_borderRadius * 2, Padding.Top, m_borderRadius * 2, m_borderRadius * 2, 270, 45);
        gr.DrawArc(borderPenLight, ClientRectangle.Width - Padding.Right - m_borderRadius * 2, Padding.Top, m_borderRadius * 2, m_borderRadius * 2, 270 + 45, 45);
        gr.DrawLine(borderPenLight, ClientRectangle.Width - Padding.Right, Padding.Top + m_borderRadius, ClientRectangle.Width - Padding.Right, ClientRectangle.Height - Padding.Bottom - m_borderRadius);

        gr.DrawArc(borderPenLight, ClientRectangle.Width - Padding.Right - m_borderRadius * 2, ClientRectangle.Height - Padding.Bottom - m_borderRadius * 2, m_borderRadius * 2, m_borderRadius * 2, 270 + 90, 90);
        gr.DrawLine(borderPenLight, Padding.Left + m_borderRadius, ClientRectangle.Height - Padding.Bottom, ClientRectangle.Width - Padding.Right - m_borderRadius, ClientRectangle.Height - Padding.Bottom);

        gr.DrawArc(borderPenLight, Padding.Left, ClientRectangle.Height - Padding.Bottom - m_borderRadius * 2, m_borderRadius * 2, m_borderRadius * 2, 90, 45);
        gr.DrawArc(borderPenDark, Padding.Left, ClientRectangle.Height - Padding.Bottom - m_borderRadius * 2, m_borderRadius * 2, m_borderRadius * 2, 90 + 45, 45);
        gr.DrawLine(borderPenDark, Padding.Left, Padding.Top + m_borderRadius, Padding.Left, ClientRectangle.Height - Padding.Bottom - m_borderRadius);
    }

    /// <summary>
    /// Gets/sets the background color of the area that isn't checked
    /// </summary>
    public override Color BackColor
    {
        // Paint reads this value only for the clear behind the body; the body color comes from
        // OnColor or OffColor.
        get
        {
            return m_backColor;
        }
        set
        {
            m_backColor = value;
            Invalidate();
            // Update repaints the invalidated area at once instead of waiting for the next paint
            // message.
            this.Update();
        }
    }

    /// <summary>
    /// Gets the color of the background of the user control when the control is not checked
    /// </summary>
    /// <returns></returns>
    public Color OffColor()
    {
        return m_backColorUnpressed;
    }

    /// <summary>
    /// Sets the background color of the user control when the control is not checked
    /// </summary>
    /// <param name="value"></param>
    public void OffColor(Color value)
    {
        m_backColorUnpressed = value;
        Invalidate();
        this.Update();
    }

    /// <summary>
    /// Gets the color of the background of the user control when the control is checked
    /// </summary>
    /// <returns></returns>
    public Color OnColor()
    {
        return m_backcolorPressed;
    }

    /// <summary>
    /// Sets the background color of the user control when the control is checked
    /// </summary>
    /// <param name="value"></param>
    public void OnColor(Color value)
    {
        m_backcolorPressed = value;
        Invalidate();
        this.Update();
    }

    /// <summary>
    /// Gets/sets the text of the control
    /// </summary>
    public override string Text
    {
        get
        {
            return m_text;
        }
        set
        {
            m_text = value;
            Invalidate();
            this.Update();
        }
    }

    /// <summary>
    /// Gets/sets the foreground color of the control
    /// </summary>
    public override Color ForeColor
    {
        get
        {
            return m_foreColor;
        }
        set
        {
            m_foreColor = value;
            Invalidate();
            this.Update();
        }
    }

    /// <summary>
    /// Gets the light border color
    /// </summary>
    /// <returns></returns>
    public Color ShadowColor()
    {
        return m_borderLight;
    }

    /// <summary>
    /// Sets the light border color
    /// </summary>
    /// <param name="value"></param>
    public void ShadowColor(Color value)
    {
        m_borderLight = value;
        Invalidate();
        this.Update();
    }

    /// <summary>
    /// Gets the dark border color
    /// </summary>
    /// <returns></returns>
    public Color BorderColor()
    {
        return m_borderDark;
    }

    /// <summary>
    /// Sets the dark border color
    /// </summary>
    /// <param name="value"></param>
    public void BorderColor(Color value)
    {
        m_borderDark = value;
        Invalidate();
        this.Update();
    }

    /// <summary>
    /// Gets the radius of the border that surrounds the control
    /// </summary>
    /// <returns></returns>
    public int CornerRadius()
    {
        return m_borderRadius;
    }

    /// <summary>
    /// Sets the radius of the border that surrounds the control
    /// </summary>
    /// <param name="value"></param>
    public void CornerRadius (int value)
    {
        // Any value is accepted. The paint code subtracts twice this radius, plus the padding,
        // from the client width and height.
        m_borderRadius = value;
        Invalidate();
        this.Update();
    }

    /// <summary>
    /// Gest the checked status of the control
    /// </summary>
    /// <returns></returns>
    public bool Checked()
    {
        return m_check;
    }

    /// <summary>
    /// Sets the checked status of the control
    /// </summary>
    /// <param name="value"></param>
    public void Checked(bool value)
    {
        // A repaint happens only when the state actually changes.
        if (m_check != value)
        {
            m_check = value;
            Invalidate();
            this.Update();
        }
    }

    /// <summary>
    /// Mouse down event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        // The button and the flags are reset on every press, so the click and double-click checks
        // below only look at the current press.
        m_mouseDownButton = e.Button;
        m_preventClick = false;
        m_preventCheck = false;
        base.OnMouseDown(e);
    }

    /// <summary>
    /// On click event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnClick(EventArgs e)
    {
        // Only a left-button press toggles the state. Other buttons still raise Click without
        // toggling.
        if (m_mouseDownButton == MouseButtons.Left)
        {
            // After a double click has been handled since the last press, this returns before
            // base.OnClick, so no Click event is raised.
            if (m_preventClick) return;
            // Marks that this press toggled, which makes OnDoubleClick return without raising
            // DoubleClick.
            m_preventCheck = true;
            m_check = !m_check;
            Invalidate();
            this.Update();
        }
        base.OnClick(e);
    }

    /// <summary>
    /// On double click event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnDoubleClick(EventArgs e)
    {
        if (m_preventCheck) return;
        m_preventClick = true;
        base.OnDoubleClick(e);
    }

    /// <summary>
    /// Mouse up event
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
    }

    /// <summary>
    /// Dispose method
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // The font comes from this instance's field initializer, so the control disposes it
        // itself.
        m_font.Dispose();
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Initializes the control
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // ToggleSwitch
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.DoubleBuffered = true;
        this.Name = ResourceStrings.Get(-838937709);
        this.Size = new Size(193, 59);
        this.ResumeLayout(false);
    }
}
