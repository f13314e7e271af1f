/*
 * Carries messages over TCP in two styles. One writes whole objects with BinaryFormatter; the
 * other wraps text in a frame made of a start marker, the decimal byte length, a length-end
 * marker, the UTF-8 payload and an end marker. TcpServer accepts clients on a listener thread,
 * runs one task per client and raises events as objects arrive; ProtocolServer replaces the object
 * reading with one MessageFramer per client. ReconnectingClient keeps one outgoing connection
 * alive on a worker thread, and FramedClient feeds what it reads into a single MessageFramer.
 * ServiceHost keeps static naming settings for the service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Localization;
using Networking;

namespace Networking
{
    /// <summary>
    /// Parses frames incrementally as a state machine, so a frame may be split over any number of
    /// reads and one read may hold several frames. Parser state lives in the fields and carries
    /// over between calls, so one instance must receive one connection's bytes, in order. Complete
    /// frames raise MessageReceived and broken ones raise ErrorReceived; either way the parser then
    /// waits for the next start marker.
    /// </summary>
    public class MessageFramer
    {
        private const byte StartByte = 1;
        private const byte LengthEndByte = 2;
        private const byte EndByte = 3;

        private byte[] payload;
        private int payloadLength;
        private int lengthIndex;
        private int payloadIndex;
        private ParseState state;
        /// <summary>
        /// Every input passes through this buffer, and Process scans it from index zero, so input
        /// is handled at most 2048 bytes at a time.
        /// </summary>
        private byte[] readBuffer = new byte[2048];
        /// <summary>
        /// Holds the length digits as they arrive; storing the twentieth digit without having seen
        /// a length-end marker fails the frame as LengthTooLong.
        /// </summary>
        private byte[] lengthBuffer = new byte[20];
        /// <summary>
        /// Bytes seen outside any frame while idle. They are reported together as UnexpectedData
        /// when the next marker byte arrives, not one by one as they come in.
        /// </summary>
        private List<byte> unexpectedBytes = new List<byte>();

        public event FrameMessageHandler MessageReceived;
        public event FrameErrorHandler ErrorReceived;

        public void Feed(byte[] data)
        {
            // Copies the input through readBuffer in slices, each processed before the next copy
            // overwrites the buffer; for example, 5000 bytes go through as 2048, 2048 and 904.
            int total = data.Length;
            int offset = 0;
            while (offset < total)
            {
                int count = total - offset < readBuffer.Length ? total - offset : readBuffer.Length;
                for (int i = 0; i < count; i++)
                {
                    readBuffer[i] = data[offset++];
                }
                Process(count);
            }
        }

        public void ReadFrom(NetworkStream stream)
        {
            // Makes one blocking read of up to 2048 bytes; a read of zero, as at end of stream,
            // processes nothing and raises no event.
            int count = stream.Read(readBuffer, 0, readBuffer.Length);
            Process(count);
        }

        public byte[] FrameText(string text)
        {
            byte[] payloadBytes = Encoding.UTF8.GetBytes(text);
            string lengthText = payloadBytes.Length.ToString();
            byte[] lengthBytes = Encoding.UTF8.GetBytes(lengthText);
            int lengthSize = lengthBytes.Length;
            // The frame is three marker bytes plus the digits plus the payload, and the length
            // counts UTF-8 bytes, not characters. For example, "hi" has length text "2", so its
            // frame is 6 bytes: 1, '2', 2, 'h', 'i', 3.
            int frameSize = lengthSize + payloadBytes.Length + 3;
            byte[] frame = new byte[frameSize];
            frame[0] = StartByte;
            Array.Copy(lengthBytes, 0, frame, 1, lengthSize);
            frame[lengthSize + 1] = LengthEndByte;
            Array.Copy(payloadBytes, 0, frame, lengthSize + 2, payloadBytes.Length);
            frame[frameSize - 1] = EndByte;
            return frame;
        }

        private void Process(int count)
        {
            int position = 0;
            // Each pass either advances the position or changes the state, so the loop ends. A
            // header that finishes partway through the buffer falls straight into payload reading
            // in the same pass.
            while (position < count)
            {
                if (state == ParseState.Idle || state == ParseState.ReadingLength)
                {
                    position = ReadHeader(position, count);
                }
                if (state == ParseState.ReadingPayload)
                {
                    position = ReadPayload(position, count);
                }
            }
        }

        private int ReadHeader(int position, int count)
        {
            if (state == ParseState.Idle)
            {
                while (position < count)
                {
                    // While idle, any marker byte first reports the stray bytes collected so far
                    // as one UnexpectedData error. A stray end or length-end marker is then itself
                    // stored as a stray byte; only a start marker opens a frame.
                    if (readBuffer[position] == EndByte || readBuffer[position] == LengthEndByte || readBuffer[position] == StartByte)
                    {
                        if (unexpectedBytes.Count > 0)
                        {
                            Fail(FrameStage.UnexpectedData);
                        }
                        if (readBuffer[position] == StartByte)
                        {
                            state = ParseState.ReadingLength;
                            position++;
                            break;
                        }
                    }
                    unexpectedBytes.Add(readBuffer[position++]);
                }
            }
            if (state == ParseState.ReadingLength)
            {
                while (position < count)
                {
                    if (readBuffer[position] == LengthEndByte)
                    {
                        ParseLength();
                        position++;
                        break;
                    }
                    // After a LengthTooLong failure the parser is idle, so the bytes that follow
                    // are collected as stray data.
                    lengthBuffer[lengthIndex++] = readBuffer[position++];
                    if (lengthIndex >= lengthBuffer.Length)
                    {
                        Fail(FrameStage.LengthTooLong);
                        break;
                    }
                }
            }
            return position;
        }

        private void ParseLength()
        {
            int length;
            // The unused tail of lengthBuffer is zeros, because Reset clears it before each frame.
            // A negative or non-numeric length fails as InvalidLength.
            if (int.TryParse(Encoding.UTF8.GetString(lengthBuffer), out length) && length >= 0)
            {
                // Reset sets the state to Idle, so ReadingPayload must be assigned after it, not
                // before.
                Reset();
                // The buffer grows as the payload arrives, not to the length the header claims.
                payloadLength = length;
                // For a claimed length of 5000, the buffer starts at 2048 and ReadPayload grows it
                // to 4096 and then 5000. A length of 0 gives an empty buffer that the end marker
                // completes at once.
                payload = new byte[Math.Min(length, readBuffer.Length)];
                state = ParseState.ReadingPayload;
                return;
            }
            Fail(FrameStage.InvalidLength);
        }

        private void Reset()
        {
            state = ParseState.Idle;
            payloadIndex = 0;
            lengthIndex = 0;
            Array.Clear(lengthBuffer, 0, lengthBuffer.Length);
            unexpectedBytes.Clear();
        }

        private void Complete()
        {
            // At this point payload holds exactly payloadLength bytes: completion requires
            // payloadIndex to equal payloadLength, and resizing never exceeds that length.
            // Subscribers run on the reading thread, before Reset.
            string message = Encoding.UTF8.GetString(payload);
            MessageReceived?.Invoke(this, message);
            Reset();
        }

        private void Fail(FrameStage stage)
        {
            byte[] data = null;
            // The error data depends on the stage: the raw length digits, the whole payload
            // buffer, only the bytes received so far of a short payload, or the stray bytes. Reset
            // then returns the parser to idle, so parsing resumes at the next start marker.
            if (stage == FrameStage.LengthTooLong || stage == FrameStage.InvalidLength)
            {
                data = lengthBuffer;
            }
            else if (stage == FrameStage.PayloadTooLong)
            {
                data = payload;
            }
            else if (stage == FrameStage.IncompletePayload)
            {
                data = payload.Take(payloadIndex).ToArray();
            }
            else
            {
                data = unexpectedBytes.ToArray();
            }
            ErrorReceived?.Invoke(this, data, stage);
            Reset();
        }

        private int ReadPayload(int position, int count)
        {
            while (position < count)
            {
                // A start marker inside a payload abandons the frame and is consumed. The error
                // carries the stray-byte list, which is empty here. The length digits that follow
                // are then read while idle, as stray bytes.
                if (readBuffer[position] == StartByte)
                {
                    Fail(FrameStage.UnexpectedStart);
                    return position + 1;
                }
                if (readBuffer[position] == EndByte)
                {
                    // The end marker must come exactly after the claimed number of bytes. With a
                    // claimed length of 5, four payload bytes followed by the end marker give
                    // IncompletePayload carrying those four bytes.
                    if (payloadIndex == payloadLength)
                    {
                        Complete();
                    }
                    else
                    {
                        Fail(FrameStage.IncompletePayload);
                    }
                    return position + 1;
                }
                // A sixth byte for a claimed length of 5 fails the frame as PayloadTooLong without
                // consuming that byte, so the byte is read again while idle.
                if (payloadIndex >= payloadLength)
                {
                    Fail(FrameStage.PayloadTooLong);
                    return position;
                }
                if (payloadIndex == payload.Length)
                {
                    // Doubles the buffer, capped at the claimed length; the long arithmetic keeps
                    // twice the size from overflowing int before the cap applies.
                    Array.Resize(ref payload, (int)Math.Min(payloadLength, 2L * payload.Length));
                }
                payload[payloadIndex++] = readBuffer[position++];
            }
            return position;
        }

        private enum ParseState
        {
            Idle = 0,
            ReadingLength = 1,
            ReadingPayload = 2,
        }
    }

    /// <summary>
    /// Accepts connections on its own listener thread and gives each client a task that waits for
    /// readable data and reads one object at a time. Clients is guarded by clientsLock. eventLock
    /// makes sends and event invocations take turns, so event handlers never run during a send or
    /// during another handler.
    /// </summary>
    public class TcpServer : IDisposable
    {
        protected static readonly ILog Log = LogManager.GetLogger(typeof(TcpServer));

        private TcpListener listener;
        private Thread listenerThread;
        private volatile bool running;
        /// <summary>
        /// Maps client ids to clients. OnClientConnected and OnClientDisconnected change this map
        /// without locking, so their callers hold clientsLock.
        /// </summary>
        protected Dictionary<int, TcpClient> Clients;
        /// <summary>
        /// Created by the listener thread; Dispose waits on these tasks, so no client handler
        /// outlives the server.
        /// </summary>
        private Dictionary<TcpClient, Task> clientTasks;
        /// <summary>
        /// Used only when no ClientIdFactory is subscribed.
        /// </summary>
        private int nextClientId = 1;
        protected object clientsLock = new object();
        private object eventLock = new object();

        public event ObjectReceivedHandler ObjectReceived;
        /// <summary>
        /// Works as a callback: when subscribed, its return value becomes each new client's id, and
        /// with several subscribers the last one's value is used.
        /// </summary>
        public event ClientIdFactory ClientIdFactory;
        public event ClientDisconnectedHandler ClientDisconnected;
        public event ClientConnectedHandler ClientConnected;

        public TcpServer(string address, int port)
        {
            // IPAddress.Parse needs a literal address, not a host name. The thread is created here
            // but runs only once Start is called.
            listener = new TcpListener(IPAddress.Parse(address), port);
            listenerThread = new Thread(Listen);
            Clients = new Dictionary<int, TcpClient>();
        }

        public void Start()
        {
            // A thread can be started only once, so a second call, or a call after the thread has
            // ended, starts nothing.
            if (listenerThread.ThreadState == ThreadState.Unstarted)
            {
                listenerThread.Start();
            }
            Log.Debug("Server started");
        }

        public bool SendObject(int clientId, object obj)
        {
            // GetClient returns null for an unknown or disconnected id, and the method then
            // returns false without writing.
            TcpClient client = GetClient(clientId);
            try
            {
                if (client != null)
                {
                    lock (eventLock)
                    {
                        // Serialization runs under eventLock, so two sends never interleave their
                        // bytes. Any exception, including a serialization failure, is logged and
                        // gives false.
                        BinaryFormatter formatter = new BinaryFormatter();
                        NetworkStream stream = client.GetStream();
                        formatter.Serialize(stream, obj);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WarnFormat("Failed to send object to client {0}: {1}", clientId, ex);
            }
            return false;
        }

        public bool SendBytes(int clientId, byte[] data, int length = -1)
        {
            TcpClient client = GetClient(clientId);
            // A length of -1 means the whole array; any other value writes that many bytes from
            // the start. Only IOException is caught here; other exceptions reach the caller.
            int count = length == -1 ? data.Length : length;
            try
            {
                if (client != null)
                {
                    lock (eventLock)
                    {
                        client.GetStream().Write(data, 0, count);
                        return true;
                    }
                }
            }
            catch (IOException ex)
            {
                Log.Error(string.Format("Failed to send data: {0} (client {1})", ex, clientId));
            }
            return false;
        }

        private TcpClient GetClient(int clientId)
        {
            TcpClient client = null;
            lock (clientsLock)
            {
                if (Clients.ContainsKey(clientId))
                {
                    client = Clients[clientId];
                }
                else
                {
                    Log.ErrorFormat("Client {0} not found", clientId);
                }
            }
            // Only an unknown id is logged; a known but disconnected client also yields null,
            // without a log entry.
            if (client != null && client.Connected)
            {
                return client;
            }
            return null;
        }

        protected virtual void OnClientDisconnected(int clientId)
        {
            lock (eventLock)
            {
                // Subscribers are told before the id is removed from Clients; that removal is not
                // locked here.
                ClientDisconnected?.Invoke(clientId);
            }
            Clients.Remove(clientId);
        }

        protected virtual void OnClientConnected(int clientId, TcpClient client)
        {
            // Dictionary.Add throws if the id is already present.
            Clients.Add(clientId, client);
            lock (eventLock)
            {
                ClientConnected?.Invoke(clientId);
            }
        }

        private void Listen()
        {
            clientTasks = new Dictionary<TcpClient, Task>();
            running = true;
            listener.Start();
            try
            {
                // Polls Pending every 333 ms instead of blocking in AcceptTcpClient. Clearing
                // running therefore stops the loop within about a third of a second, which lets
                // Dispose's Join return.
                while (running)
                {
                    if (!listener.Pending())
                    {
                        Thread.Sleep(333);
                    }
                    else
                    {
                        TcpClient client = null;
                        try
                        {
                            client = listener.AcceptTcpClient();
                            GetRemoteAddress(client);
                        }
                        catch (SocketException ex)
                        {
                            // A client that is gone before it is accepted does not stop the server.
                            Log.Warn("Failed to accept a client: " + ex.Message);
                            client?.Close();
                            continue;
                        }
                        // The task is registered before it starts, so the removal in its finally
                        // block always finds the entry.
                        Task task = new Task(() => HandleClient(client));
                        lock (clientTasks)
                        {
                            clientTasks.Add(client, task);
                        }
                        task.Start();
                    }
                }
            }
            catch (SocketException ex)
            {
                // A SocketException outside accepting a client, such as listener.Start failing
                // because the port is in use, ends the listener thread after it is logged.
                Log.Error("Server stopped listening: " + ex.Message);
            }
        }

        protected virtual void ReceiveObject(NetworkStream stream, int clientId)
        {
            // Deserialize reads as many bytes as one whole object needs, blocking until they
            // arrive. The handler then runs on this client's task.
            object obj = new BinaryFormatter { Binder = new PlainValueBinder() }.Deserialize(stream);
            lock (eventLock)
            {
                ObjectReceived?.Invoke(obj, clientId);
            }
        }

        protected virtual void HandleClient(object state)
        {
            Log.Debug("Client handler started");
            TcpClient client = (TcpClient)state;
            NetworkStream stream = client.GetStream();
            int clientId = -1;
            byte[] probe = new byte[1];
            try
            {
                GetRemoteAddress(client);
                if (ClientIdFactory != null)
                {
                    clientId = ClientIdFactory();
                }
                else
                {
                    // Uses the factory's id when one is subscribed. Otherwise Increment returns
                    // the new value, so subtracting 1 hands out 1, 2, 3 in turn.
                    clientId = Interlocked.Increment(ref nextClientId) - 1;
                }
                Log.DebugFormat("Client {0} connected", clientId);
                lock (clientsLock)
                {
                    OnClientConnected(clientId, client);
                }
                while (running)
                {
                    // Poll with a zero timeout does not wait. A socket that is readable but peeks
                    // zero bytes has been closed by the remote side, which ends the loop.
                    if (client.Client.Poll(0, SelectMode.SelectRead))
                    {
                        if (client.Client.Receive(probe, SocketFlags.Peek) == 0)
                        {
                            break;
                        }
                        // Reads one object each time data is readable; subclasses replace this
                        // step, as ProtocolServer does.
                        ReceiveObject(stream, clientId);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error handling client {0}: {1}", clientId, ex));
            }
            finally
            {
                Log.DebugFormat("Client {0} disconnected", clientId);
                // Runs on every exit, whether the remote side closed, running was cleared or
                // reading threw.
                stream.Close();
                client.Close();
                lock (clientTasks)
                {
                    clientTasks.Remove(client);
                }
                lock (clientsLock)
                {
                    // Dispose has reported the clients it closed, and a client never added was never reported
                    if (Clients.ContainsKey(clientId))
                    {
                        OnClientDisconnected(clientId);
                    }
                }
            }
        }

        private string GetRemoteAddress(TcpClient client)
        {
            return ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
        }

        public void Dispose()
        {
            Log.Debug("Stopping server");
            if (listenerThread.IsAlive)
            {
                // Clearing running stops both the listener loop and every client loop, since each
                // checks it on every pass.
                running = false;
                listenerThread.Join();
            }
            listener.Stop();
            lock (clientsLock)
            {
                while (Clients.Count > 0)
                {
                    // Takes the first entry on each pass, because OnClientDisconnected removes
                    // from Clients and a foreach over it would throw. Closing the socket makes
                    // that client's task leave its loop.
                    KeyValuePair<int, TcpClient> entry = Clients.ElementAt(0);
                    entry.Value.Close();
                    Log.Warn(string.Format("Closing client {0}", entry.Key));
                    OnClientDisconnected(entry.Key);
                }
            }
            if (clientTasks != null)
            {
                Task[] tasks;
                lock (clientTasks)
                {
                    tasks = clientTasks.Values.ToArray();
                }
                // Waits for every client task to finish its cleanup. The array copied under the
                // lock lets those tasks take the lock again to remove themselves.
                Task.WaitAll(tasks);
            }
            Log.Debug("Server stopped");
        }

        // Only plain values come off the network: primitives, strings, decimals, dates and arrays of them
        // (arrays of these and strings are read without asking the binder); any other type is refused.
        private class PlainValueBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The type is looked up only in the assembly that defines string, whatever
                // assemblyName says, so a same-named type from another assembly never resolves.
                Type type = typeof(string).Assembly.GetType(typeName);
                if (type != null && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)))
                {
                    return type;
                }
                throw new SerializationException(string.Format("Type {0} is not accepted from the network", typeName));
            }
        }
    }

    /// <summary>
    /// Keeps one outgoing connection to a fixed host and port. A worker thread connects, retries
    /// every three seconds while the link is down, and hands readable data to OnDataReceived. The
    /// connected flag is the worker's view of the link: a failed send or read clears it, so the
    /// next pass reconnects. Sends run on the caller's thread under sendLock.
    /// </summary>
    public class ReconnectingClient : IDisposable
    {
        /// <summary>
        /// In milliseconds; FailureTimeout is counted in units of this value.
        /// </summary>
        private static readonly int ReadTimeout = 100;
        private static readonly ILog Log = LogManager.GetLogger(typeof(ReconnectingClient));

        private TcpClient client;
        private string host;
        private int port;
        private NetworkStream stream;
        private Thread workerThread;
        private volatile bool running;
        private volatile bool connected;
        /// <summary>
        /// Makes a run of failed connection attempts log a single warning; a successful connection
        /// re-arms it.
        /// </summary>
        private bool connectErrorLogged;
        private int maxTimeouts;
        private object sendLock = new object();

        public event StreamHandler DataReceived;
        public event ReconnectHandler FailureLimitReached;
        public event ConnectionStateHandler ConnectionStateChanged;

        public int FailureTimeout
        {
            get { return ReadTimeout * maxTimeouts; }
            // Stored as a count of read timeouts, rounded down: 1050 becomes 10 and reads back as
            // 1000. Zero or a negative value gives 0, which turns off FailureLimitReached.
            set { maxTimeouts = (value <= 0 ? 0 : value) / ReadTimeout; }
        }

        public ReconnectingClient(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public void Start()
        {
            Log.Debug(string.Format("Connecting to {0}:{1}", host, port));
            workerThread = new Thread(Run);
            workerThread.Start();
        }

        private void Connect()
        {
            Log.Debug("Opening connection");
            // Reconnecting closes the old client first and waits one second before connecting
            // again.
            if (client != null || stream != null)
            {
                CloseConnection();
                Thread.Sleep(1000);
            }
            client = new TcpClient();
            client.Connect(host, port);
            stream = client.GetStream();
            // A read waits at most 100 ms; after that the stream throws IOException, which Run
            // counts toward FailureLimitReached.
            stream.ReadTimeout = ReadTimeout;
            connected = true;
            Log.Debug("Connection opened");
        }

        private bool TryConnect()
        {
            try
            {
                Connect();
            }
            catch (Exception ex)
            {
                if (!connectErrorLogged)
                {
                    Log.Warn(string.Format("Unable to connect to {0}:{1}", host, port) + " - " + ex.Message);
                    connectErrorLogged = true;
                }
                return false;
            }
            connectErrorLogged = false;
            // Raised on the worker thread, and only for a successful connect; failed attempts
            // raise nothing.
            ConnectionStateChanged?.Invoke(this, true);
            return true;
        }

        protected virtual void OnDataReceived(NetworkStream stream)
        {
            try
            {
                // Subscribers get the TcpClient as sender, not this object. Their exceptions are
                // logged so the worker keeps running.
                DataReceived?.Invoke(client, stream);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error handling data from {0}:{1}", host, port) + " - " + ex.Message);
            }
        }

        private void Run()
        {
            running = true;
            byte[] probe = new byte[1];
            int timeouts = 0;
            while (running)
            {
                try
                {
                    if (!connected && !TryConnect())
                    {
                        // running is checked again after the attempt, so a stop requested during
                        // it skips the three-second sleep.
                        if (!running)
                        {
                            break;
                        }
                        Thread.Sleep(3000);
                        continue;
                    }
                    if (client.Client.Poll(0, SelectMode.SelectRead))
                    {
                        // A readable socket that peeks zero bytes has been closed by the server;
                        // the next pass reconnects.
                        if (client.Client.Receive(probe, SocketFlags.Peek) == 0)
                        {
                            connected = false;
                            ConnectionStateChanged?.Invoke(this, false);
                            continue;
                        }
                        OnDataReceived(stream);
                    }
                }
                catch (IOException)
                {
                    // Counts IOExceptions, mostly read timeouts, only when a FailureLimitReached
                    // handler exists and a limit is set. With maxTimeouts of 10, the event fires
                    // on the eleventh and the count restarts; successful reads do not reset it.
                    if (FailureLimitReached != null && maxTimeouts > 0)
                    {
                        timeouts++;
                        if (timeouts > maxTimeouts)
                        {
                            FailureLimitReached();
                            timeouts = 0;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // Rethrown so a thread abort is not logged and treated as a lost connection by
                    // the general handler below.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Connection to {0}:{1} failed: {2}", host, port, ex.Message));
                    // Any other failure marks the link down, so the next pass reconnects.
                    connected = false;
                    ConnectionStateChanged?.Invoke(this, false);
                }
            }
            if (running)
            {
                Log.Fatal(string.Format("Connection thread for {0}:{1} stopped unexpectedly", host, port));
                return;
            }
            // Dispose may have stopped waiting while this thread slept or connected: close a connection opened after it
            CloseConnection();
            Log.Debug(string.Format("Connection thread for {0}:{1} stopped", host, port));
        }

        public virtual bool SendText(string text)
        {
            // Encoding.ASCII turns each non-ASCII character into '?'; FramedClient replaces this
            // method with UTF-8 framing.
            return SendBytes(Encoding.ASCII.GetBytes(text));
        }

        public bool SendBytes(byte[] data)
        {
            return SendBuffer(data, data.Length);
        }

        public bool IsConnected()
        {
            // True only when all three hold: a client object exists, its socket reports connected,
            // and the worker has not marked the link down.
            return client != null && client.Connected && connected;
        }

        public bool SendBuffer(byte[] data, int length)
        {
            // Returns false without trying when there is no open connection. An IOException marks
            // the link down so the worker reconnects; other exceptions reach the caller.
            if (stream != null && client.Connected)
            {
                lock (sendLock)
                {
                    try
                    {
                        stream.Write(data, 0, length);
                        return true;
                    }
                    catch (IOException ex)
                    {
                        Log.ErrorFormat("Failed to send data to {0}:{1}: {2}", host, port, ex.Message);
                        connected = false;
                    }
                }
            }
            return false;
        }

        public bool SendObject(object obj)
        {
            if (stream != null && client.Connected)
            {
                lock (sendLock)
                {
                    try
                    {
                        // Only IOException is handled here; a serialization failure reaches the
                        // caller.
                        new BinaryFormatter().Serialize(stream, obj);
                        return true;
                    }
                    catch (IOException ex)
                    {
                        Log.Error(string.Format("Failed to send object to {0}:{1}: {2}", host, port, ex.Message));
                        connected = false;
                    }
                }
            }
            return false;
        }

        public void Dispose()
        {
            if (workerThread != null && workerThread.IsAlive)
            {
                Log.Debug("Stopping connection thread");
                running = false;
                // Waits at most 200 ms for the worker to stop.
                workerThread.Join(ReadTimeout + 100);
            }
            CloseConnection();
        }

        private void CloseConnection()
        {
            Log.Debug("Closing connection");
            if (stream != null)
            {
                // Each field is set to null after closing, so a later call from Connect, Run or
                // Dispose skips what is already closed.
                stream.Dispose();
                stream = null;
                Log.Debug("Stream closed");
            }
            if (client != null)
            {
                client.Close();
                client = null;
                Log.Debug("Client closed");
            }
        }
    }

    /// <summary>
    /// Holds static naming settings for a Windows service; each name falls back to the one before
    /// it when unset.
    /// </summary>
    public class ServiceHost : ServiceBase
    {
        private static Assembly assembly;
        private static string serviceName;
        private static string displayName;
        private static string description;

        public static Assembly Assembly
        {
            get { return assembly; }
            set { assembly = value; }
        }

        /// <summary>
        /// The new keyword hides ServiceBase's instance ServiceName with this static property, so
        /// code reading ServiceName through a ServiceBase reference gets the base value, not this
        /// one.
        /// </summary>
        public static new string ServiceName
        {
            get { return serviceName; }
            set { serviceName = value; }
        }

        public static string DisplayName
        {
            get
            {
                // With only ServiceName set, DisplayName and Description both return it, since
                // Description falls back through DisplayName.
                if (displayName == null)
                {
                    return ServiceName;
                }
                return displayName;
            }
            set { displayName = value; }
        }

        public static string Description
        {
            get
            {
                if (description == null)
                {
                    return DisplayName;
                }
                return description;
            }
            set { description = value; }
        }
    }
}

namespace Bridges
{
    /// <summary>
    /// Reads framed text instead of objects: each client gets its own MessageFramer when it is
    /// added, and loses it when it leaves. Decoded messages are raised through MessageHandler with
    /// the client id, found by looking the framer up in framers. framers has its own lock but is
    /// changed only while clientsLock is held, so when both locks are taken, clientsLock comes
    /// first.
    /// </summary>
    public class ProtocolServer : TcpServer
    {
        private Dictionary<int, MessageFramer> framers;

        public event TextReceivedHandler MessageHandler;

        public ProtocolServer(string address, int port) : base(address, port)
        {
            framers = new Dictionary<int, MessageFramer>();
        }

        public bool SendText(int clientId, string text)
        {
            MessageFramer framer = null;
            // Both maps change only under the clients lock (a client connecting or leaving).
            lock (clientsLock)
            {
                // Both maps must know the client. Framing happens outside the lock, and SendBytes
                // still returns false if the client has left in the meantime.
                if (framers.ContainsKey(clientId) && Clients.ContainsKey(clientId))
                {
                    framer = framers[clientId];
                }
            }
            if (framer != null)
            {
                byte[] frame = framer.FrameText(text);
                return SendBytes(clientId, frame, -1);
            }
            return false;
        }

        protected override void ReceiveObject(NetworkStream stream, int clientId)
        {
            MessageFramer framer;
            lock (framers)
            {
                framers.TryGetValue(clientId, out framer);
            }
            if (framer != null)
            {
                // One read feeds the framer, so a single readable signal may complete zero, one or
                // several messages, each handled on this client's task.
                framer.ReadFrom(stream);
                return;
            }
            Log.Warn(string.Format(StringTable.GetString766(), clientId));
        }

        protected override void OnClientDisconnected(int clientId)
        {
            lock (framers)
            {
                // The framer is removed before the base class raises ClientDisconnected and
                // removes the client.
                framers.Remove(clientId);
            }
            base.OnClientDisconnected(clientId);
        }

        protected override void OnClientConnected(int clientId, TcpClient client)
        {
            // The base class adds the client and raises ClientConnected before the framer exists.
            // HandleClient starts reading only after this whole method returns, so no data arrives
            // before the framer is registered.
            base.OnClientConnected(clientId, client);
            MessageFramer framer = new MessageFramer();
            framer.MessageReceived += OnFrameMessage;
            framer.ErrorReceived += OnFrameError;
            lock (framers)
            {
                framers.Add(clientId, framer);
            }
        }

        private void OnFrameMessage(object sender, string message)
        {
            MessageFramer framer = sender as MessageFramer;
            bool known;
            KeyValuePair<int, MessageFramer> entry;
            lock (framers)
            {
                // Finds the framer by reference with a linear search. On a miss, FirstOrDefault
                // returns a default pair with key 0, so the known flag, not the key, decides
                // whether to dispatch. A framer removed because its client disconnected is not
                // found, and its message is logged instead.
                known = framers.ContainsValue(framer);
                entry = framers.FirstOrDefault(pair => pair.Value == sender);
            }
            if (known)
            {
                int clientId = entry.Key;
                // Raised on the client's task, outside eventLock.
                MessageHandler?.Invoke(clientId, message);
                return;
            }
            Log.Warn(StringTable.GetString767() + message + StringTable.GetString768());
        }

        private void OnFrameError(object sender, byte[] data, FrameStage stage)
        {
            // Decodes the reported bytes as UTF-8 and logs them with the stage number through a
            // StringTable format.
            string text = Encoding.UTF8.GetString(data);
            Log.Error(string.Format(StringTable.GetString769(), (int)stage, text));
        }
    }

    /// <summary>
    /// A ReconnectingClient that speaks the framed text protocol through one framer, created in the
    /// constructor so handlers can subscribe before Start.
    /// </summary>
    public class FramedClient : ReconnectingClient
    {
        private MessageFramer framer;

        public event FrameMessageHandler MessageReceived
        {
            // Handlers subscribe straight to the framer, so they run on the worker thread.
            add { framer.MessageReceived += value; }
            remove { framer.MessageReceived -= value; }
        }

        public event FrameErrorHandler ErrorReceived
        {
            add { framer.ErrorReceived += value; }
            remove { framer.ErrorReceived -= value; }
        }

        public FramedClient(string host, int port) : base(host, port)
        {
            framer = new MessageFramer();
        }

        protected override void OnDataReceived(NetworkStream stream)
        {
            // Unlike the base version, this does not catch exceptions, so a read timeout reaches
            // Run as an IOException and counts toward FailureLimitReached.
            framer.ReadFrom(stream);
        }

        public override bool SendText(string text)
        {
            // FrameText uses no parser state, so framing can run while the worker thread is
            // reading.
            byte[] frame = framer.FrameText(text);
            return SendBuffer(frame, frame.Length);
        }
    }
}
