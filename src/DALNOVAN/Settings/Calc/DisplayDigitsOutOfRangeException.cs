/*
 * Exception that carries a DisplayedValue for the handler to read through DispValue; no message is
 * passed to the base class.
 */
using System;

namespace DALNOVAN.Settings.Calc
{
    class DisplayDigitsOutOfRangeException : Exception
    {
        private readonly DisplayedValue _dispValue;

        public DisplayedValue DispValue
        {
            get { return _dispValue; }
        }

        public DisplayDigitsOutOfRangeException(DisplayedValue dispValue)
        {
            _dispValue = dispValue;
        }
    }
}
