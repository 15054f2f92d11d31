/*
 * Reads the relay cell marked "r" into a RelayDevice and writes it back as XC4 set commands.
 * ToRelayDevice needs the admin parameters and DispData assigned first. It parses the cell's
 * current display text into one relay byte per digit and maps each config character to a device
 * type. ToXC4UserParameter encodes the device's relay bytes as "@hh" tokens in the cell's no-data
 * text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DALNOVAN.AppData;
using DALNOVAN.Calc;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Config.Builder;

namespace DALNOVAN.Config.Converter.V2
{
    internal class RelayDeviceConverterV2 : SysNumDispConverterV2
    {
        #region Properties
        private DisplayData _dispData;
        /// <summary>
        /// Source of the current display text per cell; it must be set before ToRelayDevice.
        /// </summary>
        public DisplayData DispData { set { _dispData = value; } }
        #endregion

        #region Construction
        public RelayDeviceConverterV2()
        {
            
        }
        #endregion

        #region Functions
        public bool ToRelayDevice(out RelayDevice relayDevice)
        {
            if (_adminParams==null) throw new ArgumentNullException("_adminParams");
            if (_dispData == null) throw new ArgumentNullException("_dispData");

            relayDevice = null;
            // Only the first "r" cell is used; with none, the method returns false and relayDevice
            // stays null.
            int[] cellIndexes = GetNumCell("r");
            if (cellIndexes.Length==0) return false;
            try
            {
                relayDevice = new RelayDevice();
                InitSysNumDispConfig(relayDevice, cellIndexes[0], "r");
                // Valid is set before the state and types are read; an exception afterwards still
                // makes the method return false.
                relayDevice.Valid = true;

                // One byte per display digit, where index 0 holds the last token of the display
                // text.
                byte[] state = GetRelayState(relayDevice.NumCellIndex, relayDevice.Digits);
                for (int i = 0; i < state.Length; i++)
                {
                    relayDevice.SetRelay(i, state[i]);
                }

                // Device types come from the config string, one per character, so their count need
                // not match the relay count.
                List<RelayDeviceType> devTypes = GetRelayDeviceTypes(relayDevice);
                for (int i = 0; i < devTypes.Count; i++)
                {
                    relayDevice.SetDeviceType(i, devTypes[i]);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override List<string> ToXC4UserParameter()
        {
            List<string> ret = base.ToXC4UserParameter();
            // Without a relay device only the base commands are returned.
            if (_wizardData.RelayDevice == null) return ret;

            List<XC4Parameter> cmdParams = new List<XC4Parameter>();
            XC4UserParamBuilderV2.UserParams = _userParams;
            int cell = _wizardData.RelayDevice.NumCellIndex;

            // Display field settings for the relay cell, with no efield channel attached
            // (CHANNEL_UNDEF).
            List<XC4Parameter> dParams = XC4UserParamBuilderV2.DFieldSettings(cell, 1, 0, 0, 0, 1, XC4UserParamValues.CHANNEL_UNDEF, XC4UserParamValues.VAL_NOT_DEF);
            cmdParams.AddRange(dParams);

            XC4Parameter xc4par = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.NoDataTxt, cell);
            
            // The relay bytes become the cell's no-data text; for example, bytes {0x02, 0x01} give
            // "@01@02".
            string valueHex = ByteToXC4Hex(_wizardData.RelayDevice.GetRelayState());
            xc4par.Value = XC4UserParamValues.EncodeStringEx(valueHex);
            cmdParams.Add(xc4par);

            xc4par = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.InvalidVal, cell);
            xc4par.Value = XC4UserParamValues.VAL_NOT_DEF;
            cmdParams.Add(xc4par);

            xc4par = _userParams.GetDFieldParam(XC4UserParamHandlerV2.DFieldParams.IntensityMode, cell);
            xc4par.Value = "3";
            cmdParams.Add(xc4par);

            XC4ParamConverter.XC4ParamListToSetCmdList(cmdParams.ToArray(), ret, XC4CpuCmdList.cmdSet);

            return ret;
        }

        /// <summary>
        /// Maps each config character to a RelayDeviceType: a digit goes through
        /// RelayDevice.ToRelayDeviceType, and any other character gives None. For example, "1x2"
        /// yields three entries with None in the middle. It throws if the cell index lies outside 0
        /// to NumOfCellsDigits - 1, and an empty config gives an empty list.
        /// </summary>
        private List<RelayDeviceType> GetRelayDeviceTypes(RelayDevice relayDevice)
        {
            int numCellIndex = relayDevice.NumCellIndex;
            if (numCellIndex<0 || numCellIndex>=_adminParams.NumOfCellsDigits)
            {
                throw new ArgumentOutOfRangeException("numCellIndex");
            }

            List<RelayDeviceType> ret = new List<RelayDeviceType>();

            string config = relayDevice.Config;
            if (config=="") return ret;

            for (int i = 0; i < config.Length; i++)
            {
                int type;
                if (!int.TryParse(config[i].ToString(), out type))
                {
                    ret.Add(RelayDeviceType.None);
                }
                else
                {
                    ret.Add(RelayDevice.ToRelayDeviceType(type));
                }
            }
            return ret;
        }

        private byte[] GetRelayState(int numCellIndex, int digits)
        {
            if (digits<0)
            {
                throw new ArgumentOutOfRangeException("digits");
            }
            
            string state = _dispData.Get(numCellIndex);
            if (state==null)
            {
                // A cell without display text is treated as a single zero byte.
                state = "@00";
            }

            byte[] ret = new byte[digits];
            int idx = ret.Length - 1;
            int count = 0;
            string hexStr;
            int index = 0;
            bool parseErr = false;
            while (index < state.Length)
            {
                // More tokens than digits is a parse error.
                if (idx < 0)
                {
                    parseErr = true;
                    break;
                }

                // A space counts as one digit with value 0.
                if (state[index] == ' ')
                {
                    ret[idx] = 0;
                    count++;
                    idx--;
                    index++;
                    continue;
                }
                else if (state[index] == '@')
                {
                    // A '@' needs two more characters after it; for example, "@0" at the end is an
                    // error.
                    if (index + 2 >= state.Length)
                    {
                        parseErr = true;
                        break;
                    }
                    hexStr = state.Substring(index + 1, 2);
                    ret[idx] = Convert.ToByte(hexStr, 16);
                    count++;
                    idx--;
                    index += 3;
                }
                else
                {
                    parseErr = true;
                    break;
                }
            }

            if (parseErr)
            {
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = 0;
                }
            }
            else
            {
                // Move the parsed bytes from the top of the array down to index 0, leaving zeros
                // at the upper end.
                if (count < digits)
                {
                    byte[] tmpRet = new byte[digits];
                    Array.Copy(ret, digits - count, tmpRet, 0, count);
                    ret = tmpRet;
                } 
            }

            return ret;
        }

        #region Help functions

        private string ByteToXC4Hex(byte[] bytes)
        {
            if (bytes == null) throw new ArgumentNullException("bytes");
            string hexByte;
            StringBuilder sb = new StringBuilder();
            for (int i = bytes.Length - 1; i >=0; i--)
            {
                hexByte = string.Format("{0:X2}", bytes[i]);
                sb.Append("@");
                sb.Append(hexByte);
            }
            return sb.ToString();
        }

        #endregion

        #endregion
    }
}
