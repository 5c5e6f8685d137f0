/*
 * Shows application and hardware version details and a logo chosen from the hardware type, with an
 * optional checkbox whose use clears AppConfig.AllowResize and saves settings. The constructor
 * builds the controls and restyles them outside Windows. Load then fills the labels, fits the
 * height and picks the logo. The OK button returns OK after the optional settings step, the Close
 * button returns Cancel, and Escape returns OK without running that step.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

public sealed class AboutDialog : Form
{
    IContainer components;
    Button btnOK;
    Label lblNotice;
    Label lblApplicationVersion;
    Button btnClose;
    CheckBox cbResetSettings;
    Label lblHardwareType;
    Label lblHardwareVersion;
    PictureBox pbLogo;
    Panel pnlLogo;
    Label lblLogoCaption;

    public AboutDialog(bool showResetSettings = true)
    {
        InitializeComponent();

        if (!AppConfig.IsWindows)
        {
            BackColor = Color.FromArgb(240, 240, 240);
            AppConfig.ApplyControlStyles(Controls);
        }

        // Hiding the checkbox does not change the window height: AboutDialog_Load still sizes the
        // window to the checkbox's bottom edge.
        cbResetSettings.Visible = showResetSettings;
    }

    void AboutDialog_Load(object sender, EventArgs e)
    {
        lblApplicationVersion.Text = "Application Version: " + AppConfig.ApplicationVersion;
        lblHardwareType.Text = "Hardware Type: " + AppConfig.HardwareType;
        lblHardwareVersion.Text = "Hardware Version: " + AppConfig.HardwareVersion;

        // Adds the frame height to the checkbox's bottom edge plus a 10-pixel margin; at designer
        // values 205 + 17 + 10 gives a client height of 232.
        Height = cbResetSettings.Location.Y + cbResetSettings.Size.Height + (Height - ClientRectangle.Height) + 10;

        // AppConfig.HardwareType must be at least two characters long, or Substring throws before
        // any logo is chosen.
        string[] spectrometerModels = new string[] { "S0", "S1", "S2" };
        // The first two characters of AppConfig.HardwareType are matched against the list. With
        // no match, pbLogo keeps no image.
        int spectrometerModelIndex = Array.IndexOf<string>(spectrometerModels, AppConfig.HardwareType.Substring(0, 2));
        if (spectrometerModelIndex != -1)
        {
            pbLogo.Image = ResourceStrings2.GetResourceManager().GetObject("spectrometer-" + spectrometerModels[spectrometerModelIndex]) as Image;
        }
    }

    void btnClose_Click(object sender, EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    void btnOK_Click(object sender, EventArgs e)
    {
        // Only a ticked box changes AppConfig before the dialog closes with OK.
        if (cbResetSettings.Checked)
        {
            AppConfig.AllowResize = false;
            AppConfig.SaveSettings(this);
        }
        DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    void AboutDialog_KeyDown(object sender, KeyEventArgs e)
    {
    }

    void AboutDialog_KeyUp(object sender, KeyEventArgs e)
    {
        if (!Enabled || !KeyPreview)
        {
            return;
        }

        if (e.KeyCode == Keys.Escape)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }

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
        ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutDialog));
        lblNotice = new Label();
        lblApplicationVersion = new Label();
        btnClose = new Button();
        cbResetSettings = new CheckBox();
        lblHardwareType = new Label();
        lblHardwareVersion = new Label();
        pnlLogo = new Panel();
        lblLogoCaption = new Label();
        pbLogo = new PictureBox();
        btnOK = new Button();
        pnlLogo.SuspendLayout();
        ((ISupportInitialize)pbLogo).BeginInit();
        SuspendLayout();

        lblNotice.Font = new Font(Control.DefaultFont.FontFamily, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblNotice.ForeColor = Color.FromArgb(192, 0, 0);
        lblNotice.Location = new Point(246, 9);
        lblNotice.Name = "lblNotice";
        lblNotice.Size = new Size(266, 84);
        lblNotice.TabIndex = 48;
        lblNotice.Text = resources.GetString("lblNotice.Text");

        lblApplicationVersion.AutoSize = true;
        lblApplicationVersion.Font = new Font(Control.DefaultFont.FontFamily, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblApplicationVersion.ForeColor = Color.FromArgb(0, 0, 192);
        lblApplicationVersion.Location = new Point(243, 106);
        lblApplicationVersion.Name = "lblApplicationVersion";
        lblApplicationVersion.Size = new Size(45, 15);
        lblApplicationVersion.TabIndex = 49;
        lblApplicationVersion.Text = "";

        btnClose.Location = new Point(359, 170);
        btnClose.Name = "btnClose";
        btnClose.Size = new Size(150, 28);
        btnClose.TabIndex = 47;
        btnClose.Text = "";
        btnClose.UseVisualStyleBackColor = true;
        btnClose.Click += new EventHandler(btnClose_Click);

        cbResetSettings.AutoSize = true;
        cbResetSettings.Location = new Point(246, 205);
        cbResetSettings.Name = "cbResetSettings";
        cbResetSettings.Size = new Size(172, 17);
        cbResetSettings.TabIndex = 50;
        cbResetSettings.Text = "";
        cbResetSettings.UseVisualStyleBackColor = true;

        lblHardwareType.AutoSize = true;
        lblHardwareType.Font = new Font(Control.DefaultFont.FontFamily, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblHardwareType.ForeColor = Color.FromArgb(0, 0, 192);
        lblHardwareType.Location = new Point(243, 144);
        lblHardwareType.Name = "lblHardwareType";
        lblHardwareType.Size = new Size(100, 15);
        lblHardwareType.TabIndex = 51;
        lblHardwareType.Text = "";

        lblHardwareVersion.AutoSize = true;
        lblHardwareVersion.Font = new Font(Control.DefaultFont.FontFamily, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblHardwareVersion.ForeColor = Color.FromArgb(0, 0, 192);
        lblHardwareVersion.Location = new Point(243, 125);
        lblHardwareVersion.Name = "lblHardwareVersion";
        lblHardwareVersion.Size = new Size(72, 15);
        lblHardwareVersion.TabIndex = 52;
        lblHardwareVersion.Text = "";

        pnlLogo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        pnlLogo.BackColor = Color.White;
        pnlLogo.Controls.Add(lblLogoCaption);
        pnlLogo.Controls.Add(pbLogo);
        pnlLogo.Location = new Point(0, 0);
        pnlLogo.Name = "pnlLogo";
        pnlLogo.Size = new Size(233, 233);
        pnlLogo.TabIndex = 54;

        lblLogoCaption.Font = new Font(Control.DefaultFont.FontFamily, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblLogoCaption.ForeColor = Color.DimGray;
        lblLogoCaption.Location = new Point(12, 201);
        lblLogoCaption.Name = "lblLogoCaption";
        lblLogoCaption.Size = new Size(202, 32);
        lblLogoCaption.TabIndex = 54;
        lblLogoCaption.Text = "";
        lblLogoCaption.TextAlign = ContentAlignment.TopCenter;

        pbLogo.BackgroundImageLayout = ImageLayout.None;
        pbLogo.Location = new Point(12, 8);
        pbLogo.Name = "pbLogo";
        pbLogo.Size = new Size(202, 185);
        pbLogo.SizeMode = PictureBoxSizeMode.AutoSize;
        pbLogo.TabIndex = 53;
        pbLogo.TabStop = false;

        btnOK.Image = (Image)ResourceStrings2.BitmapResource20();
        btnOK.Location = new Point(246, 170);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(94, 28);
        btnOK.TabIndex = 46;
        btnOK.UseVisualStyleBackColor = true;
        btnOK.Click += new EventHandler(btnOK_Click);

        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(527, 231);
        ControlBox = false;
        Controls.Add(pnlLogo);
        Controls.Add(lblHardwareVersion);
        Controls.Add(lblHardwareType);
        Controls.Add(cbResetSettings);
        Controls.Add(lblApplicationVersion);
        Controls.Add(lblNotice);
        Controls.Add(btnClose);
        Controls.Add(btnOK);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        Name = "AboutDialog";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "";
        Load += new EventHandler(AboutDialog_Load);
        KeyDown += new KeyEventHandler(AboutDialog_KeyDown);
        KeyUp += new KeyEventHandler(AboutDialog_KeyUp);
        pnlLogo.ResumeLayout(false);
        pnlLogo.PerformLayout();
        ((ISupportInitialize)pbLogo).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
