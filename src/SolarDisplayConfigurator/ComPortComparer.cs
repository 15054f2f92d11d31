/*
 * Orders port-name strings so that names ending in numbers of different lengths sort by numeric
 * value, for example COM9 before COM10, while every other difference falls back to character
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolarDisplayConfigurator {
    class ComPortComparer : IComparer<string> {
        public int Compare(string x, string y) {
            if (x == null) {
                throw new ArgumentNullException("x");
            }
            if (y == null) {
                throw new ArgumentNullException("y");
            }
            if (x.Length == 0 && y.Length == 0) {
                return 0;
            }

            // Trailing digit counts, used to tell whether the first differing character starts
            // each string's final number; "COM12" gives 2.
            int lengthNumX = NumberDigits(x);
            int lengthNumY = NumberDigits(y);

            int i = 0;
            for (; i < x.Length; i++) {
                if (i >= y.Length) {
                    return 1;
                }

                char cX = x[i];
                char cY = y[i];

                int ix, iy;
                int compareChar = cX.CompareTo(cY);
                if (compareChar != 0) {
                    if (Int32.TryParse(new string(cX, 1), out ix) && Int32.TryParse(new string(cY, 1), out iy)) {
                        // numbers were changed from different digits
                        if (i + lengthNumX == x.Length && i + lengthNumY == y.Length) {
                            // Both remainders are just the trailing numbers, so they are compared
                            // numerically: "COM9" against "COM10" differs at index 3, 3+1 and 3+2
                            // reach each length, and 9-10 gives -1.
                            Int32.TryParse(x.Substring(i, lengthNumX), out ix);
                            Int32.TryParse(y.Substring(i, lengthNumY), out iy);
                            return ix - iy;
                        } else {
                            return compareChar;
                        }
                    } else {
                        return compareChar;
                    }
                }
            }
            // x is a prefix of y, so x sorts first; this also covers an empty x against a
            // non-empty y.
            if (i < y.Length) {
                return -1;
            }
            return 0;
        }

        // returns the number of digits at the end of a string
        private int NumberDigits(string value) {
            if (value == null) {
                throw new ArgumentOutOfRangeException("value");
            }
            int result = 0;

            int digit;
            // Scans backwards and stops at the first character that does not parse as a digit, so
            // "ABC" gives 0.
            for (int i = value.Length - 1; i >= 0; i--) {
                if (!Int32.TryParse(value.Substring(i, 1), out digit)) {
                    break;
                }
                result++;
            }
            return result;
        }
    }
}
