/*
 * Expands runs of four-byte pixels from the processor into int pixels. When a stream is given, the
 * four bytes are packed as they are, with the first byte highest. Without a stream, they are
 * treated as ink amounts and inverted into opaque RGB. BeginRow and EmitRowBytes only forward to
 * the processor.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;

/// <summary>
/// Decodes four-byte pixels into ARGB values.
/// </summary>
internal sealed class PixelStreamDecoder : PackedBitReader
{
    private readonly IBufferProcessor _processor;

    private MemoryStream _stream;

    public PixelStreamDecoder(int bitsPerPixel, int width, int height, Rectangle bounds, IBufferProcessor processor)
        : base(bitsPerPixel, width, height, bounds)
    {
        this._processor = processor;
    }

    public PixelStreamDecoder(MemoryStream stream, int bitsPerPixel, int width, int height, Rectangle bounds, IBufferProcessor processor)
        : base(bitsPerPixel, width, height, bounds)
    {
        this._processor = processor;
        this._stream = stream;
    }

    protected override void EmitRun(object destination, ref int destinationIndex, IList<byte> source, int sourceIndex, int sourceLength, int count)
    {
        var target = (int[])destination;
        // The stream is only tested for null here; its contents are not read.
        if (this._stream != null)
        {
            for (var i = 0; i < count; i++)
            {
                byte[] pixel = this._processor.Process(source, ref sourceIndex);
                target[destinationIndex++] = pixel[0] << 24 | pixel[1] << 16 | pixel[2] << 8 | pixel[3];
            }

            return;
        }

        for (var i = 0; i < count; i++)
        {
            byte[] pixel = this._processor.Process(source, ref sourceIndex);
            var black = pixel[3];
            // Each channel is inverted and scaled by the inverted fourth byte: first byte 0 with
            // fourth byte 128 gives 255 * 127 / 255 = 127.
            var red = (255 - pixel[0]) * (255 - black) / 255;
            var green = (255 - pixel[1]) * (255 - black) / 255;
            var blue = (255 - pixel[2]) * (255 - black) / 255;
            // Alpha is always 0xFF in this path.
            target[destinationIndex++] = unchecked((int)0xFF000000) | red << 16 | green << 8 | blue;
        }
    }

    protected override void BeginRow()
    {
        this._processor.Process();
    }

    protected override void EmitRowBytes(IList<byte> data, int offset, int length, int count)
    {
        this._processor.Process(data, offset, length, count);
    }
}
