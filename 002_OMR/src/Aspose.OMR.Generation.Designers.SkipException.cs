/*
 * Exception with no message or data of its own; only its type carries meaning.
 */
using System;

internal sealed class MarkerException : Exception
{
    public MarkerException()
        : base()
    {
    }
}
