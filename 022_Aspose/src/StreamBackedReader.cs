/*
 * A PackedRowDecoder over a context and stream, passing null as the base's third argument.
 */
using Aspose.PSD;

internal sealed class StreamBackedReader : PackedRowDecoder
{
    public StreamBackedReader(ImageContext context, StreamContainer stream) : base(context, stream, null)
    {
    }
}
