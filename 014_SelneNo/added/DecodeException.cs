using System;

/// <summary>
/// An error while data is decoded.
/// </summary>
internal class DecodeException : Exception
{
    public DecodeException(string message)
        : base(message)
    {
    }
}
