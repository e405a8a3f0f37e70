/*
 * Signals a codec padding error and offers the standard three exception constructors.
 */
using System;

internal sealed class PaddingException : CodecExceptionBase
{
    public PaddingException()
    {
    }

    public PaddingException(string message)
        : base(message)
    {
    }

    public PaddingException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
