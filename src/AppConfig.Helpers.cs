using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Spectrometer_frontend.Properties;

/// <summary>
/// The theme pass, the per-device parameter lookups, number, colour, text and time helpers,
/// settings, the measurement log and the small dialogs built in code.
/// </summary>
internal static partial class AppConfig
{
	/// <summary>
	/// A number parsed from text; converts to double, and to int rounded.
	/// </summary>
	public readonly struct NumberValue
	{
		private readonly double value;

		public NumberValue(double value)
		{
			this.value = value;
		}

		public static implicit operator double(NumberValue number)
		{
			return number.value;
		}

		public static implicit operator int(NumberValue number)
		{
			return (int)Math.Round(number.value);
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	/// <summary>
	/// Query command and value before the first reply of the parameters read from the device by
	/// key; the spectrometer stand-in answers these, whatever its device type.
	/// </summary>
	private static readonly Dictionary<string, string[]> DeviceParameters = new Dictionary<string, string[]>
	{
		{ "Slit (A)", new[] { "spectral resolution", "0" } },
		{ "Integration Time (usec)", new[] { "it?", "0" } },
		{ "Time Math Avg (usec)", new[] { "ta?", "0" } }
	};

	/// <summary>
	/// SI prefix and its power of ten.
	/// </summary>
	private static readonly Dictionary<string, int> SiPrefixes = new Dictionary<string, int>
	{
		{ "y", -24 }, { "z", -21 }, { "a", -18 }, { "f", -15 }, { "p", -12 }, { "n", -9 },
		{ "µ", -6 }, { "μ", -6 }, { "u", -6 }, { "m", -3 }, { "c", -2 }, { "d", -1 }, { "da", 1 },
		{ "h", 2 }, { "k", 3 }, { "M", 6 }, { "G", 9 }, { "T", 12 }, { "P", 15 }, { "E", 18 },
		{ "Z", 21 }, { "Y", 24 }
	};

	private static readonly Regex NumberPattern = new Regex(@"[-+]?\d+(?:[.,]\d+)?(?:[eE][-+]?\d+)?");

	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// The option fields SaveSettings keeps and LoadSettings restores.
	/// </summary>
	private static readonly string[] SavedFields =
	{
		nameof(UseDarkTheme), nameof(StartMinimized), nameof(ShowRuler), nameof(EnableSounds), nameof(ShowHidden),
		nameof(DebugMode), nameof(MaxItems), nameof(AutoConnect), nameof(IsLocked), nameof(ZoomLevel),
		nameof(CheckUpdates), nameof(ShowTooltips), nameof(AutoRefresh), nameof(ForceUpdate), nameof(LastError),
		nameof(RememberLogin), nameof(IsBusy), nameof(Language), nameof(IsDirty), nameof(Culture),
		nameof(IsExpanded), nameof(IsPinned), nameof(IsHidden), nameof(IsSelected), nameof(IsVisible),
		nameof(IsModified), nameof(IsLoaded), nameof(IsRunning), nameof(IsConnected), nameof(IsClosing),
		nameof(IsReloading), nameof(IsSaving), nameof(IsPaused), nameof(ServerName), nameof(EnableLogging),
		nameof(ShowStatusBar), nameof(ShowLineNumbers), nameof(HighlightSelection), nameof(TimeoutSeconds),
		nameof(SortItems), nameof(AllowResize), nameof(BasePath)
	};

	/// <summary>
	/// Gives every control, and the controls inside it, the dialogs' background colour.
	/// </summary>
	public static void ApplyControlStyles(Control.ControlCollection controls)
	{
		foreach (Control control in controls)
		{
			control.BackColor = Color.FromArgb(240, 240, 240);
			if (control is DataGridView)
			{
				((DataGridView)control).BackgroundColor = control.BackColor;
			}
			ApplyControlStyles(control.Controls);
		}
	}

	/// <summary>
	/// Caption of a parameter on this device type: the key itself (the texts are hidden).
	/// </summary>
	public static string GetFieldCaption(string key, string deviceType)
	{
		return key;
	}

	/// <summary>
	/// Unit of a parameter on this device type: the key itself (the texts are hidden).
	/// </summary>
	public static string GetFieldUnit(string key, string deviceType)
	{
		return key;
	}

	/// <summary>
	/// Unit of the sample values of this device type: the device type itself (the texts are
	/// hidden).
	/// </summary>
	public static string GetValueUnit(string deviceType)
	{
		return deviceType;
	}

	/// <summary>
	/// The command that reads a parameter from the device.
	/// </summary>
	public static string GetCommand(string key, string deviceType)
	{
		return DeviceParameters[key][0];
	}

	/// <summary>
	/// The value a parameter shows before the device has been asked.
	/// </summary>
	public static string GetDefaultValue(string key, string deviceType)
	{
		return DeviceParameters[key][1];
	}

	/// <summary>
	/// Start folder of a file dialog: the last folder used when it still exists, else the fallback.
	/// </summary>
	public static string GetInitialDirectory(string fallbackDirectory)
	{
		return BasePath.Length > 0 && Directory.Exists(BasePath) ? BasePath : fallbackDirectory;
	}

	/// <summary>
	/// Turns '.' and ',' into the current culture's decimal separator.
	/// </summary>
	public static string NormalizeDecimal(string text)
	{
		string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		return text.Replace(".", separator).Replace(",", separator);
	}

	/// <summary>
	/// The first number in a text such as "12.5 nm" or "Time: 300", with either decimal
	/// separator; 0 when there is none.
	/// </summary>
	public static double ParseSuffixedValue(string text)
	{
		double value;
		return double.TryParse(NormalizeDecimal(NumberPattern.Match(text).Value), NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : 0.0;
	}

	/// <summary>
	/// The first number in the text (see ParseSuffixedValue), usable as int or double.
	/// </summary>
	public static NumberValue ParseNumber(string text)
	{
		return new NumberValue(ParseSuffixedValue(text));
	}

	/// <summary>
	/// The first whole number in the text, e.g. 4 of "Meas_4"; 0 when there is none.
	/// </summary>
	public static int ParseInt(string text)
	{
		int value;
		return int.TryParse(Regex.Match(text, @"-?\d+").Value, out value) ? value : 0;
	}

	/// <summary>
	/// A number followed by a unit with an optional SI prefix, scaled by the prefix: "5 mW" gives
	/// 0.005, "5 W" and "5 m" give 5.
	/// </summary>
	public static double ParseScaled(string text)
	{
		Match number = NumberPattern.Match(text);
		string unit = text.Substring(number.Index + number.Length).Trim();
		int exponent = 0;
		if (!(unit.Length > 2 && SiPrefixes.TryGetValue(unit.Substring(0, 2), out exponent)) && unit.Length > 1)
		{
			SiPrefixes.TryGetValue(unit.Substring(0, 1), out exponent);
		}
		return ParseSuffixedValue(number.Value) * Math.Pow(10.0, exponent);
	}

	/// <summary>
	/// Whether the whole text is a number, with either decimal separator.
	/// </summary>
	public static bool IsNumeric(string text)
	{
		double value;
		return double.TryParse(NormalizeDecimal(text), NumberStyles.Float, CultureInfo.CurrentCulture, out value);
	}

	/// <summary>
	/// Turns a decimal comma into a point, so that numbers can be joined with commas.
	/// </summary>
	public static string ToDecimalPoint(string text)
	{
		return text.Replace(',', '.');
	}

	/// <summary>
	/// The first number in the text as written there, with a decimal point.
	/// </summary>
	public static string FormatValue(string text)
	{
		return ToDecimalPoint(NumberPattern.Match(text).Value);
	}

	/// <summary>
	/// Reads an upper-case 1/0, ON/OFF or TRUE/FALSE; false when the text is none of them.
	/// </summary>
	public static bool TryParseBool(string text, out bool value)
	{
		value = text == "1" || text == "ON" || text == "TRUE";
		return value || text == "0" || text == "OFF" || text == "FALSE";
	}

	/// <summary>
	/// Splits at commas outside double quotes and drops the quotes; parts are not trimmed, and
	/// there is always at least one.
	/// </summary>
	public static string[] SplitArguments(string text)
	{
		List<string> parts = new List<string>();
		StringBuilder part = new StringBuilder();
		bool quoted = false;
		foreach (char c in text)
		{
			if (c == '"')
			{
				quoted = !quoted;
			}
			else if (c == ',' && !quoted)
			{
				parts.Add(part.ToString());
				part.Clear();
			}
			else
			{
				part.Append(c);
			}
		}
		parts.Add(part.ToString());
		return parts.ToArray();
	}

	/// <summary>
	/// CIE 1931 x, y to CIE 1976 u', v'.
	/// </summary>
	public static void ConvertCoordinates(float x, float y, ref float u, ref float v)
	{
		float denominator = -2f * x + 12f * y + 3f;
		if (denominator != 0f)
		{
			u = 4f * x / denominator;
			v = 9f * y / denominator;
		}
	}

	/// <summary>
	/// Part of a "name = value" line: 0 the name, 1 the value.
	/// </summary>
	public static string GetLinePart(string line, int part)
	{
		return line.Split('=')[part];
	}

	/// <summary>
	/// The time from first to current as hours, minutes and seconds, with the program's time
	/// separator and two-digit format.
	/// </summary>
	public static string FormatElapsed(DateTime first, DateTime current)
	{
		TimeSpan elapsed = current - first;
		return ((int)elapsed.TotalHours).ToString() + ResourceStrings.Get(-838971011) + elapsed.Minutes.ToString(ResourceStrings.Get(-838979244)) + ResourceStrings.Get(-838971011) + elapsed.Seconds.ToString(ResourceStrings.Get(-838979244));
	}

	/// <summary>
	/// A local time as the Unix seconds that ToDateTime reads back.
	/// </summary>
	public static string FormatTimeStamp(DateTime time)
	{
		return ((long)(time.ToUniversalTime() - UnixEpoch).TotalSeconds).ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Unix seconds as local time.
	/// </summary>
	public static DateTime ToDateTime(long seconds)
	{
		return UnixEpoch.AddSeconds(seconds).ToLocalTime();
	}

	/// <summary>
	/// The current time in Unix seconds.
	/// </summary>
	public static ulong GetTimeStamp()
	{
		return (ulong)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
	}

	/// <summary>
	/// Keeps the option fields in the user's settings.
	/// </summary>
	public static void SaveSettings(Form owner)
	{
		StringBuilder text = new StringBuilder();
		foreach (string name in SavedFields)
		{
			text.AppendLine(name + "=" + Convert.ToString(typeof(AppConfig).GetField(name).GetValue(null), CultureInfo.InvariantCulture));
		}
		Settings.GetInstance().SavedOptions = text.ToString();
		// Mono writes a setting that was never assigned as empty, so the font name is assigned too.
		Settings.GetInstance().SpecFontName = Settings.GetInstance().SpecFontName;
		Settings.GetInstance().Save();
	}

	/// <summary>
	/// Restores the option fields SaveSettings kept; fields never saved keep their values.
	/// </summary>
	public static void LoadSettings()
	{
		foreach (string line in Settings.GetInstance().SavedOptions.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int separator = line.IndexOf('=');
			FieldInfo field = typeof(AppConfig).GetField(line.Substring(0, separator));
			field.SetValue(null, Convert.ChangeType(line.Substring(separator + 1), field.FieldType, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Appends the text as a line to the file, creating it.
	/// </summary>
	public static void AppendToFile(string text, string path)
	{
		File.AppendAllText(path, text + Environment.NewLine);
	}

	/// <summary>
	/// Asks for a text, prefilled with text and written back on OK.
	/// </summary>
	public static DialogResult ShowInputBox(IWin32Window owner, string title, string prompt, ref string text, bool masked)
	{
		TextBox box = new TextBox();
		box.Text = text;
		box.UseSystemPasswordChar = masked;
		using (Form dialog = NewDialog(title, prompt, box, DialogResult.OK, DialogResult.Cancel))
		{
			DialogResult result = dialog.ShowDialog(owner);
			if (result == DialogResult.OK)
			{
				text = box.Text;
			}
			return result;
		}
	}

	/// <summary>
	/// A message with a check box that starts as option and is written back.
	/// </summary>
	public static DialogResult ShowMessageWithOption(IWin32Window owner, string caption, string text, MessageBoxButtons buttons, ref bool option)
	{
		CheckBox box = new CheckBox();
		box.Checked = option;
		DialogResult[] results = buttons switch
		{
			MessageBoxButtons.OK => new[] { DialogResult.OK },
			MessageBoxButtons.OKCancel => new[] { DialogResult.OK, DialogResult.Cancel },
			MessageBoxButtons.YesNo => new[] { DialogResult.Yes, DialogResult.No },
			MessageBoxButtons.YesNoCancel => new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
			MessageBoxButtons.RetryCancel => new[] { DialogResult.Retry, DialogResult.Cancel },
			_ => new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }
		};
		using (Form dialog = NewDialog(caption, text, box, results))
		{
			DialogResult result = dialog.ShowDialog(owner);
			option = box.Checked;
			return result;
		}
	}

	/// <summary>
	/// Opens a document (the user manual) with the program the system has for it.
	/// </summary>
	public static void OpenUserManual(IWin32Window owner, string path)
	{
		Process.Start(path);
	}

	/// <summary>
	/// Shows the program's help file.
	/// </summary>
	public static void ShowHelpFile(Control owner, string helpFile)
	{
		Help.ShowHelp(owner, helpFile);
	}

	/// <summary>
	/// A themed dialog with the prompt, the input below it and one button per result, the first
	/// showing the OK picture and the others the Cancel picture; the last one answers Escape.
	/// </summary>
	private static Form NewDialog(string title, string prompt, Control input, params DialogResult[] results)
	{
		Form dialog = new Form();
		dialog.Text = title;
		dialog.ClientSize = new Size(360, 124);
		dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
		dialog.MaximizeBox = false;
		dialog.MinimizeBox = false;
		dialog.ShowInTaskbar = false;
		dialog.StartPosition = FormStartPosition.CenterParent;
		Label label = new Label();
		label.Text = prompt;
		label.Location = new Point(12, 9);
		label.Size = new Size(336, 44);
		dialog.Controls.Add(label);
		for (int i = 0; i < results.Length; i++)
		{
			Button button = new Button();
			button.DialogResult = results[i];
			button.Image = i == 0 ? ResourceStrings2.BitmapResource20() : ResourceStrings2.BitmapResource17();
			button.Location = new Point(254 - 100 * (results.Length - 1 - i), 88);
			button.Size = new Size(94, 28);
			dialog.Controls.Add(button);
		}
		dialog.AcceptButton = (IButtonControl)dialog.Controls[1];
		dialog.CancelButton = (IButtonControl)dialog.Controls[results.Length];
		if (!IsWindows)
		{
			dialog.BackColor = Color.FromArgb(240, 240, 240);
			ApplyControlStyles(dialog.Controls);
		}
		input.Location = new Point(12, 56);
		input.Width = 336;
		dialog.Controls.Add(input);
		return dialog;
	}
}
