/*
 * Checks the framed-text and object protocols over loopback TCP. The first half starts a
 * ProtocolServer that echoes each message and connects two FramedClients. It then sends malformed
 * frames from the server to client a, disposes the server and starts another on the same port to
 * see a reconnect. The second half pairs a plain TcpServer with a ReconnectingClient exchanging
 * serialized objects, including one the server refuses. Results from the handlers go into locked
 * lists or interlocked counters and are polled with Wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using Bridges;
using Networking;
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void ExchangesFramedTextAndObjectsAndReconnects()
    {
        var port = FreePort();
        var atServer = new List<string>();
        var first = Started(new ProtocolServer("127.0.0.1", port), port);
        ProtocolServer second = null;
        // Each message is tagged with the sender id so the test can tell the clients apart. The
        // echo goes back only to that sender.
        first.MessageHandler += (id, m) => { lock (atServer) atServer.Add(id + ":" + m); first.SendText(id, "echo " + m); };
        var a = new FramedClient("127.0.0.1", port);
        var b = new FramedClient("127.0.0.1", port);
        var atA = new List<string>();
        var atB = new List<string>();
        var errors = new List<FrameStage>();
        var ups = 0;
        a.MessageReceived += (s, m) => { lock (atA) atA.Add(m); };
        b.MessageReceived += (s, m) => { lock (atB) atB.Add(m); };
        a.ErrorReceived += (s, data, stage) => { lock (errors) errors.Add(stage); };
        // Only transitions to connected are counted. ups reaches 1 at the first connect and
        // reaches 2 only after a reconnects to the second server.
        a.ConnectionStateChanged += (s, up) => { if (up) Interlocked.Increment(ref ups); };
        try
        {
            a.Start();
            b.Start();
            Wait(() => a.IsConnected() && b.IsConnected());
            Assert.True(a.SendText("hello from a") && a.SendText("second ä") && b.SendText("hi from b"));
            Wait(() => atA.Count == 2 && atB.Count == 1);
            Assert.Equal(new[] { "echo hello from a", "echo second ä" }, atA);
            Assert.Equal(new[] { "echo hi from b" }, atB);
            // Each entry is "id:message". Splitting at the first colon turns "7:hello from a" into
            // the key "hello from a" and the value "7". Both of a's messages must share an id, and
            // b's must differ.
            var ids = atServer.ToDictionary(e => e.Substring(e.IndexOf(':') + 1), e => e.Substring(0, e.IndexOf(':')));
            Assert.Equal(ids["hello from a"], ids["second ä"]);
            Assert.NotEqual(ids["hello from a"], ids["hi from b"]);

            // A length over 20 digits is refused, and the bytes after it do not make a frame of their own.
            var idA = int.Parse(ids["hello from a"]);
            // The length field holds 21 digits, twenty nines then a four. The text lost that
            // follows must never arrive, but the next good frame, after, must.
            var malformed = new byte[] { 1 }.Concat(Enumerable.Repeat((byte)'9', 20)).Concat(new byte[] { (byte)'4', 2 }).Concat(Encoding.ASCII.GetBytes("lost")).Concat(new byte[] { 3 });
            Assert.True(first.SendBytes(idA, malformed.ToArray()) && first.SendText(idA, "after"));
            Wait(() => atA.Contains("after"));
            Assert.Equal(FrameStage.LengthTooLong, errors.First());
            Assert.Equal(new[] { "echo hello from a", "echo second ä", "after" }, atA);

            // A negative length is refused as an invalid length and the connection keeps going.
            Assert.True(first.SendBytes(idA, new byte[] { 1, (byte)'-', (byte)'1', 2 }) && first.SendText(idA, "after -1"));
            Wait(() => atA.Contains("after -1"));
            Assert.Equal(FrameStage.InvalidLength, errors.Last());
            Assert.Equal("after -1", atA.Last());

            first.Dispose();
            var again = new List<string>();
            second = Started(new ProtocolServer("127.0.0.1", port), port);
            second.MessageHandler += (id, m) => { lock (again) again.Add(m); };
            // The second server takes the port the first released. ups reaches 2 only if a
            // reconnects by itself.
            Wait(() => ups == 2);
            Assert.True(a.SendText("back again"));
            Wait(() => again.Count == 1);
            Assert.Equal(new[] { "back again" }, again);
        }
        finally
        {
            a.Dispose();
            b.Dispose();
            first.Dispose();
            second?.Dispose();
        }

        port = FreePort();
        var objects = new List<string>();
        var clientId = 0;
        var plain = new TcpServer("127.0.0.1", port);
        var dropped = 0;
        // String arrays are joined with commas, so each is recorded as "id:ann,bob". Other objects
        // are recorded through ToString.
        plain.ObjectReceived += (o, id) => { lock (objects) objects.Add(id + ":" + (o is string[] ? string.Join(",", (string[])o) : o)); };
        plain.ClientConnected += id => clientId = id;
        plain.ClientDisconnected += id => dropped = id;
        Started(plain, port);
        // A client that resets before the server accepts it does not stop the server accepting the next one.
        var gone = new TcpClient("127.0.0.1", port) { LingerState = new LingerOption(true, 0) };
        gone.Close();
        var client = new ReconnectingClient("127.0.0.1", port);
        var atClient = new List<object>();
        client.DataReceived += (s, stream) => { lock (atClient) atClient.Add(new BinaryFormatter().Deserialize(stream)); };
        try
        {
            client.Start();
            // ClientConnected sets clientId from the server side, so the test polls until it is
            // nonzero.
            Wait(() => client.IsConnected() && clientId != 0);
            Assert.NotEqual(0, clientId);
            Assert.True(client.SendObject(new[] { "ann", "bob" }) && client.SendObject(new[] { "cy" }));
            Assert.True(plain.SendObject(clientId, new Dictionary<string, int> { { "users", 3 } }));
            // No client holds the id one above the connected one, so SendObject must return false.
            Assert.False(plain.SendObject(clientId + 1, 1));
            Wait(() => objects.Count == 2 && atClient.Count == 1);
            Assert.Equal(new[] { clientId + ":ann,bob", clientId + ":cy" }, objects);
            Assert.Equal(3, ((Dictionary<string, int>)atClient[0])["users"]);

            // Only plain values come off the network: another type is refused and its client dropped.
            var sender = clientId;
            // The send succeeds at the client. The refusal shows only as the server dropping that
            // client id, while the object count stays at 2.
            Assert.True(client.SendObject(new Version(1, 2)));
            Wait(() => dropped == sender);
            Assert.Equal(sender, dropped);
            Assert.Equal(2, objects.Count);
        }
        finally
        {
            client.Dispose();
            plain.Dispose();
        }
    }

    private static int FreePort()
    {
        // Binding port 0 lets the system pick a free port, which is read and then released for the
        // server to take.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private static T Started<T>(T server, int port) where T : TcpServer
    {
        server.Start();
        // Start may return before the socket listens, so this waits until the port appears among
        // the machine's active TCP listeners.
        Wait(() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == port));
        return server;
    }

    private static void Wait(Func<bool> done)
    {
        // Polls every 20 ms for up to 10 s and returns quietly on timeout, leaving the assertions
        // that follow to report the failure.
        var end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            Thread.Sleep(20);
        }
    }
}
