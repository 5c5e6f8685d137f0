/*
 * Listens for TCP connections on port 31980 and routes each request to a callback chosen by its
 * address. A background thread runs the accept loop, and each accepted client is served inside its
 * accept callback, which repeatedly receives up to 10240 bytes. Text containing a marker string is
 * read as an HTTP-like request, where path segments give the address and a form body gives the
 * data; anything else is tried as a binary frame. Dispatch looks the address up in Handlers, or
 * else calls the fallback delegate chain. The status goes back as an HTTP response or as a type-2
 * frame, and Stop and Dispose end the loops through the shared stopping flag.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.IO;

public sealed class RequestServer : IDisposable
{
    /// <summary>
    /// Dispatch trims the incoming address before the lookup, so keys should carry no surrounding
    /// whitespace.
    /// </summary>
    public Dictionary<string, KeyHandler> Handlers = new Dictionary<string, KeyHandler>(); // Address to callback
    private RequestHandler fallbackHandler; // Callback for every request whose address has no handler
    public bool IsListening; // Server initialized
    private ManualResetEvent acceptDone = new ManualResetEvent(false); // Event for client accept
    /// <summary>
    /// Set by Stop and Dispose, and read by the accept loop and by each client loop to make them
    /// end.
    /// </summary>
    private bool stopping;
    private Socket listener;
    private Thread listenThread;
    /// <summary>
    /// Returns success; statusstring goes back to the client, a null becomes empty, and on failure
    /// Dispatch adds a prefix.
    /// </summary>
    public delegate bool KeyHandler(string data, out string statusstring);
    /// <summary>
    /// Same contract as KeyHandler, but the address is passed too, because this serves addresses
    /// with no entry in Handlers.
    /// </summary>
    public delegate bool RequestHandler(string address, string data, out string statusstring);

    public RequestServer()
    {
	stopping = false;
	// Construction binds the port and starts accepting at once.
	Start();
    }

    public void AddFallbackHandler(RequestHandler handler) // Add callback for every request whose address has no handler
    {
	RequestHandler current = fallbackHandler;
	RequestHandler previous;
	// Compare-and-swap loop: combines the handler into the current chain and retries if another
	// thread replaced the field in between, so concurrent adds are not lost.
	do {
	    previous = current;
	    RequestHandler value = (RequestHandler)Delegate.Combine(previous, handler);
	    current = Interlocked.CompareExchange(ref fallbackHandler, value, previous);
	}
	while ((object)current != (object)previous);
    }

    public void RemoveFallbackHandler(RequestHandler handler) // Remove callback for every received request
    {
	RequestHandler current = fallbackHandler;
	RequestHandler previous;
	do {
	    previous = current;
	    // When the last handler is removed the chain becomes null, which Dispatch treats as having
	    // no fallback.
	    RequestHandler value = (RequestHandler)Delegate.Remove(previous, handler);
	    current = Interlocked.CompareExchange(ref fallbackHandler, value, previous);
	}
	while ((object)current != (object)previous);
    }

    public void Start() // Initialize server
    {
	// Prevents binding the port twice; IsListening is set before binding and cleared again if
	// setup fails.
	if (IsListening) {
	    return;
	}
	IsListening = true;
	stopping = false;
	// Resolve DNS name to retrieve IP address
	Dns.GetHostEntry(ResourceStrings.bpn(-838975548));
	// Create endpoint
	IPEndPoint localEP = new IPEndPoint(IPAddress.Parse(ResourceStrings.bpn(-838975564)), 31980);
	try {
	    // Demand throws if TCP accept permission on this port is refused, which lands in the catch
	    // below.
	    SocketPermission sp = new SocketPermission(NetworkAccess.Accept, TransportType.Tcp, string.Empty, 31980);
	    sp.Demand();
	    listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
	    listener.Bind(localEP);
	    // Up to 10 pending connections wait in the queue before they are accepted.
	    listener.Listen(10);
	    // The accept loop runs on its own thread, so Start returns without blocking.
	    listenThread = new Thread(ListenThread);
	    listenThread.Start();
	}
	catch (Exception exception) {
	    // After a setup failure the object still exists but is not listening, so Start can be
	    // called again.
	    Console.WriteLine(exception.ToString());
	    IsListening = false;
	    if (listener.Connected) {
		listener.Disconnect(true);
	    }
	    listener.Close();
	}
    }

    private void AcceptLoop()
    {
	// Only one accept is outstanding at a time: the thread waits until OnAccept signals, and
	// stopping is checked only between accepts.
	while (!stopping) {
	    acceptDone.Reset();
	    listener.BeginAccept(new AsyncCallback(OnAccept), listener);
	    acceptDone.WaitOne();
	}
    }

    /// <summary>
    /// Wire frame: marker byte 1, a 4-byte big-endian total length, a type byte, then the payload.
    /// Header.Length includes the six header bytes.
    /// </summary>
    private struct Packet
    {
	public PacketHeader Header;
	public byte[] Payload;
    }

    private struct Command
    {
	public string Address;
	public string Data;
    }

    private struct PacketHeader
    {
	public byte Marker;
	public int Length;
	public byte Type;
    }

    private void OnAccept(IAsyncResult result)
    {
	Socket client = null;
	string[] parts;
	string text = string.Empty;
	// Signals first, so the accept loop can issue the next accept while this client is served on
	// the callback thread.
	acceptDone.Set();
	try {
	    client = ((Socket)result.AsyncState).EndAccept(result);
	    client.NoDelay = false;
	    // Serves requests on one connection until stop, disconnect or a failed receive, which
	    // includes 30 s without complete data.
	    while (!stopping && client.Connected) {
		if (!Receive(client, out byte[] buffer, out int length)) {
		    break;
		}
		if (buffer != null) {
		    // Only the first length bytes belong to this receive; the whole buffer is decoded and
		    // then cut down.
		    text = Encoding.ASCII.GetString(buffer).Substring(0, length).Trim();
		    Command command;
		    Packet packet;
		    if (text.Contains(ResourceStrings.bpn(-838975580))) {
			parts = text.Split(' ');
			// The second space-separated word is the path; its first non-empty segment must match
			// an expected value, and its second becomes the address.
			string[] path = parts[1].Split(new char[1] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (path.Length > 1 && path[0] == ResourceStrings.bpn(-838975600)) {
			    command.Address = path[1];
			    command.Data = string.Empty;
			    // When the first word matches the expected method, the data is the URL-decoded
			    // value of the first name=value pair found 4 characters past the located
			    // separator.
			    if (parts[0] == ResourceStrings.bpn(-838975602)) {
				parts = text.Substring(text.IndexOf(ResourceStrings.bpn(-838975877)) + 4).Trim().Split('&');
				parts = parts[0].Split('=');
				command.Data = WebUtility.UrlDecode(parts[1]);
			    }
			    bool success = Dispatch(client, command, out string statusstring);
			    Console.WriteLine(command.Address);
			    SendHttpResponse(client, 200, ResourceStrings.bpn(-838975888) + success.ToString().ToLower() + ResourceStrings.bpn(-838975897) + WebUtility.HtmlEncode(statusstring).Replace(ResourceStrings.bpn(-838975926), ResourceStrings.bpn(-838975934)).Replace(ResourceStrings.bpn(-838975943), ResourceStrings.bpn(-838975951)).Replace(ResourceStrings.bpn(-838975960), string.Empty) + ResourceStrings.bpn(-838975968));
			}
			else {
			    // Requests whose path does not match the expected form get a 404 and no dispatch.
			    SendHttpResponse(client, 404, ResourceStrings.bpn(-838975969));
			}
		    }
		    else if (TryParsePacket(buffer, length, out packet) && packet.Header.Type == 1) {
			ParseCommand(packet.Payload, out Command received);
			Dispatch(client, received, out var statusstring2);
			SendResponse(client, statusstring2.Replace(ResourceStrings.bpn(-838975960), string.Empty));
		    }
		}
		if (!client.Connected) {
		    break;
		}
		Thread.Sleep(10);
	    }
	}
	catch (Exception) {
	}
	// Reached when the loop ends or anything inside it throws, including InvalidDataException from
	// ParseCommand; the socket is closed either way.
	if (client != null) {
	    client.Close();
	}
    }

    /// <summary>
    /// One receive: the client socket, its buffer, the count received so far,
    /// and its own end event, failure flag and start time, apart from other clients' receives.
    /// </summary>
    private sealed class ReceiveState
    {
	/// <summary>
	/// Fixed size, so anything longer than 10240 bytes in one request is cut off at the buffer end.
	/// </summary>
	public byte[] buffer = new byte[10240];
	public int received;
	public Socket socket;
	public ManualResetEvent receiveDone = new ManualResetEvent(false);
	public bool receiveFailed;
	/// <summary>
	/// OnReceive compares against this to give up after 30 seconds of partial reads.
	/// </summary>
	public DateTime receiveStart;
    }

    /// <summary>
    /// Blocks the client loop while OnReceive chains reads into one buffer, and returns true only
    /// when bytes arrived and no failure was flagged.
    /// </summary>
    private bool Receive(Socket socket, out byte[] buffer, out int length)
    {
	ReceiveState state = new ReceiveState();
	state.socket = socket;
	state.received = 0;
	if (!socket.Connected) {
	    buffer = null;
	    length = 0;
	    state.receiveFailed = true;
	    state.receiveDone.Set();
	    return false;
	}
	state.receiveDone.Reset();
	state.receiveFailed = false;
	buffer = null;
	state.receiveStart = DateTime.Now;
	try {
	    socket.BeginReceive(state.buffer, 0, 10240, SocketFlags.None, OnReceive, state);
	}
	catch {
	    buffer = null;
	    length = 0;
	    state.receiveFailed = true;
	    state.receiveDone.Set();
	    return false;
	}
	// If completion is not signalled within 30 s, the receive counts as failed even when some
	// bytes arrived.
	if (!state.receiveDone.WaitOne(30000)) {
	    state.receiveFailed = true;
	}
	if (state.received > 0) {
	    buffer = state.buffer;
	    length = state.received;
	}
	else {
	    buffer = null;
	    length = 0;
	}
	if (!state.receiveFailed) {
	    return buffer != null;
	}
	return false;
    }

    /// <summary>
    /// Collects bytes until a whole frame is present. From 6 bytes on, the header length is
    /// compared with the count, so a frame declaring 20 finishes at 20 bytes. Text requests fail
    /// the header check because their first byte is not 1, so the length stays 0 and the first read
    /// reaching 6 bytes ends the receive.
    /// </summary>
    private void OnReceive(IAsyncResult result)
    {
	bool flag = true;
	int num = 0;
	ReceiveState state = (ReceiveState)result.AsyncState;
	Socket socket = state.socket;
	if (socket.Connected) {
	    bool failed = false;
	    try {
		num = socket.EndReceive(result);
	    }
	    catch {
		failed = true;
	    }
	    if (!failed) {
		if (num > 0) {
		    state.received = checked(state.received + num);
		    if (state.received >= 6) {
			TryParseHeader(state.buffer, state.received, out var header);
			if (state.received >= header.Length) {
			    flag = false;
			}
		    }
		}
		else {
		    // A zero-byte read means the peer closed, so reading stops here.
		    flag = false;
		}
		// Reading goes on only while data is incomplete and less than 30 s has passed; once the
		// time is up, control falls through to the failure path.
		if (!flag || !((DateTime.Now - state.receiveStart).TotalMilliseconds >= 30000)) {
		    if (flag) {
			int remaining = state.buffer.Length - state.received;
			// With the buffer full, no further read is made and the bytes gathered so far are
			// handed back as complete.
			if (remaining > 0) {
			    try {
				socket.BeginReceive(state.buffer, state.received, remaining, SocketFlags.None, OnReceive, state);
				return;
			    }
			    catch {
				state.received = 0; // the receive fails below
			    }
			}
		    }
		    if (state.received > 0) {
			state.receiveDone.Set();
			return;
		    }
		}
	    }
	}
	// Reached on disconnect, an EndReceive error, a closed peer with no bytes, or timeout; the
	// flag makes Receive return false.
	state.buffer = null;
	state.received = 0;
	state.receiveFailed = true;
	state.receiveDone.Set();
    }

    public void Stop() // Stop server
    {
	if (IsListening) {
	    // Set before closing, so when the closed listener ends the pending accept with an error,
	    // OnAccept still signals acceptDone and the accept loop exits on the flag.
	    stopping = true;
	    try {
		listener.Shutdown(SocketShutdown.Both);
	    }
	    catch {
	    }
	    try {
		listener.Close();
	    }
	    catch {
	    }
	    try {
		listener.Dispose();
	    }
	    catch {
	    }
	}
    }

    /// <summary>
    /// Sends the text as a type-2 frame and waits up to 30 s for completion; nothing is sent once
    /// the socket has dropped.
    /// </summary>
    private void SendResponse(Socket socket, string text)
    {
	Packet packet = BuildResponsePacket(text);
	byte[] array = Serialize(packet);
	if (socket.Connected) {
	    socket.BeginSend(array, 0, array.Length, SocketFlags.None, OnSend, socket).AsyncWaitHandle.WaitOne(30000);
	}
    }

    /// <summary>
    /// Picks the status line by code, where 200 and 404 have fixed lines and other codes are built
    /// from the number. Then it adds header lines, one holding the current time and one holding
    /// text.Length, appends the body and sends all of it UTF-8 encoded.
    /// </summary>
    private void SendHttpResponse(Socket socket, int statusCode, string text)
    {
	DateTime now = DateTime.Now;
	string text2 = string.Empty;
	Console.WriteLine(ResourceStrings.bpn(-838975985) + text);
	switch (statusCode) {
	    case 200:
		text2 += ResourceStrings.bpn(-838975755);
		break;
	    case 404:
		text2 += ResourceStrings.bpn(-838975779);
		break;
	    default:
		text2 = text2 + ResourceStrings.bpn(-838975810) + statusCode.ToString() + ResourceStrings.bpn(-838975826);
		break;
	}
	text2 += ResourceStrings.bpn(-838975846);
	text2 += ResourceStrings.bpn(-838975872);
	text2 = text2 + ResourceStrings.bpn(-838977176) + string.Format(ResourceStrings.bpn(-838977189), now);
	text2 += ResourceStrings.bpn(-838977193);
	text2 += ResourceStrings.bpn(-838977225);
	text2 = text2 + ResourceStrings.bpn(-838977280) + text.Length.ToString() + ResourceStrings.bpn(-838977047);
	text2 += ResourceStrings.bpn(-838977056);
	text2 += ResourceStrings.bpn(-838977095);
	text2 += ResourceStrings.bpn(-838977121);
	text2 += ResourceStrings.bpn(-838977409);
	text2 += ResourceStrings.bpn(-838977047);
	text2 = text2 + text + ResourceStrings.bpn(-838977047);
	text2 += ResourceStrings.bpn(-838975877);
	byte[] bytes = Encoding.UTF8.GetBytes(text2);
	if (socket.Connected) {
	    socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, OnSend, socket).AsyncWaitHandle.WaitOne(30000);
	}
    }

    /// <summary>
    /// Completes the asynchronous send; errors are only written to the console.
    /// </summary>
    private void OnSend(IAsyncResult result)
    {
	try {
	    Socket socket = (Socket)result.AsyncState;
	    socket.EndSend(result);
	}
	catch (Exception ex) {
	    Console.WriteLine(ex.ToString());
	}
    }

    private byte[] Serialize(Packet packet)
    {
	// Sized exactly to Header.Length; a response carrying 3 text bytes has a 7-byte payload and
	// fills a 13-byte array.
	byte[] array = new byte[packet.Header.Length];
	array[0] = packet.Header.Marker;
	WriteInt32(packet.Header.Length, ref array, 1);
	array[5] = packet.Header.Type;
	Array.Copy(packet.Payload, 0, array, 6, packet.Payload.Length);
	return array;
    }

    /// <summary>
    /// Only frames starting with byte 1 are accepted; otherwise, or below 6 bytes, the result is
    /// false with a zeroed header.
    /// </summary>
    private bool TryParseHeader(byte[] data, int length, out PacketHeader header)
    {
	header = default(PacketHeader);
	if (length < 6) {
	    return false;
	}
	if (data[0] == 1) {
	    header.Marker = data[0];
	    header.Length = ReadInt32(data, 1);
	    header.Type = data[5];
	}
	else {
	    return false;
	}
	return true;
    }

    private bool TryParsePacket(byte[] data, int length, out Packet packet)
    {
	packet = default(Packet);
	if (!TryParseHeader(data, length, out PacketHeader header)) {
	    return false;
	}
	if (length < 6) {
	    return false;
	}
	// Rejects declared lengths smaller than the header or beyond the bytes received or the buffer,
	// so the payload copy stays within data.
	if (header.Length < 6 || header.Length > length || header.Length > data.Length) {
	    return false;
	}
	if (header.Marker == 1) {
	    int num = checked(header.Length - 6);
	    packet.Header = header;
	    packet.Payload = new byte[num];
	    Array.Copy(data, 6, packet.Payload, 0, num);
	}
	return true;
    }

    /// <summary>
    /// Payload holds the address length and data length as two big-endian ints, then the ASCII
    /// address and data: "ab" and "xyz" make a 13-byte payload and a Header.Length of 19.
    /// </summary>
    private Packet BuildCommandPacket(string address, string data)
    {
	Packet packet = default(Packet);
	byte[] array = new byte[checked(address.Length + data.Length)];
	array = Encoding.ASCII.GetBytes(address + data);
	byte[] array2 = new byte[checked(unchecked(array.Length) + 8)];
	WriteInt32(address.Length, ref array2, 0);
	WriteInt32(data.Length, ref array2, 4);
	Array.Copy(array, 0, array2, 8, array.Length);
	packet.Payload = array2;
	packet.Header.Type = 1;
	packet.Header.Marker = 1;
	packet.Header.Length = checked(6 + unchecked(array2.Length));
	return packet;
    }

    /// <summary>
    /// Most significant byte first: 258 is written as 00 00 01 02.
    /// </summary>
    private void WriteInt32(int value, ref byte[] buffer, int offset)
    {
	for (int i = 0; i < 4; i = checked(i + 1)) {
	    checked {
		buffer[offset + i] = (byte)((value >> (3 - i) * 8) & 0xFF);
	    }
	}
    }

    /// <summary>
    /// Bytes past the end of the buffer count as zero, so a short buffer yields a shifted partial
    /// value instead of an exception.
    /// </summary>
    private int ReadInt32(byte[] buffer, int offset)
    {
	int num = 0;
	for (int i = 0; i < 4; i = checked(i + 1)) {
      num <<= 8;
	    if (buffer.Length > checked(offset + i)) {
		num |= buffer[offset + i];
	    }
	}
	return num;
    }

    /// <summary>
    /// Both lengths are checked against the payload before slicing; negative or overrunning lengths
    /// throw InvalidDataException, and that ends the client connection in OnAccept.
    /// </summary>
    private void ParseCommand(byte[] payload, out Command command)
    {
	StringBuilder stringBuilder = new StringBuilder();
	int num = ReadInt32(payload, 0);
	int num2 = ReadInt32(payload, 4);
	if (payload.Length < 8 || num < 0 || num2 < 0 || num > payload.Length - 8 || num2 > payload.Length - 8 - num) {
	    throw new InvalidDataException();
	}
	if (num > 0) {
	    stringBuilder.Append(Encoding.ASCII.GetString(payload, 8, num));
	    command.Address = stringBuilder.ToString();
	}
	else {
	    command.Address = string.Empty;
	}
	stringBuilder.Clear();
	if (num2 > 0) {
	    stringBuilder.Append(Encoding.ASCII.GetString(payload, checked(8 + num), num2));
	    command.Data = stringBuilder.ToString();
	    return;
	}
	command.Data = string.Empty;
    }

    /// <summary>
    /// Null becomes empty, so an empty reply is a 10-byte frame: the six header bytes plus a zero
    /// length prefix.
    /// </summary>
    private Packet BuildResponsePacket(string text)
    {
	if (text == null) {
	    text = string.Empty;
	}
	Packet packet = default(Packet);
	byte[] array = new byte[text.Length];
	array = Encoding.ASCII.GetBytes(text);
	byte[] array2 = new byte[checked(unchecked(array.Length) + 4)];
	WriteInt32(text.Length, ref array2, 0);
	Array.Copy(array, 0, array2, 4, array.Length);
	packet.Payload = array2;
	packet.Header.Type = 2;
	packet.Header.Marker = 1;
	packet.Header.Length = checked(6 + unchecked(array2.Length));
	return packet;
    }

    /// <summary>
    /// An exact match in Handlers wins. Unmatched addresses go to the fallback chain, whose return
    /// value and status come from the last delegate invoked. With neither, a fixed status and false
    /// are returned.
    /// </summary>
    private bool Dispatch(Socket socket, Command command, out string status)
    {
	command.Address = command.Address.Trim();
	if (Handlers.ContainsKey(command.Address)) {
	    bool result2 = Handlers[command.Address](command.Data, out status);
	    if (status == null) {
		status = string.Empty;
	    }
	    if (!result2) {
		status = ResourceStrings.bpn(-838977452) + status;
	    }
	    return result2;
	}
	if (fallbackHandler != null) {
	    bool result = fallbackHandler(command.Address, command.Data, out status);
	    if (status == null) {
		status = string.Empty;
	    }
	    return result;
	}
	status = ResourceStrings.bpn(-838977471);
	return false;
    }

    /// <summary>
    /// Each cleanup step swallows its own exception, so the later steps still run.
    /// </summary>
    public void Dispose()
    {
	stopping = true;
	Stop();
	try {
	    if (listener != null) {
		listener.Close();
	    }
	}
	catch {
	}
	try {
	    if (listener != null) {
		listener.Dispose();
	    }
	}
	catch {
	}
	try {
	    listenThread.Abort();
	}
	catch {
	}
    }

    /// <summary>
    /// Entry point for the accept thread; it returns once the accept loop sees stopping.
    /// </summary>
    private void ListenThread()
    {
	AcceptLoop();
    }
}
