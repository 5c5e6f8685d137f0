using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Spectrometer_frontend.Properties;
using Xunit;
using static DeviceJobTests;

/// <summary>
/// The jobs on measured spectra J11, J12 and J20-J23, run as a user runs them on spectra the
/// stand-in measured (its lamp peaks at 450 nm with 0.6 at 570 nm, reported calibrated).
/// </summary>
public class ComparisonJobTests : IDisposable
{
	/// <summary>
	/// One folder serves the whole class. xUnit makes a new instance per test and calls Dispose
	/// after each, so every test starts without it.
	/// </summary>
	private static readonly string folder = Path.Combine(Path.GetTempPath(), "spectro-comparison-tests");

	public void Dispose()
	{
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void SpectraListSwitchDrawsItsTextAndBorderInTheColoursSet()
	{
		// The three colours are set apart, red text, blue border and lime shadow, so each check
		// finds only its own part.
		using (ToggleSwitch toggle = new ToggleSwitch { Size = new Size(134, 22), Text = "spectrum", ForeColor = Color.Red })
		using (Bitmap image = new Bitmap(134, 22))
		{
			toggle.BorderColor(Color.Blue);
			toggle.ShadowColor(Color.Lime);
			toggle.DrawToBitmap(image, new Rectangle(0, 0, 134, 22));
			// Walks all 134×22 pixels, with index i at (i % 134, i / 134).
			Func<Func<Color, bool>, bool> drawn = test => Enumerable.Range(0, 134 * 22).Any(i => test(image.GetPixel(i % 134, i / 134)));
			Assert.True(drawn(pixel => pixel.R > pixel.G + 100 && pixel.R > pixel.B + 100));
			Assert.True(drawn(pixel => pixel.B > pixel.R + 50 && pixel.B > pixel.G + 50));
			Assert.True(drawn(pixel => pixel.G > pixel.R + 50 && pixel.G > pixel.B + 50));
		}
	}

	/// <summary>Runs a measurement with this many averages (the J8 input).</summary>
	private static void Measure(RunningProgram program, int averages)
	{
		program.On(form => Field<NumericUpDown>(form, "averagesInput").Value = averages);
		Click(program, "runButton");
	}

	private static double[] Samples(object spectrum)
	{
		// The array can be longer than the spectrum, so only the first SampleCount values count.
		return Field<double[]>(spectrum, "Samples").Take(Field<int>(spectrum, "SampleCount")).ToArray();
	}

	/// <summary>The text box of an input box (AppConfig.ShowInputBox) or null.</summary>
	private static TextBox InputBox(Form dialog)
	{
		// The input box is a plain Form, matched by exact type. Other dialogs are subclasses and
		// give null.
		return dialog.GetType() == typeof(Form) ? dialog.Controls.OfType<TextBox>().FirstOrDefault() : null;
	}

	/// <summary>
	/// Answers a file dialog (Mono's own form) as the user does: types the path and clicks Open or Save.
	/// </summary>
	private static DialogResult Choose(Form dialog, string path)
	{
		// These private field names must match Mono's FileDialog. If one differs, GetField returns
		// null and the lookup throws.
		FileDialog owner = (FileDialog)typeof(CommonDialog).GetNestedType("DialogForm", Members).GetField("owner", Members).GetValue(dialog);
		((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Members).GetValue(owner)).Text = path;
		((Button)typeof(FileDialog).GetField("openSaveButton", Members).GetValue(owner)).PerformClick();
		// This value answers the Answer callback; the dialog's own result comes from the Open/Save
		// click.
		return DialogResult.OK;
	}

	private static bool IsFileDialog(Form dialog)
	{
		// The runtime's file dialog form is nested in CommonDialog, so its declaring type
		// identifies it.
		return dialog.GetType().DeclaringType == typeof(CommonDialog);
	}

	/// <summary>
	/// The folder of the files the tests give the file dialogs, set as the program's remembered
	/// folder (where the dialogs open) while a test runs.
	/// </summary>
	private static string Folder()
	{
		// BasePath is set on every call.
		AppConfig.BasePath = folder;
		return Directory.CreateDirectory(AppConfig.BasePath).FullName;
	}

	/// <summary>
	/// The smallest spectrum file LoadFile (MainForm.MeasurementFiles.cs:347) reads: the sample block (wavelength;value)
	/// and the colour block with the chromaticity and dominant wavelength.
	/// </summary>
	private static string SpectrumFile(double x, double y, string wavelength, params double[] samples)
	{
		// A fresh name per file keeps several files of one test apart.
		string path = Path.Combine(Folder(), Guid.NewGuid().ToString("N") + ResourceStrings.Get(-838964216));
		List<string> lines = new List<string> { ResourceStrings.Get(-838971684) };
		// One sample per nanometre from 380 nm, so 40 samples cover 380–419 nm.
		lines.AddRange(samples.Select((sample, i) => (380 + i) + ";" + sample));
		lines.AddRange(new[] { ResourceStrings.Get(-838979268), ResourceStrings.Get(-838971443) });
		lines.Add(ResourceStrings.Get(-838962242) + "=" + x);
		lines.Add(ResourceStrings.Get(-838962250) + "=" + y);
		lines.Add(ResourceStrings.Get(-838974437) + "=" + wavelength);
		lines.AddRange(new[] { ResourceStrings.Get(-838979268), string.Empty });
		File.WriteAllLines(path, lines);
		return path;
	}

	[Fact]
	public void J11ComparisonSetAddsRecoloursRenamesHidesDeletesAndClears()
	{
		string blue = SpectrumFile(0.15, 0.06, "470", Enumerable.Range(1, 40).Select(i => (double)i).ToArray());
		string green = SpectrumFile(0.2, 0.7, "530", Enumerable.Repeat(2.0, 40).ToArray());
		try
		{
			using (RunningProgram program = Connected())
			{
				// The remembered folder is set again now that the program is running.
				Folder();
				Measure(program, 4);
				// Only input boxes are confirmed; any other dialog is cancelled.
				program.Answer = dialog => InputBox(dialog) != null ? DialogResult.OK : DialogResult.Cancel;
				Click(program, "ResetMenuItem");
				List<object> set = Spectra(program, "columnSpecs");
				ChannelListForm list = program.On(form => Application.OpenForms.OfType<ChannelListForm>().Single());
				// Single also checks that the set holds exactly one spectrum.
				Assert.Equal(Samples(program.On(form => Field<object>(form, "baseSeries"))), Samples(Assert.Single(set)));
				// White light lies below the purity bound: drawn black.
				Assert.InRange(Geometry.ComputePurity(0.346, 0.348), 0.0, AppConfig.PurityThreshold);
				Assert.Equal(Color.Black, Field<Color>(set[0], "LineColor"));
				// Grid column 2 holds the set's first spectrum: MinX and MaxX to three decimals
				// with a separator between.
				Assert.Equal(Field<float>(set[0], "MinX").ToString("F3") + ResourceStrings.Get(-838968361) + Field<float>(set[0], "MaxX").ToString("F3"), program.On(form => Field<object[,]>(form, "cellValues")[0, 2]));

				// The measurement taken between the two clicks becomes the set's second spectrum.
				Click(program, "iconSmallItem");
				Measure(program, 8);
				Click(program, "iconSmallItem");
				set = Spectra(program, "columnSpecs");
				Assert.Equal(2, set.Count);
				Assert.Equal(Samples(program.On(form => Field<object>(form, "baseSeries"))), Samples(set[1]));

				// The file dialog is answered with the blue file. The drop below adds the green
				// one without a dialog.
				program.Answer = dialog => IsFileDialog(dialog) ? Choose(dialog, blue) : DialogResult.Cancel;
				Click(program, "sideHideItem");
				program.On(form =>
				{
					DataObject data = new DataObject(DataFormats.FileDrop, new[] { green });
					// Called directly with FileDrop data, as a dropped file arrives.
					typeof(ChannelListForm).GetMethod("OnDragDrop", Members).Invoke(list, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
					return 0;
				});
				set = Spectra(program, "columnSpecs");
				// The two measured spectra, then the blue and the green file, in load order.
				Assert.Equal(4, set.Count);
				Assert.Equal(Enumerable.Range(1, 40).Select(i => (double)i), Samples(set[2]));
				// Pure colours are classed by their dominant wavelength.
				Assert.Equal(new[] { Color.Blue, Color.Green }, set.Skip(2).Select(spectrum => Field<Color>(spectrum, "LineColor")));

				program.Answer = dialog =>
				{
					TextBox box = InputBox(dialog);
					if (box != null)
					{
						box.Text = "renamed";
					}
					// The rename box gets "renamed", and a question with that title is answered
					// Yes.
					return box != null ? DialogResult.OK : dialog.Text == ResourceStrings.Get(-838961849) ? DialogResult.Yes : DialogResult.Cancel;
				};
				program.On(form =>
				{
					// Left-clicking the second thumbnail picks the spectrum that the palette click
					// and rename apply to.
					PictureBox thumbnail = Field<List<PictureBox>>(list, "pictureBoxes")[1];
					typeof(PictureBox).GetMethod("OnMouseDown", Members).Invoke(thumbnail, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
					PictureBox palette = Field<PictureBox>(Field<ColorPicker>(list, "colorPicker"), "paletteBox");
					// The palette click at (0, 0) gives the line colour (255, 0, 0) asserted
					// below.
					typeof(PictureBox).GetMethod("OnMouseDown", Members).Invoke(palette, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
					Field<ToolStripMenuItem>(list, "renameMenuItem").PerformClick();
					// The state is set first and then OnClick is raised, so the handler sees it
					// unchecked and hides the first spectrum.
					Field<List<ToggleSwitch>>(list, "toggles")[0].Checked(false);
					Raise(Field<List<ToggleSwitch>>(list, "toggles")[0], "OnClick");
					// The fourth delete button removes the green file, leaving three.
					Field<List<Button>>(list, "deleteButtons")[3].PerformClick();
					return 0;
				});
				set = Spectra(program, "columnSpecs");
				Assert.Equal(3, set.Count);
				Assert.Equal(Color.FromArgb(255, 0, 0), Field<Color>(set[1], "LineColor"));
				Assert.Equal("renamed", Field<string>(set[1], "Title"));
				// Spectrum k of the set is grid column k + 2, so the second is column 3.
				Assert.Equal("renamed", program.On(form => Field<DataGridView>(form, "resultsGrid").Columns[3].HeaderText));
				Assert.False(Field<bool>(set[0], "IsActive"));
				// Hiding the set's first spectrum hides chart series 1.
				Assert.False(program.On(form => Field<SpectrumChart>(form, "ToolPanel").IsSeriesVisible(1)));

				// Copy from the row's menu: wavelength;value lines, the values over their largest.
				string copied = program.On(form =>
				{
					typeof(Control).GetMethod("OnMouseDown", Members).Invoke(Field<List<ToggleSwitch>>(list, "toggles")[2], new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
					Field<ToolStripMenuItem>(list, "copyMenuItem").PerformClick();
					return Clipboard.GetText();
				});
				// After the deletion, toggles[2] is the blue file with samples 1..40, so its
				// largest is 40. That gives 380;0.025 up to 419;1.
				Assert.Equal(Enumerable.Range(0, 40).Select(i => (380 + i) + ";" + ((i + 1) / 40.0)), copied.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));

				// The clear confirmation is answered Yes; anything else is cancelled.
				program.Answer = dialog => dialog.Text == ResourceStrings.Get(-838973761) ? DialogResult.Yes : DialogResult.Cancel;
				Click(program, "collapseItem");
				Assert.Empty(Spectra(program, "columnSpecs"));
				// The measurement's own curve is left on the chart.
				Assert.Equal(1, program.On(form => Field<SpectrumChart>(form, "ToolPanel").GetSeriesCount()));
			}
		}
		finally
		{
			File.Delete(blue);
			File.Delete(green);
		}
	}

	/// <summary>Answers SpectrumArithmeticDialog: the two spectra clicked in its lists and add or subtract.</summary>
	private static DialogResult Pick(Form dialog, int first, int second, bool add)
	{
		// Raising OnClick on a list's label selects it as a user's click would. Adding uses the
		// first toggle (mode 0) and subtracting the second.
		Raise(Field<List<Label>>(Field<SelectionList>(dialog, "firstList"), "ListItems")[first], "OnClick");
		Raise(Field<List<Label>>(Field<SelectionList>(dialog, "secondList"), "ListItems")[second], "OnClick");
		Field<RadioButton>(dialog, add ? "firstOptionToggle" : "secondOptionToggle").Checked = true;
		Field<Button>(dialog, "okButton").PerformClick();
		// DialogResult stays None when a check refuses the pick.
		return dialog.DialogResult;
	}

	/// <summary>Sample 70 (450 nm) of each active spectrum the statistics take.</summary>
	private static double[] ActivePeaks(RunningProgram program)
	{
		// The base series counts only while it is active.
		return Spectra(program, "columnSpecs").Concat(new[] { program.On(form => Field<object>(form, "baseSeries")) }).Where(spectrum => Field<bool>(spectrum, "IsActive")).Select(spectrum => Samples(spectrum)[70]).ToArray();
	}

	[Fact]
	public void J11SpectraListDrawsTheThumbnailOfAShortCurve()
	{
		// 79 samples make blocks of 4: the 20 block maxima fit the thumbnail's slots.
		using (ChannelListForm list = new ChannelListForm())
		{
			list.AddChannel(0, "short", Color.Blue, Enumerable.Repeat(1.0, 79).ToArray(), 79, true);
			object channel = Field<System.Collections.IList>(list, "channels")[0];
			// 79 = 19·4 + 3, so only the 19 full blocks are checked.
			Assert.All(Field<double[]>(channel, "Curve").Take(19), value => Assert.Equal(19.0, value));
		}
	}

	[Fact]
	public void J12ArithmeticAndStatisticsAddNewSpectraAndRefuseOtherSteps()
	{
		using (RunningProgram program = Connected())
		{
			program.Answer = dialog => InputBox(dialog) != null ? DialogResult.OK : DialogResult.Cancel;
			Measure(program, 4);
			Click(program, "ResetMenuItem");
			Measure(program, 8);
			Click(program, "ResetMenuItem");
			// The stand-in is calibrated, so the second spectrum is made one of twice the light.
			double[] twice = Field<double[]>(Spectra(program, "columnSpecs")[1], "Samples");
			for (int i = 0; i < twice.Length; i++)
			{
				twice[i] *= 2;
			}
			double[] a = Samples(Spectra(program, "columnSpecs")[0]), b = Samples(Spectra(program, "columnSpecs")[1]);

			Func<double[], double> mean = values => values.Average();
			// This is the population variance, dividing by the count, and its root gives the
			// standard deviation.
			Func<double[], double> variance = values => values.Select(value => (value - values.Average()) * (value - values.Average())).Average();
			Dictionary<string, Func<double[], double>> statistics = new Dictionary<string, Func<double[], double>>
			{
				{ "iconListItem", mean },
				{ "iconDetailItem", values => values.Min() },
				{ "iconTileItem", values => values.Max() },
				{ "iconCustomItem", variance },
				{ "iconResetItem", values => Math.Sqrt(variance(values)) },
			};
			foreach (KeyValuePair<string, Func<double[], double>> statistic in statistics)
			{
				// This is computed before the click, since each result joins the set and, while
				// active, feeds the following statistics.
				double expected = statistic.Value(ActivePeaks(program));
				Click(program, statistic.Key);
				Assert.Equal(expected, Samples(Spectra(program, "columnSpecs").Last())[70], 6);
			}
			// Two measured spectra and five statistics.
			Assert.Equal(7, Spectra(program, "columnSpecs").Count);
			// The minimum's colour bounds are the smallest of the spectra it was taken from, the
			// two measured ones and their mean.
			List<object> taken = Spectra(program, "columnSpecs");
			foreach (string name in new[] { "MinX", "MaxX", "MinY", "MaxY" })
			{
				// After the two measured spectra and the mean, index 3 is the minimum.
				Assert.Equal(taken.Take(3).Min(spectrum => Field<float>(spectrum, name)), Field<float>(taken[3], name));
			}

			// The merged spectra hold SampleCount samples, fewer than the statistics read from
			// each spectrum (the measured array's length), so they come after them.
			program.Answer = dialog => dialog is SpectrumArithmeticDialog ? Pick(dialog, 0, 1, false) : DialogResult.Cancel;
			Click(program, "compareMenuItem");
			program.Answer = dialog => dialog is SpectrumArithmeticDialog ? Pick(dialog, 0, 1, true) : DialogResult.Cancel;
			Click(program, "compareMenuItem");
			List<object> set = Spectra(program, "columnSpecs");
			Assert.Equal(9, set.Count);
			// Subtracting gives the absolute difference and adding the sum: for a = 3 and b = 5
			// that is 2 and 8.
			Assert.Equal(a.Zip(b, (x, y) => Math.Abs(x - y)), Samples(set[7]));
			Assert.Equal(a.Zip(b, (x, y) => x + y), Samples(set[8]));
			// The measurement's own curve is hidden since it was added, so the lists hold the set
			// alone: their second and third entries are the second spectrum and the mean.
			program.Answer = dialog => dialog is SpectrumArithmeticDialog ? Pick(dialog, 1, 2, true) : DialogResult.Cancel;
			Click(program, "compareMenuItem");
			set = Spectra(program, "columnSpecs");
			Assert.Equal(10, set.Count);
			Assert.Equal(b.Zip(Samples(set[2]), (x, y) => Math.Abs(x + y)), Samples(set[9]));

			// A spectrum measured at another step is refused by MergeScans' own check.
			program.On(form =>
			{
				// The value alone doesn't reach the program, so OnScroll is raised to take it, as
				// a drag does.
				Field<TrackBar>(form, "stepTrackBar").Value = 20;
				Raise(Field<TrackBar>(form, "stepTrackBar"), "OnScroll");
				return 0;
			});
			Measure(program, 4);
			string refused = null;
			program.Answer = dialog =>
			{
				// Keeps the title of the first dialog other than the picker. Message boxes are
				// answered OK.
				refused = refused ?? (dialog is SpectrumArithmeticDialog ? null : dialog.Text);
				return dialog is SpectrumArithmeticDialog ? Pick(dialog, 0, 1, false) : DialogResult.OK;
			};
			Click(program, "compareMenuItem");
			Assert.Equal(ResourceStrings.Get(-838974885), refused);
			Assert.Equal(10, Spectra(program, "columnSpecs").Count);
		}
	}

	/// <summary>Raises a mouse event of the spectrum chart at the wavelength, inside its plot.</summary>
	private static void Mouse(SpectrumChart chart, string method, double wavelength, MouseButtons button = MouseButtons.Left)
	{
		// The method's float result comes back boxed and must be unboxed as float before the int
		// conversion. The y mid-plot keeps the event inside the plot.
		int x = (int)(float)typeof(SpectrumChart).GetMethod("WavelengthToX", Members).Invoke(chart, new object[] { wavelength });
		int y = (int)(Field<double>(chart, "plotTop") + Field<double>(chart, "plotHeight") / 2);
		typeof(SpectrumChart).GetMethod(method, Members).Invoke(chart, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
	}

	/// <summary>The plotted curve at a wavelength between its samples (380 nm on, step 1).</summary>
	private static double At(double[] curve, double wavelength)
	{
		// Linear interpolation: 450.25 nm gives curve[70] + 0.25·(curve[71] − curve[70]). The
		// wavelength must lie below the last sample.
		int i = (int)(wavelength - 380);
		return curve[i] + (curve[i + 1] - curve[i]) * (wavelength - 380 - i);
	}

	[Fact]
	public void J20ChartToolsMeasureCursorsHalfMaximumAndValuesAndTheMenuSetsGridZoomCurveAndReading()
	{
		using (RunningProgram program = Connected())
		{
			// The tools read the new measurement (the selected base series) beside a comparison set.
			Measure(program, 4);
			program.Answer = dialog => DialogResult.OK;
			Click(program, "ResetMenuItem");
			Measure(program, 4);
			double[] curve = Plotted(program);
			SpectrumChart chart = program.On(form => Field<SpectrumChart>(form, "ToolPanel"));
			Func<string> label = () => program.On(form => Field<Label>(form, "differenceLabel").Text);

			Click(program, "cursorsItem");
			Assert.True(program.On(form => chart.IsCursorActive() && Field<Label>(form, "differenceLabel").Visible));
			Assert.Equal(ResourceStrings.Get(-838973631) + (chart.GetRightCursor() - chart.GetLeftCursor()) + ResourceStrings.Get(-838969869), label());
			program.On(form =>
			{
				// A drag of the right cursor: press at its place, release at 700 nm.
				Mouse(chart, "OnMouseDown", chart.GetRightCursor());
				Mouse(chart, "OnMouseUp", 700);
				return 0;
			});
			Assert.Equal(700, chart.GetRightCursor(), 0);
			// The label shows the distance rounded to four places.
			Assert.Equal("FWHM d: " + Math.Round(chart.GetRightCursor() - chart.GetLeftCursor(), 4), label());

			Click(program, "fwhmItem");
			Assert.True(chart.IsMarkerActive() && !chart.IsCursorActive());
			// Both cursors sit at half the maximum; the first is on the rising side, left of the
			// 450 nm peak.
			Assert.Equal(curve.Max() / 2, At(curve, chart.GetFirstCursor()), 6);
			Assert.Equal(curve.Max() / 2, At(curve, chart.GetSecondCursor()), 6);
			Assert.InRange(chart.GetFirstCursor(), 380, 450);
			Assert.Equal("P2P d: " + Math.Round(chart.GetSecondCursor() - chart.GetFirstCursor(), 3) + " nm", label());

			Click(program, "cursorReadingItem");
			Assert.True(chart.IsCursorShown() && !chart.IsMarkerActive());
			program.On(form =>
			{
				Mouse(chart, "OnMouseMove", 500);
				return 0;
			});
			Assert.Equal(500, chart.GetCursorWavelength());
			// Index 120 is 380 + 120 = 500 nm.
			Assert.Equal(curve[120], chart.GetCursorValue());
			Assert.StartsWith(ResourceStrings.Get(-838971115) + "500" + ResourceStrings.Get(-838970477), label());

			// The graph menu, opened by a right click on the chart each time, as the user opens it.
			Action<string> menu = item => program.On(form =>
			{
				Mouse(chart, "OnMouseDown", 500, MouseButtons.Right);
				Assert.True(Field<ContextMenuStrip>(form, "graphMenu").Visible);
				Field<ToolStripItem>(form, item).PerformClick();
				return 0;
			});
			bool grid = chart.GetShowGrid();
			menu("gridMenuItem");
			Assert.NotEqual(grid, chart.GetShowGrid());
			menu("helpMenuItem");
			Assert.True(chart.IsZoomed());
			menu("aboutMenuItem");
			Assert.False(chart.IsZoomed());

			program.Answer = dialog => InputBox(dialog) != null ? DialogResult.OK : DialogResult.Cancel;
			Click(program, "ResetMenuItem");
			// The menu item's Tag holds the series index that is selected.
			program.On(form => typeof(MainForm).GetMethod("SelectCurveFromMenu", Members).Invoke(form, new object[] { new MenuItem { Tag = 1 }, EventArgs.Empty }));
			Assert.Equal(1, chart.GetSelectedSeries());

			// Without the spectral data a run draws an empty graph.
			try
			{
				// The finally block turns AutoConnect back on, since the later tests connect with
				// it.
				menu("autoScaleMenuItem");
				Assert.False(AppConfig.AutoConnect);
				Measure(program, 4);
				Assert.Equal(400, Plotted(program).Length);
				Assert.All(Plotted(program), value => Assert.Equal(0.0, value));
			}
			finally
			{
				AppConfig.AutoConnect = true;
			}
		}
	}

	/// <summary>A field of a colour diagram (ChromaticityChart).</summary>
	private static T Diagram<T>(ChromaticityChart diagram, string name)
	{
		// Looked up on the base type, so fields declared there are found for both diagram types.
		return (T)typeof(ChromaticityChart).GetField(name, Members).GetValue(diagram);
	}

	/// <summary>Opens the colour diagram's menu by a right click on the shown diagram and clicks the item.</summary>
	private static void DiagramMenu(RunningProgram program, string item)
	{
		program.On(form =>
		{
			// In Chart view the uv diagram (TerminalPanel) is shown; otherwise the xy one
			// (ViewPanel).
			Control diagram = Field<Control>(form, AppConfig.CurrentView == AppConfig.ViewMode.Chart ? "TerminalPanel" : "ViewPanel");
			typeof(Control).GetMethod("OnMouseDown", Members).Invoke(diagram, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 50, 50, 0) });
			Assert.True(Field<ContextMenuStrip>(form, "headerContextMenu").Visible);
			Field<ToolStripItem>(form, item).PerformClick();
			return 0;
		});
	}

	[Fact]
	public void J21ColourDiagramsSwitchTakeRangesOutlinesFitZoomAnimationAndTheSideColumn()
	{
		string outlines = Path.Combine(Folder(), "outlines.txt");
		// A named outline, a blank line that is skipped, and an unnamed triangle: two series in
		// all.
		File.WriteAllLines(outlines, new[] { "zone = 0.30,0.30;0.40,0.30;0.35,0.40", string.Empty, "0.1,0.1;0.2,0.1;0.15,0.2" });
		// The program starts with point labels and the Planckian line turned off in the kept settings.
		string saved = Settings.GetInstance().SavedOptions;
		bool sounds = AppConfig.EnableSounds, ruler = AppConfig.ShowRuler;
		// The added lines override the kept settings; the finally block puts the old text back.
		Settings.GetInstance().SavedOptions = saved + "EnableSounds=False" + Environment.NewLine + "ShowRuler=False" + Environment.NewLine;
		try
		{
			using (RunningProgram program = Connected())
			{
				Folder();
				Measure(program, 4);
				CieChartControl xy = program.On(form => Field<CieChartControl>(form, "ViewPanel"));
				ChartPanel uv = program.On(form => Field<ChartPanel>(form, "TerminalPanel"));
				object measured = program.On(form => Field<object>(form, "baseSeries"));
				Click(program, "chartViewItem");
				Assert.True(program.On(form => AppConfig.CurrentView == AppConfig.ViewMode.Chart && uv.Visible && !xy.Visible));
				Assert.Equal(Field<float>(measured, "MinY") + ResourceStrings.Get(-838968361) + Field<float>(measured, "MaxY"), Cell(program, ResourceStrings.Get(-838963151)));
				DiagramMenu(program, "fontStrikeItem");
				Assert.True(program.On(form => AppConfig.CurrentView == AppConfig.ViewMode.Table && xy.Visible && !uv.Visible));
				Assert.Equal(Field<float>(measured, "MinX") + ResourceStrings.Get(-838968361) + Field<float>(measured, "MaxX"), Cell(program, ResourceStrings.Get(-838963151)));

				program.Answer = dialog =>
				{
					if (dialog is ParameterDialog)
					{
						// ToList forces the lazy Select so the six assignments run. The values
						// 0.1–0.6 make the triangle (0.1, 0.2), (0.3, 0.4), (0.5, 0.6).
						new[] { "p11", "p12", "p21", "p22", "p31", "p32" }.Select((name, i) => Field<NumericUpDown>(dialog, name).Value = 0.1m * (i + 1)).ToList();
						Field<Button>(dialog, "Ok").PerformClick();
						return DialogResult.OK;
					}
					return IsFileDialog(dialog) ? Choose(dialog, outlines) : DialogResult.Cancel;
				};
				// The range is entered and taken under a culture with a decimal comma (the call on the
				// window's thread takes the caller's culture).
				System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				try
				{
					DiagramMenu(program, "fitPageMenuItem");
				}
				finally
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = culture;
				}
				Assert.True(xy.IsCustomRange());
				Assert.Equal(new[] { new PointF(0.1f, 0.2f), new PointF(0.3f, 0.4f), new PointF(0.5f, 0.6f) }, Diagram<PointF[]>(xy, "customTriangle"));
				DiagramMenu(program, "actualSizeMenuItem");
				Assert.False(xy.IsCustomRange());

				DiagramMenu(program, "dataSaveItem");
				Assert.Equal(2, program.On(form => xy.SeriesCount()));
				Assert.Equal("zone", program.On(form => xy.FindSeriesNameAt(0.35f, 0.33f)));
				Assert.Equal(outlines, AppConfig.XyDataFile);
				DiagramMenu(program, "dataImportItem");
				// The import item empties the loaded outlines again.
				Assert.Equal(0, program.On(form => xy.SeriesCount()));

				// The diagram options start as the settings give them, and each item turns its option over.
				bool animate = Diagram<bool>(xy, "animated"), labels = Diagram<bool>(xy, "labelPoints"), planckian = Diagram<bool>(xy, "showPlanckian");
				// The three options follow UseAnimations, EnableSounds and ShowRuler, in that
				// order.
				Assert.Equal(new[] { AppConfig.UseAnimations, AppConfig.EnableSounds, AppConfig.ShowRuler }, new[] { animate, labels, planckian });
				DiagramMenu(program, "fastModeItem");
				DiagramMenu(program, "rawMenuItem");
				// The labels item turns the option over in the uv diagram as well.
				Assert.Equal(!labels, Diagram<bool>(uv, "labelPoints"));
				Assert.Equal(!planckian, Diagram<bool>(xy, "showPlanckian"));
				DiagramMenu(program, "fastModeItem");
				DiagramMenu(program, "rawMenuItem");
				// Animation is turned on so the fit below moves step by step; it is restored
				// further down.
				if (!animate)
				{
					DiagramMenu(program, "compactItem");
				}
				Assert.True(Diagram<bool>(xy, "animated") && Diagram<bool>(uv, "animated"));

				// Fit: the lone measured point with its fixed pad, reached step by step; reset: the whole diagram.
				RectangleF whole = Diagram<RectangleF>(xy, "view");
				DiagramMenu(program, "fontBoldItem");
				Assert.True(xy.IsZoomed());
				RectangleF fitted = Diagram<RectangleF>(xy, "targetView");
				// The pad is 0.023 on each side, so the fitted width is 0.046.
				Assert.Equal(Field<float>(measured, "MinX") - 0.023f, fitted.X, 4);
				Assert.Equal(Field<float>(measured, "MaxX") - 0.023f, fitted.Y, 4);
				Assert.Equal(0.046f, fitted.Width, 4);
				Assert.NotEqual(fitted, Diagram<RectangleF>(xy, "view"));
				// The view moves toward the target over several steps, so the test waits until it
				// arrives.
				WaitFor(() => program.On(form => Diagram<RectangleF>(xy, "view")) == fitted);
				Assert.Equal(fitted, Diagram<RectangleF>(xy, "view"));
				// Animation is switched off first so the reset lands at once, as the next assert
				// needs.
				DiagramMenu(program, "compactItem");
				DiagramMenu(program, "clearMenuItem");
				Assert.False(xy.IsZoomed());
				Assert.Equal(whole, Diagram<RectangleF>(xy, "view"));
				if (animate)
				{
					DiagramMenu(program, "compactItem");
				}

				// The side column: the button shows at the left edge and folds the diagram away and back.
				program.On(form =>
				{
					// The mouse at x 1 is at the left edge, where the button appears.
					typeof(Control).GetMethod("OnMouseMove", Members).Invoke(Field<Control>(form, "contentPanel"), new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 100, 0) });
					Assert.True(Field<Button>(form, "sidebarToggleButton").Visible);
					Field<Button>(form, "sidebarToggleButton").PerformClick();
					Assert.False(xy.Visible);
					// The open side column is 33 wide; folded it takes another width.
					Assert.NotEqual(33f, Field<TableLayoutPanel>(form, "layoutPanel").ColumnStyles[1].Width);
					Field<Button>(form, "sidebarToggleButton").PerformClick();
					Assert.True(xy.Visible);
					Assert.Equal(33f, Field<TableLayoutPanel>(form, "layoutPanel").ColumnStyles[1].Width);
					return 0;
				});

				// Once the measurement is in the set (its own point inactive), the fit takes its
				// point there alike, in both diagrams.
				program.Answer = dialog => InputBox(dialog) != null ? DialogResult.OK : DialogResult.Cancel;
				Click(program, "ResetMenuItem");
				DiagramMenu(program, "fontBoldItem");
				Assert.Equal(fitted, Diagram<RectangleF>(xy, "targetView"));
				Click(program, "chartViewItem");
				DiagramMenu(program, "fontBoldItem");
				RectangleF fittedUv = Diagram<RectangleF>(uv, "targetView");
				Assert.Equal(Field<float>(measured, "MinY") - 0.023f, fittedUv.X, 4);
				Assert.Equal(Field<float>(measured, "MaxY") - 0.023f, fittedUv.Y, 4);
				Assert.Equal(0.046f, fittedUv.Width, 4);
				// Back to the xy diagram, in which the next test starts.
				DiagramMenu(program, "fontStrikeItem");
				Assert.Equal(AppConfig.ViewMode.Table, AppConfig.CurrentView);
			}
		}
		finally
		{
			File.Delete(outlines);
			AppConfig.XyDataFile = AppConfig.XyRange = string.Empty;
			Settings.GetInstance().SavedOptions = saved;
			AppConfig.EnableSounds = sounds;
			AppConfig.ShowRuler = ruler;
		}
	}

	[Fact]
	public void J21DiagramRangeEnteredUnderACommaCultureOpensAgainWithItsValues()
	{
		System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		string filter = AppConfig.UvRange;
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		string[] names = { "p11", "p12", "p21", "p22", "p31", "p32" };
		try
		{
			using (ParameterDialog dialog = new ParameterDialog((int)AppConfig.ViewMode.A1))
			{
				names.Select((name, i) => Field<NumericUpDown>(dialog, name).Value = 0.1m * (i + 1)).ToList();
				// Calling Ok_Click directly stores the six values without showing the dialog. The
				// second dialog's OnLoad reads them back.
				typeof(ParameterDialog).GetMethod("Ok_Click", Members).Invoke(dialog, new object[] { null, EventArgs.Empty });
			}
			using (ParameterDialog dialog = new ParameterDialog((int)AppConfig.ViewMode.A1))
			{
				Raise(dialog, "OnLoad");
				Assert.Equal(new[] { 0.1m, 0.2m, 0.3m, 0.4m, 0.5m, 0.6m }, names.Select(name => Field<NumericUpDown>(dialog, name).Value));
			}
		}
		finally
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			AppConfig.UvRange = filter;
		}
	}

	[Fact]
	public void J22ReferenceModeLoadsTheFileNamesTheMeasuredZoneAndHoldsTheView()
	{
		string zones = Path.Combine(Folder(), "zones.txt");
		File.WriteAllLines(zones, new[] { "blue = 0.10,0.10;0.20,0.10;0.15,0.20", "white = 0.30,0.30;0.40,0.30;0.40,0.40;0.30,0.40" });
		try
		{
			using (RunningProgram program = Connected())
			{
				Folder();
				Measure(program, 4);
				string refused = null;
				program.Answer = dialog =>
				{
					// Keeps the title of the last dialog other than the file dialog. Every other
					// dialog is answered OK.
					refused = IsFileDialog(dialog) ? refused : dialog.Text;
					return IsFileDialog(dialog) ? Choose(dialog, zones) : DialogResult.OK;
				};
				Click(program, "referenceButton");
				CieChartControl xy = program.On(form => Field<CieChartControl>(form, "ViewPanel"));
				Assert.True(program.On(form => Field<ToolStripButton>(form, "referenceButton").Checked));
				Assert.True(Diagram<bool>(xy, "referenceMode"));
				Assert.Equal(2, program.On(form => xy.SeriesCount()));
				// In reference mode rows 1 to 9 show only when they are one of these four, besides
				// the zone row.
				int[] shown = { -838988303, -838963178, -838963740, -838963162 };
				Dictionary<string, int> rows = program.On(form => Field<Dictionary<string, int>>(form, "rowIndexes"));
				Assert.All(Enumerable.Range(1, 9), row => Assert.Equal(shown.Any(id => rows[ResourceStrings.Get(id)] == row), program.On(form => Field<DataGridView>(form, "resultsGrid").Rows[row].Visible)));
				Assert.True(program.On(form => Field<DataGridView>(form, "resultsGrid").Rows[rows["BOXCAR_LE"]].Visible));

				Measure(program, 4);
				// This measured point lies in the white square, 0.30–0.40 on both axes.
				Assert.Equal("white", Cell(program, "BOXCAR_LE"));

				Click(program, "chartViewItem");
				// The chart view is refused while reference mode is on, and the view stays Table.
				Assert.Equal(ResourceStrings.Get(-838974603), refused);
				Assert.Equal(AppConfig.ViewMode.Table, AppConfig.CurrentView);

				Click(program, "referenceButton");
				Assert.False(Diagram<bool>(xy, "referenceMode"));
				Assert.False(program.On(form => Field<DataGridView>(form, "resultsGrid").Rows[rows["BOXCAR_LE"]].Visible));
				Assert.All(Enumerable.Range(0, 13), row => Assert.True(program.On(form => Field<DataGridView>(form, "resultsGrid").Rows[row].Visible)));
				Measure(program, 4);
				// Once reference mode is off, the zone cell shows "-".
				Assert.Equal("-", Cell(program, "BOXCAR_LE"));
			}
		}
		finally
		{
			File.Delete(zones);
			AppConfig.XyDataFile = string.Empty;
		}
	}

	/// <summary>Opens the results grid's menu and clicks the item.</summary>
	private static void GridMenu(RunningProgram program, string item)
	{
		program.On(form =>
		{
			// Opens the menu at (20, 20) relative to the grid, where a right click would open it.
			Field<ContextMenuStrip>(form, "themeContextMenu").Show(Field<DataGridView>(form, "resultsGrid"), new Point(20, 20));
			Field<ToolStripItem>(form, item).PerformClick();
			return 0;
		});
	}

	[Fact]
	public void J23ResultsGridFiltersRowsWrapsTheSummaryAndOpensTheDetailWindows()
	{
		using (RunningProgram program = Connected())
		{
			Measure(program, 4);
			Func<int, bool> visible = row => program.On(form => Field<DataGridView>(form, "resultsGrid").Rows[row].Visible);
			string[] filters = { "themeRedItem", "sideShowItem", "themeGrayItem", "themeSepiaItem", "themeContrastItem", "themeWarmItem", "fontSmallItem", "themeDarkItem", "themeBlueItem", "themeCoolItem", "themeGreenItem", "themeLightItem" };
			int[] rows = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12 };
			// Items and rows are paired by index. Each item hides only its row, and a second click
			// shows it again.
			for (int i = 0; i < filters.Length; i++)
			{
				GridMenu(program, filters[i]);
				Assert.False(visible(rows[i]));
				Assert.All(rows.Where(row => row != rows[i]), row => Assert.True(visible(row)));
				GridMenu(program, filters[i]);
				Assert.True(visible(rows[i]));
			}
			// All flags are back on after each filter has been toggled twice.
			Assert.All(AppConfig.Flags.Values, Assert.True);

			AppConfig.IsLocked = false;
			GridMenu(program, "fontLargeItem");
			Assert.True(AppConfig.IsLocked);
			// Row 2 is 200 px high while locked and 19 px otherwise.
			Assert.Equal(200, program.On(form => Field<DataGridView>(form, "resultsGrid").Rows[2].Height));
			GridMenu(program, "fontLargeItem");
			Assert.False(AppConfig.IsLocked);
			Assert.Equal(19, program.On(form => Field<DataGridView>(form, "resultsGrid").Rows[2].Height));

			program.Answer = dialog => InputBox(dialog) != null ? DialogResult.OK : DialogResult.Cancel;
			Click(program, "ResetMenuItem");
			string title = Field<string>(Spectra(program, "columnSpecs")[0], "Title");
			Action<int, int> cellClick = (column, row) => program.On(form =>
			{
				typeof(DataGridView).GetMethod("OnCellClick", Members).Invoke(Field<DataGridView>(form, "resultsGrid"), new object[] { new DataGridViewCellEventArgs(column, row) });
				return 0;
			});
			// The stand-in's interpolation reply makes the Author "1 nm", its filter reply the Code "A=1".
			cellClick(2, 5);
			PreviewForm preview = program.On(form => Application.OpenForms.OfType<PreviewForm>().Single());
			Assert.Equal(ResourceStrings.Get(-838988480) + title, preview.Text);
			Assert.Equal(1, Field<int>(Field<TextPreviewPanel>(preview, "previewPanel"), "value"));
			cellClick(2, 2);
			DataForm data = program.On(form => Application.OpenForms.OfType<DataForm>().Single());
			Assert.Equal(ResourceStrings.Get(-838988305) + title + ResourceStrings.Get(-838978636), data.Text);
			// The graph holds the one value from the device's reply followed by 14 zeros.
			Assert.Equal(new[] { 1f }.Concat(Enumerable.Repeat(0f, 14)), Field<float[]>(Field<ValueGraph>(data, "spectrumViewer"), "values"));
		}
	}
}
