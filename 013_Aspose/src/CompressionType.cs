/// <summary>
/// Lists compression types with explicit values, so declaration order does not change any value.
/// </summary>
internal enum CompressionType : int
{
    None = 1,
    Rle = 2,
    Lzw = 5,
    Ccitt3 = 3,
    Ccitt4 = 4,
    Jpeg = 6,
    PackBits = 32773,
}
