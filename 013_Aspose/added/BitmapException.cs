using System;

/// <summary>
/// Thrown when bitmap data cannot be read or written.
/// </summary>
internal sealed class BitmapException : Exception
{
    public BitmapException(string message) : base(message)
    {
    }

    public BitmapException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
