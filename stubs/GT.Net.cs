// Stand-in for the GT.Net networking toolkit, which no package registry serves. It holds only the
// members that the office program calls, and does their work over TCP: a relay (ClientRepeater)
// that passes each object a client sends to every other client on the same channel and tells the
// clients who joins and leaves, and a Client whose streams share one connection to the relay.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace GT.Net
{
    public enum Reliability { Reliable }
    public enum MessageAggregation { Aggregatable }
    public enum Ordering { Ordered }
    public enum SessionAction { Joined, Left }

    // TCP already delivers reliably and in order, so the requirements change nothing here.
    public class ChannelDeliveryRequirements
    {
        public ChannelDeliveryRequirements(Reliability reliability, MessageAggregation aggregation, Ordering ordering)
        {
        }
    }

    [Serializable]
    public class SessionMessage
    {
        public SessionAction Action;
        public int ClientId;

        public SessionMessage(SessionAction action, int clientId)
        {
            Action = action;
            ClientId = clientId;
        }
    }

    public class ErrorSummary
    {
    }

    public delegate void ErrorEventNotication(ErrorSummary summary);

    public class ClientConfiguration
    {
    }

    public interface ISessionStream
    {
        int UniqueIdentity { get; }
        SessionMessage DequeueMessage(int index);
    }

    public interface IObjectStream
    {
        object DequeueMessage(int index);
        void Send(object message);
    }

    // One TCP connection, carrying frames of a channel number and a serialized object.
    class Wire
    {
        // The relay's own session events travel on this channel, apart from the clients' channels.
        public const int SessionChannel = -1;

        private readonly TcpClient _tcp;
        private readonly BinaryReader _reader;
        private readonly BinaryWriter _writer;

        public Wire(TcpClient tcp)
        {
            _tcp = tcp;
            _reader = new BinaryReader(tcp.GetStream());
            _writer = new BinaryWriter(tcp.GetStream());
        }

        public static byte[] Pack(object message)
        {
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, message);
            return stream.ToArray();
        }

        public static object Unpack(byte[] data)
        {
            return new BinaryFormatter().Deserialize(new MemoryStream(data));
        }

        public static void Background(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }

        public void Write(int channel, byte[] data)
        {
            lock (_writer)
            {
                _writer.Write(channel);
                _writer.Write(data.Length);
                _writer.Write(data);
                _writer.Flush();
            }
        }

        // Gives false once the connection is closed, from either end.
        public bool Read(out int channel, out byte[] data)
        {
            try
            {
                channel = _reader.ReadInt32();
                data = _reader.ReadBytes(_reader.ReadInt32());
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                channel = 0;
                data = null;
                return false;
            }
        }

        public void Close()
        {
            _tcp.Close();
        }
    }

    public class ClientRepeater
    {
        private readonly TcpListener _listener;
        private readonly Dictionary<int, Wire> _clients = new Dictionary<int, Wire>();
        private int _lastId = 0;

        public ClientRepeater(int port)
        {
            _listener = new TcpListener(IPAddress.Any, port);
        }

        public void Start()
        {
            _listener.Start();
            Wire.Background(delegate
            {
                try
                {
                    while (true)
                    {
                        Wire wire = new Wire(_listener.AcceptTcpClient());
                        Wire.Background(delegate { Serve(wire); });
                    }
                }
                catch (Exception e) when (e is SocketException || e is InvalidOperationException)
                {
                    // Stop closes the listener, which ends the loop.
                }
            });
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Serve(Wire wire)
        {
            int id;
            lock (_clients)
            {
                // The newcomer's first frame is its own Joined, which tells it its identity.
                id = ++_lastId;
                wire.Write(Wire.SessionChannel, Wire.Pack(new SessionMessage(SessionAction.Joined, id)));
                foreach (int other in _clients.Keys)
                {
                    wire.Write(Wire.SessionChannel, Wire.Pack(new SessionMessage(SessionAction.Joined, other)));
                }
                Broadcast(id, Wire.SessionChannel, Wire.Pack(new SessionMessage(SessionAction.Joined, id)));
                _clients[id] = wire;
            }

            int channel;
            byte[] data;
            while (wire.Read(out channel, out data))
            {
                lock (_clients)
                {
                    Broadcast(id, channel, data);
                }
            }

            lock (_clients)
            {
                _clients.Remove(id);
                Broadcast(id, Wire.SessionChannel, Wire.Pack(new SessionMessage(SessionAction.Left, id)));
            }
            wire.Close();
        }

        // Sends to every client but the sender; a client that has gone is dropped by its own loop.
        private void Broadcast(int sender, int channel, byte[] data)
        {
            foreach (KeyValuePair<int, Wire> client in _clients)
            {
                if (client.Key != sender)
                {
                    try
                    {
                        client.Value.Write(channel, data);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }
    }

    public class Client
    {
        private readonly Dictionary<string, Connection> _connections = new Dictionary<string, Connection>();

        public Client(ClientConfiguration configuration)
        {
        }

        // Raised by nothing here: the stand-in reports a failed connection as a null stream.
#pragma warning disable 67
        public event ErrorEventNotication ErrorEvent;
#pragma warning restore 67

        public bool Active { get; private set; }

        public void Start()
        {
            Active = true;
        }

        public void Stop()
        {
            Active = false;
            lock (_connections)
            {
                foreach (Connection connection in _connections.Values)
                {
                    connection.Wire.Close();
                }
                _connections.Clear();
            }
        }

        public void Update()
        {
            lock (_connections)
            {
                foreach (Connection connection in _connections.Values)
                {
                    connection.Update();
                }
            }
        }

        public ISessionStream GetSessionStream(string host, string port, int channel, ChannelDeliveryRequirements requirements)
        {
            lock (_connections)
            {
                Connection connection = Connect(host, port);
                return (connection == null) ? null : connection.Session;
            }
        }

        public IObjectStream GetObjectStream(string host, string port, int channel, ChannelDeliveryRequirements requirements)
        {
            lock (_connections)
            {
                Connection connection = Connect(host, port);
                return (connection == null) ? null : connection.Stream(channel);
            }
        }

        private Connection Connect(string host, string port)
        {
            Connection connection;
            if (!_connections.TryGetValue(host + ":" + port, out connection))
            {
                try
                {
                    connection = new Connection(new Wire(new TcpClient(host, int.Parse(port))));
                }
                catch (SocketException)
                {
                    return null;
                }
                _connections[host + ":" + port] = connection;
            }
            return connection;
        }
    }

    // A connection to the relay: a reader thread collects frames, and Update hands them to the
    // queues of the streams. The Client's lock guards the streams.
    class Connection
    {
        public readonly Wire Wire;
        public readonly ChannelStream Session;
        private readonly Dictionary<int, ChannelStream> _streams = new Dictionary<int, ChannelStream>();
        private readonly Queue<KeyValuePair<int, byte[]>> _arrived = new Queue<KeyValuePair<int, byte[]>>();

        public Connection(Wire wire)
        {
            Wire = wire;
            int channel;
            byte[] data;
            if (!wire.Read(out channel, out data))
            {
                throw new SocketException();
            }
            SessionMessage joined = (SessionMessage)Wire.Unpack(data);
            Session = new ChannelStream(wire, channel, joined.ClientId);
            Session.Add(joined);
            Wire.Background(delegate
            {
                while (wire.Read(out channel, out data))
                {
                    lock (_arrived)
                    {
                        _arrived.Enqueue(new KeyValuePair<int, byte[]>(channel, data));
                    }
                }
            });
        }

        public ChannelStream Stream(int channel)
        {
            if (!_streams.ContainsKey(channel))
            {
                _streams[channel] = new ChannelStream(Wire, channel, Session.UniqueIdentity);
            }
            return _streams[channel];
        }

        public void Update()
        {
            lock (_arrived)
            {
                while (_arrived.Count > 0)
                {
                    KeyValuePair<int, byte[]> frame = _arrived.Dequeue();
                    ChannelStream stream = (frame.Key == Wire.SessionChannel) ? Session : Stream(frame.Key);
                    stream.Add(Wire.Unpack(frame.Value));
                }
            }
        }
    }

    class ChannelStream : ISessionStream, IObjectStream
    {
        private readonly Wire _wire;
        private readonly int _channel;
        private readonly List<object> _queue = new List<object>();

        public ChannelStream(Wire wire, int channel, int identity)
        {
            _wire = wire;
            _channel = channel;
            UniqueIdentity = identity;
        }

        public int UniqueIdentity { get; private set; }

        public void Add(object message)
        {
            lock (_queue)
            {
                _queue.Add(message);
            }
        }

        public object DequeueMessage(int index)
        {
            lock (_queue)
            {
                if (index >= _queue.Count)
                {
                    return null;
                }
                object message = _queue[index];
                _queue.RemoveAt(index);
                return message;
            }
        }

        SessionMessage ISessionStream.DequeueMessage(int index)
        {
            return (SessionMessage)DequeueMessage(index);
        }

        public void Send(object message)
        {
            _wire.Write(_channel, Wire.Pack(message));
        }
    }
}
