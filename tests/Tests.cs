/*
 * Runs one round trip against a loopback listener on a free port. The client's line reaches the
 * peer, and the connection event is queued before the peer's reply. Closing the client ends the
 * peer's stream.
 */
#:package xunit.v3@3.2.2
#:project ../src/TerminalProccessCommunication.csproj
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Selriro.Common.TerminalProccessCommunication;
using Xunit;

public class ClientTests
{
	[Fact]
	public void ConnectsSendsReceivesAndCloses()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var events = new BlockingCollection<string>();
		var client = new Client(((IPEndPoint)listener.LocalEndpoint).Port, (c, m) => events.Add(m), c => events.Add(c.Name), (c, e) => events.Add(e.Message));
		var peer = listener.AcceptTcpClient().GetStream();
		var reader = new StreamReader(peer);
		client.Send("hi");
		Assert.Equal("hi", reader.ReadLine());
		peer.Write("yo\n"u8);
		Assert.Equal(client.Name, events.Take());
		Assert.Equal("yo", events.Take());
		client.Close();
		Assert.Null(reader.ReadLine());
	}
}
