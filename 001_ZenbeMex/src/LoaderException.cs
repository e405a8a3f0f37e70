/*
 * Exception that carries a message and, optionally, the inner exception that caused it.
 */
using System;

internal sealed class LoaderException : Exception
{
    public LoaderException(string message) : base(message)
    {
    }

    public LoaderException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
