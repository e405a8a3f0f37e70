/// <summary>
/// Loader plugin whose Refresh registers seven newly created format handlers with CodecRegistry3 in
/// a fixed order, from ImageLoader2 first to CadTypeHandler last.
/// </summary>
[LoaderPlugin]
internal sealed class RecordHandlerRegistry2 : PluginBase
{
    public void Refresh()
    {
        CodecRegistry3.Register(new ImageLoader2());
        CodecRegistry3.Register(new PngFormatHandler());
        CodecRegistry3.Register(new TiffFormatDetector2());
        CodecRegistry3.Register(new JpegFormatHandler());
        CodecRegistry3.Register(new BmpImageLoader());
        CodecRegistry3.Register(new GifFormatHandler());
        CodecRegistry3.Register(new CadTypeHandler());
    }
}
