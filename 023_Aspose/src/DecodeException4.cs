/*
 * Exception derived from CodecException3, with parameterless, message and
 * message-plus-inner-exception constructors.
 */
#nullable disable
#pragma warning disable

using System;

internal sealed class DecodeException4 : CodecException3
{
    public DecodeException4()
    {
    }

    public DecodeException4(string message) : base(message)
    {
    }

    public DecodeException4(string message, Exception innerException) : base(message, innerException)
    {
    }
}
