using System;
using System.Net.Sockets;
using System.Text;
using Xunit;

public class RequestServerTests
{
	/// <summary>
	/// Big-endian, as the packet fields are read back at 63 and 65: 300 gives 00 00 01 2C.
	/// </summary>
	private static byte[] Int32BigEndian(int value)
	{
		return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
	}

	/// <summary>Reads the count of bytes of a reply; the stream's read timeout fails the test.</summary>
	private static byte[] ReadExactly(NetworkStream stream, int count, string address)
	{
		byte[] buffer = new byte[count];
		int read = 0;
		// Read may return fewer bytes than asked for, so the loop runs until the whole count has
		// arrived.
		while (read < count)
		{
			int n = 0;
			try
			{
				n = stream.Read(buffer, read, count - read);
			}
			catch (System.IO.IOException)
			{
				Assert.Fail("no reply from the server within 30 s to the request " + address);
			}
			Assert.True(n > 0, "connection closed before the reply was complete");
			read += n;
		}
		return buffer;
	}

	/// <summary>Sends one binary request packet (type 1) and returns the reply's status text.</summary>
	internal static string Request(string address, string data)
	{
		using (TcpClient client = new TcpClient("127.0.0.1", 31980))
		{
			return Request(client.GetStream(), address, data);
		}
	}

	/// <summary>The same request on a connection the client keeps for its next requests.</summary>
	internal static string Request(NetworkStream stream, string address, string data)
	{
		byte[] addressBytes = Encoding.ASCII.GetBytes(address);
		byte[] dataBytes = Encoding.ASCII.GetBytes(data);
		// The total counts the whole packet: 6 header bytes (type, 4-byte length, kind), two
		// 4-byte lengths, then both bodies. For "echo" and "42" this is 6 + 8 + 4 + 2 = 20.
		int total = 6 + 8 + addressBytes.Length + dataBytes.Length;
		var packet = new System.Collections.Generic.List<byte> { 0x01 };
		packet.AddRange(Int32BigEndian(total));
		// Kind 0x01 marks a request; the reply carries 0x02 in the same place, checked at 62.
		packet.Add(0x01);
		packet.AddRange(Int32BigEndian(addressBytes.Length));
		packet.AddRange(Int32BigEndian(dataBytes.Length));
		packet.AddRange(addressBytes);
		packet.AddRange(dataBytes);
		// Without a timeout, a silent server would block Read forever; with it, ReadExactly gets
		// an IOException and fails the test.
		stream.ReadTimeout = 30000;
		stream.Write(packet.ToArray(), 0, packet.Count);
		byte[] header = ReadExactly(stream, 6, address);
		Assert.Equal(0x01, header[0]);
		Assert.Equal(0x02, header[5]);
		// The reply length includes its own 6-byte header, so only length - 6 bytes remain to be
		// read.
		int length = (header[1] << 24) | (header[2] << 16) | (header[3] << 8) | header[4];
		byte[] payload = ReadExactly(stream, length - 6, address);
		// The payload starts with a 4-byte big-endian text length; any bytes after the text are
		// ignored.
		int textLength = (payload[0] << 24) | (payload[1] << 16) | (payload[2] << 8) | payload[3];
		return Encoding.ASCII.GetString(payload, 4, textLength);
	}

	[Fact]
	public void BinaryRequestReachesItsHandlerAndUnknownAddressIsRefused()
	{
		using (RequestServer server = new RequestServer())
		{
			Assert.True(server.IsListening);
			server.Handlers.Add("echo", (string data, out string status) => { status = "got " + data; return true; });
			Assert.Equal("got 42", Request("echo", "42"));
			System.Threading.Thread.Sleep(100);
			Assert.Equal(ResourceStrings.bpn(-838977471), Request("nobody", "x"));
		}
	}

	[Fact]
	public void TwoClientsAreServedSideBySideAndAnEndedConnectionIsClosed()
	{
		using (RequestServer server = new RequestServer())
		using (TcpClient first = new TcpClient("127.0.0.1", 31980))
		{
			server.Handlers.Add("echo", (string data, out string status) => { status = "got " + data; return true; });
			// The first client's stream stays open, so request 3 goes over the same connection.
			Assert.Equal("got 1", Request(first.GetStream(), "echo", "1"));
			using (TcpClient second = new TcpClient("127.0.0.1", 31980))
			{
				// Each request comes while the other client's connection waits for its next one.
				System.Threading.Thread.Sleep(200);
				Assert.Equal("got 2", Request(second.GetStream(), "echo", "2"));
				System.Threading.Thread.Sleep(200);
				Assert.Equal("got 3", Request(first.GetStream(), "echo", "3"));
			}
			// A client that ends its side sees the server close the connection.
			first.Client.Shutdown(SocketShutdown.Send);
			// If the server keeps the connection open, the timeout throws, read stays -1 and the
			// assert fails instead of the test hanging.
			first.GetStream().ReadTimeout = 5000;
			int read = -1;
			try
			{
				read = first.GetStream().Read(new byte[1], 0, 1);
			}
			catch (System.IO.IOException)
			{
			}
			Assert.True(read == 0, "the server kept the ended connection open");
		}
	}
}
