using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

public sealed partial class AnimatedPanel : UserControl
{
    private bool isTransparent = false;

    private bool fillParent = false;
    private Bitmap frameBitmap;
    private Bitmap backBitmap;
    private Bitmap maskBitmap;
    private Bitmap bufferBitmap;

    private Point lastPosition;
    private int frameIndex = 0;
    private bool paintEnabled = false;
    private bool needsRebuild = true;
    private bool isLoaded;
    private Rectangle clientBounds;
    private bool savedAllowDrop;
    private AnchorStyles savedAnchor;
    private bool savedAutoScroll;
    private Size savedAutoScrollMargin;
    private Size savedAutoScrollMinSize;
    private bool savedAutoSize;
    private AutoSizeMode savedAutoSizeMode;
    private bool savedAutoValidateEnabled;
    private Color savedBackColor;
    private BorderStyle savedBorderStyle;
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
    private int lineWidth = 3;
    private Color panelColor = Color.White;
    private Color indicatorColor = Color.Orange;
    private string labelText = "0pt";
    private Font textFont = DefaultFont;
    private Color textColor = Color.White;
    private bool showText = true;
    private Point center = new Point(150, 150);
    private int indicatorWidth = 100;
    private int indicatorHeight = 100;
    private System.Windows.Forms.Timer animationTimer = new System.Windows.Forms.Timer();
    private bool autoCenter = true;

    public AnimatedPanel()
    {
        InitializeComponent();
        // With AllPaintingInWmPaint, the background is erased inside WM_PAINT rather than
        // separately, which together with double buffering avoids flicker.
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        // Lets BackColor take an alpha below 255.
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        DoubleBuffered = true;
        SetIndicatorColor(Color.Orange);
        UpdateTransparency(true);
        Visible = false;
        EnableAnimation(false);
        // fillParent still holds its initial false here, so this block is skipped during
        // construction.
        if (fillParent)
        {
            Left = 0;
            Top = 0;
            Width = Parent.Width;
            Height = Parent.Height;
        }
        // Captured after any resizing above so that it matches the final client size.
        clientBounds = ClientRectangle;
        // Until this is set, OnPaint returns before drawing anything.
        paintEnabled = true;
        needsRebuild = true;
        Resize += new EventHandler(AnimatedPanel_Resize);
        animationTimer.Enabled = false;
        // 50 ms gives at most 20 frames per second. Tick runs on the UI thread.
        animationTimer.Interval = 50;
        animationTimer.Tick += new EventHandler(AnimationTimer_Tick);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Runs before the paintEnabled check, so it happens on every paint even while drawing is
        // off.
        UpdateTransparency();
        if (!paintEnabled)
        {
            return;
        }
        if (frameBitmap == null)
        {
            // With no frame bitmap yet, the next DrawFrame must rebuild it.
            needsRebuild = true;
        }
        DrawFrame();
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
