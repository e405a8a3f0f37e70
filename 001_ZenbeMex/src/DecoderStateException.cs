/*
 * An InvalidOperationException subclass that only forwards its message, so handlers for the base
 * type also catch it.
 */
using System;

internal sealed class DecoderStateException : InvalidOperationException
{
    internal DecoderStateException(string message)
        : base(message)
    {
    }
}
