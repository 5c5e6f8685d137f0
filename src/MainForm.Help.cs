using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public sealed partial class MainForm : Form
{
    #region ' CONTROL EVENT HANDLERS '

    /// <summary>
    ///     Handle menu select User Manual.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenUserGuide(object sender, EventArgs e)
    {
        // Call Windows to show the manual.
        try
        {
            // The Windows check comes first, so a demo build on Windows also uses the bundled
            // manual.
            if (AppConfig.IsWindows)
            {
                // Use the bundled user manual.
                if (File.Exists(Path.GetFullPath(Path.Combine(Application.StartupPath, ResourceStrings.bpn(-838944561)))))
                    Process.Start(Path.GetFullPath(Path.Combine(Application.StartupPath, ResourceStrings.bpn(-838944561))));
            }
            else if (AppConfig.IsDemo)
            {
                // The user manual is in a sub folder of the main installation folder.
                var s_temp = Path.GetFullPath(Path.GetDirectoryName(Application.ExecutablePath));
                s_temp = Path.GetFullPath(Path.Combine(s_temp, ResourceStrings.bpn(-838977673), ResourceStrings.bpn(-838977754),
                                                       ResourceStrings.bpn(-838977764), ResourceStrings.bpn(-838978720).ToLower()));
                if (File.Exists(Path.Combine(s_temp, ResourceStrings.bpn(-838944584))))
                    AppConfig.OpenUserManual(this, Path.Combine(s_temp, ResourceStrings.bpn(-838944584)));
            }
            else
            {
                // Check for the user manual in a sub folder of
                // the main installation folder.
                var s_user_manual = Path.Combine(ResourceStrings.bpn(-838977746), ResourceStrings.bpn(-838984167), ResourceStrings.bpn(-838944600),
                                                 ResourceStrings.bpn(-838977754), ResourceStrings.bpn(-838963914), ResourceStrings.bpn(-838977764),
                                                 ResourceStrings.bpn(-838978720).ToLower(), ResourceStrings.bpn(-838944584));
                // An installed copy of the manual takes precedence over the bundled one.
                if (File.Exists(s_user_manual))
                    AppConfig.OpenUserManual(this, s_user_manual);
                else
                    // Use the bundled user manual.
                    if (File.Exists(Path.Combine(Application.StartupPath, ResourceStrings.bpn(-838944584))))
                    AppConfig.OpenUserManual(this, Path.Combine(Application.StartupPath, ResourceStrings.bpn(-838944584)));
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ResourceStrings.bpn(-838944604) + ex.Message, ResourceStrings.bpn(-838979145),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    ///     Find the full path to the help file.
    /// </summary>
    private void FindHelpFile()
    {
        // Reset first, so that a failed or thrown search leaves an empty path, which OpenHelpFile
        // treats as "not found".
        helpFilePath = string.Empty;
        try
        {
            string s_root; // Main installation folder.
            var finder = new RegistryPathFinder();
            if (AppConfig.IsDemo)
                s_root = AppConfig.IsWindows
                             ? Path.Combine(Directory.GetParent(Application.StartupPath).FullName,
                                            ResourceStrings.bpn(-838977551), ResourceStrings.bpn(-838978720))
                             : Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                                                             ResourceStrings.bpn(-838977673), ResourceStrings.bpn(-838977754),
                                                             ResourceStrings.bpn(-838977779), ResourceStrings.bpn(-838943877)));
            else
                s_root = AppConfig.IsWindows
                             ? Path.Combine(Directory.GetParent(Application.StartupPath).FullName,
                                            ResourceStrings.bpn(-838977779), ResourceStrings.bpn(-838978720))
                             : Path.Combine(ResourceStrings.bpn(-838977746), ResourceStrings.bpn(-838984167), ResourceStrings.bpn(-838944600),
                                            ResourceStrings.bpn(-838977754), ResourceStrings.bpn(-838963914), ResourceStrings.bpn(-838977779),
                                            ResourceStrings.bpn(-838943877));
            // Fall back to the registry-recorded install path when the computed folder is missing.
            if (!Directory.Exists(s_root))
                s_root = finder.FindInstallPath(ResourceStrings.bpn(-838943896), Path.Combine(ResourceStrings.bpn(-838977779), ResourceStrings.bpn(-838978720)));
            // The folder we are looking for probably exists. 
            if (s_root.Length > 0 && Directory.Exists(Path.GetFullPath(s_root)))
            {
                // Get all file names in root folder.
                var fileNames = Directory.GetFiles(s_root, ResourceStrings.bpn(-838943916));
                // Look for the help file.
                foreach (var s in fileNames)
                {
                    // File names are lower-cased, so the marker strings below must be lower-case
                    // to match.
                    var s_lower = Path.GetFileName(s).ToLower();
                    // A name must contain one of the first three markers and also the fourth one.
                    if (s_lower.Contains(ResourceStrings.bpn(-838943877)) || s_lower.Contains(ResourceStrings.bpn(-838943936)) ||
                        s_lower.Contains(ResourceStrings.bpn(-838943937)))
                        if (s_lower.Contains(ResourceStrings.bpn(-838943946)))
                        {
                            // The first match wins, and Directory.GetFiles does not promise any
                            // order.
                            helpFilePath = s; // This is what we are looking for.
                            break;
                        }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    ///     Handle menu select help file.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenHelpFile(object sender, EventArgs e)
    {
        // This relies on FindHelpFile having run first. An empty path only shows the warning.
        try
        {
            // Show help file if it is there.
            // Could not find the help file, so inform the user.
            if (helpFilePath.Length > 0)
                AppConfig.ShowHelpFile(this, helpFilePath);
            else
                MessageBox.Show(this, ResourceStrings.bpn(-838943967) + Environment.NewLine +
                                      ResourceStrings.bpn(-838943765) + Environment.NewLine +
                                      ResourceStrings.bpn(-838943833),
                                ResourceStrings.bpn(-838944195), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ResourceStrings.bpn(-838944604) + ex.Message, ResourceStrings.bpn(-838979145),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    ///     Handle menu select About.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void ShowAbout(object sender, EventArgs e)
    {
        // About dialog is not universal, so show About message.
        if (AppConfig.IsDemo)
            MessageBox.Show(this, ResourceStrings.bpn(-838944223), ResourceStrings.bpn(-838944019), MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        else
            using (var about_f = new AboutForm())
                about_f.ShowDialog(this);
    }

    /// <summary>
    ///     Stop the refresh timers.
    /// </summary>
    private void SuspendRefresh()
    {
        // On Windows the poll refresh is switched through SetDataReceivedEnabled instead of
        // pollTimer, and ResumeRefresh must mirror this branch exactly.
        if (AppConfig.IsWindows)
            AppConfig.Preferences.SetDataReceivedEnabled(false);
        else
            pollTimer.Enabled = false;
        // autoTimer is only switched off while the box is checked, because ResumeRefresh only
        // switches it back on under the same condition.
        if (AutoStartCheckBox.Checked)
            autoTimer.Enabled = false;
        // idleTimer is always stopped here, whatever AutoStartCheckBox shows.
        idleTimer.Stop();
    }

    /// <summary>
    ///     Restart the refresh timers.
    /// </summary>
    private void ResumeRefresh()
    {
        // Timers come back only if the box is still checked at the end of the pass, so unchecking
        // it during a pass leaves them off.
        if (AutoStartCheckBox.Checked)
        {
            autoTimer.Enabled = true;
            if (AppConfig.IsWindows)
                AppConfig.Preferences.SetDataReceivedEnabled(true);
            else
                pollTimer.Enabled = true;
        }
        // idleTimer follows HighlightSelection, not whatever state it had before SuspendRefresh.
        if (AppConfig.HighlightSelection)
            idleTimer.Start();
        else
            idleTimer.Stop();
    }

    /// <summary>
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void ConfirmChannel(object sender, EventArgs e)
    {
        // A pass only runs while openButton is hidden.
        if (!openButton.Visible)
        {
            // Timers are stopped before the form is disabled so that no tick runs while SelectChannel is
            // working.
            SuspendRefresh();
            Cursor = Cursors.WaitCursor;
            Enabled = false;
            // KeyPreview is turned off so the form's key handlers see nothing during the pass. The
            // restore steps below undo these settings in the same order.
            KeyPreview = false;
            // The two pass handlers are identical except for the flags given to SelectChannel here.
            SelectChannel(true, false);
            // The title is updated before the form is re-enabled, so the user never sees stale
            // text on an active window.
            UpdateTitle();
            Enabled = true;
            Cursor = Cursors.Default;
            KeyPreview = true;
            ResumeRefresh();
        }
    }

    /// <summary>
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void ChooseChannel(object sender, EventArgs e)
    {
        if (!openButton.Visible)
        {
            SuspendRefresh();
            Cursor = Cursors.WaitCursor;
            Enabled = false;
            KeyPreview = false;
            SelectChannel(false, true);
            UpdateTitle();
            Enabled = true;
            Cursor = Cursors.Default;
            KeyPreview = true;
            ResumeRefresh();
        }
    }

    /// <summary>
    ///     Handle menu select options.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void ShowOptions(object sender, EventArgs e)
    {
        // A dialog shown with ShowDialog is not disposed on close, so the using block releases it.
        using (var options_f = new TipsDialog())
            options_f.ShowDialog(this);
    }

    /// <summary>
    ///     Find a control on the main form by name.
    /// </summary>
    /// <param name="start_point">Start searching at this control recursively.</param>
    /// <param name="control_name">The name of the control we are looking for.</param>
    /// <returns>Control object or null - null if we find nothing.</returns>
    private Control FindControlByName(Control start_point, string control_name)
    {
        // Check all controls at this level.
        foreach (Control ctl in start_point.Controls)
        {
            // If statement is true, we found the control.
            if (ctl.Name == control_name) return ctl;
            // Look within this control.
            if (ctl.Controls.Count > 0)
            {
                // Look inside this control for control_name.
                var ctl2 = FindControlByName(ctl, control_name);
                // If statement is true, we found the control.
                if (ctl2 != null) return ctl2;
            }
        }
        // We did not find control_name.
        return null;
    }

    /// <summary>
    ///     Find a control's location on the main form.
    /// </summary>
    /// <param name="start_point">Start searching at control recursively.</param>
    /// <returns>Point - the position of the control.</returns>
    private Point GetOffsetInForm(Control start_point)
    {
        // If statement is true, we found the start point.
        if (ReferenceEquals(start_point, start_point.FindForm())) return new Point(0, 0);
        // Get start points location onto parent control.
        var p = GetOffsetInForm(start_point.Parent);
        // Location is relative to the parent, so the offsets are summed while walking up to the
        // form, which counts as (0, 0). Example: a button at (10, 5) in a panel at (20, 30) gives
        // (30, 35). start_point must sit on a form, or the walk runs out of parents.
        return new Point(p.X + start_point.Location.X, p.Y + start_point.Location.Y);
    }

    /// <summary>
    ///     Maintains a tip panel, by showing and hiding it
    ///     according to current user selections.
    /// </summary>
    /// <param name="answers">First element is name of control that needs a tip.</param>
    public void NavigateTo(string[] answers)
    {
        // Does caller have anything to suggest?
        if (answers.Length == 0) return; // No! - we are done.
        var control_name = answers[0];
        string s_temp;
        // With only a control name given, the tip text falls back to a fixed resource string.
        if (answers.Length == 1) s_temp = ResourceStrings.bpn(-838978496);
        else s_temp = answers[1];
        // Has results of last query been seen?
        if (dataSource.Visible)
            if (control_name != lastTopic) // Only hide if query has changed.
            {
                // The tip is hidden only when the topic changes, so asking again for the same
                // control leaves it showing.
                dataSource.HidePointer(); // Hide results of last query.
                // Repaint now so that child windows do not keep an image of the hidden tip.
                Refresh(); // Must be done when Child windows are about.
            }
        // What query does user want to respond to?
        lastTopic = control_name; // Record it for now.

        // The tip text is set before the keyword test, so the hide branch below also replaces the
        // text.
        dataSource.SetTipText(s_temp); // Set text for the tip.

        // The name is trimmed and upper-cased before comparing, so this only matches if that
        // resource string is itself upper-case with no padding.
        if (control_name.Trim().ToUpper() == ResourceStrings.bpn(-838944049))
        {
            // Turn off help display and leave.
            dataSource.HidePointer();
            return;
        }
        // Try to find the control on the main form.
        var o_temp = FindControlByName(this, control_name);
        // FindControlByName searches depth first and matches names exactly, with case. With
        // duplicate names, the control earliest in the tree wins.
        if (o_temp != null) // Yes, so it is put in the control tree of the form.
        {
            // Get controls position onto the main form.
            var p = GetOffsetInForm(o_temp);
            // Show help message.
            dataSource.PointAt(p, o_temp.Width, o_temp.Height);
            // If no control, status item or tool item has this name, nothing is shown, but the
            // text and lastTopic have already been updated.
            return;
        }
        // Now try the tool strip and status strip. They are not in the control tree of the form.
        if (StatusBar.Items.ContainsKey(control_name))
        {
            // Get control from status strip with right name.
            var osm_temp = StatusBar.Items[control_name];
            // Show help message.
            dataSource.PointAt(
                new Point(osm_temp.Bounds.Location.X + StatusBar.Left,
                          osm_temp.Bounds.Location.Y + StatusBar.Top), osm_temp.Bounds.Width,
                osm_temp.Bounds.Height);
            // ToolStripItems are not Controls, so the tree search cannot reach them. Their Bounds
            // are relative to the strip, and adding the strip's Left/Top gives form coordinates
            // only while the strip sits directly on the form. Example: an item at X=40 in a status
            // strip at Left=0, Top=500 is shown at (40, 500).
            return;
        }
        // Then check the tool strip.
        if (toolStrip.Items.ContainsKey(control_name))
        {
            // Get control from tool strip with right name.
            var osm_temp = toolStrip.Items[control_name];
            // Show help message.
            dataSource.PointAt(
                new Point(osm_temp.Bounds.Location.X + toolStrip.Left, osm_temp.Bounds.Location.Y + toolStrip.Top),
                osm_temp.Bounds.Width, osm_temp.Bounds.Height);
        }
    }

    private void ShowHelpContents(object sender, EventArgs e)
    {
        // Closing a modeless form disposes it, and showing a disposed form throws, so a fresh one
        // is made.
        if (consoleForm == null)
            consoleForm = new ContentForm();
        else if (consoleForm.IsDisposed) consoleForm = new ContentForm();
        // Show(this) makes the help window owned by the main form. The section is loaded only
        // after the window is shown.
        consoleForm.Show(this);
        consoleForm.LoadSection(ResourceStrings.bpn(-838963839));
    }

    private void ShowHelpIndex(object sender, EventArgs e)
    {
        if (consoleForm == null)
            consoleForm = new ContentForm();
        else if (consoleForm.IsDisposed) consoleForm = new ContentForm();
        // The index handler brings an open window forward instead of calling Show again.
        if (consoleForm.Visible)
            consoleForm.Focus();
        else
            consoleForm.Show(this);
        consoleForm.LoadSection(ResourceStrings.bpn(-838963380));
    }

    private void ShowHelpSearch(object sender, EventArgs e)
    {
        if (consoleForm == null)
            consoleForm = new ContentForm();
        else if (consoleForm.IsDisposed) consoleForm = new ContentForm();
        consoleForm.Show(this);
        consoleForm.LoadSection(ResourceStrings.bpn(-838967061));
    }

    /// <summary>
    ///     Enable or disable a group of GUI controls.
    /// </summary>
    /// <param name="is_on">
    ///     True - controls are enabled;<p />
    ///     False - controls are disabled.
    /// </param>
    public void SetOptionsEnabled(bool is_on)
    {
        optionsGroup.Enabled = is_on;
        AutoStartCheckBox.Enabled = is_on;
        seriesCheckBox.Enabled = is_on;
    }

    /// <summary>
    ///     Convert a relative folder name into an absolute path.
    /// </summary>
    /// <param name="s_temp">Relative folder name.</param>
    /// <returns>Path of the folder, looked up if the calculated one does not exist.</returns>
    private string ResolveDataPath(string s_temp)
    {
        // If s_temp is an absolute path, Path.Combine returns it unchanged and the root folders
        // are ignored.
        var s_root = string.Empty; // This is the absolute path we are looking for.
        if (AppConfig.IsDemo)
            s_root = AppConfig.IsWindows
                         ? Path.Combine(Directory.GetParent(Application.StartupPath).FullName, ResourceStrings.bpn(-838977589),
                                        ResourceStrings.bpn(-838978720), s_temp)
                         : Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                                                         ResourceStrings.bpn(-838977673), ResourceStrings.bpn(-838977754), ResourceStrings.bpn(-838977563),
                                                         ResourceStrings.bpn(-838943877), s_temp));
        else
            s_root = AppConfig.IsWindows
                         ? Path.Combine(Directory.GetParent(Application.StartupPath).FullName, ResourceStrings.bpn(-838977563),
                                        ResourceStrings.bpn(-838978720), s_temp)
                         : Path.Combine(ResourceStrings.bpn(-838977746), ResourceStrings.bpn(-838984167), ResourceStrings.bpn(-838944600),
                                        ResourceStrings.bpn(-838977754), ResourceStrings.bpn(-838963914), ResourceStrings.bpn(-838977563),
                                        ResourceStrings.bpn(-838943877), s_temp);
        var finder = new RegistryPathFinder();
        // Check for the folder we are looking for.
        if (!Directory.Exists(s_root))
            // It probably does not exist, so look for it.
            s_root = finder.FindInstallPath(ResourceStrings.bpn(-838944060),
                                            Path.Combine(ResourceStrings.bpn(-838977563), ResourceStrings.bpn(-838978720), s_temp));
        return s_root;
    }

    /// <summary>
    ///     Find a folder. If there are also file names, return the first matching file in the folder.
    /// </summary>
    /// <param name="folder_path">Relative path to folder.</param>
    /// <param name="file_name">File names separated by '|' OR an empty string.</param>
    /// <returns>Full path of the folder or file, or an empty string if nothing was found.</returns>
    private string FindExistingPath(string folder_path, string file_name)
    {
        // Any exception is swallowed here and reported to the caller as an empty string.
        try
        {
            var lookup = new FolderFiles();
            lookup.Folder = ResolveDataPath(folder_path);
            // An empty result from ResolveDataPath is the only case that warns the user. Other
            // failures return empty without a message.
            if (lookup.Folder.Length == 0)
            {
                MessageBox.Show(this, ResourceStrings.bpn(-838944090), ResourceStrings.bpn(-838975969),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return string.Empty;
            }
            if (Directory.Exists(Path.GetFullPath(lookup.Folder)))
            {
                // An empty file_name means the caller wants the folder itself.
                if (file_name.Length == 0) return lookup.Folder;
                // Only the first result of the resolver is used. The resolver delegate is cached
                // in lookup.Resolver on first use. If no file matches, the method ends up
                // returning an empty string.
                foreach (var s in file_name.Split('|').SelectMany(lookup.Resolver ?? (lookup.Resolver = lookup.FilesMatching)))
                    return Path.GetFullPath(s);
            }
        }
        catch
        {
        }
        return string.Empty;
    }

    /// <summary>
    ///     Open folder with default application.
    /// </summary>
    /// <param name="folder_path">Pathway to folder.</param>
    private void OpenFolder(string folder_path)
    {
        // See whether folder exists.
        try
        {
            // Starting a folder path opens it in the shell's file browser.
            if (Directory.Exists(folder_path))
                Process.Start(folder_path);
            else
                MessageBox.Show(this, ResourceStrings.bpn(-838945446) + Environment.NewLine +
                                      ResourceStrings.bpn(-838945501) + Environment.NewLine +
                                      ResourceStrings.bpn(-838943833),
                                ResourceStrings.bpn(-838944195), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        catch
        {
        }
    }

    /// <summary>
    ///     Handle menu select reports folder.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenReportsFolder(object sender, EventArgs e)
    {
        // On Windows two extra leading folders are put in front of the relative name.
        var s_path = FindExistingPath(AppConfig.IsWindows
                                          ? Path.Combine(ResourceStrings.bpn(-838945325), ResourceStrings.bpn(-838945339), ResourceStrings.bpn(-838967841))
                                          : ResourceStrings.bpn(-838967841), string.Empty);
        if (s_path.Length > 0) OpenFolder(s_path);
    }

    /// <summary>
    ///     Handle menu select data folder.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenDataFolder(object sender, EventArgs e)
    {
        var s_path = FindExistingPath(AppConfig.IsWindows
                                          ? Path.Combine(ResourceStrings.bpn(-838945325), ResourceStrings.bpn(-838945339), ResourceStrings.bpn(-838945357))
                                          : ResourceStrings.bpn(-838945357), string.Empty);
        if (s_path.Length > 0) OpenFolder(s_path);
    }

    /// <summary>
    ///     Handle menu select configuration folder.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenConfigFolder(object sender, EventArgs e)
    {
        var s_path = FindExistingPath(AppConfig.IsWindows
                                          ? Path.Combine(ResourceStrings.bpn(-838945325), ResourceStrings.bpn(-838945339), ResourceStrings.bpn(-838945362))
                                          : ResourceStrings.bpn(-838945362), string.Empty);
        if (s_path.Length > 0) OpenFolder(s_path);
    }

    /// <summary>
    ///     Handle menu select cache folder.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenCacheFolder(object sender, EventArgs e)
    {
        var s_path = FindExistingPath(AppConfig.IsWindows
                                          ? Path.Combine(ResourceStrings.bpn(-838945325), ResourceStrings.bpn(-838945339), ResourceStrings.bpn(-838945372))
                                          : ResourceStrings.bpn(-838945372), string.Empty);
        if (s_path.Length > 0) OpenFolder(s_path);
    }

    /// <summary>
    ///     Handle menu select root folder.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenRootFolder(object sender, EventArgs e)
    {
        // Outside Windows the relative part is empty, and Path.Combine ignores it, so the data
        // root itself is opened.
        var s_path = FindExistingPath(AppConfig.IsWindows
                                          ? Path.Combine(ResourceStrings.bpn(-838945397), ResourceStrings.bpn(-838945339))
                                          : string.Empty, string.Empty);
        if (s_path.Length > 0) OpenFolder(s_path);
    }

    /// <summary>
    ///     Handle menu select export folder.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenExportFolder(object sender, EventArgs e)
    {
        var s_path = FindExistingPath(AppConfig.IsWindows
                                          ? Path.Combine(ResourceStrings.bpn(-838945325), ResourceStrings.bpn(-838945339),
                                                         ResourceStrings.bpn(-838945403), ResourceStrings.bpn(-838945680))
                                          : Path.Combine(ResourceStrings.bpn(-838945403), ResourceStrings.bpn(-838945680)), string.Empty);
        if (s_path.Length > 0) OpenFolder(s_path);
    }

    /// <summary>
    ///     Handle menu select backup folder.
    /// </summary>
    /// <param name="sender">Standard parameter passed to event handler.</param>
    /// <param name="e">Standard parameter passed to event handler.</param>
    private void OpenBackupFolder(object sender, EventArgs e)
    {
        var s_path = FindExistingPath(AppConfig.IsWindows
                                          ? Path.Combine(ResourceStrings.bpn(-838945325), ResourceStrings.bpn(-838945339), ResourceStrings.bpn(-838945692))
                                          : ResourceStrings.bpn(-838945692), string.Empty);
        if (s_path.Length > 0) OpenFolder(s_path);
    }

    protected override void Dispose(bool disposing)
    {
        settingsChanged.Dispose();
        frameTick.Dispose();
        pauseElapsed.Dispose();
        // components is null when the designer added no components.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    #endregion
}
