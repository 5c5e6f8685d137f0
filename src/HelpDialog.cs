using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Explanation shown when no channel was chosen; its text is the hidden page -838984820 that
/// MainForm logs for this moment. OK returns OK, Escape returns Cancel.
/// </summary>
public sealed class HelpDialog : Form
{
	private Label explanationLabel;

	private Button okButton;

	public HelpDialog()
	{
		InitializeComponent();
		if (!AppConfig.IsWindows)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
		}
	}

	private void HelpDialog_KeyUp(object sender, KeyEventArgs e)
	{
		if (Enabled && KeyPreview && e.KeyCode == Keys.Escape)
		{
			DialogResult = DialogResult.Cancel;
		}
	}

	private void InitializeComponent()
	{
		explanationLabel = new Label();
		okButton = new Button();
		SuspendLayout();
		explanationLabel.Location = new Point(12, 12);
		explanationLabel.Size = new Size(376, 120);
		explanationLabel.Text = ResourceStrings.GetString(-838984820);
		okButton.DialogResult = DialogResult.OK;
		okButton.Image = ResourceStrings2.BitmapResource20();
		okButton.Location = new Point(294, 142);
		okButton.Size = new Size(94, 28);
		okButton.TabIndex = 0;
		okButton.UseVisualStyleBackColor = true;
		AcceptButton = okButton;
		ClientSize = new Size(400, 182);
		Controls.Add(explanationLabel);
		Controls.Add(okButton);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		KeyUp += HelpDialog_KeyUp;
		ResumeLayout(false);
	}
}
