/*
 * Modal dialog that asks for a four-character letter-or-digit code. The caller passes an initial
 * code, which is shown on Load. OK or Enter stores the text in EnteredCode and sets DialogResult
 * to OK. Cancel or Escape sets it to Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class CodeEntryForm : Form
{
	public CodeEntryForm(string code)
	{
		InitializeComponent();
		initialCode = code;
		if (!AppConfig.IsWindows)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
		}
	}

	private void CodeEntryForm_Load(object ThisEvent, EventArgs Args)
	{
		// Keeps at least a 20-pixel margin below the OK button. For example, with Top 49 and
		// Height 28 on a form 90 high, the form grows to 112.
		if (checked(okButton.Top + okButton.Height + 20) > Height)
		{
			Height = checked(okButton.Top + okButton.Height + 35);
		}
		codeTextBox.Text = initialCode;
	}

	private void CodeEntryForm_KeyUp(object ThisEvent, KeyEventArgs Args)
	{
		if (!Enabled || !KeyPreview)
		{
			return;
		}
		if (Args.KeyCode == Keys.Escape)
		{
			base.DialogResult = DialogResult.Cancel;
		}
	}

	private void cancelButton_Click(object ThisEvent, EventArgs Args)
	{
		base.DialogResult = DialogResult.Cancel;
	}

	private void okButton_Click(object ThisEvent, EventArgs Args)
	{
		// MaxLength caps typing at four characters, so this check means only exactly four
		// characters are accepted.
		if (codeTextBox.Text.Length < 4)
		{
			MessageBox.Show(this, ResourceStrings.bpn(-838929461), ResourceStrings.bpn(-838929519), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			codeTextBox.Focus();
		}
		else
		{
			EnteredCode = codeTextBox.Text;
			base.DialogResult = DialogResult.OK;
		}
	}

	private void codeTextBox_KeyPress(object ThisEvent, KeyPressEventArgs Args)
	{
		// Enter is consumed and submits through the same path as the OK button.
		if (Args.KeyChar == '\r')
		{
			Args.Handled = true;
			okButton_Click(ThisEvent, Args);
		}
		else if (Args.KeyChar < '0' || Args.KeyChar > '9')
		{
			// Control keys at or below 27, such as backspace, pass through so editing still works.
			if (Args.KeyChar > 27)
			{
				if (Args.KeyChar < 'A' || Args.KeyChar > 'Z')
				{
					if (Args.KeyChar < 'a' || Args.KeyChar > 'z')
					{
						Args.Handled = true;
					}
				}
			}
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
		promptLabel = new Label();
		codeTextBox = new TextBox();
		cancelButton = new Button();
		okButton = new Button();
		SuspendLayout();
		promptLabel.Location = new Point(12, 9);
		promptLabel.Name = ResourceStrings.bpn(-838959555);
		promptLabel.Size = new Size(212, 28);
		promptLabel.TabIndex = 0;
		promptLabel.Text = ResourceStrings.bpn(-838929795);
		codeTextBox.Font = new Font(ResourceStrings.bpn(-838976947), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		codeTextBox.Location = new Point(223, 9);
		codeTextBox.MaxLength = 4;
		codeTextBox.Name = ResourceStrings.bpn(-838929887);
		codeTextBox.Size = new Size(50, 21);
		codeTextBox.TabIndex = 1;
		codeTextBox.Text = ResourceStrings.bpn(-838979233);
		codeTextBox.KeyPress += codeTextBox_KeyPress;
		cancelButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
		cancelButton.Image = ResourceStrings2.BitmapResource17();
		cancelButton.Location = new Point(191, 49);
		cancelButton.Name = ResourceStrings.bpn(-838960835);
		cancelButton.Size = new Size(82, 28);
		cancelButton.TabIndex = 51;
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += cancelButton_Click;
		okButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
		okButton.Image = ResourceStrings2.BitmapResource20();
		okButton.Location = new Point(103, 49);
		okButton.Name = ResourceStrings.bpn(-838960850);
		okButton.Size = new Size(82, 28);
		okButton.TabIndex = 50;
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += okButton_Click;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(287, 87);
		ControlBox = false;
		Controls.Add(cancelButton);
		Controls.Add(okButton);
		Controls.Add(codeTextBox);
		Controls.Add(promptLabel);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		KeyPreview = true;
		Name = ResourceStrings.bpn(-838929891);
		StartPosition = FormStartPosition.CenterParent;
		Text = ResourceStrings.bpn(-838929911);
		Load += CodeEntryForm_Load;
		KeyUp += CodeEntryForm_KeyUp;
		ResumeLayout(performLayout: false);
		PerformLayout();
	}

	private IContainer components;

	private Label promptLabel;

	private TextBox codeTextBox;

	private Button cancelButton;

	private Button okButton;

	private string initialCode = ResourceStrings.bpn(-838979233);

	public string EnteredCode = "";
}
