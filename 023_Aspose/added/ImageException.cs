using System;

/// <summary>
/// Base of the ImageException family; it adds nothing to Exception but the message constructor its
/// subclasses and callers use.
/// </summary>
internal class ImageException : Exception
{
    public ImageException(string message)
        : base(message)
    {
    }
}
