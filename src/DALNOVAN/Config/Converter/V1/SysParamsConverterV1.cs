/*
 * Collects board type, brightness correction and device ID from admin parameters into a
 * SystemParameter. Board type and device ID are required. The brightness correction is optional
 * and falls back to -1 on its own.
 */
using System;

using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V1
{
    /// <summary>
    /// Converter class for system parameters (admin params)
    /// </summary>
    /// <remarks>
    /// FW: V1
    /// XC-Board: DALNOVAN
    /// </remarks>
    class SysParamsConverterV1
    {
        /// <summary>
        /// AdminParam handler
        /// </summary>
        public XC4AdminParamHandlerV1 AdminParams { private get; set; }


        /// <summary>
        /// Constructor
        /// </summary>
        public SysParamsConverterV1()
        {
        }


        /// <summary>
        /// Convert AdminParams to SystemParameter
        /// </summary>
        /// <param name="sysParams">SystemParameter (out)</param>
        public bool ToSystemParameter(out SystemParameter sysParams)
        {
            if (AdminParams == null)
            {
                throw new ArgumentNullException("AdminParams");
            }

            // The values -1, "" and -1.0 mark fields that were not read.
            sysParams = new SystemParameter() {
                DeviceID = -1,
                XCBoardType = "",
                BrightnessCorrection = -1.0
            };

            try {
                XC4Parameter param = AdminParams.GetGenericExtendedParam(XC4AdminParamHandlerV1.GenericExtendedParams.InfoExtended, 0);
                sysParams.XCBoardType = XC4UserParamValues.DecodeStringEx(param.Value);

                // This inner try stops a missing or malformed correction from failing the whole
                // conversion.
                try {
                    param = AdminParams.GetGenericExtendedParam(XC4AdminParamHandlerV1.GenericExtendedParams.InfoExtended, 1);
                    // Stored as a percentage, e.g. "95" becomes 0.95; dividing by 100.0 keeps the
                    // fraction instead of truncating.
                    sysParams.BrightnessCorrection = Convert.ToInt32(param.Value) / 100.0;
                } catch (Exception) {

                    sysParams.BrightnessCorrection = -1;
                }

                param = AdminParams.GetParam(XC4AdminParamHandlerV1.Params.IdNumber);
                // A failure here returns false but leaves board type and correction already filled
                // in.
                sysParams.DeviceID = Convert.ToInt32(param.Value);
            } catch (Exception) {
                return false;
            }
            
            return true;
        }
    }
}
