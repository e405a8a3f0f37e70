/*
 * Internal sealed exception that only forwards a message, and optionally an inner exception, to
 * Exception.
 */
using System;

internal sealed class ImageException : Exception
{
    public ImageException(string message)
        : base(message)
    { }

    public ImageException(string message, Exception innerException)
        : base(message, innerException)
    { }
}
