using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The processing window that ProcessDataDialog opens: a table of the status values of the last
/// measurements, one row per measurement (at most the chosen number of points), with a column for
/// each value of the groups that were chosen. While it is open, MainForm queries those statuses
/// on every run.
/// </summary>
public sealed class DetailsPanel : Form
{
	/// <summary>
	/// The row keys of MainForm's grid for the nine groups, in the order of SetValues' values, with
	/// the number of values of each group.
	/// </summary>
	private static readonly string[] groupKeys = { "POSITION", "BOXCAR", "AF Alert", "Integration Time (usec)", "Time Math Avg (usec)", "Interpolation Status", "cpu_temp", "eqe_setting", "eqe_period" };
	private static readonly int[] groupSizes = { 2, 3, 1, 1, 1, 2, 1, 1, 1 };

	private readonly MainForm owner;
	private readonly int points;
	private readonly bool[] shown;
	private readonly AppConfig.ChoiceKind correctionKind;
	private readonly DataGridView historyGrid = new DataGridView();

	public bool ShowPosition => shown[0];
	public bool ShowBoxcar => shown[1];
	public bool ShowFilter => shown[2];
	public bool ShowIntegrationTime => shown[3];
	public bool ShowAverageTime => shown[4];
	public bool ShowInterpolation => shown[5];
	public bool ShowCpuTemperature => shown[6];
	public bool ShowEqeSetting => shown[7];
	public bool ShowEqePeriod => shown[8];

	public DetailsPanel(MainForm owner, int points, bool showPosition, bool showBoxcar, bool showFilter, bool showIntegrationTime, bool showAverageTime, bool showInterpolation, bool showCpuTemperature, bool showEqeSetting, bool showEqePeriod, int correctionKind)
	{
		this.owner = owner;
		this.points = points;
		this.shown = new[] { showPosition, showBoxcar, showFilter, showIntegrationTime, showAverageTime, showInterpolation, showCpuTemperature, showEqeSetting, showEqePeriod };
		this.correctionKind = (AppConfig.ChoiceKind)correctionKind;
		this.historyGrid.Dock = DockStyle.Fill;
		this.historyGrid.ReadOnly = true;
		this.historyGrid.AllowUserToAddRows = false;
		this.historyGrid.RowHeadersVisible = false;
		this.historyGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		this.historyGrid.BackgroundColor = Color.White;
		for (int group = 0; group < groupKeys.Length; group++)
		{
			for (int part = 0; part < groupSizes[group]; part++)
			{
				int column = this.historyGrid.Columns.Add(groupKeys[group] + part, groupKeys[group]);
				this.historyGrid.Columns[column].Visible = this.shown[group];
			}
		}
		this.Controls.Add(this.historyGrid);
		this.Name = ResourceStrings.GetString(-838964109);
		this.Text = ResourceStrings.GetString(-838964109);
		this.ClientSize = new Size(520, 240);
		this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
		this.StartPosition = FormStartPosition.CenterParent;
		// MainForm creates a new window only while DetailsPanelShown is off.
		this.FormClosed += (sender, e) => this.owner.DetailsPanelShown = false;
	}

	/// <summary>
	/// Whether a low exposure is to be warned of: the intensity correction rests on the exposure.
	/// </summary>
	public bool WarnsOfLowExposure()
	{
		return this.correctionKind == AppConfig.ChoiceKind.IntensityFunction;
	}

	/// <summary>
	/// Adds the 13 values of one measurement as the newest row; the oldest rows go beyond the
	/// chosen number of points.
	/// </summary>
	public void SetValues(string[] values)
	{
		this.historyGrid.Rows.Add(values);
		while (this.historyGrid.Rows.Count > Math.Max(1, this.points))
		{
			this.historyGrid.Rows.RemoveAt(0);
		}
		this.historyGrid.FirstDisplayedScrollingRowIndex = this.historyGrid.Rows.Count - 1;
	}
}
