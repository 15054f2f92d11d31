/*
 * Finds devices by sending broadcast requests through each local IPv4 interface and passing each
 * reply to a pluggable parser. The caller sets the request strings and the parser, then calls
 * StartRequest. A background thread walks the interfaces, and on each one sends the requests and
 * collects replies for Retry rounds. Every reply that parses raises DevResponseEvent, and a single
 * ScanFinishedEvent follows once all interfaces are done. The settings setters refuse changes
 * while that thread is alive, so the worker reads stable values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DALNOVAN.IO
{
    class EthXC4Scanner
    {
        public delegate void DevResponseEventHandler(object sender, BroadcastDevResponseEventArgs e);
        public event DevResponseEventHandler DevResponseEvent;

        public delegate void ScanFinishedEventHandler(object sender, EthScanFinishedEventArgs e);
        public event ScanFinishedEventHandler ScanFinishedEvent;

        /// <summary>
        /// Code page given to Encoding.GetEncoding to turn each request string into bytes.
        /// </summary>
        private const int CODE_PAGE = 437;

        /// <summary>
        /// The local port each interface's UdpClient is bound to; _txPort is the destination port
        /// on the broadcast address.
        /// </summary>
        private int _rxPort;
        private int _txPort;

        private int _retry;
        private int _requestWait;
        private List<string> _broadcastRequest = new List<string>();
        private IBroadcastDevResponseParser _responseParser;

        private Thread _doRequestThread;
        private bool _abortRequest;

        /// <summary>
        /// Number of send, wait and read rounds per interface; it must be at least 1.
        /// </summary>
        public int Retry     
        {
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("Retry");
                if (_doRequestThread != null && _doRequestThread.IsAlive)
                    throw new InvalidOperationException("Retry");
                _retry = value;
            }
            get { return _retry; }
        }

        /// <summary>
        /// Milliseconds to sleep after each round of sends before reading replies; 0 is allowed and
        /// reads only what is already queued.
        /// </summary>
        public int RequestWait
        {
            set {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("RequestWait");
                if (_doRequestThread != null && _doRequestThread.IsAlive)
                    throw new InvalidOperationException("RequestWait");
                _requestWait = value;
            }
            get { return _requestWait; }
        }

        public List<string> BroadcastRequest
        {
            set {
                if (value == null)
                    throw new ArgumentNullException("BroadcastRequest");
                if (_doRequestThread != null && _doRequestThread.IsAlive)
                    throw new InvalidOperationException("BroadcastRequest");
                _broadcastRequest = value; 
            }
            get { return _broadcastRequest; }
        }

        public IBroadcastDevResponseParser ResponseParser
        {
            set {
                 if (value == null)
                    throw new ArgumentNullException("ResponseParser");
                if (_doRequestThread != null && _doRequestThread.IsAlive)
                    throw new InvalidOperationException("ResponseParser");
              
                _responseParser = value; 
            }
            get { return _responseParser; }
        }

        /// <summary>
        /// Cleared at each StartRequest and filled from the worker thread with the interfaces used
        /// and the replies seen.
        /// </summary>
        public List<string> LogMsg { get; private set; }

        public EthXC4Scanner(int rxPort, int txPort)
        {
            if (rxPort <= 0 || txPort <= 0)
                throw new ArgumentOutOfRangeException();
            // Assigning through the properties applies their range checks; _doRequestThread is
            // still null here, so the running-thread checks pass.
            Retry = 3;
            RequestWait = 2000;
            _rxPort = rxPort;
            _txPort = txPort;
            LogMsg = new List<string>();
        }

        private void OnDevResponseEvent(BroadcastDevResponseEventArgs e)
        {
            DevResponseEventHandler del = DevResponseEvent;
            if (del != null)
            {
                del(this, e);
            }
        }

        private void OnRequestDevFinished(EthScanFinishedEventArgs e)
        {
            ScanFinishedEventHandler del = ScanFinishedEvent;
            if (del != null)
            {
                del(this, e);
            }
        }

        public void StopRequest()
        {
            _abortRequest = true;
        }

        /// <summary>
        /// Both BroadcastRequest and ResponseParser must be set first. The worker is a background
        /// thread, so it does not keep the process alive, and both events are raised on that
        /// thread, not the caller's.
        /// </summary>
        public void StartRequest()
        {

            if (BroadcastRequest == null)
                throw new ArgumentNullException("BroadcastRequest");

            if (ResponseParser == null)
                throw new ArgumentNullException("ResponseParser");

            StopRequest();

            LogMsg.Clear();
            _abortRequest = false;
            _doRequestThread = new Thread(new ThreadStart(DoRequestThread));
            _doRequestThread.IsBackground = true;
            _doRequestThread.Start();
        }

        /// <summary>
        /// For each interface that is up, the worker tries its IPv4 addresses in order until one
        /// completes DoRequest without a SocketException. Each failure is logged in the args, and
        /// the next address is tried. StopRequest is checked only after a whole interface is done,
        /// so rounds already under way still run to the end.
        /// </summary>
        private void DoRequestThread()
        {
            EthScanFinishedEventArgs args = new EthScanFinishedEventArgs(EthScanResult.Success);

            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (n.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (UnicastIPAddressInformation ip in n.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            try
                            {
                                DoRequest(ip.Address);
                                break;
                            }
                            catch (SocketException e)
                            {
                                // A single failed address marks the whole scan as Error, even when
                                // other interfaces answered.
                                args.Result = EthScanResult.Error;
                                string sb = $"IP {ip.Address.ToString()}\r\nError {e.ErrorCode}\r\n{e.Message}\r\n";
                                args.ErrMessage.Add(sb);
                            }
                            
                        }
                    }                   
                    if (_abortRequest)
                        break;
                }

               
            }
            
            OnRequestDevFinished(args);
        }


        /// <summary>
        /// Every interface gets the same requests, encoded once per call. With the defaults, Retry
        /// 3 and RequestWait 2000, one interface takes at least about 6 seconds, plus 1 ms per
        /// datagram sent.
        /// </summary>
        private void DoRequest(IPAddress localIp)
        {
            int tries = 0;
            //prepare request
            List<byte[]> data = new List<byte[]>();


            foreach (string s in BroadcastRequest)
            {
                data.Add(Encoding.GetEncoding(CODE_PAGE).GetBytes(s));
            }

            IPEndPoint localEndPoint;

          
            // Binding to the interface's own address makes the broadcast leave through that
            // interface and the replies arrive there. If the port is already bound, a
            // SocketException is thrown here and the caller moves on to the next address.
            localEndPoint = new IPEndPoint(localIp, _rxPort);
            LogMsg.Add($"Request Local Interface {localEndPoint.ToString()}");

            //send request
            using (UdpClient udpClient = new UdpClient(localEndPoint))
            {
                // The broadcast address comes from the application settings; replies may come from
                // any sender, so recvEndPoint starts as Any:0 and is overwritten by each Receive.
                IPEndPoint broadCast = new IPEndPoint(IPAddress.Parse(SafetyDisplayConfigurator.Properties.Settings.Default.broadcastAddress), _txPort);
                IPEndPoint recvEndPoint = new IPEndPoint(IPAddress.Any, 0);

                while (tries < Retry)
                {
                    tries++;

                    foreach (byte[] b in data)
                    {
                        udpClient.Send(b, b.Length, broadCast);
                        Thread.Sleep(1);
                    }

                    Thread.Sleep(RequestWait);

                    // Only datagrams already queued after the wait are read. A device that answers
                    // in every round therefore raises DevResponseEvent once per round, and a reply
                    // that arrives after the last round is never read.
                    while (udpClient.Available > 0)
                    {
                        byte[] rxBytes = udpClient.Receive(ref recvEndPoint);
                        HandleResponse(rxBytes, recvEndPoint);
                    }
                }
            }
        }

        private void HandleResponse(byte[] rxBytes, IPEndPoint iPEndPoint)
        {
            // The single parser instance is shared by all replies, so the remote address is set
            // just before Parse. The parser's Response object is then passed straight to the event
            // handlers.
            ResponseParser.RemoteIpAddr = iPEndPoint.Address.ToString();
            if (ResponseParser.Parse(rxBytes))
            {
                LogMsg.Add($"Response from {iPEndPoint.ToString()} {ResponseParser.Response.Info}");
                OnDevResponseEvent(ResponseParser.Response);
            }
            else
            {
                LogMsg.Add($"Invalid Response from {iPEndPoint.ToString()}");
                LogMsg.Add(ResponseParser.Error);
            }
        }
    }
}
