using System;

internal sealed class DecoderException : Exception
{
    public DecoderException(string message)
        : base(message)
    {
    }
}
