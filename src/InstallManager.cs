/*
 * Installs an instrument driver library into a folder tree laid out one way on Windows and another
 * elsewhere, and records the install in an XMLVersion.ofu info file. SetPaths fixes the product,
 * program and destination folders from a source root. CreateAllFolders then builds those folders
 * along with the config and data folders. CopyProgramFile copies the library, and on Windows it
 * asks before replacing a newer copy; WriteInfoFile and WriteLauncherFile then record where the
 * library went. ReadInfoFile restores paths, file name and version from an existing info file so
 * RunProgram can start the library, and CountFiles pairs with CopyDirectory to copy a tree with
 * per-file progress.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

internal sealed class InstallManager
{
	/// <summary>
	/// Kept as given on Windows and lower-cased elsewhere; on Windows it names the program folder
	/// under basePath.
	/// </summary>
	private string productName;

	/// <summary>
	/// Lower-cased off Windows; it is the last segment of destinationPath and, elsewhere, of the
	/// info file's folder.
	/// </summary>
	private string productFolder;

	private string sourcePath;

	/// <summary>
	/// Root for the other paths. SetPaths builds it from the source root, and ReadInfoFile replaces
	/// it with the info file's folder plus Documents\Taldatra.
	/// </summary>
	private string basePath;

	/// <summary>
	/// Folder that receives the library; ReadInfoFile sets it to the info file's own folder.
	/// </summary>
	private string programPath;

	private string destinationPath;

	/// <summary>
	/// File version of the copied library, set only by CopyProgramFile on Windows or by
	/// ReadInfoFile; until then WriteInfoFile writes an empty Version value.
	/// </summary>
	private string version;

	/// <summary>
	/// Bare file name of the library; CopyProgramFile or ReadInfoFile must set it before RunProgram
	/// or WriteLauncherFile read it.
	/// </summary>
	private string programFileName;

	/// <summary>
	/// configFolder and dataFolder are set only by CreateConfigFolder and CreateDataFolder, so
	/// their getters return null before those run.
	/// </summary>
	private string configFolder;

	private string dataFolder;

	/// <summary>
	/// Parent window for every message box this class shows.
	/// </summary>
	private IWin32Window owner;

	/// <summary>
	/// Fixed in the constructor; picks the folder layout and the name casing in every method.
	/// </summary>
	private bool isWindows;

	public InstallManager(IWin32Window parent)
	{
		this.owner = parent;
		OperatingSystem oSVersion = Environment.OSVersion;
		// Win32NT and the Windows 98/CE version strings count as Windows. Every other platform
		// takes the lower-case, lib\taldatra layout.
		if (oSVersion.Platform.ToString().Contains("Win32NT") || oSVersion.VersionString.Contains("Microsoft Windows 98") || oSVersion.VersionString.Contains("Microsoft Windows CE"))
		{
			this.isWindows = true;
		}
		else
		{
			this.isWindows = false;
		}
	}

	/// <summary>
	/// Windows looks for the info file beside the given file. Other platforms look under
	/// Documents\Taldatra\lib\taldatra\&lt;mPath in lower case&gt;.
	/// </summary>
	public bool ProgramExists(string xmlFilePath, string mPath)
	{
		if (this.isWindows)
		{
			return File.Exists(Path.Combine(Path.GetFullPath(Path.GetDirectoryName(xmlFilePath)), "XMLVersion.ofu"));
		}
		return File.Exists(Path.Combine(Path.GetFullPath(Path.Combine(Path.GetFullPath(Path.GetDirectoryName(xmlFilePath)), "Documents\\Taldatra", "lib\\taldatra", mPath.ToLower())), "XMLVersion.ofu"));
	}

	/// <summary>
	/// Must run before folders are created, files copied or info written. On Windows basePath is
	/// source\Documents\Taldatra, programPath is basePath\&lt;sSP&gt; and destinationPath is
	/// basePath\driverType\&lt;sFI&gt;. Elsewhere both names are lower-cased, basePath is a shared
	/// folder under the source, programPath is basePath\library and destinationPath is
	/// basePath\lib\taldatra\&lt;sFI&gt;. Only programPath is made absolute.
	/// </summary>
	public void SetPaths(string sSource, string sSP, string sFI)
	{
		this.productName = (this.isWindows ? sSP : sSP.ToLower());
		this.productFolder = (this.isWindows ? sFI : sFI.ToLower());
		this.sourcePath = sSource;
		this.basePath = (this.isWindows ? Path.Combine(this.sourcePath, "Documents\\Taldatra") : Path.Combine(this.sourcePath, "OceanOpticsShared\\SpectraSuite"));
		this.programPath = Path.GetFullPath(Path.Combine(this.basePath, (this.isWindows ? this.productName : "library")));
		this.destinationPath = Path.Combine(this.basePath, (this.isWindows ? "driverType" : "lib\\taldatra"), this.productFolder);
	}

	/// <summary>
	/// Creates a path level by level: it splits on the platform separator, combines the segments
	/// back one at a time and creates only the levels that are missing. On Windows the walk starts
	/// at the first segment; elsewhere it starts at C: and drops the first segment. A path that
	/// already exists creates nothing.
	/// </summary>
	private void CreateFolderPath(string sPath)
	{
		string[] array = sPath.Split(new char[]
		{
			Path.DirectorySeparatorChar
		});
		string text = this.isWindows ? array[0] : "C:";
		checked
		{
			if (!Directory.Exists(text))
			{
				Directory.CreateDirectory(text);
			}

			for (int index = 1; index < array.Length; index++)
			{
				text = Path.Combine(text, array[index]);
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
			}
		}
	}

	/// <summary>
	/// Needs SetPaths first. The last two calls also fill configFolder and dataFolder.
	/// </summary>
	public void CreateAllFolders()
	{
		this.CreateFolderPath(this.basePath);
		this.CreateFolderPath(this.programPath);
		this.CreateFolderPath(this.destinationPath);
		if (!this.isWindows)
		{
			this.CreateFolderPath(Path.Combine(this.basePath, "library"));
		}

		if (!this.isWindows)
		{
			this.CreateFolderPath(Path.Combine(this.basePath, "lib", "taldatra", this.productFolder));
		}

		this.CreateConfigFolder();
		this.CreateDataFolder();
	}

	/// <summary>
	/// CreateConfigFolder and CreateDataFolder differ only in the leaf name, CameraImages or
	/// Calibration. That leaf sits under basePath on Windows and under basePath\lib\taldatra
	/// elsewhere. The field is stored only after creation succeeds, so a failed create leaves the
	/// old value in place.
	/// </summary>
	public void CreateConfigFolder()
	{
		string text = this.isWindows ? Path.Combine(this.basePath, "CameraImages") : Path.Combine(this.basePath, "lib", "taldatra\\CameraImages");
		this.CreateFolderPath(text);
		this.configFolder = text;
	}

	public void CreateDataFolder()
	{
		string text = this.isWindows ? Path.Combine(this.basePath, "Calibration") : Path.Combine(this.basePath, "lib", "taldatra\\Calibration");
		this.CreateFolderPath(text);
		this.dataFolder = text;
	}

	public string GetProductName()
	{
		return this.productName;
	}

	public string GetProductFolder()
	{
		return this.productFolder;
	}

	public string GetProgramPath()
	{
		return this.programPath;
	}

	public string GetDestinationPath()
	{
		return this.destinationPath;
	}

	public string GetConfigFolder()
	{
		return this.configFolder;
	}

	public string GetDataFolder()
	{
		return this.dataFolder;
	}

	public bool CopyProgramFile(string sPath)
	{
		this.programFileName = Path.GetFileName(sPath);
		string text = Path.Combine(this.programPath, this.programFileName);
		if (this.isWindows)
		{
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(sPath);
			Version newVersion = new Version(versionInfo.FileVersion);
			this.version = versionInfo.FileVersion;
			if (File.Exists(text))
			{
				FileVersionInfo versionInfo2 = FileVersionInfo.GetVersionInfo(text);
				if (versionInfo2.FileVersion != null)
				{
					Version existingVersion = new Version(versionInfo2.FileVersion);
					// CompareTo returns 1 when the installed copy is newer, e.g. 2.1 against 2.0;
					// the prompt then defaults to No, so pressing Enter keeps the newer file.
					if (existingVersion.CompareTo(newVersion) == 1)
					{
						if (MessageBox.Show(this.owner, "An instrument driver library with a higher version number (V" + versionInfo2.FileVersion + ") already exists at the selected install location." + Environment.NewLine + "Do you wish to overwrite this file with the version " + versionInfo.FileVersion + " of this instrument driver library?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
						{
							return false;
						}
					}
					else
					{
						if (existingVersion.CompareTo(newVersion) == 2 && MessageBox.Show(this.owner, "The instrument driver library you are about to install is older than the library" + Environment.NewLine + "currently existing at the selected install location (V" + versionInfo2.FileVersion + " vs. V" + versionInfo.FileVersion + " respectively)." + Environment.NewLine + "Do you wish to overwrite this file with the older version (V" + versionInfo.FileVersion + ")?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
						{
							return false;
						}
					}
				}
			}
		}

		// File.Copy throws if programPath does not exist, so the folders must be created first.
		File.Copy(sPath, text, true);
		return true;
	}

	/// <summary>
	/// Returns false without starting anything when either path part is empty or the file is
	/// absent.
	/// </summary>
	public bool RunProgram()
	{
		bool result;
		if (this.programPath.Length > 0 && this.programFileName.Length > 0 && File.Exists(Path.Combine(this.programPath, this.programFileName)))
		{
			Process.Start(Path.Combine(this.programPath, this.programFileName));
			result = true;
		}
		else
		{
			result = false;
		}

		return result;
	}

	/// <summary>
	/// Writes two INI-style sections that ReadInfoFile parses back: [GENERAL] with Date and
	/// Version, and [LIBRARY] with FileName and driverType, each ended by a blank line. On Windows
	/// the file goes into programPath; elsewhere it goes into
	/// basePath\lib\taldatra\&lt;productFolder&gt;. Any failure, such as a missing folder, shows an
	/// error box and returns false.
	/// </summary>
	public bool WriteInfoFile()
	{
		bool result;
		checked
		{
			try
			{
				using (StreamWriter streamWriter = new StreamWriter(this.isWindows ? Path.Combine(this.programPath, "XMLVersion.ofu") : Path.Combine(this.basePath, "lib\\taldatra", this.productFolder.ToLower(), "XMLVersion.ofu")))
				{
					streamWriter.WriteLine("[GENERAL]");
					DateTime now = DateTime.Now;
					// Zero-padded year-month-day, so month 7 becomes 07.
					streamWriter.WriteLine("Date=" + now.Year.ToString("0000") + "-" + now.Month.ToString("00") + "-" + now.Day.ToString("00"));
					streamWriter.WriteLine("Version=" + this.version);
					streamWriter.WriteLine("");
					streamWriter.WriteLine("[LIBRARY]");
					streamWriter.WriteLine("FileName=" + this.programFileName);
					// Stored relative to basePath so ReadInfoFile can resolve it against the
					// folder the file sits in. For example, <base>\driverType\abc becomes
					// Documents\Taldatra\driverType\abc.
					streamWriter.WriteLine("driverType=" + this.destinationPath.Replace(this.basePath, "Documents\\Taldatra"));
					streamWriter.WriteLine("");
				}

				result = true;
			}
			catch
			{
				MessageBox.Show(this.owner, "Failed to create XMLVersion.ofu file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				result = false;
			}
		}

		return result;
	}

	/// <summary>
	/// Loads version, programFileName, programPath and destinationPath from an info file. It also
	/// overwrites basePath as a side effect, even when the file is missing. It returns false
	/// without a message when the file is absent, and shows an error box before returning false
	/// when reading throws. Unknown keys are ignored, and a key repeated later in the file wins.
	/// </summary>
	public bool ReadInfoFile(string filename, string mPath)
	{
		bool result;
		string line = null;
		string key = null;
		int section = 0;
		string xmlPath = string.Empty;
		string folderForFile = Path.GetDirectoryName(filename);
		this.basePath = Path.GetFullPath(Path.Combine(folderForFile, "Documents\\Taldatra"));
		if (this.isWindows)
		{
			xmlPath = Path.Combine(folderForFile, "XMLVersion.ofu");
		}
		else
		{
			xmlPath = Path.GetFullPath(Path.Combine(this.basePath, "lib\\taldatra", mPath.ToLower(), "XMLVersion.ofu"));
		}

		if (xmlPath.Length > 0)
		{
			try
			{
				if (!File.Exists(Path.GetFullPath(xmlPath)))
				{
					result = false;
				}
				else
				{
					StreamReader streamReader = new StreamReader(Path.GetFullPath(xmlPath));
					checked
					{
						try
						{
							line = streamReader.ReadLine();
							while (line != null)
							{
								line = line.Trim();
								// State 0 waits for a header, and headers match regardless of
								// case. Any other line outside a section is skipped.
								if (section == 0)
								{
									key = line.ToUpper();
									if (key == "[GENERAL]")
									{
										section = 1;
									}
									else
									{
										if (key == "[LIBRARY]")
										{
											section = 2;
										}
									}
								}
								else
								{
									// A blank line closes the section, which is why the writer
									// ends each section with an empty line. Keys, unlike headers,
									// are compared case-sensitively.
									if (line.ToUpper() == "")
									{
										section = 0;
									}
									else
									{
										if (section == 1)
										{
											key = GetEntryPart(line, 0);
											string entryValue = GetEntryPart(line, 1);
											if (key == "Version")
											{
												this.version = entryValue;
											}
										}
										else
										{
											if (section == 2)
											{
												key = GetEntryPart(line, 0);
												string entryValue = GetEntryPart(line, 1);
												// programPath becomes the info file's own folder,
												// and the stored relative value is resolved against
												// it, e.g. Documents\Taldatra\driverType\abc under
												// that folder.
												if (key == "driverType")
												{
													this.programPath = folderForFile;
													this.destinationPath = Path.GetFullPath(Path.Combine(folderForFile, entryValue));
												}
												else
												{
													if (key == "FileName")
													{
														this.programFileName = entryValue;
													}
												}
											}
										}
									}
								}

								line = streamReader.ReadLine();
							}
						}
						finally
						{
							streamReader.Dispose();
						}

						result = true;
					}
				}
			}
			catch
			{
				MessageBox.Show(this.owner, "Failed to parse XMLVersion.ofu file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				result = false;
			}
		}
		else
		{
			result = false;
		}

		return result;
	}

	/// <summary>
	/// Splits a key=value line on every '=', with index 0 the key and 1 the value, both trimmed.
	/// 'Version=1.2' gives Version and 1.2, while 'a=b=c' gives b for index 1. A line with no '='
	/// gives an empty string for index 1.
	/// </summary>
	private static string GetEntryPart(string sEntry, int nIndex)
	{
		sEntry = sEntry.Trim();
		string result;
		if (sEntry.Length == 0)
		{
			result = string.Empty;
		}
		else
		{
			string[] array = sEntry.Split(new char[]
			{
				'='
			});
			checked
			{
				if (nIndex > array.Length - 1)
				{
					result = string.Empty;
				}
				else
				{
					result = array[nIndex].Trim();
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Writes a launcher at basePath\&lt;dFilePath&gt; that names the library by its full path with
	/// basePath replaced by Documents\Taldatra. Windows writes an [INSTRUMENT_DRIVER] section with
	/// the quoted Name. Elsewhere the name gets a .pmd extension if it has none, and the file holds
	/// an include line followed by the bare path. Needs programPath and programFileName to be set.
	/// </summary>
	public void WriteLauncherFile(string mPath, string dFilePath)
	{
		string value = Path.Combine(this.programPath, this.programFileName).Replace(this.basePath, "Documents\\Taldatra");
		if (this.isWindows)
		{
			if (!dFilePath.Contains(""))
			{
				dFilePath += "";
			}

			StreamWriter streamWriter = new StreamWriter(Path.Combine(this.basePath, dFilePath));
			try
			{
				streamWriter.WriteLine("[INSTRUMENT_DRIVER]");
				streamWriter.WriteLine("Name=\"" + value + "\"");
			}
			finally
			{
				streamWriter.Dispose();
			}
		}
		else
		{
			if (!dFilePath.Contains(".pmd"))
			{
				dFilePath += ".pmd";
			}

			StreamWriter streamWriter2 = new StreamWriter(Path.Combine(this.basePath, dFilePath));
			try
			{
				streamWriter2.WriteLine("#include \".pmd\"");
				streamWriter2.WriteLine(value);
			}
			finally
			{
				streamWriter2.Dispose();
			}
		}
	}

	/// <summary>
	/// Copies src into dest\&lt;last segment of src&gt;, recreating subfolders recursively and
	/// overwriting files. When cnCopyFinish is given it is called with 1 after each file, so a
	/// caller can advance progress against the total from CountFiles; its return value is ignored.
	/// </summary>
	public void CopyDirectory(string src, string dest, Func<int, bool> cnCopyFinish)
	{
		string folderName = Path.GetFileName(src);
		dest = Path.Combine(dest, folderName);
		if (!Directory.Exists(dest))
		{
			Directory.CreateDirectory(dest);
		}

		string[] files = Directory.GetFiles(src, "*");
		int i = 0;
		string[] array = files;
		checked
		{
			while (i < array.Length)
			{
				string text = array[i];
				if (!(text == "Documents\\Taldatra") && !(text == "Documents\\Taldatra"))
				{
					string destFileName = Path.Combine(dest, Path.GetFileName(text));
					File.Copy(text, destFileName, true);
					if (cnCopyFinish != null)
					{
						cnCopyFinish(1);
					}
				}

				i++;
			}

			array = Directory.GetDirectories(src, "*");
			int j = 0;
			while (j < array.Length)
			{
				string text2 = array[j];
				if (!(text2 == "Documents\\Taldatra") && !(text2 == "Documents\\Taldatra"))
				{
					this.CopyDirectory(text2, dest, cnCopyFinish);
				}

				j++;
			}
		}
	}

	/// <summary>
	/// Counts files under sPath recursively with the same filter as CopyDirectory, so the result
	/// matches the number of progress callbacks a copy of that tree makes. The checked block makes
	/// an overflowing count throw instead of wrapping.
	/// </summary>
	public int CountFiles(string sPath)
	{
		int count = 0;
		checked
		{
			string[] files = Directory.GetFiles(sPath, "*");
			int i = 0;
			string[] array = files;
			while (i < array.Length)
			{
				string text = array[i];
				if (!(text == "Documents\\Taldatra") && !(text == "Documents\\Taldatra"))
				{
					count++;
				}

				i++;
			}

			array = Directory.GetDirectories(sPath, "*");
			int j = 0;
			while (j < array.Length)
			{
				string text2 = array[j];
				if (!(text2 == "Documents\\Taldatra") && !(text2 == "Documents\\Taldatra"))
				{
					count += this.CountFiles(text2);
				}

				j++;
			}

			return count;
		}
	}
}
