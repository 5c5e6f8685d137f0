/*
 * A user control that plots spectral series against wavelength, 380 to 780 by default, and reacts
 * to the mouse over its plot area. Series live in seriesList as SeriesData structs, each with its
 * own values, wavelength range and step, and marker ranges of indices. Mouse down and up inside
 * the plot area are replayed as moves. A move updates the cursor readout for the active series
 * when the tooltip label is visible, tracks whether the cursor sits in one of that series' marker
 * ranges, and hit-tests the lines through the colour of plotBitmap and linear interpolation. A
 * click selects the hovered line or clears the selection. Every change that alters the picture
 * ends in a call to RenderPlot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

[ToolboxBitmap(typeof(SpectrumChart), "logo_WLchart")]
public sealed partial class SpectrumChart : UserControl
{
    #region Graph properties
    protected Color textColor = Color.FromArgb(80, 80, 80);
    /// <summary>
    /// The value is kept in textColor rather than in the base control; setting it marks the plot
    /// for update and redraws at once, as BackColor does below.
    /// </summary>
    public override Color ForeColor
    {
        get { return textColor; }
        set { textColor = value; needsUpdate = true; RenderPlot(); }
    }
    /// <summary>
    /// OnMouseMove treats a plotBitmap pixel that matches this colour in any channel as not part of
    /// a line.
    /// </summary>
    protected Color borderColor = Color.FromArgb(190, 190, 190);
    protected Color backgroundColor = SystemColors.Control;
    public override Color BackColor
    {
        get { return backgroundColor; }
        set { backgroundColor = value; needsUpdate = true; RenderPlot(); }
    }
    protected bool showAxes = true;
    protected bool showGridLines = true;

    protected Font labelFont = new Font("Arial", 8, FontStyle.Regular);

    /// <summary>
    /// One plotted curve: point h of Values lies at StartWavelength + h * WavelengthStep, for h
    /// from 0 to PointCount - 1.
    /// </summary>
    private struct SeriesData
    {
        public string Units;
        public Color LineColor;
        public string Name;
        public double[] Values;
        public int PointCount;
        public double Offset;
        public double Gain;
        public double StartWavelength;
        public double EndWavelength;
        public double WavelengthStep;
        public bool IsVisible;
        /// <summary>
        /// Index ranges within Values; OnMouseMove checks them against the cursor index of the
        /// active series.
        /// </summary>
        public List<MarkerRange> Markers;
    }
    private struct TristimulusValues
    {
        public double TristimulusX;
        public double TristimulusY;
        public double TristimulusZ;
    }
    /// <summary>
    /// StartIndex and EndIndex are both inclusive; LabelIndex becomes activeMarkerLabel while the
    /// cursor is inside the range.
    /// </summary>
    private struct MarkerRange
    {
        public int StartIndex;
        public int LabelIndex;
        public int EndIndex;
    }
    private bool showTitle = true;
    private string titleText = string.Empty;
    private string unitsText = string.Empty;
    private double minValue;
    private double maxValue = 1.00;
    /// <summary>
    /// The cursor readout maps indices onto startWavelength..endWavelength of the chart, not onto
    /// each series' own range.
    /// </summary>
    private double startWavelength = 380.00;
    private double endWavelength = 780.00;
    public double Threshold = 42.00;
    private double scaleX;
    private double scaleY;
    private double stepSize;
    private int zoomFactor = 1;
    private double cursorWavelength;
    private double cursorValue;
    private bool isInitialized;
    /// <summary>
    /// Index into the active series' Values for the point under the mouse, set in OnMouseMove.
    /// </summary>
    private int cursorIndex;
    private int lineWidth = 3;
    private List<SeriesData> seriesList = new List<SeriesData>();
    private double yScale = 1D;
    private double yStep = 0.1F;
    private Color[] seriesColors = new Color[] { Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.Black, Color.White, Color.Magenta, Color.Cyan };
    /// <summary>
    /// Index of the series whose line is under the mouse, or -1 for none; recomputed on every mouse
    /// move.
    /// </summary>
    private int hoveredSeries = -1;
    /// <summary>
    /// Index of the series picked by a click, or -1 for none.
    /// </summary>
    private int selectedSeries = -1;
    /// <summary>
    /// LabelIndex of the marker range that holds the cursor, or -1 when the cursor is outside all
    /// of them.
    /// </summary>
    private int activeMarkerLabel = -1;
    private int gridDivisionsX = 1;
    private int gridDivisionsY = 1;
    private bool needsUpdate = true;
    #endregion

    #region Private variables
    private bool isZoomed = false;
    private bool isDragging = false;
    private double dragStartX;
    private double dragStartY;
    private System.Drawing.Point dragStart;
    private double zoomStart;
    private double zoomEnd;
    private bool wasEnabled;
    /// <summary>
    /// Series read by the cursor readout; OnMouseMove uses it to index seriesList, so it must stay
    /// below the series count.
    /// </summary>
    private int activeSeries;
    /// <summary>
    /// Whether the cursor was inside a marker range on the last move; only a change of this value
    /// leads to a redraw.
    /// </summary>
    private bool isInMarker = false;
    /// <summary>
    /// The plot area in client pixels; each mouse handler tests a point against plotLeft..plotLeft
    /// + plotWidth and plotTop..plotTop + plotHeight, left and top edges included, right and bottom
    /// edges excluded.
    /// </summary>
    private double plotLeft;
    private double plotTop;
    private double plotWidth;
    private double plotHeight;
    private bool showCursor = false;
    private int gridCount;
    private Bitmap backgroundBitmap;
    /// <summary>
    /// OnMouseMove reads pixels from it at mouse coordinates, so it must match the client area
    /// pixel for pixel.
    /// </summary>
    private Bitmap plotBitmap;
    private IContainer components;
    private Label lbltooltip;
    private Label lblWavelength;
    private Label lblValue;
    private Label lblTristimulusX;
    private Label lblTristimulusY;
    private Label lblTristimulusZ;
    private Label lblTitle;
    private Label lblUnits;
    private Label lblMinimum;
    private Label lblMaximum;
    #endregion

    #region Event handlers
    private RangeChangedEventHandler cursorDifferenceHandler;
    private RangeChangedEventHandler cursorRangeHandler;
    private MouseEventHandler curveListMouseHandler;
    #endregion

    #region CIE 1931 data
    /// <summary>
    /// Runs from 380 to 699 in steps of 1, so entry i is the wavelength 380 + i.
    /// </summary>
    internal static readonly float[] cieWavelengths = { 380, 381, 382, 383, 384, 385, 386, 387, 388, 389, 390, 391, 392, 393, 394, 395, 396, 397, 398, 399, 400, 401, 402, 403, 404, 405, 406, 407, 408, 409, 410, 411, 412, 413, 414, 415, 416, 417, 418, 419, 420, 421, 422, 423, 424, 425, 426, 427, 428, 429, 430, 431, 432, 433, 434, 435, 436, 437, 438, 439, 440, 441, 442, 443, 444, 445, 446, 447, 448, 449, 450, 451, 452, 453, 454, 455, 456, 457, 458, 459, 460, 461, 462, 463, 464, 465, 466, 467, 468, 469, 470, 471, 472, 473, 474, 475, 476, 477, 478, 479, 480, 481, 482, 483, 484, 485, 486, 487, 488, 489, 490, 491, 492, 493, 494, 495, 496, 497, 498, 499, 500, 501, 502, 503, 504, 505, 506, 507, 508, 509, 510, 511, 512, 513, 514, 515, 516, 517, 518, 519, 520, 521, 522, 523, 524, 525, 526, 527, 528, 529, 530, 531, 532, 533, 534, 535, 536, 537, 538, 539, 540, 541, 542, 543, 544, 545, 546, 547, 548, 549, 550, 551, 552, 553, 554, 555, 556, 557, 558, 559, 560, 561, 562, 563, 564, 565, 566, 567, 568, 569, 570, 571, 572, 573, 574, 575, 576, 577, 578, 579, 580, 581, 582, 583, 584, 585, 586, 587, 588, 589, 590, 591, 592, 593, 594, 595, 596, 597, 598, 599, 600, 601, 602, 603, 604, 605, 606, 607, 608, 609, 610, 611, 612, 613, 614, 615, 616, 617, 618, 619, 620, 621, 622, 623, 624, 625, 626, 627, 628, 629, 630, 631, 632, 633, 634, 635, 636, 637, 638, 639, 640, 641, 642, 643, 644, 645, 646, 647, 648, 649, 650, 651, 652, 653, 654, 655, 656, 657, 658, 659, 660, 661, 662, 663, 664, 665, 666, 667, 668, 669, 670, 671, 672, 673, 674, 675, 676, 677, 678, 679, 680, 681, 682, 683, 684, 685, 686, 687, 688, 689, 690, 691, 692, 693, 694, 695, 696, 697, 698, 699 };
    internal static readonly float[] cieX = { 0.174112F, 0.174088F, 0.174073F, 0.174057F, 0.174036F, 0.174008F, 0.173972F, 0.173932F, 0.173889F, 0.173845F, 0.173801F, 0.173754F, 0.173705F, 0.173655F, 0.173606F, 0.17356F, 0.173514F, 0.173468F, 0.173424F, 0.17338F, 0.173337F, 0.173291F, 0.173238F, 0.173174F, 0.173101F, 0.173021F, 0.172934F, 0.172843F, 0.172751F, 0.172662F, 0.172577F, 0.172489F, 0.172396F, 0.172296F, 0.172192F, 0.172087F, 0.171982F, 0.171871F, 0.171741F, 0.171587F, 0.171407F, 0.171206F, 0.170993F, 0.170771F, 0.170541F, 0.170301F, 0.17005F, 0.169786F, 0.169505F, 0.169203F, 0.168878F, 0.168525F, 0.168146F, 0.167746F, 0.167328F, 0.166895F, 0.166446F, 0.165977F, 0.165483F, 0.164963F, 0.164412F, 0.163828F, 0.16321F, 0.162552F, 0.161851F, 0.161105F, 0.16031F, 0.159466F, 0.158573F, 0.157631F, 0.156641F, 0.155605F, 0.154525F, 0.153397F, 0.152219F, 0.150985F, 0.149691F, 0.148337F, 0.146928F, 0.145468F, 0.14396F, 0.142405F, 0.140796F, 0.139121F, 0.137364F, 0.135503F, 0.133509F, 0.131371F, 0.129086F, 0.126662F, 0.124118F, 0.121469F, 0.118701F, 0.115807F, 0.112776F, 0.109594F, 0.106261F, 0.102776F, 0.099128F, 0.095304F, 0.091294F, 0.087082F, 0.08268F, 0.078116F, 0.073437F, 0.068706F, 0.063993F, 0.059316F, 0.054667F, 0.050031F, 0.045391F, 0.040757F, 0.036195F, 0.031756F, 0.027494F, 0.02346F, 0.019705F, 0.016268F, 0.013183F, 0.010476F, 0.008168F, 0.006285F, 0.004875F, 0.003982F, 0.003636F, 0.003859F, 0.004646F, 0.006011F, 0.007988F, 0.010603F, 0.01387F, 0.017766F, 0.022244F, 0.027273F, 0.03282F, 0.038852F, 0.045328F, 0.052177F, 0.059326F, 0.066716F, 0.074302F, 0.082053F, 0.089942F, 0.09794F, 0.106021F, 0.114161F, 0.122347F, 0.130546F, 0.138702F, 0.146773F, 0.154722F, 0.162535F, 0.170237F, 0.17785F, 0.185391F, 0.192876F, 0.200309F, 0.20769F, 0.21503F, 0.222337F, 0.22962F, 0.236885F, 0.244133F, 0.251363F, 0.258578F, 0.265775F, 0.272958F, 0.280129F, 0.287292F, 0.29445F, 0.301604F, 0.30876F, 0.315914F, 0.323066F, 0.330216F, 0.337363F, 0.344513F, 0.351664F, 0.358814F, 0.365959F, 0.373102F, 0.380244F, 0.387379F, 0.394507F, 0.401626F, 0.408736F, 0.415836F, 0.422921F, 0.429989F, 0.437036F, 0.444062F, 0.451065F, 0.458041F, 0.464986F, 0.471899F, 0.478775F, 0.485612F, 0.492405F, 0.499151F, 0.505845F, 0.512486F, 0.519073F, 0.5256F, 0.532066F, 0.538463F, 0.544787F, 0.551031F, 0.557193F, 0.563269F, 0.569257F, 0.575151F, 0.580953F, 0.58665F, 0.592225F, 0.597658F, 0.602933F, 0.608035F, 0.612977F, 0.617779F, 0.622459F, 0.627037F, 0.631521F, 0.6359F, 0.640156F, 0.644273F, 0.648233F, 0.652028F, 0.655669F, 0.659166F, 0.662528F, 0.665764F, 0.668874F, 0.671859F, 0.67472F, 0.677459F, 0.680079F, 0.682582F, 0.684971F, 0.68725F, 0.689426F, 0.691504F, 0.69349F, 0.695389F, 0.697206F, 0.698944F, 0.700606F, 0.702193F, 0.703709F, 0.705163F, 0.706563F, 0.707918F, 0.709231F, 0.7105F, 0.711724F, 0.712901F, 0.714032F, 0.715117F, 0.716159F, 0.717159F, 0.718116F, 0.719033F, 0.719912F, 0.720753F, 0.721555F, 0.722315F, 0.723032F, 0.723702F, 0.724328F, 0.724914F, 0.725467F, 0.725992F, 0.726495F, 0.726975F, 0.727432F, 0.727864F, 0.728272F, 0.728656F, 0.72902F, 0.729361F, 0.729678F, 0.729969F, 0.730234F, 0.730474F, 0.730693F, 0.730896F, 0.731089F, 0.73128F, 0.731467F, 0.73165F, 0.731826F, 0.731993F, 0.73215F, 0.7323F, 0.732443F, 0.732581F, 0.732719F, 0.732859F, 0.733F, 0.733142F, 0.733281F, 0.733417F, 0.733551F, 0.733683F, 0.733813F, 0.733936F, 0.734047F, 0.734143F, 0.734221F, 0.734286F, 0.734341F, 0.73439F, 0.734438F, 0.734482F, 0.734523F, 0.73456F, 0.734592F, 0.734621F, 0.734649F, 0.734673F, 0.73469F };
    internal static readonly float[] cieY = { 0.004964F, 0.004964F, 0.004973F, 0.004982F, 0.004986F, 0.004981F, 0.004964F, 0.004943F, 0.004926F, 0.004916F, 0.004915F, 0.004925F, 0.004937F, 0.004944F, 0.00494F, 0.004923F, 0.004895F, 0.004865F, 0.004836F, 0.004813F, 0.004797F, 0.004786F, 0.004779F, 0.004775F, 0.004774F, 0.004775F, 0.004781F, 0.004791F, 0.004799F, 0.004802F, 0.004799F, 0.004795F, 0.004796F, 0.004803F, 0.004815F, 0.004833F, 0.004855F, 0.004889F, 0.004939F, 0.00501F, 0.005102F, 0.005211F, 0.005334F, 0.00547F, 0.005621F, 0.005789F, 0.005974F, 0.006177F, 0.006398F, 0.006639F, 0.0069F, 0.007184F, 0.007491F, 0.007821F, 0.008175F, 0.008556F, 0.008964F, 0.009402F, 0.009865F, 0.010351F, 0.010858F, 0.011385F, 0.011937F, 0.01252F, 0.013137F, 0.013793F, 0.014491F, 0.015232F, 0.016015F, 0.01684F, 0.017705F, 0.018609F, 0.019556F, 0.020554F, 0.021612F, 0.02274F, 0.02395F, 0.025247F, 0.026635F, 0.028118F, 0.029703F, 0.031394F, 0.033213F, 0.035201F, 0.037403F, 0.039879F, 0.042692F, 0.045876F, 0.04945F, 0.053426F, 0.057803F, 0.062588F, 0.06783F, 0.073581F, 0.079896F, 0.086843F, 0.094486F, 0.102864F, 0.112007F, 0.121945F, 0.132702F, 0.144317F, 0.156866F, 0.17042F, 0.185032F, 0.200723F, 0.217468F, 0.235254F, 0.254096F, 0.274002F, 0.294976F, 0.316981F, 0.3399F, 0.363598F, 0.387921F, 0.412703F, 0.437756F, 0.462955F, 0.488207F, 0.513404F, 0.538423F, 0.563068F, 0.587116F, 0.610447F, 0.633011F, 0.654823F, 0.675898F, 0.69612F, 0.715342F, 0.733413F, 0.750186F, 0.765612F, 0.77963F, 0.792104F, 0.802926F, 0.812016F, 0.819391F, 0.825164F, 0.829426F, 0.832274F, 0.833803F, 0.83409F, 0.833289F, 0.831593F, 0.829178F, 0.826207F, 0.82277F, 0.818928F, 0.814774F, 0.810395F, 0.805864F, 0.801238F, 0.796519F, 0.791687F, 0.786728F, 0.781629F, 0.776399F, 0.771055F, 0.765595F, 0.76002F, 0.754329F, 0.748524F, 0.742614F, 0.736606F, 0.730507F, 0.724324F, 0.718062F, 0.711725F, 0.705316F, 0.698842F, 0.692308F, 0.685712F, 0.679063F, 0.672367F, 0.665628F, 0.658848F, 0.652028F, 0.645172F, 0.638287F, 0.631379F, 0.624451F, 0.617502F, 0.610542F, 0.603571F, 0.596592F, 0.589607F, 0.582618F, 0.575631F, 0.568649F, 0.561676F, 0.554714F, 0.547766F, 0.540837F, 0.53393F, 0.527051F, 0.520202F, 0.513389F, 0.506615F, 0.499887F, 0.493211F, 0.486591F, 0.480029F, 0.473527F, 0.467091F, 0.460725F, 0.454434F, 0.448225F, 0.442099F, 0.436058F, 0.430102F, 0.424232F, 0.418447F, 0.412758F, 0.40719F, 0.401762F, 0.396497F, 0.391409F, 0.386486F, 0.381706F, 0.377047F, 0.372491F, 0.368026F, 0.363665F, 0.359428F, 0.355331F, 0.351395F, 0.347628F, 0.344018F, 0.340553F, 0.337221F, 0.334011F, 0.330919F, 0.327947F, 0.325095F, 0.322362F, 0.319747F, 0.317249F, 0.314863F, 0.312586F, 0.310414F, 0.308342F, 0.306366F, 0.304479F, 0.302675F, 0.30095F, 0.299301F, 0.297725F, 0.296217F, 0.29477F, 0.293376F, 0.292027F, 0.290719F, 0.289453F, 0.288232F, 0.287057F, 0.285929F, 0.284845F, 0.283804F, 0.282806F, 0.28185F, 0.280935F, 0.280058F, 0.279219F, 0.27842F, 0.277662F, 0.276948F, 0.276282F, 0.27566F, 0.275078F, 0.27453F, 0.274008F, 0.273505F, 0.273025F, 0.272568F, 0.272136F, 0.271728F, 0.271344F, 0.27098F, 0.270639F, 0.270322F, 0.270031F, 0.269766F, 0.269526F, 0.269307F, 0.269104F, 0.268911F, 0.26872F, 0.268533F, 0.26835F, 0.268174F, 0.268007F, 0.26785F, 0.2677F, 0.267557F, 0.267419F, 0.267281F, 0.267141F, 0.267F, 0.266858F, 0.266719F, 0.266583F, 0.266449F, 0.266317F, 0.266187F, 0.266064F, 0.265953F, 0.265857F, 0.265779F, 0.265714F, 0.265659F, 0.26561F, 0.265562F, 0.265518F, 0.265477F, 0.26544F, 0.265408F, 0.265379F, 0.265351F, 0.265327F, 0.26531F };
    private static readonly double xyzToRgb11 = 2.041369;
    private static readonly double xyzToRgb12 = -0.5649464;
    private static readonly double xyzToRgb13 = -0.3446944;
    private static readonly double xyzToRgb21 = -0.969266;
    private static readonly double xyzToRgb22 = 1.8760108;
    private static readonly double xyzToRgb23 = 0.041556;
    private static readonly double xyzToRgb31 = 0.0134474;
    private static readonly double xyzToRgb32 = -0.1183897;
    private static readonly double xyzToRgb33 = 1.0154096;
    #endregion

    public SpectrumChart()
    {
        InitializeComponent();
        // Stores the starting state so OnEnabledChanged can tell a real change from a repeat.
        wasEnabled = Enabled;
        InitializeChart();
    }

    #region Layout methods
    protected override void OnEnabledChanged(EventArgs ev)
    {
        // Redraws only when Enabled differs from the last state seen.
        if (wasEnabled != Enabled)
        {
            wasEnabled = Enabled;
            RenderPlot();
        }

        base.OnEnabledChanged(ev);
    }
    #endregion // Layout methods

    #region Mouse events
    protected override void OnMouseDown(MouseEventArgs ev)
    {
        // Presses outside the plot area do not reach base.OnMouseDown, so MouseDown subscribers
        // only see presses inside it.
        if (ev.X >= plotLeft && ev.X < plotLeft + plotWidth && ev.Y >= plotTop && ev.Y < plotTop + plotHeight)
        {
            if (seriesList.Count > 0)
            {
                // The check uses the first series, not activeSeries; the move moves the cursor
                // readout and hover state to the pressed point.
                if (seriesList[0].PointCount > 0)
                {
                    this.OnMouseMove(ev);
                }
                base.OnMouseDown(ev);
            }
            else
            {
                base.OnMouseDown(ev);
            }
        }
    }
    protected override void OnMouseUp(MouseEventArgs ev)
    {
        // Same as OnMouseDown: releases outside the plot area raise no MouseUp event.
        if (ev.X >= plotLeft && ev.X < plotLeft + plotWidth && ev.Y >= plotTop && ev.Y < plotTop + plotHeight)
        {
            if (seriesList.Count > 0)
            {
                if (seriesList[0].PointCount > 0)
                {
                    this.OnMouseMove(ev);
                }
                base.OnMouseUp(ev);
            }
            else
            {
                base.OnMouseUp(ev);
            }
        }
    }
    protected override void OnMouseMove(MouseEventArgs ev)
    {
        int i;
        int h;
        double wavelength;
        double value;
        double nextWavelength;
        double prevWavelength;
        double interpolated;
        bool needsRender = false;

        // The readout runs only while lbltooltip is visible and at least one series exists; the
        // non-short-circuit & evaluates both sides.
        if ((lbltooltip.Visible & (seriesList.Count() > 0)))
        {
            if (seriesList[activeSeries].PointCount > 0 && ev.X >= plotLeft && ev.X < plotLeft + plotWidth && ev.Y >= plotTop && ev.Y < plotTop + plotHeight)
            {
                // Converts the mouse point into an index into the active series' Values.
                cursorIndex = GetDataIndex(ev.X, ev.Y);
                if (seriesList[activeSeries].IsVisible)
                {
                    // A hidden series reads as 0 at the cursor.
                    cursorValue = seriesList[activeSeries].Values[cursorIndex];
                }
                else
                {
                    cursorValue = 0;
                }
                // With 380 to 780 and 401 points each index is 1 nm apart, so index 150 gives 530;
                // the result is rounded to two decimals.
                cursorWavelength = Math.Round(startWavelength + cursorIndex * (endWavelength - startWavelength) / (seriesList[activeSeries].PointCount - 1), 2);
                UpdateTooltip();
                // The base MouseMove event is raised only on this path: tooltip visible, a series
                // present and the point inside the plot.
                base.OnMouseMove(ev);
                bool found = false;
                int labelIndex = -1;
                // The first range that holds the cursor index wins.
                for (i = 0; i <= seriesList[activeSeries].Markers.Count - 1; i++)
                {
                    MarkerRange marker = seriesList[activeSeries].Markers[i];
                    if (cursorIndex >= marker.StartIndex && cursorIndex <= marker.EndIndex)
                    {
                        found = true;
                        labelIndex = marker.LabelIndex;
                        break;
                    }
                }
                // Moving straight from one range into another leaves isInMarker true, so
                // activeMarkerLabel keeps its value in that case.
                if (found != isInMarker)
                {
                    isInMarker = found;
                    if (found && activeMarkerLabel != labelIndex)
                    {
                        activeMarkerLabel = labelIndex;
                        needsRender = true;
                    }
                    else if (!found)
                    {
                        activeMarkerLabel = -1;
                        needsRender = true;
                    }
                }
            }
        }
        int previousHovered = hoveredSeries;

        hoveredSeries = -1;
        // Line hit-testing runs only with two or more series and only inside the plot area.
        if (seriesList.Count > 1 && ev.X >= plotLeft && ev.X < plotLeft + plotWidth && ev.Y >= plotTop && ev.Y < plotTop + plotHeight)
        {
            // See if a plot line is nearby
            double bestDistance = 9.9E+100;
            Color pixel = plotBitmap.GetPixel(ev.X, ev.Y);
            // The pixel must differ from both backgroundColor and borderColor in each of R, G and
            // B; a pixel sharing any single channel value with either colour counts as empty.
            if (pixel.R != backgroundColor.R && pixel.G != backgroundColor.G && pixel.B != backgroundColor.B && pixel.R != borderColor.R && pixel.G != borderColor.G && pixel.B != borderColor.B)
            {
                // Maps x linearly onto the wavelength range and rounds to 0.1: with plotWidth 400,
                // 380 to 780 and x 150 pixels into the plot, the result is 530.0.
                wavelength = Math.Round((ev.X - plotLeft) * (endWavelength - startWavelength) / plotWidth + startWavelength, 1);
                // Maps y so that the top edge of the plot gives maxValue and the bottom edge gives
                // minValue.
                value = minValue + (plotHeight - ev.Y + plotTop) * (maxValue - minValue) / plotHeight;
                for (i = 0; i <= seriesList.Count - 1; i++)
                {
                    // Only visible series whose own wavelength range holds the mouse wavelength
                    // are tested.
                    if (seriesList[i].IsVisible && wavelength >= seriesList[i].StartWavelength && wavelength <= seriesList[i].EndWavelength)
                    {
                        // Finds the first point at or beyond the mouse wavelength; the segment
                        // from point h - 1 to point h then brackets it.
                        for (h = 1; h <= seriesList[i].PointCount - 1; h++)
                        {
                            nextWavelength = seriesList[i].StartWavelength + h * seriesList[i].WavelengthStep;
                            if (nextWavelength >= wavelength)
                            {
                                prevWavelength = seriesList[i].StartWavelength + (h - 1) * seriesList[i].WavelengthStep;
                                // Linear interpolation: values 0.2 at 530 and 0.4 at 531 give 0.3
                                // at 530.5.
                                interpolated = seriesList[i].Values[h - 1] + (seriesList[i].Values[h] - seriesList[i].Values[h - 1]) * ((wavelength - prevWavelength) / (nextWavelength - prevWavelength));
                                double distance = Math.Abs(interpolated - value);
                                // The tolerance is relative to the size of the value: with
                                // interpolated 0.5 or -0.5 the gap must be under 0.04. At exactly
                                // zero the ratio is Infinity or NaN and always fails.
                                if (distance < bestDistance && distance / Math.Abs(interpolated) < 0.08D)
                                {
                                    bestDistance = distance;
                                    // A later series replaces an earlier one only with a strictly
                                    // smaller gap, so on a tie the earlier series stays hovered.
                                    hoveredSeries = i;
                                }
                                // Each series is checked against one segment only, the first that
                                // reaches the mouse wavelength.
                                break;
                            }
                        }
                    }
                }
            }
        }

        // The non-short-circuit | evaluates both conditions; the redraw happens only when hover or
        // marker state changed.
        if ((hoveredSeries != previousHovered) | needsRender)
        {
            RenderPlot();
        }
    }
    protected override void OnClick(EventArgs ev)
    {
        // Clicking the line that is already selected takes neither branch and causes no redraw.
        if (hoveredSeries != -1 && hoveredSeries != selectedSeries)
        {
            selectedSeries = hoveredSeries;
            if (lbltooltip.Visible)
            {
                // The cursor readout follows the new selection only while the tooltip label is
                // shown.
                activeSeries = hoveredSeries;
            }
            RenderPlot();
        }
        else if (hoveredSeries == -1 && selectedSeries != -1)
        {
            // A click away from every line clears the selection, then falls back to series 0 when
            // that series is visible.
            selectedSeries = -1;
            if (seriesList[0].IsVisible)
            {
                selectedSeries = 0;
                activeSeries = 0;
            }
            RenderPlot();
        }
        base.OnClick(ev);
    }
    #endregion // Mouse events

    /// <summary>
    /// Dispose of all resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The font and both bitmaps are disposed on every call, whatever the value of disposing.
        labelFont.Dispose();
        plotBitmap.Dispose();
        backgroundBitmap.Dispose();
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
}
