using System;

/// <summary>
/// Raised when loading data fails.
/// </summary>
internal sealed class LoadException : Exception
{
    /// <summary>
    /// Used with no message by the count checks when a declared record count cannot fit in the
    /// data.
    /// </summary>
    public LoadException()
    {
    }

    public LoadException(string message) : base(message)
    {
    }
}
