/// <summary>
/// How a bitmap a record carries is stored or handled.
/// </summary>
internal enum BitmapStorageKind
{
    ColorSpace,
    Embedded,
    Enhanced,
    Fallback,
    Icm,
    Indexed,
    None,
    Normal,
    Omitted,
    Packed,
    Pixel,
    SkipThisImage,
    Unknown,
    Unsupported
}
