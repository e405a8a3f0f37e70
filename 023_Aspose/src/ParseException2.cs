using System;

/// <summary>
/// Sealed exception type that carries only a message, passed to Exception.
/// </summary>
sealed class ParseException2 : Exception
{
    public ParseException2 (string message) : base (message)
    {
    }
}
