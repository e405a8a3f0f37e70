using System;

/// <summary>
/// Thrown when a layout cannot be built from the given values.
/// </summary>
internal sealed class BadLayoutException : Exception
{
    public BadLayoutException(string message) : base(message)
    {
    }
}
