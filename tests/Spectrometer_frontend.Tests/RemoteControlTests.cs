using System;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

/// <summary>
/// A client of the request server drives the running program, with the stand-in attached, by the
/// commands of MainForm.ExecuteCommand (their names are the ids' numbers) and ClickRun, on one
/// connection as a client keeps it.
/// </summary>
public class RemoteControlTests : IDisposable
{
	private readonly RunningProgram program = new RunningProgram(withStandIn: true);
	private readonly TcpClient client;

	public RemoteControlTests()
	{
		client = new TcpClient(ResourceStrings.Get(-838975564), 31980);
	}

	public void Dispose()
	{
		client.Close();
		program.Dispose();
	}

	private string Send(string command, string argument = "")
	{
		return RequestServerTests.Request(client.GetStream(), command, argument);
	}

	private string Send(int command, string argument = "")
	{
		return Send(ResourceStrings.Get(command), argument);
	}

	/// <summary>The remote connect, repeated while the stand-in's Mono start is slower than the probe.</summary>
	private void Connect()
	{
		for (int i = 0; i < 10 && Send(-838963808) != ResourceStrings.Get(-838979067); i++)
		{
			Thread.Sleep(500);
		}
	}

	[Fact]
	public void QueriesAreRefusedBeforeConnectAndAnsweredAfter()
	{
		Assert.Equal(ResourceStrings.Get(-838964000), Send(-838964219));
		Assert.Equal(ResourceStrings.Get(-838964004), Send(-838964032));
		Connect();
		Assert.Equal(ResourceStrings.Get(-838963989), Send(-838964219));
		Assert.Equal(AppConfig.UnitCode, Send(-838964032));
		Assert.Equal(RunningProgram.StandInPort, Send(-838964048));
		Assert.Equal(ResourceStrings.Get(-838964460), Send("-1"));
	}

	[Fact]
	public void ExposureSetRemotelyIsReadBackAndWrongValuesAreRefused()
	{
		Connect();
		Assert.Equal(ResourceStrings.Get(-838979067), Send(-838963550, "50"));
		Assert.Equal("50", Send(-838964896));
		Assert.Equal(ResourceStrings.Get(-838964878), Send(-838963550, "x"));
		Assert.Equal(ResourceStrings.Get(-838963573), Send(-838963550, "100000000"));
		Assert.Equal("50", Send(-838964896));
	}

	[Fact]
	public void ViewSetRemotelyIsShownAndAskingForTheViewShownSucceeds()
	{
		Connect();
		try
		{
			Assert.Equal(ResourceStrings.Get(-838979067), Send(-838964827, ResourceStrings.Get(-838964860)));
			Assert.Equal(ResourceStrings.Get(-838965157), Send(-838965135));
			Assert.Equal(ResourceStrings.Get(-838979067), Send(-838964827, ResourceStrings.Get(-838964860)));
			Assert.Equal(ResourceStrings.Get(-838965157), Send(-838965135));
			Assert.Equal(ResourceStrings.Get(-838963497), Send(-838964827, "x"));
		}
		finally
		{
			Send(-838964827, ResourceStrings.Get(-838964849));
		}
	}

	[Fact]
	public void RunsStartedRemotelyAreWaitedForAndTheirSpectrumRead()
	{
		Connect();
		Assert.Equal(ResourceStrings.Get(-838979067), Send("ClickRun"));
		double[] samples = program.On(form =>
		{
			object series = typeof(MainForm).GetField("baseSeries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
			return (double[])series.GetType().GetField("Samples").GetValue(series);
		});
		Assert.Equal(samples.Select(sample => sample.ToString()), Send(-838963457).Split(new[] { ResourceStrings.Get(-838977374) }, StringSplitOptions.None));
		// In triggered mode the stand-in measures on its own; the wait ends with that run.
		Assert.Equal(ResourceStrings.Get(-838963374), Send(-838963345, "100"));
		Assert.Equal(ResourceStrings.Get(-838979067), Send(-838964737, "ON"));
		Assert.Equal(true.ToString(), Send(-838964762));
		Assert.Equal("OVERFLOW", Send(-838963345, "20000"));
		Send(-838964737, "OFF");
	}
}
