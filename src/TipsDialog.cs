/*
 * Shows a sequence of tips, each a bitmap from the shared resource manager plus a text, and lets
 * the user step through them with a wrap-around Next button. Load fills two parallel lists, shows
 * the first entry and centres the dialog on its owner; ShowTip swaps the picture and disposes the
 * previous one. The checkbox mirrors AppConfig.UseDarkTheme inverted, read on Load and written
 * back on each change. Cancel and Escape both close the dialog with Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

/// <summary>
/// Dialog, der nacheinander Tipps mit Bild und Beschreibung anzeigt
/// </summary>
public sealed class TipsDialog : Form
{
    #region Eigene Attribute

    int tipIndex; // Index für iteration durch Sample-Images & Texte
    /// <summary>
    /// Parallel to tipImageKeys: ShowTip reads both lists at the same index, so entries must be
    /// added in pairs.
    /// </summary>
    List<string> tipTexts = new List<string>(); // Liste für Beschreibungen
    List<string> tipImageKeys = new List<string>(); // Liste für Resource-Keys der Bilder
    #endregion

    IContainer components;
    Button btnNext;
    CheckBox CheckBoxShowAgain;
    PictureBox picBox;
    Button btnCancel;
    Label lblModeName;
    Label lblTitle;

    #region Eigene Methoden & Eventhandler

    public TipsDialog()
    {
        InitializeComponent();

        if (!AppConfig.IsWindows)
        {
            AppConfig.ApplyControlStyles(Controls);
        }
    }

    /// <summary> 
    /// Vorbereitung des Fensterinhalts, welches neben der Grundeinstellung die Bilder mit Bildnamen-Liste zusammenstellt
    /// </summary>
    void TipsDialog_Load(object sender, EventArgs e)
    {
        // Fülle Liste mit Beschreibungen und Bild-Keys
        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode0");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode1");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode2");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode3");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode4");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode5");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode6");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode7");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode8");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode9");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode10");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode11");

        tipTexts.Add(string.Empty);
        tipImageKeys.Add(@"misc.save.mode12");
        tipIndex = 0;

        ShowTip(tipIndex);

        // Dialog über dem Hauptfenster zentrieren
        MainForm owner = Owner as MainForm;
        // Needs an Owner of type MainForm, since otherwise the cast gives null and this line
        // throws. Integer halves are used: an owner at Left 100 with Width 800 and a dialog 443
        // wide gives 100 + 400 - 221 = 279.
        Left = owner.Left + owner.Width / 2 - Width / 2;
        Top = owner.Top + owner.Height / 2 - Height / 2;

        // The CheckedChanged handler is already attached, so if this assignment changes the box it
        // writes !Checked back, which is the value just read, leaving the setting unchanged.
        CheckBoxShowAgain.Checked = !AppConfig.UseDarkTheme;
    }

    /// <summary>
    /// Zeigt Bild und Beschreibung des angegebenen Eintrags
    /// </summary>
    void ShowTip(int index)
    {
        // A missing key gives an empty picture. A resource that is not a Bitmap makes the cast
        // throw. Each lookup gives a new bitmap, so the one shown before is disposed.
        Image previous = picBox.Image;
        picBox.Image = (Bitmap)ResourceStrings2.GetResourceManager().GetObject(tipImageKeys[index]);
        previous?.Dispose();

        lblModeName.Text = tipTexts[index];
    }

    #endregion
    #region CancelChange


    /// <summary>
    /// Escape schließt den Dialog
    /// </summary>
    void TipsDialog_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (!Enabled || !KeyPreview)
        {
            return;
        }

        if (e.KeyCode == System.Windows.Forms.Keys.Escape)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }

    /// <summary>
    /// Übernimmt den Status der Checkbox in die Einstellungen
    /// </summary>
    void CheckBoxShowAgain_CheckedChanged(object sender, EventArgs e)
    {
        // Inverse of the mapping used in Load.
        AppConfig.UseDarkTheme = !CheckBoxShowAgain.Checked;
    }

    /// <summary>
    /// Zeigt nächste Kombination von Grafik und Textbeschreibung an
    /// </summary>
    void BtnNext_Click(object sender, EventArgs e)
    {
        // The modulo wraps around: with 13 entries, index 12 becomes 13 % 13 = 0. Load must have
        // filled the lists first, since an empty list would divide by zero.
        tipIndex = (tipIndex + 1) % tipTexts.Count;
        ShowTip(tipIndex);
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(TipsDialog));
        CheckBoxShowAgain = new CheckBox();
        lblModeName = new Label();
        lblTitle = new Label();
        btnCancel = new Button();
        picBox = new PictureBox();
        btnNext = new Button();
        ((ISupportInitialize)picBox).BeginInit();
        SuspendLayout();

        CheckBoxShowAgain.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        CheckBoxShowAgain.AutoSize = true;
        CheckBoxShowAgain.Location = new Point(12, 467);
        CheckBoxShowAgain.Name = "CheckBoxShowAgain";
        CheckBoxShowAgain.Size = new Size(134, 17);
        CheckBoxShowAgain.TabIndex = 7;
        CheckBoxShowAgain.Text = "";
        CheckBoxShowAgain.UseVisualStyleBackColor = true;
        CheckBoxShowAgain.CheckedChanged += new EventHandler(CheckBoxShowAgain_CheckedChanged);

        lblModeName.Font = new Font(Control.DefaultFont.FontFamily, 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblModeName.Location = new Point(12, 354);
        lblModeName.Name = "lblModeName";
        lblModeName.Size = new Size(400, 77);
        lblModeName.TabIndex = 10;
        lblModeName.Text = "";

        lblTitle.AutoSize = true;
        lblTitle.Font = new Font(Control.DefaultFont.FontFamily, 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblTitle.ForeColor = Color.FromArgb(98, 131, 157);
        lblTitle.Location = new Point(12, 11);
        lblTitle.Name = "lblTitle";
        lblTitle.Padding = new Padding(0, 0, 0, 8);
        lblTitle.Size = new Size(94, 32);
        lblTitle.TabIndex = 18;
        lblTitle.Text = "";

        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        btnCancel.Image = (Image)resources.GetObject("btnCancel.Image");
        btnCancel.Location = new Point(307, 441);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(108, 43);
        btnCancel.TabIndex = 9;
        btnCancel.Text = "";
        btnCancel.TextAlign = ContentAlignment.MiddleRight;
        btnCancel.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnCancel.UseVisualStyleBackColor = true;

        picBox.Location = new Point(12, 46);
        picBox.Name = "picBox";
        picBox.Size = new Size(400, 300);
        picBox.SizeMode = PictureBoxSizeMode.AutoSize;
        picBox.TabIndex = 8;
        picBox.TabStop = false;

        btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnNext.Image = (Image)resources.GetObject("btnNext.Image");
        btnNext.Location = new Point(192, 441);
        btnNext.Name = "btnNext";
        btnNext.Size = new Size(108, 43);
        btnNext.TabIndex = 6;
        btnNext.Text = "";
        btnNext.TextAlign = ContentAlignment.MiddleRight;
        btnNext.TextImageRelation = TextImageRelation.TextBeforeImage;
        btnNext.UseVisualStyleBackColor = true;
        btnNext.Click += new EventHandler(BtnNext_Click);

        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        ClientSize = new Size(427, 496);
        Controls.Add(lblTitle);
        Controls.Add(lblModeName);
        Controls.Add(btnCancel);
        Controls.Add(picBox);
        Controls.Add(CheckBoxShowAgain);
        Controls.Add(btnNext);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "TipsDialog";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "";
        TopMost = true;
        Load += new EventHandler(TipsDialog_Load);
        KeyUp += new KeyEventHandler(TipsDialog_KeyUp);
        ((ISupportInitialize)picBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
