/*
 * Drives the wizard's last page end to end against displays. Read fills a WizardData from the
 * displays through CommunicationHandler.DoRequestDisplay; the test then edits the data, and
 * Transmit presses Next, answers every message box and returns the boxes' texts. Displays are
 * either the wizard's virtual display, whose command files are inspected afterwards, or
 * DisplayStandIn instances on loopback, each running on its own copy of a params file and read
 * back through GetParam. Settings.Default values that a test changes are restored in finally
 * blocks. The ExtReset case runs in a separate AppDomain and hands its results back through domain
 * data, and the generator test calls XCAFactory without any page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DALNOVAN.CmdInterface;
using DALNOVAN.Config.Builder;
using DALNOVAN.Config.Converter;
using DALNOVAN.IO;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.Communication;
using SafetyDisplayConfigurator.XCAType;
using SolarDisplayConfiguratorBase;
using Xunit;
using Settings = SafetyDisplayConfigurator.Properties.Settings;
using StandIn = DisplayStandIn.DisplayStandIn;

namespace SolarDisplayConfigurator.Tests
{
    /// <summary>
    /// The last page's transmit (WizPageConfiguration): virtual display, TCP, several displays, UDP,
    /// and the command groups each mode's CPU generator produces.
    /// </summary>
    public class TransmitTests
    {
        /// <summary>
        /// The pairs cover both parameter sets, and the interface decides whether an Ethernet
        /// command file and an [ETH] section appear.
        /// </summary>
        [Theory]
        [InlineData(DisplayInterfaceType.RS232, "2.05.01")]
        [InlineData(DisplayInterfaceType.Ethernet, "1.03.20")]
        public void VirtualDisplayTransmitWritesTheInputToCpuAndEthLog(DisplayInterfaceType itf, string cpuVer)
        {
            // Settings are shared static state, so the case's CPU version replaces the stored one
            // only until the finally block.
            string oldVer = Settings.Default.virtualCpuVer;
            Settings.Default.virtualCpuVer = cpuVer;
            try
            {
                WizardData.CreateBaseAppDataPath();
                // Old output files are removed so that the File.Exists and content checks below
                // see only this run's writes.
                foreach (string file in new[] { WizardData.CONFIG_FILE_CPU_PATH, WizardData.CONFIG_FILE_ETH_PATH, WizardData.SETTINGS_FILE_PATH })
                    File.Delete(file);
                // The virtual display is taken from a throwaway WizardData that carries only the
                // interface.
                WizardData wd = Read(XCAConfigModeType.Configuration, new WizardData { DispInterface = itf }.VirtualDisplay);
                // Field 0's value reappears in the command file as D0's NoDataText, and
                // MaxBrightness 102 reappears as MaxIntensity.
                wd.DisplayData.Add(0, "4711");
                wd.DisplayData.Add(1, "34");
                wd.BrightnessParameter.MaxBrightness = 102;
                wd.NetworkParameter = new NetworkParam("127.0.0.9", "255.0.0.0", "", "", false);

                // Single requires exactly one box: the success message, which also names the
                // settings file.
                string msg = Transmit(wd, "OK").Single();

                Assert.Contains(Program.RmMessage.GetString("strErrTransmitSettingsSuccess"), msg);
                Assert.Contains(WizardData.SETTINGS_FILE_PATH, msg);
                string[] cpu = File.ReadAllLines(WizardData.CONFIG_FILE_CPU_PATH);
                // The command file is framed by fixed lines: four at the start and three at the
                // end.
                Assert.Equal(new[] { "*****", "Echo off", "Admin off", "Prefix ." }, cpu.Take(4));
                Assert.Equal(new[] { "Save on", "Echo on", "Terminate" }, cpu.Skip(cpu.Length - 3));
                Assert.Contains("Set DALNOVAN.Out.Field.D0.NoDataText \"4711\"", cpu);
                Assert.Contains("Set DALNOVAN.Out.Brightness.MaxIntensity 102", cpu);
                string config = File.ReadAllText(WizardData.SETTINGS_FILE_PATH);
                Assert.StartsWith("[CPU]", config);
                // Only Ethernet adds the [ETH] section and an Ethernet command file that carries
                // the new IP address.
                Assert.Equal(itf == DisplayInterfaceType.Ethernet, config.Contains("[ETH]"));
                Assert.Equal(itf == DisplayInterfaceType.Ethernet, File.Exists(WizardData.CONFIG_FILE_ETH_PATH)
                    && File.ReadAllLines(WizardData.CONFIG_FILE_ETH_PATH).Contains("Set Eth.System.IpAddr 127.0.0.9"));
            }
            finally
            {
                Settings.Default.virtualCpuVer = oldVer;
            }
        }

        [Fact]
        public void StandInOverTcpKeepsTheInputAndAStoppedOneAsksRetryOrCancel()
        {
            using (StandIn display = StartStandIn("display-v2.params", "127.0.0.1", "00:50:C2:8E:00:11"))
            {
                EthDisplay disp = EthDisplayOf(display);
                WizardData wd = Read(XCAConfigModeType.Configuration, disp);
                wd.NetworkParameter = new NetworkParam("127.0.0.1", "255.0.0.0", "", "", false);
                wd.DisplayData.Add(0, "456");
                wd.BrightnessParameter.MaxBrightness = 102;

                Assert.Contains(Program.RmMessage.GetString("strErrTransmitSettingsSuccess"), Transmit(wd, "OK").Single());
                Assert.Equal("456", display.GetParam("DALNOVAN.Out.Field.D0.Conversion.Scf.Offset"));
                // Reading the display again checks that the values survive the trip through the
                // display, not just through WizardData.
                WizardData again = Read(XCAConfigModeType.Configuration, disp);
                Assert.Equal("456", again.DisplayData.Get(0));
                Assert.Equal(102, again.BrightnessParameter.MaxBrightness);

                display.Stop();
                List<string> texts = Transmit(wd, "Cancel");
                Assert.Equal(2, texts.Count);
                Assert.Contains(Program.RmMessage.GetString("strErrDispConnect") + "\r\nIP: 127.0.0.1", texts[0]);
                Assert.Contains(Program.RmMessage.GetString("strErrConfigDisplay") + "\r\nIP: 127.0.0.1", texts[1]);
            }
        }

        [Fact]
        public void RejectedSettingGoesToErrorLogThoughTheEthModuleIsUnreachable()
        {
            // The edit goes into a temporary copy, so the shared params file keeps its
            // MaxIntensity line for the other tests.
            string paramsFile = CopyParams("display-v2.params");
            File.WriteAllLines(paramsFile, File.ReadAllLines(paramsFile).Where(l => !l.StartsWith("DALNOVAN.Out.Brightness.MaxIntensity ")));
            // Binding port 0 yields a free port; stopping the listener right away leaves nothing
            // listening there, so a config port pointed at it cannot be reached.
            var unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            int closedPort = ((IPEndPoint)unused.LocalEndpoint).Port;
            unused.Stop();
            using (StandIn display = StartStandIn(paramsFile, "127.0.0.1", "00:50:C2:8E:00:12"))
            {
                WizardData wd = Read(XCAConfigModeType.Configuration, new WizardData { DispInterface = DisplayInterfaceType.Ethernet }.VirtualDisplay);
                wd.DisplayData.Add(0, "1");
                wd.DisplayData.Add(1, "2");
                wd.DisplayList = new List<DisplayDevice> { EthDisplayOf(display, closedPort) };
                // The error log is cleared so its MaxIntensity entry can only come from this
                // transmit.
                File.Delete(WizardData.ERR_LOG_FILE_PATH);

                List<string> texts = Transmit(wd, "Cancel");

                Assert.Contains(Program.RmMessage.GetString("strErrTransmitSettingsFailed"), texts[0]);
                Assert.Contains("MaxIntensity", File.ReadAllText(WizardData.ERR_LOG_FILE_PATH));
            }
        }

        [Fact]
        public void TwoDisplaysAreConfiguredInOneRunWithProgressPerDisplay()
        {
            using (StandIn first = StartStandIn("display-v2.params", "127.0.0.1", "00:50:C2:8E:00:21"))
            using (StandIn second = StartStandIn("display-v2.params", "127.0.0.1", "00:50:C2:8E:00:22"))
            {
                // Value mode sends only the display fields, which is enough to check that both
                // displays receive field 0.
                WizardData wd = Read(XCAConfigModeType.Value, EthDisplayOf(first), EthDisplayOf(second));
                wd.DisplayData.Add(0, "555");
                List<string> progress = new List<string>();

                // The progress label is sampled every 10 ms, so the same text is captured many
                // times; Distinct reduces it to the two formatted steps, display 1 of 2 and then 2
                // of 2.
                Assert.Contains(Program.RmMessage.GetString("strErrTransmitSettingsSuccess"), Transmit(wd, "OK", progress).Single());
                Assert.Equal("555", first.GetParam("DALNOVAN.Out.Field.D0.Conversion.Scf.Offset"));
                Assert.Equal("555", second.GetParam("DALNOVAN.Out.Field.D0.Conversion.Scf.Offset"));
                string format = Program.RmMessage.GetString("strMsgConfigDispProgress");
                Assert.Equal(new[] { string.Format(format, 1, 2), string.Format(format, 2, 2) }, progress.Distinct());
            }
        }

        [Fact]
        public void EthModuleFrom310IsConfiguredOverUdp()
        {
            string oldAddress = Settings.Default.broadcastAddress;
            Settings.Default.broadcastAddress = "127.0.8.1";
            try
            {
                // With Ethernet version 3.1.0, StartStandIn leaves the UDP ports at the program's
                // own ports.
                using (StandIn display = StartStandIn("display-v2.params", "127.0.8.1", "00:50:C2:8E:00:31", "3.1.0"))
                {
                    EthDisplay disp = EthDisplayOf(display);
                    // From this Ethernet version on, the CPU channel is the UDP broadcast one.
                    Assert.IsType<SolarDisplayConfigurator.DALNOVAN.IO.UdpBroadcastCom>(disp.GetComChannel(ComMode.Cpu));
                    WizardData wd = Read(XCAConfigModeType.Configuration, disp);
                    wd.DisplayData.Add(0, "321");
                    // The fourth NetworkParam argument arrives at the display as
                    // Eth.System.DnsServer.
                    wd.NetworkParameter = new NetworkParam("127.0.8.1", "255.0.0.0", "", "127.0.0.54", false);

                    Assert.Contains(Program.RmMessage.GetString("strErrTransmitSettingsSuccess"), Transmit(wd, "OK").Single());
                    Assert.Equal("321", display.GetParam("DALNOVAN.Out.Field.D0.Conversion.Scf.Offset"));
                    Assert.Equal("127.0.0.54", display.GetParam("Eth.System.DnsServer"));
                }
            }
            finally
            {
                Settings.Default.broadcastAddress = oldAddress;
            }
        }

        /// <summary>
        /// ExtReset has no S0 counter left for a variable line beside counter input 2: Next on the
        /// last page shows the settings classes' refusal, keeps the page usable and sends nothing.
        /// The option is read once per process, so the run has an application domain of its own.
        /// </summary>
        [Fact]
        public void DefinitionTheOptionCannotBuildIsRefusedOnTheLastPageAndNothingIsSent()
        {
            // The new domain uses the same base directory and configuration file, so it loads the
            // same assemblies and settings.
            AppDomain domain = AppDomain.CreateDomain("ExtReset", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
            });
            try
            {
                // DoCallBack takes a static method with no captured state; results come back
                // through SetData and GetData, which is why they are a List<string> and bools.
                domain.DoCallBack(TransmitUnderExtReset);
                string text = Assert.Single((List<string>)domain.GetData("texts"));
                // The refusal shows strErrUserDisplay followed by the settings classes' message
                // about S0 resources.
                Assert.Contains(Program.RmMessage.GetString("strErrUserDisplay") + "\r\nNot enough S0 resources!", text);
                Assert.True((bool)domain.GetData("nextEnabled"));
                Assert.False((bool)domain.GetData("sent"));
            }
            finally
            {
                // Unloading the domain in the finally block discards its static state, including
                // configOption.
                AppDomain.Unload(domain);
            }
        }

        private static void TransmitUnderExtReset()
        {
            // configOption is set inside the new domain before any code there reads it.
            Settings.Default.configOption = "ExtReset";
            // Static fields are per domain, so the resource manager has to be set again here.
            WizardPageBase.ResManagerMessage = Program.RmMessage;
            WizardData.CreateBaseAppDataPath();
            WizardData wd = Read(XCAConfigModeType.Configuration, new WizardData { DispInterface = DisplayInterfaceType.RS232 }.VirtualDisplay);
            // The command file is deleted after Read, so its existence at the end shows whether
            // Next sent anything.
            File.Delete(WizardData.CONFIG_FILE_CPU_PATH);
            // A two-variable display type whose second variable is the one that needs the counter
            // resource.
            wd.DisplayType = new XCADisplayType(2);
            wd.DisplayType.AddVariable(XCAVariableType.AccFreeDays, 4, 0, 0);
            wd.DisplayType.AddVariable(XCAVariableType.LostWorkDays, 4, 1, 2);
            wd.DisplayData.Add(0, "12");
            wd.DisplayData.Add(1, "34");
            using (var page = new WizPageConfiguration(wd, "Configuration"))
            {
                page.Show();
                // DoNext returns false when the definition is refused; the single box is answered
                // with the default OK.
                AppDomain.CurrentDomain.SetData("texts", TestSupport.AnswerMessageBoxes(() => Assert.False(page.DoNext())));
                AppDomain.CurrentDomain.SetData("nextEnabled", TestSupport.Button(page, "buttonNext").Enabled);
                AppDomain.CurrentDomain.SetData("sent", File.Exists(WizardData.CONFIG_FILE_CPU_PATH));
            }
        }

        /// <summary>
        /// Every mode starts with time and date and ends with the extra commands; Configuration adds
        /// the reader settings (Rdr) and display fields, Value only the fields, Configuration and
        /// Brightness the brightness, and standby only where the CPU has power saving (from 2.00.03).
        /// </summary>
        [Theory]
        [InlineData(XCAConfigModeType.Configuration, "2.05.01", true, true, true, true)]
        [InlineData(XCAConfigModeType.Brightness, "2.05.01", false, false, true, true)]
        [InlineData(XCAConfigModeType.Value, "2.05.01", false, true, false, false)]
        [InlineData(XCAConfigModeType.Configuration, "1.03.20", true, true, true, false)]
        [InlineData(XCAConfigModeType.Brightness, "1.03.20", false, false, true, false)]
        [InlineData(XCAConfigModeType.Value, "1.03.20", false, true, false, false)]
        public void GeneratorProducesTheCommandGroupsOfItsMode(XCAConfigModeType mode, string cpuVer,
            bool reader, bool fields, bool brightness, bool standby)
        {
            string oldVer = Settings.Default.virtualCpuVer;
            Settings.Default.virtualCpuVer = cpuVer;
            try
            {
                WizardData wd = Read(mode, new WizardData { DispInterface = DisplayInterfaceType.RS232 }.VirtualDisplay);
                wd.DisplayData.Add(0, "1");
                wd.DisplayData.Add(1, "2");
                // StandbyParameter may be left null by Read; filling it lets standby commands
                // appear where the CPU supports them.
                wd.StandbyParameter = wd.StandbyParameter ?? new StandbyParam();
                // "Ext" is passed as the extra command, which the generator is expected to place
                // last.
                IXC4SettingsGenerator gen = XCAFactory.createXC4CpuSettings(wd, new List<string> { "Ext" });
                gen.Generate();
                List<string> cmds = gen.CmdList.Select(c => c.Content).ToList();

                Assert.StartsWith("Time ", cmds[0]);
                Assert.StartsWith("Date ", cmds[1]);
                Assert.Equal("Ext", cmds.Last());
                Assert.Equal(reader, cmds.Any(c => c.StartsWith("Set DALNOVAN.Rdr.")));
                Assert.Equal(fields, cmds.Any(c => c.StartsWith("Set DALNOVAN.Out.Field.")));
                Assert.Equal(brightness, cmds.Any(c => c.StartsWith("Set DALNOVAN.Out.Brightness.")));
                // Standby appears only for 2.05.01 in Configuration and Brightness modes, as the
                // inline data set out.
                Assert.Equal(standby, cmds.Any(c => c.StartsWith("Set DALNOVAN.Out.Standby")));
            }
            finally
            {
                Settings.Default.virtualCpuVer = oldVer;
            }
        }

        /// <summary>Reads the displays as the search pages do (first display's parameter set).</summary>
        private static WizardData Read(XCAConfigModeType mode, params DisplayDevice[] displays)
        {
            // The interface follows the first display's type, and that display's CPU version picks
            // the one parameter set used for all displays.
            var wd = new WizardData
            {
                ConfigMode = mode,
                DispInterface = displays[0] is EthDisplay ? DisplayInterfaceType.Ethernet : DisplayInterfaceType.RS232,
                DisplayList = displays.ToList(),
                XC4GlobalParams = XC4GlobalParams.GetGlobalParams(displays[0].VerCpu)
            };
            // DoRequestDisplay fills the WizardData from the displays; if it returns false, the
            // test fails here.
            Assert.True(CommunicationHandler.DoRequestDisplay(wd));
            return wd;
        }

        /// <summary>
        /// Presses Next on the last page, answers its message boxes with the button and returns
        /// their texts; the page's progress texts are collected when a list is given.
        /// </summary>
        private static List<string> Transmit(WizardData wd, string button, List<string> progress = null)
        {
            // The page looks up its texts through this static resource manager, so it must be set
            // before the page is built.
            WizardPageBase.ResManagerMessage = Program.RmMessage;
            var answered = new List<string>();
            using (var page = new WizPageConfiguration(wd, "Configuration"))
            using (var watch = new Timer { Interval = 10 })
            {
                // The progress label is looked up by name, and the timer copies its text only
                // while it is visible and a list was given.
                Label label = TestSupport.AllControls(page).OfType<Label>().First(l => l.Name == "labelProgress");
                watch.Tick += (s, e) =>
                {
                    if (progress != null && label.Visible)
                        progress.Add(label.Text);
                };
                page.Show();
                watch.Start();
                // The answered list is passed in so the wait condition sees texts as they arrive
                // while the action is still running.
                return TestSupport.AnswerMessageBoxes(() =>
                {
                    page.DoNext();
                    // DoNext can return before the transmit has finished, so the loop keeps
                    // running until at least one box has been answered and none is open, for up to
                    // 30 seconds.
                    Assert.True(TestSupport.PumpUntil(() => answered.Count > 0
                        && !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name.Contains("MessageBox")), 30000));
                }, button, answered);
            }
        }

        private static string CopyParams(string name)
        {
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".params");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), copy);
            return copy;
        }

        /// <summary>A V2 stand-in on free ports; from Ethernet version 3.1.0 on, UDP config on the program's ports.</summary>
        private static StandIn StartStandIn(string paramsFile, string ip, string mac, string ethVer = "3.0.5")
        {
            var display = new StandIn(Path.IsPathRooted(paramsFile) ? paramsFile : CopyParams(paramsFile))
            {
                EthVersion = ethVer, IpAddress = ip, MacAddress = mac, ReplyDelayMs = 5,
                TunnelPort = 0, ConfigPort = 0, SearchPort = 0
            };
            if (ethVer == "3.0.5")
            {
                display.CpuUdpPort = 0;
                display.EthUdpPort = 0;
            }
            display.Start();
            return display;
        }

        /// <summary>The display as the Ethernet search lists it from the stand-in's answer.</summary>
        private static EthDisplay EthDisplayOf(StandIn display, int configPort = 0)
        {
            return new EthDisplay(display.CpuVersion, display.IpAddress, "255.0.0.0", display.TunnelPort,
                configPort != 0 ? configPort : display.ConfigPort, "", "", "", display.MacAddress, false, true,
                DispDetectionType.Scanned) { VerCpu = display.CpuVersion, VerEth = display.EthVersion };
        }
    }
}
