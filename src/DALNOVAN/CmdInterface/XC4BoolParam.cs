/*
 * Holds a boolean device parameter as text in the inherited Value and as a parsed bool in
 * _boolValue. Setting BoolValue encodes the bool to text and assigns Value, whose XC4TypedParam
 * setter calls DecodeValue, so the text and the bool are always updated together.
 */
using System;

namespace DALNOVAN.CmdInterface
{
    public class XC4BoolParam : XC4TypedParam
    {
        private bool _boolValue;

        public bool BoolValue
        {
            get { return _boolValue; }
            set { this.Value = EncodeValue(value); }
        }

        public XC4BoolParam(string name, string value)
            : base(name, value)
        {
            // Assigning Value runs the initial text through DecodeValue, so _boolValue, ValidValue
            // and Error reflect it.
            Value = value;
        }

        protected override bool DecodeValue(string value)
        {
            if (value == null) throw new ArgumentNullException("value");
            value = value.Trim();
            bool retVal;
            // The accepted text forms are defined by XC4UserParamValues.DecodeBool.
            if (CPU.XC4UserParamValues.DecodeBool(value, out retVal))
            {
                _boolValue = retVal;
                return true;
            }
            else
            {
                // On failure _boolValue keeps its previous value, and the setter leaves the stored
                // text unchanged.
                this.Error = "Not a valid value.";
                return false;
            }
        }

        private string EncodeValue(bool value)
        {
            return CPU.XC4UserParamValues.EncodeBool(value);
        }
    }
}
