/*
 * Tests the define-display wizard pages and the converters that turn a page's stored lines into
 * command strings for the display. Each test first builds WizardData with ReadDisplay, as a read
 * would leave it. It then opens the page that NewPage picks for the option string and fills in or
 * pre-fills the lines. Next is taken in wizard order: UpdateWizardData, then DoNext. The first
 * theory passes the same data to the converter from NewConverter, which picks V1 or V2 by the
 * handler type that the CPU version yields. Message texts are looked up through the resource
 * manager set in the constructor, so error checks compare localized strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALNOVAN.AppData;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using SafetyDisplayConfigurator;
using SafetyDisplayConfigurator.XCAType;
using SafetyDisplayConfigurator.XCAType.V1;
using SafetyDisplayConfigurator.XCAType.V2;
using SolarDisplayConfiguratorBase;
using Xunit;

namespace SolarDisplayConfigurator.Tests
{
    /// <summary>
    /// The define-display page of each option (configOption) and the option's converter that turns
    /// its lines into the display's D-field commands; the page's refusals.
    /// </summary>
    public class DefineDisplayTests
    {
        /// <summary>
        /// xunit makes a new instance for each test, so each one sets the static message resource
        /// manager. The pages then look up the same texts that the asserts read from
        /// Program.RmMessage.
        /// </summary>
        public DefineDisplayTests()
        {
            WizardPageBase.ResManagerMessage = Program.RmMessage;
        }

        /// <summary>
        /// Line 1 counts (a counter or variable source), line 2 is an option-specific second type;
        /// the user sets both on the page, Next stores them, the converter writes them.
        /// </summary>
        [Theory]
        [InlineData("default", "2.05.01", 1, "12", XCAVariableType.AccFreeRec, 3, "7", new[] {
            "S0 setup 0 12", "Set DALNOVAN.Out.Field.D0.InputChannel 1", "Set DALNOVAN.Out.Field.D1.Comment 2;-1",
            "Set DALNOVAN.Out.Field.D1.InputChannel 3", "Set DALNOVAN.Rdr.Calc.F0.Value 7" })]
        [InlineData("ExtReset", "1.03.20", 1, "12", XCAVariableType.AccCount, 0, "3", new[] {
            "S0 setup 0 12", "Set DALNOVAN.Out.Field.D0.InputChannel 1", "Set DALNOVAN.Out.Field.D1.Comment 1;-1",
            "Set DALNOVAN.Out.Field.D1.Conversion.Scf.Offset 3", "Set DALNOVAN.Out.Field.D1.InputChannel 0" })]
        [InlineData("CoupledExtReset", "2.05.01", 2, "12", XCAVariableType.AccDateUltraShort, -1, "24.12", new[] {
            "S0 setup 1 12", "Set DALNOVAN.Out.Field.D0.InputChannel 2", "Set DALNOVAN.Out.Field.D1.Comment 12;-1",
            "Set DALNOVAN.Out.Field.D1.Conversion.DotMask 2", "Set DALNOVAN.Out.Field.D1.InvalidValue 2412" })]
        // An empty date passes the validator and leaves the line unset.
        [InlineData("SumCounterExtReset", "1.03.20", 2, "12", XCAVariableType.AccDateUltraShort, -1, "", new[] {
            "S0 setup 0 12", "S0 setup 1 0", "Set DALNOVAN.Out.Field.D0.InputChannel 2", "Set DALNOVAN.Out.Field.D1.Comment 12;-1",
            "Set DALNOVAN.Out.Field.D1.NoDataText \"\"", "Set DALNOVAN.Out.Field.D1.InvalidValue 0x80000000" })]
        public void PageStoresTheLinesAndTheConverterWritesThemAsDFieldCommands(string option, string cpuVersion,
            int source1, string value1, XCAVariableType type2, int source2, string value2, string[] expected)
        {
            WizardData data = ReadDisplay(0, XCAVariableType.AccFreeRec);
            using (WizardPageBase page = NewPage(option, data))
            {
                page.Show();
                SetLine(page, 0, XCAVariableType.AccFreeDays, source1, value1);
                SetLine(page, 1, type2, source2, value2);
                // The page's box values are pushed into the data first; DoNext must then accept
                // them and store the lines.
                page.UpdateWizardData();
                Assert.True(page.DoNext());
            }

            // The expected digits of 4 come from ReadDisplay, not from the page: the page keeps
            // each line's digit count while it stores the chosen type and source.
            XCADispVar line1 = data.DisplayType.GetVariable(0), line2 = data.DisplayType.GetVariable(1);
            Assert.Equal(new object[] { XCAVariableType.AccFreeDays, source1, 4, type2, source2, 4 },
                new object[] { line1.VarType, line1.Source, line1.Digits, line2.VarType, line2.Source, line2.Digits });
            // The values are kept as typed, by line index. For example, "24.12" is stored as is,
            // and only the converter turns it into InvalidValue 2412 with DotMask 2.
            Assert.Equal(new[] { value1, value2 }, new[] { data.DisplayData.Get(0), data.DisplayData.Get(1) });

            // The CPU version only chooses V1 or V2 parameters; "1.03.20" gives the V1 converters,
            // "2.05.01" the V2 ones.
            List<string> commands = NewConverter(option, cpuVersion, data).ToXC4UserParameter();
            // An empty Except means every expected command is among the converter's output. Order
            // does not matter, and any further commands the converter writes are allowed.
            Assert.Equal(new string[0], expected.Except(commands));
        }

        /// <summary>
        /// Input the validator refuses, and a source read from the display that the option does not
        /// offer (its box stays empty): Next shows the error and keeps the page.
        /// </summary>
        [Theory]
        [InlineData("ExtReset", 1, "1a", XCAVariableType.AccFreeRec, "5", "strErrInvalidInput")]
        [InlineData("ExtReset", 1, "12", XCAVariableType.AccDateUltraShort, "31.02", "strErrInvalidInput")]
        [InlineData("ExtReset", 1, "12", XCAVariableType.AccFreeDays, "5", "strErrUserDisplay")]
        [InlineData("ExtReset", 1, "12345", XCAVariableType.AccFreeRec, "5", "strErrInvalidLineValue")]
        [InlineData("SumCounterExtReset", 0, "12", XCAVariableType.AccFreeRec, "5", "strErrUserDisplay")]
        public void RefusedDefinitionShowsItsErrorAndKeepsThePage(string option, int source1, string value1,
            XCAVariableType type2, string value2, string errorKey)
        {
            // Here the values go into DisplayData before the page is built, so the page shows them
            // from the data instead of through SetLine. For SumCounterExtReset, source 0 comes
            // from the read and has no item in that option's source box.
            WizardData data = ReadDisplay(source1, type2);
            data.DisplayData.Add(0, value1);
            data.DisplayData.Add(1, value2);
            using (WizardPageBase page = NewPage(option, data))
            {
                page.Show();
                bool next = true;
                // Update and Next run inside AnswerMessageBoxes, because a refusal raises a
                // message box that would otherwise block the test.
                List<string> shown = TestSupport.AnswerMessageBoxes(() =>
                {
                    page.UpdateWizardData();
                    next = page.DoNext();
                });
                Assert.False(next);
                // Assert.Single requires exactly one message. Its text must contain the localized
                // string for errorKey, for example strErrInvalidLineValue for the five-digit
                // "12345" on a four-digit line.
                Assert.Contains(Program.RmMessage.GetString(errorKey), Assert.Single(shown));
            }
        }

        /// <summary>
        /// What the search page's read leaves: two lines of four digits, line 1 accident-free days,
        /// line 2 a fixed value.
        /// </summary>
        private static WizardData ReadDisplay(int source1, XCAVariableType type2)
        {
            var type = new XCADisplayType(2);
            type.AddVariable(XCAVariableType.AccFreeDays, 4, 0, source1);
            type.AddVariable(type2, 4, 1, -1);
            return new WizardData
            {
                ConfigMode = XCAConfigModeType.Configuration,
                DisplayType = type,
                DisplayData = new DisplayData(10)
            };
        }

        // The page and converter XCAFactory picks for each configOption.
        private static WizardPageBase NewPage(string option, WizardData data)
        {
            // Any option not listed, here "SumCounterExtReset", gets the sum-counter page.
            switch (option)
            {
                case "default": return new WizPageDefineXCADispAutoRecord(data, "Define");
                case "ExtReset": return new WizPageDefineXCADisp(data, "Define");
                case "CoupledExtReset": return new WizPageDefineXCADispExtResetCount(data, "Define");
                default: return new WizPageDefineXCADispSumCountExtReset(data, "Define");
            }
        }

        private static IXCADisplayTypeConverter NewConverter(string option, string cpuVersion, WizardData data)
        {
            // The V1 branches cast the handler to XC4UserParamHandlerV1, so they rely on every
            // non-V2 handler being V1.
            XC4ParamHandler user = XC4GlobalParams.GetGlobalParams(cpuVersion).UserParamHandler;
            bool v2 = user is XC4UserParamHandlerV2;
            switch (option)
            {
                case "default":
                    return v2 ? new XCADisplayTypeConverterAutoRecordV2 { UserParams = (XC4UserParamHandlerV2)user, WizardData = data }
                        : (IXCADisplayTypeConverter)new XCADisplayTypeConverterAutoRecordV1 { UserParams = (XC4UserParamHandlerV1)user, WizardData = data };
                case "SumCounterExtReset":
                    return v2 ? new XCADisplayTypeConverterSumCounterExtResetV2 { UserParams = (XC4UserParamHandlerV2)user, WizardData = data }
                        : (IXCADisplayTypeConverter)new XCADisplayTypeConverterSumCounterExtResetV1 { UserParams = (XC4UserParamHandlerV1)user, WizardData = data };
                // "ExtReset" and "CoupledExtReset" share this plain converter, although NewPage
                // gives them different pages.
                default:
                    return v2 ? new XCADisplayTypeConverterV2 { UserParams = (XC4UserParamHandlerV2)user, WizardData = data }
                        : (IXCADisplayTypeConverter)new XCADisplayTypeConverterV1 { UserParams = (XC4UserParamHandlerV1)user, WizardData = data };
            }
        }

        // Each line of the page is a type box, a source box and a value box, in line order.
        private static void SetLine(Form page, int line, XCAVariableType type, int source, string value)
        {
            List<Control> row = TestSupport.AllControls(page).Where(c => c.Parent is TableLayoutPanel && !(c is Label)).ToList();
            var typeBox = (ComboBox)row[3 * line];
            var sourceBox = (ComboBox)row[3 * line + 1];
            // Single throws if the box does not offer the type or source, so a bad InlineData
            // fails here rather than in DoNext.
            typeBox.SelectedItem = typeBox.Items.Cast<LocalizedXCAVariableType>().Single(t => t.Variable == type);
            sourceBox.SelectedItem = sourceBox.Items.Cast<XCSelectBoxItem>().Single(s => s.Value == source);
            row[3 * line + 2].Text = value;
        }
    }
}
