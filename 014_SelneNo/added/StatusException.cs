using System;

/// <summary>
/// An error reported through a status value.
/// </summary>
internal class StatusException : Exception
{
    public StatusException(string message)
        : base(message)
    {
    }
}
