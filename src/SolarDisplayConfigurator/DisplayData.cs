using System;
using System.Collections.Generic;

namespace SolarDisplayConfigurator {
    /// <summary>
    /// Holds number of lines and a data string for each line.
    /// </summary>
    public class DisplayData {
        /// <summary>
        /// Holds number of display lines.
        /// </summary>
        public int Lines { get; private set; }
        private Dictionary<int, string> _lineData = new Dictionary<int, string>();

        /// <summary>
        /// Constructor with initialization of display lines
        /// </summary>
        /// <param name="lines">Number of display lines</param>
        public DisplayData(int lines) {
            // Zero lines is allowed; such an object then accepts no data.
            if (lines < 0) {
                throw new ArgumentOutOfRangeException("lines");
            }
            this.Lines = lines;
        }
        
        /// <summary>
        /// Add data string of a single display line. 
        /// Default data is overwritten, if a string 
        /// was already added before.
        /// </summary>
        /// <param name="line">Line number</param>
        /// <param name="data">Display data</param>
        public void Add(int line, string data) {
            // Out-of-range lines are ignored quietly rather than thrown on, so device data with
            // odd line numbers cannot abort parsing.
            if (line < 0 || line >= this.Lines) {
                return;
            }
            if (data == null) {
                throw new ArgumentNullException("data");
            }
            // Adding a line twice keeps only the last value.
            if (_lineData.ContainsKey(line)) {
                _lineData[line] = data;
            } else {
                _lineData.Add(line, data);
            }
        }

        /// <summary>
        /// Gets the data string of a display line.
        /// </summary>
        /// <param name="line">Line number</param>
        /// <returns>Display data</returns>
        public string Get(int line) {
            string data = null;
            // Lines never added, or out of range, give null.
            _lineData.TryGetValue(line, out data);
            return data;
        }

        /// <summary>
        /// Clear all display data.
        /// </summary>
        public void Clear() {
            _lineData.Clear();
        }
    }
}
