using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SolarDisplayConfigurator;
using DALNOVAN.Config.Converter;

namespace SafetyDisplayConfigurator
{
    /// <summary>
    /// Create a report about failed SysNumDispConfig.
    /// </summary>
    public class SysNumDispConfigErrReporter
    {
        // -------------------
        /// <summary>
        /// Data member.
        /// </summary>
        private List<SysNumDispConfig> _sysConfigList = null;

        // -------------------
        // constructor
        /// <summary>
        /// Create a report about failed SysNumDispConfig.
        /// </summary>
        /// <param name="sysConfigList">List of SysNumDispConfig objects.</param>
        public SysNumDispConfigErrReporter(List<SysNumDispConfig> sysConfigList)
        {
            // A null list is rejected here so ReportError can iterate without its own null check;
            // an empty list is allowed and simply shows nothing.
            if (sysConfigList == null)
            {
                throw new ArgumentNullException("sysConfigList");
            }

            _sysConfigList = sysConfigList;
        }

        // -------------------
        // public methods
        /// <summary>
        /// Shows the MessageBox with the error description.
        /// </summary>
        public void ReportError()
        {
            // Reports are joined with a single line break, and only between non-empty ones, so
            // valid configs leave no blank lines. Example: reports "A", "", "B" give "A\r\nB".
            String errMsg = "";
            foreach (SysNumDispConfig sysConfig in _sysConfigList)
            {
                String errReport = GenerateErrReport(sysConfig);
                if (errReport != "" && errMsg != "")
                {
                    errMsg += "\r\n";
                }
                if (errReport != "")
                {
                    errMsg += errReport;
                }
            }
            // The message box appears only when at least one config is invalid; with no errors the
            // call is silent.
            if (errMsg != "")
            {
                MessageBox.Show(errMsg, "SafetyDisplayConfigurator", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // -------------------
        // private methods
        /// <summary>
        /// Generate for the failed SysNumDispConfig the error message
        /// </summary>
        /// <param name="config">SysNumDispConfig which has failed.</param>
        /// <returns>Error message.</returns>
        private String GenerateErrReport(SysNumDispConfig config)
        {
            String errMsg = "";

            // Valid configs yield an empty string, which ReportError treats as "nothing to
            // report".
            if (config.Valid)
            {
                return errMsg;
            }

            String errHeader = GetErrHeader(config);
            errHeader += "\r\n";

            // The field index is shown as stored in NumCellIndex, with no offset added.
            String label = String.Format("Fehler D-Field {0}\r\n", config.NumCellIndex);

            errMsg = errHeader + label + config.ErrMsg;

            return errMsg;
        }

        /// <summary>
        /// Returns a header string for the corresponding SysNumDispConfig object.
        /// </summary>
        /// <param name="config">SysNumDispConfig object</param>
        /// <returns>Header string</returns>
        private String GetErrHeader(SysNumDispConfig config)
        {
            // Checks run in this order and the first matching type wins, so a type deriving from
            // one of these shows the header of the earliest match; any other type falls through to
            // the generic header.
            if (config is Temperature)
            {
                return "Fehler Konfiguration Temperaturwert!";
            }
            else if (config is Humidity)
            {
                return "Fehler Konfiguration Feuchtigkeitswert!";
            }
            else if (config is DateTimeValue)
            {
                return "Fehler Konfiguration Datum, Uhrzeit!";
            }
            else if (config is VerboseValue)
            {
                return "Fehler Konfiguration statischer Wert!";
            }
            else if (config is IntensityValue)
            {
                return "Fehler Konfiguration Intensitätswert!";
            }
            return "Fehler Konfiguration Sys.Generic.Txt.Nx!";
        }
    }
}
