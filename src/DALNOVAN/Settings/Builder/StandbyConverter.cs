/*
 * Reads the standby window from the user parameters into a StandbyParam. ToStandby parses the
 * start and end times as decimal integers and marks standby as enabled only when the two differ.
 * UserParams must be set before the call.
 */
using System;
using DALNOVAN.CmdInterface;
using SolarDisplayConfigurator;

namespace DALNOVAN.Settings.Builder
{
    class StandbyConverter
    {
        public XC4UserParamHandler UserParams { get; set; }

        public StandbyConverter()
        {
           
        }

        public bool ToStandby(out StandbyParam standbyParam)
        {
            if (UserParams == null)
                throw new ArgumentNullException("_userParams");

            // The out value is never null. If parsing fails, these defaults remain, except that a
            // failed end-time parse keeps the already parsed start time.
            standbyParam = new StandbyParam() { Enabled = true, StartTimeSec = 72900, EndTimeSec = 24300 };

            try
            {
                // Startzeit der Standby auslesen
                XC4Parameter param = UserParams.GetStandbyParam(XC4UserParamHandler.StandbyParams.StartTime);
                // int.Parse throws on text that is not a decimal integer, and the method then
                // returns false. Equal start and end times, such as 100 and 100, give Enabled =
                // false.
                standbyParam.StartTimeSec = int.Parse(param.Value);

                // Endzeit der Standby auslesen
                param = UserParams.GetStandbyParam(XC4UserParamHandler.StandbyParams.EndTime);
                standbyParam.EndTimeSec = int.Parse(param.Value);

                // Standby aktiv, wenn Start- und Endzeit verschieden sind
                standbyParam.Enabled = (standbyParam.StartTimeSec != standbyParam.EndTimeSec);
            }
            catch (Exception)
            {
                return false;
            }
           
            return true;
        }
    }
}
