using System;

/// <summary>
/// An error while data is compressed or decompressed.
/// </summary>
internal class CompressionException : Exception
{
    public CompressionException(string message)
        : base(message)
    {
    }
}
