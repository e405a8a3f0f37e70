/*
 * Color-mode loader fixed to grayscale with 32 bits, passing the given layer loader to
 * ColorModeBase.
 */
using Aspose.PSD.FileFormats.Psd;

#pragma warning disable 108

internal sealed class GrayscaleRasterLoader : ColorModeBase
{
    public GrayscaleRasterLoader(ILayerLoader loader)
        : base(ColorModes.Grayscale, 32, loader)
    {
    }
}

#pragma warning restore 108
