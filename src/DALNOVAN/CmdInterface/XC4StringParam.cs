/*
 * String parameter. Value keeps the raw text, and StringValue holds what
 * XC4UserParamValues.DecodeStringEx returns for the trimmed text. DecodeValue always returns true,
 * so any non-null text is accepted.
 */
using System;

namespace DALNOVAN.CmdInterface
{
    public class XC4StringParam : XC4TypedParam
    {
        private string _stringValue;

        public string StringValue
        {
            get { return _stringValue; }
            // The assigned text goes through DecodeValue, so reading StringValue back returns the
            // decoded form.
            set { this.Value = value; }
        }

        public XC4StringParam(string name, string value)
            : base(name, value)
        {
            Value = value;
        }

        protected override bool DecodeValue(string value)
        {

            if (value == null) throw new ArgumentNullException("value");
            value = value.Trim();
            _stringValue = CPU.XC4UserParamValues.DecodeStringEx(value);
            return true;
        }
    }
}
