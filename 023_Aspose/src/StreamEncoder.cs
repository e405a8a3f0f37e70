/*
 * Writes a single image as a header followed by tiles. WriteStream requires CompressionOptions,
 * opens a ByteBuffer over the output and builds the writer that emits the header fields. WriteTile
 * then feeds each tile to that shared writer, and FinishWrite disposes the buffer, so the calls
 * must come in that order.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class StreamEncoder : FrameEncoderBase
{
    private ByteBuffer buffer;

    private BinaryPayloadWriter writer;

    public StreamEncoder()
    {
    }

    [SpecialName]
    protected override string FormatName()
    {
        return ResourceCache.Lookup(596825277);
    }

    protected override bool IsSupported(ImageBase image, IImageData imageData)
    {
        return false;
    }

    protected override bool SupportsMultiplePages()
    {
        return false;
    }

    protected override void WriteTile(EncoderContext.EncoderSettings settings, ColorSpace3 colorSpace, Stream stream, IImageData imageData, IntRect area)
    {
        // The flag is true only for the tile where settings.t() equals settings.v() - 1.
        ProcessorOptions.d(colorSpace, writer, settings.t() == settings.v() - 1, (CompressionOptions)imageData, area);
    }

    protected override void WriteStream(ImageBase image, Stream stream, IImageData imageData, EncoderContext.EncoderSettings settings, IntRect area, bool isFirst)
    {
        if (imageData is not CompressionOptions options)
        {
            throw new ArgumentException(ResourceCache.Lookup(596825248), ResourceCache.Lookup(596825220));
        }
        options.d(image.HFiFd());
        buffer = new ByteBuffer(stream);
        // True for any subclass of CompressionOptions; the flag is passed to IfdParser.d when the
        // writer is built.
        bool isDerived = options.GetType() != typeof(CompressionOptions);
        writer = IfdParser.d(buffer, options.meg(), isDerived);
        writer.WriteHeaderFields();
    }

    protected override void FinishWrite(bool isLast, EncoderContext.EncoderSettings settings)
    {
        buffer.Dispose();
    }
}
