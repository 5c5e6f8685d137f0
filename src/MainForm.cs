/*
 * Composes each printed page of the form's measurement report in millimetres. At the top it draws
 * an optional header image, a logo, a title and a gray rule. On the first page it can add a typed
 * note, a snapshot of one panel and a chart. It then lays out the results grid as a table in
 * blocks of columns and ends with a footer rule carrying device details and the current date. The
 * constructor attaches DrawPrintPage to the print document. Between pages, printColumn records
 * where the table resumes; DrawPrintPage sets it when a block will not fit and resets it after the
 * last page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
    private string PendingStatusText = string.Empty;
    private int selectedIndex = -1;
    private List<string> recentCodes = new List<string>();
    private bool chartReady;
    private string lastStatus = string.Empty;
    private bool isPaused;
    /// <summary>
    /// Series whose titles and line colours label the table's value columns from grid column 2 on.
    /// Entry 0 heads grid column 2, entry 1 heads column 3, and so on.
    /// </summary>
    private List<DataSeries> columnSpecs = new List<DataSeries>();
    private Color[] palette = new Color[] { Color.Green, Color.Blue, Color.Orange, Color.Cyan, Color.Purple, Color.Olive, Color.Magenta, Color.Lime, Color.Plum, Color.Yellow, Color.DarkGreen, Color.Salmon, Color.Maroon, Color.Turquoise, Color.Violet, Color.LightBlue, Color.Fuchsia };
    /// <summary>
    /// Its PrintPage event is handled by DrawPrintPage, which the constructor attaches.
    /// </summary>
    private PrintDocument printDocument = new PrintDocument();
    private PrinterSettings printerSettings;
    // The first value column of the table on the page being printed; 1 on the first page.
    private int printColumn = 1;
    private bool diagramCollapsed;
    private System.Windows.Forms.Timer progressTimer = new System.Windows.Forms.Timer();
    private bool PendingAutoStart;
    private System.Windows.Forms.Timer autoTimer = new System.Windows.Forms.Timer();
    private System.Windows.Forms.Timer pollTimer = new System.Windows.Forms.Timer();
    private bool sentManualExposure;
    private decimal sentSpeed;
    private bool triggeredReply;
    private string receivedText = string.Empty;
    private Form ownerForm;
    private System.Windows.Forms.Timer idleTimer = new System.Windows.Forms.Timer();
    private int addedCount;
    private List<DataSeries> pendingColumns = new List<DataSeries>();
    private bool warnOfLowExposure = true;
    private ManualResetEvent frameTick = new ManualResetEvent(false);
    private ManualResetEvent pauseElapsed = new ManualResetEvent(false);
    private ManualResetEvent settingsChanged = new ManualResetEvent(false);
    private ManualResetEvent runFinished = new ManualResetEvent(false);
    private ManualResetEvent windowActive = new ManualResetEvent(false);
    private string typedSpeedText = string.Empty;
    private bool syncingSpeed;
    private Dictionary<string, int> rowIndexes = new Dictionary<string, int>();
    private bool escapePressed;
    private object[,] cellValues;
    private DataSeries baseSeries;
    private DataSeries footerColumn;
    private ToolTip hintTip = new ToolTip();
    private System.Windows.Forms.Timer countdownTimer = new System.Windows.Forms.Timer();
    private Bitmap cachedBackdrop;
    private bool backdropPending;
    private bool isLoaded;
    /// <summary>
    /// Set by the constructor to tick every 100 ms into ProcessDroppedFile; starting it is left to
    /// other code.
    /// </summary>
    private System.Windows.Forms.Timer dropTimer = new System.Windows.Forms.Timer();
    private string droppedPath = string.Empty;
    private bool dropBusy;
    private string helpFilePath = string.Empty;
    private string lastTopic = string.Empty;
    private IContainer components;
    private CommandForm SidePanel;
    private DataForm notes;
    private OptionsForm optionsForm;
    public DetailsPanel OptionsControl;
    private ChannelListForm chartWindow;
    private PreviewForm detailsForm;
    private DemoForm demoForm;
    private InfoForm previewForm;
    private ContentForm consoleForm;
    public bool DetailsPanelShown;
    private CieChartControl ViewPanel;
    private SpectrumChart ToolPanel;
    private Button runButton;
    private StatusStrip StatusBar;
    private ToolStripStatusLabel StatusMessageLabel;
    private ToolStripStatusLabel DeviceLabel;
    private ToolStripStatusLabel PortLabel;
    private ToolStripStatusLabel VersionLabel;
    private DataGridView resultsGrid;
    private Label differenceLabel;
    private ContextMenuStrip graphMenu;
    private ToolStripMenuItem exportMenuItem;
    private ContextMenuStrip headerContextMenu;
    private ToolStripMenuItem headerSortItem;
    private NumericUpDown SpeedInput;
    private CheckBox manualExposureCheckBox;
    private TrackBar SpeedTrackBar;
    private Label zoomValueLabel;
    private TrackBar stepTrackBar;
    private Label qualityValueLabel;
    private Label sizeLabel;
    private PictureBox logoPictureBox;
    private PictureBox previewPictureBox;
    private ToolStrip toolStrip;
    private ToolStripButton openButton;
    private ToolStripButton disconnectButton;
    private ToolStripSeparator separatorOne;
    private ToolStripButton openItem;
    private ToolStripSeparator separatorTwo;
    private ToolStripSeparator separatorThree;
    private ToolStripMenuItem fastModeItem;
    private ToolStripMenuItem rawMenuItem;
    private Button cancelButton;
    private ToolStripButton SaveToolButton;
    private ToolStripButton ViewToolButton;
    private GroupBox optionsGroup;
    private ToolStripSeparator separatorFour;
    private ToolStripButton printButton;
    private ToolStripButton RefreshToolButton;
    private ToolStripStatusLabel ChannelStatusLabel;
    private NumericUpDown averagesInput;
    private Label marginLabel;
    private ToolStripSeparator separatorFive;
    private NumericUpDown stepInput;
    private ToolStripMenuItem helpMenuItem;
    private ToolStripMenuItem aboutMenuItem;
    private CheckBox AutoStartCheckBox;
    private CheckBox absoluteCheckBox;
    private ComboBox orientationCombo;
    private Label baseFontLabel;
    private ComboBox countCombo;
    private Button calibrateButton;
    private ToolStripDropDownButton exportDropDown;
    private ToolStripMenuItem exportCsvItem;
    private ToolStripMenuItem saveSnapshotItem;
    private ToolStripMenuItem exportTextItem;
    private ToolStripSeparator separatorSix;
    private ToolStripMenuItem clearMenuItem;
    private ToolStripSeparator separatorSeven;
    private ToolStripSeparator separatorEight;
    private ToolStripButton referenceButton;
    private ChartPanel TerminalPanel;
    private ToolStripDropDownButton MenuDropDown;
    private ToolStripSeparator separatorNine;
    private ToolStripMenuItem listModeItem;
    private ToolStripMenuItem chartViewItem;
    private ToolStripSeparator separatorTen;
    private ToolStripMenuItem fitPageMenuItem;
    private ToolStripMenuItem actualSizeMenuItem;
    private ToolStripSeparator separatorEleven;
    private ToolStripSeparator separatorTwelve;
    private ToolStripMenuItem compactItem;
    private TableLayoutPanel layoutPanel;
    private Panel contentPanel;
    private ToolStripSeparator separatorThirteen;
    private ToolStripSeparator separatorFourteen;
    private ToolStripMenuItem printPreviewMenuItem;
    private ToolStripMenuItem firstSeriesMenuItem;
    private ToolStripMenuItem marginsMenuItem;
    private ToolStripMenuItem headerFooterMenuItem;
    private ToolStripSeparator separatorFifteen;
    private Button addButton;
    private ToolStripSeparator separatorSixteen;
    private ToolStripMenuItem gridMenuItem;
    private DataGridViewTextBoxColumn nameColumn;
    private DataGridViewTextBoxColumn valueColumn;
    private ToolStripDropDownButton tableDropDown;
    private ToolStripMenuItem cursorsItem;
    private ToolStripMenuItem fwhmItem;
    private ToolStripMenuItem cursorReadingItem;
    private ToolStripDropDownButton sortDropDown;
    private ToolStripMenuItem ResetMenuItem;
    private ToolStripMenuItem collapseItem;
    private ToolStripMenuItem compareMenuItem;
    private ToolStripMenuItem addMenuItem;
    private ToolStripStatusLabel InfoStatusLabel;
    private ToolStripDropDownButton ModeDropDown;
    private ToolStripMenuItem BootMenuItem;
    private ToolStripMenuItem UpdateMenuItem;
    private CheckBox seriesCheckBox;
    private Panel progressPanel;
    private Label progressLabel;
    private ProgressBar progressBar;
    private ProgressBar exportProgressBar;
    private Panel progressPanel2;
    private ProgressBar countdownBar;
    private Label countdownLabel;
    private GroupBox advancedGroup;
    private Label advancedLabel;
    private TrackBar indexBar;
    private Label infoLabel;
    private Label scaleLabel;
    private Label scaleValueLabel;
    private Label dpiLabel;
    private Button moveButton;
    private NumericUpDown scaleUpDown;
    private Button applyButton;
    private Label hintLabel;
    private Label versionLabel;
    private Button okButton;
    private Button cancelButton2;
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem trayShowItem;
    private ToolStripMenuItem trayHideItem;
    private ToolStripSeparator separatorSeventeen;
    private ToolStripMenuItem trayExitItem;
    private ToolStripMenuItem trayOpenItem;
    private ToolStripMenuItem trayRestartItem;
    private ToolStripMenuItem deleteMenuItem;
    private Button sidebarToggleButton;
    private ToolStripMenuItem renameMenuItem;
    private ImageList iconList;
    private ToolStripSeparator separatorEighteen;
    private ToolStripMenuItem iconSmallItem;
    private ToolStripMenuItem exportItem;
    private ToolStripMenuItem iconListItem;
    private ToolStripMenuItem iconDetailItem;
    private ToolStripMenuItem iconTileItem;
    private ToolStripMenuItem iconCustomItem;
    private ToolStripMenuItem iconResetItem;
    private ToolStripSeparator separatorNineteen;
    private ComboBox ModeComboBox;
    private ContextMenuStrip themeContextMenu;
    private ToolStripMenuItem themeLightItem;
    private ToolStripMenuItem themeDarkItem;
    private ToolStripMenuItem themeBlueItem;
    private ToolStripMenuItem themeGreenItem;
    private ToolStripMenuItem themeRedItem;
    private ToolStripMenuItem themeGrayItem;
    private ToolStripMenuItem themeSepiaItem;
    private ToolStripMenuItem themeContrastItem;
    private ToolStripMenuItem themeWarmItem;
    private ToolStripMenuItem themeCoolItem;
    private ToolStripMenuItem themeNoneItem;
    private ToolStripMenuItem themeCustomItem;
    private ToolStripMenuItem themeDefaultItem;
    private ToolStripSeparator separatorTwenty;
    private ToolStripMenuItem fontSmallItem;
    private ToolStripMenuItem fontLargeItem;
    private ToolStripSeparator separatorTwentyOne;
    private Label statusLabel;
    private ToolStripMenuItem fontBoldItem;
    private ToolStripMenuItem duplicateMenuItem;
    private ToolStripSeparator separatorTwentyTwo;
    private ToolStripMenuItem editMenuItem;
    private ToolStripMenuItem fontStrikeItem;
    private ToolStripSeparator separatorTwentyThree;
    private ToolStripMenuItem fontColorItem;
    private ToolStripSeparator separatorTwentyFour;
    private ToolStripMenuItem fillColorItem;
    private ToolStripMenuItem borderColorItem;
    private ToolStripMenuItem textColorItem;
    private ToolStripSeparator separatorTwentyFive;
    private ToolStripMenuItem alignLeftItem;
    private ToolStripMenuItem alignCenterItem;
    private ToolStripMenuItem alignRightItem;
    private ToolStripMenuItem alignJustifyItem;
    private ToolStripMenuItem alignTopItem;
    private ToolStripSeparator separatorTwentySix;
    private ToolStripMenuItem autoScaleMenuItem;
    private ToolStripSeparator separatorTwentySeven;
    private Panel overlayPanel;
    private Label overlayLabel;
    private ToolStripMenuItem sideShowItem;
    private ToolStripMenuItem sideHideItem;
    private ToolStripDropDownButton filterDropDown;
    private ToolStripMenuItem filterAllItem;
    private ToolStripMenuItem filterNoneItem;
    private ToolStripMenuItem filterCustomItem;
    private ToolStripSeparator separatorTwentyEight;
    private ToolStripStatusLabel WarningLabel;
    private ToolStripMenuItem selectAllItem;
    private ToolStripMenuItem ConfigMenuItem;
    private ToolStripMenuItem invertSelectionItem;
    private ToolStripSeparator separatorTwentyNine;
    private AnimatedPanel dataSource;
    private ToolStripMenuItem dataRefreshItem;
    private ToolStripMenuItem dataReloadItem;
    private ToolStripMenuItem dataSaveItem;
    private ToolStripSeparator separatorThirty;
    private ToolStripMenuItem dataImportItem;
    private ToolStripMenuItem dataExportItem;
    private ToolStripMenuItem dataClearItem;
    private ToolStripMenuItem dataFilterItem;
    private ToolStripMenuItem dataDebugItem;
    private ToolStripMenuItem dataLogItem;
    private ToolStripMenuItem dataTraceItem;
    private ToolStripMenuItem dataStatsItem;
    private ToolStripMenuItem dataVerboseItem;
    private ToolStripSeparator separatorThirtyOne;

    /// <summary>
    /// Builds the designer controls first, so every control used below already exists when it is
    /// restyled or wired.
    /// </summary>
    public MainForm()
    {
        InitializeComponent();
        // When AppConfig.IsWindows is false, the form and its main panels get a fixed light gray
        // (240, 240, 240) background. The status labels take the font of baseFontLabel, and three
        // data menu items are hidden.
        if (!AppConfig.IsWindows)
        {
            BackColor = Color.FromArgb(240, 240, 240);
            ToolPanel.BackColor = Color.FromArgb(240, 240, 240);
            differenceLabel.BackColor = Color.FromArgb(240, 240, 240);
            ViewPanel.BackColor = Color.FromArgb(240, 240, 240);
            TerminalPanel.BackColor = Color.FromArgb(240, 240, 240);
            layoutPanel.BackColor = Color.FromArgb(240, 240, 240);
            VersionLabel.Font = baseFontLabel.Font;
            PortLabel.Font = baseFontLabel.Font;
            StatusMessageLabel.Font = baseFontLabel.Font;
            DeviceLabel.Font = baseFontLabel.Font;
            InfoStatusLabel.Font = baseFontLabel.Font;
            ChannelStatusLabel.Font = baseFontLabel.Font;
            AppConfig.ApplyControlStyles(Controls);
            dataDebugItem.Visible = false;
            dataVerboseItem.Visible = false;
            dataTraceItem.Visible = false;
        }
        // Reaches the editable text box inside the NumericUpDown as its second child control. The
        // cast throws InvalidCastException if that child is not a TextBox.
        TextBox speedTextBox = (TextBox)SpeedInput.Controls[1];
        // Validating is raised only for controls with CausesValidation set, so this enables the
        // handler attached next when focus leaves the box.
        speedTextBox.CausesValidation = true;
        speedTextBox.Validating += NormalizeNumericUnit;
        speedTextBox.TextChanged += CacheFocusedText;
        // Each page the print document asks for calls DrawPrintPage, which sets HasMorePages when
        // the results table continues.
        printDocument.PrintPage += DrawPrintPage;
        droppedPath = string.Empty;
        // 100 ms between ticks; the timer is only configured here, not started.
        dropTimer.Interval = 100;
        dropTimer.Tick += ProcessDroppedFile;
    }

    /// <summary>
    /// Draws one page top to bottom while y tracks the current height in millimetres. The header
    /// and footer appear on every page. Which optional sections appear depends on AppConfig flags
    /// and on whether printColumn is still 1. The results table continues from printColumn and may
    /// stop early, storing the next column and requesting another page.
    /// </summary>
    private void DrawPrintPage(object sender, PrintPageEventArgs e)
    {
        float y;
        int col;
        float rowY;
        int left;
        Image image;
        Bitmap chartBitmap;
        float x;
        float[] rowHeights;
        float[] columnWidths;
        Bitmap panelBitmap;
        int row;
        // Four fonts share one family name from the resource table: 10 pt body text, 10 pt bold
        // headings, 9 pt footer text and an 18 pt bold title.
        Font textFont = new Font(ResourceStrings.GetString(-838976129), 10f);
        float tableHeight;
        float blockWidth;
        int labelRow;
        int valueRow;
        Rectangle bounds;
        float spacing;
        int lastColumn;
        int right;
        int heightRow;
        Font boldFont = new Font(ResourceStrings.GetString(-838976129), 10f, FontStyle.Bold);
        Font smallFont = new Font(ResourceStrings.GetString(-838976129), 9f);
        float headerImageHeight;
        bool newBlock;
        int footerY;
        Font titleFont = new Font(ResourceStrings.GetString(-838976129), 18f, FontStyle.Bold);
        // Left inset of 10 mm and top of 15 mm, both in the millimetre units set on the graphics
        // below.
        left = 10;
        int top = 15;
        y = top;
        // From here on, all drawing coordinates are millimetres. PageBounds and MarginBounds stay
        // in hundredths of an inch, which is why they are multiplied by 0.254 (or by 25.4/100)
        // before use.
        e.Graphics.PageUnit = GraphicsUnit.Millimeter;
        e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
        e.Graphics.CompositingMode = CompositingMode.SourceOver;
        e.Graphics.InterpolationMode = InterpolationMode.High;
        bounds = e.PageBounds;
        // Page right edge in millimetres, for example 850 hundredths of an inch times 0.254 gives
        // 215.9, rounded to 216.
        int pageRight = System.Convert.ToInt32(bounds.Right * 0.254);
        bounds = e.MarginBounds;
        int marginLeft = bounds.Left;
        bounds = e.PageBounds;
        int pageWidth = bounds.Width;
        bounds = e.MarginBounds;
        // The wider of the two side margins is scaled by 25.4/100 into millimetres and taken off
        // the page's right edge, together with the 10 mm left inset. For example, a 216 mm page
        // with 100-unit margins gives 216 - 25 - 10 = 181.
        right = checked(pageRight - System.Convert.ToInt32(Math.Max(marginLeft, pageWidth - bounds.Right) * 25.4f / 100f) - left);
        float logoHeight;
        string dateText;
        float imageWidth;
        float panelHeight;
        float maxWidth;
        // Line height in millimetres: the font's height at the vertical DPI divided by that DPI
        // gives inches, times 25.4. For example, 15 at 96 DPI gives about 3.97 mm.
        float lineHeight = textFont.GetHeight(e.Graphics.DpiY) * 25.4f / e.Graphics.DpiY;
        headerImageHeight = 0f;
        logoHeight = 0f;
        // Raises the header start from 15 mm to 10 mm from the top.
        y -= 5f;
        float dateWidth;
        // A header image is drawn only when ForceUpdate is set and a file exists at the path held
        // in AppConfig.LastError.
        if (AppConfig.ForceUpdate && File.Exists(AppConfig.LastError))
        {
            image = Image.FromFile(AppConfig.LastError);
            // Printed size in millimetres from pixel count and the image's own DPI. For example,
            // 600 pixels at 96 DPI is 158.75 mm.
            imageWidth = 25.4f * image.Width / image.HorizontalResolution;
            float imageHeight = 25.4f * image.Height / image.VerticalResolution;
            // Images narrower than 170 mm print at their own resolution; wider ones are scaled
            // down to 170 mm wide with the aspect ratio kept.
            if (imageWidth < 170f)
            {
                e.Graphics.DrawImageUnscaled(image, left, checked((int)y));
                headerImageHeight = imageHeight;
            }
            else
            {
                // Height in pixels after shrinking to 170 mm wide; it is turned into millimetres
                // below. For example, a 1000×300 pixel image at 96 DPI is 264.6 mm wide, giving
                // 300 × 0.6425 ≈ 192.8 pixels, which is 51 mm. That matches the 300/1000 × 170 =
                // 51 mm height drawn.
                float scaledHeight = 170f / imageWidth * image.Height;
                e.Graphics.DrawImage(image, (float)left, y, 170f, (float)image.Height / (float)image.Width * 170f);
                headerImageHeight = 25.4f * scaledHeight / image.VerticalResolution;
            }
            // Disposing releases the file that Image.FromFile keeps open for the image's lifetime.
            image.Dispose();
        }
        // The logo is right-aligned, its millimetre width taken from its pixels and DPI, ending 1
        // mm inside the right limit.
        image = ResourceStrings2.BitmapResource12();
        logoHeight = 25.4f * image.Height / image.VerticalResolution;
        checked
        {
            e.Graphics.DrawImageUnscaled(image, right - System.Convert.ToInt32(25.4f * image.Width / image.HorizontalResolution) - 1, (int)y);
        }
        // The rule goes 3 mm below the taller of the header image and the logo; headerImageHeight
        // stays 0 when no header image was drawn.
        y += Math.Max(headerImageHeight, logoHeight) + 3f;
        if (!AppConfig.ForceUpdate)
        {
            // The title is placed so its bottom sits 1 mm above the rule, by subtracting its
            // measured height from y. It appears only when ForceUpdate is off.
            e.Graphics.DrawString(ResourceStrings.GetString(-838962293), titleFont, Brushes.Gray, (float)left, y - e.Graphics.MeasureString(ResourceStrings.GetString(-838962293), titleFont).Height - 1f);
        }
        e.Graphics.DrawLine(new Pen(Color.Gray, 0.4f), (float)left, y, (float)right, y);
        y += 8f;
        // The note prompt appears each time the first page is rendered; the note, panel and
        // chart are on the first page only. The note is drawn and y advances only when the dialog
        // returns OK, so a cancel leaves no blank line.
        if (AppConfig.RememberLogin && printColumn == 1)
        {
            string note = string.Empty;
            // The input box is modal, so rendering of this page waits until the user closes it.
            if (AppConfig.ShowInputBox(this, ResourceStrings.GetString(-838962567), ResourceStrings.GetString(-838962577), ref note, false) == DialogResult.OK)
            {
                e.Graphics.DrawString(note, textFont, Brushes.Black, (float)left, y);
                y += lineHeight;
            }
        }
        // The panel's background is switched to white only while it is copied into the bitmap and
        // is restored right after the capture.
        if (AppConfig.CheckUpdates && printColumn == 1)
        {
            Color toolBackColor = ToolPanel.BackColor;
            ToolPanel.BackColor = Color.White;
            panelBitmap = new Bitmap(ToolPanel.Width, ToolPanel.Height);
            try
            {
                // A bitmap reporting zero DPI is given 96 so the later size arithmetic has a
                // non-zero resolution.
                if (panelBitmap.HorizontalResolution == 0f || panelBitmap.VerticalResolution == 0f)
                {
                    panelBitmap.SetResolution(96f, 96f);
                }
                ToolPanel.DrawToBitmap(panelBitmap, new Rectangle(0, 0, ToolPanel.Width, ToolPanel.Height));
                ToolPanel.BackColor = toolBackColor;
                // Printed 155 mm wide with the panel's aspect ratio; for example, a 600×300 panel
                // prints 77.5 mm tall. An 8 mm gap follows.
                panelHeight = 155f * ((float)panelBitmap.Height / (float)panelBitmap.Width);
                e.Graphics.DrawImage(panelBitmap, (float)left, (float)checked((int)y), 155f, panelHeight);
                y += panelHeight;
                y += 8f;
            }
            finally
            {
                panelBitmap.Dispose();
            }
        }
        // Captures the chart panel that matches the current view mode: TerminalPanel in chart
        // view, ViewPanel otherwise. Each follows the same white-background capture as the panel
        // above.
        if (AppConfig.ShowTooltips && printColumn == 1)
        {
            float chartHeight;
            if (AppConfig.CurrentView == AppConfig.ViewMode.Chart)
            {
                Color terminalBackColor = TerminalPanel.BackColor;
                TerminalPanel.BackColor = Color.White;
                TerminalPanel.RenderChart();
                chartBitmap = new Bitmap(TerminalPanel.Width, TerminalPanel.Height);
                if (chartBitmap.HorizontalResolution == 0f || chartBitmap.VerticalResolution == 0f)
                {
                    chartBitmap.SetResolution(96f, 96f);
                }
                TerminalPanel.DrawToBitmap(chartBitmap, new Rectangle(0, 0, TerminalPanel.Width, TerminalPanel.Height));
                TerminalPanel.BackColor = terminalBackColor;
            }
            else
            {
                Color viewBackColor = ViewPanel.BackColor;
                ViewPanel.BackColor = Color.White;
                ViewPanel.RenderChart();
                chartBitmap = new Bitmap(ViewPanel.Width, ViewPanel.Height);
                if (chartBitmap.HorizontalResolution == 0f || chartBitmap.VerticalResolution == 0f)
                {
                    chartBitmap.SetResolution(96f, 96f);
                }
                ViewPanel.DrawToBitmap(chartBitmap, new Rectangle(0, 0, ViewPanel.Width, ViewPanel.Height));
                ViewPanel.BackColor = viewBackColor;
            }
            // Printed 74 mm wide at 86 mm right of the left inset; for example, a 400×200 chart
            // prints 37 mm tall. y is not advanced, so the table below starts at the chart's top.
            chartHeight = 74f * ((float)chartBitmap.Height / (float)chartBitmap.Width);
            checked
            {
                e.Graphics.DrawImage(chartBitmap, (float)(left + 86), (float)(int)y, 74f, chartHeight);
            }
            chartBitmap.Dispose();
        }
        // Starting with newBlock set makes the first visible value column open a block, which
        // draws the label column before it.
        newBlock = true;
        // The table is printed only when AutoRefresh is set and the grid has at least one row.
        if (AppConfig.AutoRefresh && resultsGrid.Rows.Count > 0)
        {
            // Arrays span every row and column, hidden ones included. Hidden entries stay 0 and so
            // add nothing to heights or widths.
            rowHeights = new float[resultsGrid.Rows.Count];
            columnWidths = new float[resultsGrid.Columns.Count];
            spacing = 3f;
            tableHeight = 0f;
            blockWidth = 0f;
            // Right limit in millimetres that a column may reach before a new block is started.
            maxWidth = 185f;
            // Each visible column's width becomes its widest measured cell, and each row's height
            // becomes its tallest cell across visible columns.
            for (col = 0; col < resultsGrid.Columns.Count; col = checked(col + 1))
            {
                if (resultsGrid.Columns[col].Visible)
                {
                    columnWidths[col] = 0f;
                    for (row = 0; row < resultsGrid.Rows.Count; row = checked(row + 1))
                    {
                        if (col == 0)
                        {
                            rowHeights[row] = 0f;
                        }
                        if (resultsGrid.Rows[row].Visible)
                        {
                            SizeF cellSize;
                            try
                            {
                                // A null cell value throws here, and the catch measures a
                                // placeholder string from the resource table instead, so empty
                                // cells still get a size.
                                cellSize = e.Graphics.MeasureString(resultsGrid.Rows[row].Cells[col].Value.ToString(), textFont);
                                if (!AppConfig.IsWindows)
                                {
                                    // On non-Windows platforms, each measured row is given 0.3 mm
                                    // more height.
                                    cellSize.Height += 0.3f;
                                }
                            }
                            catch
                            {
                                cellSize = e.Graphics.MeasureString(ResourceStrings.GetString(-838984850), textFont);
                            }
                            if (cellSize.Height > rowHeights[row])
                            {
                                rowHeights[row] = cellSize.Height;
                            }
                            if (cellSize.Width > columnWidths[col])
                            {
                                columnWidths[col] = cellSize.Width;
                            }
                        }
                    }
                }
            }
            // Total height of the label column's rows; hidden rows contribute 0 because their
            // heights were never set.
            for (heightRow = 0; heightRow < resultsGrid.Rows.Count; heightRow = checked(heightRow + 1))
            {
                tableHeight += rowHeights[heightRow];
            }
            // Row 0's height is added once more for the heading line, which reuses that height. A
            // grid without rows prints no table, because rowHeights[0] is read here.
            tableHeight += rowHeights[0];
            x = left;
            rowY = y;
            // Column 0 holds the row labels and is drawn again at the start of every block, so the
            // value columns start at index 1, or where the previous page stopped.
            for (col = printColumn; col < resultsGrid.Columns.Count; col = checked(col + 1))
            {
                if (resultsGrid.Columns[col].Visible)
                {
                    // A column that would cross 185 mm starts a new block 5 mm below the previous
                    // one. At this point rowY is the bottom of the last drawn column.
                    if (x + columnWidths[col] > maxWidth)
                    {
                        newBlock = true;
                        rowY += 5f;
                    }
                    if (newBlock)
                    {
                        // blockWidth sets how long the horizontal rules of the new block are. It
                        // adds columns from col while the total stays within 175 mm (maxWidth -
                        // left). For example, a 30 mm label column and 40 mm value columns give
                        // 33, 76, 119, 162; the next would be 205, so the rules end at 172 mm.
                        // That is the same three columns that the 185 mm check above lets into the
                        // block.
                        blockWidth = columnWidths[0] + spacing;
                        for (lastColumn = col; lastColumn < resultsGrid.Columns.Count; lastColumn = checked(lastColumn + 1))
                        {
                            if (blockWidth + columnWidths[lastColumn] + spacing > maxWidth - left)
                            {
                                break;
                            }
                            blockWidth += columnWidths[lastColumn] + spacing;
                        }
                        x = left;
                        y = rowY;
                        float blockBottom = y + tableHeight;
                        bounds = e.PageBounds;
                        // A block that would reach the footer rule (see below) goes to the next
                        // page, unless it is the page's first, which would fit no better there.
                        if (blockBottom >= checked(System.Convert.ToInt32(bounds.Bottom * 0.254) - 22) && col > printColumn)
                        {
                            // The next call repeats header and footer and resumes the table at
                            // this column.
                            printColumn = col;
                            e.HasMorePages = true;
                            break;
                        }
                        // Heading of the label column at the block's top-left.
                        e.Graphics.DrawString(ResourceStrings.GetString(-838963034), boldFont, Brushes.Black, x, y);
                        // Labels start one row-0 height below the block top; each is followed by a
                        // light rule 0.3 mm above the next row's top.
                        rowY = y + rowHeights[0];
                        e.Graphics.DrawLine(new Pen(Brushes.LightGray, 0.2f), (float)left, rowY - 0.3f, left + blockWidth, rowY - 0.3f);
                        for (labelRow = 0; labelRow < resultsGrid.Rows.Count; labelRow = checked(labelRow + 1))
                        {
                            if (resultsGrid.Rows[labelRow].Visible)
                            {
                                string label = resultsGrid.Rows[labelRow].Cells[0].Value.ToString();
                                e.Graphics.DrawString(label, textFont, Brushes.Black, x, rowY);
                                rowY += rowHeights[labelRow];
                                e.Graphics.DrawLine(new Pen(Brushes.LightGray, 0.2f), (float)left, rowY - 0.3f, left + blockWidth, rowY - 0.3f);
                            }
                        }
                        x += columnWidths[0] + spacing;
                        newBlock = false;
                    }
                    // Every value column in the block starts again at the block's top row.
                    rowY = y;
                    // Column 1 takes its heading from the resource table. Each later column uses
                    // its series' title in that series' colour, so columnSpecs needs at least
                    // Columns.Count - 2 entries or the index throws.
                    if (col == 1)
                    {
                        e.Graphics.DrawString(ResourceStrings.GetString(-838963059), boldFont, Brushes.Black, x + 0.5f, rowY);
                    }
                    else if (col > 1)
                    {
                        checked
                        {
                            e.Graphics.DrawString(columnSpecs[col - 2].Title, boldFont, new SolidBrush(columnSpecs[col - 2].LineColor), x + 0.5f, rowY);
                        }
                    }
                    rowY += rowHeights[0];
                    for (valueRow = 0; valueRow < resultsGrid.Rows.Count; valueRow = checked(valueRow + 1))
                    {
                        if (resultsGrid.Rows[valueRow].Visible)
                        {
                            // A light vertical rule over the full table height marks the column's
                            // left edge.
                            e.Graphics.DrawLine(new Pen(Brushes.LightGray, 0.2f), x, y, x, y + tableHeight);
                            // A null cell leaves its slot blank, but rowY still advances so the
                            // rows stay aligned with their labels.
                            try
                            {
                                string value = resultsGrid.Rows[valueRow].Cells[col].Value.ToString();
                                e.Graphics.DrawString(value, textFont, Brushes.Black, x + 0.5f, rowY);
                            }
                            catch
                            {
                            }
                            rowY += rowHeights[valueRow];
                        }
                    }
                    // Moves right by the column's width plus the 3 mm gap.
                    x += columnWidths[col] + spacing;
                }
            }
        }
        bounds = e.PageBounds;
        // Footer rule 22 mm above the page bottom, the same limit the table's page break tests.
        // For example, a bottom of 1100 hundredths of an inch gives 279 - 22 = 257 mm.
        footerY = checked(System.Convert.ToInt32(bounds.Bottom * 0.254) - 22);
        e.Graphics.DrawLine(new Pen(Color.Gray, 0.4f), left, footerY, right, footerY);
        y = checked(footerY + 1);
        // One gray line of unit code, application version, hardware type and calibration date,
        // joined by separators from the resource table.
        e.Graphics.DrawString(ResourceStrings.GetString(-838962644) + AppConfig.UnitCode + ResourceStrings.GetString(-838962678) + AppConfig.ApplicationVersion + ResourceStrings.GetString(-838962678) + AppConfig.HardwareType + ResourceStrings.GetString(-838962688) + AppConfig.CalibrationDate + ResourceStrings.GetString(-838978636), smallFont, Brushes.Gray, (float)checked(left + 1), y);
        // The current time formatted twice with two patterns from the resource table, then
        // right-aligned so it ends at the right limit.
        dateText = string.Format(ResourceStrings.GetString(-838962456), DateTime.Now) + ResourceStrings.GetString(-838976149) + string.Format(ResourceStrings.GetString(-838962478), DateTime.Now);
        dateWidth = e.Graphics.MeasureString(dateText, smallFont).Width;
        e.Graphics.DrawString(dateText, smallFont, Brushes.Gray, right - dateWidth, y);
        // After the last page, the next print starts again with the first column.
        if (!e.HasMorePages)
        {
            printColumn = 1;
        }
    }
}
