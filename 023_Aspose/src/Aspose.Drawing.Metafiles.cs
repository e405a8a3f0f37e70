/// <summary>
/// Registers JpegEncoderOptions for JPEG under a resource-string key when constructed. It reports
/// JPEG as its format, accepts only JpegEncoderOptions with a non-null context, and returns a new
/// ImageStreamWriter on each call.
/// </summary>
internal sealed class JpegCodecProvider : IFontSource, IDirectoryProvider
{
    internal JpegCodecProvider()
    {
        ImageCodecRegistry.RegisterExtensions(ResourceStrings.GetString(-1405867922), new JpegEncoderOptions(), ImageFormat2.Jpeg);
    }

    public ImageFormat2 GetDirectory() { return ImageFormat2.Jpeg; }
    public bool CanEncode(BindingSource context, DirectoryBase options)
    {
        return options is JpegEncoderOptions && context != null;
    }
    public EncoderSettings GetFont()
    {
        return new ImageStreamWriter();
    }
}
