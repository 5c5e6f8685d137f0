using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static DeviceJobTests;

/// <summary>
/// The jobs on measured spectra J11, J12 and J20-J23, run as a user runs them on spectra the
/// stand-in measured (its lamp peaks at 450 nm with 0.6 at 570 nm, at 500 counts per ms and scan).
/// </summary>
public class ComparisonJobTests
{
	/// <summary>Runs a measurement with this many averages (the J8 input).</summary>
	private static void Measure(RunningProgram program, int averages)
	{
		program.On(form => Field<NumericUpDown>(form, "MaxValueInput").Value = averages);
		Click(program, "runButton");
	}

	private static double[] Samples(object spectrum)
	{
		return Field<double[]>(spectrum, "Samples").Take(Field<int>(spectrum, "SampleCount")).ToArray();
	}

	/// <summary>The text box of an input box (AppConfig.ShowInputBox) or null.</summary>
	private static TextBox InputBox(Form dialog)
	{
		return dialog.GetType() == typeof(Form) ? dialog.Controls.OfType<TextBox>().FirstOrDefault() : null;
	}

	/// <summary>
	/// Answers a file dialog (Mono's own form) as the user does: types the path and clicks Open or Save.
	/// </summary>
	private static DialogResult Choose(Form dialog, string path)
	{
		FileDialog owner = (FileDialog)typeof(CommonDialog).GetNestedType("DialogForm", Members).GetField("owner", Members).GetValue(dialog);
		((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Members).GetValue(owner)).Text = path;
		((Button)typeof(FileDialog).GetField("openSaveButton", Members).GetValue(owner)).PerformClick();
		return DialogResult.OK;
	}

	private static bool IsFileDialog(Form dialog)
	{
		return dialog.GetType().DeclaringType == typeof(CommonDialog);
	}

	/// <summary>
	/// The smallest spectrum file LoadFile (MainForm.7.cs:347) reads: the sample block (wavelength;value)
	/// and the colour block with the chromaticity and dominant wavelength; the reader skips its last line.
	/// </summary>
	private static string SpectrumFile(double x, double y, string wavelength, params double[] samples)
	{
		string path = Path.Combine(Path.GetTempPath(), "spectro-" + Guid.NewGuid().ToString("N") + ResourceStrings.Get(-838964216));
		List<string> lines = new List<string> { ResourceStrings.Get(-838971684) };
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
				Measure(program, 4);
				program.Answer = dialog => InputBox(dialog) != null ? DialogResult.OK : DialogResult.Cancel;
				Click(program, "ResetMenuItem");
				List<object> set = Spectra(program, "columnSpecs");
				ChannelListForm list = program.On(form => Application.OpenForms.OfType<ChannelListForm>().Single());
				Assert.Equal(Samples(program.On(form => Field<object>(form, "baseSeries"))), Samples(Assert.Single(set)));
				// White light lies below the purity bound: drawn black.
				Assert.InRange(Geometry.ComputePurity(0.346, 0.348), 0.0, AppConfig.ScaleFactor);
				Assert.Equal(Color.Black, Field<Color>(set[0], "LineColor"));

				Click(program, "iconSmallItem");
				Measure(program, 8);
				Click(program, "iconSmallItem");
				set = Spectra(program, "columnSpecs");
				Assert.Equal(2, set.Count);
				Assert.Equal(2.0 * Samples(set[0])[70], Samples(set[1])[70], 1);

				program.Answer = dialog => IsFileDialog(dialog) ? Choose(dialog, blue) : DialogResult.Cancel;
				Click(program, "sideHideItem");
				program.On(form =>
				{
					DataObject data = new DataObject(DataFormats.FileDrop, new[] { green });
					typeof(ChannelListForm).GetMethod("OnDragDrop", Members).Invoke(list, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
					return 0;
				});
				set = Spectra(program, "columnSpecs");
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
					return box != null ? DialogResult.OK : dialog.Text == ResourceStrings.Get(-838961849) ? DialogResult.Yes : DialogResult.Cancel;
				};
				program.On(form =>
				{
					PictureBox thumbnail = Field<List<PictureBox>>(list, "pictureBoxes")[1];
					typeof(PictureBox).GetMethod("OnMouseDown", Members).Invoke(thumbnail, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
					PictureBox palette = Field<PictureBox>(Field<ColorPicker>(list, "colorPicker"), "panelLine");
					typeof(PictureBox).GetMethod("OnMouseDown", Members).Invoke(palette, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
					Field<ToolStripMenuItem>(list, "renameMenuItem").PerformClick();
					Field<List<ToggleSwitch>>(list, "toggles")[0].Checked(false);
					Raise(Field<List<ToggleSwitch>>(list, "toggles")[0], "OnClick");
					Field<List<Button>>(list, "deleteButtons")[3].PerformClick();
					return 0;
				});
				set = Spectra(program, "columnSpecs");
				Assert.Equal(3, set.Count);
				Assert.Equal(Color.FromArgb(255, 0, 0), Field<Color>(set[1], "LineColor"));
				Assert.Equal("renamed", Field<string>(set[1], "Title"));
				Assert.Equal("renamed", program.On(form => Field<DataGridView>(form, "resultsGrid").Columns[3].HeaderText));
				Assert.False(Field<bool>(set[0], "IsActive"));
				Assert.False(program.On(form => Field<SpectrumChart>(form, "ToolPanel").IsSeriesVisible(1)));

				program.Answer = dialog => dialog.Text == ResourceStrings.Get(-838973761) ? DialogResult.Yes : DialogResult.Cancel;
				Click(program, "collapseItem");
				Assert.Empty(Spectra(program, "columnSpecs"));
				Assert.Equal(1, program.On(form => Field<SpectrumChart>(form, "ToolPanel").GetSeriesCount()));
			}
		}
		finally
		{
			File.Delete(blue);
			File.Delete(green);
		}
	}

	/// <summary>Answers SelectionDialog2: the two spectra clicked in its lists and add or subtract.</summary>
	private static DialogResult Pick(Form dialog, int first, int second, bool add)
	{
		Raise(Field<List<Label>>(Field<SelectionList>(dialog, "firstList"), "ListItems")[first], "OnClick");
		Raise(Field<List<Label>>(Field<SelectionList>(dialog, "secondList"), "ListItems")[second], "OnClick");
		Field<RadioButton>(dialog, add ? "firstOptionToggle" : "secondOptionToggle").Checked = true;
		Field<Button>(dialog, "okButton").PerformClick();
		return dialog.DialogResult;
	}

	/// <summary>Sample 70 (450 nm) of each active spectrum the statistics take.</summary>
	private static double[] ActivePeaks(RunningProgram program)
	{
		return Spectra(program, "columnSpecs").Concat(new[] { program.On(form => Field<object>(form, "baseSeries")) }).Where(spectrum => Field<bool>(spectrum, "IsActive")).Select(spectrum => Samples(spectrum)[70]).ToArray();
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
			double[] a = Samples(Spectra(program, "columnSpecs")[0]), b = Samples(Spectra(program, "columnSpecs")[1]);

			Func<double[], double> mean = values => values.Average();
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
				double expected = statistic.Value(ActivePeaks(program));
				Click(program, statistic.Key);
				Assert.Equal(expected, Samples(Spectra(program, "columnSpecs").Last())[70], 6);
			}
			Assert.Equal(7, Spectra(program, "columnSpecs").Count);

			// The merged spectra hold SampleCount samples, fewer than the statistics read from
			// each spectrum (the measured array's length), so they come after them.
			program.Answer = dialog => dialog is SelectionDialog2 ? Pick(dialog, 0, 1, false) : DialogResult.Cancel;
			Click(program, "compareMenuItem");
			program.Answer = dialog => dialog is SelectionDialog2 ? Pick(dialog, 0, 1, true) : DialogResult.Cancel;
			Click(program, "compareMenuItem");
			List<object> set = Spectra(program, "columnSpecs");
			Assert.Equal(9, set.Count);
			Assert.Equal(a.Zip(b, (x, y) => Math.Abs(x - y)), Samples(set[7]));
			Assert.Equal(a.Zip(b, (x, y) => x + y), Samples(set[8]));

			// A spectrum measured at another step is refused by MergeScans' own check.
			program.On(form =>
			{
				Field<TrackBar>(form, "ThresholdTrackBar").Value = 20;
				Raise(Field<TrackBar>(form, "ThresholdTrackBar"), "OnScroll");
				return 0;
			});
			Measure(program, 4);
			string refused = null;
			program.Answer = dialog =>
			{
				refused = refused ?? (dialog is SelectionDialog2 ? null : dialog.Text);
				return dialog is SelectionDialog2 ? Pick(dialog, 0, 1, false) : DialogResult.OK;
			};
			Click(program, "compareMenuItem");
			Assert.Equal(ResourceStrings.Get(-838974885), refused);
			Assert.Equal(9, Spectra(program, "columnSpecs").Count);
		}
	}

	/// <summary>Raises a mouse event of the spectrum chart at the wavelength, inside its plot.</summary>
	private static void Mouse(SpectrumChart chart, string method, double wavelength, MouseButtons button = MouseButtons.Left)
	{
		int x = (int)(float)typeof(SpectrumChart).GetMethod("WavelengthToX", Members).Invoke(chart, new object[] { wavelength });
		int y = (int)(Field<double>(chart, "plotTop") + Field<double>(chart, "plotHeight") / 2);
		typeof(SpectrumChart).GetMethod(method, Members).Invoke(chart, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
	}

	/// <summary>The plotted curve at a wavelength between its samples (380 nm on, step 1).</summary>
	private static double At(double[] curve, double wavelength)
	{
		int i = (int)(wavelength - 380);
		return curve[i] + (curve[i + 1] - curve[i]) * (wavelength - 380 - i);
	}

	[Fact]
	public void J20ChartToolsMeasureCursorsHalfMaximumAndValuesAndTheMenuSetsGridZoomCurveAndReading()
	{
		using (RunningProgram program = Connected())
		{
			Measure(program, 4);
			double[] curve = Plotted(program);
			SpectrumChart chart = program.Form.Invoke(new Func<SpectrumChart>(() => Field<SpectrumChart>(program.Form, "ToolPanel"))) as SpectrumChart;
			Func<string> label = () => program.On(form => Field<Label>(form, "differenceLabel").Text);

			Click(program, "OpenMenuItem");
			Assert.True(program.On(form => chart.IsCursorActive() && Field<Label>(form, "differenceLabel").Visible));
			Assert.Equal(ResourceStrings.Get(-838973631) + (chart.GetRightCursor() - chart.GetLeftCursor()) + ResourceStrings.Get(-838969869), label());
			program.On(form =>
			{
				Mouse(chart, "OnMouseDown", chart.GetRightCursor());
				Mouse(chart, "OnMouseUp", 700);
				return 0;
			});
			Assert.Equal(700, chart.GetRightCursor(), 0);
			Assert.Equal("FWHM d: " + Math.Round(chart.GetRightCursor() - chart.GetLeftCursor(), 4), label());

			Click(program, "SaveMenuItem");
			Assert.True(chart.IsMarkerActive() && !chart.IsCursorActive());
			Assert.Equal(curve.Max() / 2, At(curve, chart.GetFirstCursor()), 6);
			Assert.Equal(curve.Max() / 2, At(curve, chart.GetSecondCursor()), 6);
			Assert.InRange(chart.GetFirstCursor(), 380, 450);
			Assert.Equal("P2P d: " + Math.Round(chart.GetSecondCursor() - chart.GetFirstCursor(), 3) + " nm", label());

			Click(program, "CloseMenuItem");
			Assert.True(chart.IsCursorShown() && !chart.IsMarkerActive());
			program.On(form =>
			{
				Mouse(chart, "OnMouseMove", 500);
				return 0;
			});
			Assert.Equal(500, chart.GetCursorWavelength());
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
			program.On(form => typeof(MainForm).GetMethod("SelectCurveFromMenu", Members).Invoke(form, new object[] { new MenuItem { Tag = 1 }, EventArgs.Empty }));
			Assert.Equal(1, chart.GetSelectedSeries());

			// Without the spectral data a run draws an empty graph.
			try
			{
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
}
