/*
 * Pins down library rules the wizard relies on: page-chain editing, version comparison, the choice
 * of parameter set by CPU version, and parsing of the display's error, parameter and version
 * replies. Each test calls one library member directly with literal input and checks its result,
 * with no page or display involved. Only the last test touches shared state: it switches the
 * thread's culture and puts it back in a finally block.
 */
using System;
using System.Globalization;
using DALNOVAN.CmdInterface;
using DALNOVAN.Evaluation;
using SafetyDisplayConfigurator;
using SolarDisplayConfiguratorBase;
using Xunit;

namespace SolarDisplayConfigurator.Tests
{
    /// <summary>
    /// Rules the wizard's jobs rest on: page chains, version checks and the display's replies.
    /// </summary>
    public class LibraryRulesTests
    {
        [Fact]
        public void PageChainsAppendInsertAndRemove()
        {
            Type[] chain = WizardApplicationContext.AppendPageChain(
                new[] { typeof(int), typeof(string) }, new[] { typeof(double) });
            Assert.Equal(new[] { typeof(int), typeof(string), typeof(double) }, chain);

            // InsertPageChain puts the new pages right after the anchor type, so byte lands at
            // index 1, ahead of string; an anchor that is not in the chain throws, as the next
            // assert shows.
            chain = WizardApplicationContext.InsertPageChain(chain, new[] { typeof(byte) }, typeof(int));
            Assert.Equal(new[] { typeof(int), typeof(byte), typeof(string), typeof(double) }, chain);
            Assert.Throws<InvalidOperationException>(() =>
                WizardApplicationContext.InsertPageChain(chain, new[] { typeof(byte) }, typeof(long)));

            Assert.Equal(new[] { typeof(int), typeof(byte), typeof(string) },
                WizardApplicationContext.RemovePageFromChain(chain, typeof(double)));
            // Removing a type that is not in the chain returns the very same array instance rather
            // than a copy, which is why Assert.Same is used.
            Assert.Same(chain, WizardApplicationContext.RemovePageFromChain(chain, typeof(long)));
        }

        /// <summary>
        /// Parts are compared one by one: "2.1" passes against "2.00.03" because its second part 1
        /// exceeds 00, "2.04.00" counts as equal to "2.04", while "2" fails against "2.00.03" and
        /// "2.00.02 Beta" fails because 02 is below 03.
        /// </summary>
        [Theory]
        [InlineData("2.05.01", "2.04", true)]
        [InlineData("2.04", "2.04", true)]
        [InlineData("2.04.00", "2.04", true)]
        [InlineData("2.03.99", "2.04", false)]
        [InlineData("1.03.20", "2.04", false)]
        [InlineData("2.00.03", "2.00.03", true)]
        [InlineData("2.00.02 Beta", "2.00.03", false)]
        [InlineData("2.1", "2.00.03", true)]
        [InlineData("2", "2.00.03", false)]
        public void VersionCheckComparesPartByPart(string version, string minVersion, bool passes)
        {
            Assert.Equal(passes, new XC4VersionChecker(".").Check(version, minVersion));
        }

        [Fact]
        public void CpuVersionPicksTheParameterSetAndPowerSaving()
        {
            Assert.IsType<XC4GlobalParamsV1>(XC4GlobalParams.GetGlobalParams("1.03.20"));
            Assert.IsType<XC4GlobalParamsV2>(XC4GlobalParams.GetGlobalParams("2.05.01"));
            // Power saving starts exactly at 2.00.03, the same boundary the version cases above
            // check.
            Assert.False(XCAChainDef.IsPowerSavingModeSupported("2.00.02"));
            Assert.True(XCAChainDef.IsPowerSavingModeSupported("2.00.03"));
        }

        [Fact]
        public void ErrorReplyIsRecognisedAndItsMessagesKept()
        {
            var parser = new XC4ErrorParser();
            // The reply counts as an error only with its "ERROR(S):" header line; Error keeps the
            // lines after the header together with their line breaks.
            Assert.True(parser.Parse("\r\nERROR(S):\r\nUnknown parameter\r\nValue out of range\r\n"));
            Assert.Equal("Unknown parameter\r\nValue out of range\r\n", parser.Error);
            // A plain value reply is not an error, so Parse returns false.
            Assert.False(parser.Parse("2A\r\n"));
        }

        [Fact]
        public void ParamReplyIsSplitIntoNameAndValue()
        {
            var reader = new XC4ParamReader(new[] { "Get", "Sys" });
            // For a single "Get <name>" the name comes from the command and the value from the
            // reply, with the surrounding line breaks dropped.
            Assert.True(reader.Parse("Get Bright.Mode", "\r\n1\r\n"));
            Assert.Equal("Bright.Mode", reader.Param.Name);
            Assert.Equal("1", reader.Param.Value);
            // A "Show" command is not among the words the reader was built with, so its reply is
            // not parsed.
            Assert.False(reader.Parse("Show Out 1", "\"12\""));

            // A bare "Get" returns every parameter as name=value lines; Param holds them whole
            // until ParseReadAllResult splits them into two entries.
            Assert.True(reader.Parse("Get", "Bright.Mode=1\r\nBright.Def=80\r\n"));
            XC4ReadParam[] all = XC4ParamReader.ParseReadAllResult(reader.Param);
            Assert.Equal(2, all.Length);
            Assert.Equal("Bright.Def", all[1].Name);
            Assert.Equal("80", all[1].Value);
        }

        [Fact]
        public void VersionReplyGivesTheCpuVersion()
        {
            var parser = new XC4VersionParser();
            Assert.True(parser.ParseCpuVer("Pelmeto DALNOVAN 1.03.20 Mar 05 2014"));
            Assert.Equal("1.03.20", parser.VersionCpu);
            // A reply that does not carry a CPU version makes ParseCpuVer return false.
            Assert.False(new XC4VersionParser().ParseCpuVer("Unknown device"));

            // The date code reads the same whatever the machine's date order.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under en-US the month-first text "Mar 13 2014" is checked to become 13 March 2014;
            // the finally block restores the previous culture because later tests run on the same
            // thread.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The same parser is reused, so this second parse overwrites the version and date
                // set by the first one.
                Assert.True(parser.ParseCpuVer("Pelmeto DALNOVAN 2.05.01 Mar 13 2014"));
                Assert.Equal(new DateTime(2014, 3, 13), parser.DateCodeCpuDT);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
