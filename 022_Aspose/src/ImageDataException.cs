/*
 * An exception that carries a message and, optionally, an inner exception as its cause.
 */
using System;

internal sealed class ImageDataException : Exception
{
    public ImageDataException(string message) : base(message)
    {
    }

    public ImageDataException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
