/*
 * Channel loader for Indexed color mode at 8 bits, using the given compression handler.
 */
using Aspose.PSD.FileFormats.Psd;

internal sealed class IndexedColorConverter : ChannelLoaderBase
{
    public IndexedColorConverter(ICompressionHandler handler)
        : base(ColorModes.Indexed, 8, handler)
    {
    }
}
