/// <summary>
/// The formats of an embedded picture.
/// </summary>
internal enum CompressionKind
{
    Unknown,
    Raw,
    Bmp,
    Gif,
    Jpeg,
    Png,
    Tiff,
    Emf,
    Wmf,
    Pict
}
