/// <summary>
/// Ties BMP handling together: GetDirectory reports ImageFormat2.Bmp, CanHandle defers to
/// BitmapInfoHeader.jkh on the source and ignores the options, and CreateContext returns a new
/// ImageLoader.
/// </summary>
internal sealed class BmpFormatHandler : BitmapCodecBase2, IDirectoryProvider
{
    public BmpFormatHandler()
    {
    }

    public ImageFormat2 GetDirectory()
    {
        return ImageFormat2.Bmp;
    }

    public bool CanHandle(ByteSource source, DecodeOptions options)
    {
        return BitmapInfoHeader.jkh(source);
    }

    public FileReaderBase CreateContext()
    {
        return new ImageLoader();
    }
}
