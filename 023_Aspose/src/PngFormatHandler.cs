/// <summary>
/// Reports the PNG format, accepts sources bearing the PNG signature, and creates a fresh
/// PngFileReader on each request.
/// </summary>
internal sealed class PngFormatHandler : BitmapCodecBase2, IDirectoryProvider
{
    public ImageFormat2 GetDirectory()
    {
        return ImageFormat2.Png;
    }

    public bool CanHandle(ByteSource source, DecodeOptions options)
    {
        return PngFileReader.HasPngSignature(source);
    }

    public FileReaderBase CreatePixelCodec()
    {
        return new PngFileReader();
    }
}
