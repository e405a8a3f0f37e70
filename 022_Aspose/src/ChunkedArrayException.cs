/*
 * Exception raised for chunked array failures; it carries a message and an optional inner
 * exception.
 */
using System;

internal sealed class ChunkedArrayException : System.Exception
{
    public ChunkedArrayException(string message) : base(message) {
    }

    public ChunkedArrayException(string message, Exception innerException) : base(message, innerException) {
    }
}
