/*
 * Image saver for the Grayscale colour mode with 32 passed to the base. Palette conversion ignores
 * the palette and returns a new bzl.
 */
using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// Represents Grayscale color mode.
/// </summary>
internal sealed class GrayscaleColorMapFactory : ImageSaverBase
{
    public GrayscaleColorMapFactory(IPsdCompressionLoader stream) : base(ColorModes.Grayscale, 32, stream)
    {
    }

    protected override IRasterBlockWriter ConvertPalette(Aspose.PSD.IColorPalette colorPalette)
    {
		return new bzl();
    }
}
