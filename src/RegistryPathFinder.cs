using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;

/// <summary>
/// Looks up an installed program's folder under HKLM. It returns an empty string when the platform
/// check fails or no candidate matches.
/// </summary>
public sealed class RegistryPathFinder
{
	public RegistryPathFinder()
	{
	}

	private bool IsSupportedPlatform()
	{
		OperatingSystem oSInfo = Environment.OSVersion;
		if (oSInfo.Platform.ToString().Contains(ResourceStrings.bpn(-838978390)) || oSInfo.VersionString.Contains(ResourceStrings.bpn(-838978400)) || oSInfo.VersionString.Contains(ResourceStrings.bpn(-838978416)))
		{
			return true;
		}
		return false;
	}

	public string FindInstallPath(string valueName, string subFolder)
	{
		if (!IsSupportedPlatform())
		{
			return string.Empty;
		}
		string path;
		RegistryKey productKey;
		RegistryKey registryKey;
		RegistryKey listKey;
		// The root key path depends on whether the OS is 64-bit.
		string rootPath = Environment.Is64BitOperatingSystem ? ResourceStrings.bpn(-838979391) : ResourceStrings.bpn(-838979362);
		if ((registryKey = Registry.LocalMachine.OpenSubKey(rootPath, false)) != null)
		{
			listKey = Registry.LocalMachine.OpenSubKey(string.Concat(rootPath, ResourceStrings.bpn(-838979424)), false);
			// Candidates are tried only when the list key holds a value named valueName.
			if (listKey != null && listKey.GetValueNames().Contains<string>(valueName))
			{
				string[] registrySubKeyNames = registryKey.GetSubKeyNames();
				string[] strArrays = new string[] { ResourceStrings.bpn(-838979441), ResourceStrings.bpn(-838978701), ResourceStrings.bpn(-838978720), ResourceStrings.bpn(-838978731), ResourceStrings.bpn(-838978745), ResourceStrings.bpn(-838978768), ResourceStrings.bpn(-838978784) };
				// Candidates are tried in array order. The first one whose stored file exists and
				// whose subFolder exists wins.
				for (int i = 0; i < strArrays.Length; i++)
				{
					string candidate = strArrays[i];
					if (registrySubKeyNames.Contains<string>(candidate))
					{
						productKey = Registry.LocalMachine.OpenSubKey(string.Concat(rootPath, ResourceStrings.bpn(-838978799), candidate), false);
						if (productKey != null)
						{
							if (productKey.GetValueNames().Contains<string>(ResourceStrings.bpn(-838978807)))
							{
								path = productKey.GetValue(ResourceStrings.bpn(-838978807)).ToString();
								if (File.Exists(path))
								{
									// This goes two levels up from the stored file, then appends
									// subFolder. For example, C:\A\B\x.exe gives C:\A, then
									// C:\A\subFolder.
									path = Directory.GetParent(Path.GetDirectoryName(path)).FullName;
									path = Path.Combine(path, subFolder);
									if (Directory.Exists(path))
									{
										// This early return skips the closes below, so all three
										// keys are closed here.
										registryKey.Close();
										listKey.Close();
										productKey.Close();
										string str = path;
										return str;
									}
								}
							}
							productKey.Close();
						}
					}
				}
				listKey.Close();
			}
			registryKey.Close();
		}
		return string.Empty;
	}
}
