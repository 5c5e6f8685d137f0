using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// This file defines a global utility class containing data members to store values.
/// </summary>
internal static partial class AppConfig
{
	/// <summary>
	/// A serial port: its name (Key), baud rate, the unit code it answered (Value) and the model.
	/// Record type for the Entries list below; this file declares it but never fills one in.
	/// </summary>
	public struct ConfigEntry
	{
		public string Key;

		public int BaudRate;

		public string Value;

		public string DeviceModel;
	}

	public static RequestServer Host;

	/// <summary>
	/// The only readonly field; every other field is public, mutable and shared program-wide.
	/// </summary>
	public static readonly double PurityThreshold = 0.67;

	public static string RequestedPort = string.Empty;

	public static bool ProbePorts = true;

	public static bool DriversMissing = false;

	public static string Prefix = string.Empty;

	public static ViewMode CurrentView = ViewMode.Original;

	public static bool ShowGrid = true;

	public static bool ShowRuler = true;

	public static bool EnableSounds = true;

	public static bool UseAnimations = true;

	public static bool EnableShortcuts = true;

	public static bool ConfirmExit = false;

	public static bool Verbose = false;

	public static bool DebugMode = false;

	public static bool ShowHidden = false;

	public static bool AbsoluteDisplay = false;

	public static int ZoomLevel = 1;

	/// Seconds a scan at automatic integration time may take (a saved option).
	public static int MaxItems = 100;

	public static decimal IntegrationTime = new decimal(300);

	public static int RetryCount = 4;

	public static bool FixedIntegrationTime = false;

	public static bool WrapText = false;

	public static bool AutoConnect = true;

	public static bool IsLocked = false;

	public static bool StartMinimized = false;

	public static float Opacity = 1.0f;

	/// Whether the idle reminder runs (a saved option).
	public static bool HighlightSelection = true;

	/// Minutes without activity before the idle reminder asks (a saved option).
	public static int TimeoutSeconds = 60;

	public static bool SortItems = true;

	public static string XyDataFile = string.Empty;

	public static string UvDataFile = string.Empty;

	public static string XyRange = string.Empty;

	public static bool XyCustomRange = false;

	public static string UvRange = string.Empty;

	public static bool UvCustomRange = false;

	public static bool AskBaudRateChange = true;

	public static string CalibrationWarnedUnit = string.Empty;

	/// Whether results are written to the measurement log file (a saved option).
	public static bool IsBusy = false;

	public static bool IsDirty = false;

	public static bool IsExpanded = false;

	public static bool IsPinned = false;

	public static bool IsHidden = false;

	public static bool IsSelected = false;

	public static bool IsVisible = false;

	public static bool IsModified = false;

	public static bool IsLoaded = false;

	public static bool IsRunning = false;

	public static bool IsConnected = false;

	public static bool IsClosing = false;

	public static bool IsReloading = false;

	public static bool IsSaving = false;

	public static bool IsPaused = false;

	/// <summary>
	/// Separator choice of the measurement log file (a saved option).
	/// Read from the string resources during type initialization; an exception there surfaces as
	/// TypeInitializationException on first access to any AppConfig member.
	/// </summary>
	public static string ServerName = ResourceStrings.GetString(-838978957);

	/// Path of the measurement log file (a saved option).
	public static string Culture = string.Empty;

	public static bool EnableLogging = true;

	public static bool ShowStatusBar = false;

	public static bool ShowLineNumbers = false;

	/// Unit code of the last row written to the measurement log file (a saved option).
	public static string Language = string.Empty;

	/// Whether to ask after connecting whether to keep the device's channel (a saved option).
	public static bool AllowResize = true;

	public static bool UseDarkTheme = true;

	public static bool CheckUpdates = true;

	public static bool ShowTooltips = true;

	public static bool AutoRefresh = true;

	/// Whether a printout shows the header picture (a saved option).
	public static bool ForceUpdate = false;

	/// Path of the header picture of a printout (a saved option).
	public static string LastError = string.Empty;

	public static bool RememberLogin = false;

	public static bool CodeEntryMode = false;

	public static string ConnectedCode = string.Empty;

	/// <summary>
	/// Created at type initialization, so it starts empty rather than null.
	/// </summary>
	public static Dictionary<string, bool> Flags = new Dictionary<string, bool>();

	/// Folder of the file last chosen in a file dialog (a saved option).
	public static string BasePath = string.Empty;

	/// <summary>
	/// Unsigned, so subtracting past zero wraps to a huge value in unchecked code instead of going
	/// negative.
	/// </summary>
	public static ulong LastActivityTime = 0uL;

	public static string IdleReminderUnit = string.Empty;

	public static string ApplicationVersion = string.Empty;

	public static string HardwareType = string.Empty;

	public static string HardwareVersion = string.Empty;

	/// <summary>
	/// Starts at -1, below any valid zero-based index.
	/// </summary>
	public static int ActiveChannel = -1;

	public static Priority TaskPriority = Priority.FFT;

	public static bool IsRecentFirmware = true;

	public static bool HasChannelList = false;

	public static bool UseProxy = false;

	public static int RepetitionCount = 1;

	public static int PauseSeconds = 0;

	public static int RetryAttempts = 0;

	public static bool StopOnError = false;

	public static long SeriesEndTicks = 0L;

	public static long SeriesStartTicks = 0L;

	public static bool KeepSeriesSpectra = true;

	public static int SelectionCount = 0;

	/// <summary>
	/// Starts empty, not null. The indexer returns a copy of the struct, so an edited entry must be
	/// written back.
	/// </summary>
	public static List<ConfigEntry> Entries = new List<ConfigEntry>();

	public static PortConnection Preferences = new PortConnection();

	public static string UnitCode = string.Empty;

	public static string FirmwareVersion = string.Empty;

	public static string DeviceModel = string.Empty;

	public static string AppDataPath = string.Empty;

	public static int ConnectedEntry = -1;

	public static int BaudRate = -1;

	public static string CalibrationDate = string.Empty;

	/// <summary>
	/// Whether the program runs on Windows, as Launcher finds from the platform.
	/// Both forms check this after InitializeComponent and skip their runtime styling when it is
	/// true.
	/// </summary>
	public static bool IsWindows = false;

	public static bool IsDemo = false;
}
