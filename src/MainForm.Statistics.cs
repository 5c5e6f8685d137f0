/*
 * Builds derived data series from loaded measurements and handles connecting to a unit by a typed
 * code, the recent-connections menu and the sidebar toggle button. ComputeAverage averages the
 * pendingColumns buffer, while the four ComputeSelection handlers combine baseSeries with each
 * active entry of columnSpecs point by point into a mean, minimum, maximum or population variance;
 * each finished result goes to AddMeasurement. Connecting runs through ConnectByCode, which checks
 * the selected device model, opens the port through AppConfig.AddressUnit, queries the unit and
 * records the port in recentCodes. Its callers then set AppConfig.ConnectedCode and rebuild the
 * menu so the marker follows the live port. RebuildRecentMenu and ClearRecentItems share a name
 * prefix that lets old entries be found and unhooked before new ones are added. The mouse-edge and
 * toggle handlers share diagramCollapsed to decide when the sidebar button may hide.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public sealed partial class MainForm : Form {
	/// <summary>
	/// Averages each series in pendingColumns point by point and feeds the result to
	/// AddMeasurement. pendingColumns needs at least one entry, because its first entry fixes
	/// SampleCount, and each entry needs at least that many samples. Example: two columns holding 2
	/// and 4 at one point give 3 there.
	/// </summary>
	void ComputeAverage(object sender, EventArgs e) {
		DataSeries average = new DataSeries();
		average.SampleCount = pendingColumns[0].SampleCount;
		average.Samples = new double[average.SampleCount];
		average.IsVisible = true;
		for(int sample = 0; sample < average.SampleCount; sample++) {
			average.Samples[sample] = 0;
		}
		// Bounds start at zero because they hold sums until the division after the loop.
		average.MinX = average.MaxX = 0;
		average.MinY = average.MaxY = 0;
		average.Title = ResourceStrings.Get(-838943614);
		// These running sums collect numbers parsed from each column's text fields; they are
		// averaged and formatted back into text further down.
		double integrationTimeSum = 0;
		double versionSum = 0;
		average.Author = string.Empty;
		double authorSum = 0;
		average.Notes = string.Empty;
		double notesSum = 0;
		// Width carries the averages count from averagesInput, and Height carries the
		// SpeedTrackBar value only when manual exposure is checked, otherwise 0.
		average.Width = Convert.ToInt32(averagesInput.Value);
		average.SourceName = string.Empty;
		double sourceSum = 0;
		average.Description = AppConfig.ApplicationVersion;
		average.Name = AppConfig.HardwareType;
		average.Category = AppConfig.HardwareVersion;
		average.Height = (manualExposureCheckBox.Checked) ? SpeedTrackBar.Value : 0;
		average.TargetName = string.Empty;
		double targetSum = 0;
		average.SourceName = string.Empty;
		sourceSum = 0;
		// Minimum, Maximum and Average are copied from baseSeries, not computed from
		// pendingColumns.
		average.Minimum = baseSeries.Minimum;
		average.Maximum = baseSeries.Maximum;
		average.Average = baseSeries.Average;
		for(int column = 0; column < pendingColumns.Count; column++) {
			for(int sample = 0; sample < average.SampleCount; sample++) {
				average.Samples[sample] += pendingColumns[column].Samples[sample];
			}
			average.MinX += pendingColumns[column].MinX;
			average.MaxX += pendingColumns[column].MaxX;
			average.MinY += pendingColumns[column].MinY;
			average.MaxY += pendingColumns[column].MaxY;
			// ParseSuffixedValue turns each text field into a number so the fields can be averaged
			// like the samples.
			integrationTimeSum += AppConfig.ParseSuffixedValue(pendingColumns[column].IntegrationTime);
			versionSum += AppConfig.ParseSuffixedValue(pendingColumns[column].Version);
			authorSum += AppConfig.ParseSuffixedValue(pendingColumns[column].Author);
			notesSum += AppConfig.ParseSuffixedValue(pendingColumns[column].Notes);
			targetSum += AppConfig.ParseSuffixedValue(pendingColumns[column].TargetName);
			sourceSum += AppConfig.ParseSuffixedValue(pendingColumns[column].SourceName);
		}
		for(int sample = 0; sample < average.SampleCount; sample++) {
			average.Samples[sample] = average.Samples[sample] / Convert.ToDouble(pendingColumns.Count);
		}
		// Total is the highest averaged sample; it is taken after the division so it matches the
		// stored values.
		average.Total = Enumerable.Max(average.Samples);
		average.MinX = average.MinX / Convert.ToSingle(pendingColumns.Count);
		average.MaxX = average.MaxX / Convert.ToSingle(pendingColumns.Count);
		average.MinY = average.MinY / Convert.ToSingle(pendingColumns.Count);
		average.MaxY = average.MaxY / Convert.ToSingle(pendingColumns.Count);
		// Metadata sums are divided by the column count. Example: integration fields parsed to 10
		// and 20 over two columns give 15.
		integrationTimeSum = integrationTimeSum / (Convert.ToSingle(pendingColumns.Count));
		versionSum = versionSum / (Convert.ToSingle(pendingColumns.Count));
		authorSum = authorSum / (Convert.ToSingle(pendingColumns.Count));
		notesSum = notesSum / (Convert.ToSingle(pendingColumns.Count));
		targetSum = targetSum / (Convert.ToSingle(pendingColumns.Count));
		sourceSum = sourceSum / (Convert.ToSingle(pendingColumns.Count));
		// Each averaged number is written back as text with a format string and, for the first two
		// fields, a unit chosen by field name and AppConfig.HardwareType.
		average.IntegrationTime = integrationTimeSum.ToString(ResourceStrings.Get(-838943532)) + AppConfig.GetFieldUnit(ResourceStrings.Get(-838983124), AppConfig.HardwareType);
		average.Version = versionSum.ToString(ResourceStrings.Get(-838943532)) + AppConfig.GetFieldUnit(ResourceStrings.Get(-838963162), AppConfig.HardwareType);
		average.Author = authorSum.ToString(ResourceStrings.Get(-838943558)) + ResourceStrings.Get(-838976196);
		average.Notes = notesSum.ToString(ResourceStrings.Get(-838943561));
		average.TargetName = targetSum.ToString(ResourceStrings.Get(-838976070)) + ResourceStrings.Get(-838969878);
		average.SourceName = sourceSum.ToString(ResourceStrings.Get(-838976070)) + ResourceStrings.Get(-838969878);
		average.Code = ResourceStrings.Get(-838977382);
		average.Comment = ResourceStrings.Get(-838977382);
		average.Tag = ResourceStrings.Get(-838977382);
		average.Status = ResourceStrings.Get(-838977382);
		average.IsActive = true;
		AddMeasurement(average, true, string.Empty);
	}
	/// <summary>
	/// Asks for a port code in a modal dialog and connects to it. The form stays disabled with a
	/// wait cursor for the whole run and is re-enabled at the end whatever the outcome; any dialog
	/// result other than Cancel counts as accepted.
	/// </summary>
	void ConnectByCodeClick(object sender, EventArgs e) {
		string code = string.Empty;
		bool accepted = false;
		this.Enabled = false;
		this.Cursor = Cursors.WaitCursor;
		using(CodeEntryForm dialog = new CodeEntryForm(ResourceStrings.Get(-838979233))) {
			if(dialog.ShowDialog(this) != DialogResult.Cancel) {
				code = dialog.EnteredCode;
				accepted = true;
			}
		}
		if(accepted) {
			// SuspendRefresh and ResumeRefresh bracket the connection attempt, and ResumeRefresh
			// runs on success and failure alike.
			this.SuspendRefresh();
			if(this.ConnectByCode(code)) {
				// ConnectedCode is set before RebuildRecentMenu so the rebuilt menu marks this
				// port; the rebuild inside ConnectByCode ran while the old code was still set.
				AppConfig.ConnectedCode = code;
				PortLabel.Text = code;
				RebuildRecentMenu();
				this.LoadDeviceInfo();
				this.StartAcquisition();
			}
			this.ResumeRefresh();
		}
		this.Enabled = true;
		this.Cursor = Cursors.Default;
	}
	/// <summary>
	/// Opens the port named by port and queries the unit, returning true only when both steps work.
	/// Each failure shows a message box and returns false, and failures after the port was opened
	/// close it again first.
	/// </summary>
	bool ConnectByCode(string port) {
		// This check runs before ClosePort, so a refused model leaves any existing connection
		// untouched.
		if(AppConfig.Entries[selectedIndex].DeviceModel == ResourceStrings.Get(-838964620)) {
			MessageBox.Show(this, ResourceStrings.Get(-838942870), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}
		// The previous port is closed first so AddressUnit starts from a closed state.
		AppConfig.ClosePort(ref AppConfig.Preferences);
		// AddressUnit must return exactly 1; any other value counts as failure, and the message
		// shows the port and AppConfig.BaudRate.
		if(AppConfig.AddressUnit(ref AppConfig.Preferences, port) != 1) {
			MessageBox.Show(this, ResourceStrings.Get(-838942918) + port + Environment.NewLine + ResourceStrings.Get(-838942721) + AppConfig.BaudRate + ResourceStrings.Get(-838942803), ResourceStrings.Get(-838942823), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			AppConfig.ClosePort(ref AppConfig.Preferences);
			return false;
		}
		string reply = string.Empty;
		// The query reply becomes the unit code. The recent-list entry holds the port string
		// typed in, which a recent item passes back here to reconnect.
		if(!AppConfig.SendCommand(ref AppConfig.Preferences, ResourceStrings.Get(-838964032), ref reply, 150)) {
			MessageBox.Show(this, ResourceStrings.Get(-838942847) + reply + ResourceStrings.Get(-838943154) + Environment.NewLine + ResourceStrings.Get(-838942721) + AppConfig.BaudRate + ResourceStrings.Get(-838942803), ResourceStrings.Get(-838966231), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			AppConfig.ClosePort(ref AppConfig.Preferences);
			return false;
		}
		AppConfig.UnitCode = reply;
		// An entry is added only when it is new, so reconnecting to the same port never
		// duplicates it in the menu.
		if(!recentCodes.Contains(port)) {
			recentCodes.Add(port);
			this.RebuildRecentMenu();
		}
		return true;
	}
	void ClearRecentItems() {
		// Walks backwards because removing an item shifts the ones after it; walking forward would
		// skip the neighbour of each removed entry.
		for(int index = ModeDropDown.DropDown.Items.Count - 1; index >= 0; index--) {
			ToolStripItem item = ModeDropDown.DropDown.Items[index];
			if(item.Name.Contains(ResourceStrings.Get(-838943162))) {
				// The Click handler is detached before removal so a discarded item keeps no link
				// back to the form.
				item.Click -= RecentItemClick;
				ModeDropDown.DropDownItems.Remove(item);
			}
		}
	}
	/// <summary>
	/// Rebuilds the recent-port entries from recentCodes in list order, after ClearRecentItems has
	/// dropped the old ones.
	/// </summary>
	void RebuildRecentMenu() {
		ClearRecentItems();
		for(int index = 0; index < recentCodes.Count; index++) {
			ToolStripMenuItem item = new ToolStripMenuItem(recentCodes[index]);
			// The name is the shared prefix plus the code, which is how ClearRecentItems finds
			// these entries on the next rebuild.
			item.Name = ResourceStrings.Get(-838943162) + recentCodes[index];
			item.Click += RecentItemClick;
			// Only the entry of the port connected now gets the marker image.
			if(recentCodes[index] == AppConfig.ConnectedCode) {
				item.ImageScaling = ToolStripItemImageScaling.None;
				item.ImageAlign = ContentAlignment.MiddleCenter;
				item.Image = (Image)ResourceStrings2.BitmapResource18();
			}
			ModeDropDown.DropDownItems.Add(item);
		}
		// The entry that opens the code dialog is added after the recent entries and is wired to
		// ConnectByCodeClick.
		ToolStripItem openItem = new ToolStripMenuItem(ResourceStrings.Get(-838943182));
		openItem.Name = ResourceStrings.Get(-838943204);
		openItem.Click += ConnectByCodeClick;
		ModeDropDown.DropDownItems.Add(openItem);
	}
	/// <summary>
	/// Reconnects to the port shown as the clicked item's text; this handler is attached only to
	/// the ToolStripMenuItem entries built in RebuildRecentMenu. Unlike ConnectByCodeClick, it
	/// shows no dialog and leaves the form enabled.
	/// </summary>
	void RecentItemClick(object sender, EventArgs e) {
		ToolStripMenuItem item = sender as ToolStripMenuItem;
		this.SuspendRefresh();
		if(this.ConnectByCode(item.Text)) {
			AppConfig.ConnectedCode = item.Text;
			PortLabel.Text = item.Text;
			RebuildRecentMenu();
			this.LoadDeviceInfo();
			this.StartAcquisition();
		}
		this.ResumeRefresh();
	}
	void ReleaseWaiter(object sender, EventArgs e) {
		// Setting the signal releases whatever thread waits on settingsChanged. Both handlers do
		// exactly the same.
		settingsChanged.Set();
	}
	void OnAveragesChanged(object sender, EventArgs e) {
		settingsChanged.Set();
	}
	/// <summary>
	/// Shows the sidebar button while the pointer is within one button width of the left edge and
	/// hides it beyond that unless the diagram is collapsed. Example: with a button 20 wide, X 15
	/// shows it and X 40 hides it.
	/// </summary>
	void TrackMouseEdge(object sender, MouseEventArgs e) {
		if(e.X <= sidebarToggleButton.Width) {
			if(!sidebarToggleButton.Visible) {
				sidebarToggleButton.Visible = true;
				return;
			}
		}
		else if(sidebarToggleButton.Visible && !(diagramCollapsed)) {
			sidebarToggleButton.Visible = false;
		}
	}
	void ToggleDiagramPanel(object sender, EventArgs e) {
		// A width of exactly 33 marks the expanded state; any other width is treated as collapsed
		// and is restored to 33.
		if(layoutPanel.ColumnStyles[1].Width == 33) {
			ViewPanel.Visible = TerminalPanel.Visible = false;
			// The collapsed width is the button's share of the layout width rounded up, plus 1.
			// Example: a button 24 wide in a layout 800 wide gives 24/800 = 0.03, ceiling 1, width
			// 2.
			layoutPanel.ColumnStyles[1].Width = Convert.ToInt32(Math.Ceiling(sidebarToggleButton.Width / (double)layoutPanel.Width)) + 1;
			sidebarToggleButton.Image = iconList.Images[ResourceStrings.Get(-838943219)];
			diagramCollapsed = true;
		}
		else {
			// Expanding shows only the panel that matches AppConfig.CurrentView: Cie shows
			// ViewPanel, Spectrum shows TerminalPanel, and any other view shows neither.
			ViewPanel.Visible = (AppConfig.CurrentView == AppConfig.ViewMode.Cie);
			TerminalPanel.Visible = (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum);
			layoutPanel.ColumnStyles[1].Width = 33;
			sidebarToggleButton.Image = iconList.Images[ResourceStrings.Get(-838942997)];
			diagramCollapsed = false;
		}
	}
	void HideDiagramToggleIfIdle(object sender, EventArgs e) {
		// Hides the button only when diagramCollapsed is clear, so the collapsed panel keeps its way
		// back open.
		if(!(diagramCollapsed)) {
			sidebarToggleButton.Visible = false;
		}
	}
	/// <summary>
	/// Copies the checked state of iconSmallItem into AppConfig.WrapText each time the handler
	/// runs.
	/// </summary>
	void SyncKeepOpenSetting(object sender, EventArgs e) {
		AppConfig.WrapText = iconSmallItem.Checked;
	}
	/// <summary>
	/// Builds a point-by-point mean over baseSeries and each active entry of columnSpecs. Nothing
	/// happens when columnSpecs is empty, and fewer than two active series shows a warning and adds
	/// nothing. Each active column needs at least as many samples as baseSeries.
	/// </summary>
	void ComputeSelectionMean(object sender, EventArgs e) {
		if(Enumerable.Count(columnSpecs) == 0) {
			return;
		}
		DataSeries mean = new DataSeries();
		mean.Title = ResourceStrings.Get(-838943010);
		mean.LineColor = Color.Black;
		// Device fields and Minimum, Maximum and Average come from baseSeries; the text fields are
		// all filled with one shared resource string.
		mean.Name = baseSeries.Name;
		mean.Category = baseSeries.Category;
		mean.Description = baseSeries.Description;
		mean.Width = 0;
		mean.Created = DateTime.Now;
		mean.Samples = new double[baseSeries.Samples.Length];
		mean.SampleCount = baseSeries.Samples.Length;
		mean.IsVisible = true;
		mean.Status = ResourceStrings.Get(-838977382);
		mean.Author = string.Empty;
		mean.Code = ResourceStrings.Get(-838977382);
		mean.Notes = ResourceStrings.Get(-838977382);
		mean.SourceName = ResourceStrings.Get(-838977382);
		mean.Height = 0;
		mean.Tag = ResourceStrings.Get(-838977382);
		mean.Version = ResourceStrings.Get(-838977382);
		mean.TargetName = ResourceStrings.Get(-838977382);
		mean.IntegrationTime = ResourceStrings.Get(-838977382);
		mean.Comment = ResourceStrings.Get(-838977382);
		mean.Maximum = baseSeries.Maximum;
		mean.Average = baseSeries.Average;
		mean.Minimum = baseSeries.Minimum;
		// baseSeries counts toward the active total like any column, so one active column plus an
		// active base is enough to pass the guard.
		int activeCount = 0;
		if(baseSeries.IsActive) {
			activeCount++;
		}
		for(int column = 0; column < (Enumerable.Count(columnSpecs)); column++) {
			if(columnSpecs[column].IsActive) {
				activeCount++;
			}
		}
		if(activeCount < 2) {
			MessageBox.Show(this, ResourceStrings.Get(-838943033), ResourceStrings.Get(-838944412), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		// Total starts far below any sample and ends as the highest mean. Example: an active base
		// at 2 and an active column at 6, with an inactive column at 100, give activeCount 2 and a
		// mean of 4 at that point.
		mean.Total = -9.9e+100;
		for(int sample = 0; sample < mean.SampleCount; sample++) {
			double sum = 0;
			if(baseSeries.IsActive) {
				sum = sum + (baseSeries.Samples[sample]);
			}
			for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
				if(columnSpecs[column].IsActive) {
					sum = sum + (columnSpecs[column].Samples[sample]);
				}
			}
			mean.Samples[sample] = sum / (Convert.ToDouble(activeCount));
			if(mean.Samples[sample] > mean.Total) {
				mean.Total = mean.Samples[sample];
			}
		}
		// The four bounds are averaged over the same active series, each bound on its own.
		mean.MinX = 0;
		mean.MaxX = 0;
		mean.MinY = 0;
		mean.MaxY = 0;
		if(baseSeries.IsActive) {
			mean.MinX = mean.MinX + (baseSeries.MinX);
			mean.MaxX = mean.MaxX + (baseSeries.MaxX);
			mean.MinY = mean.MinY + (baseSeries.MinY);
			mean.MaxY = mean.MaxY + (baseSeries.MaxY);
		}
		for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
			if(columnSpecs[column].IsActive) {
				mean.MinX = mean.MinX + (columnSpecs[column].MinX);
				mean.MaxX = mean.MaxX + (columnSpecs[column].MaxX);
				mean.MinY = mean.MinY + (columnSpecs[column].MinY);
				mean.MaxY = mean.MaxY + (columnSpecs[column].MaxY);
			}
		}
		mean.MinX = mean.MinX / Convert.ToSingle(activeCount);
		mean.MaxX = mean.MaxX / Convert.ToSingle(activeCount);
		mean.MinY = mean.MinY / Convert.ToSingle(activeCount);
		mean.MaxY = mean.MaxY / Convert.ToSingle(activeCount);
		mean.IsActive = true;
		AddMeasurement(mean, true, string.Empty);
	}
	/// <summary>
	/// Builds a point-by-point minimum over the same active series as ComputeSelectionMean, with
	/// the same empty-list and fewer-than-two guards.
	/// </summary>
	void ComputeSelectionMinimum(object sender, EventArgs e) {
		if(Enumerable.Count(columnSpecs) == 0) {
			return;
		}
		DataSeries minimum = new DataSeries();
		minimum.Title = ResourceStrings.Get(-838944434);
		minimum.LineColor = Color.Black;
		minimum.Name = baseSeries.Name;
		minimum.Category = baseSeries.Category;
		minimum.Description = baseSeries.Description;
		minimum.Width = 0;
		minimum.Created = DateTime.Now;
		minimum.Samples = new double[baseSeries.Samples.Length];
		minimum.SampleCount = baseSeries.Samples.Length;
		minimum.IsVisible = true;
		minimum.Status = ResourceStrings.Get(-838977382);
		minimum.Author = string.Empty;
		minimum.Code = ResourceStrings.Get(-838977382);
		minimum.Notes = ResourceStrings.Get(-838977382);
		minimum.SourceName = ResourceStrings.Get(-838977382);
		minimum.Height = 0;
		minimum.Tag = ResourceStrings.Get(-838977382);
		minimum.Version = ResourceStrings.Get(-838977382);
		minimum.TargetName = ResourceStrings.Get(-838977382);
		minimum.IntegrationTime = ResourceStrings.Get(-838977382);
		minimum.Comment = ResourceStrings.Get(-838977382);
		minimum.Maximum = baseSeries.Maximum;
		minimum.Average = baseSeries.Average;
		minimum.Minimum = baseSeries.Minimum;
		int activeCount = 0;
		if(baseSeries.IsActive) {
			activeCount++;
		}
		for(int column = 0; column < (Enumerable.Count(columnSpecs)); column++) {
			if(columnSpecs[column].IsActive) {
				activeCount++;
			}
		}
		if(activeCount < 2) {
			MessageBox.Show(this, ResourceStrings.Get(-838943033), ResourceStrings.Get(-838944412), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		minimum.Total = -9.9e+100;
		for(int sample = 0; sample < minimum.SampleCount; sample++) {
			// The seed sits above any sample, and past the guard at least one series is active, so
			// the first active value replaces it. Total then holds the highest of these minima,
			// not the lowest.
			double lowest = 9.9e+100;
			if(baseSeries.IsActive) {
				lowest = Math.Min(baseSeries.Samples[sample], lowest);
			}
			for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
				if(columnSpecs[column].IsActive) {
					lowest = Math.Min(columnSpecs[column].Samples[sample], lowest);
				}
			}
			minimum.Samples[sample] = lowest;
			if(minimum.Samples[sample] > minimum.Total) {
				minimum.Total = minimum.Samples[sample];
			}
		}
		// The seeds are far above any coordinate, so the smallest active bound replaces them.
		minimum.MinX = float.MaxValue;
		minimum.MaxX = float.MaxValue;
		minimum.MinY = float.MaxValue;
		minimum.MaxY = float.MaxValue;
		if(baseSeries.IsActive) {
			// Each bound becomes the smallest value of that bound across active series. Example:
			// MaxX values of 500 and 700 give 500.
			minimum.MinX = Math.Min(baseSeries.MinX, minimum.MinX);
			minimum.MaxX = Math.Min(baseSeries.MaxX, minimum.MaxX);
			minimum.MinY = Math.Min(baseSeries.MinY, minimum.MinY);
			minimum.MaxY = Math.Min(baseSeries.MaxY, minimum.MaxY);
		}
		for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
			if(columnSpecs[column].IsActive) {
				minimum.MinX = Math.Min(columnSpecs[column].MinX, minimum.MinX);
				minimum.MaxX = Math.Min(columnSpecs[column].MaxX, minimum.MaxX);
				minimum.MinY = Math.Min(columnSpecs[column].MinY, minimum.MinY);
				minimum.MaxY = Math.Min(columnSpecs[column].MaxY, minimum.MaxY);
			}
		}
		minimum.IsActive = true;
		AddMeasurement(minimum, true, string.Empty);
	}
	/// <summary>
	/// Builds a point-by-point maximum over the same active series, with the same guards as
	/// ComputeSelectionMean.
	/// </summary>
	void ComputeSelectionMaximum(object sender, EventArgs e) {
		if(Enumerable.Count(columnSpecs) == 0) {
			return;
		}
		DataSeries maximum = new DataSeries();
		maximum.Title = ResourceStrings.Get(-838944457);
		maximum.LineColor = Color.Black;
		maximum.Name = baseSeries.Name;
		maximum.Category = baseSeries.Category;
		maximum.Description = baseSeries.Description;
		maximum.Width = 0;
		maximum.Created = DateTime.Now;
		maximum.Samples = new double[baseSeries.Samples.Length];
		maximum.SampleCount = baseSeries.Samples.Length;
		maximum.IsVisible = true;
		maximum.Status = ResourceStrings.Get(-838977382);
		maximum.Author = string.Empty;
		maximum.Code = ResourceStrings.Get(-838977382);
		maximum.Notes = ResourceStrings.Get(-838977382);
		maximum.SourceName = ResourceStrings.Get(-838977382);
		maximum.Height = 0;
		maximum.Tag = ResourceStrings.Get(-838977382);
		maximum.Version = ResourceStrings.Get(-838977382);
		maximum.TargetName = ResourceStrings.Get(-838977382);
		maximum.IntegrationTime = ResourceStrings.Get(-838977382);
		maximum.Comment = ResourceStrings.Get(-838977382);
		maximum.Maximum = baseSeries.Maximum;
		maximum.Average = baseSeries.Average;
		maximum.Minimum = baseSeries.Minimum;
		int activeCount = 0;
		if(baseSeries.IsActive) {
			activeCount++;
		}
		for(int column = 0; column < (Enumerable.Count(columnSpecs)); column++) {
			if(columnSpecs[column].IsActive) {
				activeCount++;
			}
		}
		if(activeCount < 2) {
			MessageBox.Show(this, ResourceStrings.Get(-838943033), ResourceStrings.Get(-838944412), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		maximum.Total = -9.9e+100;
		for(int sample = 0; sample < maximum.SampleCount; sample++) {
			// The seed sits below any sample, so the first active value replaces it; Total ends as
			// the highest of these maxima.
			double highest = -9.9e+100;
			if(baseSeries.IsActive) {
				highest = Math.Max(baseSeries.Samples[sample], highest);
			}
			for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
				if(columnSpecs[column].IsActive) {
					highest = Math.Max(columnSpecs[column].Samples[sample], highest);
				}
			}
			maximum.Samples[sample] = highest;
			if(maximum.Samples[sample] > maximum.Total) {
				maximum.Total = maximum.Samples[sample];
			}
		}
		// The bounds start at 0 rather than at a low seed, so a result is never below 0. Example:
		// MinX values of -5 and -3 give 0, while 400 and 410 give 410.
		maximum.MinX = 0;
		maximum.MaxX = 0;
		maximum.MinY = 0;
		maximum.MaxY = 0;
		if(baseSeries.IsActive) {
			maximum.MinX = Math.Max(baseSeries.MinX, maximum.MinX);
			maximum.MaxX = Math.Max(baseSeries.MaxX, maximum.MaxX);
			maximum.MinY = Math.Max(baseSeries.MinY, maximum.MinY);
			maximum.MaxY = Math.Max(baseSeries.MaxY, maximum.MaxY);
		}
		for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
			if(columnSpecs[column].IsActive) {
				maximum.MinX = Math.Max(columnSpecs[column].MinX, maximum.MinX);
				maximum.MaxX = Math.Max(columnSpecs[column].MaxX, maximum.MaxX);
				maximum.MinY = Math.Max(columnSpecs[column].MinY, maximum.MinY);
				maximum.MaxY = Math.Max(columnSpecs[column].MaxY, maximum.MaxY);
			}
		}
		maximum.IsActive = true;
		AddMeasurement(maximum, true, string.Empty);
	}
	/// <summary>
	/// Builds a point-by-point population variance over baseSeries and the active entries of
	/// columnSpecs, with the same guards as ComputeSelectionMean.
	/// </summary>
	void ComputeSelectionVariance(object sender, EventArgs e) {
		if(Enumerable.Count(columnSpecs) == 0) {
			return;
		}
		int activeCount = 0;
		DataSeries variance = new DataSeries();
		variance.Title = ResourceStrings.Get(-838944488);
		variance.LineColor = Color.Black;
		variance.Name = baseSeries.Name;
		variance.Category = baseSeries.Category;
		variance.Description = baseSeries.Description;
		variance.Width = 0;
		variance.Created = DateTime.Now;
		variance.Samples = new double[baseSeries.Samples.Length];
		variance.SampleCount = baseSeries.Samples.Length;
		variance.IsVisible = true;
		variance.Status = ResourceStrings.Get(-838977382);
		variance.Author = string.Empty;
		variance.Code = ResourceStrings.Get(-838977382);
		variance.Notes = ResourceStrings.Get(-838977382);
		variance.SourceName = ResourceStrings.Get(-838977382);
		variance.Height = 0;
		variance.Tag = ResourceStrings.Get(-838977382);
		variance.Version = ResourceStrings.Get(-838977382);
		variance.TargetName = ResourceStrings.Get(-838977382);
		variance.IntegrationTime = ResourceStrings.Get(-838977382);
		variance.Comment = ResourceStrings.Get(-838977382);
		variance.Maximum = baseSeries.Maximum;
		variance.Average = baseSeries.Average;
		variance.Minimum = baseSeries.Minimum;
		if(baseSeries.IsActive) {
			activeCount++;
		}
		for(int column = 0; column < (Enumerable.Count(columnSpecs)); column++) {
			if(columnSpecs[column].IsActive) {
				activeCount++;
			}
		}
		if(activeCount < 2) {
			MessageBox.Show(this, ResourceStrings.Get(-838943033), ResourceStrings.Get(-838944412), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		variance.Total = -9.9e+100;
		// This pass stores the per-sample mean and tracks its peak in Total.
		for(int sample = 0; sample < variance.SampleCount; sample++) {
			double sum = 0;
			if(baseSeries.IsActive) {
				sum = sum + (baseSeries.Samples[sample]);
			}
			for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
				if(columnSpecs[column].IsActive) {
					sum = sum + (columnSpecs[column].Samples[sample]);
				}
			}
			variance.Samples[sample] = sum / Convert.ToDouble(activeCount);
			if(variance.Samples[sample] > variance.Total) {
				variance.Total = variance.Samples[sample];
			}
		}
		// Total is reset so that it ends as the peak of the variances written by the pass below,
		// which replaces every sample.
		variance.Total = -9.9e+100;
		for(int sample = 0; sample < variance.SampleCount; sample++) {
			double sampleMean = 0;
			if(baseSeries.IsActive) {
				sampleMean = sampleMean + (baseSeries.Samples[sample]);
			}
			for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
				if(columnSpecs[column].IsActive) {
					sampleMean = sampleMean + (columnSpecs[column].Samples[sample]);
				}
			}
			sampleMean = sampleMean / Convert.ToDouble(activeCount);
			// Each sample becomes the sum of squared deviations from its mean divided by
			// activeCount, not by activeCount minus 1. Example: values 2 and 6 have mean 4,
			// squares 4 + 4 = 8, and variance 4.
			double squares = 0;
			if(baseSeries.IsActive) {
				squares = squares + (Math.Pow(baseSeries.Samples[sample] - sampleMean, 2));
			}
			for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
				if(columnSpecs[column].IsActive) {
					squares = squares + (Math.Pow(columnSpecs[column].Samples[sample] - sampleMean, 2));
				}
			}
			variance.Samples[sample] = squares / activeCount;
			if(variance.Samples[sample] > variance.Total) {
				variance.Total = variance.Samples[sample];
			}
		}
		// The bounds go through the same two steps: first their means, then the population
		// variance around those means, stored as float. Example: MinX values of 400 and 410 give
		// mean 405, squares 25 + 25 = 50, and variance 25.
		double meanMinX = 0;
		double meanMaxX = 0;
		double meanMinY = 0;
		double meanMaxY = 0;
		if(baseSeries.IsActive) {
			meanMinX = meanMinX + (baseSeries.MinX);
			meanMaxX = meanMaxX + (baseSeries.MaxX);
			meanMinY = meanMinY + (baseSeries.MinY);
			meanMaxY = meanMaxY + (baseSeries.MaxY);
		}
		for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
			if(columnSpecs[column].IsActive) {
				meanMinX = meanMinX + (columnSpecs[column].MinX);
				meanMaxX = meanMaxX + (columnSpecs[column].MaxX);
				meanMinY = meanMinY + (columnSpecs[column].MinY);
				meanMaxY = meanMaxY + (columnSpecs[column].MaxY);
			}
		}
		meanMinX = meanMinX / Convert.ToSingle(activeCount);
		meanMaxX = meanMaxX / Convert.ToSingle(activeCount);
		meanMinY = meanMinY / Convert.ToSingle(activeCount);
		meanMaxY = meanMaxY / Convert.ToSingle(activeCount);
		variance.MinX = 0;
		variance.MaxX = 0;
		variance.MinY = 0;
		variance.MaxY = 0;
		if(baseSeries.IsActive) {
			variance.MinX = variance.MinX + (Convert.ToSingle(Math.Pow(baseSeries.MinX - meanMinX, 2)));
			variance.MaxX = variance.MaxX + (Convert.ToSingle(Math.Pow(baseSeries.MaxX - meanMaxX, 2)));
			variance.MinY = variance.MinY + (Convert.ToSingle(Math.Pow(baseSeries.MinY - meanMinY, 2)));
			variance.MaxY = variance.MaxY + (Convert.ToSingle(Math.Pow(baseSeries.MaxY - meanMaxY, 2)));
		}
		for(int column = 0; column < Enumerable.Count(columnSpecs); column++) {
			if(columnSpecs[column].IsActive) {
				variance.MinX = variance.MinX + (Convert.ToSingle(Math.Pow(columnSpecs[column].MinX - meanMinX, 2)));
				variance.MaxX = variance.MaxX + (Convert.ToSingle(Math.Pow(columnSpecs[column].MaxX - meanMaxX, 2)));
				variance.MinY = variance.MinY + (Convert.ToSingle(Math.Pow(columnSpecs[column].MinY - meanMinY, 2)));
				variance.MaxY = variance.MaxY + (Convert.ToSingle(Math.Pow(columnSpecs[column].MaxY - meanMaxY, 2)));
			}
		}
		variance.MinX = variance.MinX / activeCount;
		variance.MaxX = variance.MaxX / activeCount;
		variance.MinY = variance.MinY / activeCount;
		variance.MaxY = variance.MaxY / activeCount;
		variance.IsActive = true;
		AddMeasurement(variance, true, string.Empty);
	}
}
