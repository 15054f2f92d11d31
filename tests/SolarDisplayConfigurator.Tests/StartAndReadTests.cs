/*
 * Drives the wizard's first pages and its read of the virtual display. StartWizard builds the same
 * page set Program.Main would, calling Program's private setup methods by reflection, and fills
 * the static WizardPageBase title, logo, About dialog and message resources that every page
 * shares; Dispose clears the logo and dialog again after each test. Tests either show the first
 * page and pump messages until it is ready, or skip showing and call page methods directly.
 * ChainAfter walks the NextPage links into a short-name string that each chain test compares with
 * its expected order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DALNOVAN.CmdInterface;
using DALNOVAN.Config.Converter;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.Properties;
using SafetyDisplayConfigurator.XCAType;
using SolarDisplayConfiguratorBase;
using SolarDisplayConfiguratorBase.DOALibrary;
using Xunit;

namespace SolarDisplayConfigurator.Tests
{
    /// <summary>
    /// Start of the wizard, the mode and interface pages, and the read of the (virtual) display on
    /// Next of the serial search page.
    /// </summary>
    public class StartAndReadTests : IDisposable
    {
        /// <summary>
        /// The last page to close disposes the shared logo and About dialog: later tests must not paint them.
        /// </summary>
        public void Dispose()
        {
            // xUnit disposes the test class instance after each test, so these statics are empty
            // again before the next StartWizard sets them.
            WizardPageBase.Logo = null;
            WizardPageBase.AboutDialog = null;
        }

        [Fact]
        public void StartShowsModePageWithTitleInfoHelpAndCancelEndsTheWizard()
        {
            // With show true the first page goes through ShowFirstPage, so it really appears and
            // gets focus handling.
            WizardApplicationContext context = StartWizard(out WizardData data, true);
            bool ended = false;
            // ThreadExit of the application context is the only signal that Cancel ended the
            // wizard; the flag lets the test wait for it.
            context.ThreadExit += (s, e) => ended = true;
            WizardPageBase page = context.FindPage(typeof(WizPageConfigModeXCA));
            Assert.True(TestSupport.PumpUntil(() => page.Visible && page.IsPageValid));
            // The title must end in a version of the form V1.02.003: one or more digits, then
            // exactly two, then exactly three.
            Assert.Matches("^Pelmeto " + Regex.Escape(Program.RmMessage.GetString("strAppName")) + @" V\d+\.\d\d\.\d\d\d$", page.Text);
            // Only visible step labels count, taken top to bottom, so the steps list must show
            // exactly these two captions in this order.
            Assert.Equal(new[] { "strStepConfigMode", "strStepDisplayInterface" }.Select(Program.RmMessage.GetString),
                TestSupport.AllControls(page).OfType<DOATransparentLabel>().Where(l => l.Visible).OrderBy(l => l.Top).Select(l => l.Caption));

            // A page that goes while others are open leaves the shared logo and About dialog to them.
            context.FindPage(typeof(WizPageInterface)).Dispose();
            string aboutTitle = null;
            // The assertion after the click needs the title already recorded, so the dialog is
            // closed from timer ticks that run while the click is still in progress; each tick
            // checks for a visible About dialog every 100 ms.
            var closeAbout = new Timer { Interval = 100 };
            closeAbout.Tick += (s, e) =>
            {
                AboutDialog about = Application.OpenForms.OfType<AboutDialog>().FirstOrDefault(f => f.Visible);
                if (about == null)
                    return;
                aboutTitle = about.Text;
                about.Close();
            };
            closeAbout.Start();
            TestSupport.Button(page, "buttonInfo").PerformClick();
            // Stopping the timer as soon as the click returns keeps later ticks from closing
            // dialogs of other steps.
            closeAbout.Dispose();
            Assert.Equal(page.Text, aboutTitle);

            // With no viewer (xdg-open out of reach) Help names the file it could not open.
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", "");
            List<string> boxes = TestSupport.AnswerMessageBoxes(() => TestSupport.Button(page, "buttonHelp").PerformClick());
            // PATH is put back before any assertion, so a failing check below does not leave the
            // process without it.
            Environment.SetEnvironmentVariable("PATH", path);
            string errOpenFile = Program.RmMessage.GetString("strErrOpenFile");
            // The message has a {0} slot for the file name, which varies; only the text before the
            // slot is compared.
            Assert.Contains(boxes, b => b.Contains(errOpenFile.Substring(0, errOpenFile.IndexOf("{0}"))));

            TestSupport.Button(page, "buttonCancel").PerformClick();
            Assert.True(TestSupport.PumpUntil(() => ended, 5000));
            // After Cancel no wizard page may stay open, and the last page to close must have
            // disposed the shared About dialog.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is WizardPageBase);
            Assert.True(WizardPageBase.AboutDialog.IsDisposed);
        }

        [Fact]
        public void MessageResourceHoldsEveryKeyTheCodeReads()
        {
            // SourceDir is this file's folder when it was built; two levels up and into src
            // reaches the program's sources.
            string src = Path.GetFullPath(Path.Combine(SourceDir(), "../../src"));
            // Only literal keys of the form GetString("strName") are found by the pattern, so keys
            // built at run time, strVarType_ plus each enum name, are added by hand.
            var keys = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetString\\(\"(str\\w+)\"\\)").Cast<Match>())
                .Select(m => m.Groups[1].Value)
                .Concat(Enum.GetNames(typeof(XCAVariableType)).Select(n => "strVarType_" + n))
                .Distinct().ToList();
            // A floor of 60 keys keeps a wrong or empty source path from passing with nothing
            // checked; src is shown as the failure message.
            Assert.True(keys.Count > 60, src);
            Assert.DoesNotContain(keys, k => string.IsNullOrEmpty(Program.RmMessage.GetString(k)));
        }

        [Fact]
        public void ModePageGatesNextWritesConfigModeAndBackReturnsToIt()
        {
            WizardApplicationContext context = StartWizard(out WizardData data, true);
            WizardPageBase modePage = context.FindPage(typeof(WizPageConfigModeXCA));
            WizardPageBase interfacePage = context.FindPage(typeof(WizPageInterface));
            try
            {
                Assert.True(TestSupport.PumpUntil(() => modePage.IsPageValid));
                // Next stays disabled until a mode radio button is chosen.
                Assert.False(TestSupport.Button(modePage, "buttonNext").Enabled);

                RadioButton brightness = TestSupport.AllControls(modePage).OfType<RadioButton>().Single(r => r.Text == "Brightness");
                brightness.Checked = true;
                Assert.True(TestSupport.Button(modePage, "buttonNext").Enabled);
                TestSupport.Button(modePage, "buttonNext").PerformClick();
                // Pressing Next writes the chosen mode into the shared WizardData before the page
                // changes.
                Assert.Equal(XCAConfigModeType.Brightness, data.ConfigMode);
                Assert.True(TestSupport.PumpUntil(() => interfacePage.IsPageValid && !modePage.Visible));

                TestSupport.Button(interfacePage, "buttonBack").PerformClick();
                Assert.True(TestSupport.PumpUntil(() => modePage.IsPageValid && !interfacePage.Visible));
                // Back returns to the same page instance, so the earlier choice is still checked.
                Assert.True(brightness.Checked);
            }
            finally
            {
                // Closing the mode page in finally ends the wizard's pages even when an assertion
                // fails.
                modePage.Close();
            }
        }

        [Theory]
        [InlineData(XCAConfigModeType.Configuration, "radioButtonEth", "SearchEth DisplayEthParam Define Brightness Configuration")]
        [InlineData(XCAConfigModeType.Brightness, "radioButtonEth", "SearchEth Brightness Configuration")]
        [InlineData(XCAConfigModeType.Value, "radioButtonEth", "SearchEth Define Configuration")]
        [InlineData(XCAConfigModeType.Configuration, "radioButtonRS232", "SearchCom Define Brightness Configuration")]
        [InlineData(XCAConfigModeType.Brightness, "radioButtonRS232", "SearchCom Brightness Configuration")]
        [InlineData(XCAConfigModeType.Value, "radioButtonRS232", "SearchCom Define Configuration")]
        public void InterfacePageChainsTheSearchPageAndTheModesPages(XCAConfigModeType mode, string radio, string chain)
        {
            // Without showing, the chain is set directly on the mode page, so the interface page
            // can be driven by calls alone.
            WizardApplicationContext context = StartWizard(out WizardData data, false);
            WizardPageBase interfacePage = context.FindPage(typeof(WizPageInterface));
            data.ConfigMode = mode;

            ((RadioButton)TestSupport.AllControls(interfacePage).Single(c => c.Name == radio)).Checked = true;
            interfacePage.SetPageValid(true);
            // UpdateWizardData builds the chain from the chosen radio and ConfigMode; for example
            // Ethernet with Brightness gives SearchEth Brightness Configuration, and only Ethernet
            // in Configuration mode adds DisplayEthParam.
            interfacePage.UpdateWizardData();

            Assert.Equal(chain, ChainAfter(interfacePage));
            Assert.Same(context.FindPage(typeof(WizPageConfigModeXCA)), interfacePage.PrevPage);
            // The new next page must link back to the interface page, so Back from it works.
            Assert.Same(interfacePage, interfacePage.NextPage.PrevPage);
            Assert.Equal(radio == "radioButtonEth" ? DisplayInterfaceType.Ethernet : DisplayInterfaceType.RS232, data.DispInterface);
        }

        [Theory]
        [InlineData("1.03.20", XCAConfigModeType.Configuration, "Define LedFields Brightness Configuration")]
        [InlineData("2.05.01", XCAConfigModeType.Configuration, "Define LedFields Brightness PowerSavingMode Configuration")]
        [InlineData("2.05.01", XCAConfigModeType.Brightness, "Brightness PowerSavingMode Configuration")]
        [InlineData("1.03.20", XCAConfigModeType.Value, "Define LedFields Configuration")]
        public void NextOnSearchComReadsTheVirtualDisplayAndChainsItsPages(string cpuVersion, XCAConfigModeType mode, string chain)
        {
            // Settings.Default is shared by all tests, so the virtual CPU version is put back in
            // finally.
            string oldVersion = Settings.Default.virtualCpuVer;
            try
            {
                Settings.Default.virtualCpuVer = cpuVersion;
                WizardApplicationContext context = StartWizard(out WizardData data, false);
                WizardPageBase searchPage = context.FindPage(typeof(WizPageSearchCom));
                data.ConfigMode = mode;
                data.DispInterface = DisplayInterfaceType.RS232;
                // The one list entry carries the virtual display as its Tag, so the search reads
                // it instead of a serial port.
                WizPageSearchCom.UpdateDisplayList(data, new List<ListViewItem> { new ListViewItem { Tag = data.VirtualDisplay } });
                // One second back from now allows for coarse file time stamps in the log check
                // below.
                DateTime start = DateTime.Now.AddSeconds(-1);

                bool next = false;
                List<string> boxes = TestSupport.AnswerMessageBoxes(() =>
                    next = WizPageSearchCom.DoNextSearch(searchPage, data, new Type[0]));

                // Next must succeed and raise no message box, since collected box texts would mean
                // an error during the read.
                Assert.True(next);
                Assert.Empty(boxes);
                Assert.Equal(chain, ChainAfter(searchPage));
                // Version 2.05.01 reads V2 global parameters and a standby parameter and adds the
                // PowerSavingMode page; 1.03.20 gets none of these.
                Assert.Equal(cpuVersion == "2.05.01", data.XC4GlobalParams is XC4GlobalParamsV2);
                Assert.Equal(2, data.DisplayType.Lines);
                Assert.NotNull(data.DisplayType.GetVariable(1));
                Assert.NotNull(data.DisplayData);
                Assert.True(data.BrightnessParameter.AutoBrightness);
                Assert.NotNull(data.RelayDevice);
                Assert.Equal(cpuVersion == "2.05.01", data.StandbyParameter != null);
                // The read must rewrite the parameter log, and the log must hold at least the
                // admin parameter Sys.NumOfCells.N0.
                Assert.True(File.GetLastWriteTime(WizardData.PARAM_LOG_FILE_PATH) >= start);
                Assert.Contains("Sys.NumOfCells.N0", File.ReadAllText(WizardData.PARAM_LOG_FILE_PATH));
            }
            finally
            {
                Settings.Default.virtualCpuVer = oldVersion;
            }
        }

        [Fact]
        public void SearchComDropsTheDefinePageWithoutLinesAndAddsLedFieldsOnlyForRelays()
        {
            WizardApplicationContext context = StartWizard(out WizardData data, false);
            WizardPageBase searchPage = context.FindPage(typeof(WizPageSearchCom));
            // SetNextPageChain is private and static, so it is reached by reflection to test the
            // chain rules without reading a display.
            MethodInfo setNextPageChain = typeof(WizPageSearchCom).GetMethod("SetNextPageChain", BindingFlags.NonPublic | BindingFlags.Static);
            data.ConfigMode = XCAConfigModeType.Configuration;
            data.DisplayList = new List<DisplayDevice> { new SerialDisplay("2.05.01", "COM1", 9600, true, DispDetectionType.Scanned) };
            data.TimeValue = new DateTimeValue();

            data.DisplayType = new XCADisplayType(0);
            data.RelayDevice = new RelayDevice();
            setNextPageChain.Invoke(null, new object[] { searchPage, data, new Type[0] });
            // A display type with zero lines drops Define, and a relay device adds LedFields.
            Assert.Equal("LedFields Brightness PowerSavingMode Configuration", ChainAfter(searchPage));

            data.DisplayType = new XCADisplayType(2);
            data.RelayDevice = null;
            setNextPageChain.Invoke(null, new object[] { searchPage, data, new Type[0] });
            // Two lines and no relay device give the opposite: Define is kept and LedFields is
            // left out.
            Assert.Equal("Define Brightness PowerSavingMode Configuration", ChainAfter(searchPage));
        }

        /// <summary>
        /// Builds the wizard as Program.Main does; shows the first page when asked.
        /// </summary>
        private static WizardApplicationContext StartWizard(out WizardData data, bool show)
        {
            // Chain parts and the app data folder are set up first, as the pages and the parameter
            // log depend on them.
            XCAChainDef.InitChainParts();
            WizardData.CreateBaseAppDataPath();
            // getVersion is private in Program, so the title is built by reflection the same way
            // Program builds it.
            WizardPageBase.Title = "Pelmeto " + Program.RmMessage.GetString("strAppName") + " "
                + typeof(Program).GetMethod("getVersion", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            WizardPageBase.Logo = Resources.PelmetoLogo_rgb_181x63;
            WizardPageBase.AboutDialog = new AboutDialog { VersionInfo = XCAFactory.GetOptionInfo() };
            WizardPageBase.ResManagerMessage = Program.RmMessage;

            data = new WizardData();
            var context = new WizardApplicationContext();
            // InitWizPages creates every page into the context; FindPage can only find them after
            // this call.
            typeof(Program).GetMethod("InitWizPages", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { context, data, Program.RmMessage });
            if (show)
                typeof(Program).GetMethod("ShowFirstPage", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { context, data });
            else
                context.FindPage(typeof(WizPageConfigModeXCA)).SetPageChain(XCAChainDef.ChainPartInitial, 1, null, null);
            return context;
        }

        /// <summary>
        /// The pages after the given one, by NextPage, as short names ("Define" for the define page
        /// of the option).
        /// </summary>
        private static string ChainAfter(WizardPageBase page)
        {
            var names = new List<string>();
            for (WizardPageBase next = page.NextPage; next != null; next = next.NextPage)
                names.Add(next.GetType() == XCAFactory.WizPageDefineXCADisp ? "Define" : next.GetType().Name.Replace("WizPage", ""));
            return string.Join(" ", names);
        }

        private static string SourceDir([CallerFilePath] string file = "")
        {
            // CallerFilePath is filled in at compile time with the caller's source path, so this
            // works only where the sources still are.
            return Path.GetDirectoryName(file);
        }
    }
}
