/*
 * Channel loader fixed to CMYK color mode with 16 bits, using the given compression handler.
 */
using Aspose.PSD.FileFormats.Psd;

#pragma warning disable 108

internal sealed class CmykRasterLoader : ChannelLoaderBase
{
    public CmykRasterLoader(ICompressionHandler handler)
        : base(ColorModes.Cmyk, 16, handler)
    {
    }
}

#pragma warning restore 108
