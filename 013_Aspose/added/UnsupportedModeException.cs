using System;

/// <summary>
/// Thrown when a mode is asked for that is not supported.
/// </summary>
internal class UnsupportedModeException : Exception
{
    public UnsupportedModeException(string message) : base(message)
    {
    }
}
