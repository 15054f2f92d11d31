/*
 * Reads relay-device settings from the numeric-display cell tagged "r" and writes them back out as
 * XC4 set commands. ToRelayDevice needs the admin parameters from the base class and the display
 * data passed in through DispData. It takes the first "r" cell and decodes that cell's display
 * text into one byte per digit with GetRelayState. It also maps each character of the cell's
 * config to a device type. ToXC4UserParameter goes the other way: it starts from the base class
 * commands and, when the wizard data holds a relay device, adds field settings whose no-data text
 * is the relay state re-encoded by ByteToXC4Hex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DALNOVAN.AppData;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;
using DALNOVAN.Exceptions;
using DALNOVAN.Config.Builder;

namespace DALNOVAN.Config.Converter.V1
{
    //-----------------------------------------------------------------
    internal class RelayDeviceConverterV1 : SysNumDispConverterV1
    {
        /// <summary>
        /// Display text per cell, read only by GetRelayState. It must be set through the write-only
        /// DispData before ToRelayDevice is called, which throws otherwise.
        /// </summary>
        private DALNOVAN.AppData.DisplayData _dispData;

        //-------------------------------------------------------------
        public DisplayData DispData
        { 
            set{ _dispData = value; } 
        }
        //-------------------------------------------------------------
        public RelayDeviceConverterV1()
            : base()
        { 
        }
        //-------------------------------------------------------------
        public bool ToRelayDevice(out RelayDevice relayDevice)
        {
            // Both checks run before relayDevice is assigned, so a missing dependency surfaces as
            // an exception rather than as a false return.
            if(_adminParams == null)
            {
                throw new ArgumentNullException("_adminParams");
            }
            if(_dispData == null)
            {
                throw new ArgumentNullException("_dispData");
            }

            relayDevice = null;

            // Only the first index is used below; any further "r" cells are ignored.
            int[] indexes = GetNumCell("r");
            if(indexes.Length == 0)
            {
                return false;   // wizard not used
            }

            // Any exception from here on turns into a false return, such as a non-hex pair in the
            // display text or a cell index out of range. relayDevice then keeps whatever was built
            // before the failure.
            try
            {
                // only one relay device struct is supported
                relayDevice = new RelayDevice();                
                InitSysNumDispConfig(relayDevice, indexes[0], "r");
                relayDevice.Valid = true;

                // One byte per display digit, so the relay index i below runs from 0 to Digits -
                // 1.
                byte[] relayState = GetRelayState(relayDevice.NumCellIndex, relayDevice.Digits);
                for(int i = 0; i < relayState.Length; i++)
                {
                    relayDevice.SetRelay(i, relayState[i]);
                }

                // One entry per config character, so the number of device types follows the config
                // length, not the digit count.
                List<RelayDeviceType> deviceTypes = GetRelayDeviceTypes(relayDevice);
                for(int i = 0; i < deviceTypes.Count; i++)
                {
                    relayDevice.SetDeviceType(i, deviceTypes[i]);
                }
            }
            catch(Exception)
            {
                return false;   // invalid config version
            }

            return true;
        }
        //-------------------------------------------------------------
        public override List<string> ToXC4UserParameter()
        {
            List<string> params1 = base.ToXC4UserParameter();

            // When the wizard data has no relay device, the base commands are returned unchanged.
            if(_wizardData.RelayDevice == null)
            {
                return params1;  // wizard wasnt use
            }

            List<XC4Parameter> params2 = new List<XC4Parameter>() ;

            // The builder keeps its parameter handler in a static property, so it is pointed at
            // this converter's handler before DFieldSettings is called.
            XC4UserParamBuilderV1.UserParams = _userParams;

            int numCellIdx = _wizardData.RelayDevice.NumCellIndex;
            List<XC4Parameter> xc4Params = XC4UserParamBuilderV1.DFieldSettings(numCellIdx,
                                                                     1,  // fix
                                                                     0,  // fix
                                                                     0,  // fix
                                                                     0,  // fix
                                                                     1,  // intensity mode
                                                                     XC4UserParamValues.CHANNEL_UNDEF, // no channel
                                                                     XC4UserParamValues.VAL_NOT_DEF);
            params2.AddRange(xc4Params);

            // XF0207
            XC4Parameter xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.NoDataTxt, numCellIdx);
            // The relay bytes are stored as display text in the ByteToXC4Hex form, which
            // GetRelayState parses back when reading.
            string relayStateTxt = ByteToXC4Hex(_wizardData.RelayDevice.GetRelayState());
            xc4P.Value = XC4UserParamValues.EncodeStringEx(relayStateTxt);
            params2.Add(xc4P);

            // XF0204
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.InvalidVal, numCellIdx);
            xc4P.Value = XC4UserParamValues.VAL_NOT_DEF;
            params2.Add(xc4P);

            // XF5912
            xc4P = _userParams.GetDFieldParam(XC4UserParamHandlerV1.DFieldParams.IntensityMode, numCellIdx);
            // DFieldSettings above was given intensity mode 1; this IntensityMode parameter with
            // "3" is added to params2 after it.
            xc4P.Value = "3";
            params2.Add(xc4P);

            // create set commands
            XC4ParamConverter.XC4ParamListToSetCmdList(params2.ToArray(), params1, XC4CpuCmdList.cmdSet);

            return params1;
        }
        //-------------------------------------------------------------
        private List<RelayDeviceType> GetRelayDeviceTypes(RelayDevice relayDevice)
        {
            int numCellIndex = relayDevice.NumCellIndex;
            // Rejects cells outside the admin cell count; the exception is caught by
            // ToRelayDevice.
            if(numCellIndex < 0 || numCellIndex >= _adminParams.NumOfCellsDigits)
            {
                throw new ArgumentOutOfRangeException("numCellIndex");
            }

            List<RelayDeviceType> retList = new List<RelayDeviceType>();
            string str = relayDevice.Config;
            if(str == "")
            {
                return retList;
            }

            int num;
            // Each character maps to one type. A digit goes through RelayDevice.ToRelayDeviceType
            // and anything else gives None, so "12x" yields the types for 1 and 2 followed by
            // None.
            for(int i = 0; i < str.Length; i++)
            {
                if(!int.TryParse(new string(str[i],1), out num))
                {
                    retList.Add(RelayDeviceType.None);
                    continue;
                }

                retList.Add(RelayDevice.ToRelayDeviceType(num));
            }

            return retList;
        }
        //---------------------------------------------------------------------
        private byte[] GetRelayState(int numCellIndex, int digits)
        { 
            // Zero digits gives an empty array; any non-empty display text then hits retIdx < 0 at
            // once, and the empty array is returned.
            if(digits < 0)
            {
                throw new ArgumentOutOfRangeException("digits");
            }

            string dispData = _dispData.Get(numCellIndex);
            if(dispData == null)
            {
                // A missing entry decodes as a single zero byte.
                dispData = "@00";       // dummy value
            }

            byte[] returnVal = new byte[digits];
            // Bytes are filled from the end of the array, so the first token in the text lands at
            // the highest index.
            int retIdx = returnVal.Length - 1;
            int numFound = 0;
            int byteIdx = 0;
            bool parseError = false;

            while(byteIdx < dispData.Length)
            {
                // More tokens than digits counts as a parse error.
                if(retIdx < 0)
                {
                    parseError = true;
                    break;
                }

                // one space for each byte
                if(dispData[byteIdx] == ' ')
                {
                    returnVal[retIdx] = 0;
                    numFound++;
                    retIdx--;
                    byteIdx++;
                }
                // a hex number for each byte
                else if(dispData[byteIdx] == '@')
                {
                    // An '@' needs two more characters after it, so "@0" at the end of the text is
                    // a parse error.
                    if((byteIdx + 2) >= dispData.Length)
                    {
                        parseError = true;
                        break;
                    }

                    string byteStr = dispData.Substring(byteIdx + 1, 2);
                    // Convert.ToByte throws FormatException on a non-hex pair. It is not caught
                    // here and reaches ToRelayDevice.
                    returnVal[retIdx] = Convert.ToByte(byteStr, 16);
                    numFound++;
                    retIdx--;
                    byteIdx += 3;
                }
                else
                {
                    parseError = true;
                    break;
                }
            }

            // A parse error always yields all zeros, never a partial result.
            if(parseError)
            {
                for(int i = 0; i < returnVal.Length; i++)
                {
                    returnVal[i] = 0;
                }

                return returnVal;
            }

            // prepend leading zeros
            if(numFound < digits)
            {
                byte[] rarr = new byte[digits];
                Array.Copy(returnVal, digits-numFound, rarr, 0, numFound);
                returnVal = rarr;
            }

            return returnVal;
        }
        //-------------------------------------------------------------
        private string ByteToXC4Hex(byte[] bytes)
        {
            if(bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            StringBuilder sb = new StringBuilder();

            // Walks from the highest index down, undoing GetRelayState's order, with two uppercase
            // hex digits per byte. [FF, 00, 0A, 00] becomes "@00@0A@00@FF", which GetRelayState
            // reads back as the same four bytes.
            for (int i = (bytes.Length - 1); i >= 0; i--)
            {
                string hexStr = String.Format("{0:X2}", bytes[i]);

                sb.Append("@");
                sb.Append(hexStr);
            }

            return sb.ToString();
        }
        //-------------------------------------------------------------
    }
    //-----------------------------------------------------------------
}
