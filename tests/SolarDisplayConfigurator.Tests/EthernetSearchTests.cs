/*
 * Tests the Ethernet path: the search page, the TCP read of a display typed in by hand, and the
 * parser of search replies. The search test points the broadcastAddress setting at loopback so the
 * page's UDP search reaches a DisplayStandIn. It then checks the listed entry, the scanner log,
 * and adding and removing addresses by hand, and restores the setting afterwards. The read test
 * follows what Next does for a manual display: read the version, rebuild the display list, then
 * read the display. The parser theory edits a valid reply string to show which keys are required
 * and which values are refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DALNOVAN.CmdInterface;
using DALNOVAN.IO;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.Communication;
using SafetyDisplayConfigurator.DALNOVAN.IO;
using SafetyDisplayConfigurator.Properties;
using SolarDisplayConfiguratorBase;
using Xunit;

namespace SolarDisplayConfigurator.Tests
{
    /// <summary>
    /// Ethernet: the search page (UDP search, addresses typed in by hand) and the read of the chosen
    /// display over TCP.
    /// </summary>
    public class EthernetSearchTests
    {
        // Beside the test assembly (CodeBase: xunit runs a shadow copy); a read never saves them.
        private static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(EthernetSearchTests).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// The scanner sends from each IPv4 interface that is up (Mono reports the loopback
        /// interface as Unknown, so this needs one other interface) to broadcastAddress.
        /// </summary>
        [Fact]
        public void SearchPageListsTheStandInTakesValidAddressesAndWritesTheLog()
        {
            // Settings.Default is process-wide, so the old address is restored in finally for
            // later tests.
            string oldAddress = Settings.Default.broadcastAddress;
            // SearchPort keeps its default of 20000, which the log check expects. The seed is used
            // in place because, per Dir, a read never saves it.
            var display = new DisplayStandIn.DisplayStandIn(Path.Combine(Dir, "display-v2.params"))
            {
                IpAddress = "127.0.0.1", MacAddress = "00:50:C2:8E:05:05", TunnelPort = 0, ConfigPort = 0, CpuUdpPort = 0, EthUdpPort = 0
            };
            WizardPageBase.ResManagerMessage = Program.RmMessage;
            var page = new WizPageSearchEth(new WizardData { ConfigMode = XCAConfigModeType.Configuration }, "Search");
            try
            {
                Settings.Default.broadcastAddress = "127.0.0.1";
                display.Start();
                // Start is taken one second early so that a log written just after still counts,
                // even with coarse file times.
                DateTime start = DateTime.Now.AddSeconds(-1);
                ListView list = TestSupport.AllControls(page).OfType<ListView>().Single();
                Button search = TestSupport.AllControls(page).OfType<Button>().Single(b => b.Text == "Search");

                page.Show();
                // Showing the page starts the search without a click. The Search button being
                // enabled again marks the search as finished.
                Assert.True(TestSupport.PumpUntil(() => search.Enabled));
                ListViewItem item = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == display.MacAddress);
                Assert.Equal(new[] { "127.0.0.1", display.MacAddress, "2.05.01", "3.0.5" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.Equal(display.TunnelPort, ((EthDisplay)item.Tag).PortTunnel);
                Assert.True(File.GetLastWriteTime(WizardData.ETH_SCANNER_LOG_FILE_PATH) >= start);
                Assert.Contains("Response from 127.0.0.1:20000", File.ReadAllText(WizardData.ETH_SCANNER_LOG_FILE_PATH));

                TextBox address = TestSupport.AllControls(page).OfType<TextBox>().Single();
                Button add = TestSupport.AllControls(page).OfType<Button>().Single(b => b.Text == "Add");
                string invalid = Program.RmMessage.GetString("strErrIpAddressInvalid");
                // Each address is refused with exactly one message: an octet above 255, only two
                // parts, and an IPv6 address.
                foreach (string wrong in new[] { "300.1.1.1", "10.1", "::1" })
                {
                    address.Text = wrong;
                    Assert.Contains(invalid, TestSupport.AnswerMessageBoxes(add.PerformClick).Single());
                }
                int count = list.Items.Count;
                address.Text = "127.0.0.9";
                Assert.Empty(TestSupport.AnswerMessageBoxes(add.PerformClick));
                // A valid address is appended after the found entries, tagged with Manual
                // detection.
                ListViewItem manual = list.Items[count];
                Assert.Equal(DispDetectionType.Manual, ((EthDisplay)manual.Tag).Detection);

                manual.Selected = true;
                // Removing the selected manual entry brings the list back to its earlier count.
                Assert.Empty(TestSupport.AnswerMessageBoxes(TestSupport.AllControls(page).OfType<Button>().Single(b => b.Text == "Remove").PerformClick));
                Assert.Equal(count, list.Items.Count);
            }
            finally
            {
                page.Close();
                display.Stop();
                Settings.Default.broadcastAddress = oldAddress;
            }
        }

        /// <summary>
        /// A display typed in by hand, as Next of the search page reads it: the CPU version first,
        /// which picks the parameter set, then the display with its network settings.
        /// </summary>
        [Theory]
        [InlineData("display-v1.params", "1.03.20")]
        [InlineData("display-v2.params", "2.05.01")]
        public void ManualDisplayIsReadOverTcp(string paramsFile, string cpuVersion)
        {
            using (var display = new DisplayStandIn.DisplayStandIn(Path.Combine(Dir, paramsFile))
            {
                CpuVersion = cpuVersion, ReplyDelayMs = 0, IpAddress = "127.0.0.1",
                TunnelPort = 0, ConfigPort = 0, SearchPort = 0, CpuUdpPort = 0, EthUdpPort = 0
            })
            {
                display.Start();
                display.SetParam("DALNOVAN.Out.Brightness.MaxIntensity", "100");
                display.SetParam("Eth.System.DefaultGateway", "127.0.0.99");
                var data = new WizardData { ConfigMode = XCAConfigModeType.Configuration, DispInterface = DisplayInterfaceType.Ethernet };
                // Only the address and ports are known, as for an address typed in by hand;
                // versions and MAC stay empty.
                var selected = new List<ListViewItem> { new ListViewItem { Tag = new EthDisplay("", "127.0.0.1", "", display.TunnelPort, display.ConfigPort,
                    "", "", "", "", false, false, DispDetectionType.Manual) } };
                // The list is built once for the version read and again after it, so the second
                // read sees the display with its CPU version.
                WizPageSearchCom.UpdateDisplayList(data, selected);

                List<string> boxes = TestSupport.AnswerMessageBoxes(() =>
                {
                    Assert.True(CommunicationHandler.DoRequestVersion(data));
                    WizPageSearchCom.UpdateDisplayList(data, selected);
                    Assert.True(CommunicationHandler.DoRequestDisplay(data));
                });

                Assert.Empty(boxes);
                Assert.Equal(cpuVersion, data.DisplayList[0].VerCpu);
                // Only 2.05.01 yields the V2 global parameters; 1.03.20 must yield another set.
                Assert.Equal(cpuVersion == "2.05.01", data.XC4GlobalParams is XC4GlobalParamsV2);
                Assert.Equal(2, data.DisplayType.Lines);
                Assert.True(data.BrightnessParameter.AutoBrightness);
                Assert.Equal(100, data.BrightnessParameter.MaxBrightness);
                Assert.Equal("127.0.0.1", data.NetworkParameter.IpAdr);
                Assert.Equal("127.0.0.99", data.NetworkParameter.Gateway);
            }
        }

        [Theory]
        [InlineData("", "", true, "")]
        [InlineData("TcpPortTunnel=8100,TcpPortEthConfig=8000,DefaultGateway=127.0.0.254,DnsServer=127.0.0.53,", "", true, "")]
        [InlineData("Info=PelmetoDeviceSearch,", "", false, "Missing key: info")]
        [InlineData("Info=PelmetoDeviceSearch", "Info=OtherSearch", false, "Invalid response type OtherSearch")]
        [InlineData("MacAddr=00:50:C2:8E:00:01,", "", false, "Missing key: MacAddr")]
        [InlineData("VerCpu=2.05.01,", "", false, "Missing key: VerCpu")]
        [InlineData(",IdNumber=4", "", false, "Missing key: IdNumber")]
        [InlineData("SubnetMask=255.0.0.0", "SubnetMask=255.0.255.0", false, "Invalid value for key SubnetMask")]
        public void SearchReplyNeedsItsKeysAndValidValues(string remove, string insert, bool accepted, string error)
        {
            const string reply = "Info=PelmetoDeviceSearch,IpAddr=127.0.0.1,SubnetMask=255.0.0.0,MacAddr=00:50:C2:8E:00:01,"
                + "TcpPortTunnel=8100,TcpPortEthConfig=8000,DefaultGateway=127.0.0.254,DnsServer=127.0.0.53,"
                + "VerEth=3.0.5,VerCpu=2.05.01,DhcpEnabled=false,AmbientEnabled=true,IdNumber=4";
            // String.Replace throws on an empty old value, so the first case keeps the reply
            // unchanged. The second case shows the ports, gateway and DNS keys are optional.
            string text = remove.Length > 0 ? reply.Replace(remove, insert) : reply;
            var parser = new EthDevSearchResponseParser { RemoteIpAddr = "127.0.0.1" };

            Assert.Equal(accepted, parser.Parse(Encoding.ASCII.GetBytes(text)));
            // In accepted cases the expected text is empty, which any non-null Error contains.
            Assert.Contains(error, parser.Error);
            if (accepted)
            {
                var response = (XC4ScanResponseEventArgs)parser.Response;
                Assert.Equal(new[] { "127.0.0.1", "00:50:C2:8E:00:01", "2.05.01", "3.0.5" },
                    new[] { response.IpAddrEth, response.MacAddrEth, response.VerCpu, response.VerEth });
                // The reply's AmbientEnabled=true must reach the response.
                Assert.True(response.AmbientEnabled);
            }
        }
    }
}
