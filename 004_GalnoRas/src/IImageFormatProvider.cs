using GalnoRas.Redaction.Integration;

/// <summary>
/// Lists GalnoRas.Redaction image format instances as an array.
/// </summary>
internal interface IImageFormatProvider
{
    IImageFormatInstance[] ImageFormats();
}
