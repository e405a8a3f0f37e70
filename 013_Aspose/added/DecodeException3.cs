using System;

/// <summary>
/// Thrown when the arguments of a lookup or a pixel position are out of range.
/// </summary>
internal sealed class DecodeException3 : Exception
{
    public DecodeException3(string message) : base(message)
    {
    }
}
