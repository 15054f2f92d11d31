using System;
using System.Linq;

namespace DALNOVAN.Config.Converter
{
    /// <summary>
    /// This value will be displayed on the display device for time, and date
    /// </summary>
    public class DateTimeValue : SysNumDispConfig
    {
        public int Format { get; set; }
        public bool Dots { get; set; }
        public bool PreZero { get; set; }

        /// <summary>
        /// Get information about the character position, where the dots should be displayed.
        /// Attention: ist starts counting with 0.
        /// </summary>
        /// <param name="value">The value, where the position of the dot should be taken from.</param>
        /// <returns>Information about the character positions, where the dots should be displayed.</returns>        
        public static int[] DotMask(DateTimeValue value)
        {
            // Returns zero-based character positions for the dots, aligned to the right end of the
            // digit line.
            if (value == null) throw new ArgumentNullException();
            if (value.Dots == false) return new int[0];
            int numChars;
            // With Format 4 on 6 digits the offset is 2, so the dot sits at position 3.
            if (value.Format == 4)
            {
                numChars = 4;
                // A line too short for the format gets no dots rather than negative positions.
                if (value.Digits < numChars) return new int[0];
                int lineOffset = value.Digits - numChars;
                return new int[] {1+lineOffset};
            }
            if (value.Format == 6)
            {
                numChars = 6;
                if (value.Digits < numChars) return new int[0];
                int lineOffset = value.Digits - numChars;
                return new int[] { 1 + lineOffset, 3 + lineOffset };
            }
            // Only formats 4 and 6 are supported; any other format throws while Dots is set.
            throw new ArgumentOutOfRangeException("value.Format");
        }
    }
}
