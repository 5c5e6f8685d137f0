/*
 * Shows an error built from the two strings given to the constructor; the Load handler writes them
 * into the two labels, and OK or Escape ends the dialog by setting DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class MessageDialog : Form
{
	private IContainer components;
	private Label Label1;
	private Button btnOk;
	private PictureBox PictureBox1;
	private Label Label2;
	private string prompt = string.Empty;
	private string message = string.Empty;

	public MessageDialog(string prompt, string message)
	{
		InitializeComponent();

		// ''This call is required by the Windows Form Designer.
		if (AppConfig.IsWindows == false)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
		}

		// ''Add any initialization after the InitializeComponent() call.
		this.prompt = prompt;
		this.message = message;
	}

	private void KeyUpHandler(object sender, KeyEventArgs e)
	{
		// Escape cancels only while the form is enabled and KeyPreview is on; InitializeComponent
		// turns KeyPreview on.
		if (Enabled == false || KeyPreview == false) return;

		if (e.KeyCode == Keys.Escape)
		{
			DialogResult = DialogResult.Cancel;
		}
	}

	private void FormLoadHandler(object sender, EventArgs e)
	{
		Label1.Text = "The " + prompt + " returned :";
		// The message is shown exactly as passed, after the fixed prefix.
		Label2.Text = "Windows error code = " + message;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageDialog));
		Label1 = new Label();
		btnOk = new Button();
		PictureBox1 = new PictureBox();
		Label2 = new Label();
		((ISupportInitialize)PictureBox1).BeginInit();
		SuspendLayout();
		// Label1
		Label1.Font = new Font(Spectrometer_frontend.Properties.Settings.GetInstance().SpecFontName, 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		Label1.ForeColor = Color.Maroon;
		Label1.Location = new Point(191, 12);
		Label1.Name = "Label1";
		Label1.Size = new Size(314, 67);
		Label1.TabIndex = 0;
		Label1.Text = string.Empty;
		// btnOk
		btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		btnOk.DialogResult = DialogResult.OK;
		btnOk.Image = (Image)ResourceStrings2.BitmapResource20();
		btnOk.Location = new Point(417, 146);
		btnOk.Name = "btnOk";
		btnOk.Size = new Size(88, 28);
		btnOk.TabIndex = 26;
		btnOk.UseVisualStyleBackColor = true;
		// PictureBox1
		PictureBox1.Image = (Image)resources.GetObject("PictureBox1.Image");
		PictureBox1.Location = new Point(2, 12);
		PictureBox1.Name = "PictureBox1";
		PictureBox1.Size = new Size(183, 222);
		PictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
		PictureBox1.TabIndex = 27;
		PictureBox1.TabStop = false;
		// Label2
		Label2.Font = new Font(Spectrometer_frontend.Properties.Settings.GetInstance().SpecFontName, 9f, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
		Label2.ForeColor = Color.FromArgb(64, 64, 64);
		Label2.Location = new Point(191, 79);
		Label2.Name = "Label2";
		Label2.Size = new Size(314, 29);
		Label2.TabIndex = 28;
		Label2.Text = string.Empty;
		// MessageDialog
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(517, 186);
		Controls.Add(Label2);
		Controls.Add(PictureBox1);
		Controls.Add(btnOk);
		Controls.Add(Label1);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "MessageDialog";
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = "Error";
		Load += FormLoadHandler;
		KeyUp += KeyUpHandler;
		((ISupportInitialize)PictureBox1).EndInit();
		ResumeLayout(false);
	}
}
