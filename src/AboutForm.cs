/*
 * An about dialog with a picture and a description. It closes through its OK button with result
 * OK, or through Escape with result Cancel. Off Windows, the built layout gets a light gray
 * background and AppConfig's control styles.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

public sealed class AboutForm : Form
{
	private IContainer components;

	private PictureBox pictureBox;

	private Label descriptionLabel;

	private Button okButton;

	public AboutForm()
	{
		InitializeComponent();
		if (!AppConfig.IsWindows)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
		}
	}

	private void AboutForm_KeyUp(object sender, KeyEventArgs e)
	{
		// KeyPreview lets Escape reach the form even when a child control has focus.
		if (Enabled && KeyPreview && e.KeyCode == Keys.Escape)
		{
			base.DialogResult = DialogResult.Cancel;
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

	private void InitializeComponent()
	{
		pictureBox = new PictureBox();
		descriptionLabel = new Label();
		okButton = new Button();
		((ISupportInitialize)pictureBox).BeginInit();
		SuspendLayout();
		pictureBox.Image = ResourceStrings2.BitmapResource48();
		pictureBox.Location = new Point(12, 12);
		pictureBox.Name = ResourceStrings.GetString(-838959496);
		pictureBox.Size = new Size(299, 231);
		pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
		pictureBox.TabIndex = 0;
		pictureBox.TabStop = false;
		descriptionLabel.Font = new Font(ResourceStrings.GetString(-838976947), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		descriptionLabel.Location = new Point(12, 260);
		descriptionLabel.Name = ResourceStrings.GetString(-838959555);
		descriptionLabel.Size = new Size(299, 30);
		descriptionLabel.TabIndex = 1;
		descriptionLabel.Text = ResourceStrings.GetString(-838929183);
		okButton.DialogResult = DialogResult.OK;
		okButton.Image = ResourceStrings2.BitmapResource20();
		okButton.Location = new Point(217, 303);
		okButton.Name = ResourceStrings.GetString(-838960850);
		okButton.Size = new Size(94, 28);
		okButton.TabIndex = 47;
		okButton.UseVisualStyleBackColor = true;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(326, 343);
		Controls.Add(okButton);
		Controls.Add(descriptionLabel);
		Controls.Add(pictureBox);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = ResourceStrings.GetString(-838929264);
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = ResourceStrings.GetString(-838928527);
		KeyUp += new KeyEventHandler(AboutForm_KeyUp);
		((ISupportInitialize)pictureBox).EndInit();
		ResumeLayout(false);
	}
}
