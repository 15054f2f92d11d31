using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALNOVAN.CmdInterface;
using DALNOVAN.Config.Converter;
using SafetyDisplayConfigurator.Communication;
using SafetyDisplayConfigurator.Properties;
using SolarDisplayConfiguratorBase;
using Xunit;

namespace SolarDisplayConfigurator.Tests
{
    /// <summary>
    /// The pages that set the display: network parameters, LED fields, brightness (with its test
    /// against the display) and power saving.
    /// </summary>
    public class DisplaySettingsPagesTests
    {
        /// <summary>
        /// The pages' error and message texts are looked up through this static resource manager,
        /// which the asserts compare against.
        /// </summary>
        public DisplaySettingsPagesTests()
        {
            WizardPageBase.ResManagerMessage = Program.RmMessage;
        }

        [Fact]
        public void NetworkPageShowsTheDisplayValuesRefusesABadAddressAndStoresThem()
        {
            WizardData data = WithDisplay(display => ReadDisplay(display));
            using (var page = new WizPageDisplayEthParam(data, "Network"))
            {
                page.Show();
                TextBox ip = Find<TextBox>(page, "textBoxIpAdr"), gateway = Find<TextBox>(page, "textBoxGateway");
                Assert.Equal("127.0.0.1", ip.Text);
                Assert.Equal("127.0.0.254", gateway.Text);

                // Holding the read object lets Assert.Same prove that a refused Next leaves
                // NetworkParameter unreplaced.
                NetworkParam read = data.NetworkParameter;
                // "300.1.2" has only three parts and an octet above 255.
                ip.Text = "300.1.2";
                // ValidateChildren runs the validating handlers, which set the error text that
                // ErrorOf reads back from the page's error provider.
                page.ValidateChildren();
                Assert.Equal(Program.RmMessage.GetString("strErrInvalidInput"), ErrorOf(page, ip));
                page.UpdateWizardData();
                Assert.False(page.DoNext());
                Assert.Same(read, data.NetworkParameter);

                ip.Text = "127.0.0.9";
                // With DHCP checked, the address, gateway and subnet mask boxes become read-only
                // while DNS stays editable. The address typed before is still stored, alongside
                // Dhcp true.
                Find<CheckBox>(page, "checkBoxDhcp").Checked = true;
                Assert.True(ip.ReadOnly && gateway.ReadOnly && Find<TextBox>(page, "textBoxSubnetMask").ReadOnly);
                Assert.False(Find<TextBox>(page, "textBoxDns").ReadOnly);
                page.UpdateWizardData();
                Assert.True(page.DoNext());
                Assert.Equal("127.0.0.9", data.NetworkParameter.IpAdr);
                Assert.Equal("127.0.0.254", data.NetworkParameter.Gateway);
                Assert.True(data.NetworkParameter.Dhcp);
            }
        }

        [Fact]
        public void LedPageShowsTheFieldsOfTheRelayDeviceAndTogglesThemIntoIt()
        {
            WizardData data = WithDisplay(display => ReadDisplay(display));
            using (var page = new WizPageLedFields(data, "LED"))
            {
                page.Show();
                Label redText = Find<Label>(page, "labelField0");
                Assert.Equal(Program.RmMessage.GetString("strLedFieldRed"), redText.Text);
                // Checks that the label really draws its text, not just that its Text property is
                // set.
                Assert.True(ShowsText(redText));
                Assert.Equal(Program.RmMessage.GetString("strLedFieldGreen"), Find<Label>(page, "labelField1").Text);
                Assert.False(Find<Control>(page, "tabField2").Visible);

                PictureBox red = Find<PictureBox>(page, "pictField0");
                // The state is judged by one pixel at (24, 24) of the shown image. The third
                // assert confirms that this pixel differs between the off and on images, so the
                // comparison can tell them apart.
                Assert.Equal(Resources.LedRedOff.GetPixel(24, 24), ((Bitmap)red.Image).GetPixel(24, 24));
                // Control.OnClick is protected and PictureBox has no PerformClick, so reflection
                // raises Click as a mouse click would.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(red, new object[] { EventArgs.Empty });
                Assert.Equal(Resources.LedRedOn.GetPixel(24, 24), ((Bitmap)red.Image).GetPixel(24, 24));
                Assert.NotEqual(Resources.LedRedOff.GetPixel(24, 24), Resources.LedRedOn.GetPixel(24, 24));

                page.UpdateWizardData();
                Assert.True(page.DoNext());
                // Only the clicked field 0 is on in the stored relay device; field 1 stays off.
                Assert.True(data.RelayDevice.GetRelayState(0));
                Assert.False(data.RelayDevice.GetRelayState(1));
            }
        }

        [Fact]
        public void BrightnessTestSendsTheValueToTheDisplayWithoutSavingAndReportsAMissingDisplay()
        {
            WithDisplay(display =>
            {
                // The seed copy is captured so that a later compare shows the test button changes
                // the running parameters without the display saving them.
                string saved = File.ReadAllText(display.ParamsFile);
                WizardData data = ReadDisplay(display);
                using (var page = new WizPageBrightness(data, "Brightness"))
                {
                    page.Show();
                    Assert.True(Find<CheckBox>(page, "checkBoxBrightnessCtrl").Checked);
                    Assert.False(Find<NumericUpDown>(page, "numericUpDownBrightness").Enabled);
                    // The page's max box is in percent. On the device, 40 percent arrives as 102,
                    // that is 40 × 255 / 100 with no correction.
                    Find<NumericUpDown>(page, "numericUpDownMaxBrightness").Value = 40;

                    Assert.Empty(TestSupport.AnswerMessageBoxes(() => Find<Button>(page, "vistaButtonTestMaxBrightness").PerformClick()));
                    Assert.Equal("102", display.GetParam("DALNOVAN.Out.Brightness.DefIntensity"));
                    // The test also switches the device's automatic brightness off, while the
                    // stored setting below keeps AutoBrightness true.
                    Assert.Equal("false", display.GetParam("DALNOVAN.Out.Brightness.AutoMode"));
                    Assert.Equal(saved, File.ReadAllText(display.ParamsFile));

                    page.UpdateWizardData();
                    // The stored max is the device value 102, not the percent 40.
                    Assert.Equal(102, data.BrightnessParameter.MaxBrightness);
                    Assert.True(data.BrightnessParameter.AutoBrightness);

                    display.Stop();
                    List<string> texts = TestSupport.AnswerMessageBoxes(() => Find<Button>(page, "vistaButtonTestMinBrightness").PerformClick());
                    Assert.Contains(Program.RmMessage.GetString("strErrDispConnect"), Assert.Single(texts));
                }
                // The lambda returns data only because WithDisplay takes a Func; the result is
                // discarded.
                return data;
            });
        }

        [Fact]
        public void PowerSavingPageRefusesEqualStartAndEnd()
        {
            var data = new WizardData { ConfigMode = XCAConfigModeType.Configuration };
            using (var page = new WizPagePowerSavingMode(data, "Power saving"))
            {
                page.Show();
                DateTimePicker start = Find<DateTimePicker>(page, "dateTimeStartTime"), end = Find<DateTimePicker>(page, "dateTimeEndTime");
                // The page's default end time is kept, then the end is set equal to the start to
                // get the refusal, and is restored afterwards.
                DateTime endTime = end.Value;
                end.Value = start.Value;
                bool next = true;
                List<string> texts = TestSupport.AnswerMessageBoxes(() => { page.UpdateWizardData(); next = page.DoNext(); });
                Assert.False(next);
                Assert.Contains(Program.RmMessage.GetString("strErrPowerSaving"), Assert.Single(texts));

                end.Value = endTime;
                page.UpdateWizardData();
                Assert.True(page.DoNext());
                Assert.True(data.StandbyParameter.Enabled);
                // The defaults run across midnight: start 20:15 is 72900 seconds and end 6:45 is
                // 24300 seconds.
                Assert.Equal(20 * 3600 + 15 * 60, data.StandbyParameter.StartTimeSec);
                Assert.Equal(6 * 3600 + 45 * 60, data.StandbyParameter.EndTimeSec);
            }
        }

        /// <summary>
        /// The external correction (display type, -1 = none) replaces the internal one (setting
        /// brightnessCorrection); both are capped at 1. A device value above the corrected range
        /// shows as 100 percent (percent null: that value is only read, never written).
        /// </summary>
        [Theory]
        [InlineData(-1, 1, 50, 128, 50)]
        [InlineData(0.8, 1, 50, 102, 50)]
        [InlineData(-1, 0.5, 50, 64, 50)]
        [InlineData(1.5, 0.5, 100, 255, 100)]
        [InlineData(-1, 2, 20, 51, 20)]
        [InlineData(-1, 0.5, null, 255, 100)]
        public void BrightnessPercentConvertsWithCorrection(double ext, double intern, int? percent, int brightness, int shownPercent)
        {
            // Worked numbers: 50 percent with correction 0.8 gives 50 × 255 × 0.8 / 100 = 102.
            // With correction 1 it gives 127.5, rounded to 128. An external 1.5 or internal 2 is
            // capped at 1, so 20 percent gives 51. In reverse, with correction 0.5 the range ends
            // near 128, so 255 lies above it and shows as 100.
            if (percent.HasValue)
                Assert.Equal(brightness, BrightnessParam.PercentToBrightness(percent.Value, ext, intern));
            Assert.Equal(shownPercent, BrightnessParam.BrightnessToPercent(brightness, ext, intern));
        }

        /// <summary>
        /// Runs the action against a display stand-in on a copy of the V2 seed file.
        /// </summary>
        private static T WithDisplay<T>(Func<DisplayStandIn.DisplayStandIn, T> action)
        {
            // GetTempFileName already creates the file, so File.Copy needs overwrite true. Any
            // Save then writes the copy, not the seed beside the assembly.
            string file = Path.GetTempFileName();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "display-v2.params"), file, true);
            // Port 0 asks the system for free ports. The tests then connect to display.TunnelPort
            // and ConfigPort as they stand after Start.
            var display = new DisplayStandIn.DisplayStandIn(file)
            {
                IpAddress = "127.0.0.1", TunnelPort = 0, ConfigPort = 0, SearchPort = 0, CpuUdpPort = 0, EthUdpPort = 0, ReplyDelayMs = 0
            };
            try
            {
                display.Start();
                return action(display);
            }
            finally
            {
                display.Stop();
                File.Delete(file);
            }
        }

        /// <summary>
        /// The display as the Ethernet search finds it and WizPageSearchEth.DoNext reads it.
        /// </summary>
        private static WizardData ReadDisplay(DisplayStandIn.DisplayStandIn display)
        {
            var found = new EthDisplay(display.CpuVersion, display.IpAddress, "255.0.0.0", display.TunnelPort, display.ConfigPort,
                "127.0.0.254", "127.0.0.53", "", display.MacAddress, false, true, DispDetectionType.Scanned)
            {
                VerCpu = display.CpuVersion,
                VerEth = display.EthVersion
            };
            var data = new WizardData
            {
                DispInterface = DisplayInterfaceType.Ethernet,
                ConfigMode = XCAConfigModeType.Configuration,
                DisplayList = new List<DisplayDevice> { found },
                XC4GlobalParams = XC4GlobalParams.GetGlobalParams(display.CpuVersion)
            };
            Assert.True(CommunicationHandler.DoRequestDisplay(data));
            return data;
        }

        private static T Find<T>(Control page, string name) where T : Control
        {
            // Single throws if the name is missing or used twice anywhere in the page.
            return (T)TestSupport.AllControls(page).Single(c => c.Name == name);
        }

        /// <summary>
        /// Whether the control draws any dark pixel (Mono draws no text in a label lower than its line).
        /// </summary>
        private static bool ShowsText(Control control)
        {
            using (var bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
                // Scans every pixel by one index, taking x = i % width and y = i / width; with
                // width 10, i = 23 is (3, 2). A brightness below 0.5 counts as drawn text.
                return Enumerable.Range(0, bitmap.Width * bitmap.Height).Any(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).GetBrightness() < 0.5);
            }
        }

        private static string ErrorOf(WizardPageBase page, Control control)
        {
            // errorProvider is a private field of WizardPageBase, read by reflection. GetError
            // returns the text set for that control.
            var errorProvider = (ErrorProvider)typeof(WizardPageBase).GetField("errorProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            return errorProvider.GetError(control);
        }
    }
}
