using System;

/// <summary>
/// The exception thrown for an invalid PSD format.
/// </summary>
[Label]
internal sealed class PsdFormatException2 : SelneNo.CoreExceptions.ImageFormats.PsdImageException
{
    public PsdFormatException2(string message)
        : base(message)
    {
    }

    public PsdFormatException2(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
