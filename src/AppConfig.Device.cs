using System;
using System.Windows.Forms;

/// <summary>
/// The view, priority and correction kinds, and the requests sent to the spectrometer.
/// </summary>
internal static partial class AppConfig
{
	/// <summary>
	/// The program shows two states, the xy diagram (0) and the u'v' diagram (1); each name is one
	/// of them.
	/// </summary>
	public enum ViewMode
	{
		Original = 0,
		Table = 0,
		Cie = 0,
		Chromaticity = 0,
		Extended = 0,
		Chart = 1,
		Spectrum = 1,
		Absolute = 1,
		Uv = 1,
		nm = 1,
		TerminalOnly = 1,
		Expert = 1,
		Standard = 1,
		A1 = 1
	}

	/// <summary>
	/// FFT until the device mode has been read.
	/// </summary>
	public enum Priority
	{
		FFT,
		High,
		Normal
	}

	public enum ChoiceKind
	{
		None,
		ReferenceSpectrum,
		IntensityFunction
	}

	/// <summary>
	/// Sends a command and waits up to timeoutMs for its whole reply, which goes to response
	/// trimmed. False when no reply came in time or the link failed; response is then unchanged.
	/// </summary>
	public static bool SendCommand(ref PortConnection port, string command, ref string response, int timeoutMs)
	{
		PortConnection.ReadResult result;
		try
		{
			port.SendCommand(command);
			result = port.ReadResponse(timeoutMs, 0, "\r", false);
		}
		catch (Exception)
		{
			return false;
		}
		if (result.ElapsedMs >= timeoutMs || result.LinkLost || result.Text.Trim().Length == 0)
		{
			return false;
		}
		response = result.Text.Trim();
		return true;
	}

	/// <summary>
	/// Opens the current entry's port at BaudRate and addresses the unit with this 4-character
	/// code; 1 when that unit answers with its code.
	/// </summary>
	public static int AddressUnit(ref PortConnection port, string code)
	{
		string reply = string.Empty;
		if (!port.OpenPort(Entries[ConnectedEntry].Key, BaudRate))
		{
			return 0;
		}
		return SendCommand(ref port, code, ref reply, 150) && reply == code ? 1 : 0;
	}

	/// <summary>
	/// Stops the unit and closes the port, so that another one can be tried.
	/// </summary>
	public static void ClosePort(ref PortConnection port)
	{
		StopDevice(ref port);
		port.ClosePort();
	}

	/// <summary>
	/// The device type the unit reports, or "" when it does not answer.
	/// </summary>
	public static string ReadIdentity(ref PortConnection port)
	{
		string identity = string.Empty;
		return SendCommand(ref port, "type?", ref identity, 500) ? identity : string.Empty;
	}

	/// <summary>
	/// Stops a running scan (the command OnRunClicked sends to stop the spectrometer).
	/// </summary>
	public static void StopDevice(ref PortConnection port)
	{
		string reply = string.Empty;
		SendCommand(ref port, "notool", ref reply, 500);
	}

	/// <summary>
	/// Has the device measure at the integration time from IntegrationTimeDialog (0 = automatic) and waits
	/// for the end of the scan, as OnRunClicked does; reports a failure to the owner. A success
	/// restarts the idle reminder's countdown (LastActivityTime).
	/// </summary>
	public static bool RunCalibration(Form owner, decimal integrationTime)
	{
		int timeout = integrationTime == 0m ? MaxItems * 1000 : (int)((integrationTime + 300m) * RetryCount) + 1000;
		Preferences.SendCommand(integrationTime == 0m ? "nm 000000" : "nm " + integrationTime.ToString(ResourceStrings.Get(-838984519)));
		PortConnection.ReadResult result = Preferences.ReadResponse(timeout, 0, "OVERFLOW", false);
		if (result.ElapsedMs >= timeout)
		{
			MessageBox.Show(owner, ResourceStrings.Get(-838968020) + Environment.NewLine + ResourceStrings.Get(-838974999), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}
		if (result.LinkLost || result.Text.Length == 0)
		{
			MessageBox.Show(owner, ResourceStrings.Get(-838975042) + Environment.NewLine + ResourceStrings.Get(-838974999), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}
		LastActivityTime = GetTimeStamp();
		return true;
	}
}
