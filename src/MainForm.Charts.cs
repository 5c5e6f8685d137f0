/*
 * Event handlers for the chart area of the main form. They keep the speed trackbar, the numeric
 * input and the mode combo box in step, and write the result to the static AppConfig settings.
 * Changes are signalled through the settingsChanged and pauseElapsed events. Other handlers run
 * the pause countdown and the cursor, marker and series selection, and build the context menus.
 * They also export baseSeries and columnSpecs to the clipboard, CSV, image or curve files, and
 * load outline series into TerminalPanel in Spectrum view or ViewPanel otherwise. Every export
 * computes x as the start wavelength plus the trackbar value divided by ten times the sample
 * index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
	public double GetCurrentValue()
	{
		// The reading is whatever AppConfig.ParseSuffixedValue makes of the base series' Tag
		// string, so it changes only when that Tag changes.
		return AppConfig.ParseSuffixedValue(this.baseSeries.Tag);
	}

	private void OnPauseTick(object sender, EventArgs e)
	{
		// The tick counter lives in AppConfig.RetryAttempts, so it keeps counting across ticks and
		// is read by whatever else uses that setting.
		AppConfig.RetryAttempts = AppConfig.RetryAttempts + 1;
		// Every ten ticks count as one unit. With PauseSeconds 30 and 125 ticks, elapsed is 12 and
		// remaining is 18.
		int elapsed = AppConfig.RetryAttempts / 10;
		// A marquee bar animates by itself, so it is stepped only in its other styles.
		if (this.progressBar.Style != ProgressBarStyle.Marquee)
		{
			this.progressBar.PerformStep();
		}
		int remaining = AppConfig.PauseSeconds - elapsed;
		// The label shows the remaining count with one of two suffixes, one used only when exactly
		// one unit is left. Once elapsed passes PauseSeconds, remaining goes negative and is shown
		// as is.
		this.progressLabel.Text = ((remaining == 1) ? (remaining.ToString() + ResourceStrings.bpn(-838970447)) : (remaining.ToString() + ResourceStrings.bpn(-838970575)));
		// Once elapsed reaches PauseSeconds the event is set, and it is set again on every later
		// tick.
		if (elapsed >= AppConfig.PauseSeconds)
		{
			this.pauseElapsed.Set();
		}
	}

	/// <summary>
	/// Clamps the step trackbar to at least 1, so the step width used by every export never drops
	/// below 0.1.
	/// </summary>
	private void EnforceMinimumInterval(object sender, EventArgs e)
	{
		if (this.stepTrackBar.Value < 1)
		{
			this.stepTrackBar.Value = 1;
		}
	}

	private void UpdateIntervalDisplay(object sender, EventArgs e)
	{
		// Shows the step width as the trackbar value divided by ten and rounded to one decimal, so
		// a trackbar value of 7 shows 0.7.
		this.stepInput.Value = (decimal)Math.Round((double)((float)this.stepTrackBar.Value / 10f), 1);
	}

	private void ToggleSpeedControls(object sender, EventArgs e)
	{
		// The speed controls can be edited only while the manual exposure box is checked.
		this.SpeedTrackBar.Enabled = this.manualExposureCheckBox.Checked;
		this.SpeedInput.Enabled = this.manualExposureCheckBox.Checked;
		// The mode selector also needs the device model to contain a particular string. On other
		// models it stays disabled and keeps its current index.
		this.ModeComboBox.Enabled = (AppConfig.DeviceModel.Contains(ResourceStrings.bpn(-838984495)) && this.manualExposureCheckBox.Checked);
		// The choice is stored in AppConfig and settingsChanged is signalled, so code waiting on
		// that event picks up the new setting.
		AppConfig.FixedIntegrationTime = this.manualExposureCheckBox.Checked;
		this.settingsChanged.Set();
	}

	private void SyncSpeedFromTrack(object sender, EventArgs e)
	{
		// In mode 0 the trackbar value is divided by 1000, and in any other mode it is used
		// directly. A value of 250 gives 0.25 in mode 0 and 250 in mode 1.
		this.SpeedInput.Value = (decimal)this.SpeedTrackBar.Value;
		AppConfig.IntegrationTime = ((this.ModeComboBox.SelectedIndex == 0) ? ((decimal)this.SpeedTrackBar.Value / 1000m) : ((decimal)this.SpeedTrackBar.Value));
	}

	private void PauseAutoAdvance(object sender, MouseEventArgs e)
	{
		// Only stops the timer while auto-start is on. ResumeAutoAdvance restarts it under the
		// same condition, so the pair leaves the timer as it was when auto-start is off.
		if (this.AutoStartCheckBox.Checked)
		{
			this.autoTimer.Stop();
		}
	}

	private void ResumeAutoAdvance(object sender, MouseEventArgs e)
	{
		if (this.AutoStartCheckBox.Checked)
		{
			this.autoTimer.Start();
		}
	}

	private void HandleSpeedScroll(object sender, ScrollEventArgs e)
	{
		// The input is copied to the trackbar only while the input has focus and lies within its
		// range. The Math.Min cap keeps the trackbar from being set beyond its own maximum, which
		// may be lower than the input's.
		if (this.SpeedInput.Value >= this.SpeedInput.Minimum && this.SpeedInput.Value <= this.SpeedInput.Maximum && this.SpeedInput.Focused)
		{
			this.SpeedTrackBar.Value = Math.Min((int)this.SpeedInput.Value, this.SpeedTrackBar.Maximum);
		}
		// Recomputed on every scroll with the same mode rule as SyncSpeedFromTrack.
		AppConfig.IntegrationTime = ((this.ModeComboBox.SelectedIndex == 0) ? ((decimal)this.SpeedTrackBar.Value / 1000m) : ((decimal)this.SpeedTrackBar.Value));
		if (this.AutoStartCheckBox.Checked)
		{
			// Stopping and starting again makes the auto timer count its full interval from this
			// change.
			this.autoTimer.Stop();
			this.autoTimer.Start();
		}
	}

	private void CommitSpeedEntry(object sender, EventArgs e)
	{
		// This flag blocks re-entry: if the assignments below raise this handler again, the nested
		// call returns at once.
		if (this.syncingSpeed)
		{
			return;
		}
		this.syncingSpeed = true;
		if (this.SpeedInput.Focused)
		{
			// Typed text is checked only in mode 0. TryParse leaves 0 on text that is not a
			// number, and 0 never exceeds the maximum, so such text changes nothing here.
			if (this.typedSpeedText.Length > 0 && this.ModeComboBox.SelectedIndex == 0)
			{
				int enteredValue = 0;
				int.TryParse(this.typedSpeedText, out enteredValue);
				// A value above the input's maximum is taken to belong to mode 1. The code
				// switches mode and divides by 1000 in integer arithmetic, so with a maximum of
				// 1000, typing 5500 gives mode 1 and 5.
				if ((decimal)enteredValue > this.SpeedInput.Maximum)
				{
					this.ModeComboBox.SelectedIndex = 1;
					this.SpeedInput.Value = (decimal)(enteredValue / 1000);
				}
			}
			// Runs after any mode switch, so the trackbar and IntegrationTime use the final input
			// value and mode.
			this.SpeedTrackBar.Value = Math.Min((int)this.SpeedInput.Value, this.SpeedTrackBar.Maximum);
			AppConfig.IntegrationTime = ((this.ModeComboBox.SelectedIndex == 0) ? ((decimal)this.SpeedTrackBar.Value / 1000m) : ((decimal)this.SpeedTrackBar.Value));
			if (this.AutoStartCheckBox.Checked)
			{
				this.autoTimer.Stop();
				this.autoTimer.Start();
			}
		}
		// The flag is cleared before the event is signalled. settingsChanged fires even when the
		// input had no focus and nothing was copied.
		this.syncingSpeed = false;
		this.settingsChanged.Set();
	}

	private void ApplySpeedText(object sender, EventArgs e)
	{
		// This is the same overflow rule as in CommitSpeedEntry. Here, though, IntegrationTime is
		// set straight from the converted input value and the event is signalled only when the
		// mode was switched.
		if (this.typedSpeedText.Length > 0 && this.ModeComboBox.SelectedIndex == 0)
		{
			int enteredValue = 0;
			int.TryParse(this.typedSpeedText, out enteredValue);
			if ((decimal)enteredValue > this.SpeedInput.Maximum)
			{
				this.ModeComboBox.SelectedIndex = 1;
				this.SpeedInput.Value = (decimal)(enteredValue / 1000);
				AppConfig.IntegrationTime = this.SpeedInput.Value;
				this.settingsChanged.Set();
			}
		}
		// The range check keeps an out-of-range input value from reaching the trackbar.
		if (this.SpeedInput.Value >= this.SpeedInput.Minimum && this.SpeedInput.Value <= this.SpeedInput.Maximum)
		{
			this.SpeedTrackBar.Value = Math.Min((int)this.SpeedInput.Value, this.SpeedTrackBar.Maximum);
		}
	}

	private void ToggleCursorReading(object sender, EventArgs e)
	{
		// Turning on cursor reading switches off the cursors and FWHM marker items if those tools
		// are active, so only one reading tool stays on.
		if (this.ToolPanel.IsCursorActive())
		{
			this.cursorsItem.Checked = false;
		}
		if (this.ToolPanel.IsMarkerActive())
		{
			this.fwhmItem.Checked = false;
		}
		AppConfig.EnableShortcuts = this.cursorReadingItem.Checked;
		if (this.cursorReadingItem.Checked)
		{
			this.differenceLabel.Text = ResourceStrings.bpn(-838970461);
		}
		// Series indexes used by ToolPanel: -1 selects nothing, 0 is the base series, and i + 1 is
		// columnSpecs[i]. This chain moves the selection to a series that is actually active.
		if (!this.baseSeries.IsActive && this.columnSpecs.Count == 0)
		{
			this.ToolPanel.SelectSeries(-1);
		}
		else
		{
			if (this.baseSeries.IsActive && this.columnSpecs.Count == 0)
			{
				this.ToolPanel.SelectSeries(0);
			}
			else
			{
				// If the base series is inactive but selected, the first active column curve is
				// chosen. If no column is active, firstActive stays -1 and the call selects 0.
				if (!this.baseSeries.IsActive && this.ToolPanel.GetSelectedSeries() == 0)
				{
					int firstActive = -1;
					for (int i = 0; i < this.columnSpecs.Count; i++)
					{
						if (this.columnSpecs[i].IsActive)
						{
							firstActive = i;
							break;
						}
					}
					this.ToolPanel.SelectSeries(firstActive + 1);
				}
				else
				{
					// A selected column curve that is no longer active gives way to the base
					// series if that is active, otherwise to the first active column.
					if (this.ToolPanel.GetSelectedSeries() > 0 && !this.columnSpecs[this.ToolPanel.GetSelectedSeries() - 1].IsActive)
					{
						if (this.baseSeries.IsActive)
						{
							this.ToolPanel.SelectSeries(0);
						}
						else
						{
							int firstActive = -1;
							for (int j = 0; j < this.columnSpecs.Count; j++)
							{
								if (this.columnSpecs[j].IsActive)
								{
									firstActive = j;
									break;
								}
							}
							this.ToolPanel.SelectSeries(firstActive + 1);
						}
					}
				}
			}
		}
		this.ToolPanel.SetCursorShown(this.cursorReadingItem.Checked);
		// The difference label stays visible while any of the three reading tools is on.
		if (this.ToolPanel.IsCursorActive() || this.ToolPanel.IsMarkerActive() || this.ToolPanel.IsCursorShown())
		{
			this.differenceLabel.Visible = true;
			return;
		}
		this.differenceLabel.Visible = false;
	}

	private void ShowCursorReading(object sender, MouseEventArgs e)
	{
		if (this.ToolPanel.IsCursorShown())
		{
			// decimals counts how many times a value below 1 must be multiplied by ten to reach 1.
			// For 0.004 the loop ends at decimals 3, so the value is rounded to 5 places. Zero
			// stops at once. A negative value never reaches 1 and stops at the cap of 9, which
			// gives 11 places. Values of 1 or more are rounded to 2 places.
			int decimals = 0;
			if (this.ToolPanel.GetCursorValue() < 1.0)
			{
				for (double scaled = this.ToolPanel.GetCursorValue(); scaled < 1.0; scaled *= 10.0, decimals++)
				{
					if (scaled == 0.0 || decimals == 9)
					{
						break;
					}
				}
			}
			this.differenceLabel.Text = ResourceStrings.bpn(-838971115) + this.ToolPanel.GetCursorWavelength().ToString() + ResourceStrings.bpn(-838970477) + Math.Round(this.ToolPanel.GetCursorValue(), decimals + 2).ToString() + ResourceStrings.bpn(-838978636);
		}
	}

	private void ShowGraphContextMenu(object sender, MouseEventArgs e)
	{
		// Item states are refreshed just before the menu opens, so they reflect the run button,
		// chart readiness and zoom state at the moment of the right click.
		if (e.Button == MouseButtons.Right)
		{
			this.exportMenuItem.Enabled = (this.runButton.Enabled && this.chartReady);
			this.duplicateMenuItem.Enabled = (this.runButton.Enabled && this.chartReady);
			this.trayRestartItem.Enabled = (this.runButton.Enabled && this.chartReady);
			this.renameMenuItem.Enabled = (this.runButton.Enabled && this.chartReady);
			this.deleteMenuItem.Enabled = (this.runButton.Enabled && this.chartReady);
			// These two items are enabled in opposite states of zoom, so at any time exactly one
			// of them is available.
			this.aboutMenuItem.Enabled = this.ToolPanel.IsZoomed();
			this.helpMenuItem.Enabled = !this.ToolPanel.IsZoomed();
			// The context menu items mirror the checked state of the toolbar items.
			// SyncCursorsItem, SyncFwhmItem and SyncCursorReadingItem copy changes back the other
			// way.
			this.firstSeriesMenuItem.Enabled = this.cursorsItem.Enabled;
			this.firstSeriesMenuItem.Checked = this.cursorsItem.Checked;
			this.marginsMenuItem.Enabled = this.fwhmItem.Enabled;
			this.marginsMenuItem.Checked = this.fwhmItem.Checked;
			this.headerFooterMenuItem.Enabled = this.cursorReadingItem.Enabled;
			this.headerFooterMenuItem.Checked = this.cursorReadingItem.Checked;
			this.gridMenuItem.Checked = this.ToolPanel.GetShowGrid();
			// This assignment comes after the one above for the same item, so deleteMenuItem ends
			// up enabled exactly when column curves exist.
			this.deleteMenuItem.Enabled = (this.columnSpecs.Count > 0);
			this.autoScaleMenuItem.Checked = AppConfig.AutoConnect;
			this.graphMenu.Show(this.ToolPanel.PointToScreen(new Point(e.X, e.Y)));
		}
	}

	private void ShowCurveListMenu(object sender, MouseEventArgs e)
	{
		// With no column curves the menu is not shown at all. Otherwise it lists count + 1
		// entries: entry 0 is the base series and entry i is columnSpecs[i - 1].
		int count = this.columnSpecs.Count;
		if (count == 0)
		{
			return;
		}
		ContextMenu contextMenu = new ContextMenu();
		for (int i = 0; i < count + 1; i++)
		{
			MenuItem menuItem = new MenuItem((i == 0) ? ResourceStrings.bpn(-838963059) : this.columnSpecs[i - 1].Title, new EventHandler(this.SelectCurveFromMenu));
			// The Tag holds the ToolPanel series index that SelectCurveFromMenu passes on, using
			// the same 0-for-base convention.
			menuItem.Tag = i;
			menuItem.Visible = true;
			menuItem.Enabled = true;
			contextMenu.MenuItems.Add(menuItem);
		}
		Point location = e.Location;
		// The click point is moved into form coordinates near the right edge of ToolPanel, 40
		// pixels in from that edge and 3 pixels below its top. checked makes an overflow throw
		// instead of wrapping.
		location.X += checked(this.layoutPanel.Left + this.ToolPanel.Left + this.ToolPanel.Width - 40);
		location.Y += checked(this.layoutPanel.Top + this.ToolPanel.Top + 3);
		contextMenu.Show(this, location);
	}

	private void SelectCurveFromMenu(object sender, EventArgs e)
	{
		MenuItem menuItem = sender as MenuItem;
		// The cast assumes the sender is one of the menu items built by ShowCurveListMenu, whose
		// Tag is always an int.
		this.ToolPanel.SelectSeries((int)menuItem.Tag);
	}

	private void CopyDataToClipboard(object sender, EventArgs e)
	{
		StringWriter stringWriter = new StringWriter();
		// Unless absolute values are requested, each sample is divided by the series maximum. With
		// a maximum of 200, a sample of 50 is written as 0.25.
		double maxValue = this.baseSeries.Samples.Max();
		for (int i = 0; i < this.baseSeries.SampleCount; i++)
		{
			double value = this.baseSeries.Samples[i];
			if (!this.absoluteCheckBox.Checked)
			{
				value /= maxValue;
			}
			stringWriter.WriteLine(AppConfig.NormalizeDecimal((this.ToolPanel.GetStartWavelength() + Math.Round((double)((float)this.stepTrackBar.Value * (float)i / 10f), 1)).ToString()) + ResourceStrings.bpn(-838977021) + AppConfig.NormalizeDecimal(value.ToString()));
		}
		Clipboard.SetText(stringWriter.ToString());
		stringWriter.Dispose();
	}

	private void ExportCurveCsv(object sender, EventArgs e)
	{
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		saveFileDialog.Filter = ResourceStrings.bpn(-838970481);
		saveFileDialog.Title = ResourceStrings.bpn(-838970799);
		if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
		{
			try
			{
				// BasePath is updated before the file is opened, so the chosen folder is
				// remembered even if writing fails.
				AppConfig.BasePath = Path.GetDirectoryName(saveFileDialog.FileName);
				StreamWriter streamWriter = new StreamWriter(saveFileDialog.FileName);
				try
				{
					// One header line carries the y-axis title. Each row after it pairs an x
					// position with a sample, and commas are replaced by points in both.
					streamWriter.WriteLine(ResourceStrings.bpn(-838970817) + this.ToolPanel.GetYAxisTitle() + ResourceStrings.bpn(-838979564));
					double maxValue = this.baseSeries.Samples.Max();
					for (int i = 0; i < this.baseSeries.SampleCount; i++)
					{
						double value = this.baseSeries.Samples[i];
						if (!this.absoluteCheckBox.Checked)
						{
							value /= maxValue;
						}
						streamWriter.WriteLine((this.ToolPanel.GetStartWavelength() + Math.Round((double)((float)this.stepTrackBar.Value * (float)i / 10f), 1)).ToString().Replace(',', '.') + ResourceStrings.bpn(-838977021) + value.ToString().Replace(',', '.'));
					}
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
			}
			catch
			{
				// Any failure while opening or writing the file ends in this warning. Lines
				// already written stay in the file.
				MessageBox.Show(this, ResourceStrings.bpn(-838970843) + Environment.NewLine + ResourceStrings.bpn(-838989138), ResourceStrings.bpn(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	private void ExportAllCurvesCsv(object sender, EventArgs e)
	{
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		saveFileDialog.Filter = ResourceStrings.bpn(-838970481);
		saveFileDialog.Title = ResourceStrings.bpn(-838970799);
		if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
		{
			try
			{
				AppConfig.BasePath = Path.GetDirectoryName(saveFileDialog.FileName);
				StreamWriter streamWriter = new StreamWriter(saveFileDialog.FileName);
				try
				{
					// The header gets a base column only when the base series has samples, and a
					// titled column for each column curve that has samples. The rows below follow
					// the same rule, so header and rows line up.
					string line = ResourceStrings.bpn(-838970651);
					if (this.baseSeries.SampleCount > 0)
					{
						line += ResourceStrings.bpn(-838970675);
					}
					for (int i = 0; i < this.columnSpecs.Count; i++)
					{
						if (this.columnSpecs[i].SampleCount > 0)
						{
							line = line + ResourceStrings.bpn(-838970689) + this.columnSpecs[i].Title + ResourceStrings.bpn(-838979564);
						}
					}
					streamWriter.WriteLine(line);
					// Rows follow the base series' sample count. Each included column curve must
					// hold at least that many samples, otherwise the indexing throws and the catch
					// shows the error.
					for (int j = 0; j < this.baseSeries.SampleCount; j++)
					{
						// X for row j is the ToolPanel.GetStartWavelength() offset plus the step width times j,
						// rounded to one decimal. With the trackbar at 5 the step is 0.5, so row 3
						// adds 1.5. The comma is replaced so the file always uses a decimal point.
						line = (this.ToolPanel.GetStartWavelength() + Math.Round((double)((float)this.stepTrackBar.Value * (float)j / 10f), 1)).ToString().Replace(',', '.');
						if (this.baseSeries.SampleCount > 0)
						{
							double baseValue = this.baseSeries.Samples[j];
							if (!this.absoluteCheckBox.Checked)
							{
								baseValue /= this.baseSeries.Samples.Max();
							}
							line = line + ResourceStrings.bpn(-838977021) + baseValue.ToString().Replace(',', '.');
						}
						for (int k = 0; k < this.columnSpecs.Count; k++)
						{
							if (this.columnSpecs[k].SampleCount > 0)
							{
								double curveValue = this.columnSpecs[k].Samples[j];
								if (!this.absoluteCheckBox.Checked)
								{
									// Each column curve is divided by its own maximum, not the
									// base series' maximum.
									curveValue /= this.columnSpecs[k].Samples.Max();
								}
								line = line + ResourceStrings.bpn(-838977021) + curveValue.ToString().Replace(',', '.');
							}
						}
						streamWriter.WriteLine(line);
					}
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
			}
			catch
			{
				MessageBox.Show(this, ResourceStrings.bpn(-838970843) + Environment.NewLine + ResourceStrings.bpn(-838989138), ResourceStrings.bpn(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	private void SaveChartImage(object sender, EventArgs e)
	{
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		saveFileDialog.Filter = ResourceStrings.bpn(-838970698);
		saveFileDialog.Title = ResourceStrings.bpn(-838972094);
		if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
		{
			// This sits outside the try, so the folder is remembered even when ToolPanel.SaveImage
			// then fails.
			AppConfig.BasePath = Path.GetDirectoryName(saveFileDialog.FileName);
			try
			{
				this.ToolPanel.SaveImage(saveFileDialog.FileName);
			}
			catch
			{
				MessageBox.Show(this, ResourceStrings.bpn(-838972107) + Environment.NewLine + ResourceStrings.bpn(-838989138), ResourceStrings.bpn(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	private void CopyChartImage(object sender, EventArgs e)
	{
		Clipboard.SetImage(this.ToolPanel.GetChartImage());
	}

	private void ToggleGridLines(object sender, EventArgs e)
	{
		this.ToolPanel.SetShowGrid(this.gridMenuItem.Checked);
		// Stored in AppConfig as well as applied, so the grid setting persists beyond the panel.
		AppConfig.ShowGrid = this.gridMenuItem.Checked;
	}

	private void ZoomChart(object sender, EventArgs e)
	{
		this.ToolPanel.SetZoomed(true);
		// Each zoom change only raises the backdropPending flag. The code that reads this flag
		// acts on it.
		this.backdropPending = true;
	}

	private void UnzoomChart(object sender, EventArgs e)
	{
		this.ToolPanel.SetZoomed(false);
		this.backdropPending = true;
	}

	private void SyncCursorsItem(object sender, EventArgs e)
	{
		this.cursorsItem.Checked = this.firstSeriesMenuItem.Checked;
	}

	private void SyncFwhmItem(object sender, EventArgs e)
	{
		this.fwhmItem.Checked = this.marginsMenuItem.Checked;
	}

	private void SyncCursorReadingItem(object sender, EventArgs e)
	{
		this.cursorReadingItem.Checked = this.headerFooterMenuItem.Checked;
	}

	private void UpdateDiagramMenuState(object sender, CancelEventArgs e)
	{
		// While the reference button is checked, both import and save are disabled, whatever the
		// view.
		if (this.referenceButton.Checked)
		{
			this.dataImportItem.Enabled = false;
			this.dataSaveItem.Enabled = false;
			return;
		}
		this.dataSaveItem.Enabled = true;
		if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
		{
			// Import is offered only when a file path is stored for the current view. OpenOutlineFile
			// sets it on a successful load and ClearOutlines empties it.
			this.dataImportItem.Enabled = (AppConfig.UvDataFile.Length > 0);
			return;
		}
		this.dataImportItem.Enabled = (AppConfig.XyDataFile.Length > 0);
	}

	private void SaveDiagramImage(object sender, EventArgs e)
	{
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		saveFileDialog.Filter = ResourceStrings.bpn(-838970698);
		saveFileDialog.Title = ResourceStrings.bpn(-838972094);
		if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
		{
			AppConfig.BasePath = Path.GetDirectoryName(saveFileDialog.FileName);
			try
			{
				// Spectrum view draws on TerminalPanel and every other view on ViewPanel. The
				// save, copy, load, clear, reset and menu handlers below all pick the panel by the
				// same test.
				if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
				{
					this.TerminalPanel.SaveImage(saveFileDialog.FileName);
				}
				else
				{
					this.ViewPanel.SaveImage(saveFileDialog.FileName);
				}
			}
			catch
			{
				MessageBox.Show(this, ResourceStrings.bpn(-838972107) + Environment.NewLine + ResourceStrings.bpn(-838989138), ResourceStrings.bpn(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	private void CopyDiagramImage(object sender, EventArgs e)
	{
		if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
		{
			Clipboard.SetImage(this.TerminalPanel.GetChartImage());
			return;
		}
		Clipboard.SetImage(this.ViewPanel.GetChartImage());
	}

	private void TogglePlanckianLocus(object sender, EventArgs e)
	{
		// Applied to both panels, so switching views keeps the same setting. The value is stored
		// in AppConfig.ShowRuler.
		this.ViewPanel.SetShowPlanckian(this.rawMenuItem.Checked);
		this.TerminalPanel.SetShowPlanckian(this.rawMenuItem.Checked);
		AppConfig.ShowRuler = this.rawMenuItem.Checked;
	}

	private void TogglePointLabels(object sender, EventArgs e)
	{
		// Applied to both panels and stored in AppConfig.EnableSounds.
		this.ViewPanel.SetLabelPoints(this.fastModeItem.Checked);
		this.TerminalPanel.SetLabelPoints(this.fastModeItem.Checked);
		AppConfig.EnableSounds = this.fastModeItem.Checked;
	}

	private void OpenOutlineFile(object sender, EventArgs e)
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		openFileDialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		openFileDialog.Filter = ResourceStrings.bpn(-838971926);
		openFileDialog.Title = ResourceStrings.bpn(-838971959);
		if (openFileDialog.ShowDialog(this) != DialogResult.Cancel)
		{
			AppConfig.BasePath = Path.GetDirectoryName(openFileDialog.FileName);
			// The path is stored for the current view only when LoadOutlines succeeds, which is
			// what enables the import item in UpdateDiagramMenuState.
			if (this.LoadOutlines(openFileDialog.FileName))
			{
				if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
				{
					AppConfig.UvDataFile = openFileDialog.FileName;
					return;
				}
				AppConfig.XyDataFile = openFileDialog.FileName;
			}
		}
	}

	private bool LoadOutlines(string path)
	{
		// lineNumber counts every line read, blank ones included, so the error message names the
		// failing line as it appears in the file.
		int lineNumber = 1;
		try
		{
			// The panel is cleared before reading. A file that fails partway leaves the series
			// added from earlier lines in place, and ShowSeries is not called.
			if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
			{
				this.TerminalPanel.ClearSeries();
			}
			else
			{
				this.ViewPanel.ClearSeries();
			}
			StreamReader streamReader = new StreamReader(path);
			try
			{
				string line = string.Empty;
				while (!streamReader.EndOfStream)
				{
					line = streamReader.ReadLine().Trim();
					if (line.Length > 0)
					{
						string name;
						string values;
						// A line is either "name = points" or just the points. In the second case
						// the name is generated from ViewPanel.SeriesCount().
						if (line.Contains('='))
						{
							name = AppConfig.GetLinePart(line, 0).Trim();
							values = AppConfig.GetLinePart(line, 1).Trim();
						}
						else
						{
							name = ResourceStrings.bpn(-838971983) + this.ViewPanel.SeriesCount().ToString();
							values = line;
						}
						if (name.Length == 0 || values.Length == 0)
						{
							throw new Exception();
						}
						// Every failed check throws a plain Exception so that one catch block
						// reports the line.
						if (!values.Contains(ResourceStrings.bpn(-838977374)))
						{
							throw new Exception();
						}
						string[] points = values.Split(new char[]
						{
							';'
						}, StringSplitOptions.RemoveEmptyEntries);
						// A series needs at least three points separated by ';', and each point
						// must split on ',' into exactly two parts. A decimal comma therefore
						// gives three parts and fails the line.
						if (points.Length < 3)
						{
							throw new Exception();
						}
						if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
						{
							List<float> xValues = new List<float>();
							List<float> yValues = new List<float>();
							for (int i = 0; i < points.Length; i++)
							{
								string[] pair = points[i].Split(new char[]
								{
									','
								});
								if (pair.Length != 2)
								{
									throw new Exception();
								}
								float x = 0f;
								float y = 0f;
								// Each coordinate goes through AppConfig.NormalizeDecimal before
								// conversion. A value that still fails to convert throws and is
								// reported like the other errors.
								x = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(pair[0]));
								y = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(pair[1]));
								xValues.Add(x);
								yValues.Add(y);
							}
							this.TerminalPanel.AddSeries(name, xValues.ToArray(), yValues.ToArray(), yValues.Count, true);
						}
						else
						{
							List<float> xValues = new List<float>();
							List<float> yValues = new List<float>();
							for (int j = 0; j < points.Length; j++)
							{
								string[] pair = points[j].Split(new char[]
								{
									','
								});
								if (pair.Length != 2)
								{
									throw new Exception();
								}
								float x = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(pair[0]));
								float y = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(pair[1]));
								xValues.Add(x);
								yValues.Add(y);
							}
							this.ViewPanel.AddSeries(name, xValues.ToArray(), yValues.ToArray(), xValues.Count, true);
						}
					}
					lineNumber++;
				}
			}
			finally
			{
				if (streamReader != null)
				{
					((IDisposable)streamReader).Dispose();
				}
			}
			if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
			{
				// Only a fully read file reaches this call, which shows the loaded series.
				this.TerminalPanel.ShowSeries(true);
			}
			else
			{
				this.ViewPanel.ShowSeries(true);
			}
			return true;
		}
		catch
		{
			MessageBox.Show(this, ResourceStrings.bpn(-838971987) + Environment.NewLine + ResourceStrings.bpn(-838972299) + lineNumber.ToString(), ResourceStrings.bpn(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		// Reached only after the error message, so callers get false for any read or format
		// failure.
		return false;
	}

	private void ClearOutlines(object sender, EventArgs e)
	{
		if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
		{
			this.TerminalPanel.ClearSeries();
			// Clearing also forgets the stored file path for this view.
			AppConfig.UvDataFile = string.Empty;
			return;
		}
		this.ViewPanel.ClearSeries();
		AppConfig.XyDataFile = string.Empty;
	}

	private void ResetZoom(object sender, EventArgs e)
	{
		if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
		{
			this.TerminalPanel.ResetZoom();
			return;
		}
		this.ViewPanel.ResetZoom();
	}

	private void ShowPanelContextMenu(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right)
		{
			// In Spectrum view, items that depend on zoom use TerminalPanel's state, and otherwise
			// they use ViewPanel's. The fontStrikeItem text is chosen per view as well.
			this.fontStrikeItem.Enabled = !this.referenceButton.Checked;
			this.headerSortItem.Enabled = (this.runButton.Enabled && this.chartReady);
			this.editMenuItem.Enabled = (this.runButton.Enabled && this.chartReady);
			if (AppConfig.CurrentView == AppConfig.ViewMode.Spectrum)
			{
				this.fontStrikeItem.Text = ResourceStrings.bpn(-838972342);
				this.clearMenuItem.Enabled = this.TerminalPanel.IsZoomed();
				this.actualSizeMenuItem.Enabled = this.TerminalPanel.IsCustomRange();
				// This item needs the panel unzoomed, the run button enabled and the chart ready.
				this.fontBoldItem.Enabled = (!this.TerminalPanel.IsZoomed() && this.runButton.Enabled && this.chartReady);
				this.headerContextMenu.Show(this.TerminalPanel.PointToScreen(new Point(e.X, e.Y)));
				return;
			}
			this.fontStrikeItem.Text = ResourceStrings.bpn(-838972353);
			this.clearMenuItem.Enabled = this.ViewPanel.IsZoomed();
			this.actualSizeMenuItem.Enabled = this.ViewPanel.IsCustomRange();
			this.fontBoldItem.Enabled = (!this.ViewPanel.IsZoomed() && this.runButton.Enabled && this.chartReady);
			this.headerContextMenu.Show(this.ViewPanel.PointToScreen(new Point(e.X, e.Y)));
		}
	}

	private void SaveCurveAs(object sender, EventArgs e)
	{
		// baseSeries is passed by reference with an empty suggested file name, so the dialog opens
		// without a preset name.
		this.SaveCurveToFile(ref this.baseSeries, string.Empty);
	}

	private void SaveCurveToFile(ref MainForm.DataSeries series, string fileName)
	{
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		saveFileDialog.Filter = ResourceStrings.bpn(-838972372);
		saveFileDialog.Title = ResourceStrings.bpn(-838972161);
		// The given name becomes the dialog's starting file name.
		saveFileDialog.FileName = fileName;
		if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
		{
			try
			{
				AppConfig.BasePath = Path.GetDirectoryName(saveFileDialog.FileName);
				StreamWriter streamWriter = new StreamWriter(saveFileDialog.FileName);
				try
				{
					// Writes a fixed sequence of labelled header lines: unit and firmware, the
					// series' descriptive fields, the creation date and time, display settings and
					// range limits. A data section follows. The order of these lines is the file
					// layout.
					streamWriter.WriteLine(ResourceStrings.bpn(-838979216));
					streamWriter.WriteLine(ResourceStrings.bpn(-838972194) + AppConfig.UnitCode);
					streamWriter.WriteLine(ResourceStrings.bpn(-838972223) + AppConfig.FirmwareVersion);
					streamWriter.WriteLine(ResourceStrings.bpn(-838972247) + series.Name);
					streamWriter.WriteLine(ResourceStrings.bpn(-838972270) + series.Description);
					streamWriter.WriteLine(ResourceStrings.bpn(-838972287) + series.Category);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971529) + series.Title);
					// The creation date and time are written field by field with fixed number
					// formats, with a further timestamp line from AppConfig.FormatTimeStamp.
					streamWriter.WriteLine(ResourceStrings.bpn(-838971547) + series.Created.Year.ToString(ResourceStrings.bpn(-838979233)) + ResourceStrings.bpn(-838977382) + series.Created.Month.ToString(ResourceStrings.bpn(-838979244)) + ResourceStrings.bpn(-838977382) + series.Created.Day.ToString(ResourceStrings.bpn(-838979244)));
					streamWriter.WriteLine(ResourceStrings.bpn(-838971573) + series.Created.Hour.ToString(ResourceStrings.bpn(-838979244)) + ResourceStrings.bpn(-838971011) + series.Created.Minute.ToString(ResourceStrings.bpn(-838979244)) + ResourceStrings.bpn(-838971011) + series.Created.Second.ToString(ResourceStrings.bpn(-838979244)));
					streamWriter.WriteLine(ResourceStrings.bpn(-838971591) + AppConfig.FormatTimeStamp(series.Created));
					streamWriter.WriteLine(ResourceStrings.bpn(-838979268));
					streamWriter.WriteLine(ResourceStrings.bpn(-838987974));
					streamWriter.WriteLine(ResourceStrings.bpn(-838971614) + series.IsVisible.ToString());
					streamWriter.WriteLine(ResourceStrings.bpn(-838971640) + series.Minimum.ToString());
					streamWriter.WriteLine(ResourceStrings.bpn(-838971413) + series.Width.ToString());
					streamWriter.WriteLine(ResourceStrings.bpn(-838971429) + series.Height.ToString());
					streamWriter.WriteLine(ResourceStrings.bpn(-838979268));
					streamWriter.WriteLine(ResourceStrings.bpn(-838971443));
					streamWriter.WriteLine(ResourceStrings.bpn(-838971470) + series.MinX.ToString());
					streamWriter.WriteLine(ResourceStrings.bpn(-838971479) + series.MaxX.ToString());
					streamWriter.WriteLine(ResourceStrings.bpn(-838971488) + series.MinY.ToString());
					streamWriter.WriteLine(ResourceStrings.bpn(-838971490) + series.MaxY.ToString());
					streamWriter.WriteLine(ResourceStrings.bpn(-838971500) + series.Code);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971519) + series.IntegrationTime);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971780) + series.Version);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971805) + series.Author);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971816) + series.Notes);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971832) + series.SourceName);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971851) + series.TargetName);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971874) + series.Comment);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971904) + series.Tag);
					streamWriter.WriteLine(ResourceStrings.bpn(-838971672) + series.DisplayLabel);
					streamWriter.WriteLine(ResourceStrings.bpn(-838979268));
					streamWriter.WriteLine(ResourceStrings.bpn(-838971684));
					for (int i = 0; i < series.SampleCount; i++)
					{
						// X uses the same step rule as the exports. The separator between x and y
						// is the same string LoadOutlines requires in each line.
						streamWriter.WriteLine((this.ToolPanel.GetStartWavelength() + Math.Round((double)((float)this.stepTrackBar.Value * (float)i / 10f), 1)).ToString() + ResourceStrings.bpn(-838977374) + AppConfig.NormalizeDecimal(series.Samples[i].ToString()));
					}
					streamWriter.WriteLine(ResourceStrings.bpn(-838979268));
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
			}
			catch
			{
				// Any failure in opening or writing shows this warning. Lines already written stay
				// in the file.
				MessageBox.Show(this, ResourceStrings.bpn(-838971709) + Environment.NewLine + ResourceStrings.bpn(-838989138), ResourceStrings.bpn(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	private void SaveCurveSnapshot(object sender, EventArgs e)
	{
		// Passes the base series with an empty name on to ExportData.
		this.ExportData(this.baseSeries, string.Empty);
	}
}
