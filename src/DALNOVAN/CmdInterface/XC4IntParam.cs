/*
 * Integer parameter limited to MinVal..MaxVal inclusive. The text is parsed as hexadecimal when it
 * starts with "0x", otherwise as decimal. A parse failure or an out-of-range value sets Error and
 * returns false, leaving _intValue unchanged. Setting IntValue range-checks the number and writes
 * decimal text back through Value.
 */
using System;

namespace DALNOVAN.CmdInterface
{
    public class XC4IntParam : XC4TypedParam
    {
        private int _intValue;

        public int MinVal { get; private set; }
        public int MaxVal { get; private set; }

        public int IntValue
        {
            get { return _intValue; }
            set { this.Value = EncodeValue(value); }
        }


        public XC4IntParam(string name,string value, int minVal, int maxVal)
            : base(name,value)
        {
            // The bounds must be set before Value is assigned, because DecodeValue checks against
            // them. Otherwise both bounds would still be 0.
            MinVal = minVal;
            MaxVal = maxVal;

            Value = value;
        }


        protected override bool DecodeValue(string value)
        {
            if (value == null) throw new ArgumentNullException("value");
            value = value.Trim();
            int val;
            try
            {


                // The prefix must be at index 0 after trimming, and Convert.ToInt32 with base 16
                // accepts it, so "0x1F" gives 31. "0X1F" is parsed as decimal and fails. Base-16
                // parsing reads 32-bit two's complement, so "0xFFFFFFFF" gives -1 before the range
                // check.
                int @base = (value.IndexOf("0x") == 0) ? 16 : 10;
                val = Convert.ToInt32(value, @base);
            }
            catch (ArgumentException)
            {
                this.Error = "Not a valid value.";
                return false;
            }
            catch (FormatException)
            {
                Error = "Value contains a character that is not a valid digit";
                return false;
            }
            catch (OverflowException)
            {
                Error = "Overflow.";
                return false;
            }

            if (val < MinVal)
            {
                this.Error = "Value < MinVal";
                return false;
            }
            else if (val > MaxVal)
            {
                this.Error = "Value > MaxVal";
                return false;
            }

            _intValue = val;
            return true;
        }

        private string EncodeValue(int value)
        {
            // Unlike DecodeValue, an out-of-range IntValue throws here instead of setting Error.
            if (value < MinVal || value > MaxVal) throw new ArgumentOutOfRangeException("value");
            // The output is always decimal, so a value first given as "0x10" and then set through
            // IntValue is stored as "16".
            return value.ToString();
        }
    }
}
