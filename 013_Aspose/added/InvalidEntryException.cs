using System;

/// <summary>
/// Thrown when a table entry holds a value that is not allowed.
/// </summary>
internal sealed class InvalidEntryException : Exception
{
    public InvalidEntryException(string message) : base(message)
    {
    }
}
