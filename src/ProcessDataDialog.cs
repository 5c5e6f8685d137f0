/*
 * A modal Windows Forms dialog collects processing options and hands them to the owner MainForm.
 * These options are five task check boxes, a choice between two correction radio buttons, and a
 * smoothing point count. The OK handler checks the inputs in order and stops with a message at the
 * first one that fails. Otherwise it builds a new DetailsPanel from the values, assigns it to the
 * owner's OptionsControl, marks the panel shown and returns OK. Escape and the Cancel button
 * return Cancel, and Enter in the smoothing box runs the OK path.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public sealed class ProcessDataDialog : System.Windows.Forms.Form
{
	#region Constructors

	public ProcessDataDialog(MainForm owner)
	{
		this.InitializeComponent();

		// The up-down's white background is set after the shared styling, so that step cannot
		// change it.
		if (AppConfig.IsWindows == false)
		{
			BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles((System.Windows.Forms.Control.ControlCollection)this.Controls);
			this.smoothingPointsUpDown.BackColor = System.Drawing.Color.White;
		}

		this.mainForm = owner;

		// These captions come from AppConfig by hardware type and replace the designer text.
		taskCheckBox5.Text = AppConfig.GetFieldCaption("Apply modified data to all files", AppConfig.HardwareType);
		taskCheckBox4.Text = AppConfig.GetFieldCaption("Calibrate Y energy counts after processing", AppConfig.HardwareType);
	}

	#endregion

	#region Event Handlers

	private void Form_KeyDown(object o, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Escape)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}

	private void OkButton_Click(object o, EventArgs e)
	{
		if ((this.taskCheckBox1.Checked == false) &&
			(this.taskCheckBox2.Checked == false) &&
			(this.taskCheckBox4.Checked == false) &&
			(this.taskCheckBox3.Checked == false) &&
			(this.taskCheckBox5.Checked == false))
		{
			MessageBox.Show(this, "At least one processing algorithm must be selected to process data.", "Required", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}

		// Neither radio button is checked by the designer, so the user must pick one before OK
		// succeeds.
		if ((this.referenceRadioButton.Checked == false) &&
			(this.intensityRadioButton.Checked == false))
		{
			MessageBox.Show(this, "At least one correction type must be selected to correct counts.", "Required", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}

		// The up-down's range runs from its default minimum of 0 up to 999, so only 0 is rejected
		// here, and focus returns to the box.
		if (this.smoothingPointsUpDown.Value == 0)
		{
			MessageBox.Show(this, "Smoothing points must contain a value.\n\nValue of 30 is recommended.", "Requirement Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			this.smoothingPointsUpDown.Focus();
			return;
		}

		AppConfig.ChoiceKind iCountDataCorrectionArgument;

		if (this.referenceRadioButton.Checked == true)
		{
			iCountDataCorrectionArgument = AppConfig.ChoiceKind.ReferenceSpectrum;
		}
		else if (this.intensityRadioButton.Checked == true)
		{
			iCountDataCorrectionArgument = AppConfig.ChoiceKind.IntensityFunction;
		}
		else
		{
			iCountDataCorrectionArgument = AppConfig.ChoiceKind.None;
		}

		// The false literals fill arguments this dialog never offers. For example, smoothing 30
		// with boxes 1 and 3 checked passes (owner, 30, true, false, false, true, false, false,
		// false, false, false, correction as int).
		this.mainForm.OptionsControl = new DetailsPanel(this.mainForm, (int)this.smoothingPointsUpDown.Value, this.taskCheckBox1.Checked, this.taskCheckBox2.Checked, false, this.taskCheckBox3.Checked, this.taskCheckBox4.Checked, false, this.taskCheckBox5.Checked, false, false, (int)iCountDataCorrectionArgument);
		this.mainForm.DetailsPanelShown = true;

		this.DialogResult = DialogResult.OK;
	}

	private void SmoothingPointsUpDown_KeyPress(object o, KeyPressEventArgs e)
	{
		// Enter routes through the OK button, so the same validation runs.
		if (e.KeyChar == (char)Keys.Return || e.KeyChar == (char)Keys.LineFeed)
		{
			this.okButton.PerformClick();
		}
	}

	#endregion

	#region Methods

	protected override void Dispose(bool disposing)
	{
		if (disposing && (this.components != null))
		{
			this.components.Dispose();
		}

		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessDataDialog));
		this.taskCheckBox1 = new System.Windows.Forms.CheckBox();
		this.taskCheckBox4 = new System.Windows.Forms.CheckBox();
		this.taskCheckBox3 = new System.Windows.Forms.CheckBox();
		this.taskCheckBox5 = new System.Windows.Forms.CheckBox();
		this.titleLabel = new System.Windows.Forms.Label();
		this.cancelButton = new System.Windows.Forms.Button();
		this.okButton = new System.Windows.Forms.Button();
		this.smoothingLabel = new System.Windows.Forms.Label();
		this.smoothingPointsUpDown = new System.Windows.Forms.NumericUpDown();
		this.taskCheckBox2 = new System.Windows.Forms.CheckBox();
		this.correctionLabel = new System.Windows.Forms.Label();
		this.referenceRadioButton = new System.Windows.Forms.RadioButton();
		this.intensityRadioButton = new System.Windows.Forms.RadioButton();
		((System.ComponentModel.ISupportInitialize)(this.smoothingPointsUpDown)).BeginInit();
		this.SuspendLayout();
		// 
		// taskCheckBox1
		// 
		this.taskCheckBox1.AutoSize = true;
		this.taskCheckBox1.Location = new System.Drawing.Point(25, 40);
		this.taskCheckBox1.Name = "taskCheckBox1";
		this.taskCheckBox1.Size = new System.Drawing.Size(36, 17);
		this.taskCheckBox1.TabIndex = 37;
		this.taskCheckBox1.Text = "L";
		this.taskCheckBox1.UseVisualStyleBackColor = true;
		// 
		// taskCheckBox4
		// 
		this.taskCheckBox4.AutoSize = true;
		this.taskCheckBox4.Location = new System.Drawing.Point(25, 109);
		this.taskCheckBox4.Name = "taskCheckBox4";
		this.taskCheckBox4.Size = new System.Drawing.Size(93, 17);
		this.taskCheckBox4.TabIndex = 38;
		this.taskCheckBox4.Text = "Probe Current";
		this.taskCheckBox4.UseVisualStyleBackColor = true;
		// 
		// taskCheckBox3
		// 
		this.taskCheckBox3.AutoSize = true;
		this.taskCheckBox3.Location = new System.Drawing.Point(25, 86);
		this.taskCheckBox3.Name = "taskCheckBox3";
		this.taskCheckBox3.Size = new System.Drawing.Size(56, 17);
		this.taskCheckBox3.TabIndex = 39;
		this.taskCheckBox3.Text = "Scan";
		this.taskCheckBox3.UseVisualStyleBackColor = true;
		// 
		// taskCheckBox5
		// 
		this.taskCheckBox5.AutoSize = true;
		this.taskCheckBox5.Location = new System.Drawing.Point(25, 132);
		this.taskCheckBox5.Name = "taskCheckBox5";
		this.taskCheckBox5.Size = new System.Drawing.Size(129, 17);
		this.taskCheckBox5.TabIndex = 40;
		this.taskCheckBox5.Text = "Apply to All Selected";
		this.taskCheckBox5.UseVisualStyleBackColor = true;
		// 
		// titleLabel
		// 
		this.titleLabel.AutoSize = true;
		this.titleLabel.Location = new System.Drawing.Point(12, 18);
		this.titleLabel.Name = "titleLabel";
		this.titleLabel.Size = new System.Drawing.Size(210, 13);
		this.titleLabel.TabIndex = 41;
		this.titleLabel.Text = "Select a Single Data Processing Task";
		// 
		// cancelButton
		// 
		this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cancelButton.Image = ((System.Drawing.Image)(ResourceStrings2.BitmapResource17()));
		this.cancelButton.Location = new System.Drawing.Point(142, 273);
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.Size = new System.Drawing.Size(75, 28);
		this.cancelButton.TabIndex = 43;
		this.cancelButton.UseVisualStyleBackColor = true;
		// 
		// okButton
		// 
		this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.okButton.Image = ((System.Drawing.Image)(ResourceStrings2.BitmapResource20()));
		this.okButton.Location = new System.Drawing.Point(61, 273);
		this.okButton.Name = "okButton";
		this.okButton.Size = new System.Drawing.Size(75, 28);
		this.okButton.TabIndex = 42;
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Click += new System.EventHandler(this.OkButton_Click);
		// 
		// smoothingLabel
		// 
		this.smoothingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.smoothingLabel.AutoSize = true;
		this.smoothingLabel.Location = new System.Drawing.Point(12, 240);
		this.smoothingLabel.Name = "smoothingLabel";
		this.smoothingLabel.Size = new System.Drawing.Size(143, 13);
		this.smoothingLabel.TabIndex = 44;
		this.smoothingLabel.Text = "Smoothing Points (\'SAVGOL\')";
		// 
		// smoothingPointsUpDown
		// 
		this.smoothingPointsUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.smoothingPointsUpDown.Location = new System.Drawing.Point(160, 238);
		this.smoothingPointsUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
		this.smoothingPointsUpDown.Name = "smoothingPointsUpDown";
		this.smoothingPointsUpDown.Size = new System.Drawing.Size(57, 20);
		this.smoothingPointsUpDown.TabIndex = 45;
		this.smoothingPointsUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SmoothingPointsUpDown_KeyPress);
		// 
		// taskCheckBox2
		// 
		this.taskCheckBox2.AutoSize = true;
		this.taskCheckBox2.Location = new System.Drawing.Point(25, 63);
		this.taskCheckBox2.Name = "taskCheckBox2";
		this.taskCheckBox2.Size = new System.Drawing.Size(47, 17);
		this.taskCheckBox2.TabIndex = 46;
		this.taskCheckBox2.Text = "Raw";
		this.taskCheckBox2.UseVisualStyleBackColor = true;
		// 
		// correctionLabel
		// 
		this.correctionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
		this.correctionLabel.AutoSize = true;
		this.correctionLabel.Location = new System.Drawing.Point(12, 163);
		this.correctionLabel.Name = "correctionLabel";
		this.correctionLabel.Size = new System.Drawing.Size(54, 13);
		this.correctionLabel.TabIndex = 47;
		this.correctionLabel.Text = "Correction";
		// 
		// referenceRadioButton
		// 
		this.referenceRadioButton.AutoSize = true;
		this.referenceRadioButton.Location = new System.Drawing.Point(33, 183);
		this.referenceRadioButton.Name = "referenceRadioButton";
		this.referenceRadioButton.Size = new System.Drawing.Size(140, 17);
		this.referenceRadioButton.TabIndex = 48;
		this.referenceRadioButton.TabStop = true;
		this.referenceRadioButton.Text = "Reference Transmission";
		this.referenceRadioButton.UseVisualStyleBackColor = true;
		// 
		// intensityRadioButton
		// 
		this.intensityRadioButton.AutoSize = true;
		this.intensityRadioButton.Location = new System.Drawing.Point(33, 206);
		this.intensityRadioButton.Name = "intensityRadioButton";
		this.intensityRadioButton.Size = new System.Drawing.Size(72, 17);
		this.intensityRadioButton.TabIndex = 49;
		this.intensityRadioButton.TabStop = true;
		this.intensityRadioButton.Text = "Intensity";
		this.intensityRadioButton.UseVisualStyleBackColor = true;
		// 
		// ProcessDataDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(229, 311);
		this.ControlBox = false;
		this.Controls.Add(this.intensityRadioButton);
		this.Controls.Add(this.referenceRadioButton);
		this.Controls.Add(this.correctionLabel);
		this.Controls.Add(this.taskCheckBox2);
		this.Controls.Add(this.smoothingPointsUpDown);
		this.Controls.Add(this.smoothingLabel);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.titleLabel);
		this.Controls.Add(this.taskCheckBox1);
		this.Controls.Add(this.taskCheckBox4);
		this.Controls.Add(this.taskCheckBox3);
		this.Controls.Add(this.taskCheckBox5);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.KeyPreview = true;
		this.Name = "ProcessDataDialog";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Process Data";
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
		((System.ComponentModel.ISupportInitialize)(this.smoothingPointsUpDown)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	#endregion

	#region Fields

	/// <summary>
	/// This is the owner form that receives the new panel on OK.
	/// </summary>
	MainForm mainForm;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.CheckBox taskCheckBox1;
	private System.Windows.Forms.CheckBox taskCheckBox4;
	private System.Windows.Forms.CheckBox taskCheckBox3;
	private System.Windows.Forms.CheckBox taskCheckBox5;
	private System.Windows.Forms.Label titleLabel;
	private System.Windows.Forms.Button cancelButton;
	private System.Windows.Forms.Button okButton;
	private System.Windows.Forms.Label smoothingLabel;
	private System.Windows.Forms.NumericUpDown smoothingPointsUpDown;
	private System.Windows.Forms.CheckBox taskCheckBox2;
	private System.Windows.Forms.Label correctionLabel;
	private System.Windows.Forms.RadioButton referenceRadioButton;
	private System.Windows.Forms.RadioButton intensityRadioButton;

	#endregion
}
