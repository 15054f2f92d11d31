using System;
using System.Windows.Forms;
using SolarDisplayConfigurator;
using DALNOVAN.Config.Converter;

namespace SafetyDisplayConfigurator {
    /// <summary>
    /// Generate a error messages for incorrect configured temperature display ids
    /// </summary>
    public class TempSensorErrReporter {

        #region Private Fields

        private Temperature[]    _tempValues;
        private Humidity[]       _humidityValues;
        #endregion
        #region Constructors

        public TempSensorErrReporter(Temperature[] tempValues, Humidity[] humidityValues) {
            
            // Both arrays are required; empty arrays are accepted and make both reports show no
            // message.
            if (tempValues == null) {
                throw new ArgumentNullException("tempValues");
            }
            if (humidityValues == null) {
                throw new ArgumentNullException("humidityValues");
            }
            
            _tempValues = tempValues;
            _humidityValues = humidityValues;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Generates an error message, when a configured temperature display is not
        /// assigned to a correct sensor (temperature measurement)
        /// </summary>
        public bool ReportTempErr() {
            // An empty report means every value passed, so no dialog is shown.
            string s = GenerateErrReport(_tempValues);
            if (s == "") {
                return true; // everything ok
            }
            s = "Fehler Konfiguration Temperaturwert!\r\n\r\n" + s;
            MessageBox.Show(s, "SafetyDisplayConfigurator", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Returns true whether or not errors were found, so callers cannot use the result to
            // detect a bad configuration.
            return true;
        }
        /// <summary>
        /// Generates an error message, when a configured temperature display is not
        /// assigned to a correct sensor (humidity measurement)
        /// </summary>
        public bool ReportHumidityErr() {
            string s = GenerateErrReport(_humidityValues);
            if (s == "") {
                return true; // everything ok
            }
            s = "Fehler Konfiguration Feuchtigkeitswert!\r\n\r\n" + s;
            MessageBox.Show(s, "SafetyDisplayConfigurator", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Generates an error message, when a configured temperature display is not
        /// assigned to a correct sensor
        /// </summary>
        private string GenerateErrReport(TempSensorValue[] values) {
            string s = "";
            // Collects one block per invalid value, a heading with its line and then its own
            // message, so all faults appear in a single dialog.
            for (int i = 0; i < values.Length; i++) {
                if (!values[i].Valid) {
                    string row = string.Format("Fehler D-Field {0}\r\n", values[i].NumCellIndex);
                    s += row + values[i].ErrMsg + "\r\n";
                }
            }
            return s;
        }
        #endregion
    }
}
