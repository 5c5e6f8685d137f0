/*
 * Small helper types nested in the main form. Most of them hold one value set at creation and,
 * when their method runs, write it into one control of the MainForm they are given, or read a
 * control back into the value. This lets an update be prepared now and applied later. DataSeries
 * is a record for one plotted series, and ActionHolder keeps static action slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using FTD2XX_NET;

//Main Project form 
public sealed partial class MainForm : Form
{
	/// <summary>
	/// A value type, so assigning or passing it copies every field; Samples is an array, so those
	/// copies still share one sample buffer.
	/// </summary>
	private struct DataSeries
	{
		public bool IsActive;

		public string Title;

		public double[] Samples;

		public int SampleCount;

		public double Total;

		public float MinX;

		public float MaxX;

		public float MinY;

		public float MaxY;

		public float OffsetX;

		public float OffsetY;

		public float Scale;

		public Color LineColor;

		public int Rank;

		public bool IsVisible;

		public double Minimum;

		public double Maximum;

		public double Average;

		public string Name;

		public string Description;

		public string Category;

		public int Width;

		public int Height;

		public string Code;

		public string IntegrationTime;

		public string Version;

		public string Author;

		public string Notes;

		public string SourceName;

		public string TargetName;

		public string Comment;

		public string Tag;

		public string Status;

		public string DisplayLabel;

		public DateTime Created;
	}

	/// <summary>
	/// Carries a caption together with its owning form, so both travel as one object.
	/// </summary>
	private sealed class CaptureState
	{
		public string Caption;

		public MainForm Owner;
	}

	/// <summary>
	/// AbsoluteDisplaySetter, SeriesSetter, AutoStartSetter, CursorReadingSetter and
	/// ManualExposureSetter share one pattern: IsChecked is filled first, then ApplyChecked copies
	/// it into a single check box or menu item of the passed form.
	/// </summary>
	private sealed class AbsoluteDisplaySetter
	{
		public bool IsChecked;

		internal void ApplyChecked(MainForm form)
		{
			form.absoluteCheckBox.Checked = this.IsChecked;
		}
	}

	private sealed class SpeedSetter
	{
		public int Speed;

		internal void ApplyToInput(MainForm form)
		{
			form.SpeedInput.Value = this.Speed;
		}

		/// <summary>
		/// The trackbar and the threshold follow the input, as a typed entry does.
		/// </summary>
		internal void ApplyToTrackBar(MainForm form)
		{
			// Only the upper bound is clamped. With ModeComboBox at index 0 the trackbar value is
			// divided by 1000, so Speed 2500 against a Maximum of 1000 sets the trackbar to 1000
			// and IntegrationTime to 1.000; other modes store the value unchanged.
			form.SpeedTrackBar.Value = Math.Min(this.Speed, form.SpeedTrackBar.Maximum);
			AppConfig.IntegrationTime = ((form.ModeComboBox.SelectedIndex == 0) ? ((decimal)form.SpeedTrackBar.Value / 1000m) : ((decimal)form.SpeedTrackBar.Value));
		}
	}

	/// <summary>
	/// Stores a page index and its form so ProbePort can be called later with no arguments.
	/// </summary>
	private sealed class PortProbe
	{
		public int Index;

		public MainForm Target;

		internal void Run()
		{
			this.Target.ProbePort(this.Index);
		}
	}

	[Serializable]
	private sealed class ActionHolder
	{
		/// <summary>
		/// Static slots shared by every MainForm instance; each stays null until assigned, so
		/// callers must check before invoking one.
		/// </summary>
		public static readonly ActionHolder Instance = new ActionHolder();

		public static Action<MainForm> OnRefreshAction;

		public static Action<MainForm> OnResetAction;

		public static Action<MainForm> OnSaveAction;

		public static Action<MainForm> OnLoadAction;

		public static Action<MainForm> OnClearAction;

		public static Action<MainForm> OnApplyAction;

		public static Action<MainForm> OnCloseAction;
	}

	private sealed class AveragesSetter
	{
		public int Amount;

		internal void ApplyAmount(MainForm form)
		{
			form.averagesInput.Value = this.Amount;
		}
	}

	private sealed class FolderFiles
	{
		public string Folder;

		public Func<string, IEnumerable<string>> Resolver;

		/// <summary>
		/// The files in the resolved folder that match one pattern.
		/// </summary>
		internal IEnumerable<string> FilesMatching(string pattern)
		{
			// Searches only the folder itself, not its subfolders, and GetFiles throws if the
			// folder is missing.
			return System.IO.Directory.GetFiles(this.Folder, pattern);
		}
	}

	private sealed class SeriesSetter
	{
		public bool IsChecked;

		internal void ApplyChecked(MainForm form)
		{
			form.seriesCheckBox.Checked = this.IsChecked;
		}
	}

	private sealed class SerialReceiveContext
	{
		public string Prefix;

		public MainForm Owner;
	}

	private sealed class AutoStartSetter
	{
		public bool IsChecked;

		internal void ApplyChecked(MainForm form)
		{
			form.AutoStartCheckBox.Checked = this.IsChecked;
		}
	}

	private sealed class ManualExposureReader
	{
		public bool IsChecked;

		public MainForm Owner;

		/// <summary>
		/// Works the other way round from the setters: the check box state is copied into IsChecked
		/// for the caller to pick up.
		/// </summary>
		internal void ReadChecked(MainForm form)
		{
			this.IsChecked = form.manualExposureCheckBox.Checked;
		}
	}

	private sealed class CursorReadingSetter
	{
		public bool IsChecked;

		internal void ApplyChecked(MainForm form)
		{
			form.cursorReadingItem.Checked = this.IsChecked;
		}
	}

	private sealed class ManualExposureSetter
	{
		public bool IsChecked;

		internal void ApplyChecked(MainForm form)
		{
			form.manualExposureCheckBox.Checked = this.IsChecked;
		}
	}

	private sealed class MessageDisplay
	{
		public string MessageText;

		public string MessageTitle;

		public MessageBoxIcon MessageIcon;

		/// <summary>
		/// The box is owned by the given form, so it is modal to that form and offers only an OK
		/// button.
		/// </summary>
		internal void ShowMessage(MainForm form)
		{
			MessageBox.Show(form, this.MessageText, this.MessageTitle, MessageBoxButtons.OK, this.MessageIcon);
		}
	}

	/// <summary>
	/// Same signature as the standard EventHandler.
	/// </summary>
	private delegate void EventCallback(object sender, EventArgs e);

	private void StartupRoutine()
	{
		this.StopPolling();
	}
}
