/*
 * Exception that carries only a message, with no inner exception.
 */
using System;

internal sealed class DecodeException2 : Exception
{
    public DecodeException2(string message) : base(message)
    {
    }
}
