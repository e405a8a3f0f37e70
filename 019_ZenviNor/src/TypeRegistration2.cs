/// <summary>
/// Refresh registers six newly created handler instances with ConverterRegistry2 in a fixed order,
/// and it creates fresh instances again on every call.
/// </summary>
[CreatorPlugin]
internal sealed class TypeRegistration2 : PluginBase
{
    public void Refresh()
    {
        ConverterRegistry2.Register(new JpegHandler());
        ConverterRegistry2.Register(new PngHandler());
        ConverterRegistry2.Register(new TiffFormatHandler2());
        ConverterRegistry2.Register(new BmpFormatHandler());
        ConverterRegistry2.Register(new HandlerFactory6());
        ConverterRegistry2.Register(new GifFormatHandler2());
    }
}
