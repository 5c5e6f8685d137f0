/*
 * Lets the user pick one of two picture options, either through rb1 and rb2 or by clicking the
 * matching picture, and reports the pick through FirstSelected. Picture clicks are forwarded to
 * the radio buttons, whose CheckedChanged handlers frame the picture of the checked option. OK
 * stores the choice and returns OK; the Cancel button and Escape return Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ImageChoiceDialog : Form
{
    /// <summary>
    /// Written only by the OK button, so it stays false when the dialog is cancelled; read it only
    /// after DialogResult.OK.
    /// </summary>
    public bool FirstSelected;

    IContainer components;
    Label lblPrompt;
    PictureBox pbPciBinningMode;
    RadioButton rb1;
    RadioButton rb2;
    PictureBox pbMatrixMode;
    Button btnCancel;
    Button btnOK;

    public ImageChoiceDialog(bool pciBinningMode)
    {
        InitializeComponent();
        // The designer leaves rb2 checked. For false, checking rb1 unchecks rb2 in the same group
        // and both handlers move the frame to pbMatrixMode, while for true nothing changes.
        rb1.Checked = !pciBinningMode;
        rb2.Checked = pciBinningMode;

        // Outside Windows the buttons are pinned Top|Left before Height is recomputed, so that
        // shrinking the window does not move them with the bottom edge and btnCancel.Top stays
        // fixed for the sum.
        if (!AppConfig.IsWindows)
        {
            BackColor = Color.FromArgb(240, 240, 240);
            AppConfig.ApplyControlStyles(Controls);

            // Change anchor of the buttons to Top, Left.
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            // Resize window to remove spare space between buttons and lower end of window.
            Height = btnCancel.Top + btnCancel.Height + 35;
        }
    }

    void MatrixModeDialog_KeyUp(object sender, KeyEventArgs e)
    {
        if (!Enabled || !KeyPreview)
        {
            return;
        }

        if (e.KeyCode == Keys.Escape)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }

    /// <summary>
    /// Bestätigung Modusauswahl
    /// </summary>
    void btnOK_Click(object sender, EventArgs e)
    {
        FirstSelected = rb1.Checked;
        DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    void pbPciBinningMode_Click(object sender, EventArgs e)
    {
        // PerformClick checks rb2 as a user click would, which unchecks rb1 and updates both
        // frames.
        rb2.PerformClick();
    }

    /// <summary>
    /// A click on pbMatrixMode selects rb1, and rb1 drives that picture's border.
    /// </summary>
    void pbMatrixMode_Click(object sender, EventArgs e)
    {
        rb1.PerformClick();
    }

    void rb2_CheckedChanged(object sender, EventArgs e)
    {
        pbPciBinningMode.BorderStyle = rb2.Checked ? BorderStyle.FixedSingle : BorderStyle.None;
    }

    void rb1_CheckedChanged(object sender, EventArgs e)
    {
        pbMatrixMode.BorderStyle = rb1.Checked ? BorderStyle.FixedSingle : BorderStyle.None;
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
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ImageChoiceDialog));
        lblPrompt = new Label();
        pbPciBinningMode = new PictureBox();
        rb1 = new RadioButton();
        rb2 = new RadioButton();
        pbMatrixMode = new PictureBox();
        btnCancel = new Button();
        btnOK = new Button();
        ((ISupportInitialize)pbPciBinningMode).BeginInit();
        ((ISupportInitialize)pbMatrixMode).BeginInit();
        SuspendLayout();

        lblPrompt.AutoSize = true;
        lblPrompt.Location = new Point(12, 18);
        lblPrompt.Name = "lblPrompt";
        lblPrompt.Size = new Size(217, 13);
        lblPrompt.TabIndex = 0;
        lblPrompt.Text = "";

        pbPciBinningMode.BorderStyle = BorderStyle.FixedSingle;
        pbPciBinningMode.Image = (Image)resources.GetObject("pbPciBinningMode.Image");
        pbPciBinningMode.Location = new Point(47, 63);
        pbPciBinningMode.Name = "pbPciBinningMode";
        pbPciBinningMode.Size = new Size(156, 98);
        pbPciBinningMode.SizeMode = PictureBoxSizeMode.AutoSize;
        pbPciBinningMode.TabIndex = 1;
        pbPciBinningMode.TabStop = false;
        pbPciBinningMode.Click += new EventHandler(pbPciBinningMode_Click);

        rb1.AutoSize = true;
        rb1.Location = new Point(293, 40);
        rb1.Name = "rb1";
        rb1.Size = new Size(215, 17);
        rb1.TabIndex = 12;
        rb1.Text = "";
        rb1.UseVisualStyleBackColor = true;
        rb1.CheckedChanged += new EventHandler(rb1_CheckedChanged);

        rb2.AutoSize = true;
        rb2.Checked = true;
        rb2.Location = new Point(26, 40);
        rb2.Name = "rb2";
        rb2.Size = new Size(251, 17);
        rb2.TabIndex = 11;
        rb2.TabStop = true;
        rb2.Text = "";
        rb2.UseVisualStyleBackColor = true;
        rb2.CheckedChanged += new EventHandler(rb2_CheckedChanged);

        pbMatrixMode.Image = (Image)resources.GetObject("pbMatrixMode.Image");
        pbMatrixMode.Location = new Point(313, 63);
        pbMatrixMode.Name = "pbMatrixMode";
        pbMatrixMode.Size = new Size(154, 96);
        pbMatrixMode.SizeMode = PictureBoxSizeMode.AutoSize;
        pbMatrixMode.TabIndex = 13;
        pbMatrixMode.TabStop = false;
        pbMatrixMode.Click += new EventHandler(pbMatrixMode_Click);

        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        btnCancel.Image = (Image)ResourceStrings2.BitmapResource17();
        btnCancel.Location = new Point(410, 176);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(100, 28);
        btnCancel.TabIndex = 45;
        btnCancel.UseVisualStyleBackColor = true;

        btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnOK.Image = (Image)ResourceStrings2.BitmapResource20();
        btnOK.Location = new Point(304, 176);
        btnOK.Name = "btnOK";
        btnOK.Size = new Size(100, 28);
        btnOK.TabIndex = 44;
        btnOK.UseVisualStyleBackColor = true;
        btnOK.Click += new EventHandler(btnOK_Click);

        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(522, 216);
        ControlBox = false;
        Controls.Add(btnCancel);
        Controls.Add(btnOK);
        Controls.Add(pbMatrixMode);
        Controls.Add(rb1);
        Controls.Add(rb2);
        Controls.Add(pbPciBinningMode);
        Controls.Add(lblPrompt);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ImageChoiceDialog";
        StartPosition = FormStartPosition.CenterParent;
        Text = "";
        KeyUp += new KeyEventHandler(MatrixModeDialog_KeyUp);
        ((ISupportInitialize)pbPciBinningMode).EndInit();
        ((ISupportInitialize)pbMatrixMode).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
