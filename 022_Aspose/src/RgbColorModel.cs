/*
 * Sets up a saver for RGB mode at 32 bits, and answers every palette with a new BitPacker,
 * ignoring the palette given.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// Saves 32-bit RGB images.
/// </summary>
internal sealed class RgbColorModel : ImageSaverBase
{
    public RgbColorModel(IPsdCompressionLoader loader) : base(ColorModes.Rgb, 32, loader)
    {
    }

    protected override IRasterBlockWriter ConvertPalette(IColorPalette palette)
    {
        return new BitPacker();
    }
}
