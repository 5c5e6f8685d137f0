using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Tabbed settings form. Load copies AppConfig into the controls. OK validates the input, may send
/// a priority command to the device, then writes AppConfig and saves it. The integration time
/// values given to the constructor are used only for calibration.
/// </summary>
public sealed class OptionsForm : Form
{
    private MainForm mainForm;

    private string imagePath = "";

    private int integrationTimeMinimum;

    private int integrationTimeMaximum;

    private int integrationTimeUnit;

    private decimal integrationTime;

    private bool fixedIntegrationTime;

    private System.ComponentModel.IContainer components;

    private CheckBox showRulerCheckBox;

    private CheckBox enableSoundsCheckBox;

    private CheckBox debugModeCheckBox;

    private Label maxItemsLabel;

    private NumericUpDown maxItemsNumeric;

    private CheckBox showHiddenCheckBox;

    private Button okButton;

    private Button cancelButton;

    private Label maxItemsUnitLabel;

    private CheckBox autoRefreshCheckBox;

    private CheckBox showTooltipsCheckBox;

    private CheckBox checkUpdatesCheckBox;

    private TextBox logFileTextBox;

    private CheckBox logFileCheckBox;

    private Button browseLogFileButton;

    private CheckBox autoConnectCheckBox;

    private CheckBox isVisibleCheckBox;

    private CheckBox isModifiedCheckBox;

    private CheckBox isLoadedCheckBox;

    private CheckBox isRunningCheckBox;

    private CheckBox isPinnedCheckBox;

    private RadioButton customServerRadioButton;

    private RadioButton defaultServerRadioButton;

    private Label serverLabel;

    private Label optionsLabel;

    private CheckBox isReloadingCheckBox;

    private CheckBox isClosingCheckBox;

    private CheckBox isConnectedCheckBox;

    private Panel outputPanel;

    private CheckBox isExpandedCheckBox;

    private CheckBox isDirtyCheckBox;

    private CheckBox enableLoggingCheckBox;

    private Button selectChannelButton;

    private Label hardwareTypeLabel;

    private CheckBox isLockedCheckBox;

    private Label hardwareVersionLabel;

    private CheckBox rememberLoginCheckBox;

    private PictureBox imagePictureBox;

    private Button browseImageButton;

    private TabControl optionsTabControl;

    private TabPage generalTabPage;

    private TabPage appearanceTabPage;

    private TabPage outputTabPage;

    private TabPage deviceTabPage;

    private Label debugLabel;

    private Label soundLabel;

    private Label startupLabel;

    private CheckBox headerImageCheckBox;

    private Label imageLabel;

    private Label updatesLabel;

    private Label deviceLabel;

    private Button calibrateButton;

    private Label calibrationLabel;

    private ProgressBar calibrateProgressBar;

    private Label applicationVersionLabel;

    private Label timeoutUnitLabel;

    private NumericUpDown timeoutNumeric;

    private CheckBox highlightSelectionCheckBox;

    private CheckBox taskPriorityCheckBox;

    private CheckBox showStatusBarCheckBox;

    private CheckBox isSavingCheckBox;

    private CheckBox isHiddenCheckBox;

    private ComboBox serverComboBox;

    private Label zoomLevelLabel;

    private Label zoomUnitLabel;

    private NumericUpDown zoomLevelNumeric;

    private Label zoomHeaderLabel;

    private CheckBox showLineNumbersCheckBox;

    private CheckBox isPausedCheckBox;

    private CheckBox isSelectedCheckBox;

    private CheckBox startMinimizedCheckBox;

    private Label activeChannelLabel;

    private CheckBox useDarkThemeCheckBox;

    private CheckBox sortItemsCheckBox;

    /// <summary>
    /// The combo gets three entries. Load and OK map its index to their own three-name list by
    /// position, so the order of the entries matters.
    /// </summary>
    public OptionsForm(MainForm owner, decimal time, int timeMinimum, int timeMaximum, int timeUnit, bool fixedTime)
    {
        InitializeComponent();
        serverComboBox.Items.Clear();
        serverComboBox.Items.Add(ResourceStrings.GetString(-838931115));
        serverComboBox.Items.Add(ResourceStrings.GetString(-838931135));
        serverComboBox.Items.Add(ResourceStrings.GetString(-838931137));
        mainForm = owner;
        integrationTime = time;
        integrationTimeMinimum = timeMinimum;
        integrationTimeMaximum = timeMaximum;
        integrationTimeUnit = timeUnit;
        fixedIntegrationTime = fixedTime;
        // Off Windows, the form and every tab page get the same grey, and then ApplyControlStyles
        // runs over the controls.
        if (!AppConfig.IsWindows)
        {
            BackColor = Color.FromArgb(240, 240, 240);
            optionsTabControl.BackColor = Color.FromArgb(240, 240, 240);
            outputTabPage.BackColor = Color.FromArgb(240, 240, 240);
            appearanceTabPage.BackColor = Color.FromArgb(240, 240, 240);
            generalTabPage.BackColor = Color.FromArgb(240, 240, 240);
            deviceTabPage.BackColor = Color.FromArgb(240, 240, 240);
            AppConfig.ApplyControlStyles(Controls);
        }
    }

    private void OptionsForm_Load(object sender, EventArgs e)
    {
        useDarkThemeCheckBox.Checked = AppConfig.UseDarkTheme;
        startMinimizedCheckBox.Checked = AppConfig.StartMinimized;
        showRulerCheckBox.Checked = AppConfig.ShowRuler;
        enableSoundsCheckBox.Checked = AppConfig.EnableSounds;
        showHiddenCheckBox.Checked = AppConfig.ShowHidden;
        debugModeCheckBox.Checked = AppConfig.DebugMode;
        // maxItemsNumeric (10..600), zoomLevelNumeric (1..3) and timeoutNumeric (1..120) throw if
        // the stored value is outside their range.
        maxItemsNumeric.Value = AppConfig.MaxItems;
        autoConnectCheckBox.Checked = AppConfig.AutoConnect;
        isLockedCheckBox.Checked = AppConfig.IsLocked;
        zoomLevelNumeric.Value = AppConfig.ZoomLevel;
        checkUpdatesCheckBox.Checked = AppConfig.CheckUpdates;
        showTooltipsCheckBox.Checked = AppConfig.ShowTooltips;
        autoRefreshCheckBox.Checked = AppConfig.AutoRefresh;
        headerImageCheckBox.Checked = AppConfig.ForceUpdate;
        browseImageButton.Enabled = AppConfig.ForceUpdate;
        // A blank or missing stored path leaves the picture empty.
        if (AppConfig.LastError.Trim().Length > 0 && System.IO.File.Exists(AppConfig.LastError.Trim()))
        {
            imagePictureBox.Load(AppConfig.LastError.Trim());
        }
        rememberLoginCheckBox.Checked = AppConfig.RememberLogin;
        // The CheckedChanged handler of logFileCheckBox enables the path box, the browse button
        // and outputPanel. Setting Checked here therefore sets their state as well.
        logFileCheckBox.Checked = AppConfig.IsBusy;
        isDirtyCheckBox.Checked = AppConfig.IsDirty;
        logFileTextBox.Text = AppConfig.Culture;
        isExpandedCheckBox.Checked = AppConfig.IsExpanded;
        isPinnedCheckBox.Checked = AppConfig.IsPinned;
        isHiddenCheckBox.Checked = AppConfig.IsHidden;
        isSelectedCheckBox.Checked = AppConfig.IsSelected;
        isVisibleCheckBox.Checked = AppConfig.IsVisible;
        isModifiedCheckBox.Checked = AppConfig.IsModified;
        // These two captions depend on HardwareType. okButton_Click rebuilds them after saving.
        isModifiedCheckBox.Text = AppConfig.GetFieldCaption(ResourceStrings.GetString(-838983124), AppConfig.HardwareType);
        isLoadedCheckBox.Checked = AppConfig.IsLoaded;
        isLoadedCheckBox.Text = AppConfig.GetFieldCaption(ResourceStrings.GetString(-838963162), AppConfig.HardwareType);
        isRunningCheckBox.Checked = AppConfig.IsRunning;
        isConnectedCheckBox.Checked = AppConfig.IsConnected;
        isClosingCheckBox.Checked = AppConfig.IsClosing;
        isReloadingCheckBox.Checked = AppConfig.IsReloading;
        isSavingCheckBox.Checked = AppConfig.IsSaving;
        isPausedCheckBox.Checked = AppConfig.IsPaused;
        enableLoggingCheckBox.Checked = AppConfig.EnableLogging;
        showStatusBarCheckBox.Checked = AppConfig.ShowStatusBar;
        // The default server text is the same one the default radio button shows. OK writes it
        // back when that button is checked.
        if (AppConfig.ServerName == ResourceStrings.GetString(-838978957))
        {
            defaultServerRadioButton.Checked = true;
            customServerRadioButton.Checked = false;
            serverComboBox.Enabled = false;
            serverComboBox.SelectedIndex = 0;
        }
        else
        {
            defaultServerRadioButton.Checked = false;
            customServerRadioButton.Checked = true;
            serverComboBox.Enabled = true;
            // IndexOf gives -1 for a name that is not in the list, which leaves the combo with no
            // selection.
            serverComboBox.SelectedIndex = new List<string> {
                ResourceStrings.GetString(-838931153),
                ResourceStrings.GetString(-838969676),
                ResourceStrings.GetString(-838969702)
            }.IndexOf(AppConfig.ServerName);
        }

        showLineNumbersCheckBox.Checked = AppConfig.ShowLineNumbers;
        highlightSelectionCheckBox.Checked = AppConfig.HighlightSelection;
        timeoutNumeric.Value = AppConfig.TimeoutSeconds;
        sortItemsCheckBox.Checked = AppConfig.SortItems;
        // Any priority other than Normal shows as checked.
        if (AppConfig.TaskPriority == AppConfig.Priority.Normal)
        {
            taskPriorityCheckBox.Checked = false;
        }
        else
        {
            taskPriorityCheckBox.Checked = true;
        }

        // With a channel list, the label keeps a fixed text until a channel is picked. Without
        // one, it shows the active channel number.
        if (AppConfig.HasChannelList)
        {
            activeChannelLabel.Text = ResourceStrings.GetString(-838931163);
        }
        else
        {
            activeChannelLabel.Text = ResourceStrings.GetString(-838930949) + AppConfig.ActiveChannel;
        }

        // An empty version, type or hardware version shows a fallback text instead of the prefixed
        // value.
        if (AppConfig.ApplicationVersion.Length > 0)
        {
            applicationVersionLabel.Text = ResourceStrings.GetString(-838960669) + AppConfig.ApplicationVersion;
        }
        else
        {
            applicationVersionLabel.Text = ResourceStrings.GetString(-838930982);
        }

        if (AppConfig.HardwareType.Length > 0)
        {
            hardwareTypeLabel.Text = ResourceStrings.GetString(-838960675) + AppConfig.HardwareType;
        }
        else
        {
            hardwareTypeLabel.Text = ResourceStrings.GetString(-838931005);
        }

        if (AppConfig.HardwareVersion.Length > 0)
        {
            hardwareVersionLabel.Text = ResourceStrings.GetString(-838960699) + AppConfig.HardwareVersion;
        }
        else
        {
            hardwareVersionLabel.Text = ResourceStrings.GetString(-838931038);
        }
    }

    /// <summary>
    /// KeyPreview is on, so the form sees Escape before the focused control does. While the form is
    /// disabled, the key is ignored.
    /// </summary>
    private void OptionsForm_KeyDown(object sender, KeyEventArgs e)
    {
        if (!Enabled)
        {
            return;
        }

        if (e.KeyCode == Keys.Escape)
        {
            DialogResult = DialogResult.Cancel;
        }
    }

    /// <summary>
    /// The form is disabled with a wait cursor while it works. Every early return restores both and
    /// keeps the dialog open. All of them happen before any setting is written.
    /// </summary>
    private void okButton_Click(object sender, EventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        Enabled = false;
        // The trimmed path is written back, so the checks and the stored Culture see the same
        // text.
        logFileTextBox.Text = logFileTextBox.Text.Trim();
        if (logFileCheckBox.Checked)
        {
            // The file name must have at least 3 characters. The folder must exist and its path
            // must have at least 3 characters. The file itself need not exist.
            string pathPart = System.IO.Path.GetFileName(logFileTextBox.Text);
            if (pathPart.Length < 3)
            {
                MessageBox.Show(this, ResourceStrings.GetString(-838931058), ResourceStrings.GetString(-838931383), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Cursor = Cursors.Default;
                Enabled = true;
                return;
            }
            pathPart = System.IO.Path.GetDirectoryName(logFileTextBox.Text);
            if (pathPart.Length < 3 || !System.IO.Directory.Exists(pathPart))
            {
                MessageBox.Show(this, ResourceStrings.GetString(-838931400), ResourceStrings.GetString(-838931449), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Cursor = Cursors.Default;
                Enabled = true;
                return;
            }
            // At least one of these ten boxes must be checked for output. The else-if chain stops
            // at the first checked box, so the count is 0 or 1. isDirty, isHidden, isSaving and
            // isPaused do not count.
            int checkedCount = 0;
            if (isExpandedCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isPinnedCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isSelectedCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isVisibleCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isModifiedCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isLoadedCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isRunningCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isConnectedCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isClosingCheckBox.Checked)
            {
                checkedCount += 1;
            }
            else if (isReloadingCheckBox.Checked)
            {
                checkedCount += 1;
            }

            if (checkedCount == 0)
            {
                MessageBox.Show(this, ResourceStrings.GetString(-838931210), ResourceStrings.GetString(-838927415), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Cursor = Cursors.Default;
                Enabled = true;
                return;
            }
        }

        // The priority change goes to the device before anything is stored, and a failure abandons
        // the whole OK. TaskPriority moves between Normal and High only after the device accepted
        // the command.
        if (taskPriorityCheckBox.Checked && AppConfig.TaskPriority == AppConfig.Priority.Normal)
        {
            string response = "";
            if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838931270), ref response, 80))
            {
                MessageBox.Show(this, ResourceStrings.GetString(-838931296), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Cursor = Cursors.Default;
                Enabled = true;
                return;
            }
            AppConfig.TaskPriority = AppConfig.Priority.High;
        }
        else if (!taskPriorityCheckBox.Checked && AppConfig.TaskPriority == AppConfig.Priority.High)
        {
            string response = "";
            if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838930573), ref response, 80))
            {
                MessageBox.Show(this, ResourceStrings.GetString(-838930600), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Cursor = Cursors.Default;
                Enabled = true;
                return;
            }
            AppConfig.TaskPriority = AppConfig.Priority.Normal;
        }

        AppConfig.UseDarkTheme = useDarkThemeCheckBox.Checked;
        AppConfig.StartMinimized = startMinimizedCheckBox.Checked;
        AppConfig.ShowRuler = showRulerCheckBox.Checked;
        AppConfig.EnableSounds = enableSoundsCheckBox.Checked;
        AppConfig.ShowHidden = showHiddenCheckBox.Checked;
        AppConfig.DebugMode = debugModeCheckBox.Checked;
        AppConfig.MaxItems = (int)maxItemsNumeric.Value;
        AppConfig.AutoConnect = autoConnectCheckBox.Checked;
        AppConfig.IsLocked = isLockedCheckBox.Checked;
        AppConfig.ZoomLevel = (int)zoomLevelNumeric.Value;
        AppConfig.CheckUpdates = checkUpdatesCheckBox.Checked;
        AppConfig.ShowTooltips = showTooltipsCheckBox.Checked;
        AppConfig.AutoRefresh = autoRefreshCheckBox.Checked;
        AppConfig.ForceUpdate = headerImageCheckBox.Checked;
        // The picture path is replaced only by a file loaded in this session that still exists.
        // Otherwise the stored path stays, even with the header image box unchecked.
        if (imagePath.Length > 0 && System.IO.File.Exists(imagePath))
        {
            AppConfig.LastError = imagePath;
        }

        AppConfig.RememberLogin = rememberLoginCheckBox.Checked;
        AppConfig.IsBusy = logFileCheckBox.Checked;
        // Output settings are stored only while output is on. With output off they keep their old
        // values and only IsBusy changes.
        if (AppConfig.IsBusy)
        {
            // A path that differs after trimming also sets Language to UnitCode.
            if (logFileTextBox.Text.Trim() != AppConfig.Culture.Trim())
            {
                AppConfig.Language = AppConfig.UnitCode;
            }
            AppConfig.IsDirty = isDirtyCheckBox.Checked;
            AppConfig.Culture = logFileTextBox.Text;
            AppConfig.IsExpanded = isExpandedCheckBox.Checked;
            AppConfig.IsPinned = isPinnedCheckBox.Checked;
            AppConfig.IsHidden = isHiddenCheckBox.Checked;
            AppConfig.IsSelected = isSelectedCheckBox.Checked;
            AppConfig.IsVisible = isVisibleCheckBox.Checked;
            AppConfig.IsModified = isModifiedCheckBox.Checked;
            AppConfig.IsLoaded = isLoadedCheckBox.Checked;
            AppConfig.IsRunning = isRunningCheckBox.Checked;
            AppConfig.IsConnected = isConnectedCheckBox.Checked;
            AppConfig.IsClosing = isClosingCheckBox.Checked;
            AppConfig.IsReloading = isReloadingCheckBox.Checked;
            AppConfig.IsSaving = isSavingCheckBox.Checked;
            AppConfig.IsPaused = isPausedCheckBox.Checked;
            if (defaultServerRadioButton.Checked)
            {
                AppConfig.ServerName = ResourceStrings.GetString(-838978957);
            }
            else
            {
                // SelectedIndex picks from the same three-name list used in Load, so both lists
                // must keep the same order.
                AppConfig.ServerName = "" + new List<string> {
                ResourceStrings.GetString(-838931153),
                ResourceStrings.GetString(-838969676),
                ResourceStrings.GetString(-838969702)
            }[serverComboBox.SelectedIndex];
            }

            AppConfig.EnableLogging = enableLoggingCheckBox.Checked;
            AppConfig.ShowStatusBar = showStatusBarCheckBox.Checked;
        }

        AppConfig.ShowLineNumbers = showLineNumbersCheckBox.Checked;
        AppConfig.HighlightSelection = highlightSelectionCheckBox.Checked;
        // The timeout is stored only while highlighting is on. Otherwise the old value stays.
        if (AppConfig.HighlightSelection)
        {
            AppConfig.TimeoutSeconds = (int)timeoutNumeric.Value;
        }

        AppConfig.SortItems = sortItemsCheckBox.Checked;
        AppConfig.SaveSettings(this);
        // The captions are rebuilt from HardwareType after saving, in the same way as in Load.
        isModifiedCheckBox.Text = AppConfig.GetFieldCaption(ResourceStrings.GetString(-838983124), AppConfig.HardwareType);
        isLoadedCheckBox.Text = AppConfig.GetFieldCaption(ResourceStrings.GetString(-838963162), AppConfig.HardwareType);
        Cursor = Cursors.Default;
        Enabled = true;
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Chooses the output path with a save dialog; no file is created here. Cancel leaves the text
    /// unchanged. Otherwise the chosen folder is stored in BasePath.
    /// </summary>
    private void browseLogFileButton_Click(object sender, EventArgs e)
    {
        SaveFileDialog saveDialog = new SaveFileDialog();
        saveDialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        saveDialog.Filter = ResourceStrings.GetString(-838930646);
        saveDialog.Title = ResourceStrings.GetString(-838930465);
        if (logFileTextBox.Text.Length > 0)
        {
            saveDialog.FileName = logFileTextBox.Text;
        }
        DialogResult result = saveDialog.ShowDialog(this);
        if (result == DialogResult.Cancel)
        {
            return;
        }
        AppConfig.BasePath = System.IO.Path.GetDirectoryName(saveDialog.FileName);
        logFileTextBox.Text = saveDialog.FileName;
    }

    /// <summary>
    /// The path box is read-only, so the path can only come from the browse button. All output
    /// details are editable only while output is on.
    /// </summary>
    private void logFileCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        logFileTextBox.Enabled = logFileCheckBox.Checked;
        browseLogFileButton.Enabled = logFileCheckBox.Checked;
        outputPanel.Enabled = logFileCheckBox.Checked;
    }

    /// <summary>
    /// Reads the active channel and the channel listing from the device, lets the user pick one of
    /// channels 1..20 and switches to it. KeyPreview is off during the exchange. The finally block
    /// restores KeyPreview, Enabled and the cursor on every path, including the early returns.
    /// </summary>
    private void selectChannelButton_Click(object sender, EventArgs e)
    {
        string response = "";
        KeyPreview = false;
        Cursor = Cursors.WaitCursor;
        Enabled = false;
        int selected = 0;
        try
        {
            if (AppConfig.HasChannelList)
            {
                string listing = "";
                // Index 0 is unused. Slots 1..20 start as placeholders and count as unavailable
                // until the listing names them.
                string[] channels = new string[21];
                bool[] available = new bool[21];
                for (int index = 1; index < channels.Length; index++)
                {
                    channels[index] = index.ToString(ResourceStrings.GetString(-838979244)) + ResourceStrings.GetString(-838990061);
                    available[index] = false;
                }

                if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838967292), ref response, 500))
                {
                    MessageBox.Show(this, ResourceStrings.GetString(-838930498), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                AppConfig.ActiveChannel = AppConfig.ParseNumber(response);
                // If the first listing command fails, a second one is tried. Only when both fail
                // is the user told.
                if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838978988), ref listing, 500) && !AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838979011), ref listing, 500))
                {
                    MessageBox.Show(this, ResourceStrings.GetString(-838930545), ResourceStrings.GetString(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                System.Threading.Thread.Sleep(150);
                AppConfig.Preferences.DiscardBuffers();
                // Lines end with CR, LF or the 0x04 character, and empty pieces are dropped.
                string[] lines = listing.Split(new char[] {
                    '\r',
                    '\n',
                    '\x0004'
                }, StringSplitOptions.RemoveEmptyEntries);
                for (int line = 0; line < lines.Length; line++)
                {
                    // The first space-separated field is the channel number. It indexes channels
                    // directly, so it must lie in 1..20 to land in a slot.
                    string[] fields = lines[line].Split(new[] { ' ' });
                    int number = Convert.ToInt32(AppConfig.ParseNumber(fields[0]));
                    // A sixth field that contains the marker has its surrounding quotes and
                    // question marks stripped inside the line.
                    if (fields.Length > 5 && fields[5].Contains(ResourceStrings.GetString(-838990066)))
                    {
                        string trimmed = fields[5].Trim(new char[] {
                            '"',
                            '?'
                        });
                        lines[line] = lines[line].Replace(fields[5], trimmed);
                    }
                    // The active channel's line gets a suffix so that it stands out in the list.
                    if (AppConfig.ActiveChannel == number)
                    {
                        lines[line] += ResourceStrings.GetString(-838989831);
                    }
                    channels[number] = lines[line];
                    available[number] = true;
                }

                // The dialog's entry 0 is the header, so choices 1..20 line up with the channel
                // numbers used as indexes below.
                ChannelChoiceDialog choiceDialog = new ChannelChoiceDialog("" + ResourceStrings.GetString(-838967068), channels);
                choiceDialog.AddHeaderItem();
                for (int index = 1; index < channels.Length; index++)
                {
                    choiceDialog.AddChoice(channels[index]);
                }
                if (choiceDialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
                selected = choiceDialog.selectedIndex;
                // 0 means the header was chosen. It falls through to the help dialog below.
                if (selected > 0)
                {
                    if (!available[selected])
                    {
                        MessageBox.Show(this, ResourceStrings.GetString(-838967098), ResourceStrings.GetString(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // The switch is skipped when the chosen line already contains the current
                    // version and hardware type.
                    if (!channels[selected].Contains(AppConfig.ApplicationVersion + ResourceStrings.GetString(-838976149) + AppConfig.HardwareType))
                    {
                        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838990120) + selected.ToString(ResourceStrings.GetString(-838979244)), ref response, 3500))
                        {
                            MessageBox.Show(this, ResourceStrings.GetString(-838990129), ResourceStrings.GetString(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                        // ActiveChannel changes only after the switch succeeded. Version and
                        // hardware type must then be read back, while the hardware version is read
                        // without checking the result.
                        AppConfig.ActiveChannel = selected;
                        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988394), ref AppConfig.ApplicationVersion, 500))
                        {
                            MessageBox.Show(this, ResourceStrings.GetString(-838967189), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988741), ref AppConfig.HardwareType, 500))
                        {
                            MessageBox.Show(this, ResourceStrings.GetString(-838967189), ResourceStrings.GetString(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838988753), ref AppConfig.HardwareVersion, 500);
                    }
                }
            }
            // Reached when there is no channel list or when no channel was chosen.
            if (selected == 0)
            {
                using (HelpDialog helpDialog = new HelpDialog())
                {
                    helpDialog.ShowDialog(this);
                }
            }

            if (AppConfig.ApplicationVersion.Length > 0)
            {
                applicationVersionLabel.Text = ResourceStrings.GetString(-838960669) + AppConfig.ApplicationVersion;
            }

            else
            {
                applicationVersionLabel.Text = ResourceStrings.GetString(-838930982);
            }

            if (AppConfig.HardwareType.Length > 0)
            {
                hardwareTypeLabel.Text = ResourceStrings.GetString(-838960675) + AppConfig.HardwareType;
            }

            else
            {
                hardwareTypeLabel.Text = ResourceStrings.GetString(-838931005);
            }

            if (AppConfig.HardwareVersion.Length > 0)
            {
                hardwareVersionLabel.Text = ResourceStrings.GetString(-838960699) + AppConfig.HardwareVersion;
            }

            else
            {
                hardwareVersionLabel.Text = ResourceStrings.GetString(-838931038);
            }

            if (AppConfig.HasChannelList)
            {
                activeChannelLabel.Text = ResourceStrings.GetString(-838930949) + AppConfig.ActiveChannel;
            }
        }
        finally
        {
            KeyPreview = true;
            Enabled = true;
            Cursor = Cursors.Default;
        }
    }

    /// <summary>
    /// Picks the header picture. imagePath changes only after the PictureBox has loaded the file. A
    /// file that cannot be loaded is ignored and the previous path stays.
    /// </summary>
    private void browseImageButton_Click(object sender, EventArgs e)
    {
        OpenFileDialog openDialog = new OpenFileDialog();
        openDialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        openDialog.Title = ResourceStrings.GetString(-838930852);
        openDialog.Filter = ResourceStrings.GetString(-838930876);
        DialogResult result = openDialog.ShowDialog(this);
        if (result == DialogResult.Cancel)
        {
            return;
        }
        if (!System.IO.File.Exists(openDialog.FileName))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838930725), ResourceStrings.GetString(-838930747), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        AppConfig.BasePath = System.IO.Path.GetDirectoryName(openDialog.FileName);
        try
        {
            imagePictureBox.Load(openDialog.FileName);
            imagePath = openDialog.FileName;
        }
        catch
        {
        }
    }

    private void headerImageCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        browseImageButton.Enabled = headerImageCheckBox.Checked;
    }

    private void customServerRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        serverComboBox.Enabled = customServerRadioButton.Checked;
    }

    /// <summary>
    /// Cancel in the integration time dialog changes nothing. After that, the device's retry count
    /// is read and set to AppConfig.RetryCount if it differs, before RunCalibration. Each early
    /// return restores Enabled, the button, the cursor and KeyPreview itself.
    /// </summary>
    private void calibrateButton_Click(object sender, EventArgs e)
    {
        string response = "";
        int currentRetries = 0;
        decimal value = default(decimal);
        using (IntegrationTimeDialog integrationTimeDialog = new IntegrationTimeDialog(integrationTimeMinimum, integrationTimeMaximum, integrationTime, integrationTimeUnit, fixedIntegrationTime))
        {
            DialogResult result = integrationTimeDialog.ShowDialog(this);
            if (result == DialogResult.Cancel)
            {
                return;
            }
            value = integrationTimeDialog.ResultValue;
        }
        KeyPreview = false;
        Enabled = false;
        Cursor = Cursors.WaitCursor;
        calibrateButton.Enabled = false;
        if (!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838965703), ref response, 1200))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838930769), ResourceStrings.GetString(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Enabled = true;
            calibrateButton.Enabled = true;
            Cursor = Cursors.Default;
            KeyPreview = true;
            return;
        }
        // A reply that is not an integer leaves currentRetries at 0. For example, with RetryCount
        // 3, the set command is then sent.
        int.TryParse(response, out currentRetries);
        if (AppConfig.RetryCount != currentRetries && !AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.GetString(-838966607) + AppConfig.RetryCount.ToString(ResourceStrings.GetString(-838979244)), ref response, 1200))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838966624), ResourceStrings.GetString(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            Enabled = true;
            calibrateButton.Enabled = true;
            Cursor = Cursors.Default;
            KeyPreview = true;
            return;
        }
        calibrateProgressBar.Visible = true;
        // Only success shows a message. A false result just restores the controls.
        if (AppConfig.RunCalibration(this, value))
        {
            MessageBox.Show(this, ResourceStrings.GetString(-838975484), ResourceStrings.GetString(-838975264), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        calibrateProgressBar.Visible = false;
        calibrateButton.Enabled = true;
        Enabled = true;
        Cursor = Cursors.Default;
        KeyPreview = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The numeric ranges set here bound what Load may assign: maxItems 10..600, zoom 1..3, timeout
    /// 1..120. outputPanel, the log path box and its browse button start disabled until
    /// logFileCheckBox is checked.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
        showRulerCheckBox = new CheckBox();
        enableSoundsCheckBox = new CheckBox();
        debugModeCheckBox = new CheckBox();
        maxItemsLabel = new Label();
        maxItemsNumeric = new NumericUpDown();
        showHiddenCheckBox = new CheckBox();
        isLockedCheckBox = new CheckBox();
        autoConnectCheckBox = new CheckBox();
        maxItemsUnitLabel = new Label();
        autoRefreshCheckBox = new CheckBox();
        showTooltipsCheckBox = new CheckBox();
        checkUpdatesCheckBox = new CheckBox();
        outputPanel = new Panel();
        isSelectedCheckBox = new CheckBox();
        isPausedCheckBox = new CheckBox();
        showLineNumbersCheckBox = new CheckBox();
        serverComboBox = new ComboBox();
        isSavingCheckBox = new CheckBox();
        isHiddenCheckBox = new CheckBox();
        showStatusBarCheckBox = new CheckBox();
        enableLoggingCheckBox = new CheckBox();
        isDirtyCheckBox = new CheckBox();
        isExpandedCheckBox = new CheckBox();
        customServerRadioButton = new RadioButton();
        optionsLabel = new Label();
        defaultServerRadioButton = new RadioButton();
        isPinnedCheckBox = new CheckBox();
        serverLabel = new Label();
        isRunningCheckBox = new CheckBox();
        isLoadedCheckBox = new CheckBox();
        isReloadingCheckBox = new CheckBox();
        isModifiedCheckBox = new CheckBox();
        isClosingCheckBox = new CheckBox();
        isVisibleCheckBox = new CheckBox();
        isConnectedCheckBox = new CheckBox();
        browseLogFileButton = new Button();
        logFileTextBox = new TextBox();
        logFileCheckBox = new CheckBox();
        cancelButton = new Button();
        okButton = new Button();
        hardwareVersionLabel = new Label();
        hardwareTypeLabel = new Label();
        selectChannelButton = new Button();
        browseImageButton = new Button();
        imagePictureBox = new PictureBox();
        optionsTabControl = new TabControl();
        generalTabPage = new TabPage();
        useDarkThemeCheckBox = new CheckBox();
        startMinimizedCheckBox = new CheckBox();
        zoomLevelLabel = new Label();
        zoomUnitLabel = new Label();
        zoomLevelNumeric = new NumericUpDown();
        zoomHeaderLabel = new Label();
        taskPriorityCheckBox = new CheckBox();
        debugLabel = new Label();
        soundLabel = new Label();
        startupLabel = new Label();
        appearanceTabPage = new TabPage();
        headerImageCheckBox = new CheckBox();
        rememberLoginCheckBox = new CheckBox();
        imageLabel = new Label();
        updatesLabel = new Label();
        outputTabPage = new TabPage();
        deviceTabPage = new TabPage();
        activeChannelLabel = new Label();
        timeoutUnitLabel = new Label();
        timeoutNumeric = new NumericUpDown();
        highlightSelectionCheckBox = new CheckBox();
        applicationVersionLabel = new Label();
        calibrateProgressBar = new ProgressBar();
        calibrateButton = new Button();
        calibrationLabel = new Label();
        deviceLabel = new Label();
        sortItemsCheckBox = new CheckBox();
        ((System.ComponentModel.ISupportInitialize)maxItemsNumeric).BeginInit();
        outputPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)imagePictureBox).BeginInit();
        optionsTabControl.SuspendLayout();
        generalTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)zoomLevelNumeric).BeginInit();
        appearanceTabPage.SuspendLayout();
        outputTabPage.SuspendLayout();
        deviceTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)timeoutNumeric).BeginInit();
        SuspendLayout();
        showRulerCheckBox.AutoSize = true;
        showRulerCheckBox.Location = new System.Drawing.Point(31, 203);
        showRulerCheckBox.Name = ResourceStrings.GetString(-838932105);
        showRulerCheckBox.Size = new System.Drawing.Size(119, 17);
        showRulerCheckBox.TabIndex = 0;
        showRulerCheckBox.Text = ResourceStrings.GetString(-838947610);
        showRulerCheckBox.UseVisualStyleBackColor = true;
        enableSoundsCheckBox.AutoSize = true;
        enableSoundsCheckBox.Location = new System.Drawing.Point(31, 226);
        enableSoundsCheckBox.Name = ResourceStrings.GetString(-838932129);
        enableSoundsCheckBox.Size = new System.Drawing.Size(135, 17);
        enableSoundsCheckBox.TabIndex = 1;
        enableSoundsCheckBox.Text = ResourceStrings.GetString(-838947813);
        enableSoundsCheckBox.UseVisualStyleBackColor = true;
        debugModeCheckBox.AutoSize = true;
        debugModeCheckBox.BackColor = System.Drawing.Color.Transparent;
        debugModeCheckBox.Location = new System.Drawing.Point(31, 277);
        debugModeCheckBox.Name = ResourceStrings.GetString(-838932165);
        debugModeCheckBox.Size = new System.Drawing.Size(136, 17);
        debugModeCheckBox.TabIndex = 18;
        debugModeCheckBox.Text = ResourceStrings.GetString(-838932180);
        debugModeCheckBox.UseVisualStyleBackColor = false;
        maxItemsLabel.AutoSize = true;
        maxItemsLabel.BackColor = System.Drawing.Color.Transparent;
        maxItemsLabel.Location = new System.Drawing.Point(14, 39);
        maxItemsLabel.Name = ResourceStrings.GetString(-838960979);
        maxItemsLabel.Size = new System.Drawing.Size(72, 13);
        maxItemsLabel.TabIndex = 20;
        maxItemsLabel.Text = ResourceStrings.GetString(-838932209);
        maxItemsNumeric.Location = new System.Drawing.Point(91, 37);
        maxItemsNumeric.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0
        });
        maxItemsNumeric.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0
        });
        maxItemsNumeric.Name = ResourceStrings.GetString(-838931981);
        maxItemsNumeric.Size = new System.Drawing.Size(51, 20);
        maxItemsNumeric.TabIndex = 21;
        maxItemsNumeric.Value = new decimal(new int[] {
            300,
            0,
            0,
            0
        });
        showHiddenCheckBox.AutoSize = true;
        showHiddenCheckBox.BackColor = System.Drawing.Color.Transparent;
        showHiddenCheckBox.Location = new System.Drawing.Point(31, 300);
        showHiddenCheckBox.Name = ResourceStrings.GetString(-838931994);
        showHiddenCheckBox.Size = new System.Drawing.Size(148, 17);
        showHiddenCheckBox.TabIndex = 19;
        showHiddenCheckBox.Text = ResourceStrings.GetString(-838932031);
        showHiddenCheckBox.UseVisualStyleBackColor = false;
        isLockedCheckBox.AutoSize = true;
        isLockedCheckBox.Location = new System.Drawing.Point(31, 130);
        isLockedCheckBox.Name = ResourceStrings.GetString(-838932062);
        isLockedCheckBox.Size = new System.Drawing.Size(120, 17);
        isLockedCheckBox.TabIndex = 31;
        isLockedCheckBox.Text = ResourceStrings.GetString(-838932085);
        isLockedCheckBox.UseVisualStyleBackColor = true;
        autoConnectCheckBox.AutoSize = true;
        autoConnectCheckBox.Location = new System.Drawing.Point(31, 107);
        autoConnectCheckBox.Name = ResourceStrings.GetString(-838932368);
        autoConnectCheckBox.Size = new System.Drawing.Size(156, 17);
        autoConnectCheckBox.TabIndex = 30;
        autoConnectCheckBox.Text = ResourceStrings.GetString(-838947516);
        autoConnectCheckBox.UseVisualStyleBackColor = true;
        maxItemsUnitLabel.AutoSize = true;
        maxItemsUnitLabel.Location = new System.Drawing.Point(144, 40);
        maxItemsUnitLabel.Name = ResourceStrings.GetString(-838961617);
        maxItemsUnitLabel.Size = new System.Drawing.Size(12, 13);
        maxItemsUnitLabel.TabIndex = 28;
        maxItemsUnitLabel.Text = ResourceStrings.GetString(-838932392);
        autoRefreshCheckBox.AutoSize = true;
        autoRefreshCheckBox.BackColor = System.Drawing.Color.Transparent;
        autoRefreshCheckBox.Location = new System.Drawing.Point(33, 85);
        autoRefreshCheckBox.Name = ResourceStrings.GetString(-838932400);
        autoRefreshCheckBox.Size = new System.Drawing.Size(123, 17);
        autoRefreshCheckBox.TabIndex = 20;
        autoRefreshCheckBox.Text = ResourceStrings.GetString(-838932420);
        autoRefreshCheckBox.UseVisualStyleBackColor = false;
        showTooltipsCheckBox.AutoSize = true;
        showTooltipsCheckBox.BackColor = System.Drawing.Color.Transparent;
        showTooltipsCheckBox.Location = new System.Drawing.Point(33, 62);
        showTooltipsCheckBox.Name = ResourceStrings.GetString(-838932455);
        showTooltipsCheckBox.Size = new System.Drawing.Size(107, 17);
        showTooltipsCheckBox.TabIndex = 19;
        showTooltipsCheckBox.Text = ResourceStrings.GetString(-838932465);
        showTooltipsCheckBox.UseVisualStyleBackColor = false;
        checkUpdatesCheckBox.AutoSize = true;
        checkUpdatesCheckBox.BackColor = System.Drawing.Color.Transparent;
        checkUpdatesCheckBox.Location = new System.Drawing.Point(33, 39);
        checkUpdatesCheckBox.Name = ResourceStrings.GetString(-838932233);
        checkUpdatesCheckBox.Size = new System.Drawing.Size(95, 17);
        checkUpdatesCheckBox.TabIndex = 18;
        checkUpdatesCheckBox.Text = ResourceStrings.GetString(-838932264);
        checkUpdatesCheckBox.UseVisualStyleBackColor = false;
        outputPanel.Controls.Add(isSelectedCheckBox);
        outputPanel.Controls.Add(isPausedCheckBox);
        outputPanel.Controls.Add(showLineNumbersCheckBox);
        outputPanel.Controls.Add(serverComboBox);
        outputPanel.Controls.Add(isSavingCheckBox);
        outputPanel.Controls.Add(isHiddenCheckBox);
        outputPanel.Controls.Add(showStatusBarCheckBox);
        outputPanel.Controls.Add(enableLoggingCheckBox);
        outputPanel.Controls.Add(isDirtyCheckBox);
        outputPanel.Controls.Add(isExpandedCheckBox);
        outputPanel.Controls.Add(customServerRadioButton);
        outputPanel.Controls.Add(optionsLabel);
        outputPanel.Controls.Add(defaultServerRadioButton);
        outputPanel.Controls.Add(isPinnedCheckBox);
        outputPanel.Controls.Add(serverLabel);
        outputPanel.Controls.Add(isRunningCheckBox);
        outputPanel.Controls.Add(isLoadedCheckBox);
        outputPanel.Controls.Add(isReloadingCheckBox);
        outputPanel.Controls.Add(isModifiedCheckBox);
        outputPanel.Controls.Add(isClosingCheckBox);
        outputPanel.Controls.Add(isVisibleCheckBox);
        outputPanel.Controls.Add(isConnectedCheckBox);
        outputPanel.Enabled = false;
        outputPanel.Location = new System.Drawing.Point(18, 82);
        outputPanel.Name = ResourceStrings.GetString(-838932285);
        outputPanel.Size = new System.Drawing.Size(309, 288);
        outputPanel.TabIndex = 29;
        isSelectedCheckBox.AutoSize = true;
        isSelectedCheckBox.Location = new System.Drawing.Point(24, 81);
        isSelectedCheckBox.Name = ResourceStrings.GetString(-838929071);
        isSelectedCheckBox.Size = new System.Drawing.Size(47, 17);
        isSelectedCheckBox.TabIndex = 52;
        isSelectedCheckBox.Text = ResourceStrings.GetString(-838963952);
        isSelectedCheckBox.UseVisualStyleBackColor = true;
        isPausedCheckBox.AutoSize = true;
        isPausedCheckBox.Location = new System.Drawing.Point(160, 21);
        isPausedCheckBox.Name = ResourceStrings.GetString(-838932304);
        isPausedCheckBox.Size = new System.Drawing.Size(81, 17);
        isPausedCheckBox.TabIndex = 51;
        isPausedCheckBox.Text = ResourceStrings.GetString(-838963001);
        isPausedCheckBox.UseVisualStyleBackColor = true;
        showLineNumbersCheckBox.AutoSize = true;
        showLineNumbersCheckBox.Location = new System.Drawing.Point(24, 263);
        showLineNumbersCheckBox.Name = ResourceStrings.GetString(-838932324);
        showLineNumbersCheckBox.Size = new System.Drawing.Size(191, 17);
        showLineNumbersCheckBox.TabIndex = 50;
        showLineNumbersCheckBox.Text = ResourceStrings.GetString(-838931598);
        showLineNumbersCheckBox.UseVisualStyleBackColor = true;
        serverComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        serverComboBox.FormattingEnabled = true;
        serverComboBox.Location = new System.Drawing.Point(160, 211);
        serverComboBox.Name = ResourceStrings.GetString(-838931640);
        serverComboBox.Size = new System.Drawing.Size(72, 21);
        serverComboBox.TabIndex = 49;
        isSavingCheckBox.AutoSize = true;
        isSavingCheckBox.Location = new System.Drawing.Point(160, 141);
        isSavingCheckBox.Name = ResourceStrings.GetString(-838931652);
        isSavingCheckBox.Size = new System.Drawing.Size(98, 17);
        isSavingCheckBox.TabIndex = 48;
        isSavingCheckBox.Text = ResourceStrings.GetString(-838931676);
        isSavingCheckBox.UseVisualStyleBackColor = true;
        isHiddenCheckBox.AutoSize = true;
        isHiddenCheckBox.Location = new System.Drawing.Point(24, 61);
        isHiddenCheckBox.Name = ResourceStrings.GetString(-838931699);
        isHiddenCheckBox.Size = new System.Drawing.Size(42, 17);
        isHiddenCheckBox.TabIndex = 47;
        isHiddenCheckBox.Text = ResourceStrings.GetString(-838968358);
        isHiddenCheckBox.UseVisualStyleBackColor = true;
        showStatusBarCheckBox.AutoSize = true;
        showStatusBarCheckBox.Location = new System.Drawing.Point(174, 241);
        showStatusBarCheckBox.Name = ResourceStrings.GetString(-838931472);
        showStatusBarCheckBox.Size = new System.Drawing.Size(114, 17);
        showStatusBarCheckBox.TabIndex = 46;
        showStatusBarCheckBox.Text = ResourceStrings.GetString(-838931497);
        showStatusBarCheckBox.UseVisualStyleBackColor = true;
        enableLoggingCheckBox.AutoSize = true;
        enableLoggingCheckBox.Location = new System.Drawing.Point(24, 241);
        enableLoggingCheckBox.Name = ResourceStrings.GetString(-838931522);
        enableLoggingCheckBox.Size = new System.Drawing.Size(144, 17);
        enableLoggingCheckBox.TabIndex = 45;
        enableLoggingCheckBox.Text = ResourceStrings.GetString(-838931560);
        enableLoggingCheckBox.UseVisualStyleBackColor = true;
        isDirtyCheckBox.AutoSize = true;
        isDirtyCheckBox.Location = new System.Drawing.Point(24, 21);
        isDirtyCheckBox.Name = ResourceStrings.GetString(-838931845);
        isDirtyCheckBox.Size = new System.Drawing.Size(84, 17);
        isDirtyCheckBox.TabIndex = 44;
        isDirtyCheckBox.Text = ResourceStrings.GetString(-838931870);
        isDirtyCheckBox.UseVisualStyleBackColor = true;
        isExpandedCheckBox.AutoSize = true;
        isExpandedCheckBox.Location = new System.Drawing.Point(160, 121);
        isExpandedCheckBox.Name = ResourceStrings.GetString(-838931881);
        isExpandedCheckBox.Size = new System.Drawing.Size(107, 17);
        isExpandedCheckBox.TabIndex = 43;
        isExpandedCheckBox.Text = ResourceStrings.GetString(-838931906);
        isExpandedCheckBox.UseVisualStyleBackColor = true;
        customServerRadioButton.AutoSize = true;
        customServerRadioButton.Location = new System.Drawing.Point(24, 213);
        customServerRadioButton.Name = ResourceStrings.GetString(-838931930);
        customServerRadioButton.Size = new System.Drawing.Size(136, 17);
        customServerRadioButton.TabIndex = 42;
        customServerRadioButton.TabStop = true;
        customServerRadioButton.Text = ResourceStrings.GetString(-838931956);
        customServerRadioButton.UseVisualStyleBackColor = true;
        customServerRadioButton.CheckedChanged += new EventHandler(customServerRadioButton_CheckedChanged);
        optionsLabel.AutoSize = true;
        optionsLabel.BackColor = System.Drawing.Color.Transparent;
        optionsLabel.Location = new System.Drawing.Point(3, 3);
        optionsLabel.Name = ResourceStrings.GetString(-838962237);
        optionsLabel.Size = new System.Drawing.Size(62, 13);
        optionsLabel.TabIndex = 39;
        optionsLabel.Text = ResourceStrings.GetString(-838931730);
        defaultServerRadioButton.AutoSize = true;
        defaultServerRadioButton.Location = new System.Drawing.Point(24, 194);
        defaultServerRadioButton.Name = ResourceStrings.GetString(-838931757);
        defaultServerRadioButton.Size = new System.Drawing.Size(46, 17);
        defaultServerRadioButton.TabIndex = 41;
        defaultServerRadioButton.TabStop = true;
        defaultServerRadioButton.Text = ResourceStrings.GetString(-838978957);
        defaultServerRadioButton.UseVisualStyleBackColor = true;
        isPinnedCheckBox.AutoSize = true;
        isPinnedCheckBox.Location = new System.Drawing.Point(24, 41);
        isPinnedCheckBox.Name = ResourceStrings.GetString(-838927825);
        isPinnedCheckBox.Size = new System.Drawing.Size(36, 17);
        isPinnedCheckBox.TabIndex = 30;
        isPinnedCheckBox.Text = ResourceStrings.GetString(-838968370);
        isPinnedCheckBox.UseVisualStyleBackColor = true;
        serverLabel.AutoSize = true;
        serverLabel.BackColor = System.Drawing.Color.Transparent;
        serverLabel.Location = new System.Drawing.Point(3, 178);
        serverLabel.Name = ResourceStrings.GetString(-838959277);
        serverLabel.Size = new System.Drawing.Size(74, 13);
        serverLabel.TabIndex = 40;
        serverLabel.Text = ResourceStrings.GetString(-838931783);
        isRunningCheckBox.AutoSize = true;
        isRunningCheckBox.Location = new System.Drawing.Point(160, 41);
        isRunningCheckBox.Name = ResourceStrings.GetString(-838931796);
        isRunningCheckBox.Size = new System.Drawing.Size(47, 17);
        isRunningCheckBox.TabIndex = 31;
        isRunningCheckBox.Text = ResourceStrings.GetString(-838988303);
        isRunningCheckBox.UseVisualStyleBackColor = true;
        isLoadedCheckBox.AutoSize = true;
        isLoadedCheckBox.Location = new System.Drawing.Point(24, 141);
        isLoadedCheckBox.Name = ResourceStrings.GetString(-838927844);
        isLoadedCheckBox.Size = new System.Drawing.Size(93, 17);
        isLoadedCheckBox.TabIndex = 32;
        isLoadedCheckBox.Text = ResourceStrings.GetString(-838984396);
        isLoadedCheckBox.UseVisualStyleBackColor = true;
        isReloadingCheckBox.AutoSize = true;
        isReloadingCheckBox.Location = new System.Drawing.Point(160, 101);
        isReloadingCheckBox.Name = ResourceStrings.GetString(-838931824);
        isReloadingCheckBox.Size = new System.Drawing.Size(93, 17);
        isReloadingCheckBox.TabIndex = 38;
        isReloadingCheckBox.Text = ResourceStrings.GetString(-838933122);
        isReloadingCheckBox.UseVisualStyleBackColor = true;
        isModifiedCheckBox.AutoSize = true;
        isModifiedCheckBox.Location = new System.Drawing.Point(24, 121);
        isModifiedCheckBox.Name = ResourceStrings.GetString(-838927622);
        isModifiedCheckBox.Size = new System.Drawing.Size(56, 17);
        isModifiedCheckBox.TabIndex = 33;
        isModifiedCheckBox.Text = ResourceStrings.GetString(-838984336);
        isModifiedCheckBox.UseVisualStyleBackColor = true;
        isClosingCheckBox.AutoSize = true;
        isClosingCheckBox.Location = new System.Drawing.Point(160, 81);
        isClosingCheckBox.Name = ResourceStrings.GetString(-838933151);
        isClosingCheckBox.Size = new System.Drawing.Size(109, 17);
        isClosingCheckBox.TabIndex = 37;
        isClosingCheckBox.Text = ResourceStrings.GetString(-838933176);
        isClosingCheckBox.UseVisualStyleBackColor = true;
        isVisibleCheckBox.AutoSize = true;
        isVisibleCheckBox.Location = new System.Drawing.Point(24, 101);
        isVisibleCheckBox.Name = ResourceStrings.GetString(-838933198);
        isVisibleCheckBox.Size = new System.Drawing.Size(44, 17);
        isVisibleCheckBox.TabIndex = 34;
        isVisibleCheckBox.Text = ResourceStrings.GetString(-838988392);
        isVisibleCheckBox.UseVisualStyleBackColor = true;
        isConnectedCheckBox.AutoSize = true;
        isConnectedCheckBox.Location = new System.Drawing.Point(160, 61);
        isConnectedCheckBox.Name = ResourceStrings.GetString(-838927636);
        isConnectedCheckBox.Size = new System.Drawing.Size(129, 17);
        isConnectedCheckBox.TabIndex = 36;
        isConnectedCheckBox.Text = ResourceStrings.GetString(-838927660);
        isConnectedCheckBox.UseVisualStyleBackColor = true;
        browseLogFileButton.Enabled = false;
        browseLogFileButton.Image = ResourceStrings2.BitmapResource26();
        browseLogFileButton.Location = new System.Drawing.Point(224, 6);
        browseLogFileButton.Name = ResourceStrings.GetString(-838933210);
        browseLogFileButton.Size = new System.Drawing.Size(103, 24);
        browseLogFileButton.TabIndex = 29;
        browseLogFileButton.Text = ResourceStrings.GetString(-838933239);
        browseLogFileButton.TextImageRelation = TextImageRelation.TextBeforeImage;
        browseLogFileButton.UseVisualStyleBackColor = true;
        browseLogFileButton.Click += new EventHandler(browseLogFileButton_Click);
        logFileTextBox.BackColor = System.Drawing.Color.White;
        logFileTextBox.Enabled = false;
        logFileTextBox.Location = new System.Drawing.Point(18, 34);
        logFileTextBox.Multiline = true;
        logFileTextBox.Name = ResourceStrings.GetString(-838932996);
        logFileTextBox.ReadOnly = true;
        logFileTextBox.Size = new System.Drawing.Size(309, 45);
        logFileTextBox.TabIndex = 29;
        logFileCheckBox.AutoSize = true;
        logFileCheckBox.Location = new System.Drawing.Point(18, 11);
        logFileCheckBox.Name = ResourceStrings.GetString(-838933017);
        logFileCheckBox.Size = new System.Drawing.Size(100, 17);
        logFileCheckBox.TabIndex = 29;
        logFileCheckBox.Text = ResourceStrings.GetString(-838933034);
        logFileCheckBox.UseVisualStyleBackColor = true;
        logFileCheckBox.CheckedChanged += new EventHandler(logFileCheckBox_CheckedChanged);
        cancelButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Image = ResourceStrings2.BitmapResource17();
        cancelButton.Location = new System.Drawing.Point(279, 417);
        cancelButton.Name = ResourceStrings.GetString(-838960835);
        cancelButton.Size = new System.Drawing.Size(82, 28);
        cancelButton.TabIndex = 26;
        cancelButton.UseVisualStyleBackColor = true;
        okButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
        okButton.Image = ResourceStrings2.BitmapResource20();
        okButton.Location = new System.Drawing.Point(191, 417);
        okButton.Name = ResourceStrings.GetString(-838960850);
        okButton.Size = new System.Drawing.Size(82, 28);
        okButton.TabIndex = 25;
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += new EventHandler(okButton_Click);
        hardwareVersionLabel.AutoSize = true;
        hardwareVersionLabel.BackColor = System.Drawing.Color.Transparent;
        hardwareVersionLabel.Location = new System.Drawing.Point(32, 72);
        hardwareVersionLabel.Name = ResourceStrings.GetString(-838933063);
        hardwareVersionLabel.Size = new System.Drawing.Size(65, 13);
        hardwareVersionLabel.TabIndex = 33;
        hardwareVersionLabel.Text = ResourceStrings.GetString(-838960946);
        hardwareTypeLabel.AutoSize = true;
        hardwareTypeLabel.BackColor = System.Drawing.Color.Transparent;
        hardwareTypeLabel.Location = new System.Drawing.Point(32, 89);
        hardwareTypeLabel.Name = ResourceStrings.GetString(-838933086);
        hardwareTypeLabel.Size = new System.Drawing.Size(88, 13);
        hardwareTypeLabel.TabIndex = 32;
        hardwareTypeLabel.Text = ResourceStrings.GetString(-838960899);
        selectChannelButton.Image = (Image)resources.GetObject(ResourceStrings.GetString(-838933097));
        selectChannelButton.Location = new System.Drawing.Point(35, 114);
        selectChannelButton.Name = ResourceStrings.GetString(-838933380);
        selectChannelButton.Size = new System.Drawing.Size(148, 24);
        selectChannelButton.TabIndex = 30;
        selectChannelButton.Text = ResourceStrings.GetString(-838933401);
        selectChannelButton.TextImageRelation = TextImageRelation.TextBeforeImage;
        selectChannelButton.UseVisualStyleBackColor = true;
        selectChannelButton.Click += new EventHandler(selectChannelButton_Click);
        browseImageButton.Enabled = false;
        browseImageButton.Image = ResourceStrings2.BitmapResource26();
        browseImageButton.Location = new System.Drawing.Point(125, 137);
        browseImageButton.Name = ResourceStrings.GetString(-838933426);
        browseImageButton.Size = new System.Drawing.Size(103, 24);
        browseImageButton.TabIndex = 30;
        browseImageButton.Text = ResourceStrings.GetString(-838933451);
        browseImageButton.TextImageRelation = TextImageRelation.TextBeforeImage;
        browseImageButton.UseVisualStyleBackColor = true;
        browseImageButton.Click += new EventHandler(browseImageButton_Click);
        imagePictureBox.Location = new System.Drawing.Point(52, 165);
        imagePictureBox.Name = ResourceStrings.GetString(-838933467);
        imagePictureBox.Size = new System.Drawing.Size(276, 47);
        imagePictureBox.SizeMode = PictureBoxSizeMode.Zoom;
        imagePictureBox.TabIndex = 31;
        imagePictureBox.TabStop = false;
        optionsTabControl.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
        optionsTabControl.Controls.Add(generalTabPage);
        optionsTabControl.Controls.Add(appearanceTabPage);
        optionsTabControl.Controls.Add(outputTabPage);
        optionsTabControl.Controls.Add(deviceTabPage);
        optionsTabControl.Location = new System.Drawing.Point(12, 12);
        optionsTabControl.Name = ResourceStrings.GetString(-838933496);
        optionsTabControl.SelectedIndex = 0;
        optionsTabControl.Size = new System.Drawing.Size(349, 399);
        optionsTabControl.TabIndex = 31;
        generalTabPage.Controls.Add(useDarkThemeCheckBox);
        generalTabPage.Controls.Add(startMinimizedCheckBox);
        generalTabPage.Controls.Add(zoomLevelLabel);
        generalTabPage.Controls.Add(zoomUnitLabel);
        generalTabPage.Controls.Add(zoomLevelNumeric);
        generalTabPage.Controls.Add(zoomHeaderLabel);
        generalTabPage.Controls.Add(taskPriorityCheckBox);
        generalTabPage.Controls.Add(showHiddenCheckBox);
        generalTabPage.Controls.Add(debugLabel);
        generalTabPage.Controls.Add(debugModeCheckBox);
        generalTabPage.Controls.Add(showRulerCheckBox);
        generalTabPage.Controls.Add(enableSoundsCheckBox);
        generalTabPage.Controls.Add(soundLabel);
        generalTabPage.Controls.Add(startupLabel);
        generalTabPage.Controls.Add(isLockedCheckBox);
        generalTabPage.Controls.Add(autoConnectCheckBox);
        generalTabPage.Controls.Add(maxItemsUnitLabel);
        generalTabPage.Controls.Add(maxItemsNumeric);
        generalTabPage.Controls.Add(maxItemsLabel);
        generalTabPage.Location = new System.Drawing.Point(4, 22);
        generalTabPage.Name = ResourceStrings.GetString(-838933250);
        generalTabPage.Padding = new Padding(3);
        generalTabPage.Size = new System.Drawing.Size(341, 373);
        generalTabPage.TabIndex = 0;
        generalTabPage.Text = ResourceStrings.GetString(-838978134);
        generalTabPage.UseVisualStyleBackColor = true;
        useDarkThemeCheckBox.AutoSize = true;
        useDarkThemeCheckBox.Location = new System.Drawing.Point(17, 13);
        useDarkThemeCheckBox.Name = ResourceStrings.GetString(-838933272);
        useDarkThemeCheckBox.Size = new System.Drawing.Size(114, 17);
        useDarkThemeCheckBox.TabIndex = 42;
        useDarkThemeCheckBox.Text = ResourceStrings.GetString(-838933282);
        useDarkThemeCheckBox.UseVisualStyleBackColor = true;
        startMinimizedCheckBox.AutoSize = true;
        startMinimizedCheckBox.Location = new System.Drawing.Point(31, 84);
        startMinimizedCheckBox.Name = ResourceStrings.GetString(-838933307);
        startMinimizedCheckBox.Size = new System.Drawing.Size(152, 17);
        startMinimizedCheckBox.TabIndex = 41;
        startMinimizedCheckBox.Text = ResourceStrings.GetString(-838933332);
        startMinimizedCheckBox.UseVisualStyleBackColor = true;
        zoomLevelLabel.AutoSize = true;
        zoomLevelLabel.BackColor = System.Drawing.Color.Transparent;
        zoomLevelLabel.Location = new System.Drawing.Point(28, 350);
        zoomLevelLabel.Name = ResourceStrings.GetString(-838933373);
        zoomLevelLabel.Size = new System.Drawing.Size(149, 13);
        zoomLevelLabel.TabIndex = 40;
        zoomLevelLabel.Text = ResourceStrings.GetString(-838932611);
        zoomUnitLabel.AutoSize = true;
        zoomUnitLabel.Location = new System.Drawing.Point(222, 350);
        zoomUnitLabel.Name = ResourceStrings.GetString(-838932656);
        zoomUnitLabel.Size = new System.Drawing.Size(28, 13);
        zoomUnitLabel.TabIndex = 39;
        zoomUnitLabel.Text = ResourceStrings.GetString(-838932670);
        zoomLevelNumeric.Location = new System.Drawing.Point(181, 348);
        zoomLevelNumeric.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0
        });
        zoomLevelNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0
        });
        zoomLevelNumeric.Name = ResourceStrings.GetString(-838932674);
        zoomLevelNumeric.Size = new System.Drawing.Size(39, 20);
        zoomLevelNumeric.TabIndex = 38;
        zoomLevelNumeric.Value = new decimal(new int[] {
            3,
            0,
            0,
            0
        });
        zoomHeaderLabel.AutoSize = true;
        zoomHeaderLabel.BackColor = System.Drawing.Color.Transparent;
        zoomHeaderLabel.Location = new System.Drawing.Point(14, 329);
        zoomHeaderLabel.Name = ResourceStrings.GetString(-838932703);
        zoomHeaderLabel.Size = new System.Drawing.Size(42, 13);
        zoomHeaderLabel.TabIndex = 37;
        zoomHeaderLabel.Text = ResourceStrings.GetString(-838932717);
        taskPriorityCheckBox.AutoSize = true;
        taskPriorityCheckBox.Location = new System.Drawing.Point(31, 153);
        taskPriorityCheckBox.Name = ResourceStrings.GetString(-838932723);
        taskPriorityCheckBox.Size = new System.Drawing.Size(275, 17);
        taskPriorityCheckBox.TabIndex = 35;
        taskPriorityCheckBox.Text = ResourceStrings.GetString(-838932509);
        taskPriorityCheckBox.UseVisualStyleBackColor = true;
        debugLabel.AutoSize = true;
        debugLabel.BackColor = System.Drawing.Color.Transparent;
        debugLabel.Location = new System.Drawing.Point(14, 256);
        debugLabel.Name = ResourceStrings.GetString(-838955859);
        debugLabel.Size = new System.Drawing.Size(50, 13);
        debugLabel.TabIndex = 34;
        debugLabel.Text = ResourceStrings.GetString(-838932561);
        soundLabel.AutoSize = true;
        soundLabel.BackColor = System.Drawing.Color.Transparent;
        soundLabel.Location = new System.Drawing.Point(14, 182);
        soundLabel.Name = ResourceStrings.GetString(-838955786);
        soundLabel.Size = new System.Drawing.Size(72, 13);
        soundLabel.TabIndex = 33;
        soundLabel.Text = ResourceStrings.GetString(-838932577);
        startupLabel.AutoSize = true;
        startupLabel.BackColor = System.Drawing.Color.Transparent;
        startupLabel.Location = new System.Drawing.Point(14, 63);
        startupLabel.Name = ResourceStrings.GetString(-838955969);
        startupLabel.Size = new System.Drawing.Size(33, 13);
        startupLabel.TabIndex = 32;
        startupLabel.Text = ResourceStrings.GetString(-838932605);
        appearanceTabPage.Controls.Add(imagePictureBox);
        appearanceTabPage.Controls.Add(headerImageCheckBox);
        appearanceTabPage.Controls.Add(browseImageButton);
        appearanceTabPage.Controls.Add(rememberLoginCheckBox);
        appearanceTabPage.Controls.Add(imageLabel);
        appearanceTabPage.Controls.Add(updatesLabel);
        appearanceTabPage.Controls.Add(autoRefreshCheckBox);
        appearanceTabPage.Controls.Add(checkUpdatesCheckBox);
        appearanceTabPage.Controls.Add(showTooltipsCheckBox);
        appearanceTabPage.Location = new System.Drawing.Point(4, 22);
        appearanceTabPage.Name = ResourceStrings.GetString(-838932865);
        appearanceTabPage.Padding = new Padding(3);
        appearanceTabPage.Size = new System.Drawing.Size(341, 373);
        appearanceTabPage.TabIndex = 1;
        appearanceTabPage.Text = ResourceStrings.GetString(-838932883);
        appearanceTabPage.UseVisualStyleBackColor = true;
        headerImageCheckBox.AutoSize = true;
        headerImageCheckBox.BackColor = System.Drawing.Color.Transparent;
        headerImageCheckBox.Location = new System.Drawing.Point(33, 140);
        headerImageCheckBox.Name = ResourceStrings.GetString(-838932898);
        headerImageCheckBox.Size = new System.Drawing.Size(93, 17);
        headerImageCheckBox.TabIndex = 38;
        headerImageCheckBox.Text = ResourceStrings.GetString(-838932924);
        headerImageCheckBox.UseVisualStyleBackColor = false;
        headerImageCheckBox.CheckedChanged += new EventHandler(headerImageCheckBox_CheckedChanged);
        rememberLoginCheckBox.AutoSize = true;
        rememberLoginCheckBox.BackColor = System.Drawing.Color.Transparent;
        rememberLoginCheckBox.Location = new System.Drawing.Point(33, 226);
        rememberLoginCheckBox.Name = ResourceStrings.GetString(-838932951);
        rememberLoginCheckBox.Size = new System.Drawing.Size(195, 17);
        rememberLoginCheckBox.TabIndex = 37;
        rememberLoginCheckBox.Text = ResourceStrings.GetString(-838932976);
        rememberLoginCheckBox.UseVisualStyleBackColor = false;
        imageLabel.AutoSize = true;
        imageLabel.BackColor = System.Drawing.Color.Transparent;
        imageLabel.Location = new System.Drawing.Point(16, 118);
        imageLabel.Name = ResourceStrings.GetString(-838932755);
        imageLabel.Size = new System.Drawing.Size(121, 13);
        imageLabel.TabIndex = 34;
        imageLabel.Text = ResourceStrings.GetString(-838932769);
        updatesLabel.AutoSize = true;
        updatesLabel.BackColor = System.Drawing.Color.Transparent;
        updatesLabel.Location = new System.Drawing.Point(16, 17);
        updatesLabel.Name = ResourceStrings.GetString(-838955198);
        updatesLabel.Size = new System.Drawing.Size(68, 13);
        updatesLabel.TabIndex = 33;
        updatesLabel.Text = ResourceStrings.GetString(-838932807);
        outputTabPage.Controls.Add(outputPanel);
        outputTabPage.Controls.Add(browseLogFileButton);
        outputTabPage.Controls.Add(logFileCheckBox);
        outputTabPage.Controls.Add(logFileTextBox);
        outputTabPage.Location = new System.Drawing.Point(4, 22);
        outputTabPage.Name = ResourceStrings.GetString(-838932820);
        outputTabPage.Size = new System.Drawing.Size(341, 373);
        outputTabPage.TabIndex = 2;
        outputTabPage.Text = ResourceStrings.GetString(-838981707);
        outputTabPage.UseVisualStyleBackColor = true;
        deviceTabPage.Controls.Add(sortItemsCheckBox);
        deviceTabPage.Controls.Add(activeChannelLabel);
        deviceTabPage.Controls.Add(timeoutUnitLabel);
        deviceTabPage.Controls.Add(timeoutNumeric);
        deviceTabPage.Controls.Add(highlightSelectionCheckBox);
        deviceTabPage.Controls.Add(applicationVersionLabel);
        deviceTabPage.Controls.Add(calibrateProgressBar);
        deviceTabPage.Controls.Add(calibrateButton);
        deviceTabPage.Controls.Add(calibrationLabel);
        deviceTabPage.Controls.Add(deviceLabel);
        deviceTabPage.Controls.Add(hardwareVersionLabel);
        deviceTabPage.Controls.Add(hardwareTypeLabel);
        deviceTabPage.Controls.Add(selectChannelButton);
        deviceTabPage.Location = new System.Drawing.Point(4, 22);
        deviceTabPage.Name = ResourceStrings.GetString(-838932845);
        deviceTabPage.Padding = new Padding(3);
        deviceTabPage.Size = new System.Drawing.Size(341, 373);
        deviceTabPage.TabIndex = 3;
        deviceTabPage.Text = ResourceStrings.GetString(-838932858);
        deviceTabPage.UseVisualStyleBackColor = true;
        activeChannelLabel.AutoSize = true;
        activeChannelLabel.BackColor = System.Drawing.Color.Transparent;
        activeChannelLabel.Location = new System.Drawing.Point(32, 38);
        activeChannelLabel.Name = ResourceStrings.GetString(-838934176);
        activeChannelLabel.Size = new System.Drawing.Size(118, 13);
        activeChannelLabel.TabIndex = 42;
        activeChannelLabel.Text = ResourceStrings.GetString(-838931163);
        timeoutUnitLabel.AutoSize = true;
        timeoutUnitLabel.Location = new System.Drawing.Point(281, 185);
        timeoutUnitLabel.Name = ResourceStrings.GetString(-838934185);
        timeoutUnitLabel.Size = new System.Drawing.Size(23, 13);
        timeoutUnitLabel.TabIndex = 41;
        timeoutUnitLabel.Text = ResourceStrings.GetString(-838934207);
        timeoutNumeric.Location = new System.Drawing.Point(241, 183);
        timeoutNumeric.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0
        });
        timeoutNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0
        });
        timeoutNumeric.Name = ResourceStrings.GetString(-838934209);
        timeoutNumeric.Size = new System.Drawing.Size(35, 20);
        timeoutNumeric.TabIndex = 40;
        timeoutNumeric.Value = new decimal(new int[] {
            10,
            0,
            0,
            0
        });
        highlightSelectionCheckBox.AutoSize = true;
        highlightSelectionCheckBox.Location = new System.Drawing.Point(35, 184);
        highlightSelectionCheckBox.Name = ResourceStrings.GetString(-838934240);
        highlightSelectionCheckBox.Size = new System.Drawing.Size(210, 17);
        highlightSelectionCheckBox.TabIndex = 39;
        highlightSelectionCheckBox.Text = ResourceStrings.GetString(-838934263);
        highlightSelectionCheckBox.UseVisualStyleBackColor = true;
        applicationVersionLabel.AutoSize = true;
        applicationVersionLabel.BackColor = System.Drawing.Color.Transparent;
        applicationVersionLabel.Location = new System.Drawing.Point(32, 55);
        applicationVersionLabel.Name = ResourceStrings.GetString(-838934043);
        applicationVersionLabel.Size = new System.Drawing.Size(39, 13);
        applicationVersionLabel.TabIndex = 38;
        applicationVersionLabel.Text = ResourceStrings.GetString(-838961032);
        calibrateProgressBar.Location = new System.Drawing.Point(35, 238);
        calibrateProgressBar.Name = ResourceStrings.GetString(-838934069);
        calibrateProgressBar.Size = new System.Drawing.Size(148, 10);
        calibrateProgressBar.Style = ProgressBarStyle.Marquee;
        calibrateProgressBar.TabIndex = 37;
        calibrateProgressBar.Visible = false;
        calibrateButton.Location = new System.Drawing.Point(35, 208);
        calibrateButton.Name = ResourceStrings.GetString(-838948854);
        calibrateButton.Size = new System.Drawing.Size(148, 24);
        calibrateButton.TabIndex = 36;
        calibrateButton.Text = ResourceStrings.GetString(-838961464);
        calibrateButton.TextImageRelation = TextImageRelation.TextBeforeImage;
        calibrateButton.UseVisualStyleBackColor = true;
        calibrateButton.Click += new EventHandler(calibrateButton_Click);
        calibrationLabel.AutoSize = true;
        calibrationLabel.BackColor = System.Drawing.Color.Transparent;
        calibrationLabel.Location = new System.Drawing.Point(15, 164);
        calibrationLabel.Name = ResourceStrings.GetString(-838949826);
        calibrationLabel.Size = new System.Drawing.Size(158, 13);
        calibrationLabel.TabIndex = 35;
        calibrationLabel.Text = ResourceStrings.GetString(-838934095);
        deviceLabel.AutoSize = true;
        deviceLabel.BackColor = System.Drawing.Color.Transparent;
        deviceLabel.Location = new System.Drawing.Point(15, 20);
        deviceLabel.Name = ResourceStrings.GetString(-838959555);
        deviceLabel.Size = new System.Drawing.Size(108, 13);
        deviceLabel.TabIndex = 34;
        deviceLabel.Text = ResourceStrings.GetString(-838934123);
        sortItemsCheckBox.AutoSize = true;
        sortItemsCheckBox.Location = new System.Drawing.Point(35, 268);
        sortItemsCheckBox.Name = ResourceStrings.GetString(-838934416);
        sortItemsCheckBox.Size = new System.Drawing.Size(110, 17);
        sortItemsCheckBox.TabIndex = 43;
        sortItemsCheckBox.Text = ResourceStrings.GetString(-838934445);
        sortItemsCheckBox.UseVisualStyleBackColor = true;
        AutoScaleDimensions = new SizeF(6.0F, 13.0F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(375, 453);
        Controls.Add(optionsTabControl);
        Controls.Add(cancelButton);
        Controls.Add(okButton);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = (Icon)resources.GetObject(ResourceStrings.GetString(-838953802));
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = ResourceStrings.GetString(-838934469);
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = ResourceStrings.GetString(-838950412);
        Load += new EventHandler(OptionsForm_Load);
        KeyDown += new KeyEventHandler(OptionsForm_KeyDown);
        ((System.ComponentModel.ISupportInitialize)maxItemsNumeric).EndInit();
        outputPanel.ResumeLayout(false);
        outputPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)imagePictureBox).EndInit();
        optionsTabControl.ResumeLayout(false);
        generalTabPage.ResumeLayout(false);
        generalTabPage.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)zoomLevelNumeric).EndInit();
        appearanceTabPage.ResumeLayout(false);
        appearanceTabPage.PerformLayout();
        outputTabPage.ResumeLayout(false);
        outputTabPage.PerformLayout();
        deviceTabPage.ResumeLayout(false);
        deviceTabPage.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)timeoutNumeric).EndInit();
        ResumeLayout(false);
    }
}
