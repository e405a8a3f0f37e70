using System;

/// <summary>
/// An error while fonts are merged.
/// </summary>
internal class FontMergeException : Exception
{
    public FontMergeException(string message)
        : base(message)
    {
    }
}
