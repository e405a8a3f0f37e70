/*
 * Encoder that takes its format name from the resource cache, reports that it supports streaming
 * and declines every image in CanEncode. When asked to write content, it hands the data to
 * GridSource as a JpegCodec, together with the color space, the stream and the bounds.
 */
using System.IO;

internal sealed class ImageEncoder : FrameEncoderBase
{
    public ImageEncoder()
    {
    }

    protected override string GetFormatName()
    {
        return ResourceCache.Lookup(596825425);
    }

    protected override bool CanEncode(ImageBase image, IImageData data)
    {
        return false;
    }

    protected override bool SupportsStreaming()
    {
        return true;
    }

    protected override void WriteContent(EncoderContext.EncoderSettings settings, ColorSpace3 colorSpace, Stream stream, IImageData data, IntRect bounds)
    {
        // The caller must pass a JpegCodec here, because any other IImageData throws
        // InvalidCastException.
        JpegCodec codec = (JpegCodec)data;
        GridSource.d(colorSpace, stream, codec.muf(), null, codec, bounds);
    }
}
