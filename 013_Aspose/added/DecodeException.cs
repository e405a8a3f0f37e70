using System;

/// <summary>
/// Thrown when encoded data cannot be decoded.
/// </summary>
internal sealed class DecodeException : Exception
{
    private readonly ErrorCode code;

    public DecodeException(string message) : base(message)
    {
    }

    public DecodeException(string message, ErrorCode code) : base(message)
    {
        this.code = code;
    }
}
