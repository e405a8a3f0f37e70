namespace Aspose.Drawing.Imaging
{
    /// <summary>
    /// The layout of one pixel: bits 8-15 hold the bits per pixel, the high flags tell indexed, alpha,
    /// premultiplied and extended formats apart (callers test <c>format &amp; Indexed</c>).
    /// </summary>
    public enum PixelFormat
    {
        Undefined = 0,
        Indexed = 0x00010000,
        Gdi = 0x00020000,
        Alpha = 0x00040000,
        PAlpha = 0x00080000,
        Extended = 0x00100000,
        Canonical = 0x00200000,
        Format1bppIndexed = 1 | (1 << 8) | Indexed | Gdi,
        Format4bppIndexed = 2 | (4 << 8) | Indexed | Gdi,
        Format8bppIndexed = 3 | (8 << 8) | Indexed | Gdi,
        Format16bppGrayScale = 4 | (16 << 8) | Extended,
        Format16bppRgb555 = 5 | (16 << 8) | Gdi,
        Format16bppRgb565 = 6 | (16 << 8) | Gdi,
        Format16bppArgb1555 = 7 | (16 << 8) | Alpha | Gdi,
        Format24bppRgb = 8 | (24 << 8) | Gdi,
        Format32bppRgb = 9 | (32 << 8) | Gdi,
        Format32bppArgb = 10 | (32 << 8) | Alpha | Gdi | Canonical,
        Format32bppPArgb = 11 | (32 << 8) | Alpha | PAlpha | Gdi,
        Format48bppRgb = 12 | (48 << 8) | Extended,
        Format64bppArgb = 13 | (64 << 8) | Alpha | Canonical | Extended,
        Format64bppPArgb = 14 | (64 << 8) | Alpha | PAlpha | Extended,
    }
}
