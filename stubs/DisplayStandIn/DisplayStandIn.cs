// Stand-in for the XCA display (XC4 CPU board + Ethernet module), for tests and tries on this
// machine; not the device's firmware. It speaks the protocol the program speaks
// (notes/protocol.md) on loopback, from a parameter store seeded from a file (ParamStore.cs); the
// command languages are in Commands.cs.
//
// Channels (all ports settable; port 0 picks a free one, the property then holds the real port):
//   TCP  IpAddress:TunnelPort (8100)  CPU command language (the program's tunnel channel)
//   TCP  IpAddress:ConfigPort (8000)  Ethernet module command language
//   UDP  UdpBindAddress:SearchPort (20000)  answers "PelmetoDeviceSearch" to the sender's endpoint
//   UDP  UdpBindAddress:CpuUdpPort (20220), EthUdpPort (20200)  config packets
//        "Id=<n>,Info=PelmetoConfigDALNOVAN,MacAddr=<mac>,Cmd=<command>" for this MAC, answered
//        "Id=<n>,Info=PelmetoConfigXC4Response,MacAddr=<mac>,Resp=<answer with end marker>".
// The program binds its own ports (20100 search, 20230 CPU, 20210 ETH) and sends to a broadcast
// address on the ports above; every answer goes back to the endpoint the request came from.
// Each TCP telegram (one line) is answered after ReplyDelayMs; the stand-in never closes a
// connection first (only Stop does).
//
// UDP binding on Linux: UdpBindAddress defaults to IpAddress. Sockets bound to one address get the
// datagrams sent to that address only, so several stand-ins on 127.0.0.1, 127.0.0.2, ... share the
// same ports, each reached by unicast. Datagrams to the loopback broadcast 127.255.255.255 reach
// only sockets bound to 0.0.0.0: set UdpBindAddress to 0.0.0.0 for that (all sockets use
// ReuseAddress, so several stand-ins can bind 0.0.0.0 together and all get a broadcast; a unicast
// datagram then reaches only one of them). ReuseAddress also lets two stand-ins bind the same
// address and UDP port without an error, so give each stand-in its own IpAddress.
//
// The search reply comes from the settings and the store: IpAddr = IpAddress, MacAddr, VerCpu,
// VerEth, TcpPortTunnel, TcpPortEthConfig, SubnetMask / DhcpEnabled / DefaultGateway / DnsServer /
// DnsServer2 from Eth.System.*, AmbientEnabled from Sys.EnableAmbient, IdNumber from Sys.IdNumber.
// Each time the store is (re)loaded, Eth.System.IpAddr is set to IpAddress and, if IdNumber is
// given, Sys.IdNumber to it: the stand-in cannot move to another address.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace DisplayStandIn
{
    /// <summary>
    /// A stand-in for one XCA display on this machine. Set the properties, then Start(); Stop() or
    /// Dispose() ends it. Start() reads ParamsFile again (the display powering up).
    /// </summary>
    public sealed partial class DisplayStandIn : IDisposable
    {
        public const string SearchRequest = "PelmetoDeviceSearch";
        public const string ConfigInfo = "PelmetoConfigDALNOVAN";
        public const string ConfigResponseInfo = "PelmetoConfigXC4Response";

        private static readonly Encoding Telegram = GetTelegramEncoding();

        private readonly object _sync = new object();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly List<IDisposable> _endpoints = new List<IDisposable>();
        private ParamStore _store = new ParamStore(null);
        private volatile bool _running;
        private volatile int _generation;

        public DisplayStandIn()
        {
        }

        public DisplayStandIn(string paramsFile)
        {
            ParamsFile = paramsFile;
        }

        /// <summary>Seed file ("name value" lines), rewritten by Save on / save. Null: empty store, never saved.</summary>
        public string ParamsFile { get; set; }

        /// <summary>CPU firmware version, e.g. 2.05.01 (below 2.04 the program uses the V1 parameter set).</summary>
        public string CpuVersion { get; set; } = "2.05.01";

        /// <summary>Ethernet module version, e.g. 3.0.5 (from 3.1.0 on the program configures over UDP).</summary>
        public string EthVersion { get; set; } = "3.0.5";

        /// <summary>The address the display reports and its TCP ports listen on.</summary>
        public string IpAddress { get; set; } = "127.0.0.1";

        /// <summary>The address the UDP ports bind; null means IpAddress (0.0.0.0 to get 127.255.255.255 broadcasts).</summary>
        public string UdpBindAddress { get; set; }

        public string MacAddress { get; set; } = "00:50:C2:8E:00:01";

        /// <summary>Device id reported and stored in Sys.IdNumber; null keeps the stored one.</summary>
        public int? IdNumber { get; set; }

        public int TunnelPort { get; set; } = 8100;
        public int ConfigPort { get; set; } = 8000;
        public int SearchPort { get; set; } = 20000;
        public int CpuUdpPort { get; set; } = 20220;
        public int EthUdpPort { get; set; } = 20200;

        /// <summary>Pause before each answer, in ms.</summary>
        public int ReplyDelayMs { get; set; } = 20;

        /// <summary>When set, each request and answer is written here.</summary>
        public TextWriter Log { get; set; }

        public bool IsRunning
        {
            get { return _running; }
        }

        /// <summary>Reads the store and opens all ports; throws if one cannot be opened.</summary>
        public void Start()
        {
            if (_running)
                throw new InvalidOperationException("already running");
            if (!Regex.IsMatch(MacAddress ?? "", "^[0-9A-Fa-f]{2}(:[0-9A-Fa-f]{2}){5}$"))
                throw new ArgumentException("MacAddress must be hh:hh:hh:hh:hh:hh");

            lock (_sync)
            {
                _store = new ParamStore(ParamsFile);
                _clockOffset = TimeSpan.Zero;
                ApplyOverrides(Section.Admin, Section.Eth);
            }

            _generation++;
            _running = true;
            try
            {
                IPAddress ip = IPAddress.Parse(IpAddress);
                IPAddress udpIp = IPAddress.Parse(UdpBindAddress ?? IpAddress);
                TunnelPort = Listen(ip, TunnelPort, "tunnel", false);
                ConfigPort = Listen(ip, ConfigPort, "config", true);
                SearchPort = BindUdp(udpIp, SearchPort, "search", SearchReplyTo);
                var udpCpu = new CpuSession();
                CpuUdpPort = BindUdp(udpIp, CpuUdpPort, "udp-cpu", text => ConfigReplyTo(text, "udp-cpu", cmd => RunCpu(cmd, udpCpu)));
                EthUdpPort = BindUdp(udpIp, EthUdpPort, "udp-eth", text => ConfigReplyTo(text, "udp-eth", RunEth));
            }
            catch
            {
                Stop();
                throw;
            }
            Trace("-", "display " + IpAddress + " " + MacAddress + " up: tunnel " + TunnelPort + ", config " + ConfigPort
                       + ", udp " + (UdpBindAddress ?? IpAddress) + " search " + SearchPort + " cpu " + CpuUdpPort + " eth " + EthUdpPort);
        }

        /// <summary>Closes all ports and connections; unsaved changes are lost.</summary>
        public void Stop()
        {
            _running = false;
            lock (_endpoints)
            {
                foreach (IDisposable endpoint in _endpoints)
                    endpoint.Dispose();
                _endpoints.Clear();
            }
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                    client.Close();
                _clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Working value of a parameter (what Get / Sys / eth Get answer), or null.</summary>
        public string GetParam(string name)
        {
            lock (_sync)
                return _store.Get(name);
        }

        /// <summary>Changes (or adds) a working value directly, as if set on the device.</summary>
        public void SetParam(string name, string value)
        {
            lock (_sync)
                _store.Put(name, value);
        }

        /// <summary>What `Show Out line` shows (without the quotes), or null if there is no such line.</summary>
        public string RenderLine(int line)
        {
            lock (_sync)
                return Render(line);
        }

        /// <summary>The answer to the UDP search request.</summary>
        public string SearchReply()
        {
            lock (_sync)
            {
                var items = new List<string>
                {
                    "Info=" + SearchRequest,
                    "IpAddr=" + IpAddress,
                    "SubnetMask=" + Stored("Eth.System.SubnetMask", "255.0.0.0"),
                    "MacAddr=" + MacAddress,
                    "TcpPortTunnel=" + TunnelPort,
                    "TcpPortEthConfig=" + ConfigPort,
                };
                // Empty optional items are left out: the program's parser rejects "key=".
                foreach (string key in new[] { "DefaultGateway", "DnsServer", "DnsServer2" })
                {
                    string value = Stored("Eth.System." + key, "");
                    if (value.Length > 0)
                        items.Add(key + "=" + value);
                }
                items.Add("VerEth=" + EthVersion);
                items.Add("VerCpu=" + CpuVersion);
                items.Add("DhcpEnabled=" + Bool(Stored("Eth.System.DhcpEnabled", "false")));
                items.Add("AmbientEnabled=" + Bool(Stored("Sys.EnableAmbient", "false")));
                items.Add("IdNumber=" + Stored("Sys.IdNumber", "1"));
                return string.Join(",", items);
            }
        }

        private void ApplyOverrides(params Section[] sections)
        {
            if (sections.Contains(Section.Eth) && _store.Get("Eth.System.IpAddr") != null)
                _store.Put("Eth.System.IpAddr", IpAddress);
            if (sections.Contains(Section.Admin) && IdNumber.HasValue)
                _store.Put("Sys.IdNumber", IdNumber.Value.ToString());
        }

        /// <summary>True while the Start() that began a worker loop is still the current one.</summary>
        private bool Current(int generation)
        {
            return _running && generation == _generation;
        }

        private string Stored(string name, string fallback)
        {
            string value = _store.Get(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static string Bool(string value)
        {
            return value.Equals("true", StringComparison.OrdinalIgnoreCase) ? "true" : "false";
        }

        // ---- TCP ----------------------------------------------------------------------------

        private int Listen(IPAddress ip, int port, string tag, bool eth)
        {
            var listener = new TcpListener(ip, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            lock (_endpoints)
                _endpoints.Add(new Closer(listener.Stop));
            int generation = _generation;
            StartThread(() => AcceptLoop(listener, tag, eth, generation), tag);
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void AcceptLoop(TcpListener listener, string tag, bool eth, int generation)
        {
            while (Current(generation))
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                lock (_clients)
                    _clients.Add(client);
                StartThread(() => Serve(client, tag, eth), tag);
            }
        }

        private void Serve(TcpClient client, string tag, bool eth)
        {
            var session = new CpuSession();
            var pending = new StringBuilder();
            var buffer = new byte[1024];
            try
            {
                NetworkStream stream = client.GetStream();
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(Telegram.GetString(buffer, 0, count));
                    string line;
                    while ((line = TakeLine(pending)) != null)
                    {
                        if (line.Length == 0)
                            continue;
                        Thread.Sleep(ReplyDelayMs);
                        string answer = Answer(tag, line, eth ? (Func<string, string>)RunEth : cmd => RunCpu(cmd, session));
                        byte[] bytes = Telegram.GetBytes(answer);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
            finally
            {
                client.Close();
                lock (_clients)
                    _clients.Remove(client);
            }
        }

        /// <summary>Removes and returns the first complete line (without CR LF), or null.</summary>
        private static string TakeLine(StringBuilder pending)
        {
            string text = pending.ToString();
            int end = text.IndexOf('\n');
            if (end < 0)
                return null;
            pending.Remove(0, end + 1);
            return text.Substring(0, end).TrimEnd('\r');
        }

        // ---- UDP ----------------------------------------------------------------------------

        private int BindUdp(IPAddress ip, int port, string tag, Func<string, string> reply)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            lock (_endpoints)
                _endpoints.Add(socket);
            socket.Bind(new IPEndPoint(ip, port));
            int generation = _generation;
            StartThread(() => ReceiveLoop(socket, reply, generation), tag);
            return ((IPEndPoint)socket.LocalEndPoint).Port;
        }

        private void ReceiveLoop(Socket socket, Func<string, string> reply, int generation)
        {
            var buffer = new byte[65536];
            while (Current(generation))
            {
                EndPoint sender = new IPEndPoint(System.Net.IPAddress.Any, 0);
                int count;
                try
                {
                    count = socket.ReceiveFrom(buffer, ref sender);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    if (!Current(generation))
                        return;
                    continue;
                }
                string answer = reply(Telegram.GetString(buffer, 0, count));
                if (answer == null)
                    continue;
                try
                {
                    socket.SendTo(Telegram.GetBytes(answer), sender);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                }
            }
        }

        private string SearchReplyTo(string request)
        {
            if (request.Trim('\0', '\r', '\n', ' ') != SearchRequest)
                return null;
            Trace("search", "<- " + SearchRequest);
            string reply = SearchReply();
            Trace("search", "-> " + reply);
            return reply;
        }

        /// <summary>Answers a config packet for this MAC; other packets get no answer.</summary>
        private string ConfigReplyTo(string packet, string tag, Func<string, string> run)
        {
            // Cmd is the last item and its text may hold any character, so it is cut off first.
            int cmdAt = packet.IndexOf(",Cmd=", StringComparison.Ordinal) + 1;
            if (cmdAt == 0 && !packet.StartsWith("Cmd=", StringComparison.Ordinal))
                return null;

            var items = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string item in packet.Substring(0, cmdAt).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = item.IndexOf('=');
                if (eq > 0)
                    items[item.Substring(0, eq).Trim()] = item.Substring(eq + 1).Trim();
            }
            string info, mac, id;
            if (!items.TryGetValue("Info", out info) || info != ConfigInfo)
                return null;
            if (!items.TryGetValue("MacAddr", out mac) || !mac.Equals(MacAddress, StringComparison.OrdinalIgnoreCase))
                return null;

            string command = packet.Substring(cmdAt + "Cmd=".Length);
            int end = command.IndexOfAny(new[] { '\r', '\n' });
            if (end >= 0)
                command = command.Substring(0, end);
            if (command.Trim().Length == 0)
                return null;

            Thread.Sleep(ReplyDelayMs);
            string answer = Answer(tag, command, run);
            string head = items.TryGetValue("Id", out id) && id.Length > 0 ? "Id=" + id + "," : "";
            return head + "Info=" + ConfigResponseInfo + ",MacAddr=" + mac + ",Resp=" + answer;
        }

        // ---- common ---------------------------------------------------------------------------

        private string Answer(string tag, string line, Func<string, string> run)
        {
            string answer;
            lock (_sync)
                answer = run(line);
            Trace(tag, "<- " + line);
            Trace(tag, "-> " + Visible(answer));
            return answer;
        }

        private void Trace(string tag, string text)
        {
            TextWriter log = Log;
            if (log == null)
                return;
            lock (log)
                log.WriteLine("[" + IpAddress + " " + tag + "] " + text);
        }

        private static string Visible(string text)
        {
            return text.Replace("\r", "\\r").Replace("\n", "\\n").Replace("\x04", "\\x04");
        }

        private static void StartThread(ThreadStart body, string tag)
        {
            new Thread(body) { IsBackground = true, Name = "DisplayStandIn " + tag }.Start();
        }

        private static Encoding GetTelegramEncoding()
        {
            try
            {
                return Encoding.GetEncoding(437);
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException)
            {
                return Encoding.GetEncoding(28591);
            }
        }

        private sealed class Closer : IDisposable
        {
            private readonly Action _close;

            public Closer(Action close)
            {
                _close = close;
            }

            public void Dispose()
            {
                _close();
            }
        }
    }
}
