// Stand-in for the XCA display (XC4 CPU board + Ethernet module), for tests and tries on this
// machine; not the device's firmware.
//
// Command line:  mono DisplayStandIn.exe [options]      (runs until Ctrl+C or SIGTERM)
//   --params <file>        seed file of "name value" lines (see ParamStore.cs); Save writes it back
//   --cpu-version <v>      CPU version, default 2.05.01 (below 2.04 the program uses V1 parameters)
//   --eth-version <v>      Ethernet module version, default 3.0.5 (from 3.1.0 on: UDP config)
//   --ip <addr>            address reported and listened on, default 127.0.0.1
//   --udp-bind <addr>      address the UDP ports bind, default --ip (0.0.0.0: loopback broadcasts)
//   --tunnel-port <n>      TCP, CPU commands, default 8100
//   --config-port <n>      TCP, Ethernet module commands, default 8000
//   --search-port <n>      UDP, search request, default 20000
//   --cpu-udp-port <n>     UDP, CPU config packets, default 20220
//   --eth-udp-port <n>     UDP, Ethernet module config packets, default 20200
//   --mac <hh:..:hh>       MAC address, default 00:50:C2:8E:00:01
//   --id-number <n>        device id (Sys.IdNumber), default: the stored one
//   --delay <ms>           pause before each answer, default 20
// Each request and answer is printed.

using System;
using System.Threading;

namespace DisplayStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var display = new DisplayStandIn { Log = Console.Out };
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string option = args[i];
                    if (option == "--help" || option == "-h")
                    {
                        Console.WriteLine("mono DisplayStandIn.exe [--params file] [--cpu-version v] [--eth-version v] [--ip addr]"
                                          + " [--udp-bind addr] [--tunnel-port n] [--config-port n] [--search-port n]"
                                          + " [--cpu-udp-port n] [--eth-udp-port n] [--mac hh:hh:hh:hh:hh:hh] [--id-number n] [--delay ms]");
                        return 0;
                    }
                    if (i + 1 >= args.Length)
                        throw new ArgumentException(option + " needs a value");
                    string value = args[++i];
                    switch (option)
                    {
                        case "--params": display.ParamsFile = value; break;
                        case "--cpu-version": display.CpuVersion = value; break;
                        case "--eth-version": display.EthVersion = value; break;
                        case "--ip": display.IpAddress = value; break;
                        case "--udp-bind": display.UdpBindAddress = value; break;
                        case "--tunnel-port": display.TunnelPort = int.Parse(value); break;
                        case "--config-port": display.ConfigPort = int.Parse(value); break;
                        case "--search-port": display.SearchPort = int.Parse(value); break;
                        case "--cpu-udp-port": display.CpuUdpPort = int.Parse(value); break;
                        case "--eth-udp-port": display.EthUdpPort = int.Parse(value); break;
                        case "--mac": display.MacAddress = value; break;
                        case "--id-number": display.IdNumber = int.Parse(value); break;
                        case "--delay": display.ReplyDelayMs = int.Parse(value); break;
                        default: throw new ArgumentException("unknown option " + option);
                    }
                }
                if (display.ParamsFile == null)
                    Console.WriteLine("no --params file: the parameter store is empty");
                display.Start();
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is System.IO.IOException
                                      || e is System.Net.Sockets.SocketException || e is OverflowException)
            {
                Console.Error.WriteLine("DisplayStandIn: " + e.Message);
                return 2;
            }

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => display.Stop();
            stop.WaitOne();
            display.Stop();
            return 0;
        }
    }
}
