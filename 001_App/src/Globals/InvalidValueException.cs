/*
 * Exception type that carries only a caller-supplied message text.
 */
using System;

namespace Globals
{
    public class InvalidValueException : Exception
    {
        public InvalidValueException(string message) : base(message)
        {
        }
    }
}
