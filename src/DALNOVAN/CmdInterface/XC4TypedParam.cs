/*
 * Base for typed parameters. The Value setter calls the subclass's DecodeValue first and stores
 * the text in the base parameter only if decoding succeeds. A rejected value keeps the previous
 * text and typed value, sets ValidValue to false, and leaves the subclass's message in Error.
 */
namespace DALNOVAN.CmdInterface
{
    /// <summary>
    /// basis für InxtParam/boolParam/...;
    /// HIER: einfach STRING
    /// </summary>
    public abstract class XC4TypedParam:XC4Parameter
    {
        public bool ValidValue { get; protected set; }

        public string Error { get; protected set; }

        protected abstract bool DecodeValue(string value);

        public XC4TypedParam(string name, string value)
            : base(name, value)
        {
        }

        public override string Value
        {
            get { return base.Value; }
            set 
            {
                // Each shown subclass throws ArgumentNullException here for null, so nothing is
                // stored.
                if (DecodeValue(value))
                {
                    base.Value = value;
                    this.ValidValue = true;
                    // Clearing Error here stops a message from an earlier rejected value from
                    // outliving a valid one.
                    this.Error = "";
                }
                else
                {
                    this.ValidValue = false;
                }
            }
        }

    }

  }
