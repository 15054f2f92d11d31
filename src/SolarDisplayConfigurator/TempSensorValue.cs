/*
 * Temperature display settings: sign, integer and decimal digit counts and a unit flag sit on an
 * abstract base. Temperature adds a C/F unit and sets ValidDecDigits to 2 in its constructor.
 */
using System;

namespace SolarDisplayConfigurator
{
    public enum TempUnit {C, F};

    public abstract class TempSensorValue : SysNumDispConfig
    {
        public virtual bool NegativeEnabled { get; set; }

        public virtual int IntegerDigits { get; set; }

        public virtual int DecimalDigits {get; set;}

        public virtual bool UnitEnabled {get; set;}

        public virtual int ValidDecDigits { get; protected set; }
    }

    public class Temperature : TempSensorValue
    {
        public Temperature() { ValidDecDigits = 2; }

        public TempUnit Unit { get; set; }
    }


}
