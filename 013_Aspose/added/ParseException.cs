using System;

/// <summary>
/// Thrown when stored data cannot be parsed.
/// </summary>
internal class ParseException : Exception
{
    public ParseException(string message) : base(message)
    {
    }

    public ParseException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
