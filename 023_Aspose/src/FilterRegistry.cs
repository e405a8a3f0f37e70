/// <summary>
/// Passes one instance each of six handler types to CodecInitializer2.d, in a fixed order, when
/// RegisterFilters is called.
/// </summary>
internal sealed class FilterRegistry
{
    public FilterRegistry()
    {
    }

    internal static void RegisterFilters()
    {
        CodecInitializer2.d(new HS());
        CodecInitializer2.d(new TiffFormat());
        CodecInitializer2.d(new JpegFormatHandler());
        CodecInitializer2.d(new PngCodec());
        CodecInitializer2.d(new BitmapCodecRegistration());
        CodecInitializer2.d(new ProviderSource());
    }
}
