using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Management;
using System.Media;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
    /// <summary>
    /// Layout stays suspended until every property is set, then resumes once.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.StatusBar = new StatusStrip();
        this.DeviceLabel = new ToolStripStatusLabel();
        this.PortLabel = new ToolStripStatusLabel();
        this.VersionLabel = new ToolStripStatusLabel();
        this.InfoStatusLabel = new ToolStripStatusLabel();
        this.ChannelStatusLabel = new ToolStripStatusLabel();
        this.WarningLabel = new ToolStripStatusLabel();
        this.StatusMessageLabel = new ToolStripStatusLabel();
        this.resultsGrid = new DataGridView();
        this.nameColumn = new DataGridViewTextBoxColumn();
        this.valueColumn = new DataGridViewTextBoxColumn();
        this.themeContextMenu = new ContextMenuStrip(this.components);
        this.themeNoneItem = new ToolStripMenuItem();
        this.themeCustomItem = new ToolStripMenuItem();
        this.themeDefaultItem = new ToolStripMenuItem();
        this.alignRightItem = new ToolStripMenuItem();
        this.alignJustifyItem = new ToolStripMenuItem();
        this.alignTopItem = new ToolStripMenuItem();
        this.separatorTwenty = new ToolStripSeparator();
        this.fontLargeItem = new ToolStripMenuItem();
        this.separatorTwentyOne = new ToolStripSeparator();
        this.themeRedItem = new ToolStripMenuItem();
        this.sideShowItem = new ToolStripMenuItem();
        this.themeGrayItem = new ToolStripMenuItem();
        this.themeSepiaItem = new ToolStripMenuItem();
        this.themeContrastItem = new ToolStripMenuItem();
        this.themeWarmItem = new ToolStripMenuItem();
        this.fontSmallItem = new ToolStripMenuItem();
        this.themeDarkItem = new ToolStripMenuItem();
        this.themeBlueItem = new ToolStripMenuItem();
        this.themeCoolItem = new ToolStripMenuItem();
        this.themeGreenItem = new ToolStripMenuItem();
        this.themeLightItem = new ToolStripMenuItem();
        this.differenceLabel = new Label();
        this.graphMenu = new ContextMenuStrip(this.components);
        this.exportMenuItem = new ToolStripMenuItem();
        this.duplicateMenuItem = new ToolStripMenuItem();
        this.separatorTwentyTwo = new ToolStripSeparator();
        this.renameMenuItem = new ToolStripMenuItem();
        this.trayRestartItem = new ToolStripMenuItem();
        this.deleteMenuItem = new ToolStripMenuItem();
        this.separatorThirteen = new ToolStripSeparator();
        this.helpMenuItem = new ToolStripMenuItem();
        this.aboutMenuItem = new ToolStripMenuItem();
        this.separatorSixteen = new ToolStripSeparator();
        this.gridMenuItem = new ToolStripMenuItem();
        this.separatorFourteen = new ToolStripSeparator();
        this.printPreviewMenuItem = new ToolStripMenuItem();
        this.firstSeriesMenuItem = new ToolStripMenuItem();
        this.marginsMenuItem = new ToolStripMenuItem();
        this.headerFooterMenuItem = new ToolStripMenuItem();
        this.separatorTwentySeven = new ToolStripSeparator();
        this.autoScaleMenuItem = new ToolStripMenuItem();
        this.headerContextMenu = new ContextMenuStrip(this.components);
        this.fontStrikeItem = new ToolStripMenuItem();
        this.separatorTwentyThree = new ToolStripSeparator();
        this.headerSortItem = new ToolStripMenuItem();
        this.editMenuItem = new ToolStripMenuItem();
        this.separatorEleven = new ToolStripSeparator();
        this.fastModeItem = new ToolStripMenuItem();
        this.rawMenuItem = new ToolStripMenuItem();
        this.separatorTwelve = new ToolStripSeparator();
        this.compactItem = new ToolStripMenuItem();
        this.separatorTen = new ToolStripSeparator();
        this.fitPageMenuItem = new ToolStripMenuItem();
        this.actualSizeMenuItem = new ToolStripMenuItem();
        this.separatorSix = new ToolStripSeparator();
        this.dataSaveItem = new ToolStripMenuItem();
        this.dataImportItem = new ToolStripMenuItem();
        this.separatorThirty = new ToolStripSeparator();
        this.fontBoldItem = new ToolStripMenuItem();
        this.clearMenuItem = new ToolStripMenuItem();
        this.SpeedInput = new NumericUpDown();
        this.manualExposureCheckBox = new CheckBox();
        this.SpeedTrackBar = new TrackBar();
        this.zoomValueLabel = new Label();
        this.stepTrackBar = new TrackBar();
        this.qualityValueLabel = new Label();
        this.sizeLabel = new Label();
        this.optionsGroup = new GroupBox();
        this.ModeComboBox = new ComboBox();
        this.addButton = new Button();
        this.orientationCombo = new ComboBox();
        this.countCombo = new ComboBox();
        this.absoluteCheckBox = new CheckBox();
        this.stepInput = new NumericUpDown();
        this.averagesInput = new NumericUpDown();
        this.marginLabel = new Label();
        this.baseFontLabel = new Label();
        this.AutoStartCheckBox = new CheckBox();
        this.calibrateButton = new Button();
        this.layoutPanel = new TableLayoutPanel();
        this.ToolPanel = new SpectrumChart();
        this.contentPanel = new System.Windows.Forms.Panel();
        this.sidebarToggleButton = new System.Windows.Forms.Button();
        this.ViewPanel = new CieChartControl();
        this.TerminalPanel = new ChartPanel();
        this.seriesCheckBox = new System.Windows.Forms.CheckBox();
        this.progressPanel = new System.Windows.Forms.Panel();
        this.statusLabel = new System.Windows.Forms.Label();
        this.progressLabel = new System.Windows.Forms.Label();
        this.progressBar = new System.Windows.Forms.ProgressBar();
        this.exportProgressBar = new System.Windows.Forms.ProgressBar();
        this.progressPanel2 = new System.Windows.Forms.Panel();
        this.countdownLabel = new System.Windows.Forms.Label();
        this.countdownBar = new System.Windows.Forms.ProgressBar();
        this.advancedGroup = new System.Windows.Forms.GroupBox();
        this.cancelButton2 = new System.Windows.Forms.Button();
        this.okButton = new System.Windows.Forms.Button();
        this.versionLabel = new System.Windows.Forms.Label();
        this.scaleUpDown = new System.Windows.Forms.NumericUpDown();
        this.applyButton = new System.Windows.Forms.Button();
        this.infoLabel = new System.Windows.Forms.Label();
        this.scaleLabel = new System.Windows.Forms.Label();
        this.scaleValueLabel = new System.Windows.Forms.Label();
        this.dpiLabel = new System.Windows.Forms.Label();
        this.moveButton = new System.Windows.Forms.Button();
        this.advancedLabel = new System.Windows.Forms.Label();
        this.indexBar = new System.Windows.Forms.TrackBar();
        this.hintLabel = new System.Windows.Forms.Label();
        this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.trayShowItem = new System.Windows.Forms.ToolStripMenuItem();
        this.trayHideItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorSeventeen = new System.Windows.Forms.ToolStripSeparator();
        this.trayExitItem = new System.Windows.Forms.ToolStripMenuItem();
        this.trayOpenItem = new System.Windows.Forms.ToolStripMenuItem();
        this.iconList = new System.Windows.Forms.ImageList(this.components);
        this.overlayPanel = new System.Windows.Forms.Panel();
        this.overlayLabel = new System.Windows.Forms.Label();
        this.toolStrip = new System.Windows.Forms.ToolStrip();
        this.openButton = new ToolStripButton();
        this.disconnectButton = new ToolStripButton();
        this.ModeDropDown = new System.Windows.Forms.ToolStripDropDownButton();
        this.BootMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.UpdateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorFive = new System.Windows.Forms.ToolStripSeparator();
        this.SaveToolButton = new System.Windows.Forms.ToolStripButton();
        this.separatorOne = new System.Windows.Forms.ToolStripSeparator();
        this.exportDropDown = new System.Windows.Forms.ToolStripDropDownButton();
        this.exportCsvItem = new System.Windows.Forms.ToolStripMenuItem();
        this.saveSnapshotItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorTwentySix = new System.Windows.Forms.ToolStripSeparator();
        this.alignCenterItem = new System.Windows.Forms.ToolStripMenuItem();
        this.fontColorItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorTwentyFour = new System.Windows.Forms.ToolStripSeparator();
        this.fillColorItem = new System.Windows.Forms.ToolStripMenuItem();
        this.borderColorItem = new System.Windows.Forms.ToolStripMenuItem();
        this.textColorItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorTwentyFive = new System.Windows.Forms.ToolStripSeparator();
        this.alignLeftItem = new System.Windows.Forms.ToolStripMenuItem();
        this.openItem = new System.Windows.Forms.ToolStripButton();
        this.printButton = new System.Windows.Forms.ToolStripButton();
        this.separatorFour = new System.Windows.Forms.ToolStripSeparator();
        this.sortDropDown = new System.Windows.Forms.ToolStripDropDownButton();
        this.ResetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.collapseItem = new System.Windows.Forms.ToolStripMenuItem();
        this.addMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.sideHideItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorEighteen = new System.Windows.Forms.ToolStripSeparator();
        this.compareMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.exportItem = new System.Windows.Forms.ToolStripMenuItem();
        this.iconListItem = new System.Windows.Forms.ToolStripMenuItem();
        this.iconDetailItem = new System.Windows.Forms.ToolStripMenuItem();
        this.iconTileItem = new System.Windows.Forms.ToolStripMenuItem();
        this.iconCustomItem = new System.Windows.Forms.ToolStripMenuItem();
        this.iconResetItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorNineteen = new System.Windows.Forms.ToolStripSeparator();
        this.iconSmallItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorTwo = new System.Windows.Forms.ToolStripSeparator();
        this.tableDropDown = new System.Windows.Forms.ToolStripDropDownButton();
        this.cursorsItem = new System.Windows.Forms.ToolStripMenuItem();
        this.fwhmItem = new System.Windows.Forms.ToolStripMenuItem();
        this.cursorReadingItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorThree = new System.Windows.Forms.ToolStripSeparator();
        this.MenuDropDown = new System.Windows.Forms.ToolStripDropDownButton();
        this.listModeItem = new System.Windows.Forms.ToolStripMenuItem();
        this.chartViewItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorNine = new System.Windows.Forms.ToolStripSeparator();
        this.ViewToolButton = new System.Windows.Forms.ToolStripButton();
        this.separatorSeven = new System.Windows.Forms.ToolStripSeparator();
        this.RefreshToolButton = new System.Windows.Forms.ToolStripButton();
        this.separatorEight = new System.Windows.Forms.ToolStripSeparator();
        this.referenceButton = new System.Windows.Forms.ToolStripButton();
        this.separatorFifteen = new System.Windows.Forms.ToolStripSeparator();
        this.filterDropDown = new System.Windows.Forms.ToolStripDropDownButton();
        this.selectAllItem = new System.Windows.Forms.ToolStripMenuItem();
        this.filterAllItem = new System.Windows.Forms.ToolStripMenuItem();
        this.filterNoneItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorTwentyEight = new System.Windows.Forms.ToolStripSeparator();
        this.ConfigMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataRefreshItem = new System.Windows.Forms.ToolStripMenuItem();
        this.invertSelectionItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataReloadItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorTwentyNine = new System.Windows.Forms.ToolStripSeparator();
        this.dataExportItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataClearItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataFilterItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataDebugItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataLogItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataTraceItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataStatsItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dataVerboseItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separatorThirtyOne = new System.Windows.Forms.ToolStripSeparator();
        this.filterCustomItem = new System.Windows.Forms.ToolStripMenuItem();
        this.logoPictureBox = new System.Windows.Forms.PictureBox();
        this.previewPictureBox = new System.Windows.Forms.PictureBox();
        this.runButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.dataSource = new AnimatedPanel();
        this.StatusBar.SuspendLayout();
        ((ISupportInitialize)(this.resultsGrid)).BeginInit();
        this.themeContextMenu.SuspendLayout();
        this.graphMenu.SuspendLayout();
        this.headerContextMenu.SuspendLayout();
        ((ISupportInitialize)(this.SpeedInput)).BeginInit();
        ((ISupportInitialize)(this.SpeedTrackBar)).BeginInit();
        ((ISupportInitialize)(this.stepTrackBar)).BeginInit();
        this.optionsGroup.SuspendLayout();
        ((ISupportInitialize)(this.stepInput)).BeginInit();
        ((ISupportInitialize)(this.averagesInput)).BeginInit();
        this.layoutPanel.SuspendLayout();
        this.contentPanel.SuspendLayout();
        this.progressPanel.SuspendLayout();
        this.progressPanel2.SuspendLayout();
        this.advancedGroup.SuspendLayout();
        ((ISupportInitialize)(this.scaleUpDown)).BeginInit();
        ((ISupportInitialize)(this.indexBar)).BeginInit();
        this.contextMenu.SuspendLayout();
        this.overlayPanel.SuspendLayout();
        this.toolStrip.SuspendLayout();
        ((ISupportInitialize)(this.logoPictureBox)).BeginInit();
        ((ISupportInitialize)(this.previewPictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // StatusBar
        // 
        this.StatusBar.Items.AddRange(new ToolStripItem[] { this.DeviceLabel, this.PortLabel, this.VersionLabel, this.InfoStatusLabel, this.ChannelStatusLabel, this.WarningLabel, this.StatusMessageLabel });
        this.StatusBar.Location = new System.Drawing.Point(0, 627);
        this.StatusBar.Name = ResourceStrings.Get(-838945712);
        this.StatusBar.Size = new System.Drawing.Size(924, 24);
        this.StatusBar.SizingGrip = false;
        this.StatusBar.TabIndex = 7;
        this.StatusBar.Text = ResourceStrings.Get(-838945712);
        // 
        // DeviceLabel
        // 
        this.DeviceLabel.BorderSides = ToolStripStatusLabelBorderSides.Right;
        this.DeviceLabel.Name = ResourceStrings.Get(-838945723);
        this.DeviceLabel.Padding = new System.Windows.Forms.Padding(0, 0, 12, 0);
        this.DeviceLabel.Size = new System.Drawing.Size(68, 19);
        this.DeviceLabel.Text = ResourceStrings.Get(-838965402);
        this.DeviceLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // PortLabel
        // 
        this.PortLabel.BorderSides = ToolStripStatusLabelBorderSides.Right;
        this.PortLabel.Name = ResourceStrings.Get(-838945745);
        this.PortLabel.Padding = new System.Windows.Forms.Padding(0, 0, 12, 0);
        this.PortLabel.Size = new System.Drawing.Size(49, 19);
        this.PortLabel.Text = ResourceStrings.Get(-838965417);
        this.PortLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // VersionLabel
        // 
        this.VersionLabel.BorderSides = ToolStripStatusLabelBorderSides.Right;
        this.VersionLabel.Name = ResourceStrings.Get(-838945764);
        this.VersionLabel.Padding = new System.Windows.Forms.Padding(0, 0, 12, 0);
        this.VersionLabel.Size = new System.Drawing.Size(51, 19);
        this.VersionLabel.Text = ResourceStrings.Get(-838965437);
        this.VersionLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // InfoStatusLabel
        // 
        this.InfoStatusLabel.AutoSize = false;
        this.InfoStatusLabel.Name = ResourceStrings.Get(-838945791);
        this.InfoStatusLabel.Size = new System.Drawing.Size(180, 19);
        this.InfoStatusLabel.Text = ResourceStrings.Get(-838965441);
        this.InfoStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // ChannelStatusLabel
        // 
        this.ChannelStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.Left;
        this.ChannelStatusLabel.Name = ResourceStrings.Get(-838945559);
        this.ChannelStatusLabel.Padding = new System.Windows.Forms.Padding(0, 0, 12, 0);
        this.ChannelStatusLabel.Size = new System.Drawing.Size(28, 19);
        this.ChannelStatusLabel.Text = ResourceStrings.Get(-838977382);
        this.ChannelStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
        this.ChannelStatusLabel.Click += new System.EventHandler(this.ConfirmChannel);
        // 
        // WarningLabel
        // 
        this.WarningLabel.BorderSides = ToolStripStatusLabelBorderSides.Left;
        this.WarningLabel.Name = ResourceStrings.Get(-838945584);
        this.WarningLabel.Size = new System.Drawing.Size(60, 19);
        this.WarningLabel.Text = ResourceStrings.Get(-838945613);
        this.WarningLabel.Click += new System.EventHandler(this.ChooseChannel);
        // 
        // StatusMessageLabel
        // 
        this.StatusMessageLabel.BorderSides = ToolStripStatusLabelBorderSides.Left;
        this.StatusMessageLabel.Name = ResourceStrings.Get(-838945631);
        this.StatusMessageLabel.Size = new System.Drawing.Size(473, 19);
        this.StatusMessageLabel.Spring = true;
        this.StatusMessageLabel.Text = ResourceStrings.Get(-838965379);
        this.StatusMessageLabel.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // resultsGrid
        // 
        this.resultsGrid.AllowUserToAddRows = false;
        this.resultsGrid.AllowUserToDeleteRows = false;
        this.resultsGrid.AllowUserToResizeRows = false;
        this.resultsGrid.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.resultsGrid.BackgroundColor = SystemColors.Window;
        var dataGridViewCellStyle1 = new DataGridViewCellStyle();
        dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = SystemColors.Control;
        dataGridViewCellStyle1.Font = new System.Drawing.Font(ResourceStrings.Get(-838976947), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
        this.resultsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.resultsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.resultsGrid.Columns.AddRange(new DataGridViewColumn[] { this.nameColumn, this.valueColumn });
        this.resultsGrid.ContextMenuStrip = this.themeContextMenu;
        var dataGridViewCellStyle2 = new DataGridViewCellStyle();
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font(ResourceStrings.Get(-838976947), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        this.resultsGrid.DefaultCellStyle = dataGridViewCellStyle2;
        this.resultsGrid.Enabled = false;
        this.resultsGrid.GridColor = Color.FromArgb(224, 224, 224);
        this.resultsGrid.Location = new System.Drawing.Point(571, 382);
        this.resultsGrid.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
        this.resultsGrid.MultiSelect = false;
        this.resultsGrid.Name = ResourceStrings.Get(-838963019);
        this.resultsGrid.ReadOnly = true;
        this.resultsGrid.RowHeadersVisible = false;
        this.resultsGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 255, 200);
        this.resultsGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = SystemColors.WindowText;
        this.resultsGrid.RowTemplate.Height = 19;
        this.resultsGrid.RowTemplate.Resizable = DataGridViewTriState.False;
        this.resultsGrid.ScrollBars = ScrollBars.Horizontal;
        this.resultsGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        this.resultsGrid.Size = new System.Drawing.Size(339, 233);
        this.resultsGrid.TabIndex = 8;
        this.resultsGrid.VirtualMode = true;
        this.resultsGrid.CellClick += new DataGridViewCellEventHandler(this.OnResultsCellClick);
        this.resultsGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(this.OnResultsCellMouseDown);
        this.resultsGrid.CellValueNeeded += new DataGridViewCellValueEventHandler(this.OnResultsCellValueNeeded);
        this.resultsGrid.CellValuePushed += new DataGridViewCellValueEventHandler(this.OnResultsCellValuePushed);
        this.resultsGrid.KeyUp += new KeyEventHandler(this.OnResultsKeyDown);
        // 
        // nameColumn
        // 
        this.nameColumn.HeaderText = ResourceStrings.Get(-838963034);
        this.nameColumn.Name = ResourceStrings.Get(-838963053);
        this.nameColumn.ReadOnly = true;
        this.nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.nameColumn.Width = 135;
        // 
        // valueColumn
        // 
        this.valueColumn.HeaderText = ResourceStrings.Get(-838963059);
        this.valueColumn.Name = ResourceStrings.Get(-838962310);
        this.valueColumn.ReadOnly = true;
        this.valueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
        this.valueColumn.Width = 200;
        // 
        // themeContextMenu
        // 
        this.themeContextMenu.Items.AddRange(new ToolStripItem[] { this.themeNoneItem, this.themeCustomItem, this.themeDefaultItem, this.alignRightItem, this.separatorTwenty, this.fontLargeItem, this.separatorTwentyOne, this.themeRedItem, this.sideShowItem, this.themeGrayItem, this.themeSepiaItem, this.themeContrastItem, this.themeWarmItem, this.fontSmallItem, this.themeDarkItem, this.themeBlueItem, this.themeCoolItem, this.themeGreenItem, this.themeLightItem });
        this.themeContextMenu.Name = ResourceStrings.Get(-838945644);
        this.themeContextMenu.Size = new System.Drawing.Size(233, 390);
        this.themeContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.UpdateGridMenuState);
        // 
        // themeNoneItem
        // 
        this.themeNoneItem.Name = ResourceStrings.Get(-838945658);
        this.themeNoneItem.Size = new System.Drawing.Size(232, 22);
        this.themeNoneItem.Text = ResourceStrings.Get(-838944926);
        this.themeNoneItem.Click += new System.EventHandler(this.CopyConvertedCellValue);
        // 
        // themeCustomItem
        // 
        this.themeCustomItem.Name = ResourceStrings.Get(-838944955);
        this.themeCustomItem.Size = new System.Drawing.Size(232, 22);
        this.themeCustomItem.Text = ResourceStrings.Get(-838944978);
        this.themeCustomItem.Click += new System.EventHandler(this.CopyCellText);
        // 
        // themeDefaultItem
        // 
        this.themeDefaultItem.Name = ResourceStrings.Get(-838945011);
        this.themeDefaultItem.Size = new System.Drawing.Size(232, 22);
        this.themeDefaultItem.Text = ResourceStrings.Get(-838944780);
        this.themeDefaultItem.Click += new System.EventHandler(this.CopyVisibleColumnValues);
        // 
        // alignRightItem
        // 
        this.alignRightItem.DropDownItems.AddRange(new ToolStripItem[] { this.alignJustifyItem, this.alignTopItem });
        this.alignRightItem.Name = ResourceStrings.Get(-838944806);
        this.alignRightItem.Size = new System.Drawing.Size(232, 22);
        this.alignRightItem.Text = ResourceStrings.Get(-838944819);
        // 
        // alignJustifyItem
        // 
        this.alignJustifyItem.Name = ResourceStrings.Get(-838944840);
        this.alignJustifyItem.Size = new System.Drawing.Size(212, 22);
        this.alignJustifyItem.Text = ResourceStrings.Get(-838944870);
        this.alignJustifyItem.Click += new System.EventHandler(this.ExportTableToFileLimited);
        // 
        // alignTopItem
        // 
        this.alignTopItem.Name = ResourceStrings.Get(-838945159);
        this.alignTopItem.Size = new System.Drawing.Size(212, 22);
        this.alignTopItem.Text = ResourceStrings.Get(-838945180);
        this.alignTopItem.Click += new System.EventHandler(this.ExportTableToFile);
        // 
        // separatorTwenty
        // 
        this.separatorTwenty.Name = ResourceStrings.Get(-838945209);
        this.separatorTwenty.Size = new System.Drawing.Size(229, 6);
        // 
        // fontLargeItem
        // 
        this.fontLargeItem.CheckOnClick = true;
        this.fontLargeItem.Name = ResourceStrings.Get(-838945235);
        this.fontLargeItem.Size = new System.Drawing.Size(232, 22);
        this.fontLargeItem.Text = ResourceStrings.Get(-838945269);
        this.fontLargeItem.CheckStateChanged += new System.EventHandler(this.ToggleRowWrapping);
        // 
        // separatorTwentyOne
        // 
        this.separatorTwentyOne.Name = ResourceStrings.Get(-838945038);
        this.separatorTwentyOne.Size = new System.Drawing.Size(229, 6);
        // 
        // themeRedItem
        // 
        this.themeRedItem.CheckOnClick = true;
        this.themeRedItem.Name = ResourceStrings.Get(-838945064);
        this.themeRedItem.Size = new System.Drawing.Size(232, 22);
        this.themeRedItem.Text = ResourceStrings.Get(-838944304);
        this.themeRedItem.CheckStateChanged += new System.EventHandler(this.OnFirstFilterChanged);
        // 
        // sideShowItem
        // 
        this.sideShowItem.CheckOnClick = true;
        this.sideShowItem.Name = ResourceStrings.Get(-838945088);
        this.sideShowItem.Size = new System.Drawing.Size(232, 22);
        this.sideShowItem.Text = ResourceStrings.Get(-838945105);
        this.sideShowItem.CheckStateChanged += new System.EventHandler(this.OnSecondFilterChanged);
        // 
        // themeGrayItem
        // 
        this.themeGrayItem.CheckOnClick = true;
        this.themeGrayItem.Name = ResourceStrings.Get(-838945123);
        this.themeGrayItem.Size = new System.Drawing.Size(232, 22);
        this.themeGrayItem.Text = ResourceStrings.Get(-838988392);
        this.themeGrayItem.CheckStateChanged += new System.EventHandler(this.OnThirdFilterChanged);
        // 
        // themeSepiaItem
        // 
        this.themeSepiaItem.CheckOnClick = true;
        this.themeSepiaItem.Name = ResourceStrings.Get(-838945149);
        this.themeSepiaItem.Size = new System.Drawing.Size(232, 22);
        this.themeSepiaItem.Text = ResourceStrings.Get(-838983124);
        this.themeSepiaItem.CheckStateChanged += new System.EventHandler(this.OnFourthFilterChanged);
        // 
        // themeContrastItem
        // 
        this.themeContrastItem.CheckOnClick = true;
        this.themeContrastItem.Name = ResourceStrings.Get(-838946441);
        this.themeContrastItem.Size = new System.Drawing.Size(232, 22);
        this.themeContrastItem.Text = ResourceStrings.Get(-838963162);
        this.themeContrastItem.CheckStateChanged += new System.EventHandler(this.OnFifthFilterChanged);
        // 
        // themeWarmItem
        // 
        this.themeWarmItem.CheckOnClick = true;
        this.themeWarmItem.Name = ResourceStrings.Get(-838946465);
        this.themeWarmItem.Size = new System.Drawing.Size(232, 22);
        this.themeWarmItem.Text = ResourceStrings.Get(-838988303);
        this.themeWarmItem.CheckStateChanged += new System.EventHandler(this.OnSixthFilterChanged);
        // 
        // fontSmallItem
        // 
        this.fontSmallItem.CheckOnClick = true;
        this.fontSmallItem.Name = ResourceStrings.Get(-838946483);
        this.fontSmallItem.Size = new System.Drawing.Size(232, 22);
        this.fontSmallItem.Text = ResourceStrings.Get(-838946505);
        this.fontSmallItem.CheckStateChanged += new System.EventHandler(this.OnSeventhFilterChanged);
        // 
        // themeDarkItem
        // 
        this.themeDarkItem.CheckOnClick = true;
        this.themeDarkItem.Name = ResourceStrings.Get(-838946522);
        this.themeDarkItem.Size = new System.Drawing.Size(232, 22);
        this.themeDarkItem.Text = ResourceStrings.Get(-838969888);
        this.themeDarkItem.CheckStateChanged += new System.EventHandler(this.OnEighthFilterChanged);
        // 
        // themeBlueItem
        // 
        this.themeBlueItem.CheckOnClick = true;
        this.themeBlueItem.Name = ResourceStrings.Get(-838946555);
        this.themeBlueItem.Size = new System.Drawing.Size(232, 22);
        this.themeBlueItem.Text = ResourceStrings.Get(-838970241);
        this.themeBlueItem.CheckStateChanged += new System.EventHandler(this.OnNinthFilterChanged);
        // 
        // themeCoolItem
        // 
        this.themeCoolItem.CheckOnClick = true;
        this.themeCoolItem.Name = ResourceStrings.Get(-838946336);
        this.themeCoolItem.Size = new System.Drawing.Size(232, 22);
        this.themeCoolItem.Text = ResourceStrings.Get(-838970349);
        this.themeCoolItem.CheckStateChanged += new System.EventHandler(this.OnTenthFilterChanged);
        // 
        // themeGreenItem
        // 
        this.themeGreenItem.CheckOnClick = true;
        this.themeGreenItem.Name = ResourceStrings.Get(-838946356);
        this.themeGreenItem.Size = new System.Drawing.Size(232, 22);
        this.themeGreenItem.Text = ResourceStrings.Get(-838970222);
        this.themeGreenItem.CheckStateChanged += new System.EventHandler(this.OnEleventhFilterChanged);
        // 
        // themeLightItem
        // 
        this.themeLightItem.CheckOnClick = true;
        this.themeLightItem.Name = ResourceStrings.Get(-838946386);
        this.themeLightItem.Size = new System.Drawing.Size(232, 22);
        this.themeLightItem.Text = ResourceStrings.Get(-838969646);
        this.themeLightItem.CheckStateChanged += new System.EventHandler(this.OnTwelfthFilterChanged);
        // 
        // differenceLabel
        // 
        this.differenceLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.differenceLabel.BackColor = SystemColors.Control;
        this.differenceLabel.ForeColor = Color.Red;
        this.differenceLabel.Location = new System.Drawing.Point(443, 353);
        this.differenceLabel.Name = ResourceStrings.Get(-838946412);
        this.differenceLabel.RightToLeft = RightToLeft.No;
        this.differenceLabel.Size = new System.Drawing.Size(149, 23);
        this.differenceLabel.TabIndex = 9;
        this.differenceLabel.Text = ResourceStrings.Get(-838970461);
        this.differenceLabel.TextAlign = ContentAlignment.MiddleRight;
        this.differenceLabel.Visible = false;
        // 
        // graphMenu
        // 
        this.graphMenu.Items.AddRange(new ToolStripItem[] { this.exportMenuItem, this.duplicateMenuItem, this.separatorTwentyTwo, this.renameMenuItem, this.trayRestartItem, this.deleteMenuItem, this.separatorThirteen, this.helpMenuItem, this.aboutMenuItem, this.separatorSixteen, this.gridMenuItem, this.separatorFourteen, this.printPreviewMenuItem, this.separatorTwentySeven, this.autoScaleMenuItem });
        this.graphMenu.Name = ResourceStrings.Get(-838946696);
        this.graphMenu.Size = new System.Drawing.Size(242, 254);
        // 
        // exportMenuItem
        // 
        this.exportMenuItem.Name = ResourceStrings.Get(-838946713);
        this.exportMenuItem.Size = new System.Drawing.Size(241, 22);
        this.exportMenuItem.Text = ResourceStrings.Get(-838946751);
        this.exportMenuItem.Click += new System.EventHandler(this.SaveChartImage);
        // 
        // duplicateMenuItem
        // 
        this.duplicateMenuItem.Name = ResourceStrings.Get(-838946781);
        this.duplicateMenuItem.Size = new System.Drawing.Size(241, 22);
        this.duplicateMenuItem.Text = ResourceStrings.Get(-838946812);
        this.duplicateMenuItem.Click += new System.EventHandler(this.CopyChartImage);
        // 
        // separatorTwentyTwo
        // 
        this.separatorTwentyTwo.Name = ResourceStrings.Get(-838946594);
        this.separatorTwentyTwo.Size = new System.Drawing.Size(238, 6);
        // 
        // renameMenuItem
        // 
        this.renameMenuItem.Name = ResourceStrings.Get(-838946629);
        this.renameMenuItem.Size = new System.Drawing.Size(241, 22);
        this.renameMenuItem.Text = ResourceStrings.Get(-838946652);
        this.renameMenuItem.Click += new System.EventHandler(this.CopyDataToClipboard);
        // 
        // trayRestartItem
        // 
        this.trayRestartItem.Name = ResourceStrings.Get(-838945926);
        this.trayRestartItem.Size = new System.Drawing.Size(241, 22);
        this.trayRestartItem.Text = ResourceStrings.Get(-838945945);
        this.trayRestartItem.Click += new System.EventHandler(this.ExportCurveCsv);
        // 
        // deleteMenuItem
        // 
        this.deleteMenuItem.Name = ResourceStrings.Get(-838945984);
        this.deleteMenuItem.Size = new System.Drawing.Size(241, 22);
        this.deleteMenuItem.Text = ResourceStrings.Get(-838946014);
        this.deleteMenuItem.Click += new System.EventHandler(this.ExportAllCurvesCsv);
        // 
        // separatorThirteen
        // 
        this.separatorThirteen.Name = ResourceStrings.Get(-838946038);
        this.separatorThirteen.Size = new System.Drawing.Size(238, 6);
        // 
        // helpMenuItem
        // 
        this.helpMenuItem.Name = ResourceStrings.Get(-838945807);
        this.helpMenuItem.Size = new System.Drawing.Size(241, 22);
        this.helpMenuItem.Text = ResourceStrings.Get(-838945828);
        this.helpMenuItem.Click += new System.EventHandler(this.ZoomChart);
        // 
        // aboutMenuItem
        // 
        this.aboutMenuItem.Enabled = false;
        this.aboutMenuItem.Name = ResourceStrings.Get(-838945852);
        this.aboutMenuItem.Size = new System.Drawing.Size(241, 22);
        this.aboutMenuItem.Text = ResourceStrings.Get(-838945876);
        this.aboutMenuItem.Click += new System.EventHandler(this.UnzoomChart);
        // 
        // separatorSixteen
        // 
        this.separatorSixteen.Name = ResourceStrings.Get(-838945903);
        this.separatorSixteen.Size = new System.Drawing.Size(238, 6);
        // 
        // gridMenuItem
        // 
        this.gridMenuItem.CheckOnClick = true;
        this.gridMenuItem.Name = ResourceStrings.Get(-838946184);
        this.gridMenuItem.Size = new System.Drawing.Size(241, 22);
        this.gridMenuItem.Text = ResourceStrings.Get(-838946202);
        this.gridMenuItem.CheckedChanged += new System.EventHandler(this.ToggleGridLines);
        // 
        // separatorFourteen
        // 
        this.separatorFourteen.Name = ResourceStrings.Get(-838946237);
        this.separatorFourteen.Size = new System.Drawing.Size(238, 6);
        // 
        // printPreviewMenuItem
        // 
        this.printPreviewMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.firstSeriesMenuItem, this.marginsMenuItem, this.headerFooterMenuItem });
        this.printPreviewMenuItem.Name = ResourceStrings.Get(-838946262);
        this.printPreviewMenuItem.Size = new System.Drawing.Size(241, 22);
        this.printPreviewMenuItem.Text = ResourceStrings.Get(-838946293);
        // 
        // firstSeriesMenuItem
        // 
        this.firstSeriesMenuItem.CheckOnClick = true;
        this.firstSeriesMenuItem.Name = ResourceStrings.Get(-838946299);
        this.firstSeriesMenuItem.Size = new System.Drawing.Size(187, 22);
        this.firstSeriesMenuItem.Text = ResourceStrings.Get(-838946077);
        this.firstSeriesMenuItem.CheckedChanged += new System.EventHandler(this.SyncCursorsItem);
        // 
        // marginsMenuItem
        // 
        this.marginsMenuItem.CheckOnClick = true;
        this.marginsMenuItem.Name = ResourceStrings.Get(-838946104);
        this.marginsMenuItem.Size = new System.Drawing.Size(187, 22);
        this.marginsMenuItem.Text = ResourceStrings.Get(-838946122);
        this.marginsMenuItem.CheckedChanged += new System.EventHandler(this.SyncFwhmItem);
        // 
        // headerFooterMenuItem
        // 
        this.headerFooterMenuItem.CheckOnClick = true;
        this.headerFooterMenuItem.Name = ResourceStrings.Get(-838946159);
        this.headerFooterMenuItem.Size = new System.Drawing.Size(187, 22);
        this.headerFooterMenuItem.Text = ResourceStrings.Get(-838976454);
        this.headerFooterMenuItem.CheckedChanged += new System.EventHandler(this.SyncCursorReadingItem);
        // 
        // separatorTwentySeven
        // 
        this.separatorTwentySeven.Name = ResourceStrings.Get(-838947463);
        this.separatorTwentySeven.Size = new System.Drawing.Size(238, 6);
        // 
        // autoScaleMenuItem
        // 
        this.autoScaleMenuItem.CheckOnClick = true;
        this.autoScaleMenuItem.Name = ResourceStrings.Get(-838947481);
        this.autoScaleMenuItem.Size = new System.Drawing.Size(241, 22);
        this.autoScaleMenuItem.Text = ResourceStrings.Get(-838947516);
        this.autoScaleMenuItem.Click += new System.EventHandler(this.ToggleSpectrumReading);
        // 
        // headerContextMenu
        // 
        this.headerContextMenu.Items.AddRange(new ToolStripItem[] { this.fontStrikeItem, this.separatorTwentyThree, this.headerSortItem, this.editMenuItem, this.separatorEleven, this.fastModeItem, this.rawMenuItem, this.separatorTwelve, this.compactItem, this.separatorTen, this.fitPageMenuItem, this.actualSizeMenuItem, this.separatorSix, this.dataSaveItem, this.dataImportItem, this.separatorThirty, this.fontBoldItem, this.clearMenuItem });
        this.headerContextMenu.Name = ResourceStrings.Get(-838947547);
        this.headerContextMenu.Size = new System.Drawing.Size(212, 304);
        this.headerContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.UpdateDiagramMenuState);
        // 
        // fontStrikeItem
        // 
        this.fontStrikeItem.Name = ResourceStrings.Get(-838947573);
        this.fontStrikeItem.Size = new System.Drawing.Size(211, 22);
        this.fontStrikeItem.Text = ResourceStrings.Get(-838947349);
        this.fontStrikeItem.Click += new System.EventHandler(this.SwitchDiagram);
        // 
        // separatorTwentyThree
        // 
        this.separatorTwentyThree.Name = ResourceStrings.Get(-838947356);
        this.separatorTwentyThree.Size = new System.Drawing.Size(208, 6);
        // 
        // headerSortItem
        // 
        this.headerSortItem.Name = ResourceStrings.Get(-838947391);
        this.headerSortItem.Size = new System.Drawing.Size(211, 22);
        this.headerSortItem.Text = ResourceStrings.Get(-838946751);
        this.headerSortItem.Click += new System.EventHandler(this.SaveDiagramImage);
        // 
        // editMenuItem
        // 
        this.editMenuItem.Name = ResourceStrings.Get(-838947423);
        this.editMenuItem.Size = new System.Drawing.Size(211, 22);
        this.editMenuItem.Text = ResourceStrings.Get(-838947719);
        this.editMenuItem.Click += new System.EventHandler(this.CopyDiagramImage);
        // 
        // separatorEleven
        // 
        this.separatorEleven.Name = ResourceStrings.Get(-838947751);
        this.separatorEleven.Size = new System.Drawing.Size(208, 6);
        // 
        // fastModeItem
        // 
        this.fastModeItem.CheckOnClick = true;
        this.fastModeItem.Name = ResourceStrings.Get(-838947776);
        this.fastModeItem.Size = new System.Drawing.Size(211, 22);
        this.fastModeItem.Text = ResourceStrings.Get(-838947813);
        this.fastModeItem.CheckedChanged += new System.EventHandler(this.TogglePointLabels);
        // 
        // rawMenuItem
        // 
        this.rawMenuItem.CheckOnClick = true;
        this.rawMenuItem.Name = ResourceStrings.Get(-838947840);
        this.rawMenuItem.Size = new System.Drawing.Size(211, 22);
        this.rawMenuItem.Text = ResourceStrings.Get(-838947610);
        this.rawMenuItem.CheckedChanged += new System.EventHandler(this.TogglePlanckianLocus);
        // 
        // separatorTwelve
        // 
        this.separatorTwelve.Name = ResourceStrings.Get(-838947633);
        this.separatorTwelve.Size = new System.Drawing.Size(208, 6);
        // 
        // compactItem
        // 
        this.compactItem.CheckOnClick = true;
        this.compactItem.Name = ResourceStrings.Get(-838947658);
        this.compactItem.Size = new System.Drawing.Size(211, 22);
        this.compactItem.Text = ResourceStrings.Get(-838947689);
        this.compactItem.CheckedChanged += new System.EventHandler(this.ToggleDiagramAnimation);
        // 
        // separatorTen
        // 
        this.separatorTen.Name = ResourceStrings.Get(-838962113);
        this.separatorTen.Size = new System.Drawing.Size(208, 6);
        // 
        // fitPageMenuItem
        // 
        this.fitPageMenuItem.Name = ResourceStrings.Get(-838946951);
        this.fitPageMenuItem.Size = new System.Drawing.Size(211, 22);
        this.fitPageMenuItem.Text = ResourceStrings.Get(-838946970);
        this.fitPageMenuItem.Click += new System.EventHandler(this.SetDiagramRange);
        // 
        // actualSizeMenuItem
        // 
        this.actualSizeMenuItem.Name = ResourceStrings.Get(-838946986);
        this.actualSizeMenuItem.Size = new System.Drawing.Size(211, 22);
        this.actualSizeMenuItem.Text = ResourceStrings.Get(-838947017);
        this.actualSizeMenuItem.Click += new System.EventHandler(this.ResetDiagramRange);
        // 
        // separatorSix
        // 
        this.separatorSix.Name = ResourceStrings.Get(-838961778);
        this.separatorSix.Size = new System.Drawing.Size(208, 6);
        // 
        // dataSaveItem
        // 
        this.dataSaveItem.Name = ResourceStrings.Get(-838947045);
        this.dataSaveItem.Size = new System.Drawing.Size(211, 22);
        this.dataSaveItem.Text = ResourceStrings.Get(-838947066);
        this.dataSaveItem.Click += new System.EventHandler(this.OpenOutlineFile);
        // 
        // dataImportItem
        // 
        this.dataImportItem.Name = ResourceStrings.Get(-838946845);
        this.dataImportItem.Size = new System.Drawing.Size(211, 22);
        this.dataImportItem.Text = ResourceStrings.Get(-838946868);
        this.dataImportItem.Click += new System.EventHandler(this.ClearOutlines);
        // 
        // separatorThirty
        // 
        this.separatorThirty.Name = ResourceStrings.Get(-838946892);
        this.separatorThirty.Size = new System.Drawing.Size(208, 6);
        // 
        // fontBoldItem
        // 
        this.fontBoldItem.Name = ResourceStrings.Get(-838946926);
        this.fontBoldItem.Size = new System.Drawing.Size(211, 22);
        this.fontBoldItem.Text = ResourceStrings.Get(-838947203);
        this.fontBoldItem.Click += new System.EventHandler(this.FitViewToData);
        // 
        // clearMenuItem
        // 
        this.clearMenuItem.Name = ResourceStrings.Get(-838947238);
        this.clearMenuItem.Size = new System.Drawing.Size(211, 22);
        this.clearMenuItem.Text = ResourceStrings.Get(-838947264);
        this.clearMenuItem.Click += new System.EventHandler(this.ResetZoom);
        // 
        // SpeedInput
        // 
        this.SpeedInput.BackColor = SystemColors.Window;
        this.SpeedInput.Location = new System.Drawing.Point(243, 159);
        this.SpeedInput.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
        this.SpeedInput.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
        this.SpeedInput.Name = ResourceStrings.Get(-838947275);
        this.SpeedInput.Size = new System.Drawing.Size(59, 20);
        this.SpeedInput.TabIndex = 18;
        this.SpeedInput.Value = new decimal(new int[] { 300, 0, 0, 0 });
        this.SpeedInput.ValueChanged += new System.EventHandler(this.CommitSpeedEntry);
        this.SpeedInput.Leave += new System.EventHandler(this.ApplySpeedText);
        this.SpeedInput.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HandleSpeedScroll);
        // 
        // manualExposureCheckBox
        // 
        this.manualExposureCheckBox.AutoSize = true;
        this.manualExposureCheckBox.Location = new System.Drawing.Point(17, 132);
        this.manualExposureCheckBox.Name = ResourceStrings.Get(-838947299);
        this.manualExposureCheckBox.Size = new System.Drawing.Size(142, 17);
        this.manualExposureCheckBox.TabIndex = 16;
        this.manualExposureCheckBox.Text = ResourceStrings.Get(-838947323);
        this.manualExposureCheckBox.UseVisualStyleBackColor = false;
        this.manualExposureCheckBox.CheckedChanged += new System.EventHandler(this.ToggleSpeedControls);
        // 
        // SpeedTrackBar
        // 
        this.SpeedTrackBar.LargeChange = 100;
        this.SpeedTrackBar.Location = new System.Drawing.Point(39, 150);
        this.SpeedTrackBar.Maximum = 99999;
        this.SpeedTrackBar.Minimum = 2;
        this.SpeedTrackBar.Name = ResourceStrings.Get(-838947104);
        this.SpeedTrackBar.Size = new System.Drawing.Size(202, 45);
        this.SpeedTrackBar.TabIndex = 15;
        this.SpeedTrackBar.TickFrequency = 4000;
        this.SpeedTrackBar.TickStyle = TickStyle.TopLeft;
        this.SpeedTrackBar.Value = 300;
        this.SpeedTrackBar.Scroll += new System.EventHandler(this.SyncSpeedFromTrack);
        this.SpeedTrackBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PauseAutoAdvance);
        this.SpeedTrackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ResumeAutoAdvance);
        // 
        // zoomValueLabel
        // 
        this.zoomValueLabel.AutoSize = true;
        this.zoomValueLabel.BackColor = Color.Transparent;
        this.zoomValueLabel.Location = new System.Drawing.Point(307, 102);
        this.zoomValueLabel.Name = ResourceStrings.Get(-838962237);
        this.zoomValueLabel.Size = new System.Drawing.Size(21, 13);
        this.zoomValueLabel.TabIndex = 14;
        this.zoomValueLabel.Text = ResourceStrings.Get(-838969869);
        // 
        // stepTrackBar
        // 
        this.stepTrackBar.Location = new System.Drawing.Point(39, 88);
        this.stepTrackBar.Maximum = 100;
        this.stepTrackBar.Minimum = 1;
        this.stepTrackBar.Name = ResourceStrings.Get(-838947114);
        this.stepTrackBar.Size = new System.Drawing.Size(202, 45);
        this.stepTrackBar.TabIndex = 13;
        this.stepTrackBar.TickFrequency = 5;
        this.stepTrackBar.TickStyle = TickStyle.TopLeft;
        this.stepTrackBar.Value = 10;
        this.stepTrackBar.Scroll += new System.EventHandler(this.UpdateIntervalDisplay);
        // 
        // qualityValueLabel
        // 
        this.qualityValueLabel.AutoSize = true;
        this.qualityValueLabel.BackColor = Color.Transparent;
        this.qualityValueLabel.Location = new System.Drawing.Point(14, 70);
        this.qualityValueLabel.Name = ResourceStrings.Get(-838960979);
        this.qualityValueLabel.Size = new System.Drawing.Size(116, 13);
        this.qualityValueLabel.TabIndex = 12;
        this.qualityValueLabel.Text = ResourceStrings.Get(-838947152);
        // 
        // sizeLabel
        // 
        this.sizeLabel.BackColor = Color.White;
        this.sizeLabel.Dock = DockStyle.Top;
        this.sizeLabel.Location = new System.Drawing.Point(0, 0);
        this.sizeLabel.Name = ResourceStrings.Get(-838947181);
        this.sizeLabel.Size = new System.Drawing.Size(924, 63);
        this.sizeLabel.TabIndex = 14;
        // 
        // optionsGroup
        // 
        this.optionsGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.optionsGroup.Enabled = false;
        this.optionsGroup.Controls.Add(this.ModeComboBox);
        this.optionsGroup.Controls.Add(this.addButton);
        this.optionsGroup.Controls.Add(this.orientationCombo);
        this.optionsGroup.Controls.Add(this.countCombo);
        this.optionsGroup.Controls.Add(this.absoluteCheckBox);
        this.optionsGroup.Controls.Add(this.stepInput);
        this.optionsGroup.Controls.Add(this.averagesInput);
        this.optionsGroup.Controls.Add(this.marginLabel);
        this.optionsGroup.Controls.Add(this.qualityValueLabel);
        this.optionsGroup.Controls.Add(this.SpeedInput);
        this.optionsGroup.Controls.Add(this.manualExposureCheckBox);
        this.optionsGroup.Controls.Add(this.zoomValueLabel);
        this.optionsGroup.Controls.Add(this.SpeedTrackBar);
        this.optionsGroup.Controls.Add(this.baseFontLabel);
        this.optionsGroup.Controls.Add(this.stepTrackBar);
        this.optionsGroup.Location = new System.Drawing.Point(12, 379);
        this.optionsGroup.Name = ResourceStrings.Get(-838948486);
        this.optionsGroup.Size = new System.Drawing.Size(350, 236);
        this.optionsGroup.TabIndex = 22;
        this.optionsGroup.TabStop = false;
        this.optionsGroup.Text = ResourceStrings.Get(-838948509);
        // 
        // ModeComboBox
        // 
        this.ModeComboBox.BackColor = SystemColors.Window;
        this.ModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.ModeComboBox.Enabled = false;
        this.ModeComboBox.FormattingEnabled = true;
        this.ModeComboBox.Items.AddRange(new object[] { ResourceStrings.Get(-838961446), ResourceStrings.Get(-838961455) });
        this.ModeComboBox.Location = new System.Drawing.Point(305, 159);
        this.ModeComboBox.Name = ResourceStrings.Get(-838962710);
        this.ModeComboBox.Size = new System.Drawing.Size(37, 21);
        this.ModeComboBox.TabIndex = 30;
        this.ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.ConfigureSpeedRange);
        // 
        // addButton
        // 
        this.addButton.Enabled = false;
        this.addButton.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838948528))));
        this.addButton.Location = new System.Drawing.Point(316, 31);
        this.addButton.Margin = new System.Windows.Forms.Padding(0);
        this.addButton.Name = ResourceStrings.Get(-838948559);
        this.addButton.Size = new System.Drawing.Size(23, 23);
        this.addButton.TabIndex = 28;
        this.addButton.UseVisualStyleBackColor = true;
        this.addButton.Click += new System.EventHandler(this.OnSelectBestClicked);
        this.addButton.MouseHover += new System.EventHandler(this.ShowHint);
        // 
        // orientationCombo
        // 
        this.orientationCombo.BackColor = SystemColors.Window;
        this.orientationCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        this.orientationCombo.Enabled = false;
        this.orientationCombo.FormattingEnabled = true;
        this.orientationCombo.Location = new System.Drawing.Point(255, 32);
        this.orientationCombo.Name = ResourceStrings.Get(-838948584);
        this.orientationCombo.Size = new System.Drawing.Size(56, 21);
        this.orientationCombo.TabIndex = 27;
        this.orientationCombo.SelectedIndexChanged += new System.EventHandler(this.OnUnitChanged);
        this.orientationCombo.KeyDown += new KeyEventHandler(this.IgnoreCtrlKeyOnChart);
        this.orientationCombo.KeyUp += new KeyEventHandler(this.IgnoreCtrlKeyOnPanel);
        // 
        // countCombo
        // 
        this.countCombo.BackColor = SystemColors.Window;
        this.countCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        this.countCombo.Enabled = false;
        this.countCombo.FormattingEnabled = true;
        this.countCombo.Items.AddRange(new object[] { "1", "2", "5", "10", "20", "50", "100", "200", "500" });
        this.countCombo.SelectedIndex = 0;
        this.countCombo.Location = new System.Drawing.Point(199, 32);
        this.countCombo.Name = ResourceStrings.Get(-838948602);
        this.countCombo.Size = new System.Drawing.Size(52, 21);
        this.countCombo.TabIndex = 25;
        this.countCombo.SelectedIndexChanged += new System.EventHandler(this.OnRangeChanged);
        this.countCombo.KeyDown += new KeyEventHandler(this.IgnoreCtrlKeyOnList);
        this.countCombo.KeyUp += new KeyEventHandler(this.IgnoreCtrlKeyOnGrid);
        // 
        // absoluteCheckBox
        // 
        this.absoluteCheckBox.AutoSize = true;
        this.absoluteCheckBox.Location = new System.Drawing.Point(17, 34);
        this.absoluteCheckBox.Name = ResourceStrings.Get(-838948370);
        this.absoluteCheckBox.Size = new System.Drawing.Size(140, 17);
        this.absoluteCheckBox.TabIndex = 24;
        this.absoluteCheckBox.Text = ResourceStrings.Get(-838948387);
        this.absoluteCheckBox.UseVisualStyleBackColor = false;
        this.absoluteCheckBox.CheckedChanged += new System.EventHandler(this.OnAbsoluteDisplayChanged);
        // 
        // stepInput
        // 
        this.stepInput.BackColor = SystemColors.Window;
        this.stepInput.DecimalPlaces = 1;
        this.stepInput.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
        this.stepInput.Location = new System.Drawing.Point(243, 98);
        this.stepInput.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
        this.stepInput.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
        this.stepInput.Name = ResourceStrings.Get(-838948424);
        this.stepInput.Size = new System.Drawing.Size(59, 20);
        this.stepInput.TabIndex = 22;
        this.stepInput.Value = new decimal(new int[] { 10, 0, 0, 0 });
        this.stepInput.ValueChanged += new System.EventHandler(this.SyncStepFromInput);
        this.stepInput.Leave += new System.EventHandler(this.ApplyStepInput);
        this.stepInput.Scroll += new System.Windows.Forms.ScrollEventHandler(this.SyncStepOnScroll);
        // 
        // averagesInput
        // 
        this.averagesInput.BackColor = SystemColors.Window;
        this.averagesInput.Location = new System.Drawing.Point(188, 207);
        this.averagesInput.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
        this.averagesInput.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.averagesInput.Name = ResourceStrings.Get(-838948454);
        this.averagesInput.Size = new System.Drawing.Size(56, 20);
        this.averagesInput.TabIndex = 21;
        this.averagesInput.Value = new decimal(new int[] { 4, 0, 0, 0 });
        this.averagesInput.ValueChanged += new System.EventHandler(this.OnAveragesChanged);
        // 
        // marginLabel
        // 
        this.marginLabel.AutoSize = true;
        this.marginLabel.BackColor = Color.Transparent;
        this.marginLabel.Location = new System.Drawing.Point(14, 209);
        this.marginLabel.Name = ResourceStrings.Get(-838961617);
        this.marginLabel.Size = new System.Drawing.Size(168, 13);
        this.marginLabel.TabIndex = 20;
        this.marginLabel.Text = ResourceStrings.Get(-838948468);
        // 
        // baseFontLabel
        // 
        this.baseFontLabel.AutoSize = true;
        this.baseFontLabel.BackColor = Color.Transparent;
        this.baseFontLabel.Enabled = false;
        this.baseFontLabel.Location = new System.Drawing.Point(163, 35);
        this.baseFontLabel.Name = ResourceStrings.Get(-838948763);
        this.baseFontLabel.Size = new System.Drawing.Size(35, 13);
        this.baseFontLabel.TabIndex = 26;
        this.baseFontLabel.Text = ResourceStrings.Get(-838948778);
        // 
        // AutoStartCheckBox
        // 
        this.AutoStartCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.AutoStartCheckBox.AutoSize = true;
        this.AutoStartCheckBox.Enabled = false;
        this.AutoStartCheckBox.Location = new System.Drawing.Point(392, 467);
        this.AutoStartCheckBox.Name = ResourceStrings.Get(-838948799);
        this.AutoStartCheckBox.Size = new System.Drawing.Size(131, 17);
        this.AutoStartCheckBox.TabIndex = 23;
        this.AutoStartCheckBox.Text = ResourceStrings.Get(-838948824);
        this.AutoStartCheckBox.UseVisualStyleBackColor = false;
        this.AutoStartCheckBox.CheckedChanged += new System.EventHandler(this.OnAutoStartChanged);
        // 
        // calibrateButton
        // 
        this.calibrateButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.calibrateButton.Enabled = false;
        this.calibrateButton.Location = new System.Drawing.Point(392, 591);
        this.calibrateButton.Name = ResourceStrings.Get(-838948854);
        this.calibrateButton.Size = new System.Drawing.Size(149, 24);
        this.calibrateButton.TabIndex = 37;
        this.calibrateButton.Text = ResourceStrings.Get(-838961464);
        this.calibrateButton.TextImageRelation = TextImageRelation.TextBeforeImage;
        this.calibrateButton.UseVisualStyleBackColor = true;
        this.calibrateButton.Click += new System.EventHandler(this.Calibrate);
        // 
        // layoutPanel
        // 
        this.layoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.layoutPanel.ColumnCount = 2;
        this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 67F));
        this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33F));
        this.layoutPanel.Controls.Add(this.ToolPanel, 0, 0);
        this.layoutPanel.Controls.Add(this.contentPanel, 1, 0);
        this.layoutPanel.Location = new System.Drawing.Point(12, 106);
        this.layoutPanel.Name = ResourceStrings.Get(-838948623);
        this.layoutPanel.RowCount = 1;
        this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 267F));
        this.layoutPanel.Size = new System.Drawing.Size(897, 267);
        this.layoutPanel.TabIndex = 39;
        // 
        // ToolPanel
        // 
        this.ToolPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.ToolPanel.BackgroundImage = ((Image)(resources.GetObject(ResourceStrings.Get(-838948647))));
        this.ToolPanel.BackgroundImageLayout = ImageLayout.None;
        this.ToolPanel.SetBorderWidth(0);
        this.ToolPanel.Cursor = Cursors.Cross;
        this.ToolPanel.SetDecimalPlaces(0);
        this.ToolPanel.Dock = DockStyle.Fill;
        this.ToolPanel.Enabled = false;
        this.ToolPanel.SetGridColor(Color.LightGray);
        this.ToolPanel.SetLineWidth(1);
        this.ToolPanel.Location = new System.Drawing.Point(3, 3);
        this.ToolPanel.SetLogScale(false);
        this.ToolPanel.Name = ResourceStrings.Get(-838948673);
        this.ToolPanel.SetShowGrid(true);
        this.ToolPanel.SetShowLegend(false);
        this.ToolPanel.SetShowMarkers(false);
        this.ToolPanel.SetShowSpectrumColors(true);
        this.ToolPanel.SetShowValues(false);
        this.ToolPanel.Size = new System.Drawing.Size(594, 261);
        this.ToolPanel.TabIndex = 1;
        this.ToolPanel.SetTitleFont(new System.Drawing.Font(ResourceStrings.Get(-838976129), 8F));
        this.ToolPanel.SetTitle(ResourceStrings.Get(-838948691));
        this.ToolPanel.SetWavelengthMax(780.0);
        this.ToolPanel.SetWavelengthMin(380.0);
        this.ToolPanel.SetWavelengthStep(20.0);
        this.ToolPanel.SetXAxisReversed(false);
        this.ToolPanel.SetYAxisTitle(ResourceStrings.Get(-838963779));
        this.ToolPanel.SetYMax(1.0);
        this.ToolPanel.SetYMin(0.0);
        this.ToolPanel.AddCursorDifferenceHandler(new RangeChangedEventHandler(this.OnCursorDifferenceChanged));
        this.ToolPanel.AddCursorRangeHandler(new RangeChangedEventHandler(this.OnCursorRangeChanged));
        this.ToolPanel.AddCurveListMouseHandler(new System.Windows.Forms.MouseEventHandler(this.ShowCurveListMenu));
        this.ToolPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShowGraphContextMenu);
        this.ToolPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ShowCursorReading);
        // 
        // contentPanel
        // 
        this.contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.contentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.contentPanel.Controls.Add(this.sidebarToggleButton);
        this.contentPanel.Controls.Add(this.ViewPanel);
        this.contentPanel.Controls.Add(this.TerminalPanel);
        this.contentPanel.Location = new System.Drawing.Point(600, 0);
        this.contentPanel.Margin = new System.Windows.Forms.Padding(0);
        this.contentPanel.Name = ResourceStrings.Get(-838948713);
        this.contentPanel.Size = new System.Drawing.Size(297, 267);
        this.contentPanel.TabIndex = 2;
        this.contentPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrackMouseEdge);
        // 
        // sidebarToggleButton
        // 
        this.sidebarToggleButton.Dock = System.Windows.Forms.DockStyle.Left;
        this.sidebarToggleButton.Image = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.Get(-838948736))));
        this.sidebarToggleButton.Location = new System.Drawing.Point(0, 0);
        this.sidebarToggleButton.Margin = new System.Windows.Forms.Padding(0);
        this.sidebarToggleButton.Name = ResourceStrings.Get(-838948005);
        this.sidebarToggleButton.Size = new System.Drawing.Size(17, 267);
        this.sidebarToggleButton.TabIndex = 39;
        this.sidebarToggleButton.UseVisualStyleBackColor = true;
        this.sidebarToggleButton.Visible = false;
        this.sidebarToggleButton.Click += new System.EventHandler(this.ToggleDiagramPanel);
        this.sidebarToggleButton.MouseLeave += new System.EventHandler(this.HideDiagramToggleIfIdle);
        // 
        // ViewPanel
        // 
        this.ViewPanel.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
        this.ViewPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.ViewPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.Get(-838948028))));
        this.ViewPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.ViewPanel.SetClipToGamut(false);
        this.ViewPanel.Cursor = System.Windows.Forms.Cursors.Cross;
        this.ViewPanel.Enabled = false;
        this.ViewPanel.SetFillGamut(false);
        this.ViewPanel.SetGridColor(System.Drawing.Color.Gray);
        this.ViewPanel.SetLabelPoints(true);
        this.ViewPanel.Location = new System.Drawing.Point(30, 3);
        this.ViewPanel.Name = ResourceStrings.Get(-838948068);
        this.ViewPanel.SetOutlineColor(System.Drawing.Color.DimGray);
        this.ViewPanel.SetShowAxes(false);
        this.ViewPanel.SetShowGrid(true);
        this.ViewPanel.SetShowLocus(true);
        this.ViewPanel.SetShowPlanckian(true);
        this.ViewPanel.SetShowTriangle(false);
        this.ViewPanel.SetShowWhitePoint(false);
        this.ViewPanel.Size = new System.Drawing.Size(264, 261);
        this.ViewPanel.TabIndex = 0;
        this.ViewPanel.SetTextFont(new System.Drawing.Font(ResourceStrings.Get(-838976129), 8F));
        this.ViewPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShowPanelContextMenu);
        // 
        // TerminalPanel
        // 
        this.TerminalPanel.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
        this.TerminalPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.TerminalPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(ResourceStrings.Get(-838948092))));
        this.TerminalPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.TerminalPanel.SetClipToGamut(false);
        this.TerminalPanel.Cursor = System.Windows.Forms.Cursors.Cross;
        this.TerminalPanel.Enabled = false;
        this.TerminalPanel.SetFillGamut(false);
        this.TerminalPanel.SetGridColor(System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(190)))), ((int)(((byte)(190))))));
        this.TerminalPanel.SetLabelPoints(true);
        this.TerminalPanel.Location = new System.Drawing.Point(30, 3);
        this.TerminalPanel.Name = ResourceStrings.Get(-838947875);
        this.TerminalPanel.SetOutlineColor(System.Drawing.Color.DimGray);
        this.TerminalPanel.SetShowAxes(false);
        this.TerminalPanel.SetShowGrid(true);
        this.TerminalPanel.SetShowLocus(false);
        this.TerminalPanel.SetShowPlanckian(true);
        this.TerminalPanel.SetShowTriangle(false);
        this.TerminalPanel.SetShowWhitePoint(false);
        this.TerminalPanel.Size = new System.Drawing.Size(264, 261);
        this.TerminalPanel.TabIndex = 38;
        this.TerminalPanel.SetTextFont(new System.Drawing.Font(ResourceStrings.Get(-838976129), 8F));
        this.TerminalPanel.Visible = false;
        this.TerminalPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShowPanelContextMenu);
        // 
        // seriesCheckBox
        // 
        this.seriesCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.seriesCheckBox.AutoSize = true;
        this.seriesCheckBox.Enabled = false;
        this.seriesCheckBox.Location = new System.Drawing.Point(392, 448);
        this.seriesCheckBox.Name = ResourceStrings.Get(-838947898);
        this.seriesCheckBox.Size = new System.Drawing.Size(85, 17);
        this.seriesCheckBox.TabIndex = 40;
        this.seriesCheckBox.Text = ResourceStrings.Get(-838947926);
        this.seriesCheckBox.UseVisualStyleBackColor = true;
        // 
        // progressPanel
        // 
        this.progressPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.progressPanel.Controls.Add(this.statusLabel);
        this.progressPanel.Controls.Add(this.progressLabel);
        this.progressPanel.Controls.Add(this.progressBar);
        this.progressPanel.Controls.Add(this.exportProgressBar);
        this.progressPanel.Location = new System.Drawing.Point(374, 439);
        this.progressPanel.Name = ResourceStrings.Get(-838947944);
        this.progressPanel.Size = new System.Drawing.Size(184, 77);
        this.progressPanel.TabIndex = 41;
        this.progressPanel.Visible = false;
        // 
        // statusLabel
        // 
        this.statusLabel.AutoSize = true;
        this.statusLabel.BackColor = System.Drawing.Color.Transparent;
        this.statusLabel.Font = new System.Drawing.Font(ResourceStrings.Get(-838976947), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.statusLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(97)))), ((int)(((byte)(97)))));
        this.statusLabel.Location = new System.Drawing.Point(17, 62);
        this.statusLabel.Name = ResourceStrings.Get(-838947956);
        this.statusLabel.Size = new System.Drawing.Size(40, 13);
        this.statusLabel.TabIndex = 29;
        this.statusLabel.Text = ResourceStrings.Get(-838948226);
        this.statusLabel.Visible = false;
        // 
        // progressLabel
        // 
        this.progressLabel.AutoSize = true;
        this.progressLabel.BackColor = System.Drawing.Color.Transparent;
        this.progressLabel.Location = new System.Drawing.Point(16, 28);
        this.progressLabel.Name = ResourceStrings.Get(-838948247);
        this.progressLabel.Size = new System.Drawing.Size(90, 13);
        this.progressLabel.TabIndex = 28;
        this.progressLabel.Text = ResourceStrings.Get(-838966383);
        this.progressLabel.Visible = false;
        // 
        // progressBar
        // 
        this.progressBar.Location = new System.Drawing.Point(19, 49);
        this.progressBar.Name = ResourceStrings.Get(-838948272);
        this.progressBar.Size = new System.Drawing.Size(149, 10);
        this.progressBar.Step = 1;
        this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        this.progressBar.TabIndex = 27;
        this.progressBar.Visible = false;
        this.progressBar.Value = 25;
        // 
        // exportProgressBar
        // 
        this.exportProgressBar.Location = new System.Drawing.Point(19, 5);
        this.exportProgressBar.MarqueeAnimationSpeed = 30;
        this.exportProgressBar.Name = ResourceStrings.Get(-838948290);
        this.exportProgressBar.Size = new System.Drawing.Size(149, 15);
        this.exportProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        this.exportProgressBar.TabIndex = 26;
        this.exportProgressBar.Visible = false;
        // 
        // progressPanel2
        // 
        this.progressPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.progressPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.progressPanel2.Controls.Add(this.countdownLabel);
        this.progressPanel2.Controls.Add(this.countdownBar);
        this.progressPanel2.Location = new System.Drawing.Point(374, 517);
        this.progressPanel2.Name = ResourceStrings.Get(-838948313);
        this.progressPanel2.Size = new System.Drawing.Size(184, 68);
        this.progressPanel2.TabIndex = 42;
        this.progressPanel2.Visible = false;
        // 
        // countdownLabel
        // 
        this.countdownLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.countdownLabel.AutoSize = true;
        this.countdownLabel.BackColor = System.Drawing.Color.Transparent;
        this.countdownLabel.Font = new System.Drawing.Font(ResourceStrings.Get(-838976947), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.countdownLabel.ForeColor = System.Drawing.Color.Blue;
        this.countdownLabel.Location = new System.Drawing.Point(16, 12);
        this.countdownLabel.Name = ResourceStrings.Get(-838948342);
        this.countdownLabel.Size = new System.Drawing.Size(64, 13);
        this.countdownLabel.TabIndex = 29;
        this.countdownLabel.Text = ResourceStrings.Get(-838948097);
        // 
        // countdownBar
        // 
        this.countdownBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.countdownBar.Location = new System.Drawing.Point(19, 33);
        this.countdownBar.Maximum = 1000;
        this.countdownBar.Name = ResourceStrings.Get(-838948114);
        this.countdownBar.Size = new System.Drawing.Size(149, 15);
        this.countdownBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        this.countdownBar.TabIndex = 26;
        this.countdownBar.Visible = false;
        // 
        // advancedGroup
        // 
        this.advancedGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.advancedGroup.Controls.Add(this.cancelButton2);
        this.advancedGroup.Controls.Add(this.okButton);
        this.advancedGroup.Controls.Add(this.versionLabel);
        this.advancedGroup.Controls.Add(this.scaleUpDown);
        this.advancedGroup.Controls.Add(this.applyButton);
        this.advancedGroup.Controls.Add(this.infoLabel);
        this.advancedGroup.Controls.Add(this.scaleLabel);
        this.advancedGroup.Controls.Add(this.scaleValueLabel);
        this.advancedGroup.Controls.Add(this.dpiLabel);
        this.advancedGroup.Controls.Add(this.moveButton);
        this.advancedGroup.Controls.Add(this.advancedLabel);
        this.advancedGroup.Controls.Add(this.indexBar);
        this.advancedGroup.Controls.Add(this.hintLabel);
        this.advancedGroup.Location = new System.Drawing.Point(96, 372);
        this.advancedGroup.Name = ResourceStrings.Get(-838948138);
        this.advancedGroup.Size = new System.Drawing.Size(350, 236);
        this.advancedGroup.TabIndex = 43;
        this.advancedGroup.TabStop = false;
        this.advancedGroup.Text = ResourceStrings.Get(-838948168);
        this.advancedGroup.Visible = false;
        // 
        // cancelButton2
        // 
        this.cancelButton2.Location = new System.Drawing.Point(254, 123);
        this.cancelButton2.Name = ResourceStrings.Get(-838948185);
        this.cancelButton2.Size = new System.Drawing.Size(82, 24);
        this.cancelButton2.TabIndex = 62;
        this.cancelButton2.Text = ResourceStrings.Get(-838948209);
        this.cancelButton2.UseVisualStyleBackColor = true;
        this.cancelButton2.Click += new System.EventHandler(this.ShowMenuAtButton);
        // 
        // okButton
        // 
        this.okButton.Font = new System.Drawing.Font(ResourceStrings.Get(-838976947), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.okButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
        this.okButton.Location = new System.Drawing.Point(77, 187);
        this.okButton.Name = ResourceStrings.Get(-838949507);
        this.okButton.Size = new System.Drawing.Size(82, 35);
        this.okButton.TabIndex = 61;
        this.okButton.Text = ResourceStrings.Get(-838949536);
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Visible = false;
        this.okButton.Click += new System.EventHandler(this.RequestStop);
        // 
        // versionLabel
        // 
        this.versionLabel.AutoSize = true;
        this.versionLabel.BackColor = System.Drawing.Color.Transparent;
        this.versionLabel.Location = new System.Drawing.Point(15, 186);
        this.versionLabel.Name = ResourceStrings.Get(-838959277);
        this.versionLabel.Size = new System.Drawing.Size(41, 13);
        this.versionLabel.TabIndex = 60;
        this.versionLabel.Text = ResourceStrings.Get(-838949539);
        // 
        // scaleUpDown
        // 
        this.scaleUpDown.Location = new System.Drawing.Point(28, 201);
        this.scaleUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
        this.scaleUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.scaleUpDown.Name = ResourceStrings.Get(-838949560);
        this.scaleUpDown.Size = new System.Drawing.Size(38, 20);
        this.scaleUpDown.TabIndex = 58;
        this.scaleUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
        // 
        // applyButton
        // 
        this.applyButton.Location = new System.Drawing.Point(78, 187);
        this.applyButton.Name = ResourceStrings.Get(-838949590);
        this.applyButton.Size = new System.Drawing.Size(82, 35);
        this.applyButton.TabIndex = 57;
        this.applyButton.Text = ResourceStrings.Get(-838949613);
        this.applyButton.UseVisualStyleBackColor = true;
        this.applyButton.Click += new System.EventHandler(this.PlaySequence);
        // 
        // infoLabel
        // 
        this.infoLabel.AutoSize = true;
        this.infoLabel.BackColor = System.Drawing.Color.Transparent;
        this.infoLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
        this.infoLabel.Location = new System.Drawing.Point(26, 127);
        this.infoLabel.Name = ResourceStrings.Get(-838949618);
        this.infoLabel.Size = new System.Drawing.Size(86, 13);
        this.infoLabel.TabIndex = 56;
        this.infoLabel.Text = ResourceStrings.Get(-838949400);
        // 
        // scaleLabel
        // 
        this.scaleLabel.AutoSize = true;
        this.scaleLabel.BackColor = System.Drawing.Color.Transparent;
        this.scaleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.scaleLabel.Location = new System.Drawing.Point(15, 44);
        this.scaleLabel.Name = ResourceStrings.Get(-838949424);
        this.scaleLabel.Size = new System.Drawing.Size(102, 13);
        this.scaleLabel.TabIndex = 55;
        this.scaleLabel.Text = ResourceStrings.Get(-838949448);
        // 
        // scaleValueLabel
        // 
        this.scaleValueLabel.AutoSize = true;
        this.scaleValueLabel.BackColor = System.Drawing.Color.Transparent;
        this.scaleValueLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.scaleValueLabel.Location = new System.Drawing.Point(193, 26);
        this.scaleValueLabel.Name = ResourceStrings.Get(-838949467);
        this.scaleValueLabel.Size = new System.Drawing.Size(67, 13);
        this.scaleValueLabel.TabIndex = 54;
        this.scaleValueLabel.Text = ResourceStrings.Get(-838949495);
        // 
        // dpiLabel
        // 
        this.dpiLabel.AutoSize = true;
        this.dpiLabel.BackColor = System.Drawing.Color.Transparent;
        this.dpiLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.dpiLabel.Location = new System.Drawing.Point(15, 26);
        this.dpiLabel.Name = ResourceStrings.Get(-838949764);
        this.dpiLabel.Size = new System.Drawing.Size(56, 13);
        this.dpiLabel.TabIndex = 53;
        this.dpiLabel.Text = ResourceStrings.Get(-838949786);
        // 
        // moveButton
        // 
        this.moveButton.Image = ((Image)(ResourceStrings2.BitmapResource17()));
        this.moveButton.Location = new System.Drawing.Point(254, 187);
        this.moveButton.Name = ResourceStrings.Get(-838949804);
        this.moveButton.Size = new System.Drawing.Size(82, 35);
        this.moveButton.TabIndex = 52;
        this.moveButton.UseVisualStyleBackColor = true;
        this.moveButton.Click += new System.EventHandler(this.HideSeriesBrowser);
        // 
        // advancedLabel
        // 
        this.advancedLabel.AutoSize = true;
        this.advancedLabel.BackColor = System.Drawing.Color.Transparent;
        this.advancedLabel.Location = new System.Drawing.Point(15, 72);
        this.advancedLabel.Name = ResourceStrings.Get(-838949826);
        this.advancedLabel.Size = new System.Drawing.Size(105, 13);
        this.advancedLabel.TabIndex = 12;
        this.advancedLabel.Text = ResourceStrings.Get(-838949847);
        // 
        // indexBar
        // 
        this.indexBar.Location = new System.Drawing.Point(18, 91);
        this.indexBar.Maximum = 20;
        this.indexBar.Name = ResourceStrings.Get(-838949867);
        this.indexBar.Size = new System.Drawing.Size(318, 45);
        this.indexBar.TabIndex = 13;
        this.indexBar.TickStyle = TickStyle.TopLeft;
        this.indexBar.ValueChanged += new System.EventHandler(this.OnTrackScroll);
        // 
        // hintLabel
        // 
        this.hintLabel.AutoSize = true;
        this.hintLabel.BackColor = System.Drawing.Color.Transparent;
        this.hintLabel.Location = new System.Drawing.Point(15, 203);
        this.hintLabel.Name = ResourceStrings.Get(-838959555);
        this.hintLabel.Size = new System.Drawing.Size(12, 13);
        this.hintLabel.TabIndex = 59;
        this.hintLabel.Text = ResourceStrings.Get(-838962242);
        // 
        // contextMenu
        // 
        this.contextMenu.Items.AddRange(new ToolStripItem[] { this.trayShowItem, this.trayHideItem, this.separatorSeventeen, this.trayExitItem, this.trayOpenItem });
        this.contextMenu.Name = ResourceStrings.Get(-838949643);
        this.contextMenu.Size = new System.Drawing.Size(257, 98);
        // 
        // trayShowItem
        // 
        this.trayShowItem.Name = ResourceStrings.Get(-838949679);
        this.trayShowItem.Size = new System.Drawing.Size(256, 22);
        this.trayShowItem.Text = ResourceStrings.Get(-838949718);
        this.trayShowItem.Click += new System.EventHandler(this.AddShownScan);
        // 
        // trayHideItem
        // 
        this.trayHideItem.Name = ResourceStrings.Get(-838949748);
        this.trayHideItem.Size = new System.Drawing.Size(256, 22);
        this.trayHideItem.Text = ResourceStrings.Get(-838949023);
        this.trayHideItem.Click += new System.EventHandler(this.AddAllScans);
        // 
        // separatorSeventeen
        // 
        this.separatorSeventeen.Name = ResourceStrings.Get(-838949048);
        this.separatorSeventeen.Size = new System.Drawing.Size(253, 6);
        // 
        // trayExitItem
        // 
        this.trayExitItem.Name = ResourceStrings.Get(-838949065);
        this.trayExitItem.Size = new System.Drawing.Size(256, 22);
        this.trayExitItem.Text = ResourceStrings.Get(-838949104);
        this.trayExitItem.Click += new System.EventHandler(this.ComputeDeviationScan);
        // 
        // trayOpenItem
        // 
        this.trayOpenItem.Name = ResourceStrings.Get(-838948875);
        this.trayOpenItem.Size = new System.Drawing.Size(256, 22);
        this.trayOpenItem.Text = ResourceStrings.Get(-838948911);
        this.trayOpenItem.Click += new System.EventHandler(this.ComputeAverage);
        // 
        // iconList
        // 
        this.iconList.ImageStream = ((ImageListStreamer)(resources.GetObject(ResourceStrings.Get(-838948935))));
        this.iconList.TransparentColor = Color.Transparent;
        this.iconList.Images.SetKeyName(0, ResourceStrings.Get(-838942997));
        this.iconList.Images.SetKeyName(1, ResourceStrings.Get(-838943219));
        // 
        // overlayPanel
        // 
        this.overlayPanel.Controls.Add(this.overlayLabel);
        this.overlayPanel.Location = new System.Drawing.Point(278, 280);
        this.overlayPanel.Name = ResourceStrings.Get(-838948967);
        this.overlayPanel.Size = new System.Drawing.Size(342, 115);
        this.overlayPanel.TabIndex = 44;
        this.overlayPanel.Visible = false;
        // 
        // overlayLabel
        // 
        this.overlayLabel.BackColor = Color.Transparent;
        this.overlayLabel.Dock = DockStyle.Fill;
        this.overlayLabel.Font = new System.Drawing.Font(ResourceStrings.Get(-838976947), 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.overlayLabel.ForeColor = System.Drawing.Color.DimGray;
        this.overlayLabel.Location = new System.Drawing.Point(0, 0);
        this.overlayLabel.Name = ResourceStrings.Get(-838948983);
        this.overlayLabel.Size = new System.Drawing.Size(342, 115);
        this.overlayLabel.TabIndex = 0;
        this.overlayLabel.Text = ResourceStrings.Get(-838949253);
        this.overlayLabel.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // toolStrip
        // 
        this.toolStrip.AutoSize = false;
        this.toolStrip.BackgroundImage = ((Image)(ResourceStrings2.BitmapResource62()));
        this.toolStrip.BackgroundImageLayout = ImageLayout.Stretch;
        this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
        this.toolStrip.Items.AddRange(new ToolStripItem[] { this.openButton, this.disconnectButton, this.ModeDropDown, this.separatorFive, this.SaveToolButton, this.separatorOne, this.exportDropDown, this.openItem, this.printButton, this.separatorFour, this.sortDropDown, this.separatorTwo, this.tableDropDown, this.separatorThree, this.MenuDropDown, this.separatorNine, this.ViewToolButton, this.separatorSeven, this.RefreshToolButton, this.separatorEight, this.referenceButton, this.separatorFifteen, this.filterDropDown });
        this.toolStrip.Location = new System.Drawing.Point(0, 63);
        this.toolStrip.Name = ResourceStrings.Get(-838949270);
        this.toolStrip.Padding = new System.Windows.Forms.Padding(5, 0, 1, 0);
        this.toolStrip.Size = new System.Drawing.Size(924, 36);
        this.toolStrip.TabIndex = 0;
        this.toolStrip.Text = ResourceStrings.Get(-838949270);
        // 
        // openButton
        // 
        this.openButton.BackColor = Color.Lime;
        this.openButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.openButton.Font = new System.Drawing.Font(ResourceStrings.Get(-838949287), 10F, System.Drawing.FontStyle.Bold);
        this.openButton.ImageTransparentColor = Color.Magenta;
        this.openButton.Name = ResourceStrings.Get(-838949292);
        this.openButton.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
        this.openButton.Size = new System.Drawing.Size(90, 33);
        this.openButton.Text = ResourceStrings.Get(-838949317);
        this.openButton.Click += new System.EventHandler(this.HandleConnectClick);
        // 
        // disconnectButton
        // 
        this.disconnectButton.BackColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
        this.disconnectButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.disconnectButton.Font = new System.Drawing.Font(ResourceStrings.Get(-838949287), 10F, System.Drawing.FontStyle.Bold);
        this.disconnectButton.ImageTransparentColor = Color.Magenta;
        this.disconnectButton.Name = ResourceStrings.Get(-838949323);
        this.disconnectButton.Padding = new System.Windows.Forms.Padding(1, 0, 2, 0);
        this.disconnectButton.Size = new System.Drawing.Size(90, 33);
        this.disconnectButton.Text = ResourceStrings.Get(-838949351);
        this.disconnectButton.Visible = false;
        this.disconnectButton.Click += new System.EventHandler(this.Disconnect);
        // 
        // ModeDropDown
        // 
        this.ModeDropDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.ModeDropDown.DropDownItems.AddRange(new ToolStripItem[] { this.BootMenuItem, this.UpdateMenuItem });
        this.ModeDropDown.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838949368))));
        this.ModeDropDown.ImageScaling = ToolStripItemImageScaling.None;
        this.ModeDropDown.Name = ResourceStrings.Get(-838949133);
        this.ModeDropDown.Size = new System.Drawing.Size(37, 33);
        this.ModeDropDown.Tag = ResourceStrings.Get(-838943406);
        this.ModeDropDown.TextImageRelation = TextImageRelation.ImageAboveText;
        this.ModeDropDown.ToolTipText = ResourceStrings.Get(-838949140);
        // 
        // BootMenuItem
        // 
        this.BootMenuItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838949162))));
        this.BootMenuItem.ImageScaling = ToolStripItemImageScaling.None;
        this.BootMenuItem.Name = ResourceStrings.Get(-838949198);
        this.BootMenuItem.Size = new System.Drawing.Size(161, 30);
        this.BootMenuItem.Text = ResourceStrings.Get(-838949212);
        this.BootMenuItem.Click += new System.EventHandler(this.SelectCodeMode);
        // 
        // UpdateMenuItem
        // 
        this.UpdateMenuItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838949240))));
        this.UpdateMenuItem.ImageScaling = ToolStripItemImageScaling.None;
        this.UpdateMenuItem.Name = ResourceStrings.Get(-838950549);
        this.UpdateMenuItem.Size = new System.Drawing.Size(161, 30);
        this.UpdateMenuItem.Text = ResourceStrings.Get(-838950564);
        this.UpdateMenuItem.Click += new System.EventHandler(this.SelectPortMode);
        // 
        // separatorFive
        // 
        this.separatorFive.Name = ResourceStrings.Get(-838950585);
        this.separatorFive.Size = new System.Drawing.Size(6, 36);
        // 
        // SaveToolButton
        // 
        this.SaveToolButton.Enabled = false;
        this.SaveToolButton.Font = new System.Drawing.Font(ResourceStrings.Get(-838950611), 9F);
        this.SaveToolButton.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838950626))));
        this.SaveToolButton.ImageTransparentColor = Color.Magenta;
        this.SaveToolButton.Name = ResourceStrings.Get(-838950650);
        this.SaveToolButton.Size = new System.Drawing.Size(85, 33);
        this.SaveToolButton.Text = ResourceStrings.Get(-838950412);
        this.SaveToolButton.Click += new System.EventHandler(this.ShowOptionsForm);
        // 
        // separatorOne
        // 
        this.separatorOne.Name = ResourceStrings.Get(-838950427);
        this.separatorOne.Size = new System.Drawing.Size(6, 36);
        // 
        // exportDropDown
        // 
        this.exportDropDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.exportDropDown.DropDownItems.AddRange(new ToolStripItem[] { this.exportCsvItem, this.saveSnapshotItem, this.separatorTwentySix, this.alignCenterItem, this.fontColorItem, this.separatorTwentyFour, this.fillColorItem, this.borderColorItem, this.textColorItem, this.separatorTwentyFive, this.alignLeftItem });
        this.exportDropDown.Enabled = false;
        this.exportDropDown.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838950461))));
        this.exportDropDown.ImageTransparentColor = Color.Magenta;
        this.exportDropDown.Name = ResourceStrings.Get(-838950481);
        this.exportDropDown.Size = new System.Drawing.Size(45, 33);
        this.exportDropDown.Text = ResourceStrings.Get(-838962164);
        // 
        // exportCsvItem
        // 
        this.exportCsvItem.Name = ResourceStrings.Get(-838950511);
        this.exportCsvItem.Size = new System.Drawing.Size(275, 22);
        this.exportCsvItem.Text = ResourceStrings.Get(-838950785);
        this.exportCsvItem.Click += new System.EventHandler(this.SaveCurveAs);
        // 
        // saveSnapshotItem
        // 
        this.saveSnapshotItem.Name = ResourceStrings.Get(-838950824);
        this.saveSnapshotItem.Size = new System.Drawing.Size(275, 22);
        this.saveSnapshotItem.Text = ResourceStrings.Get(-838950846);
        this.saveSnapshotItem.Click += new System.EventHandler(this.SaveCurveSnapshot);
        // 
        // separatorTwentySix
        // 
        this.separatorTwentySix.Name = ResourceStrings.Get(-838950886);
        this.separatorTwentySix.Size = new System.Drawing.Size(272, 6);
        // 
        // alignCenterItem
        // 
        this.alignCenterItem.Name = ResourceStrings.Get(-838950912);
        this.alignCenterItem.Size = new System.Drawing.Size(275, 22);
        this.alignCenterItem.Text = ResourceStrings.Get(-838950674);
        this.alignCenterItem.Click += new System.EventHandler(this.ExportTableToFileLimited);
        // 
        // fontColorItem
        // 
        this.fontColorItem.Name = ResourceStrings.Get(-838950713);
        this.fontColorItem.Size = new System.Drawing.Size(275, 22);
        this.fontColorItem.Text = ResourceStrings.Get(-838950738);
        this.fontColorItem.Click += new System.EventHandler(this.ExportTableToFile);
        // 
        // separatorTwentyFour
        // 
        this.separatorTwentyFour.Name = ResourceStrings.Get(-838950784);
        this.separatorTwentyFour.Size = new System.Drawing.Size(272, 6);
        // 
        // fillColorItem
        // 
        this.fillColorItem.Name = ResourceStrings.Get(-838950034);
        this.fillColorItem.Size = new System.Drawing.Size(275, 22);
        this.fillColorItem.Text = ResourceStrings.Get(-838950060);
        this.fillColorItem.Click += new System.EventHandler(this.SaveChartImage);
        // 
        // borderColorItem
        // 
        this.borderColorItem.Name = ResourceStrings.Get(-838950109);
        this.borderColorItem.Size = new System.Drawing.Size(275, 22);
        this.borderColorItem.Text = ResourceStrings.Get(-838950131);
        this.borderColorItem.Click += new System.EventHandler(this.ExportCurveCsv);
        // 
        // textColorItem
        // 
        this.textColorItem.Name = ResourceStrings.Get(-838949926);
        this.textColorItem.Size = new System.Drawing.Size(275, 22);
        this.textColorItem.Text = ResourceStrings.Get(-838949947);
        this.textColorItem.Click += new System.EventHandler(this.ExportAllCurvesCsv);
        // 
        // separatorTwentyFive
        // 
        this.separatorTwentyFive.Name = ResourceStrings.Get(-838949997);
        this.separatorTwentyFive.Size = new System.Drawing.Size(272, 6);
        // 
        // alignLeftItem
        // 
        this.alignLeftItem.Name = ResourceStrings.Get(-838950279);
        this.alignLeftItem.Size = new System.Drawing.Size(275, 22);
        this.alignLeftItem.Text = ResourceStrings.Get(-838950298);
        this.alignLeftItem.Click += new System.EventHandler(this.SaveDiagramImage);
        // 
        // openItem
        // 
        this.openItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.openItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838950332))));
        this.openItem.ImageTransparentColor = Color.Magenta;
        this.openItem.Name = ResourceStrings.Get(-838950360);
        this.openItem.Size = new System.Drawing.Size(36, 33);
        this.openItem.Text = ResourceStrings.Get(-838950374);
        this.openItem.Click += new System.EventHandler(this.OpenMeasurementClick);
        // 
        // printButton
        // 
        this.printButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.printButton.Enabled = false;
        this.printButton.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838950377))));
        this.printButton.ImageTransparentColor = Color.Magenta;
        this.printButton.Name = ResourceStrings.Get(-838950150);
        this.printButton.Size = new System.Drawing.Size(36, 33);
        this.printButton.Text = ResourceStrings.Get(-838950165);
        this.printButton.Click += new System.EventHandler(this.PrintChart);
        // 
        // separatorFour
        // 
        this.separatorFour.Name = ResourceStrings.Get(-838950169);
        this.separatorFour.Size = new System.Drawing.Size(6, 36);
        // 
        // sortDropDown
        // 
        this.sortDropDown.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.sortDropDown.DropDownItems.AddRange(new ToolStripItem[] { this.ResetMenuItem, this.collapseItem, this.addMenuItem, this.sideHideItem, this.separatorEighteen, this.compareMenuItem, this.exportItem, this.separatorNineteen, this.iconSmallItem });
        this.sortDropDown.Font = new System.Drawing.Font(ResourceStrings.Get(-838950611), 9F);
        this.sortDropDown.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838950195))));
        this.sortDropDown.ImageTransparentColor = Color.Magenta;
        this.sortDropDown.Name = ResourceStrings.Get(-838950218);
        this.sortDropDown.Size = new System.Drawing.Size(69, 33);
        this.sortDropDown.Text = ResourceStrings.Get(-838961329);
        this.sortDropDown.ToolTipText = ResourceStrings.Get(-838961329);
        // 
        // ResetMenuItem
        // 
        this.ResetMenuItem.Enabled = false;
        this.ResetMenuItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838950235))));
        this.ResetMenuItem.ImageTransparentColor = Color.Magenta;
        this.ResetMenuItem.Name = ResourceStrings.Get(-838950258);
        this.ResetMenuItem.Size = new System.Drawing.Size(241, 22);
        this.ResetMenuItem.Text = ResourceStrings.Get(-838951555);
        this.ResetMenuItem.Click += new System.EventHandler(this.AddMeasurementClick);
        // 
        // collapseItem
        // 
        this.collapseItem.Enabled = false;
        this.collapseItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838951587))));
        this.collapseItem.ImageTransparentColor = Color.Magenta;
        this.collapseItem.Name = ResourceStrings.Get(-838951611);
        this.collapseItem.Size = new System.Drawing.Size(241, 22);
        this.collapseItem.Text = ResourceStrings.Get(-838951637);
        this.collapseItem.Click += new System.EventHandler(this.ClearAllSeries);
        // 
        // addMenuItem
        // 
        this.addMenuItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838951653))));
        this.addMenuItem.ImageTransparentColor = Color.Magenta;
        this.addMenuItem.Name = ResourceStrings.Get(-838951674);
        this.addMenuItem.Size = new System.Drawing.Size(241, 22);
        this.addMenuItem.Text = ResourceStrings.Get(-838951441);
        this.addMenuItem.Click += new System.EventHandler(this.ShowCurveListWindow);
        // 
        // sideHideItem
        // 
        this.sideHideItem.Image = ((Image)(ResourceStrings2.BitmapResource25()));
        this.sideHideItem.ImageTransparentColor = Color.Fuchsia;
        this.sideHideItem.Name = ResourceStrings.Get(-838951467);
        this.sideHideItem.Size = new System.Drawing.Size(241, 22);
        this.sideHideItem.Text = ResourceStrings.Get(-838951492);
        this.sideHideItem.Click += new System.EventHandler(this.AddSeriesFromFile);
        // 
        // separatorEighteen
        // 
        this.separatorEighteen.Name = ResourceStrings.Get(-838951516);
        this.separatorEighteen.Size = new System.Drawing.Size(238, 6);
        // 
        // compareMenuItem
        // 
        this.compareMenuItem.Enabled = false;
        this.compareMenuItem.Name = ResourceStrings.Get(-838951549);
        this.compareMenuItem.Size = new System.Drawing.Size(241, 22);
        this.compareMenuItem.Text = ResourceStrings.Get(-838951820);
        this.compareMenuItem.Click += new System.EventHandler(this.MergeScans);
        // 
        // exportItem
        // 
        this.exportItem.DropDownItems.AddRange(new ToolStripItem[] { this.iconListItem, this.iconDetailItem, this.iconTileItem, this.iconCustomItem, this.iconResetItem });
        this.exportItem.Enabled = false;
        this.exportItem.Name = ResourceStrings.Get(-838951843);
        this.exportItem.Size = new System.Drawing.Size(241, 22);
        this.exportItem.Text = ResourceStrings.Get(-838951869);
        // 
        // iconListItem
        // 
        this.iconListItem.Name = ResourceStrings.Get(-838951885);
        this.iconListItem.Size = new System.Drawing.Size(208, 22);
        this.iconListItem.Text = ResourceStrings.Get(-838943010);
        this.iconListItem.Click += new System.EventHandler(this.ComputeSelectionMean);
        // 
        // iconDetailItem
        // 
        this.iconDetailItem.Name = ResourceStrings.Get(-838951898);
        this.iconDetailItem.Size = new System.Drawing.Size(208, 22);
        this.iconDetailItem.Text = ResourceStrings.Get(-838951927);
        this.iconDetailItem.Click += new System.EventHandler(this.ComputeSelectionMinimum);
        // 
        // iconTileItem
        // 
        this.iconTileItem.Name = ResourceStrings.Get(-838951701);
        this.iconTileItem.Size = new System.Drawing.Size(208, 22);
        this.iconTileItem.Text = ResourceStrings.Get(-838951714);
        this.iconTileItem.Click += new System.EventHandler(this.ComputeSelectionMaximum);
        // 
        // iconCustomItem
        // 
        this.iconCustomItem.Name = ResourceStrings.Get(-838951752);
        this.iconCustomItem.Size = new System.Drawing.Size(208, 22);
        this.iconCustomItem.Text = ResourceStrings.Get(-838944488);
        this.iconCustomItem.Click += new System.EventHandler(this.ComputeSelectionVariance);
        // 
        // iconResetItem
        // 
        this.iconResetItem.Name = ResourceStrings.Get(-838951773);
        this.iconResetItem.Size = new System.Drawing.Size(208, 22);
        this.iconResetItem.Text = ResourceStrings.Get(-838944512);
        this.iconResetItem.Click += new System.EventHandler(this.CalculateAverageAndDeviation);
        // 
        // separatorNineteen
        // 
        this.separatorNineteen.Name = ResourceStrings.Get(-838951797);
        this.separatorNineteen.Size = new System.Drawing.Size(238, 6);
        // 
        // iconSmallItem
        // 
        this.iconSmallItem.CheckOnClick = true;
        this.iconSmallItem.Name = ResourceStrings.Get(-838951055);
        this.iconSmallItem.Size = new System.Drawing.Size(241, 22);
        this.iconSmallItem.Text = ResourceStrings.Get(-838951079);
        this.iconSmallItem.Click += new System.EventHandler(this.SyncKeepOpenSetting);
        // 
        // separatorTwo
        // 
        this.separatorTwo.Name = ResourceStrings.Get(-838951107);
        this.separatorTwo.Size = new System.Drawing.Size(6, 36);
        // 
        // tableDropDown
        // 
        this.tableDropDown.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.tableDropDown.DropDownItems.AddRange(new ToolStripItem[] { this.cursorsItem, this.fwhmItem, this.cursorReadingItem });
        this.tableDropDown.Font = new System.Drawing.Font(ResourceStrings.Get(-838950611), 9F);
        this.tableDropDown.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838951141))));
        this.tableDropDown.ImageTransparentColor = Color.Magenta;
        this.tableDropDown.Name = ResourceStrings.Get(-838951156);
        this.tableDropDown.Size = new System.Drawing.Size(60, 33);
        this.tableDropDown.Text = ResourceStrings.Get(-838946293);
        // 
        // cursorsItem
        // 
        this.cursorsItem.CheckOnClick = true;
        this.cursorsItem.Enabled = false;
        this.cursorsItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838950925))));
        this.cursorsItem.ImageTransparentColor = Color.Magenta;
        this.cursorsItem.Name = ResourceStrings.Get(-838950949);
        this.cursorsItem.Size = new System.Drawing.Size(187, 22);
        this.cursorsItem.Text = ResourceStrings.Get(-838946077);
        this.cursorsItem.CheckedChanged += new System.EventHandler(this.ToggleCursors);
        // 
        // fwhmItem
        // 
        this.fwhmItem.CheckOnClick = true;
        this.fwhmItem.Enabled = false;
        this.fwhmItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838950967))));
        this.fwhmItem.ImageTransparentColor = Color.Magenta;
        this.fwhmItem.Name = ResourceStrings.Get(-838950991);
        this.fwhmItem.Size = new System.Drawing.Size(187, 22);
        this.fwhmItem.Text = ResourceStrings.Get(-838946122);
        this.fwhmItem.CheckedChanged += new System.EventHandler(this.ToggleFwhm);
        // 
        // cursorReadingItem
        // 
        this.cursorReadingItem.CheckOnClick = true;
        this.cursorReadingItem.Enabled = false;
        this.cursorReadingItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838951001))));
        this.cursorReadingItem.ImageTransparentColor = Color.Magenta;
        this.cursorReadingItem.Name = ResourceStrings.Get(-838951033);
        this.cursorReadingItem.Size = new System.Drawing.Size(187, 22);
        this.cursorReadingItem.Text = ResourceStrings.Get(-838976454);
        this.cursorReadingItem.CheckedChanged += new System.EventHandler(this.ToggleCursorReading);
        // 
        // separatorThree
        // 
        this.separatorThree.Name = ResourceStrings.Get(-838951315);
        this.separatorThree.Size = new System.Drawing.Size(6, 36);
        // 
        // MenuDropDown
        // 
        this.MenuDropDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.MenuDropDown.DropDownItems.AddRange(new ToolStripItem[] { this.listModeItem, this.chartViewItem });
        this.MenuDropDown.Enabled = false;
        this.MenuDropDown.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838951349))));
        this.MenuDropDown.ImageTransparentColor = Color.Black;
        this.MenuDropDown.Name = ResourceStrings.Get(-838951376);
        this.MenuDropDown.Size = new System.Drawing.Size(45, 33);
        this.MenuDropDown.Text = ResourceStrings.Get(-838951397);
        this.MenuDropDown.ToolTipText = ResourceStrings.Get(-838951420);
        // 
        // listModeItem
        // 
        this.listModeItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838951205))));
        this.listModeItem.ImageTransparentColor = Color.Black;
        this.listModeItem.Name = ResourceStrings.Get(-838951220);
        this.listModeItem.Size = new System.Drawing.Size(165, 22);
        this.listModeItem.Text = ResourceStrings.Get(-838951245);
        this.listModeItem.Click += new System.EventHandler(this.ShowTableView);
        // 
        // chartViewItem
        // 
        this.chartViewItem.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838951260))));
        this.chartViewItem.ImageTransparentColor = Color.Black;
        this.chartViewItem.Name = ResourceStrings.Get(-838951283);
        this.chartViewItem.Size = new System.Drawing.Size(165, 22);
        this.chartViewItem.Text = ResourceStrings.Get(-838952580);
        this.chartViewItem.Click += new System.EventHandler(this.ShowChartView);
        // 
        // separatorNine
        // 
        this.separatorNine.Name = ResourceStrings.Get(-838952603);
        this.separatorNine.Size = new System.Drawing.Size(6, 36);
        // 
        // ViewToolButton
        // 
        this.ViewToolButton.CheckOnClick = true;
        this.ViewToolButton.Enabled = false;
        this.ViewToolButton.Font = new System.Drawing.Font(ResourceStrings.Get(-838950611), 9F);
        this.ViewToolButton.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838952637))));
        this.ViewToolButton.ImageTransparentColor = Color.Magenta;
        this.ViewToolButton.Name = ResourceStrings.Get(-838952661);
        this.ViewToolButton.Size = new System.Drawing.Size(89, 33);
        this.ViewToolButton.Text = ResourceStrings.Get(-838952679);
        this.ViewToolButton.CheckedChanged += new System.EventHandler(this.ToggleChildWindow);
        // 
        // separatorSeven
        // 
        this.separatorSeven.Name = ResourceStrings.Get(-838952694);
        this.separatorSeven.Size = new System.Drawing.Size(6, 36);
        // 
        // RefreshToolButton
        // 
        this.RefreshToolButton.Enabled = false;
        this.RefreshToolButton.Font = new System.Drawing.Font(ResourceStrings.Get(-838950611), 9F);
        this.RefreshToolButton.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838952464))));
        this.RefreshToolButton.ImageTransparentColor = Color.Magenta;
        this.RefreshToolButton.Name = ResourceStrings.Get(-838952491);
        this.RefreshToolButton.Size = new System.Drawing.Size(136, 33);
        this.RefreshToolButton.Text = ResourceStrings.Get(-838952528);
        this.RefreshToolButton.Click += new System.EventHandler(this.ShowOptionsDialog);
        // 
        // separatorEight
        // 
        this.separatorEight.Name = ResourceStrings.Get(-838952552);
        this.separatorEight.Size = new System.Drawing.Size(6, 36);
        // 
        // referenceButton
        // 
        this.referenceButton.CheckOnClick = true;
        this.referenceButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.referenceButton.Enabled = false;
        this.referenceButton.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838952570))));
        this.referenceButton.ImageTransparentColor = Color.Magenta;
        this.referenceButton.Name = ResourceStrings.Get(-838952849);
        this.referenceButton.Size = new System.Drawing.Size(36, 33);
        this.referenceButton.Text = ResourceStrings.Get(-838952866);
        this.referenceButton.Click += new System.EventHandler(this.ToggleReferenceMode);
        // 
        // separatorFifteen
        // 
        this.separatorFifteen.Name = ResourceStrings.Get(-838952888);
        this.separatorFifteen.Size = new System.Drawing.Size(6, 36);
        // 
        // filterDropDown
        // 
        this.filterDropDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.filterDropDown.DropDownItems.AddRange(new ToolStripItem[] { this.selectAllItem, this.filterAllItem, this.ConfigMenuItem, this.separatorTwentyEight, this.filterNoneItem, this.separatorTwentyNine, this.dataExportItem, this.separatorThirtyOne, this.filterCustomItem });
        this.filterDropDown.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838952906))));
        this.filterDropDown.ImageTransparentColor = Color.Magenta;
        this.filterDropDown.Name = ResourceStrings.Get(-838952930);
        this.filterDropDown.Size = new System.Drawing.Size(45, 33);
        this.filterDropDown.Text = ResourceStrings.Get(-838951397);
        this.filterDropDown.ToolTipText = ResourceStrings.Get(-838952948);
        // 
        // selectAllItem
        // 
        this.selectAllItem.Name = ResourceStrings.Get(-838952711);
        this.selectAllItem.Size = new System.Drawing.Size(268, 22);
        this.selectAllItem.Text = ResourceStrings.Get(-838952730);
        this.selectAllItem.Click += new System.EventHandler(this.ShowOptions);
        // 
        // filterAllItem
        // 
        this.filterAllItem.Name = ResourceStrings.Get(-838952754);
        this.filterAllItem.Size = new System.Drawing.Size(268, 22);
        this.filterAllItem.Text = ResourceStrings.Get(-838952789);
        this.filterAllItem.Click += new System.EventHandler(this.OpenUserGuide);
        // 
        // filterNoneItem
        // 
        this.filterNoneItem.Image = ((Image)(ResourceStrings2.BitmapResource28()));
        this.filterNoneItem.Name = ResourceStrings.Get(-838952805);
        this.filterNoneItem.Size = new System.Drawing.Size(268, 22);
        this.filterNoneItem.Text = ResourceStrings.Get(-838952826);
        this.filterNoneItem.Click += new System.EventHandler(this.OpenHelpFile);
        // 
        // separatorTwentyEight
        // 
        this.separatorTwentyEight.Name = ResourceStrings.Get(-838952089);
        this.separatorTwentyEight.Size = new System.Drawing.Size(265, 6);
        // 
        // ConfigMenuItem
        // 
        this.ConfigMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.dataRefreshItem, this.invertSelectionItem, this.dataReloadItem });
        this.ConfigMenuItem.Enabled = false;
        this.ConfigMenuItem.Name = ResourceStrings.Get(-838952116);
        this.ConfigMenuItem.Size = new System.Drawing.Size(268, 22);
        this.ConfigMenuItem.Text = ResourceStrings.Get(-838952152);
        // 
        // dataRefreshItem
        // 
        this.dataRefreshItem.Name = ResourceStrings.Get(-838952172);
        this.dataRefreshItem.Size = new System.Drawing.Size(214, 22);
        this.dataRefreshItem.Text = ResourceStrings.Get(-838951957);
        this.dataRefreshItem.Click += new System.EventHandler(this.ShowHelpIndex);
        // 
        // invertSelectionItem
        // 
        this.invertSelectionItem.Name = ResourceStrings.Get(-838951982);
        this.invertSelectionItem.Size = new System.Drawing.Size(214, 22);
        this.invertSelectionItem.Text = ResourceStrings.Get(-838952010);
        this.invertSelectionItem.Click += new System.EventHandler(this.ShowHelpContents);
        // 
        // dataReloadItem
        // 
        this.dataReloadItem.Name = ResourceStrings.Get(-838952041);
        this.dataReloadItem.Size = new System.Drawing.Size(214, 22);
        this.dataReloadItem.Text = ResourceStrings.Get(-838952342);
        this.dataReloadItem.Click += new System.EventHandler(this.ShowHelpSearch);
        // 
        // separatorTwentyNine
        // 
        this.separatorTwentyNine.Name = ResourceStrings.Get(-838952361);
        this.separatorTwentyNine.Size = new System.Drawing.Size(265, 6);
        // 
        // dataExportItem
        // 
        this.dataExportItem.DropDownItems.AddRange(new ToolStripItem[] { this.dataClearItem, this.dataFilterItem, this.dataDebugItem, this.dataLogItem, this.dataTraceItem, this.dataStatsItem, this.dataVerboseItem });
        this.dataExportItem.Name = ResourceStrings.Get(-838952388);
        this.dataExportItem.Size = new System.Drawing.Size(268, 22);
        this.dataExportItem.Text = ResourceStrings.Get(-838952422);
        // 
        // dataClearItem
        // 
        this.dataClearItem.Name = ResourceStrings.Get(-838952441);
        this.dataClearItem.Size = new System.Drawing.Size(132, 22);
        this.dataClearItem.Text = ResourceStrings.Get(-838967841);
        this.dataClearItem.Click += new System.EventHandler(this.OpenReportsFolder);
        // 
        // dataFilterItem
        // 
        this.dataFilterItem.Name = ResourceStrings.Get(-838952221);
        this.dataFilterItem.Size = new System.Drawing.Size(132, 22);
        this.dataFilterItem.Text = ResourceStrings.Get(-838952254);
        this.dataFilterItem.Click += new System.EventHandler(this.OpenDataFolder);
        // 
        // dataDebugItem
        // 
        this.dataDebugItem.Name = ResourceStrings.Get(-838952263);
        this.dataDebugItem.Size = new System.Drawing.Size(132, 22);
        this.dataDebugItem.Text = ResourceStrings.Get(-838945362);
        this.dataDebugItem.Click += new System.EventHandler(this.OpenConfigFolder);
        // 
        // dataLogItem
        // 
        this.dataLogItem.Name = ResourceStrings.Get(-838952293);
        this.dataLogItem.Size = new System.Drawing.Size(132, 22);
        this.dataLogItem.Text = ResourceStrings.Get(-838953602);
        this.dataLogItem.Click += new System.EventHandler(this.OpenCacheFolder);
        // 
        // dataTraceItem
        // 
        this.dataTraceItem.Name = ResourceStrings.Get(-838953620);
        this.dataTraceItem.Size = new System.Drawing.Size(132, 22);
        this.dataTraceItem.Text = ResourceStrings.Get(-838945397);
        this.dataTraceItem.Click += new System.EventHandler(this.OpenRootFolder);
        // 
        // dataStatsItem
        // 
        this.dataStatsItem.Name = ResourceStrings.Get(-838953662);
        this.dataStatsItem.Size = new System.Drawing.Size(132, 22);
        this.dataStatsItem.Text = ResourceStrings.Get(-838945403);
        this.dataStatsItem.Click += new System.EventHandler(this.OpenExportFolder);
        // 
        // dataVerboseItem
        // 
        this.dataVerboseItem.Name = ResourceStrings.Get(-838953695);
        this.dataVerboseItem.Size = new System.Drawing.Size(132, 22);
        this.dataVerboseItem.Text = ResourceStrings.Get(-838953727);
        this.dataVerboseItem.Click += new System.EventHandler(this.OpenBackupFolder);
        // 
        // separatorThirtyOne
        // 
        this.separatorThirtyOne.Name = ResourceStrings.Get(-838953476);
        this.separatorThirtyOne.Size = new System.Drawing.Size(265, 6);
        // 
        // filterCustomItem
        // 
        this.filterCustomItem.Name = ResourceStrings.Get(-838953510);
        this.filterCustomItem.Size = new System.Drawing.Size(268, 22);
        this.filterCustomItem.Text = ResourceStrings.Get(-838953541);
        this.filterCustomItem.Click += new System.EventHandler(this.ShowAbout);
        // 
        // logoPictureBox
        // 
        this.logoPictureBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
        this.logoPictureBox.Cursor = Cursors.Hand;
        this.logoPictureBox.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838953584))));
        this.logoPictureBox.Location = new System.Drawing.Point(720, 4);
        this.logoPictureBox.Name = ResourceStrings.Get(-838953857);
        this.logoPictureBox.Size = new System.Drawing.Size(200, 53);
        this.logoPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.logoPictureBox.TabIndex = 15;
        this.logoPictureBox.TabStop = false;
        this.logoPictureBox.Click += new System.EventHandler(this.OpenHelpLink);
        // 
        // previewPictureBox
        // 
        this.previewPictureBox.Image = ((Image)(resources.GetObject(ResourceStrings.Get(-838953876))));
        this.previewPictureBox.Location = new System.Drawing.Point(11, 7);
        this.previewPictureBox.Name = ResourceStrings.Get(-838953900);
        this.previewPictureBox.Size = new System.Drawing.Size(435, 50);
        this.previewPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
        this.previewPictureBox.TabIndex = 16;
        this.previewPictureBox.TabStop = false;
        // 
        // runButton
        // 
        this.runButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
        this.runButton.Enabled = false;
        this.runButton.Font = new System.Drawing.Font(ResourceStrings.Get(-838976947), 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.runButton.Image = ((Image)(ResourceStrings2.BitmapResource30()));
        this.runButton.Location = new System.Drawing.Point(392, 382);
        this.runButton.Name = ResourceStrings.Get(-838953926);
        this.runButton.Size = new System.Drawing.Size(149, 51);
        this.runButton.TabIndex = 4;
        this.runButton.Text = ResourceStrings.Get(-838953950);
        this.runButton.TextImageRelation = TextImageRelation.TextBeforeImage;
        this.runButton.UseVisualStyleBackColor = true;
        this.runButton.Click += new System.EventHandler(this.OnRunClicked);
        // 
        // cancelButton
        // 
        this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
        this.cancelButton.Enabled = false;
        this.cancelButton.Font = new System.Drawing.Font(ResourceStrings.Get(-838976947), 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.cancelButton.Image = ((Image)(ResourceStrings2.BitmapResource45()));
        this.cancelButton.Location = new System.Drawing.Point(392, 382);
        this.cancelButton.Name = ResourceStrings.Get(-838953956);
        this.cancelButton.Size = new System.Drawing.Size(149, 51);
        this.cancelButton.TabIndex = 21;
        this.cancelButton.Text = ResourceStrings.Get(-838953982);
        this.cancelButton.TextImageRelation = TextImageRelation.TextBeforeImage;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Visible = false;
        this.cancelButton.Click += new System.EventHandler(this.StopMeasurement);
        // 
        // dataSource
        // 
        this.dataSource.SetAnchorStyle(AnchorStyles.None);
        this.dataSource.SetScrollMargin(new System.Drawing.Size(0, 0));
        this.dataSource.SetScrollMinSize(new System.Drawing.Size(0, 0));
        this.dataSource.SetSizeMode(AutoSizeMode.GrowAndShrink);
        this.dataSource.BackgroundImage = ((Image)(resources.GetObject(ResourceStrings.Get(-838953742))));
        this.dataSource.BackgroundImageLayout = ImageLayout.None;
        this.dataSource.SetShowBorder(false);
        this.dataSource.SetCircular(true);
        this.dataSource.Location = new System.Drawing.Point(559, 413);
        this.dataSource.Margin = new System.Windows.Forms.Padding(5);
        this.dataSource.SetIndicatorColor(Color.Orange);
        this.dataSource.SetInnerColor(Color.White);
        this.dataSource.SetSpokeWidth(3);
        this.dataSource.SetLabelFont(new System.Drawing.Font(ResourceStrings.Get(-838976947), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0))));
        this.dataSource.SetLabelColor(Color.White);
        this.dataSource.SetLabelOffset(new System.Drawing.Point(0, 0));
        this.dataSource.SetLabelText(ResourceStrings.Get(-838978496));
        this.dataSource.SetInterval(30);
        this.dataSource.Name = ResourceStrings.Get(-838953784);
        this.dataSource.Size = new System.Drawing.Size(50, 52);
        this.dataSource.SetStepCount(47);
        this.dataSource.EnableAnimation(false);
        this.dataSource.Visible = false;
        // 
        // MainForm
        // 
        this.AllowDrop = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(924, 651);
        this.Controls.Add(this.optionsGroup);
        this.Controls.Add(this.dataSource);
        this.Controls.Add(this.overlayPanel);
        this.Controls.Add(this.progressPanel2);
        this.Controls.Add(this.progressPanel);
        this.Controls.Add(this.seriesCheckBox);
        this.Controls.Add(this.calibrateButton);
        this.Controls.Add(this.differenceLabel);
        this.Controls.Add(this.AutoStartCheckBox);
        this.Controls.Add(this.toolStrip);
        this.Controls.Add(this.logoPictureBox);
        this.Controls.Add(this.previewPictureBox);
        this.Controls.Add(this.StatusBar);
        this.Controls.Add(this.sizeLabel);
        this.Controls.Add(this.runButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.resultsGrid);
        this.Controls.Add(this.layoutPanel);
        this.Controls.Add(this.advancedGroup);
        this.DoubleBuffered = true;
        this.Icon = ((Icon)(resources.GetObject(ResourceStrings.Get(-838953802))));
        this.KeyPreview = true;
        this.MinimumSize = new System.Drawing.Size(750, 600);
        this.Name = ResourceStrings.Get(-838953819);
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = ResourceStrings.Get(-838953833);
        this.Activated += new System.EventHandler(this.OnWindowActivated);
        this.Deactivate += new System.EventHandler(this.OnWindowDeactivated);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmClosing);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExitOnClosed);
        this.Load += new System.EventHandler(this.InitializeForm);
        this.Shown += new System.EventHandler(this.ShowStartTips);
        this.ResizeEnd += new System.EventHandler(this.RefreshDisplay);
        this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ReceiveFileDrop);
        this.DragEnter += new System.Windows.Forms.DragEventHandler(this.AllowFileDrop);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePaint);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
        this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HandleKeyUp);
        this.Resize += new System.EventHandler(this.RecenterStatus);
        this.StatusBar.ResumeLayout(false);
        this.StatusBar.PerformLayout();
        ((ISupportInitialize)(this.resultsGrid)).EndInit();
        this.themeContextMenu.ResumeLayout(false);
        this.graphMenu.ResumeLayout(false);
        this.headerContextMenu.ResumeLayout(false);
        ((ISupportInitialize)(this.SpeedInput)).EndInit();
        ((ISupportInitialize)(this.SpeedTrackBar)).EndInit();
        ((ISupportInitialize)(this.stepTrackBar)).EndInit();
        this.optionsGroup.ResumeLayout(false);
        this.optionsGroup.PerformLayout();
        ((ISupportInitialize)(this.stepInput)).EndInit();
        ((ISupportInitialize)(this.averagesInput)).EndInit();
        this.layoutPanel.ResumeLayout(false);
        this.contentPanel.ResumeLayout(false);
        this.progressPanel.ResumeLayout(false);
        this.progressPanel.PerformLayout();
        this.progressPanel2.ResumeLayout(false);
        this.progressPanel2.PerformLayout();
        this.advancedGroup.ResumeLayout(false);
        this.advancedGroup.PerformLayout();
        ((ISupportInitialize)(this.scaleUpDown)).EndInit();
        ((ISupportInitialize)(this.indexBar)).EndInit();
        this.contextMenu.ResumeLayout(false);
        this.overlayPanel.ResumeLayout(false);
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        ((ISupportInitialize)(this.logoPictureBox)).EndInit();
        ((ISupportInitialize)(this.previewPictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

}
