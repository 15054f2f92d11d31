/*
 * Reads the standby start and end times, in seconds, from user parameters into a StandbyParam.
 * Equal times mean standby is switched off. UserParams must be assigned before ToStandby is
 * called.
 */
using System;

using DALNOVAN.Exceptions;
using DALNOVAN.CmdInterface;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V1 {
    
    /// <summary>
    /// Converter class for StandBy
    /// </summary>
    /// <remarks>
    /// FW: V1
    /// XC-Board: DALNOVAN
    /// </remarks>
    class StandbyConverterV1 {

        /// <summary>
        /// User params
        /// </summary>
        public XC4UserParamHandlerV1 UserParams { get; set; }


        /// <summary>
        /// Constructor
        /// </summary>
        public StandbyConverterV1() {
        }


        /// <summary>
        /// Convert UserParams to StandByParam
        /// </summary>
        /// <param name="standbyParam">standby param (out)</param>
        public bool ToStandby(out StandbyParam standbyParam) {

            if (UserParams == null) {
                throw new System.ArgumentNullException("_userParams");
            }

            // These defaults stay in the result if reading fails before they are overwritten.
            standbyParam = new StandbyParam() {
                Enabled = true,
                StartTimeSec = 72900,
                EndTimeSec = 24300
            };

            try {
                XC4Parameter param = UserParams.GetStandbyParam(XC4UserParamHandlerV1.StandbyParams.StartTime);
                // Parsed as decimal only. If the end time then fails, the start is already updated
                // while the end keeps its default.
                standbyParam.StartTimeSec = Int32.Parse(param.Value);

                param = UserParams.GetStandbyParam(XC4UserParamHandlerV1.StandbyParams.EndTime);
                standbyParam.EndTimeSec = Int32.Parse(param.Value);

                // Equal start and end, e.g. 0 and 0, means disabled; any difference enables
                // standby.
                standbyParam.Enabled = standbyParam.StartTimeSec == standbyParam.EndTimeSec ? false : true;
            }
            catch (Exception) {
                return false;
            }
            
            return true;
        }
    }
}
