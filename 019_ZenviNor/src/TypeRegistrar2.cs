/// <summary>
/// Refresh registers twelve handler and registration objects with CodecRegistry2, in a fixed order.
/// </summary>
[ExporterPlugin]
internal sealed class TypeRegistrar2 : PluginBase {
    /// <summary>
    /// Every call creates new instances and registers them again.
    /// </summary>
    public void Refresh() {
        CodecRegistry2.Register(new DefaultRegistration());
        CodecRegistry2.Register(new TiffFormatHandler());
        CodecRegistry2.Register(new JpegSaveHandler());
        CodecRegistry2.Register(new PngFormatHandler2());
        CodecRegistry2.Register(new DefaultHandlerFactory());
        CodecRegistry2.Register(new BmpHandler());
        CodecRegistry2.Register(new Jpeg2000Handler());
        CodecRegistry2.Register(new DicomFormatHandler());
        CodecRegistry2.Register(new WebpFormatHandler());
        CodecRegistry2.Register(new DefaultRegistrar());
        CodecRegistry2.Register(new FormatRegistrar());
        CodecRegistry2.Register(new CadFormatRegistration());
    }
}
