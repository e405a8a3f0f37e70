/// <summary>
/// Handles PNG: reports the Png format, detects input by its PNG signature, and supplies a
/// PngReader.
/// </summary>
internal sealed class PngCodecFactory : Codec, IImageFormat
{
    public ImageFormat2 Format()
    {
        return ImageFormat2.Png;
    }

    public bool Matches(ByteBuffer d, DecodeOptions3 v)
    {
        return PngReader.HasPngSignature(d);
    }

    public Document CreateEncoder()
    {
        return new PngReader();
    }
}
