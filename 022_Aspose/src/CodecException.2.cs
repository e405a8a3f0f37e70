/*
 * Sealed exception with only a parameterless and a message constructor, adding nothing to
 * Exception.
 */
using System;

internal sealed class CodecException : Exception
{
    public CodecException()
    {
    }

    public CodecException(string message) : base(message)
    {
    }
}
