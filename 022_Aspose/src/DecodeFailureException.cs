/*
 * Exception carrying only a message, passed unchanged to the base Exception.
 */
using System;

internal sealed class DecodeFailureException : Exception
{
    public DecodeFailureException(string message)
        : base(message)
    {
    }
}
