/// <summary>
/// When constructed, registers the ResourceCache extensions for VG under ImageFormat2.Bmp; it then
/// reports Bmp, accepts only a VG image with a non-null container, and creates a new LS on each
/// CreateDecoder call.
/// </summary>
internal sealed class BitmapCodecRegistration : IFormatHandler, IImageFormat
{
    internal BitmapCodecRegistration()
    {
        CodecRegistry.RegisterExtensions(ResourceCache.Lookup(596698683), new VG(), ImageFormat2.Bmp);
    }

    #region IFormatHandler Members

    public ImageFormat2 PixelFormat
    {
        get
        {
           return ImageFormat2.Bmp;
        }
    }

    public bool CanHandle(ImageBase container, IImageData image)
    {
        return (image is VG) && container != null;
    }

    public ICodecSession CreateDecoder()
    {
        return new LS();
    }

    #endregion
}
