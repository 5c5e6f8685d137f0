using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Settings of a measurement series, asked before a run. OK writes the number of repetitions to
/// AppConfig.RepetitionCount (0 repeats until stopped), the end time to AppConfig.SeriesEndTicks (0 when
/// unchecked; a time of day already past means the next day) with the start in SeriesStartTicks, and
/// the pause between repetitions in seconds to AppConfig.PauseSeconds. Cancel and Escape change
/// nothing.
/// </summary>
public sealed class OptionsDialog : Form
{
	private NumericUpDown repetitionsInput;

	private CheckBox endTimeCheckBox;

	private DateTimePicker endTimePicker;

	private NumericUpDown pauseInput;

	private Button okButton;

	private Button cancelButton;

	public OptionsDialog()
	{
		InitializeComponent();
		if (!AppConfig.IsWindows)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
		}
		// Setting Value outside Minimum..Maximum throws, so the stored count is clamped first. A
		// negative count shows as 0, and anything above 100000 shows as 100000.
		repetitionsInput.Value = Math.Min(Math.Max(AppConfig.RepetitionCount, 0), (int)repetitionsInput.Maximum);
		// The box starts checked only if the stored end is still in the future. A past end or 0
		// leaves it unchecked.
		endTimeCheckBox.Checked = AppConfig.SeriesEndTicks > DateTime.Now.Ticks;
		endTimePicker.Value = endTimeCheckBox.Checked ? new DateTime(AppConfig.SeriesEndTicks) : DateTime.Now;
		endTimePicker.Enabled = endTimeCheckBox.Checked;
		pauseInput.Value = Math.Min(Math.Max(AppConfig.PauseSeconds, 0), (int)pauseInput.Maximum);
	}

	private void endTimeCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		endTimePicker.Enabled = endTimeCheckBox.Checked;
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		DateTime now = DateTime.Now;
		// The end is today's date plus the picked time of day. If that is not later than now, the
		// next day is used. Example: picking 08:00 at 09:30 ends at 08:00 tomorrow.
		DateTime end = now.Date + endTimePicker.Value.TimeOfDay;
		AppConfig.RepetitionCount = (int)repetitionsInput.Value;
		AppConfig.SeriesEndTicks = endTimeCheckBox.Checked ? (end > now ? end : end.AddDays(1)).Ticks : 0L;
		AppConfig.SeriesStartTicks = now.Ticks;
		AppConfig.PauseSeconds = (int)pauseInput.Value;
		DialogResult = DialogResult.OK;
	}

	private void InitializeComponent()
	{
		repetitionsInput = new NumericUpDown();
		endTimeCheckBox = new CheckBox();
		endTimePicker = new DateTimePicker();
		pauseInput = new NumericUpDown();
		okButton = new Button();
		cancelButton = new Button();
		SuspendLayout();
		repetitionsInput.Location = new Point(12, 12);
		repetitionsInput.Maximum = 100000;
		repetitionsInput.Size = new Size(90, 20);
		repetitionsInput.TabIndex = 0;
		endTimeCheckBox.Location = new Point(12, 44);
		endTimeCheckBox.Size = new Size(20, 20);
		endTimeCheckBox.TabIndex = 1;
		endTimeCheckBox.CheckedChanged += endTimeCheckBox_CheckedChanged;
		endTimePicker.Format = DateTimePickerFormat.Time;
		endTimePicker.Location = new Point(38, 44);
		endTimePicker.ShowUpDown = true;
		endTimePicker.Size = new Size(100, 20);
		endTimePicker.TabIndex = 2;
		pauseInput.Location = new Point(12, 76);
		pauseInput.Maximum = 86400;
		pauseInput.Size = new Size(90, 20);
		pauseInput.TabIndex = 3;
		okButton.Image = ResourceStrings2.BitmapResource20();
		okButton.Location = new Point(86, 112);
		okButton.Size = new Size(94, 28);
		okButton.TabIndex = 4;
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += okButton_Click;
		cancelButton.DialogResult = DialogResult.Cancel;
		cancelButton.Image = ResourceStrings2.BitmapResource17();
		cancelButton.Location = new Point(186, 112);
		cancelButton.Size = new Size(94, 28);
		cancelButton.TabIndex = 5;
		cancelButton.UseVisualStyleBackColor = true;
		AcceptButton = okButton;
		CancelButton = cancelButton;
		ClientSize = new Size(292, 152);
		Controls.Add(repetitionsInput);
		Controls.Add(endTimeCheckBox);
		Controls.Add(endTimePicker);
		Controls.Add(pauseInput);
		Controls.Add(okButton);
		Controls.Add(cancelButton);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		ResumeLayout(false);
	}
}
