using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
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
		FieldInfo owner = dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
		FileDialog files = owner == null ? null : owner.GetValue(dialog) as FileDialog;
		if (files == null)
		{
			File.AppendAllText("/tmp/fj.log", "DIALOG " + dialog.GetType() + " " + dialog.Text + " " + string.Join("|", dialog.Controls.Cast<Control>().Select(c => c.Text)) + "\n");
			return DialogResult.OK;
		}
		((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(files)).Text = path;
		((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(files)).PerformClick();
		return dialog.DialogResult;
	}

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
			double[] samples = (double[])DeviceJobTests.Field<double[]>(measured, "Samples").Clone();
			string position = DeviceJobTests.Cell(program, "POSITION");
			program.Answer = dialog => Choose(dialog, saved);
			DeviceJobTests.Click(program, "exportCsvItem");
			DeviceJobTests.Click(program, "ReadToolButton");
			DeviceJobTests.Click(program, "openItem");
			object opened = Series(program);
			int count = DeviceJobTests.Field<int>(measured, "SampleCount");
			Assert.Equal(count, DeviceJobTests.Field<int>(opened, "SampleCount"));
			double[] read = DeviceJobTests.Field<double[]>(opened, "Samples");
			Assert.All(Enumerable.Range(0, count), i => Assert.Equal(samples[i], read[i], samples[i] * 1e-6));
			foreach (string name in new[] { "MinX", "MaxX", "MinY", "MaxY" })
			{
				Assert.Equal(DeviceJobTests.Field<float>(measured, name), DeviceJobTests.Field<float>(opened, name));
			}
			foreach (string name in new[] { "Name", "Description", "Category", "Title", "FilePath", "Version", "Author", "Notes", "SourceName", "TargetName", "Comment", "Tag", "DisplayLabel", "Code" })
			{
				Assert.Equal(DeviceJobTests.Field<string>(measured, name).Trim(), DeviceJobTests.Field<string>(opened, name));
			}
			Assert.Equal(DeviceJobTests.Field<double>(measured, "Minimum"), DeviceJobTests.Field<double>(opened, "Minimum"));
			Assert.Equal(DeviceJobTests.Field<int>(measured, "Width"), DeviceJobTests.Field<int>(opened, "Width"));
			Assert.Equal(DeviceJobTests.Field<int>(measured, "Height"), DeviceJobTests.Field<int>(opened, "Height"));
			Assert.Equal(DeviceJobTests.Field<DateTime>(measured, "Created").ToString("s"), DeviceJobTests.Field<DateTime>(opened, "Created").ToString("s"));
			double[] replotted = DeviceJobTests.Plotted(program);
			Assert.Equal(plotted.Length, replotted.Length);
			Assert.All(Enumerable.Range(0, plotted.Length), i => Assert.Equal(plotted[i], replotted[i], 1e-6));
			Assert.Equal(new PointF(DeviceJobTests.Field<float>(measured, "MinX"), DeviceJobTests.Field<float>(measured, "MaxX")), Marker(program, "ViewPanel"));
			Assert.Equal(new PointF(DeviceJobTests.Field<float>(measured, "MinY"), DeviceJobTests.Field<float>(measured, "MaxY")), Marker(program, "TerminalPanel"));
			Assert.Equal(position, DeviceJobTests.Cell(program, "POSITION"));
			Assert.Equal(DeviceJobTests.Field<string>(measured, "FilePath"), DeviceJobTests.Cell(program, "Integration Time (usec)"));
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
				int before = refused.Count;
				program.On(form => typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) }));
				DeviceJobTests.WaitFor(() => refused.Count > before);
			}
			Assert.Equal(new[] { ResourceStrings.Get(-838972770) + other + ResourceStrings.Get(-838974090), ResourceStrings.Get(-838972770) + Path.Combine(folder, "missing" + ResourceStrings.Get(-838964216)) + ResourceStrings.Get(-838972787) }, refused);
			Assert.Empty(program.On(form => DeviceJobTests.Field<IList>(form, "columnSpecs")));
		}
	}
}
