/*
 * Holds per-user application settings on top of ApplicationSettingsBase, reached through one
 * shared, synchronized instance. Each property reads and writes the base indexer under its own
 * key, and falls back to the value in its DefaultSettingValue attribute when nothing has been
 * saved.
 */
namespace Spectrometer_frontend.Properties;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
{
	/// <summary>
	/// Synchronized wraps the instance so reads and writes of settings from different threads are
	/// serialized.
	/// </summary>
	private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized((global::System.Configuration.ApplicationSettingsBase)new Settings());

	/// <summary>
	/// Callers share this single instance rather than constructing their own.
	/// </summary>
	public static Settings GetInstance()
	{
		return global::Spectrometer_frontend.Properties.Settings.defaultInstance;
	}

	[global::System.Configuration.UserScopedSetting]
	[global::System.Configuration.DefaultSettingValue("Microsoft Sans Serif")]
	public string SpecFontName
	{
		// The indexer key must equal the property name, since the base class looks the setting up
		// by that name.
		get { return (string)this["SpecFontName"]; }
		set { this["SpecFontName"] = value; }
	}

	/// <summary>
	/// The option fields AppConfig.SaveSettings keeps, one "name=value" line each.
	/// </summary>
	[global::System.Configuration.UserScopedSetting]
	[global::System.Configuration.DefaultSettingValue("")]
	public string SavedOptions
	{
		get { return (string)this["SavedOptions"]; }
		set { this["SavedOptions"] = value; }
	}
}
