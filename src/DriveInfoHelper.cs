/*
 * Finds storage drives to offer the user. LoadDrives filters the system's ready drives by
 * removability or file-system name and caches them, then DescribeDrives and GetDriveNames turn
 * that cache into display strings and bare names in the same order. The filter differs by
 * platform, chosen by IsWindowsPlatform, while IsFormatted rechecks all drives by name at call
 * time without using the cache. LoadDrives must run first, because drives is null until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

    public sealed class DriveInfoHelper
    {
        private bool IsWindowsPlatform()
        {
            OperatingSystem oSVersion = Environment.OSVersion;
            // True if the platform enum name or the OS version string contains any of three
            // resource strings.
            return oSVersion.Platform.ToString().Contains(ResourceStrings.Get(-838978390)) || oSVersion.VersionString.Contains(ResourceStrings.Get(-838978400)) || oSVersion.VersionString.Contains(ResourceStrings.Get(-838978416));
        }

        public int LoadDrives()
        {
            if (this.IsWindowsPlatform())
            {
                // Keeps ready drives that are removable or whose lower-cased format name contains
                // one of three strings; IsReady is tested first because DriveFormat throws on a
                // drive that is not ready.
                this.drives = (from drive in DriveInfo.GetDrives()
                            where drive.IsReady && (drive.DriveType == DriveType.Removable || drive.DriveFormat.ToLower().Contains(ResourceStrings.Get(-838978580)) || drive.DriveFormat.ToLower().Contains(ResourceStrings.Get(-838978599)) || drive.DriveFormat.ToLower().Contains(ResourceStrings.Get(-838978601)))
                            select drive).ToArray<DriveInfo>();
            }
            else
            {
                // Off Windows only one format string is accepted besides removable drives.
                this.drives = (from drive in DriveInfo.GetDrives()
                            where drive.IsReady && (drive.DriveType == DriveType.Removable || drive.DriveFormat.ToLower().Contains(ResourceStrings.Get(-838978512)))
                            select drive).ToArray<DriveInfo>();
            }
            // Each call replaces the cache; the count lets the caller tell whether anything was
            // found.
            return this.drives.Count<DriveInfo>();
        }

        /// <summary>
        /// Checks all system drives, not just the loaded ones. Names are normalized the same way as
        /// in GetDriveNames. Returns false when no drive matches the name, the drive is not ready
        /// (e.g. an empty card reader) or its format is not one of the three.
        /// </summary>
        public bool IsFormatted(string driveName)
        {
            string text = string.Empty;
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            checked
            {
                for (int i = 0; i < allDrives.Length; i++)
                {
                    DriveInfo val = allDrives[i];
                    text = val.Name.Replace(ResourceStrings.Get(-838978799), string.Empty);
                    if (text == driveName && val.IsReady)
                    {
                        // A name match with another format does not end the search; the loop goes
                        // on to any later drive with the same stripped name.
                        text = val.DriveFormat.ToLower();
                        if (text.Contains(ResourceStrings.Get(-838978580)) || text.Contains(ResourceStrings.Get(-838978599)) || text.Contains(ResourceStrings.Get(-838978601)))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// One entry per cached drive: the volume label (or a fallback string when it is empty),
        /// separators, the stripped drive name and the size from FormatSize, in cache order so
        /// indexes line up with GetDriveNames.
        /// </summary>
        public string[] DescribeDrives()
        {
            List<string> result = new List<string>();
            string text = string.Empty;
            if (this.drives.Length != 0)
            {
                DriveInfo[] array = this.drives;
                checked
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        DriveInfo driveInfo = array[i];
                        text = driveInfo.VolumeLabel;
                        if (text.Length == 0)
                        {
                            text = ResourceStrings.Get(-838978611);
                        }
                        result.Add(string.Concat(new string[]
                        {
                            text,
                            ResourceStrings.Get(-838978627),
                            driveInfo.Name.Replace(ResourceStrings.Get(-838978799), string.Empty),
                            ResourceStrings.Get(-838976075),
                            this.FormatSize(driveInfo.TotalSize),
                            ResourceStrings.Get(-838978636)
                        }));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Drive names with one resource string removed, in cache order.
        /// </summary>
        public string[] GetDriveNames()
        {
            List<string> result = new List<string>();
            if (this.drives.Length != 0)
            {
                DriveInfo[] array = this.drives;
                checked
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        DriveInfo driveInfo = array[i];
                        result.Add(driveInfo.Name.Replace(ResourceStrings.Get(-838978799), string.Empty));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Divides by 1024 repeatedly and keeps the last non-zero value with its unit, truncating
        /// each time. Example: 3,000,000 gives 3000000 with unit 0, 2929 with unit 1, 2 with unit
        /// 2, then size reaches 0 and the result is 2 followed by unit 2. A size of 0 returns the
        /// empty string; after five units the loop stops whatever remains.
        /// </summary>
        private string FormatSize(long size)
        {
            string text = string.Empty;
            int num = 0;
            string[] array = new string[]
            {
            ResourceStrings.Get(-838978260),
            ResourceStrings.Get(-838978644),
            ResourceStrings.Get(-838978661),
            ResourceStrings.Get(-838978670),
            ResourceStrings.Get(-838978679)
            };
            checked
            {
                while (size > 0L && num < array.Length)
                {
                    text = size.ToString() + array[num];
                    size /= 1024L;
                    num++;
                }
                return text;
            }
        }

        /// <summary>
        /// Cache from the last LoadDrives call; null before the first call.
        /// </summary>
        private DriveInfo[] drives;
    }
