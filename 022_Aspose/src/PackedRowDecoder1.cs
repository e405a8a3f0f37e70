/*
 * PackedRowDecoder over an image context and stream that passes null as the base's third argument.
 */
using Aspose.PSD;

internal sealed class PackedRowDecoder1 : PackedRowDecoder
{
    public PackedRowDecoder1(ImageContext context, StreamContainer stream)
        : base(context, stream, null)
    {
    }
}
