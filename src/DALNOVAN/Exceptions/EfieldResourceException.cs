/*
 * Exception with an optional message; the parameterless form uses an empty message.
 */
using System;

namespace DALNOVAN.Exceptions
{
    class EfieldResourceException : Exception
    {
        public EfieldResourceException() : base("")
        {
        }

        public EfieldResourceException(string message) : base(message)
        {
        }

    }
}
