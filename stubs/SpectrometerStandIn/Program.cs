// Stand-in for the spectrometer: answers the program's commands, one per line, on standard input
// and output, which socat joins to a pseudo-terminal the program opens as a serial port (see the
// README). Commands behind ResourceStrings ids arrive as the ids' numbers, and replies the program
// compares with hidden strings are those ids' numbers. Replies are computed from the settings it
// was sent; a command it does not know gets no answer. Arguments: the unit's code and the date of
// its last calibration as yyyy-MM-dd (both optional). In triggered mode it measures on its own
// every two seconds, as an external trigger would start it, except between qlon and qlof.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

internal static class Program
{
	/// <summary>Counts per millisecond of integration at the peak of the lamp.</summary>
	private const double Rate = 500.0;

	/// <summary>
	/// The calibrated value per unit of the lamp model, in the unit of the program's full scales:
	/// a calibrated instrument reports the same values at any integration time and averages.
	/// </summary>
	private const double Calibration = 0.012;

	private static readonly object writeLock = new object();

	private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	private static Stream output;

	private static string code = "0001";

	private static double step = 1.0;

	/// <summary>Integration time in ms; 0 chooses it so that one scan peaks at 80 % of full scale.</summary>
	private static double integrationMs = 0.0;

	private static int averages = 4;

	private static int channel = 1;

	private static bool autoMode = false;

	private static bool held = false;

	private static string calibrated = "?";

	private static Timer trigger;

	private static bool highPriority = false;

	private static Timer scan;

	private static volatile bool scanning = false;

	private static double[] spectrum = new double[0];

	private static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			code = args[0];
		}
		if (args.Length > 1)
		{
			calibrated = args[1];
		}
		trigger = new Timer(state => Trigger(), null, 2000, 2000);
		output = Console.OpenStandardOutput();
		Stream input = Console.OpenStandardInput();
		StringBuilder line = new StringBuilder();
		int read;
		while ((read = input.ReadByte()) >= 0)
		{
			if (read != '\r' && read != '\n')
			{
				line.Append((char)read);
			}
			else if (line.Length > 0)
			{
				string reply = Answer(line.ToString().Trim());
				if (reply != null)
				{
					Write(reply + "\r\n");
				}
				line.Clear();
			}
		}
	}

	/// <summary>The reply to one command, or null for a command it does not know.</summary>
	private static string Answer(string command)
	{
		switch (command)
		{
			case "type?":
				return "-838964645";
			case "-838964032":
				return code;
			case "-838965484":
				return typeof(Program).Assembly.GetName().Version.ToString();
			case "-838978972":
				return "-838964929: " + step.ToString("0.00", Invariant) + "\r\n-838965703: " + averages + "\r\n-838965328: " + calibrated + " :";
			case "-838965641":
				return highPriority ? "-838965657" : "0";
			case "-838931270":
			case "-838930573":
				highPriority = command == "-838931270";
				return command;
			case "-838965703":
			case "as?":
				return averages.ToString(Invariant);
			case "-838964929":
				return step.ToString("0.00", Invariant);
			case "-838966958":
				return autoMode ? "-838966981" : "0";
			case "-838970419":
			case "-838968131":
				autoMode = command == "-838970419";
				return "-838983828";
			case "-838975229":
				integrationMs = 0.0;
				return "-838979039";
			case "-838988394":
				return "A" + channel;
			case "-838988741":
				return "S" + channel;
			case "-838988753":
				return "V" + channel;
			case "-838967292":
				return channel.ToString(Invariant);
			case "-838978988":
				return string.Join("\r\n", Enumerable.Range(1, 3).Select(n => n + " A" + n + " S" + n + " V" + n));
			case "notool":
				if (scan != null)
				{
					scan.Dispose();
				}
				scanning = false;
				return command;
			case "qlon":
			case "qlof":
				held = command == "qlon";
				return command;
			case "-838966027":
			case "-838966127":
				return command;
			case "spectral resolution":
				return Spectrum();
			case "-838975394":
				return Spectrum() + "-838979039";
			case "ax?":
				return Chromaticity();
			case "bx?":
				return "0 " + averages + " " + integrationMs.ToString("0", Invariant);
			case "af?":
				return "A=" + channel;
			case "yi?":
				return step.ToString("0.#", Invariant) + " 380-780";
			case "it?":
				return "it value " + (integrationMs * 1000.0).ToString("0", Invariant);
			case "ta?":
				return (integrationMs * averages * 1000.0).ToString("0", Invariant);
			case "lt?":
				return "35.0";
			case "qe0?":
				return highPriority ? "1" : "0";
			case "qe02?":
				return integrationMs.ToString("0", Invariant);
			case "va?":
			case "vq!":
				// The exposure in seconds (the program logs it times 1000 as milliseconds).
				return (integrationMs / 1000.0).ToString("0.000", Invariant);
		}
		if (command == code)
		{
			return code;
		}
		return Setting(command);
	}

	/// <summary>
	/// Commands that carry a value: averages, integration time (of the triggered scans, or of a
	/// scan "nm" starts), step, channel, speed.
	/// </summary>
	private static string Setting(string command)
	{
		double value;
		int number;
		if ((command.StartsWith("g") || command.StartsWith("-838966607")) && int.TryParse(command.Substring(command.StartsWith("g") ? 1 : 10), out number))
		{
			averages = number;
			return command;
		}
		if (command.StartsWith("-838975208") && double.TryParse(command.Substring(10), NumberStyles.Float, Invariant, out value))
		{
			integrationMs = value;
			return "-838979039";
		}
		if (command.StartsWith("nm ") && double.TryParse(command.Substring(3), NumberStyles.Float, Invariant, out value))
		{
			// "nm 000000" measures with automatic time, one decimal sets the step, three decimals
			// give microseconds and a whole number milliseconds.
			string text = command.Substring(3);
			int decimals = text.Contains('.') ? text.Length - text.IndexOf('.') - 1 : 0;
			if (decimals == 1)
			{
				step = value;
			}
			else
			{
				StartScan(text == "000000" ? 0.0 : decimals > 0 ? value / 1000.0 : value);
			}
			return command;
		}
		if (command.StartsWith("-838990120") && int.TryParse(command.Substring(10), out number))
		{
			channel = number;
			return command;
		}
		// The baud command (its prefix set in the program's ResourceStrings.txt) is echoed.
		return command.StartsWith("-966172") ? command : null;
	}

	/// <summary>Measures for integration time × averages (at most 2 s), then reports OVERFLOW.</summary>
	private static void StartScan(double milliseconds)
	{
		integrationMs = milliseconds > 0.0 ? milliseconds : 0.8 * 65535.0 / Rate;
		int duration = (int)Math.Min(integrationMs * averages, 2000.0);
		double[] values = new double[(int)Math.Round(400.0 / step) + 1];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = Lamp(380.0 + i * step) * Calibration;
		}
		if (scan != null)
		{
			scan.Dispose();
		}
		scanning = true;
		scan = new Timer(state =>
		{
			spectrum = values;
			Write("OVERFLOW\r\n");
			scanning = false;
		}, null, duration, Timeout.Infinite);
	}

	/// <summary>A triggered measurement: the 15-character trigger line, then the scan.</summary>
	private static void Trigger()
	{
		if (autoMode && !held && !scanning)
		{
			Write("-838975174".PadRight(15) + "\r\n");
			StartScan(integrationMs);
		}
	}

	/// <summary>The spectrum of the last finished scan as "wavelength value" lines; a running scan does not delay it.</summary>
	private static string Spectrum()
	{
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < spectrum.Length; i++)
		{
			text.Append((380.0 + i * step).ToString("0.0", Invariant) + " " + spectrum[i].ToString("G9", Invariant) + "\r\n");
		}
		return text.ToString();
	}

	/// <summary>A white LED: blue emitter and phosphor band, peak 1.</summary>
	private static double Lamp(double nm)
	{
		return Math.Exp(-Math.Pow((nm - 450.0) / 12.0, 2.0)) + 0.6 * Math.Exp(-Math.Pow((nm - 570.0) / 60.0, 2.0));
	}

	/// <summary>CIE 1931 x and y of the last spectrum, with the single-lobe fits of the colour-matching functions.</summary>
	private static string Chromaticity()
	{
		double x = 0.0, y = 0.0, z = 0.0;
		for (int i = 0; i < spectrum.Length; i++)
		{
			double nm = 380.0 + i * step;
			x += spectrum[i] * (1.065 * Math.Exp(-0.5 * Math.Pow((nm - 595.8) / 33.33, 2.0)) + 0.366 * Math.Exp(-0.5 * Math.Pow((nm - 446.8) / 19.44, 2.0)));
			y += spectrum[i] * 1.014 * Math.Exp(-0.5 * Math.Pow((Math.Log(nm) - Math.Log(556.3)) / 0.075, 2.0));
			z += spectrum[i] * 1.839 * Math.Exp(-0.5 * Math.Pow((Math.Log(nm) - Math.Log(449.8)) / 0.051, 2.0));
		}
		double sum = Math.Max(x + y + z, 1e-9);
		return (x / sum).ToString("0.0000", Invariant) + " " + (y / sum).ToString("0.0000", Invariant);
	}

	private static void Write(string text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		lock (writeLock)
		{
			output.Write(bytes, 0, bytes.Length);
			output.Flush();
		}
	}
}
