/*
 * Saver for 8-bit indexed color mode whose palette conversion wraps the given palette in a
 * PaletteRowConverter.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class IndexedImageLoader2 : ImageSaverBase
{
    public IndexedImageLoader2(IPsdCompressionLoader container) : base(ColorModes.Indexed, 8, container)
    {
    }
    protected override IRasterBlockWriter ConvertPalette(IColorPalette palette)
    {
        return new PaletteRowConverter(palette);
    }
}
