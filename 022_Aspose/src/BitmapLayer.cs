/// <summary>
/// Ties the base channel loader to bitmap color mode, the value 1 and the given compression
/// handler.
/// </summary>
internal sealed class BitmapLayer : ChannelLoaderBase
{
    public BitmapLayer(ICompressionHandler source)
        : base(Aspose.PSD.FileFormats.Psd.ColorModes.Bitmap, 1, source)
    {
    }
}
