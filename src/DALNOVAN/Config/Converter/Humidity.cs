/*
 * Sensor value with two valid decimal digits and a unit text; NegativeEnabled always reads false,
 * and setting it throws InvalidOperationException.
 */
using System;

namespace DALNOVAN.Config.Converter
{
    public class Humidity : TempSensorValue
    {
        public Humidity() { ValidDecDigits = 2; }

        public string Unit { get; set; }

        public override bool NegativeEnabled
        {
            
            get
            {
                return false;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

    }
}
