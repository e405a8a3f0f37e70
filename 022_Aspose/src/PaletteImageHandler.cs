/*
 * Sealed PackedRowDecoder that passes image, data and palette straight to its base.
 */
using Aspose.PSD;

internal sealed class PaletteImageHandler : PackedRowDecoder
{
    public PaletteImageHandler(ImageContext im, StreamContainer actualData, IColorPalette palette) : base(im, actualData, palette)
    {
    }
}
