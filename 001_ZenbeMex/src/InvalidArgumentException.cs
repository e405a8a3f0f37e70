using System;

/// <summary>
/// ArgumentException that passes the given message to its base unchanged.
/// </summary>
internal sealed class InvalidArgumentException : ArgumentException
{
    internal InvalidArgumentException() : base()
    {
    }

    /// <summary>
    /// No parameter name is passed, so ParamName stays null.
    /// </summary>
    internal InvalidArgumentException(string message) : base(message)
    {
    }
}
