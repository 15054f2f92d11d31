/*
 * Reads the standby start and end seconds from the user parameters into a StandbyParam. The
 * standby is marked enabled unless both times are equal. UserParams must be set before ToStandby
 * is called.
 */
using System;
using DALNOVAN.CmdInterface.CPU;

namespace DALNOVAN.Config.Converter.V2
{
    internal class StandbyConverterV2
    {
        #region --- Constructors --------------------------------------------------
        public StandbyConverterV2()
        {
        }
        #endregion

        #region --- Properties ----------------------------------------------------
        public XC4UserParamHandlerV2 UserParams { get; set; }
        #endregion

        #region --- Methods -------------------------------------------------------
        /// <summary>
        /// If parsing fails, the method returns false. standbyParam then keeps the defaults, or the
        /// start time alone if only the end time failed.
        /// </summary>
        public bool ToStandby(out StandbyParam standbyParam)
        {
            if (UserParams == null)
                throw new ArgumentNullException("_userParams");

            // Default values (not valid)
            standbyParam = new StandbyParam { Enabled = true, StartTimeSec = 72900, EndTimeSec = 24300 };
            try
            {
                CmdInterface.XC4Parameter param = UserParams.GetStandbyParam(XC4UserParamHandlerV2.StandbyParams.StartTime);
                standbyParam.StartTimeSec = int.Parse(param.Value);

                param = UserParams.GetStandbyParam(XC4UserParamHandlerV2.StandbyParams.EndTime);
                standbyParam.EndTimeSec = int.Parse(param.Value);

                // Equal start and end times switch standby off. For example, 3600 and 3600 give
                // Enabled false.
                standbyParam.Enabled = !(standbyParam.StartTimeSec == standbyParam.EndTimeSec);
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
