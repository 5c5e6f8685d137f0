/*
 * Reads measurement text files into a DataSeries value, shows it as the current measurement, adds
 * it to the list of named results, and writes one back out as text. Opening runs
 * OpenMeasurementClick, then InitMeasurement, then LoadFile, then ApplyMeasurement, which draws
 * slot 0 of ToolPanel, ViewPanel and TerminalPanel and keeps the value in baseSeries.
 * AddMeasurementClick copies baseSeries, finds a title no other result uses, and hands it to
 * AddMeasurement, which appends it to columnSpecs, gives it its own colour and adds a grid column.
 * Grid text is built in cellValues: FillHeaderColumn fills column 0 with captions, and RefreshGrid
 * calls FillRowValues for the base in column 1 and for each result from column 2. ClassifyLabel
 * and ClassifyColor turn the same bands into a name and a line colour.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
	/// <summary>
	/// Writes one series as text lines. Axis and scale values come first, then the key=value lines
	/// of Code, the integration time and version, the split text fields, and finally one line per
	/// sample. An empty fileName leaves the dialog's name box blank. Any exception while writing is
	/// caught and shown as a warning, so the caller never sees it.
	/// </summary>
	private void ExportData(MainForm.DataSeries series, String fileName)
	{
		SaveFileDialog dialog = new SaveFileDialog();
		dialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		dialog.Filter = ResourceStrings.Get(-838973062);
		dialog.Title = ResourceStrings.Get(-838973112);
		// Only a non-empty suggestion is put into the dialog. A null fileName would throw here,
		// before the dialog opens.
		bool flag = fileName.Length > 0;
		if (flag)
		{
			dialog.FileName = fileName;
		}
		bool flag2 = dialog.ShowDialog(this) != DialogResult.Cancel;
		if (flag2)
		{
			try
			{
				// The chosen folder is stored before the file is written, so it is kept even if
				// writing then fails.
				AppConfig.BasePath = Path.GetDirectoryName(dialog.FileName);
				StreamWriter writer = new StreamWriter(dialog.FileName);
				try
				{
					writer.WriteLine(ResourceStrings.Get(-838973140) + series.MinX.ToString());
					writer.WriteLine(ResourceStrings.Get(-838973159) + series.MaxX.ToString());
					writer.WriteLine(ResourceStrings.Get(-838973162) + series.MinY.ToString());
					writer.WriteLine(ResourceStrings.Get(-838973182) + series.MaxY.ToString());
					writer.WriteLine(ResourceStrings.Get(-838972930) + series.OffsetX.ToString());
					writer.WriteLine(ResourceStrings.Get(-838972949) + series.OffsetY.ToString());
					writer.WriteLine(ResourceStrings.Get(-838972960) + series.Scale.ToString());
					// Code may hold several lines. The split on CR and LF with empty entries
					// removed turns a CRLF ending into one break, not two.
					String[] parts = series.Code.Split(new Char[]
					{
						'\r',
						'\n'
					}, StringSplitOptions.RemoveEmptyEntries);
					int i = 0;
					while ((long)i < (long)Enumerable.Count<String>(parts))
					{
						// Lines with no '=' are skipped. A line such as "a=b=c" splits into three
						// pieces and writes only "a" and "b". Both pieces are trimmed.
						bool flag3 = Enumerable.Contains<char>(parts[i], '=');
						if (flag3)
						{
							String[] pair = parts[i].Split(new Char[]
							{
								'='
							});
							writer.WriteLine(ResourceStrings.Get(-838971091) + pair[0].Trim() + ResourceStrings.Get(-838972963) + pair[1].Trim());
						}
						i++;
					}
					// The caption and unit come from AppConfig for the current hardware type, so
					// the same value reads differently on different hardware.
					writer.WriteLine(string.Concat(new Object[]
					{
						ResourceStrings.Get(-838979564),
						AppConfig.GetFieldCaption(ResourceStrings.Get(-838983124), AppConfig.HardwareType),
						ResourceStrings.Get(-838972963),
						AppConfig.FormatValue(series.IntegrationTime),
						ResourceStrings.Get(-838970689),
						AppConfig.GetFieldUnit(ResourceStrings.Get(-838983124), AppConfig.HardwareType),
						ResourceStrings.Get(-838979564)
					}));
					writer.WriteLine(string.Concat(new Object[]
					{
						ResourceStrings.Get(-838979564),
						AppConfig.GetFieldCaption(ResourceStrings.Get(-838963162), AppConfig.HardwareType),
						ResourceStrings.Get(-838972963),
						AppConfig.FormatValue(series.Version),
						ResourceStrings.Get(-838970689),
						AppConfig.GetFieldUnit(ResourceStrings.Get(-838963162), AppConfig.HardwareType),
						ResourceStrings.Get(-838979564)
					}));
					// SplitNumericPrefix gives at least two parts here. The number in part 0 has
					// its decimal comma changed to a point, so the file uses points whatever the
					// culture. The text in part 1 is trimmed and written after it.
					parts = SplitNumericPrefix(series.Author);
					writer.WriteLine(ResourceStrings.Get(-838972972) + parts[0].Replace(',', '.') + ResourceStrings.Get(-838970689) + parts[1].Trim() + ResourceStrings.Get(-838979564));
					writer.WriteLine(ResourceStrings.Get(-838972985) + series.Notes);
					parts = SplitNumericPrefix(series.SourceName);
					writer.WriteLine(ResourceStrings.Get(-838973015) + parts[0].Replace(',', '.') + ResourceStrings.Get(-838970689) + parts[1].Trim() + ResourceStrings.Get(-838979564));
					parts = SplitNumericPrefix(series.TargetName);
					writer.WriteLine(ResourceStrings.Get(-838973036) + parts[0].Replace(',', '.') + ResourceStrings.Get(-838970689) + parts[1].Trim() + ResourceStrings.Get(-838979564));
					parts = SplitNumericPrefix(series.Comment);
					writer.WriteLine(ResourceStrings.Get(-838973325) + parts[0].Replace(',', '.') + ResourceStrings.Get(-838970689) + parts[1].Trim() + ResourceStrings.Get(-838979564));
					parts = SplitNumericPrefix(series.Tag);
					writer.WriteLine(ResourceStrings.Get(-838973349) + parts[0].Replace(',', '.') + ResourceStrings.Get(-838970689) + parts[1].Trim() + ResourceStrings.Get(-838979564));
					parts = SplitNumericPrefix(series.DisplayLabel);
					writer.WriteLine(ResourceStrings.Get(-838973375) + parts[0].Replace(',', '.') + ResourceStrings.Get(-838970689) + parts[1].Trim() + ResourceStrings.Get(-838979564));
					i = 0;
					// The wavelength of sample i is the start wavelength plus stepTrackBar.Value
					// times i over 10, rounded to one decimal. With a step of 5, i of 3 and a
					// start of 380, that is 380 + 1.5 = 381.5. It does not depend on the
					// wavelengths read from the file.
					while (i < series.SampleCount)
					{
						// When IsVisible is set, each sample line also gets the hardware value
						// unit and a closing string. Otherwise the line ends right after the
						// number.
						bool flag4 = series.IsVisible;
						if (flag4)
						{
							writer.WriteLine(ResourceStrings.Get(-838973397) + (ToolPanel.GetStartWavelength() + Math.Round((Double)((float)stepTrackBar.Value * (float)i / 10f), 1)).ToString() + ResourceStrings.Get(-838973412) + series.Samples[i].ToString().Replace(',', '.') + ResourceStrings.Get(-838970689) + AppConfig.GetValueUnit(AppConfig.HardwareType) + ResourceStrings.Get(-838973425));
						}
						else
						{
							writer.WriteLine(ResourceStrings.Get(-838973397) + (ToolPanel.GetStartWavelength() + Math.Round((Double)((float)stepTrackBar.Value * (float)i / 10f), 1)).ToString() + ResourceStrings.Get(-838973412) + series.Samples[i].ToString().Replace(',', '.'));
						}
						i++;
					}
					// Close and the Dispose in finally both run on success. On an exception only
					// Dispose runs, which still releases the file before the catch shows its
					// message.
					writer.Close();
				}
				finally
				{
					IDisposable disposable = writer as IDisposable;
					bool flag5 = disposable != null;
					if (flag5)
					{
						disposable.Dispose();
					}
				}
			}
			catch
			{
				MessageBox.Show(this, ResourceStrings.Get(-838973436) + Environment.NewLine + ResourceStrings.Get(-838989138), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	/// <summary>
	/// Sets every field of the series to its default. Because series is an out parameter and fields
	/// such as MinY are passed by ref elsewhere, DataSeries is a struct with fields, and each of
	/// them must be assigned here before return. A new field needs a new line here, or the method
	/// will not compile.
	/// </summary>
	private void InitMeasurement(out MainForm.DataSeries series)
	{
		series.IsActive = true;
		// LoadFile writes data rows into this fixed buffer and never resizes it, so a file can
		// hold at most 4100 rows.
		series.Samples = new Double[4100];
		series.SampleCount = 0;
		// Total is the running peak of the samples. Starting it far below any real reading means
		// the first row read always replaces it.
		series.Total = -9.9e+100;
		series.MinX = 0f;
		series.MaxX = 0f;
		series.MinY = 0f;
		series.MaxY = 0f;
		series.OffsetX = 0f;
		series.OffsetY = 0f;
		series.Scale = 0f;
		series.Rank = 0;
		series.Title = ResourceStrings.Get(-838973256);
		series.LineColor = Color.Black;
		series.IsVisible = false;
		series.Code = string.Empty;
		series.IntegrationTime = string.Empty;
		series.Version = string.Empty;
		series.Author = string.Empty;
		series.Notes = string.Empty;
		series.SourceName = string.Empty;
		series.TargetName = string.Empty;
		series.Comment = string.Empty;
		series.Tag = string.Empty;
		series.Width = 1;
		series.Height = 0;
		series.Minimum = 0.0;
		// LoadFile lowers Maximum to the smallest wavelength read and raises Average to the
		// largest. These starting values, 9000 and 0, let the first row set both.
		series.Maximum = 9000.0;
		series.Average = 0.0;
		series.Name = string.Empty;
		series.Category = string.Empty;
		series.Description = string.Empty;
		series.Status = string.Empty;
		series.DisplayLabel = string.Empty;
		series.Created = DateTime.MinValue;
	}

	/// <summary>
	/// Loads a file as the current measurement. The series starts red with Rank 1, which sets it
	/// apart from results, whose Rank starts at 2. A cancelled dialog or a failed load returns with
	/// nothing on screen changed. ApplyMeasurement runs only after the dialog has been disposed.
	/// </summary>
	private void OpenMeasurementClick(Object sender, EventArgs e)
	{
		MainForm.DataSeries series;
		// LoadFile sets this to true only when the file has a visibility entry. ApplyMeasurement
		// uses it to decide whether to ask the user.
		bool flagRead = false;
		InitMeasurement(out series);
		series.IsActive = true;
		series.LineColor = Color.Red;
		series.Rank = 1;
		series.Title = ResourceStrings.Get(-838963059);
		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.InitialDirectory = AppConfig.GetInitialDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
			dialog.Filter = ResourceStrings.Get(-838973270);
			dialog.Title = ResourceStrings.Get(-838973306);
			bool flag2 = dialog.ShowDialog(this) == DialogResult.Cancel;
			if (flag2)
			{
				return;
			}
			bool flag3 = !LoadFile(dialog.FileName, ref series, ref flagRead);
			if (flag3)
			{
				return;
			}
		}
		ApplyMeasurement(series, flagRead);
	}

	/// <summary>
	/// Puts a freshly loaded series on screen as the current measurement. It always uses index 0 of
	/// each panel, creating that entry the first time and overwriting it after that. It then fills
	/// grid column 1, stores the series in baseSeries and turns on the controls that need a
	/// measurement.
	/// </summary>
	private void ApplyMeasurement(MainForm.DataSeries series, bool flagRead)
	{
		bool flag = !flagRead;
		if (flag)
		{
			// Reached only when the file gave no visibility entry. Yes sets IsVisible, which
			// together with AppConfig.AbsoluteDisplay decides how the curve is built below.
			bool flag2 = MessageBox.Show(this, ResourceStrings.Get(-838972571) + Environment.NewLine + ResourceStrings.Get(-838972423) + Environment.NewLine + Environment.NewLine + ResourceStrings.Get(-838972516), ResourceStrings.Get(-838972861), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			if (flag2)
			{
				series.IsVisible = true;
			}
		}
		else
		{
			// The visibility entry was read but is false, so only a notice is shown. IsVisible
			// stays false.
			bool flag3 = !series.IsVisible;
			if (flag3)
			{
				MessageBox.Show(this, ResourceStrings.Get(-838972876), ResourceStrings.Get(-838972758), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		// Index 0 of each panel belongs to the current measurement. Results from AddMeasurement
		// are appended after it, so updating index 0 never touches them. ViewPanel takes MinX and
		// MaxX, and TerminalPanel takes MinY and MaxY.
		bool flag4 = ViewPanel.GetPointCount() == 0;
		if (flag4)
		{
			ViewPanel.AddPoint(series.MinX, series.MaxX, ResourceStrings.Get(-838963059), true, series.LineColor);
		}
		else
		{
			ViewPanel.UpdatePoint(0, series.MinX, series.MaxX, ResourceStrings.Get(-838963059), true);
		}
		bool flag5 = TerminalPanel.GetPointCount() == 0;
		if (flag5)
		{
			TerminalPanel.AddPoint(series.MinY, series.MaxY, ResourceStrings.Get(-838963059), true, series.LineColor);
		}
		else
		{
			TerminalPanel.UpdatePoint(0, series.MinY, series.MaxY, ResourceStrings.Get(-838963059), true);
		}
		bool flag6 = series.SampleCount > 0;
		if (flag6)
		{
			Double[] values = new Double[series.SampleCount];
			// Four cases. AbsoluteDisplay equal to IsVisible copies raw readings. AbsoluteDisplay without
			// IsVisible gives zeros. IsVisible without AbsoluteDisplay divides by the peak: 125 over a
			// Total of 250 gives 0.5. With Total at 0 the array stays all zeros, since a new
			// double array starts zeroed.
			bool flag7 = AppConfig.AbsoluteDisplay == series.IsVisible;
			if (flag7)
			{
				Array.Copy(series.Samples, values, series.SampleCount);
			}
			else
			{
				bool flag8 = AppConfig.AbsoluteDisplay && !series.IsVisible;
				if (flag8)
				{
					for (int i = 0; i < series.SampleCount; i++)
					{
						values[i] = 0.0;
					}
				}
				else
				{
					bool flag9 = !AppConfig.AbsoluteDisplay && series.IsVisible && series.Total != 0.0;
					if (flag9)
					{
						for (int j = 0; j < series.SampleCount; j++)
						{
							values[j] = series.Samples[j] / series.Total;
						}
					}
				}
			}
			// A curve hidden by an earlier AddMeasurementClick is shown again here once its data
			// has been replaced.
			bool flag10 = ToolPanel.GetSeriesCount() == 0;
			if (flag10)
			{
				ToolPanel.AddSeries(values, series.SampleCount, series.Maximum, series.Average, true);
			}
			else
			{
				ToolPanel.UpdateSeries(values, series.SampleCount, series.Maximum, series.Average, 0);
				bool flag11 = !ToolPanel.IsSeriesVisible(0);
				if (flag11)
				{
					ToolPanel.ShowSeries(0);
				}
			}
		}
		// In AbsoluteDisplay mode, with no results yet, the add button picks the scale for the
		// measurement, so baseSeries holds it before the click.
		bool flag12 = AppConfig.AbsoluteDisplay && columnSpecs.Count == 0;
		if (flag12)
		{
			baseSeries = series;
			addButton.PerformClick();
		}
		// The settings grid is rebuilt from series.Name only while disconnectButton is hidden.
		bool flag13 = !disconnectButton.Visible;
		if (flag13)
		{
			PopulateSettingsGrid(series.Name, true);
		}
		FillRowValues(1, series, string.Empty);
		resultsGrid.Refresh();
		Invalidate();
		// baseSeries is assigned even when the add button click above already used it. DataSeries
		// is a value type, so this stores a copy, and later changes to series in this method would
		// not reach it.
		baseSeries = series;
		printButton.Enabled = true;
		cursorsItem.Enabled = true;
		fwhmItem.Enabled = true;
		cursorReadingItem.Enabled = true;
		ToolPanel.Enabled = true;
		MenuDropDown.Enabled = true;
		// Only the panel for the current view is enabled, TerminalPanel in the UV view and
		// ViewPanel otherwise. This matches the coordinates FillRowValues shows for each view.
		bool flag14 = AppConfig.CurrentView == AppConfig.ViewMode.Uv;
		if (flag14)
		{
			TerminalPanel.Enabled = true;
		}
		else
		{
			ViewPanel.Enabled = true;
		}
		ResetMenuItem.Enabled = true;
		bool flag15 = columnSpecs.Count > 1;
		if (flag15)
		{
			compareMenuItem.Enabled = true;
		}
	}

	/// <summary>
	/// Parses a measurement file into series and returns true on success. It returns false, after
	/// showing a message, when the file is missing, when its lowercased extension is not the
	/// expected one, or when any exception is thrown while reading. A false return can leave series
	/// partly filled, but AppConfig.BasePath has already been changed by then.
	/// </summary>
	private bool LoadFile(String path, ref MainForm.DataSeries series, ref bool flagRead)
	{
		// Section works as a small state machine. 0 means between blocks, and 1 to 4 mean the
		// metadata, display, data row and value blocks. A header line, compared in upper case
		// after trimming, chooses the block, and a closing line returns to 0. Unknown lines in
		// state 0 are ignored.
		int section = 0;
		bool flag = !File.Exists(path);
		if (flag)
		{
			MessageBox.Show(this, ResourceStrings.Get(-838972770) + path + ResourceStrings.Get(-838972787), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}
		bool flag2 = Path.GetExtension(path).ToLower() != ResourceStrings.Get(-838964216);
		if (flag2)
		{
			MessageBox.Show(this, ResourceStrings.Get(-838972770) + path + ResourceStrings.Get(-838974090), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}
		AppConfig.BasePath = Path.GetDirectoryName(path);
		try
		{
			using (StreamReader reader = new StreamReader(path))
			{
				String line = reader.ReadLine();
				while (line != null)
				{
					String key;
					line = line.Trim();
					bool flag4 = section == 0;
					if (flag4)
					{
						String upper = line.ToUpper();
						bool flag5 = upper == ResourceStrings.Get(-838979216);
						if (flag5)
						{
							section = 1;
						}
						else
						{
							bool flag6 = upper == ResourceStrings.Get(-838987974);
							if (flag6)
							{
								section = 2;
							}
							else
							{
								bool flag7 = upper == ResourceStrings.Get(-838971684);
								if (flag7)
								{
									section = 3;
								}
								else
								{
									bool flag8 = upper == ResourceStrings.Get(-838971443);
									if (flag8)
									{
										section = 4;
									}
								}
							}
						}
					}
					else
					{
						bool flag9 = line.ToUpper() == ResourceStrings.Get(-838979268);
						if (flag9)
						{
							section = 0;
						}
						else
						{
							bool flag10 = section == 1;
							if (flag10)
							{
								// GetLinePart splits a line into a key (part 0) and a value (part
								// 1). Keys are compared exactly, so unlike the section headers
								// they are case-sensitive.
								key = AppConfig.GetLinePart(line, 0);
								String value = AppConfig.GetLinePart(line, 1);
								bool flag11 = key == ResourceStrings.Get(-838974136);
								if (flag11)
								{
									series.Title = value;
								}
								else
								{
									bool flag12 = key == ResourceStrings.Get(-838974145);
									if (flag12)
									{
										series.Name = value;
									}
									else
									{
										bool flag13 = key == ResourceStrings.Get(-838974175);
										if (flag13)
										{
											series.Description = value;
										}
										else
										{
											bool flag14 = key == ResourceStrings.Get(-838974191);
											if (flag14)
											{
												series.Category = value;
											}
											else
											{
												bool flag15 = key == ResourceStrings.Get(-838974208);
												if (flag15)
												{
													// A timestamp that does not parse leaves 0, which is
													// still passed to AppConfig.ToDateTime instead of
													// being skipped.
													long timestamp = 0L;
													long.TryParse(value, out timestamp);
													series.Created = AppConfig.ToDateTime(timestamp);
												}
											}
										}
									}
								}
							}
							else
							{
								bool flag16 = section == 2;
								if (flag16)
								{
									key = AppConfig.GetLinePart(line, 0);
									String value = AppConfig.GetLinePart(line, 1);
									bool flag17 = key == ResourceStrings.Get(-838973974);
									if (flag17)
									{
										// Convert.ToBoolean accepts only "True" or "False",
										// ignoring case. Any other text throws, and the whole load
										// fails through the catch below.
										series.IsVisible = Convert.ToBoolean(value);
										flagRead = true;
									}
									else
									{
										bool flag18 = key == ResourceStrings.Get(-838973999);
										if (flag18)
										{
											series.Minimum = Convert.ToDouble(AppConfig.NormalizeDecimal(value));
										}
										else
										{
											bool flag19 = key == ResourceStrings.Get(-838974019);
											if (flag19)
											{
												// The key compared here is the same string that sets
												// Tag in the value block, so the block decides the
												// meaning: Height here, Tag there.
												series.Width = Convert.ToInt32(value);
											}
											else
											{
												bool flag20 = key == ResourceStrings.Get(-838974034);
												if (flag20)
												{
													series.Height = Convert.ToInt32(value);
												}
											}
										}
									}
								}
								else
								{
									bool flag21 = section == 3;
									if (flag21)
									{
										// Inside a data block, a blank line or a line with no ';'
										// throws and fails the whole load. The block must be
										// closed by its end line before any spacing.
										bool flag22 = line.Length == 0;
										if (flag22)
										{
											throw new Exception(ResourceStrings.Get(-838979145));
										}
										bool flag23 = !Enumerable.Contains<char>(line, ';');
										if (flag23)
										{
											throw new Exception(ResourceStrings.Get(-838979145));
										}
										String[] fields = line.Split(new Char[]
										{
											';'
										});
										// The value in the second field is cast to float before
										// being stored in a double array, so it keeps only single
										// precision. A file with more than 4100 rows overflows the
										// buffer here and ends in the catch.
										series.Samples[series.SampleCount] = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(fields[1]));
										bool flag24 = (double)series.Samples[series.SampleCount] > series.Total;
										if (flag24)
										{
											series.Total = (double)series.Samples[series.SampleCount];
										}
										series.SampleCount++;
										// Example rows "380;0.2", "385;0.7" and "390;0.4" leave
										// SampleCount at 3, Total at 0.7, Maximum at 380 and
										// Average at 390.
										float wavelength = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(fields[0]));
										bool flag25 = (double)wavelength < series.Maximum;
										if (flag25)
										{
											series.Maximum = (double)wavelength;
										}
										bool flag26 = (double)wavelength > series.Average;
										if (flag26)
										{
											series.Average = (double)wavelength;
										}
									}
									else
									{
										bool flag27 = section == 4;
										if (flag27)
										{
											key = AppConfig.GetLinePart(line, 0);
											String value = AppConfig.GetLinePart(line, 1);
											bool flag28 = key == ResourceStrings.Get(-838962242);
											if (flag28)
											{
												series.MinX = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(value));
											}
											else
											{
												bool flag29 = key == ResourceStrings.Get(-838962250);
												if (flag29)
												{
													series.MaxX = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(value));
												}
												else
												{
													bool flag30 = key == ResourceStrings.Get(-838968370);
													if (flag30)
													{
														// The coordinate-pair key holds both values
														// separated by ';'. A value with no ';' makes
														// coords[1] throw, and the load fails.
														String[] coords = value.Split(new Char[]
														{
															';'
														});
														series.MinX = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(coords[0].Trim()));
														series.MaxX = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(coords[1].Trim()));
													}
													else
													{
														bool flag31 = key == ResourceStrings.Get(-838974062);
														if (flag31)
														{
															series.MinY = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(value));
														}
														else
														{
															bool flag32 = key == ResourceStrings.Get(-838974071);
															if (flag32)
															{
																series.MaxY = (float)Convert.ToDouble(AppConfig.NormalizeDecimal(value));
															}
															else
															{
																bool flag33 = key == ResourceStrings.Get(-838974080);
																if (flag33)
																{
																	// Code keeps the rest of the raw line after the key
																	// and one separator character, not GetLinePart's
																	// value, so text that follows further separators is
																	// kept. More than 30 characters after the key makes
																	// the Code row 200 pixels high. Otherwise it is 19.
																	series.Code = line.Substring(key.Length + 1).Trim();
																	resultsGrid.Rows[rowIndexes[ResourceStrings.Get(-838988392)]].Height = ((line.Substring(key.Length + 1).Length > 30) ? 200 : 19);
																}
																else
																{
																	// Two keys fill IntegrationTime, so either spelling is
																	// read. Version and Tag work the same way.
																	bool flag34 = key == ResourceStrings.Get(-838974338);
																	if (flag34)
																	{
																		series.IntegrationTime = value;
																	}
																	else
																	{
																		bool flag35 = key == ResourceStrings.Get(-838974356);
																		if (flag35)
																		{
																			series.IntegrationTime = value;
																		}
																		else
																		{
																			bool flag36 = key == ResourceStrings.Get(-838974376);
																			if (flag36)
																			{
																				series.Version = value;
																			}
																			else
																			{
																				bool flag37 = key == ResourceStrings.Get(-838974388);
																				if (flag37)
																				{
																					series.Version = value;
																				}
																				else
																				{
																					bool flag38 = key == ResourceStrings.Get(-838974404);
																					if (flag38)
																					{
																						series.Author = value;
																					}
																					else
																					{
																						bool flag39 = key == ResourceStrings.Get(-838974422);
																						if (flag39)
																						{
																							series.Notes = value;
																						}
																						else
																						{
																							bool flag40 = key == ResourceStrings.Get(-838974437);
																							if (flag40)
																							{
																								series.SourceName = value;
																							}
																							else
																							{
																								bool flag41 = key == ResourceStrings.Get(-838974463);
																								if (flag41)
																								{
																									series.TargetName = value;
																								}
																								else
																								{
																									bool flag42 = key == ResourceStrings.Get(-838974229);
																									if (flag42)
																									{
																										series.Comment = value;
																									}
																									else
																									{
																										bool flag43 = key == ResourceStrings.Get(-838974034);
																										if (flag43)
																										{
																											series.Tag = value;
																										}
																										else
																										{
																											bool flag44 = key == ResourceStrings.Get(-838974242);
																											if (flag44)
																											{
																												series.Tag = value;
																											}
																											else
																											{
																												bool flag45 = key == ResourceStrings.Get(-838974265);
																												if (flag45)
																												{
																													series.DisplayLabel = value;
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					line = reader.ReadLine();
				}
				// When the file gives no name, the first suffix that the trimmed IntegrationTime
				// ends with, compared ignoring case, picks the matching entry of names. The
				// suffixes are tried in array order, so an earlier one wins over a later one.
				bool flag46 = series.Name == string.Empty;
				if (flag46)
				{
					String[] suffixes = new String[]
					{
						ResourceStrings.Get(-838984219),
						ResourceStrings.Get(-838984227),
						ResourceStrings.Get(-838984243),
						ResourceStrings.Get(-838984262)
					};
					String[] names = new String[]
					{
						ResourceStrings.Get(-838982735),
						ResourceStrings.Get(-838982744),
						ResourceStrings.Get(-838982745),
						ResourceStrings.Get(-838982754)
					};
					for (int i = 0; i < suffixes.Length; i++)
					{
						String integrationTime = series.IntegrationTime.Trim();
						bool flag47 = integrationTime.Length >= suffixes[i].Length && integrationTime.Substring(integrationTime.Length - suffixes[i].Length).ToUpper() == suffixes[i].ToUpper();
						if (flag47)
						{
							series.Name = names[i] + ResourceStrings.Get(-838974284);
							break;
						}
					}
				}
				bool flag48 = series.Name == string.Empty;
				if (flag48)
				{
					series.Name = ResourceStrings.Get(-838974297);
				}
				bool flag49 = series.Category == string.Empty;
				if (flag49)
				{
					series.Category = ResourceStrings.Get(-838990354);
				}
				bool flag50 = series.Description == string.Empty;
				if (flag50)
				{
					series.Description = ResourceStrings.Get(-838974320);
				}
				// A missing or zero Minimum is derived from the row count as 400 / SampleCount -
				// 1, rounded to one decimal. 80 rows give 4.0. With no rows the float division
				// gives infinity rather than throwing.
				bool flag51 = series.Minimum == 0.0;
				if (flag51)
				{
					series.Minimum = Math.Round((Double)(400f / (float)series.SampleCount - 1f), 1);
				}
				bool flag52 = series.Title == string.Empty;
				if (flag52)
				{
					series.Title = Path.GetFileNameWithoutExtension(path);
				}
				// This runs after every line has been read, so it sees the final MinX and MaxX.
				// MinY and MaxY are passed by ref and may be replaced by it.
				AppConfig.ConvertCoordinates(series.MinX, series.MaxX, ref series.MinY, ref series.MaxY);
			}
		}
		catch
		{
			MessageBox.Show(this, ResourceStrings.Get(-838974335) + Environment.NewLine + ResourceStrings.Get(-838989138), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}
		return true;
	}

	/// <summary>
	/// IsCursorShown clears cursorReadingItem's check and IsMarkerActive fwhmItem's. The label shows the
	/// right cursor minus the left and stays visible while any cursor, marker or zoom tool is
	/// active.
	/// </summary>
	private void ToggleCursors(Object sender, EventArgs e)
	{
		bool flag = ToolPanel.IsCursorShown();
		if (flag)
		{
			cursorReadingItem.Checked = false;
		}
		bool flag2 = ToolPanel.IsMarkerActive();
		if (flag2)
		{
			fwhmItem.Checked = false;
		}
		// The cursor tools and keyboard shortcuts follow the menu check. The difference text is
		// only refreshed while the item is checked, and otherwise keeps its last value.
		ToolPanel.SetCursorsEnabled(cursorsItem.Checked);
		AppConfig.EnableShortcuts = cursorsItem.Checked;
		bool @checked = cursorsItem.Checked;
		if (@checked)
		{
			differenceLabel.Text = ResourceStrings.Get(-838973631) + (ToolPanel.GetRightCursor() - ToolPanel.GetLeftCursor()).ToString() + ResourceStrings.Get(-838969869);
		}
		bool flag3 = ToolPanel.IsCursorActive() || ToolPanel.IsMarkerActive() || ToolPanel.IsCursorShown();
		if (flag3)
		{
			differenceLabel.Visible = true;
		}
		else
		{
			differenceLabel.Visible = false;
		}
	}

	/// <summary>
	/// Results with purity at or above AppConfig.PurityThreshold are named by the dominant wavelength
	/// in SourceName. The rest are named by the colour temperature in Author, or by MinX and MaxX
	/// when Author gives 0. Bands must stay identical to ClassifyColor.
	/// </summary>
	private String ClassifyLabel(MainForm.DataSeries series)
	{
		bool flag = Geometry.ComputePurity((double)series.MinX, (double)series.MaxX) >= (double)AppConfig.PurityThreshold;
		if (flag)
		{
			Double wavelength = AppConfig.ParseSuffixedValue(series.SourceName);
			// Bands are checked in order and the first match wins. At 575, the tests below 450, at
			// most 490, at most 520 and at most 567 all fail, and at most 579 gives the fifth
			// label. Anything above 619 gets the last one.
			bool flag2 = wavelength < 450.0;
			if (flag2)
			{
				return ResourceStrings.Get(-838973647);
			}
			bool flag3 = wavelength <= 490.0;
			if (flag3)
			{
				return ResourceStrings.Get(-838973652);
			}
			bool flag4 = wavelength <= 520.0;
			if (flag4)
			{
				return ResourceStrings.Get(-838973671);
			}
			bool flag5 = wavelength <= 567.0;
			if (flag5)
			{
				return ResourceStrings.Get(-838973674);
			}
			bool flag6 = wavelength <= 579.0;
			if (flag6)
			{
				return ResourceStrings.Get(-838973694);
			}
			bool flag7 = wavelength <= 597.0;
			if (flag7)
			{
				return ResourceStrings.Get(-838973449);
			}
			bool flag8 = wavelength <= 611.0;
			if (flag8)
			{
				return ResourceStrings.Get(-838973470);
			}
			bool flag9 = wavelength <= 619.0;
			if (flag9)
			{
				return ResourceStrings.Get(-838973475);
			}
			return ResourceStrings.Get(-838973495);
		}
		else
		{
			int temperature = AppConfig.ParseInt(series.Author);
			bool flag10 = temperature == 0;
			if (flag10)
			{
				// With no temperature, the chromaticity decides. Both below 0.3 gives the
				// blue-band label, and MinX above 0.3 with MaxX below 0.4 gives the red-band
				// label. A MinX of exactly 0.3 matches neither test and falls to the green-band
				// label.
				bool flag11 = (double)series.MinX < 0.3 && (double)series.MaxX < 0.3;
				if (flag11)
				{
					return ResourceStrings.Get(-838973652);
				}
				bool flag12 = (double)series.MinX > 0.3 && (double)series.MaxX < 0.4;
				if (flag12)
				{
					return ResourceStrings.Get(-838973495);
				}
				return ResourceStrings.Get(-838973674);
			}
			else
			{
				// Temperature bands have upper limits that include their edge. 3000 passes the
				// test for at most 3200 and gets the second warm label, and above 4900 gives the
				// last.
				bool flag13 = temperature <= 2500;
				if (flag13)
				{
					return ResourceStrings.Get(-838973497);
				}
				bool flag14 = temperature <= 3200;
				if (flag14)
				{
					return ResourceStrings.Get(-838973528);
				}
				bool flag15 = temperature <= 4900;
				if (flag15)
				{
					return ResourceStrings.Get(-838973537);
				}
				return ResourceStrings.Get(-838973557);
			}
		}
	}

	/// <summary>
	/// Uses the same purity test and bands as ClassifyLabel, returning a colour instead of a name.
	/// The label "red" matches Color.Red, so changing a limit in only one of the two methods would
	/// make a result's name and line colour disagree.
	/// </summary>
	private Color ClassifyColor(MainForm.DataSeries series)
	{
		bool flag = Geometry.ComputePurity((double)series.MinX, (double)series.MaxX) >= (double)AppConfig.PurityThreshold;
		if (flag)
		{
			Double wavelength = AppConfig.ParseSuffixedValue(series.SourceName);
			bool flag2 = wavelength < 450.0;
			if (flag2)
			{
				return Color.Violet;
			}
			bool flag3 = wavelength <= 490.0;
			if (flag3)
			{
				return Color.Blue;
			}
			bool flag4 = wavelength <= 520.0;
			if (flag4)
			{
				return Color.Cyan;
			}
			bool flag5 = wavelength <= 567.0;
			if (flag5)
			{
				return Color.Green;
			}
			bool flag6 = wavelength <= 579.0;
			if (flag6)
			{
				return Color.YellowGreen;
			}
			bool flag7 = wavelength <= 597.0;
			if (flag7)
			{
				return Color.Yellow;
			}
			bool flag8 = wavelength <= 611.0;
			if (flag8)
			{
				return Color.Orange;
			}
			bool flag9 = wavelength <= 619.0;
			if (flag9)
			{
				return Color.FromArgb(255, 191, 0);
			}
			return Color.Red;
		}
		else
		{
			int temperature = AppConfig.ParseInt(series.Author);
			bool flag10 = temperature == 0;
			if (flag10)
			{
				bool flag11 = (double)series.MinX < 0.3 && (double)series.MaxX < 0.3;
				if (flag11)
				{
					return Color.Blue;
				}
				bool flag12 = (double)series.MinX > 0.3 && (double)series.MaxX < 0.4;
				if (flag12)
				{
					return Color.Red;
				}
				return Color.Green;
			}
			else
			{
				bool flag13 = temperature <= 2500;
				if (flag13)
				{
					return Color.FromArgb(255, 215, 0);
				}
				bool flag14 = temperature <= 3200;
				if (flag14)
				{
					return Color.FromArgb(254, 244, 96);
				}
				bool flag15 = temperature <= 4900;
				if (flag15)
				{
					return Color.White;
				}
				return Color.FromArgb(175, 228, 248);
			}
		}
	}

	/// <summary>
	/// Adds the current measurement as a named result. series is a copy of baseSeries, since
	/// DataSeries is a value type, so setting Title and IsActive on it does not change baseSeries.
	/// </summary>
	private void AddMeasurementClick(Object sender, EventArgs e)
	{
		MainForm.DataSeries series = baseSeries;
		String text = ClassifyLabel(series);
		// Looks for a title no existing result uses, comparing trimmed titles ignoring case.
		// Attempt 0 tries the label alone, and later attempts add a separator and the attempt
		// number. If the label and label+1 are taken, label+2 is chosen. If all 50 are taken, the
		// bare label is offered anyway.
		for (int attempt = 0; attempt < 50; attempt++)
		{
			String candidate = (attempt < 1) ? text : (text + ResourceStrings.Get(-838976149) + attempt);
			bool taken = false;
			for (int i = 0; i < columnSpecs.Count; i++)
			{
				bool flag2 = columnSpecs[i].Title.Trim().ToLower() == candidate.ToLower();
				if (flag2)
				{
					taken = true;
					break;
				}
			}
			bool flag3 = !taken;
			if (flag3)
			{
				text = candidate;
				break;
			}
		}
		// The user may edit the proposed title in the input box. Cancel leaves everything
		// unchanged.
		bool flag4 = AppConfig.ShowInputBox(this, ResourceStrings.Get(-838961871), ResourceStrings.Get(-838961895) + text + ResourceStrings.Get(-838961674), ref text, false) == DialogResult.Cancel;
		if (!flag4)
		{
			series.Title = text;
			series.IsActive = true;
			AddMeasurement(series, true, string.Empty);
			ResetMenuItem.Enabled = false;
			// The details and notes forms, when open, are filled from the first result added only.
			// addedCount is not raised again after that.
			bool flag5 = addedCount == 0;
			if (flag5)
			{
				addedCount++;
				bool flag6 = IsFormOpen(ResourceStrings.Get(-838988538));
				if (flag6)
				{
					// The whole number in the first space-separated word of Author, or 0 when it
					// holds none.
					String[] words = series.Author.Split(new Char[]
					{
						' '
					});
					detailsForm.SetTitleAndPage(AppConfig.ParseInt(words[0]), series.Title);
				}
				bool flag7 = IsFormOpen(ResourceStrings.Get(-838966309));
				if (flag7)
				{
					notes.LoadValues(series.Code, series.Title);
				}
			}
			Invalidate();
			// Index 0 of each panel is hidden because the measurement now appears as its own
			// result entry. Only baseSeries is marked inactive here. The copy stored in
			// columnSpecs keeps IsActive true.
			ViewPanel.SetPointVisible(0, false);
			TerminalPanel.SetPointVisible(0, false);
			ToolPanel.HideCurve(0);
			baseSeries.IsActive = false;
		}
	}

	/// <summary>
	/// Appends series as a result. It sets Rank and LineColor, adds a curve and two points to the
	/// panels, stores the series in columnSpecs, tells the chart window, rebuilds cellValues and
	/// adds a grid column. refreshSettings only controls whether the settings grid is rebuilt.
	/// </summary>
	private void AddMeasurement(MainForm.DataSeries series, bool refreshSettings, String label)
	{
		// Rank is 2 plus the number of earlier results, because cellValues column 0 holds captions
		// and column 1 the base. With three results already stored, the new one gets 5.
		int rank = 2 + Enumerable.Count<MainForm.DataSeries>(columnSpecs);
		bool flag = series.Title.Length == 0;
		if (flag)
		{
			series.Title = string.Empty;
			// An empty title becomes a prefix plus one more than the highest number parsed from
			// existing titles. Titles giving 1 and 3 make the next one 4.
			int highest = 0;
			for (int i = 0; i < Enumerable.Count<MainForm.DataSeries>(columnSpecs); i++)
			{
				int number = AppConfig.ParseInt(columnSpecs[i].Title);
				bool flag2 = number > highest;
				if (flag2)
				{
					highest = number;
				}
			}
			series.Title = ResourceStrings.Get(-838973830) + (highest + 1);
		}
		series.Rank = rank;
		bool flag3 = Geometry.ComputePurity((double)series.MinX, (double)series.MaxX) >= (double)AppConfig.PurityThreshold;
		if (flag3)
		{
			Color color = ClassifyColor(series);
			bool used = false;
			for (int j = 0; j < Enumerable.Count<MainForm.DataSeries>(columnSpecs); j++)
			{
				bool flag5 = columnSpecs[j].LineColor == color;
				if (flag5)
				{
					used = true;
					break;
				}
			}
			bool flag6 = !used;
			if (flag6)
			{
				series.LineColor = color;
			}
			else
			{
				// When the colour for the band is already in use, the first palette colour no
				// result uses is taken instead. If the colour is still Red after that, whether
				// kept from the series or taken from the palette, the palette entry at the result
				// count modulo the palette size is used.
				for (int i = 0; i < Enumerable.Count<Color>(palette); i++)
				{
					used = false;
					for (int j = 0; j < Enumerable.Count<MainForm.DataSeries>(columnSpecs); j++)
					{
						bool flag7 = columnSpecs[j].LineColor == palette[i];
						if (flag7)
						{
							used = true;
							break;
						}
					}
					bool flag8 = !used;
					if (flag8)
					{
						series.LineColor = palette[i];
						break;
					}
				}
				bool flag9 = series.LineColor == Color.Red;
				if (flag9)
				{
					series.LineColor = palette[Enumerable.Count<MainForm.DataSeries>(columnSpecs) % Enumerable.Count<Color>(palette)];
				}
			}
		}
		else
		{
			series.LineColor = Color.Black;
		}
		// Same four scaling cases as in ApplyMeasurement, so a result is drawn on the same scale
		// it had as the current measurement.
		Double[] array = new Double[series.SampleCount];
		bool flag10 = AppConfig.AbsoluteDisplay == series.IsVisible;
		if (flag10)
		{
			Array.Copy(series.Samples, array, series.SampleCount);
		}
		else
		{
			bool flag11 = AppConfig.AbsoluteDisplay && !series.IsVisible;
			if (flag11)
			{
				for (int k = 0; k < series.SampleCount; k++)
				{
					array[k] = 0.0;
				}
			}
			else
			{
				bool flag12 = !AppConfig.AbsoluteDisplay && series.IsVisible && series.Total != 0.0;
				if (flag12)
				{
					for (int k = 0; k < series.SampleCount; k++)
					{
						array[k] = series.Samples[k] / series.Total;
					}
				}
			}
		}
		ToolPanel.AddSeries(array, series.SampleCount, series.Maximum, series.Average, true, series.LineColor, series.Title);
		ViewPanel.AddPoint(series.MinX, series.MaxX, series.Title, true, series.LineColor);
		TerminalPanel.AddPoint(series.MinY, series.MaxY, series.Title, true, series.LineColor);
		// The series is added after the panels are drawn, so a count minus one below is the new
		// series' index in columnSpecs.
		columnSpecs.Add(series);
		bool flag13 = !IsFormOpen(ResourceStrings.Get(-838961320));
		if (flag13)
		{
			addMenuItem.PerformClick();
		}
		else
		{
			chartWindow.AddChannel(Enumerable.Count<MainForm.DataSeries>(columnSpecs) - 1, series.Title, series.LineColor, series.Samples, series.SampleCount, series.IsActive);
			chartWindow.Show();
		}
		resultsGrid.Columns[1].Width = 90;
		int columnNumber = Enumerable.Count<MainForm.DataSeries>(columnSpecs) - 1;
		// A new array is made on every add, sized to the grid's current columns plus one so there
		// is room for the column added below. RefreshGrid and FillHeaderColumn then fill the
		// values again.
		cellValues = new Object[resultsGrid.Rows.Count, resultsGrid.Columns.Count + 1];
		RefreshGrid();
		FillHeaderColumn(AppConfig.HardwareType);
		bool flag14 = refreshSettings;
		if (flag14)
		{
			PopulateSettingsGrid(AppConfig.HardwareType, true);
		}
		// series.Rank is used as the grid column index, the same column RefreshGrid writes for
		// this result in cellValues.
		resultsGrid.Columns.Add(ResourceStrings.Get(-838973835) + columnNumber, series.Title);
		resultsGrid.Columns[series.Rank].Visible = true;
		resultsGrid.Columns[series.Rank].Width = 110;
		resultsGrid.FirstDisplayedScrollingColumnIndex = series.Rank;
		collapseItem.Enabled = true;
		bool flag15 = columnSpecs.Count > 1;
		if (flag15)
		{
			exportItem.Enabled = true;
		}
		bool flag16 = columnSpecs.Count > 1;
		if (flag16)
		{
			compareMenuItem.Enabled = true;
		}
		addMenuItem.Enabled = true;
	}

	/// <summary>
	/// Writes one series into a cellValues column, one row per field, found through rowIndexes by
	/// key. The UV view shows MinY and MaxY, and other views show MinX and MaxX, matching the
	/// caption FillHeaderColumn writes for that row.
	/// </summary>
	private void FillRowValues(int column, MainForm.DataSeries series, String label)
	{
		bool flag = AppConfig.CurrentView == AppConfig.ViewMode.Uv;
		if (flag)
		{
			cellValues[rowIndexes[ResourceStrings.Get(-838963151)], column] = series.MinY.ToString(ResourceStrings.Get(-838976070)) + ResourceStrings.Get(-838968361) + series.MaxY.ToString(ResourceStrings.Get(-838976070));
		}
		else
		{
			cellValues[rowIndexes[ResourceStrings.Get(-838963151)], column] = series.MinX.ToString(ResourceStrings.Get(-838976070)) + ResourceStrings.Get(-838968361) + series.MaxX.ToString(ResourceStrings.Get(-838976070));
		}
		cellValues[rowIndexes[ResourceStrings.Get(-838963952)], column] = series.OffsetX.ToString(ResourceStrings.Get(-838968730)) + ResourceStrings.Get(-838968361) + series.OffsetY.ToString(ResourceStrings.Get(-838968730)) + ResourceStrings.Get(-838968361) + series.Scale.ToString(ResourceStrings.Get(-838968730));
		cellValues[rowIndexes[ResourceStrings.Get(-838988392)], column] = SelectSummaryLine(series.Code, AppConfig.IsLocked);
		cellValues[rowIndexes[ResourceStrings.Get(-838983124)], column] = series.IntegrationTime;
		cellValues[rowIndexes[ResourceStrings.Get(-838963162)], column] = series.Version;
		cellValues[rowIndexes[ResourceStrings.Get(-838988303)], column] = series.Author;
		cellValues[rowIndexes[ResourceStrings.Get(-838963178)], column] = series.Notes;
		cellValues[rowIndexes[ResourceStrings.Get(-838963199)], column] = series.SourceName;
		cellValues[rowIndexes[ResourceStrings.Get(-838962968)], column] = series.TargetName;
		cellValues[rowIndexes[ResourceStrings.Get(-838962989)], column] = series.Comment;
		cellValues[rowIndexes[ResourceStrings.Get(-838963954)], column] = series.Tag;
		cellValues[rowIndexes[ResourceStrings.Get(-838963728)], column] = series.Status;
		cellValues[rowIndexes[ResourceStrings.Get(-838963001)], column] = series.DisplayLabel;
	}

	/// <summary>
	/// Rewrites every data column of cellValues from baseSeries and columnSpecs. cellValues must
	/// have at least two columns more than there are results, or the last write goes past the
	/// array.
	/// </summary>
	private void RefreshGrid()
	{
		FillRowValues(1, baseSeries, string.Empty);
		for (int i = 0; i < columnSpecs.Count; i++)
		{
			FillRowValues(i + 2, columnSpecs[i], string.Empty);
		}
		resultsGrid.Invalidate();
		resultsGrid.Refresh();
	}

	/// <summary>
	/// Fills column 0 with row captions. The coordinate caption follows the current view, as in
	/// FillRowValues, and the integration time and version captions depend on the units passed in.
	/// </summary>
	private void FillHeaderColumn(String units)
	{
		bool flag = AppConfig.CurrentView == AppConfig.ViewMode.Uv;
		if (flag)
		{
			cellValues[rowIndexes[ResourceStrings.Get(-838963151)], 0] = ResourceStrings.Get(-838968358);
		}
		else
		{
			cellValues[rowIndexes[ResourceStrings.Get(-838963151)], 0] = ResourceStrings.Get(-838968370);
		}
		cellValues[rowIndexes[ResourceStrings.Get(-838963952)], 0] = ResourceStrings.Get(-838963952);
		cellValues[rowIndexes[ResourceStrings.Get(-838988392)], 0] = ResourceStrings.Get(-838988392);
		cellValues[rowIndexes[ResourceStrings.Get(-838983124)], 0] = AppConfig.GetFieldCaption(ResourceStrings.Get(-838983124), units);
		cellValues[rowIndexes[ResourceStrings.Get(-838963162)], 0] = AppConfig.GetFieldCaption(ResourceStrings.Get(-838963162), units);
		cellValues[rowIndexes[ResourceStrings.Get(-838988303)], 0] = ResourceStrings.Get(-838988303);
		cellValues[rowIndexes[ResourceStrings.Get(-838963178)], 0] = ResourceStrings.Get(-838970016);
		cellValues[rowIndexes[ResourceStrings.Get(-838963199)], 0] = ResourceStrings.Get(-838969888);
		cellValues[rowIndexes[ResourceStrings.Get(-838962968)], 0] = ResourceStrings.Get(-838970241);
		cellValues[rowIndexes[ResourceStrings.Get(-838962989)], 0] = ResourceStrings.Get(-838970349);
		cellValues[rowIndexes[ResourceStrings.Get(-838963954)], 0] = ResourceStrings.Get(-838970222);
		cellValues[rowIndexes[ResourceStrings.Get(-838963728)], 0] = ResourceStrings.Get(-838967514);
		cellValues[rowIndexes[ResourceStrings.Get(-838963001)], 0] = ResourceStrings.Get(-838969646);
		cellValues[rowIndexes[ResourceStrings.Get(-838963740)], 0] = ResourceStrings.Get(-838973852);
	}
}
