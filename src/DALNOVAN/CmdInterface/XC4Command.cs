/*
 * Holds a command name, the exact number of arguments it takes and its current arguments, and
 * renders them as one space-separated command line.
 */
namespace DALNOVAN.CmdInterface
{
    using System;

    using System.Linq;
    using System.Text;

    class XC4Command
    {
        private string _name = "";

        private string[] _args;

        private int _allowedArgs;

        public string Name
        {
            get { return _name; }
        }

        public string[] Args
        {
            get { return _args; }
            // Assigning null is ignored and keeps the previous arguments. An array whose length
            // differs from the count given to the constructor throws ArgumentOutOfRangeException,
            // so with AllowedArgs 1 only one-element arrays are accepted.
            set
            {
                if (value != null)
                {
                    if (_allowedArgs == value.Length)
                    {
                        _args = value;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        public int AllowedArgs
        {
            get { return _allowedArgs; }
        }

        public XC4Command(string name, int args)
        {
            _name = name;
            _allowedArgs = args;
        }

        /// <summary>
        /// Each argument is preceded by DELIMITER, so name "x" with arguments {"a","b"} gives "x a
        /// b". With no arguments set, only the name is returned.
        /// </summary>
        public string Format()
        {
            StringBuilder result = new StringBuilder(_name);

            if (_args != null && _args.Length > 0)
            {
                foreach (string arg in _args)
                {
                    result.Append(DELIMITER);
                    result.Append(arg);
                }
            }

            return result.ToString();
        }

        public const string DELIMITER = " ";
    }
}
