using System;

/// <summary>
/// Thrown when a member is called on an object that cannot serve it.
/// </summary>
internal class UnsupportedCallException : Exception
{
    public UnsupportedCallException(string message) : base(message)
    {
    }
}
