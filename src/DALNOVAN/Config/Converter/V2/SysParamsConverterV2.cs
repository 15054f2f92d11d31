/*
 * Collects system information from the admin parameters into a SystemParameter. It reads the board
 * type from extended info entry 0 and the brightness correction from entry 1, which is divided by
 * 100, then reads the device ID. AdminParams must be set before ToSystemParameter is called.
 */
using System;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V2
{
    internal class SysParamsConverterV2
    {
        #region --- Properties ----------------------------------------------------
        public XC4AdminParamHandlerV2 AdminParams { private get; set; }
        #endregion

        #region --- Constructors --------------------------------------------------
        public SysParamsConverterV2()
        {
        }
        #endregion

        #region --- Methods -------------------------------------------------------
        /// <summary>
        /// Returns false if the board type or the device ID cannot be read. Any fields already read
        /// stay filled, and the rest keep their initial -1 or "" values.
        /// </summary>
        public bool ToSystemParameter(out SystemParameter sysParams)
        {
            if (AdminParams == null)
                throw new ArgumentNullException("AdminParams");

            sysParams = new SystemParameter { DeviceID = -1, XCBoardType = "", BrightnessCorrection = -1 };
            try
            {
                CmdInterface.XC4Parameter param = AdminParams.GetGenericExtendedParam(XC4AdminParamHandlerV2.GenericExtendedParams.InfoExtended, 0);
                sysParams.XCBoardType = XC4UserParamValues.DecodeStringEx(param.Value);

                // A bad brightness entry only resets BrightnessCorrection to -1. It does not fail
                // the whole call, and the device ID is still read.
                try
                {
                    param = AdminParams.GetGenericExtendedParam(XC4AdminParamHandlerV2.GenericExtendedParams.InfoExtended, 1);
                    // The stored integer is in hundredths, so "85" becomes 0.85.
                    sysParams.BrightnessCorrection = Convert.ToInt32(param.Value) / 100.0D;
                }
                catch (Exception)
                {
                    sysParams.BrightnessCorrection = -1;
                }

                param = AdminParams.GetParam(XC4AdminParamHandlerV2.Params.IdNumber);

                sysParams.DeviceID = Convert.ToInt32(param.Value);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
