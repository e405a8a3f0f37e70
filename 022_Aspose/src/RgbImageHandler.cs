using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// Saver for 8-bit RGB color mode. ConvertPalette ignores the palette and returns a new BitPacker2.
/// </summary>
internal sealed class RgbImageHandler : ImageSaverBase
{
    public RgbImageHandler(IPsdCompressionLoader loader) : base(ColorModes.Rgb, 8, loader)
    {
    }

    protected override IRasterBlockWriter ConvertPalette(IColorPalette palette)
    {
        return new BitPacker2();
    }
}
