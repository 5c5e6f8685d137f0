using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The file jobs J13-J19 on a measurement taken from the spectrometer stand-in: each writes or
/// reads what it computed from the program's own data.
/// </summary>
public class FileJobTests : IDisposable
{
	private readonly string folder = Path.Combine(Path.GetTempPath(), "spectro-files-" + Guid.NewGuid().ToString("N"));

	public FileJobTests()
	{
		Directory.CreateDirectory(folder);
	}

	public void Dispose()
	{
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Answers a file dialog (under Mono a form of its own) as the user does: types the path into
	/// its file name box and clicks its Open/Save button. Other dialogs are confirmed.
	/// </summary>
	private static DialogResult Choose(Form dialog, string path)
	{
		// Mono's file dialog lists the folder after it opens: the name is typed once it has.
		if (dialog != seen)
		{
			// The first call for a new dialog only records it. Returning None leaves it open until
			// the next call.
			seen = dialog;
			return DialogResult.None;
		}
		// Under Mono the dialog's form holds its FileDialog in a private "owner" field. Forms
		// without one are confirmed with OK.
		FieldInfo owner = dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
		FileDialog files = owner == null ? null : owner.GetValue(dialog) as FileDialog;
		if (files == null)
		{
			return DialogResult.OK;
		}
		((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(files)).Text = path;
		((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(files)).PerformClick();
		// Returns what the click set on the form, not a fixed OK.
		return dialog.DialogResult;
	}

	/// <summary>
	/// Static, so it persists from one call to the next for the same dialog.
	/// </summary>
	private static Form seen;

	private static object Series(RunningProgram program)
	{
		return program.On(form => DeviceJobTests.Field<object>(form, "baseSeries"));
	}

	/// <summary>The position of the measurement's marker (index 0) on a colour diagram.</summary>
	private static PointF Marker(RunningProgram program, string panel)
	{
		return program.On(form =>
		{
			object marker = ((IList)typeof(ChromaticityChart).GetField("markers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(DeviceJobTests.Field<object>(form, panel)))[0];
			return (PointF)marker.GetType().GetField("Position").GetValue(marker);
		});
	}

	[Fact]
	public void J13J14SavedMeasurementOpensAgainWithItsSamplesSettingsAndColourValues()
	{
		string saved = Path.Combine(folder, "measurement" + ResourceStrings.Get(-838964216));
		using (RunningProgram program = DeviceJobTests.Connected())
		{
			DeviceJobTests.Click(program, "runButton");
			object measured = Series(program);
			double[] plotted = DeviceJobTests.Plotted(program);
			// Copied, so the values compared later do not depend on the array the program keeps.
			double[] samples = (double[])DeviceJobTests.Field<double[]>(measured, "Samples").Clone();
			string position = DeviceJobTests.Cell(program, "POSITION");
			program.Answer = dialog => Choose(dialog, saved);
			DeviceJobTests.Click(program, "exportCsvItem");
			Assert.Contains(File.ReadAllLines(saved), line => line.StartsWith(ResourceStrings.Get(-838971547) + DeviceJobTests.Field<DateTime>(measured, "Created").Year));
			DeviceJobTests.Click(program, "disconnectButton");
			DeviceJobTests.Click(program, "openItem");
			object opened = Series(program);
			int count = DeviceJobTests.Field<int>(measured, "SampleCount");
			Assert.Equal(count, DeviceJobTests.Field<int>(opened, "SampleCount"));
			double[] read = DeviceJobTests.Field<double[]>(opened, "Samples");
			// Tolerance is relative: one millionth of each sample.
			Assert.All(Enumerable.Range(0, count), i => Assert.Equal(samples[i], read[i], samples[i] * 1e-6));
			foreach (string name in new[] { "MinX", "MaxX", "MinY", "MaxY" })
			{
				Assert.Equal(DeviceJobTests.Field<float>(measured, name), DeviceJobTests.Field<float>(opened, name));
			}
			foreach (string name in new[] { "Name", "Description", "Category", "Title", "IntegrationTime", "Version", "Author", "Notes", "SourceName", "TargetName", "Comment", "Tag", "DisplayLabel", "Code" })
			{
				// Only the measured side is trimmed, so the opened value must come back already
				// without surrounding whitespace.
				Assert.Equal(DeviceJobTests.Field<string>(measured, name).Trim(), DeviceJobTests.Field<string>(opened, name));
			}
			Assert.Equal(DeviceJobTests.Field<double>(measured, "Minimum"), DeviceJobTests.Field<double>(opened, "Minimum"));
			Assert.Equal(DeviceJobTests.Field<int>(measured, "Width"), DeviceJobTests.Field<int>(opened, "Width"));
			Assert.Equal(DeviceJobTests.Field<int>(measured, "Height"), DeviceJobTests.Field<int>(opened, "Height"));
			// The "s" format drops fractions of a second, so only whole seconds must survive the
			// round trip.
			Assert.Equal(DeviceJobTests.Field<DateTime>(measured, "Created").ToString("s"), DeviceJobTests.Field<DateTime>(opened, "Created").ToString("s"));
			double[] replotted = DeviceJobTests.Plotted(program);
			Assert.Equal(plotted.Length, replotted.Length);
			Assert.All(Enumerable.Range(0, plotted.Length), i => Assert.Equal(plotted[i], replotted[i], 1e-6));
			// The marker is expected at the (MinX, MaxX) pair on one diagram and at (MinY, MaxY)
			// on the other.
			Assert.Equal(new PointF(DeviceJobTests.Field<float>(measured, "MinX"), DeviceJobTests.Field<float>(measured, "MaxX")), Marker(program, "ViewPanel"));
			Assert.Equal(new PointF(DeviceJobTests.Field<float>(measured, "MinY"), DeviceJobTests.Field<float>(measured, "MaxY")), Marker(program, "TerminalPanel"));
			Assert.Equal(position, DeviceJobTests.Cell(program, "POSITION"));
			Assert.Equal(DeviceJobTests.Field<string>(measured, "IntegrationTime"), DeviceJobTests.Cell(program, "Integration Time (usec)"));
			// A file of another kind, and a missing one, dropped on the window, are refused by
			// LoadFile's own checks.
			string other = Path.Combine(folder, "measurement.txt");
			File.Copy(saved, other);
			List<string> refused = new List<string>();
			program.Answer = dialog =>
			{
				refused.Add((string)dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog));
				return DialogResult.OK;
			};
			foreach (string path in new[] { other, Path.Combine(folder, "missing" + ResourceStrings.Get(-838964216)) })
			{
				// Counting first makes the wait end on this path's own message.
				int before = refused.Count;
				// The drop is raised by calling the form's OnDragDrop directly, with the path as
				// FileDrop data.
				program.On(form => typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) }));
				DeviceJobTests.WaitFor(() => refused.Count > before);
			}
			Assert.Equal(new[] { ResourceStrings.Get(-838972770) + other + ResourceStrings.Get(-838974090), ResourceStrings.Get(-838972770) + Path.Combine(folder, "missing" + ResourceStrings.Get(-838964216)) + ResourceStrings.Get(-838972787) }, refused);
			// Neither refused file may add anything to the comparison set.
			Assert.Empty(program.On(form => DeviceJobTests.Field<IList>(form, "columnSpecs")));
		}
	}

	[Fact]
	public void J13DotDecimalFileOpensUnderACommaCultureOnItsOwnScaleAndIsAddedFirstBesideTheDetailsWindow()
	{
		// Written where the decimal separator is a dot, without the colour temperature line.
		string path = Path.Combine(folder, "dots" + ResourceStrings.Get(-838964216));
		// 40 samples from 380.5 to 400 nm in 0.5 nm steps. All are 1.25 except the second (381.0
		// nm), which is 3.5.
		File.WriteAllLines(path, new[]
		{
			ResourceStrings.Get(-838987974), ResourceStrings.Get(-838973974) + "=True", ResourceStrings.Get(-838973999) + "=0.5", ResourceStrings.Get(-838979268),
			ResourceStrings.Get(-838971684),
		}.Concat(Enumerable.Range(1, 40).Select(i => (380 + 0.5 * i).ToString(System.Globalization.CultureInfo.InvariantCulture) + (i == 2 ? ";3.5" : ";1.25"))).Concat(new[]
		{
			ResourceStrings.Get(-838979268),
			ResourceStrings.Get(-838971443), ResourceStrings.Get(-838962242) + "=0.3127", ResourceStrings.Get(-838962250) + "=0.329", ResourceStrings.Get(-838979268),
		}));
		try
		{
			using (RunningProgram program = DeviceJobTests.Connected())
			{
				// Absolute display, opened where the decimal separator is a comma (the culture holds
				// within the call on the window's thread).
				program.Answer = dialog => Choose(dialog, path);
				program.On(form =>
				{
					DeviceJobTests.Field<CheckBox>(form, "absoluteCheckBox").Checked = true;
					// The comma culture is set on the window's thread inside this call, so it is
					// in force while the open runs.
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
					DeviceJobTests.Field<ToolStripItem>(form, "openItem").PerformClick();
					return 0;
				});
				object opened = Series(program);
				// The expected values are the file's first wavelength, last wavelength and step.
				Assert.Equal(new[] { 380.5, 400, 0.5 }, new[] { "Maximum", "Average", "Minimum" }.Select(name => DeviceJobTests.Field<double>(opened, name)));
				// The second pair is computed from the first.
				Assert.Equal(new[] { 0.3127f, 0.329f }, new[] { "MinX", "MaxX" }.Select(name => DeviceJobTests.Field<float>(opened, name)));
				// The scale chosen for it is the smallest that holds its peak of 3.5: 5 of the unit.
				Assert.Equal(new object[] { "5", 3 }, program.On(form => new object[] { DeviceJobTests.Field<ComboBox>(form, "countCombo").SelectedItem, DeviceJobTests.Field<ComboBox>(form, "orientationCombo").SelectedIndex }));

				// The details window open, the opened measurement is added as the first result.
				PreviewForm preview = program.On(form =>
				{
					// A click on column 1 of that row opens the details window. Single requires
					// exactly one to be open.
					typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DeviceJobTests.Field<DataGridView>(form, "resultsGrid"), new object[] { new DataGridViewCellEventArgs(1, DeviceJobTests.Field<Dictionary<string, int>>(form, "rowIndexes")[ResourceStrings.Get(-838988303)]) });
					return Application.OpenForms.OfType<PreviewForm>().Single();
				});
				DeviceJobTests.Click(program, "ResetMenuItem");
				object added = Assert.Single(program.On(form => DeviceJobTests.Field<IList>(form, "columnSpecs")).Cast<object>());
				Assert.Equal(ResourceStrings.Get(-838988480) + DeviceJobTests.Field<string>(added, "Title"), program.On(form => preview.Text));
				// A click on the result's column, its colour temperature no number, shows it there too.
				Assert.Equal(ResourceStrings.Get(-838988480) + DeviceJobTests.Field<string>(added, "Title"), program.On(form =>
				{
					object unnumbered = DeviceJobTests.Field<IList>(form, "columnSpecs")[0];
					// If the element is a struct, the list hands out a boxed copy. SetValue
					// changes only that box, so it is written back below.
					unnumbered.GetType().GetField("Author").SetValue(unnumbered, "n/a");
					DeviceJobTests.Field<IList>(form, "columnSpecs")[0] = unnumbered;
					typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DeviceJobTests.Field<DataGridView>(form, "resultsGrid"), new object[] { new DataGridViewCellEventArgs(2, DeviceJobTests.Field<Dictionary<string, int>>(form, "rowIndexes")[ResourceStrings.Get(-838988303)]) });
					return preview.Text;
				}));
			}
		}
		finally
		{
			// The absolute display's flag outlives the window: the next test starts without it.
			AppConfig.AbsoluteDisplay = false;
		}
	}

	/// <summary>A measurement taken from the stand-in, added to the comparison set if asked.</summary>
	private static RunningProgram Measured(bool compared)
	{
		RunningProgram program = DeviceJobTests.Connected();
		DeviceJobTests.Click(program, "runButton");
		if (!compared)
		{
			return program;
		}
		// Confirms whatever dialog the reset step raises.
		program.Answer = dialog => DialogResult.OK;
		DeviceJobTests.Click(program, "ResetMenuItem");
		return program;
	}

	/// <summary>Clicks the menu item, answering its file dialog with the path; returns the lines written.</summary>
	private static string[] Written(RunningProgram program, string item, string path)
	{
		program.Answer = dialog => Choose(dialog, path);
		DeviceJobTests.Click(program, item);
		// The file is read as soon as Click returns, so the write must be done by then.
		return File.ReadAllLines(path);
	}

	/// <summary>Numbers as equal as their text (15 digits) keeps them.</summary>
	private sealed class Close : IEqualityComparer<double>
	{
		public bool Equals(double x, double y)
		{
			// When x is 0 the tolerance is 0, so only an exact match passes.
			return Math.Abs(x - y) <= Math.Abs(x) * 1e-14;
		}

		public int GetHashCode(double value)
		{
			// A constant hash keeps equal-within-tolerance values consistent; Equals alone
			// decides.
			return 0;
		}
	}

	private static double Number(string text)
	{
		// The written numbers use a dot, whatever the culture of the test host.
		return double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void J15ReportHoldsTheColourValuesAndTheSamples()
	{
		using (RunningProgram program = Measured(false))
		{
			object series = Series(program);
			string[] lines = Written(program, "saveSnapshotItem", Path.Combine(folder, "report.txt"));
			Assert.Equal(ResourceStrings.Get(-838973140) + DeviceJobTests.Field<float>(series, "MinX"), lines[0]);
			Assert.Equal(ResourceStrings.Get(-838973182) + DeviceJobTests.Field<float>(series, "MaxY"), lines[3]);
			Assert.Contains(ResourceStrings.Get(-838971091) + "A" + ResourceStrings.Get(-838972963) + "1", lines);
			int count = DeviceJobTests.Field<int>(series, "SampleCount");
			double[] samples = DeviceJobTests.Field<double[]>(series, "Samples");
			// The samples are the last count lines of the report.
			string[] sampleLines = lines.Skip(lines.Length - count).ToArray();
			for (int i = 0; i < count; i++)
			{
				// The line prefix is stripped, then the line is split on either separator into
				// wavelength and value.
				string[] pair = sampleLines[i].Substring(ResourceStrings.Get(-838973397).Length).Split(new[] { ResourceStrings.Get(-838973412), ResourceStrings.Get(-838970689) }, StringSplitOptions.None);
				// Wavelengths start at 380 and step by 1.
				Assert.Equal(380 + i, Number(pair[0]));
				Assert.Equal(samples[i], Number(pair[1]), samples[i] * 1e-12);
			}
		}
	}

	[Fact]
	public void J16CsvHoldsTheCurrentSpectrumAndAllSpectra()
	{
		using (RunningProgram program = Measured(true))
		{
			double[] plotted = DeviceJobTests.Plotted(program);
			string[] current = Written(program, "borderColorItem", Path.Combine(folder, "current.csv"));
			string[] all = Written(program, "deleteMenuItem", Path.Combine(folder, "all.csv"));
			// One header line plus one line per plotted point.
			Assert.Equal(1 + plotted.Length, current.Length);
			Assert.Equal(1 + plotted.Length, all.Length);
			for (int i = 0; i < plotted.Length; i++)
			{
				Assert.Equal(new[] { 380.0 + i, plotted[i] }, current[1 + i].Split(';').Select(Number).ToArray(), new Close());
				// The measurement was added to the comparison set, so "all" repeats the plotted
				// values in a second column.
				Assert.Equal(new[] { 380.0 + i, plotted[i], plotted[i] }, all[1 + i].Split(';').Select(Number).ToArray(), new Close());
			}
			// J14 from the spectra list window: the compared spectrum is saved in the program's own format.
			string listed = Path.Combine(folder, "listed" + ResourceStrings.Get(-838964216));
			DeviceJobTests.Click(program, "addMenuItem");
			program.Answer = dialog => Choose(dialog, listed);
			program.On(form =>
			{
				ChannelListForm list = DeviceJobTests.Field<ChannelListForm>(form, "chartWindow");
				// The private index is set directly to pick the first listed spectrum before
				// applying the menu item.
				typeof(ChannelListForm).GetField("selectedIndex", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, 0);
				DeviceJobTests.Field<ToolStripMenuItem>(list, "applyNameMenuItem").PerformClick();
				return 0;
			});
			// Only lines with a ';' count as sample lines.
			Assert.Equal(plotted.Length, File.ReadAllLines(listed).Count(line => line.Contains(";")));
		}
	}

	[Fact]
	public void J17ResultsTableIsExportedAndCopied()
	{
		using (RunningProgram program = Measured(false))
		{
			string position = DeviceJobTests.Cell(program, "POSITION");
			program.On(form =>
			{
				DataGridView grid = DeviceJobTests.Field<DataGridView>(form, "resultsGrid");
				// The current cell must be in column 1 of the POSITION row for the column export
				// and copies to use it.
				grid.CurrentCell = grid.Rows[DeviceJobTests.Field<Dictionary<string, int>>(form, "rowIndexes")["POSITION"]].Cells[1];
				return 0;
			});
			string[] table = Written(program, "fontColorItem", Path.Combine(folder, "table.txt"));
			string[] column = Written(program, "alignJustifyItem", Path.Combine(folder, "column.txt"));
			// POSITION reads as two values separated by '/', e.g. "0.31 / 0.33" gives ["0.31",
			// "0.33"].
			string[] xy = position.Split('/').Select(value => value.Trim()).ToArray();
			// The coordinate row is written as one line per coordinate, a column per spectrum.
			Assert.Equal(new[] { xy[0] }, table[0].Split(';').Skip(1));
			Assert.Equal(new[] { xy[1] }, table[1].Split(';').Skip(1));
			Assert.Equal(new[] { xy[0] }, column[0].Split(';').Skip(1));
			Assert.Equal(new[] { xy[1] }, column[1].Split(';').Skip(1));
			Func<string, string> copied = item =>
			{
				DeviceJobTests.Click(program, item);
				return program.On(form => Clipboard.GetText());
			};
			Assert.Equal(xy[0], copied("themeNoneItem"));
			Assert.Equal(position, copied("themeCustomItem"));
			Assert.Contains(xy[0], copied("themeDefaultItem").Split(new[] { Environment.NewLine }, StringSplitOptions.None));
			program.On(form =>
			{
				Clipboard.Clear();
				// Ctrl+Shift+C on the grid is expected to copy just the current cell's first
				// value.
				typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DeviceJobTests.Field<DataGridView>(form, "resultsGrid"), new object[] { new KeyEventArgs(Keys.C | Keys.Control | Keys.Shift) });
				return 0;
			});
			Assert.Equal(xy[0], program.On(form => Clipboard.GetText()));
		}
	}

	[Fact]
	public void J18ChartImagesAndSpectrumDataAreSavedAndCopied()
	{
		using (RunningProgram program = Measured(false))
		{
			double[] plotted = DeviceJobTests.Plotted(program);
			string spectrum = Path.Combine(folder, "spectrum.png");
			string diagram = Path.Combine(folder, "diagram.png");
			Written(program, "fillColorItem", spectrum);
			Written(program, "alignLeftItem", diagram);
			Size chart = program.On(form => DeviceJobTests.Field<SpectrumChart>(form, "ToolPanel").GetChartImage().Size);
			Size cie = program.On(form => DeviceJobTests.Field<CieChartControl>(form, "ViewPanel").GetChartImage().Size);
			// The two charts must differ in size, so each saved image's size shows which chart it
			// came from.
			Assert.NotEqual(chart, cie);
			using (Image image = Image.FromFile(spectrum))
			{
				Assert.Equal(chart, image.Size);
			}
			using (Image image = Image.FromFile(diagram))
			{
				Assert.Equal(cie, image.Size);
			}
			// Mono's clipboard keeps an image but gives none back to the program that set it.
			foreach (string item in new[] { "duplicateMenuItem", "editMenuItem" })
			{
				program.On(form =>
				{
					Clipboard.Clear();
					return 0;
				});
				DeviceJobTests.Click(program, item);
				// Only the presence of an image is checked; its contents cannot be read back.
				Assert.True(program.On(form => Clipboard.ContainsImage()));
			}
			DeviceJobTests.Click(program, "renameMenuItem");
			string[] data = program.On(form => Clipboard.GetText()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(plotted.Length, data.Length);
			Assert.All(Enumerable.Range(0, data.Length), i => Assert.Equal(new[] { 380.0 + i, plotted[i] }, data[i].Split(';').Select(Number).ToArray(), new Close()));
		}
	}

	[Fact]
	public void J19ReportPrintsToTheCupsPdfPrinter()
	{
		string printed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
		Directory.CreateDirectory(printed);
		// Only PDFs written after this moment count, and only those are deleted at the end.
		DateTime start = DateTime.Now;
		using (RunningProgram program = Measured(false))
		{
			bool asked = false;
			program.Answer = dialog =>
			{
				FieldInfo owner = dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
				PrintDialog print = owner == null ? null : owner.GetValue(dialog) as PrintDialog;
				if (print == null)
				{
					return DialogResult.Cancel;
				}
				asked = true;
				((Button)typeof(PrintDialog).GetField("accept_button", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(print)).PerformClick();
				return dialog.DialogResult;
			};
			DeviceJobTests.Click(program, "printButton");
			Assert.True(asked);

			// With a set too wide for one page's table, the blocks that do not fit above the
			// footer are printed on further pages.
			program.Answer = dialog => DialogResult.OK;
			DeviceJobTests.Click(program, "ResetMenuItem");
			DeviceJobTests.Click(program, "runButton");
			DeviceJobTests.Click(program, "ResetMenuItem");
			DeviceJobTests.Click(program, "iconListItem");
			DeviceJobTests.Click(program, "iconListItem");
			// One column fewer than the grid has: the upper bound of one page per result column.
			int columns = program.On(form => DeviceJobTests.Field<DataGridView>(form, "resultsGrid").Columns.Count - 1);
			int pages = program.On(form =>
			{
				// The preview controller renders the pages in memory, so counting them sends no
				// second job to the printer.
				PreviewPrintController preview = new PreviewPrintController();
				PrintDocument document = DeviceJobTests.Field<PrintDocument>(form, "printDocument");
				document.PrintController = preview;
				document.Print();
				return preview.GetPreviewPageInfo().Length;
			});
			// At least 2 pages shows the wide table spilled onto further pages.
			Assert.InRange(pages, 2, columns);
		}
		// cups-pdf writes the page (chart, diagram, table and footer) as a PDF of some 45 kB.
		DeviceJobTests.WaitFor(() => new DirectoryInfo(printed).GetFiles("*.pdf").Any(file => file.LastWriteTime >= start && file.Length > 20000));
		Assert.Contains(new DirectoryInfo(printed).GetFiles("*.pdf"), file => file.LastWriteTime >= start && file.Length > 20000);
		new DirectoryInfo(printed).GetFiles("*.pdf").Where(file => file.LastWriteTime >= start).ToList().ForEach(file => file.Delete());
	}
}
