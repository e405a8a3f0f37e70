/*
 * Color-mode loader fixed to RGB with 16 bits over the given layer loader.
 */
using Aspose.PSD.FileFormats.Psd;

#pragma warning disable 108

internal sealed class RgbaRasterLoader : ColorModeBase
{
    public RgbaRasterLoader(ILayerLoader loader) : base(ColorModes.Rgb, 16, loader)
    {
    }
}

#pragma warning restore 108
