using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// The device link as MainForm drives it, against the spectrometer stand-in on a pseudo-terminal
/// of its own (socat); the test host runs with the pty shim preloaded (see the test project).
/// </summary>
public class DeviceLinkTests : IDisposable
{
	private readonly string folder = Path.Combine(Path.GetTempPath(), "spectro-" + Guid.NewGuid().ToString("N"));

	private readonly Process socat;

	private PortConnection connection = new PortConnection();

	public DeviceLinkTests()
	{
		string link = Path.Combine(folder, "tty");
		Directory.CreateDirectory(folder);
		ProcessStartInfo start = new ProcessStartInfo("socat", "PTY,link=" + link + ",raw,echo=0 \"EXEC:mono " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpectrometerStandIn.exe") + "\"");
		start.UseShellExecute = false;
		socat = Process.Start(start);
		// Waits up to 100 × 50 ms = 5 s for socat to create the link. If it never appears,
		// OpenPort below fails the assert.
		for (int i = 0; i < 100 && !File.Exists(link); i++)
		{
			Thread.Sleep(50);
		}
		int baudRate = 0;
		Assert.True(connection.OpenPort(link, ref baudRate, true));
	}

	public void Dispose()
	{
		// The port is closed before socat is stopped.
		connection.ClosePort();
		try
		{
			DeviceJobTests.Stop(socat, Path.Combine(folder, "tty"));
		}
		finally
		{
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void ProbeGetsIdentityAndAnswerWithin80Ms()
	{
		string deviceType = AppConfig.ReadIdentity(ref connection);
		Assert.Contains(deviceType, new[] { ResourceStrings.Get(-838964620), ResourceStrings.Get(-838964645), ResourceStrings.Get(-838964662) });
		string version = string.Empty;
		Assert.True(AppConfig.SendCommand(ref connection, ResourceStrings.Get(-838964032), ref version, 80));
		Assert.NotEqual(string.Empty, version);
	}

	[Fact]
	public void OneReadReturnsTheWholeSpectrumBlock()
	{
		connection.SendCommand("nm 000000");
		string received = string.Empty;
		// Drains the device's output until "OVERFLOW" is seen, so the block read below starts
		// clean. The 10 s limit counts reported ElapsedMs, not wall time.
		for (int elapsed = 0; !received.Contains("OVERFLOW") && elapsed < 10000;)
		{
			PortConnection.ReadResult slice = connection.ReadResponse(100, 0, "\r", false);
			elapsed += slice.ElapsedMs;
			received += slice.Text;
		}
		connection.SendCommand("spectral resolution");
		PortConnection.ReadResult result = connection.ReadResponse(14000, 0, "\r", false);
		string[] lines = result.Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		Assert.True(result.ElapsedMs < 14000 && !result.LinkLost);
		// 380 to 780 nm in 1 nm steps: 780 − 380 + 1 = 401 lines.
		Assert.Equal(401, lines.Length);
		Assert.StartsWith("380.0 ", lines.First());
		Assert.StartsWith("780.0 ", lines.Last());
	}

	[Fact]
	public void UnansweredCommandReadsAsTimeout()
	{
		connection.SendCommand(ResourceStrings.Get(-838979011));
		PortConnection.ReadResult result = connection.ReadResponse(300, 0, "\r", false);
		// An unanswered command waits out the whole 300 ms.
		Assert.True(result.ElapsedMs >= 300);
		string reply = string.Empty;
		Assert.False(AppConfig.SendCommand(ref connection, ResourceStrings.Get(-838979011), ref reply, 300));
	}
}
