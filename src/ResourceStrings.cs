using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Stand-in for the program's missing string table. Every text of the program is looked up here by
/// its id. The value is taken from the settings table ResourceStrings.txt (shipped next to the
/// program) when it holds the id; otherwise the id's decimal number is returned as the text.
/// </summary>
public static class ResourceStrings
{
	private static Dictionary<string, string> table;

	public static string Get(int id)
	{
		if (table == null)
		{
			table = LoadTable(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ResourceStrings.txt"));
		}
		string key = id.ToString(CultureInfo.InvariantCulture);
		string value;
		return table.TryGetValue(key, out value) ? value : key;
	}

	public static string GetString(int id)
	{
		return Get(id);
	}

	public static string bpn(int id)
	{
		return Get(id);
	}

	/// <summary>
	/// One entry per line, "id=value"; the value runs to the end of the line. Lines starting with
	/// '#' are comments. "\t" and "\n" in a value stand for a tab and a line break.
	/// </summary>
	private static Dictionary<string, string> LoadTable(string path)
	{
		Dictionary<string, string> entries = new Dictionary<string, string>();
		if (!File.Exists(path))
		{
			return entries;
		}
		foreach (string line in File.ReadAllLines(path))
		{
			int separator = line.IndexOf('=');
			if (line.StartsWith("#") || separator <= 0)
			{
				continue;
			}
			entries[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\t", "\t").Replace("\\n", "\n");
		}
		return entries;
	}
}
