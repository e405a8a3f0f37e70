/// <summary>
/// How pixel values are laid out in a buffer.
/// </summary>
internal enum PixelOrder
{
    Normal,
    FlatArray,
    Indexed8Bit
}
