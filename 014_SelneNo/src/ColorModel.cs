/// <summary>
/// Ushort-backed colour model enum whose values are not contiguous: RGB 0, HSB 1 and CMYK 2, then a
/// gap, then Lab 7 and GrayScale 8. Because of the gap, a value cannot index a dense five-entry
/// table.
/// </summary>
[Label]
internal enum ColorModel : ushort
{
    RGB = 0,
    HSB = 1,
    CMYK = 2,
    Lab = 7,
    GrayScale = 8,
}
