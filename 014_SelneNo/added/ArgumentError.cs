using System;

/// <summary>
/// An error raised when an argument does not fit.
/// </summary>
internal sealed class ArgumentError : Exception
{
    public ArgumentError(string message)
        : base(message)
    {
    }
}
