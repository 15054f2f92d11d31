/*
 * Builds lists of command strings for a display controller from wizard data and parameter
 * handlers. XCAValueSettings and XC4EthNetSettings each implement Generate, which empties CmdList
 * and refills it with ComSourceItem entries made from argument strings. XC4ParamConverter is a
 * static helper that turns name/value parameters into formatted set, get or sys commands by
 * reusing one command object per call. XCADisplayTypeConverterBase reads admin and user parameters
 * to describe a display's lines, digit counts, input sources and variable types. It also offers
 * helpers that derived converters use to write fixed or live values back as user parameters.
 */
using System;
using System.Collections.Generic;
using SolarDisplayConfigurator;

using DALNOVAN;
using DALNOVAN.IO;
using DALNOVAN.Settings;
using DALNOVAN.CmdInterface;
using DALNOVAN.Settings.Calc;
using DALNOVAN.XCA;
using DALNOVAN.XCA.DisplayVariables;

namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// Produces the value-related command list; both constructor arguments are required and kept
    /// for every later Generate call.
    /// </summary>
    class XCAValueSettings : IXC4SettingsGenerator
    {
        private WizardData _wizardData = null;
        private XC4UserParamHandler _userParams = null;

        public XCAValueSettings(WizardData wizardData, XC4UserParamHandler userParams)
        {
            if (wizardData == null)
                throw new ArgumentNullException("wizardData");
            if (userParams == null)
                throw new ArgumentNullException("userParams");

            _wizardData = wizardData;
            _userParams = userParams;
        }

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        public void Generate()
        {
            // CmdList hands out this same list instance, so clearing it keeps repeated Generate
            // calls from accumulating commands and replaces what earlier callers see.
            _cmdList.Clear();

            // Commands are appended in this fixed order: counter clear first, then display values,
            // then relay device settings.
            ClearS0Counter();
            ValueSettings();
            RelayDeviceSettings();
        }
        private void ClearS0Counter()
        {
            List<string> args = new List<string>();
            XC4UserParamBuilder.ClearS0Counter(args);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(args));
        }
        private void ValueSettings()
        {
            // The converter comes from the option handler with null as its middle argument; its
            // own argument list is added unchanged.
            IXCADisplayTypeConverter converter = SafetyDisplayConfigurator.XCAOptionHandler.GetDisplayTypeConverter(_userParams, null, _wizardData);
            List<string> args = converter.ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(args));
        }
        private void RelayDeviceSettings()
        {
            // The relay converter is given only user parameters and wizard data; admin and display
            // data are explicitly left null.
            RelayDeviceConverter converter = new RelayDeviceConverter();
            converter.UserParams = _userParams;
            converter.WizardData = _wizardData;
            converter.AdminParams = null;
            converter.DispData = null;

            List<string> args = converter.ToXC4UserParameter();
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(args));
        }
    }

    class XC4EthNetSettings : IXC4SettingsGenerator
    {
        private WizardData _wizardData = null;
        private EthModuleParamHandler _ethModuleParams = null;

        public XC4EthNetSettings(WizardData wizardData, EthModuleParamHandler ethModuleParams)
        {
            if (wizardData == null)
                throw new ArgumentNullException("wizardData");
            if (ethModuleParams == null)
                throw new ArgumentNullException("ethModuleParams");

            _wizardData = wizardData;
            _ethModuleParams = ethModuleParams;
        }

        private List<ComSourceItem> _cmdList = new List<ComSourceItem>();
        public List<ComSourceItem> CmdList
        {
            get { return _cmdList; }
        }

        public void Generate()
        {
            // Cleared first for the same reason as in XCAValueSettings: the list instance is
            // shared through CmdList.
            _cmdList.Clear();

            List<string> args = new List<string>();
            // Each network parameter becomes one set command; XC4EthCmdList.cmdSet must accept
            // exactly two arguments or the converter throws ArgumentException.
            XC4ParamConverter.XC4ParamListToSetCmdList(NetworkParams().ToArray(), args, XC4EthCmdList.cmdSet);
            _cmdList.AddRange(ComSourceItemBuilder.ItemList(args));
        }

        private List<XC4Parameter> NetworkParams()
        {
            List<XC4Parameter> paramsList = new List<XC4Parameter>();

            XC4Parameter param = _ethModuleParams.GetSystemParams(DALNOVAN.CmdInterface.EthModuleParamHandler.SystemParams.Dhcp);
            // The DHCP flag is sent as the lowercase strings "true" or "false".
            param.Value = _wizardData.NetworkParameter.Dhcp ? "true" : "false";
            paramsList.Add(param);

            // DNS is sent whether or not DHCP is on.
            param = _ethModuleParams.GetSystemParams(DALNOVAN.CmdInterface.EthModuleParamHandler.SystemParams.Dns1);
            param.Value = _wizardData.NetworkParameter.Dns;
            paramsList.Add(param);

            // Static addressing fields are added only when DHCP is off, so the list holds 2
            // entries with DHCP and 5 without.
            if (!_wizardData.NetworkParameter.Dhcp)
            {
                param = _ethModuleParams.GetSystemParams(DALNOVAN.CmdInterface.EthModuleParamHandler.SystemParams.IpAdr);
                param.Value = _wizardData.NetworkParameter.IpAdr;
                paramsList.Add(param);

                param = _ethModuleParams.GetSystemParams(DALNOVAN.CmdInterface.EthModuleParamHandler.SystemParams.Subnet);
                param.Value = _wizardData.NetworkParameter.SubnetMask;
                paramsList.Add(param);

                param = _ethModuleParams.GetSystemParams(DALNOVAN.CmdInterface.EthModuleParamHandler.SystemParams.Gateway);
                param.Value = _wizardData.NetworkParameter.Gateway;
                paramsList.Add(param);
            }

            return paramsList;
        }
    }

    static class XC4ParamConverter
    {
        /// <summary>
        /// Splits a "name=value" string at the first '=' and trims both sides, e.g. " Mode = 3 "
        /// gives name "Mode" and value "3"; with no '=' both name and value are empty strings.
        /// </summary>
        public static DALNOVAN.CmdInterface.XC4Parameter StringToXC4Param(string param)
        {
            // Generate the return value to have the correct signature <name, value>
            if (param == null)
                throw new ArgumentNullException("param");

            string name = "";
            string value = "";

            // Only the first '=' separates, so "a=b=c" yields name "a" and value "b=c".
            int index = param.IndexOf('=');
            if (index >= 0)
            {
                name = param.Substring(0, index);
                name = name.Trim();
                value = param.Substring(index + 1, param.Length - (index + 1));
                value = value.Trim();
            }
            
            return new XC4Parameter(name, value);
        }
        /// <summary>
        /// Appends one formatted set command per parameter to cmdList without removing existing
        /// entries; an empty array adds nothing.
        /// </summary>
        public static void XC4ParamListToSetCmdList(XC4Parameter[] paramList, List<string> cmdList, XC4Command cmdSet)
        {
            if (paramList == null || cmdList == null || cmdSet == null)
                throw new ArgumentNullException();

            if (cmdSet.AllowedArgs != 2)
                throw new ArgumentException("cmdSet");

            foreach (XC4Parameter param in paramList)
            {
                // The same command object is mutated each pass, so after the loop cmdSet still
                // carries the last parameter's arguments.
                cmdSet.Args = new string[2] { param.Name, param.Value }; // set 2 arguments
                cmdList.Add(cmdSet.Format());
            }
        }
        /// <summary>
        /// Same pattern as the set variant, but only the parameter name is passed as the single
        /// argument.
        /// </summary>
        public static void XC4ParamListToGetCmdList(List<XC4Parameter> paramList, List<string> cmdList, XC4Command cmdGet)
        {
            if (paramList == null || cmdList == null || cmdGet == null)
                throw new ArgumentNullException();

            if (cmdGet.AllowedArgs != 1)
                throw new ArgumentException("cmdGet");

            foreach (XC4Parameter param in paramList)
            {
                cmdGet.Args = new string[1] { param.Name };
                cmdList.Add(cmdGet.Format());
            }
        }
        public static void XC4ParamListToSysCmdList(List<XC4Parameter> paramList, List<string> cmdList, XC4Command cmdSys)
        {
            if (paramList == null || cmdList == null || cmdSys == null)
                throw new ArgumentNullException();

            if (cmdSys.AllowedArgs != 1)
                throw new ArgumentException("cmdSys");

            foreach (XC4Parameter param in paramList)
            {
                string name;
                // If the parameter name begins with the command's own name, that prefix is
                // removed, e.g. command name "ab" and parameter "abX" give argument "X"; a match
                // anywhere else leaves the name unchanged.
                int index = param.Name.IndexOf(cmdSys.Name, 0);
                
                if (index == 0)
                    name = param.Name.Substring(cmdSys.Name.Length, param.Name.Length - cmdSys.Name.Length);
                else
                    name = param.Name;

                cmdSys.Args = new string[1] { name }; // sys 1 argument
                cmdList.Add(cmdSys.Format());
            }
        }
    }
}

namespace DALNOVAN.Settings.Builder
{
    /// <summary>
    /// Callers assign AdminParams, UserParams and WizardData before use; ToXCADisplayType checks
    /// only the first two, and the helper methods dereference them directly.
    /// </summary>
    abstract class XCADisplayTypeConverterBase : IXCADisplayTypeConverter
    {
        private XC4AdminParamHandler _adminParams = null;
        public XC4AdminParamHandler AdminParams
        {
            set { _adminParams = value; }
            get { return _adminParams; }
        }
        private XC4UserParamHandler _userParams = null;
        public XC4UserParamHandler UserParams
        {
            set { _userParams = value; }
            get { return _userParams; }
        }
        private WizardData _wizardData = null;
        public WizardData WizardData
        {
            set { _wizardData = value; }
            get { return _wizardData; }
        }

        /// <summary>
        /// Header values (line count, ids, brightness) are read before the try block, so failures
        /// there propagate as exceptions. Failures while reading any line return false, with
        /// display already assigned and only partly filled.
        /// </summary>
        public virtual bool ToXCADisplayType(out XCADisplayType display)
        {
            if (UserParams == null)
                throw new ArgumentNullException("_userParams");
            if (AdminParams == null)
                throw new ArgumentNullException("_adminParams");

            display = new XCADisplayType(GetDisplayLines());
            display.XCBoardId = GetXCDisplayId();
            display.Id = GetDisplayId();
            display.BrightnessCorrection = GetBrightnessCorrection();
            try
            {
                for (int i = 0; i < display.Lines; i++)
                {
                    int digits = GetLineDigits(i);
                    int source = GetLineSource(i);
                    XCAVariableType varType = GetLineVarType(i);

                    display.AddVariable(varType, digits, i, source);
                }
            }
            catch (Exception) { return false; }
            return true;
        }
        protected string GetXCDisplayId()
        {
            // Entry 0 of the extended info parameter holds the encoded board id string.
            XC4Parameter param = _adminParams.GetGenericExtendedParam(XC4AdminParamHandler.GenericExtendedParams.InfoExtended, 0);
            string id = XC4UserParamHandler.DecodeStringEx(param.Value);
            return id;
        }
        protected int GetDisplayId()
        {
            XC4Parameter param = _adminParams.GetParam(XC4AdminParamHandler.Params.IdNumber);
            // Returns -1 when the id value cannot be converted to an integer.
            int id = -1;
            try { id = Convert.ToInt32(param.Value); }
            catch (Exception) {}
            return id;
        }
        protected double GetBrightnessCorrection()
        {
            XC4Parameter param;
            double br;

            br = -1.0;
            try
            {
                param = _adminParams.GetGenericExtendedParam(XC4AdminParamHandler.GenericExtendedParams.InfoExtended, 1);
                // Stored in hundredths, so "85" becomes 0.85; -1.0 is returned when the value is
                // missing or not an integer.
                br = Convert.ToInt32(param.Value) / 100.0;
            }
            catch (Exception) {}

            return br;
        }
        /// <summary>
        /// Counts leading cells usable as number lines. It stops at the first cell whose hex size
        /// is zero or negative, or whose ';'-separated description has an entry starting with one
        /// of these case-sensitive prefixes, and returns that index. For example, sizes "6", "6",
        /// "0" with no matching descriptions give 2; if nothing stops the loop, all cells count.
        /// </summary>
        protected int GetDisplayLines()
        {
            List<string> varDesc = new List<string>(new string[] { "X", "x", "r", "t", "f", "D", "T", "v" });
            for (int i = 0; i < _adminParams.NumOfCellsDigits; i++)
            {
                if (Convert.ToInt32(AdminParams.GetNumCellParam(XC4AdminParamHandler.NumCellParams.NumCellSize, i).Value, 16) <= 0)
                    return i;

                string[] desc = XC4UserParamHandler.DecodeStringEx(AdminParams.GetGenericNumCellParam(XC4AdminParamHandler.GenericNumCellParams.TextNumCell, i).Value).Split(new char[] { ';' });
                for (int j = 0; j < desc.Length; j++)
                {
                    desc[j] = desc[j].Trim();
                    for (int k = 0; k < varDesc.Count; k++)
                    {
                        // The length check keeps Substring from throwing on entries shorter than
                        // the prefix.
                        if (desc[j].Length >= varDesc[k].Length && desc[j].Substring(0, varDesc[k].Length) == varDesc[k])
                            return i;
                    }
                }
            }

            return AdminParams.NumOfCellsDigits;
        }
        protected int GetLineDigits(int line)
        {
            // The line index must be inside the admin cell range.
            if (line < 0 || line >= AdminParams.NumOfCellsDigits)
                throw new ArgumentOutOfRangeException("lines");
   
            XC4Parameter param = AdminParams.GetNumCellParam(XC4AdminParamHandler.NumCellParams.NumCellSize, line);
            // Sizes are hexadecimal, so "0A" means 10 digits.
            int value = Convert.ToInt32(param.Value, 16); // Hex
            return value;
        }
        protected int GetLineSource(int line)
        {
            if (line < 0 || line >= AdminParams.NumOfCellsDigits)
                throw new ArgumentOutOfRangeException("lines");

            XC4Parameter param = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InputChannel, line);
            // The input channel is parsed as decimal; a non-numeric value throws, which
            // ToXCADisplayType turns into a false result.
            int source = int.Parse(param.Value);
            return source;
        }
        protected XCAVariableType GetLineVarType(int line)
        {
            // Unlike the other line readers, this bound is checked against the user parameter
            // field count.
            if (line < 0 || line >= UserParams.DFields)
                throw new ArgumentOutOfRangeException("lines");

            XC4Parameter param = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.Comment, line);
            XCAVariableType varType = XCAVarTypeConverter.InfoToVarType(param.Value);
            return varType;
        }

        public abstract List<string> ToXC4UserParameter();

        /// <summary>
        /// Writes parameters only when Source is -1 (a fixed value); for any other source the
        /// returned list is empty. Date types store the packed date as the invalid value with empty
        /// no-data text. Other types store data as no-data text (empty for None) and use the
        /// invalid marker. Both paths then append the numeric display settings with the derived dot
        /// position and minimum digits.
        /// </summary>
        protected List<XC4Parameter> ToFixValue(XCADispVar dispVar, int line, string data)
        {
            if (dispVar == null)
                throw new ArgumentNullException("dispVar == null");
            if (data == null)
                throw new ArgumentNullException("data");

            List<XC4Parameter> paramList = new List<XC4Parameter>();

            if (dispVar.Source == -1) // Fix
            {
                XC4Parameter param;

                // DotDigits in digits from right
                int[] dotDigits = new int[] { };
                // Non-date fixed values default to no dots and a minimum of one digit.
                int minDigits = 1;

                if (dispVar.VarType == XCAVariableType.AccDateShort
                    || dispVar.VarType == XCAVariableType.AccDateLong
                    || dispVar.VarType == XCAVariableType.AccDateUltraShort)
                {
                    dotDigits = DateDotDigits(dispVar.VarType, dispVar.Digits, out minDigits);

                    param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, line);
                    param.Value = XC4UserParamHandler.EncodeStringEx("");
                    paramList.Add(param);

                    param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, line);
                    param.Value = DateToInt(data).ToString();
                    paramList.Add(param);
                }
                else
                {
                    param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, line);
                    string noDataTxt = dispVar.VarType == XCAVariableType.None ? "" : data;
                    param.Value = XC4UserParamHandler.EncodeStringEx(noDataTxt);
                    paramList.Add(param);

                    param = _userParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, line);
                    // UInt32.MaxValue / 2 + 1 is 2147483648, formatted as "0x80000000".
                    param.Value = String.Format("0x{0:x8}", UInt32.MaxValue / 2 + 1);
                    paramList.Add(param);
                }

                int dotPos = GeneralCalculator.XC4DotPos(dotDigits);
                List<XC4Parameter> numSettings = XC4UserParamBuilder.NumDisplayParamSettings(line, 1, 0, 0, dotPos, minDigits, dispVar.Source);
                paramList.AddRange(numSettings);
            }
            return paramList;
        }
        /// <summary>
        /// Prepares a line that shows a live value: empty no-data text, the same invalid marker as
        /// fixed values, the caller's offset, dot position 0 and minimum one digit. No Source check
        /// is made here.
        /// </summary>
        protected List<XC4Parameter> ToVariableValue(XCADispVar dispVar, int line, int offset)
        {
            if (dispVar == null)
                throw new ArgumentNullException("dispVar == null");

            List<XC4Parameter> paramList = new List<XC4Parameter>();
            XC4Parameter param;

            param = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.NoDataTxt, line);
            param.Value = XC4UserParamHandler.EncodeStringEx("");
            paramList.Add(param);

            param = UserParams.GetNumDisplayParam(XC4UserParamHandler.NumDisplayParams.InvalidVal, line);
            param.Value = String.Format("0x{0:x8}", UInt32.MaxValue / 2 + 1);
            paramList.Add(param);

            List<XC4Parameter> numSettings = XC4UserParamBuilder.NumDisplayParamSettings(line, 1, 0, offset, 0, 1, dispVar.Source);
            paramList.AddRange(numSettings);

            return paramList;
        }

        /// <summary>
        /// Packs a dot-separated date into one integer so the year keeps its own digit width.
        /// "24.12.23" gives factor 100 and 24*100*100 + 12*100 + 23 = 241223; "24.12.2023" gives
        /// factor 10000 and 24122023; "24.12" gives factor 1 and 2412.
        /// </summary>
        protected int DateToInt(string date)
        {
            if (date == null)
                throw new ArgumentNullException("date");

            // An empty string splits into one empty part, which makes Int32.Parse throw
            // FormatException.
            string[] d = date.Split(new char[] { '.' });

            int dd = d.Length >= 1 ? Int32.Parse(d[0]) : 0;
            int mm = d.Length >= 2 ? Int32.Parse(d[1]) : 0;
            int yy = d.Length >= 3 ? Int32.Parse(d[2]) : 0;
            int hund = 100;
            int digitFactor = d.Length >= 3 ? (int)Math.Pow(10, d[2].Length) : 1;

            return dd * hund * digitFactor + mm * digitFactor + yy;
        }
        /// <summary>
        /// Returns dot positions counted in digits from the right, shifted left by any digits
        /// beyond the type's minimum. AccDateLong with 10 digits gives d = 2 and positions {3, 5};
        /// AccDateUltraShort with 4 digits gives {1}.
        /// </summary>
        protected int[] DateDotDigits(XCAVariableType xcaVarType, int digits, out int minDigits)
        {
            int[] dotDigits;
            if (xcaVarType == XCAVariableType.AccDateLong)
            {
                minDigits = 8;
                // Fewer digits than the minimum throws InvalidOperationException; any non-date
                // type throws ArgumentOutOfRangeException below.
                if (digits < minDigits)
                    throw new System.InvalidOperationException("AccDateLong digits");
                int d = digits - minDigits;
                dotDigits = new int[] { 1 + d, 3 + d };
            }
            else if (xcaVarType == XCAVariableType.AccDateShort)
            {
                minDigits = 6;
                if (digits < minDigits)
                    throw new System.InvalidOperationException("AccDateShort digits");
                int d = digits - minDigits;
                dotDigits = new int[] { 1 + d, 3 + d };
            }
            else if (xcaVarType == XCAVariableType.AccDateUltraShort)
            {
                minDigits = 4;
                if (digits < minDigits)
                    throw new System.InvalidOperationException("AccDateUltraShort digits");
                int d = digits - minDigits;
                dotDigits = new int[] { 1 + d };
            }
            else
            {
                throw new ArgumentOutOfRangeException("xcaVarType");
            }

            return dotDigits;
        }
    }
}
