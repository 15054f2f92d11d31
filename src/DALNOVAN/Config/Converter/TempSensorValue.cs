/*
 * Adds the sign flag, integer and decimal digit counts and unit switch parsed from sensor configs
 * to the numeric display entry. Only subclasses can set ValidDecDigits.
 */
using System;

namespace DALNOVAN.Config.Converter
{
    public abstract class TempSensorValue : SysNumDispConfig
    {
        public virtual bool NegativeEnabled { get; set; }
        public virtual int IntegerDigits { get; set; }
        public virtual int DecimalDigits { get; set; }
        public virtual bool UnitEnabled { get; set; }

        public virtual int ValidDecDigits { get; protected set; }


        public virtual int Address { get; set; }
        public virtual int Index { get; set; }
    }
}
