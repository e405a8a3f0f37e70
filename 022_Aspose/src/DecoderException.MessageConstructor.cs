/*
 * Exception type whose constructor passes a caller-supplied message to Exception.
 */
using System;

internal sealed partial class DecoderException : Exception
{
    public DecoderException(string message)
        : base(message)
    {
    }
}
