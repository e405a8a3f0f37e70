using System;

/// <summary>
/// Thrown when a codec cannot encode or decode the image.
/// </summary>
internal class CodecException2 : Exception
{
    public CodecException2(string message) : base(message)
    {
    }

    public CodecException2(string message, Exception innerException) : base(message, innerException)
    {
    }
}
