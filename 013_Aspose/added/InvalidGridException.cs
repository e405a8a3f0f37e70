using System;

/// <summary>
/// Thrown when image data does not fit the layout its header gives.
/// </summary>
internal sealed class InvalidGridException : Exception
{
    public InvalidGridException(string message) : base(message)
    {
    }

    public InvalidGridException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
