using System;

/// <summary>
/// Thrown when a TIFF directory or its fields are not valid.
/// </summary>
internal sealed class TiffException : Exception
{
    private readonly ErrorCode code;

    public TiffException(string message) : base(message)
    {
    }

    public TiffException(string message, ErrorCode code) : base(message)
    {
        this.code = code;
    }
}
