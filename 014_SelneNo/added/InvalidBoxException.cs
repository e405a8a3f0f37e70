using System;

/// <summary>
/// A box (a sized, typed block of an image file) that is not valid.
/// </summary>
internal class InvalidBoxException : Exception
{
    public InvalidBoxException()
    {
    }

    public InvalidBoxException(string message)
        : base(message)
    {
    }
}
