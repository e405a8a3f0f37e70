/*
 * Sealed exception that only forwards a message, and optionally an inner cause, to the base
 * Exception constructors.
 */
using System;

    internal sealed class ConversionException : Exception
    {
        public ConversionException(string message) : base(message)
        {
        }

        public ConversionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
