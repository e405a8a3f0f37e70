using System;

/// <summary>
/// Thrown when a compressed block cannot be read.
/// </summary>
internal sealed class DecodeException2 : Exception
{
    public DecodeException2(string message) : base(message)
    {
    }
}
