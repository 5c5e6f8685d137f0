using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A two-option dialog. OK returns Yes for the first option and No otherwise. Cancel and Escape
/// return Cancel.
/// </summary>
public sealed class ChoiceDialog : Form
{
	private IContainer components;

	private Label label1;

	private RadioButton radioButton1;

	private RadioButton radioButton2;

	private Button buttonCancel;

	private Button button1;

	public ChoiceDialog(string firstOption, string secondOption)
	{
		InitializeComponent();
		if (!AppConfig.IsWindows)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
		}
		radioButton1.Text = firstOption;
		radioButton2.Text = secondOption;
	}

	/// <summary>
	/// This is wired to KeyUp with KeyPreview on, so Escape works whichever control has focus.
	/// </summary>
	private void ChoiceDialog_KeyUp(object sender, KeyEventArgs e)
	{
		if (!Enabled || !KeyPreview)
		{
			return;
		}
		if (e.KeyCode == Keys.Escape)
		{
			base.DialogResult = DialogResult.Cancel;
		}
	}

	private void button1_Click(object sender, EventArgs e)
	{
		// The result is No whenever radioButton1 is unchecked, including when neither option is
		// checked.
		base.DialogResult = (radioButton1.Checked ? DialogResult.Yes : DialogResult.No);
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
		label1 = new Label();
		radioButton1 = new RadioButton();
		radioButton2 = new RadioButton();
		buttonCancel = new Button();
		button1 = new Button();
		SuspendLayout();
		label1.AutoSize = true;
		label1.Location = new Point(12, 16);
		label1.Name = ResourceStrings.bpn(-838959555);
		label1.Size = new Size(345, 13);
		label1.TabIndex = 0;
		label1.Text = ResourceStrings.bpn(-838928982);
		radioButton1.AutoSize = true;
		radioButton1.Location = new Point(37, 41);
		radioButton1.Name = ResourceStrings.bpn(-838929307);
		radioButton1.Size = new Size(55, 17);
		radioButton1.TabIndex = 1;
		radioButton1.TabStop = true;
		radioButton1.Text = ResourceStrings.bpn(-838984336);
		radioButton1.UseVisualStyleBackColor = true;
		radioButton2.AutoSize = true;
		radioButton2.Location = new Point(191, 41);
		radioButton2.Name = ResourceStrings.bpn(-838929334);
		radioButton2.Size = new Size(89, 17);
		radioButton2.TabIndex = 2;
		radioButton2.TabStop = true;
		radioButton2.Text = ResourceStrings.bpn(-838929345);
		radioButton2.UseVisualStyleBackColor = true;
		buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		buttonCancel.DialogResult = DialogResult.Cancel;
		buttonCancel.Image = ResourceStrings2.BitmapResource17();
		buttonCancel.Location = new Point(257, 77);
		buttonCancel.Name = ResourceStrings.bpn(-838960835);
		buttonCancel.Size = new Size(100, 28);
		buttonCancel.TabIndex = 45;
		buttonCancel.UseVisualStyleBackColor = true;
		button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		button1.Image = ResourceStrings2.BitmapResource20();
		button1.Location = new Point(151, 77);
		button1.Name = ResourceStrings.bpn(-838960850);
		button1.Size = new Size(100, 28);
		button1.TabIndex = 44;
		button1.UseVisualStyleBackColor = true;
		button1.Click += new EventHandler(button1_Click);
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(369, 117);
		Controls.Add(buttonCancel);
		Controls.Add(button1);
		Controls.Add(radioButton2);
		Controls.Add(radioButton1);
		Controls.Add(label1);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = ResourceStrings.bpn(-838929364);
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = ResourceStrings.bpn(-838929393);
		KeyUp += new KeyEventHandler(ChoiceDialog_KeyUp);
		ResumeLayout(false);
		PerformLayout();
	}
}
