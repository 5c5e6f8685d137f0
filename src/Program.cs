using System;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Management;

/// <summary>
/// This is the main program class, the main entry point of the software is the main(...) method 
/// in this class.
/// </summary>
static class Launcher
{
    /// <summary>
    /// Singleton class detector
    /// </summary>
    private static Mutex mutex = new System.Threading.Mutex(true, ResourceStrings.Get(-838985306));

    /// <summary>
    /// The main entry point of the software.
    /// 
    /// Singleton detector: 
    /// http://stackoverflow.com/questions/184084/how-to-force-c-sharp-net-app-to-run-only-one-instance-in-windows
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        // Recieve operating system inforamtion about the computer
        OperatingSystem os = Environment.OSVersion;
        // Windows is recognised by the platform name and the version string. Any one of the
        // three matches turns it on.
        if (os.Platform.ToString().Contains(ResourceStrings.Get(-838978390)) || os.VersionString.Contains(ResourceStrings.Get(-838978400)) || os.VersionString.Contains(ResourceStrings.Get(-838978416)))
            AppConfig.IsWindows = true;
        else
            AppConfig.IsWindows = false;

        AppConfig.DriversMissing = false;
        // The same subfolder is checked under SystemX86, then under System, then next to the
        // executable. The first one missing turns hints on, and the later checks are skipped.
        if (AppConfig.IsWindows)
        {
            // Test if SystemX86 actually does have the required information
            if (!System.IO.Directory.Exists(System.IO.Path.GetFullPath(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.SystemX86), ResourceStrings.Get(-838985613)))))
            {
                AppConfig.DriversMissing = true;
            }
            // Test if System actually does have the required information
            else if (!System.IO.Directory.Exists(System.IO.Path.GetFullPath(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System), ResourceStrings.Get(-838985613)))))
            {
                AppConfig.DriversMissing = true;
            }
            // Test for local drivers
            else if (!System.IO.Directory.Exists(System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), ResourceStrings.Get(-838985613)))))
            {
                AppConfig.DriversMissing = true;
            }
        }

        if (args.Count() > 0)
        {
            for (int i = 0; i < args.Count(); i++)
            {
                // Lower-cased before comparing, so the option keys are matched against the
                // lower-case form.
                var thisarg = args[i].ToLower();
                var nextarg = string.Empty;
                // The next argument counts as a value only if it exists and does not begin with
                // '-'.
                if (i < args.Count() - 1) if (args[i + 1][0] != '-') nextarg = args[i + 1];

                if (thisarg == ResourceStrings.Get(-838985626))
                {
                    if (nextarg.Length > 0)
                    {
                        AppConfig.RequestedPort = nextarg;
                    }
                    // The argument after this option is always skipped, whether or not it was
                    // taken as the requested port.
                    i = i + 1;
                }
                else if (thisarg == ResourceStrings.Get(-838985646))
                {
                    AppConfig.ProbePorts = false;
                }
            }
        }

        AppConfig.Host = new RequestServer();
        AppConfig.Host.Start();
        AppConfig.Host.Handlers.Add(ResourceStrings.Get(-838985670), new RequestServer.KeyHandler(ShowMessage));

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        // The mutex was created with initial ownership. If this process created it, it already
        // owns it and the zero-timeout wait succeeds. If another instance holds it, the wait fails
        // at once. Mono does not share named mutexes between processes; there the request server,
        // which cannot listen on the port another instance holds, tells the same.
        if (!mutex.WaitOne(TimeSpan.Zero, true) || !AppConfig.Host.IsListening)
        {
            MessageBox.Show(ResourceStrings.Get(-838985673) + Environment.NewLine + ResourceStrings.Get(-838985715), ResourceStrings.Get(-838985584), MessageBoxButtons.OK, MessageBoxIcon.Information);
            // No message loop has been started here, so Main simply returns after the message box.
            Application.Exit();
        }
        else
        {
            Application.Run(new MainForm());
        }
    }

    /// <summary>
    /// Shows the given text in a message box
    /// </summary>
    /// <param name="text"></param>
    /// <param name="output"></param>
    /// <returns></returns>
    public static bool ShowMessage(string text, out string output)
    {
        // MessageBox.Show blocks until the box is closed, so output is set and true is returned
        // only afterwards.
        MessageBox.Show(ResourceStrings.Get(-838984846) + text, ResourceStrings.Get(-838984850));
        output = ResourceStrings.Get(-838984869);
        return true;
    }
}
