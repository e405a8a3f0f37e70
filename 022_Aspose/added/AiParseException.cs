using System;

/// <summary>
/// Thrown when AI data cannot be parsed.
/// </summary>
internal sealed class AiParseException : Exception
{
    public AiParseException(string message)
        : base(message)
    {
    }
}
