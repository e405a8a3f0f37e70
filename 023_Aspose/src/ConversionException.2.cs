/*
 * Sealed exception type that carries a message and adds no state.
 */
using System;

internal sealed class ConversionException : Exception
{
    public ConversionException(string message)
        : base(message)
    {
    }
}
