using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks for the integration time of a calibration: automatic (ResultValue 0) or the time entered.
/// ResultValue is assigned only when OK is pressed. Cancel and Escape leave it unchanged.
/// </summary>
public sealed class IntegrationTimeDialog : Form
{
	public decimal ResultValue;

	private IContainer components;

	private PictureBox pictureBox1;

	private Label labelTitle;

	private Label labelDescription;

	private Button buttonCancel;

	private Button buttonOk;

	private ComboBox comboBox1;

	private NumericUpDown numericUpDown1;

	private Label labelMode;

	private RadioButton radioButtonFixed;

	private RadioButton radioButtonAutomatic;

	public IntegrationTimeDialog(int minimum, int maximum, decimal value, int unitIndex, bool enabled)
	{
		InitializeComponent();
		if (!AppConfig.IsWindows)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
		}
		numericUpDown1.Minimum = minimum;
		numericUpDown1.Maximum = maximum;
		comboBox1.Items.Clear();
		comboBox1.Items.Add(ResourceStrings.bpn(-838961446));
		comboBox1.Items.Add(ResourceStrings.bpn(-838961455));
		// Setting SelectedIndex raises OnUnitChange, which replaces the range set above and clamps
		// the current value. The value assigned next must fit the range OnUnitChange leaves,
		// because NumericUpDown throws for an out-of-range Value.
		comboBox1.SelectedIndex = unitIndex;
		comboBox1.Enabled = AppConfig.DeviceModel.Contains(ResourceStrings.bpn(-838984495));
		numericUpDown1.Value = value;
		if (!AppConfig.IsRecentFirmware)
		{
			radioButtonFixed.Enabled = false;
		}
		else
		{
			radioButtonFixed.Enabled = true;
		}
		// OnAutoCheck sets the enabled state of both inputs; it is called also when the check does
		// not change and so raises no event.
		radioButtonFixed.Checked = enabled;
		OnAutoCheck(this, EventArgs.Empty);
	}

	private void IntegrationTimeDialog_Load(object sender, EventArgs e)
	{
		try
		{
			if (AppConfig.IsWindows)
			{
				OperatingSystem osInfo = Environment.OSVersion;
				// The image is swapped only on OS versions 6.3 and later. Any exception keeps the
				// default image.
				Version minimumVersion = new Version(6, 3);
				if (osInfo.Version >= minimumVersion)
				{
					pictureBox1.Image = ResourceStrings2.BitmapResource07();
				}
			}
		}
		catch (Exception)
		{
		}
	}

	private void IntegrationTimeDialog_KeyUp(object sender, KeyEventArgs e)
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

	private void buttonOk_Click(object sender, EventArgs e)
	{
		if (radioButtonAutomatic.Checked)
		{
			ResultValue = new decimal(0);
		}
		else
		{
			// Unit index 0 is divided by 1000, so 2500 gives 2.5. Index 1 is returned unchanged.
			ResultValue = (comboBox1.SelectedIndex == 0 ? numericUpDown1.Value / new decimal(1000) : numericUpDown1.Value);
		}
		base.DialogResult = DialogResult.OK;
	}

	private void OnAutoCheck(object sender, EventArgs e)
	{
		numericUpDown1.Enabled = radioButtonFixed.Checked;
		comboBox1.Enabled = radioButtonFixed.Checked && AppConfig.DeviceModel.Contains(ResourceStrings.bpn(-838984495));
	}

	private void OnUnitChange(object sender, EventArgs e)
	{
		int maximum;
		int minimum;
		if (!AppConfig.DeviceModel.Contains(ResourceStrings.bpn(-838984495)))
		{
			maximum = 15000;
			minimum = 2;
		}
		else if (comboBox1.SelectedIndex == 0)
		{
			maximum = 50000;
			minimum = 10;
		}
		else
		{
			maximum = 4000;
			minimum = 1;
		}
		// The cast drops any fraction.
		int value = (int)numericUpDown1.Value;
		// Switching to index 1 divides values above 1000 with integer division, so 2500 becomes 2.
		// Switching to index 0 multiplies values below 1000, so 5 becomes 5000.
		if (comboBox1.SelectedIndex == 1)
		{
			if (value > 1000)
			{
				value = value / 1000;
			}
		}
		else if (value < 1000)
		{
			value = checked(value * 1000);
		}
		if (value > maximum)
		{
			value = maximum;
		}
		if (value < minimum)
		{
			value = minimum;
		}
		// The value is already clamped, so assigning it to the new range cannot throw.
		numericUpDown1.Maximum = maximum;
		numericUpDown1.Minimum = minimum;
		numericUpDown1.Value = value;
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
		labelTitle = new Label();
		labelDescription = new Label();
		buttonCancel = new Button();
		buttonOk = new Button();
		pictureBox1 = new PictureBox();
		comboBox1 = new ComboBox();
		numericUpDown1 = new NumericUpDown();
		labelMode = new Label();
		radioButtonFixed = new RadioButton();
		radioButtonAutomatic = new RadioButton();
		((ISupportInitialize)pictureBox1).BeginInit();
		((ISupportInitialize)numericUpDown1).BeginInit();
		SuspendLayout();
		labelTitle.AutoSize = true;
		labelTitle.Font = new Font(ResourceStrings.bpn(-838976947), 18f, FontStyle.Bold, GraphicsUnit.Point, 0);
		labelTitle.Location = new Point(174, 9);
		labelTitle.Name = ResourceStrings.bpn(-838959555);
		labelTitle.Size = new Size(203, 29);
		labelTitle.TabIndex = 1;
		labelTitle.Text = ResourceStrings.bpn(-838961464);
		labelDescription.Font = new Font(ResourceStrings.bpn(-838976947), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		labelDescription.Location = new Point(183, 60);
		labelDescription.Name = ResourceStrings.bpn(-838960979);
		labelDescription.Size = new Size(261, 103);
		labelDescription.TabIndex = 2;
		labelDescription.Text = ResourceStrings.bpn(-838961486);
		buttonCancel.DialogResult = DialogResult.Cancel;
		buttonCancel.Image = ResourceStrings2.BitmapResource17();
		buttonCancel.Location = new Point(288, 266);
		buttonCancel.Name = ResourceStrings.bpn(-838960835);
		buttonCancel.Size = new Size(82, 28);
		buttonCancel.TabIndex = 53;
		buttonCancel.UseVisualStyleBackColor = true;
		buttonOk.Image = ResourceStrings2.BitmapResource20();
		buttonOk.Location = new Point(376, 266);
		buttonOk.Name = ResourceStrings.bpn(-838960850);
		buttonOk.Size = new Size(82, 28);
		buttonOk.TabIndex = 52;
		buttonOk.UseVisualStyleBackColor = true;
		buttonOk.Click += new EventHandler(buttonOk_Click);
		pictureBox1.Image = ResourceStrings2.BitmapResource08();
		pictureBox1.Location = new Point(0, 0);
		pictureBox1.Name = ResourceStrings.bpn(-838962939);
		pictureBox1.Size = new Size(168, 300);
		pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
		pictureBox1.TabIndex = 0;
		pictureBox1.TabStop = false;
		comboBox1.BackColor = SystemColors.Window;
		comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBox1.Enabled = false;
		comboBox1.FormattingEnabled = true;
		comboBox1.Location = new Point(351, 221);
		comboBox1.Name = ResourceStrings.bpn(-838962710);
		comboBox1.Size = new Size(37, 21);
		comboBox1.TabIndex = 58;
		comboBox1.SelectedIndexChanged += new EventHandler(OnUnitChange);
		numericUpDown1.BackColor = SystemColors.Window;
		numericUpDown1.Enabled = false;
		numericUpDown1.Location = new Point(277, 221);
		numericUpDown1.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
		numericUpDown1.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
		numericUpDown1.Name = ResourceStrings.bpn(-838962733);
		numericUpDown1.Size = new Size(68, 20);
		numericUpDown1.TabIndex = 57;
		numericUpDown1.Value = new decimal(new int[] { 3, 0, 0, 0 });
		labelMode.AutoSize = true;
		labelMode.Font = new Font(ResourceStrings.bpn(-838976947), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		labelMode.Location = new Point(183, 176);
		labelMode.Name = ResourceStrings.bpn(-838961617);
		labelMode.Size = new Size(195, 15);
		labelMode.TabIndex = 54;
		labelMode.Text = ResourceStrings.bpn(-838962751);
		radioButtonFixed.AutoSize = true;
		radioButtonFixed.Font = new Font(ResourceStrings.bpn(-838976947), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		radioButtonFixed.Location = new Point(194, 220);
		radioButtonFixed.Name = ResourceStrings.bpn(-838962791);
		radioButtonFixed.Size = new Size(67, 19);
		radioButtonFixed.TabIndex = 56;
		radioButtonFixed.Text = ResourceStrings.bpn(-838962816);
		radioButtonFixed.UseVisualStyleBackColor = true;
		radioButtonFixed.CheckedChanged += new EventHandler(OnAutoCheck);
		radioButtonAutomatic.AutoSize = true;
		radioButtonAutomatic.Checked = true;
		radioButtonAutomatic.Font = new Font(ResourceStrings.bpn(-838976947), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		radioButtonAutomatic.Location = new Point(194, 197);
		radioButtonAutomatic.Name = ResourceStrings.bpn(-838963085);
		radioButtonAutomatic.Size = new Size(79, 19);
		radioButtonAutomatic.TabIndex = 55;
		radioButtonAutomatic.TabStop = true;
		radioButtonAutomatic.Text = ResourceStrings.bpn(-838963100);
		radioButtonAutomatic.UseVisualStyleBackColor = true;
		radioButtonAutomatic.CheckedChanged += new EventHandler(OnAutoCheck);
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = buttonCancel;
		ClientSize = new Size(470, 303);
		Controls.Add(comboBox1);
		Controls.Add(numericUpDown1);
		Controls.Add(labelMode);
		Controls.Add(radioButtonFixed);
		Controls.Add(radioButtonAutomatic);
		Controls.Add(buttonCancel);
		Controls.Add(buttonOk);
		Controls.Add(labelDescription);
		Controls.Add(labelTitle);
		Controls.Add(pictureBox1);
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = ResourceStrings.bpn(-838963116);
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = ResourceStrings.bpn(-838961464);
		Load += new EventHandler(IntegrationTimeDialog_Load);
		KeyUp += new KeyEventHandler(IntegrationTimeDialog_KeyUp);
		((ISupportInitialize)pictureBox1).EndInit();
		((ISupportInitialize)numericUpDown1).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
