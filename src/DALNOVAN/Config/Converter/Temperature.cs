/*
 * Temperature sensor entry with a C or F unit, whose ValidDecDigits is set to 2 on construction.
 */
using System;

namespace DALNOVAN.Config.Converter
{
    public class Temperature : TempSensorValue
    {
        public Temperature()
        {
            ValidDecDigits = 2;
        }

        public TempUnit Unit { get; set; }
    }
}
