using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share the server port, the stand-in's port and the program's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program as Program.cs starts it: the request server, then the main window in its own
/// message loop. Modal dialogs that open are answered by the given choice (Cancel by default).
/// With the stand-in, the spectrometer stand-in answers on /dev/ttyUSB9 (behind socat), where the
/// program's port search finds it.
/// </summary>
internal sealed class RunningProgram : IDisposable
{
	public MainForm Form;
	public Func<Form, DialogResult> Answer = dialog => DialogResult.Cancel;
	private readonly Thread thread;
	private readonly ManualResetEvent shown = new ManualResetEvent(false);
	private Process standIn;
	public const string StandInPort = "/dev/ttyUSB9";

	public RunningProgram(bool withStandIn = false)
	{
		if (withStandIn)
		{
			ProcessStartInfo start = new ProcessStartInfo("socat", "PTY,link=" + StandInPort + ",raw,echo=0 \"EXEC:mono " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpectrometerStandIn.exe") + "\"");
			start.UseShellExecute = false;
			standIn = Process.Start(start);
			for (int i = 0; i < 100 && !File.Exists(StandInPort); i++)
			{
				Thread.Sleep(50);
			}
		}
		thread = new Thread(() =>
		{
			AppConfig.Host = new RequestServer();
			AppConfig.Host.Start();
			AppConfig.Host.Handlers.Add(ResourceStrings.Get(-838985670), new RequestServer.KeyHandler(Launcher.ShowMessage));
			Form = new MainForm();
			ApplicationContext context = new ApplicationContext(Form);
			System.Windows.Forms.Timer dismiss = new System.Windows.Forms.Timer { Interval = 200 };
			dismiss.Tick += (sender, e) =>
			{
				// Under Mono the loop can outlive its closed window: the quit message went to the
				// destroyed window. It is sent again through a window that is there.
				if (Form.IsDisposed)
				{
					if (context.MainForm == Form)
					{
						context.MainForm = new Form();
						IntPtr window = context.MainForm.Handle;
						context.ExitThread();
					}
					return;
				}
				foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Modal).ToList())
				{
					dialog.DialogResult = Answer(dialog);
				}
			};
			dismiss.Start();
			Form.Shown += (sender, e) => shown.Set();
			Application.Run(context);
			dismiss.Dispose();
		});
		thread.SetApartmentState(ApartmentState.STA);
		// A window thread that stops answering does not keep the test host from ending.
		thread.IsBackground = true;
		thread.Start();
		Assert.True(shown.WaitOne(60000), "the main window was not shown");
	}

	/// <summary>Runs the action on the window's thread and returns its result.</summary>
	public T On<T>(Func<MainForm, T> action)
	{
		return Call(Form, () => action(Form));
	}

	/// <summary>
	/// Runs the call on the window's thread, as Invoke does, and fails the test when that thread
	/// has not run it within a minute.
	/// </summary>
	internal static T Call<T>(Control window, Func<T> call)
	{
		IAsyncResult result = window.BeginInvoke(call);
		Assert.True(result.AsyncWaitHandle.WaitOne(60000), "the window's thread did not run a call within a minute");
		return (T)window.EndInvoke(result);
	}

	public void Dispose()
	{
		try
		{
			Close();
		}
		finally
		{
			if (standIn != null)
			{
				// A link left behind could be probed as a second device by a later stand-in's run.
				DeviceJobTests.Stop(standIn, StandInPort);
			}
		}
	}

	private void Close()
	{
		if (thread.IsAlive)
		{
			// The window asks before it closes (the question's caption is the window's title).
			Func<Form, DialogResult> earlier = Answer;
			Answer = dialog => dialog.Text == Form.Text ? DialogResult.Yes : earlier(dialog);
			// The user's window is active as it is closed: a due idle reminder asks, and does not
			// wait for the window under the question.
			Form.BeginInvoke(new Action(() =>
			{
				DeviceJobTests.Raise(Form, "OnActivated");
				Form.Close();
			}));
			Assert.True(thread.Join(60000), "the window did not close");
		}
	}
}

public class MainFormTests
{
	[Fact]
	public void ProgramStartsShowsAndClosesFreeingTheServerPort()
	{
		RunningProgram program = new RunningProgram();
		Assert.True(program.On(form => form.Visible));
		Assert.True(AppConfig.Host.IsListening);
		program.Dispose();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 31980);
		listener.Start();
		listener.Stop();
	}
}
