/*
 * Turns four-byte records taken from a ChunkReader into 32-bit pixels in an int array. WriteBytes
 * hands raw buffers to the reader, BeginRun resets it, and WriteRow pulls one record per pixel. If
 * a decompression stream was given to the constructor, the four bytes are packed unchanged;
 * otherwise they are treated as three inverted channels plus a fourth that darkens them, and the
 * result is written as an opaque pixel.
 */
using System.IO;

internal sealed class PixelDecoder3 : PixelDecoderBase
{
    private readonly ChunkReader _byteReader;
    /// <summary>
    /// Only checked against null in WriteRow to choose the packing; its contents are never read
    /// here.
    /// </summary>
    private MemoryStream _decompressStream;

    public PixelDecoder3(int offset, int stride, int height, BlockRegion pixelFormat, ChunkReader reader)
        : base(offset, stride, height, pixelFormat)
    {
        _byteReader = reader;
    }

    public PixelDecoder3(MemoryStream decompressStream, int stride, int height, int depth, BlockRegion pixelFormat, ChunkReader reader)
                : base(stride, height, depth, pixelFormat)
    {
        _byteReader = reader;
        _decompressStream = decompressStream;
    }

    /// <summary>
    /// Reads pixels into the target array.
    /// </summary>
    /// <param name="scan0">Array of pixels</param>
    /// <param name="scan0Offset">Current position in the array</param>
    /// <param name="buffer">Single row buffer</param>
    /// <param name="bufferOffset">Current position in the row buffer</param>
    /// <param name="bytesPerRow">Size of the row buffer</param>
    /// <param name="rows">Number of pixels to read</param>
    protected override void WriteRow(object scan0, ref int scan0Offset, byte[] buffer, int bufferOffset, int bytesPerRow, int rows)
    {
        // scan0 must be an int array, or this cast throws.
        var bits = (int[])scan0;

        if (_decompressStream != null)
        {
            for (int y = 0; y < rows; y++)
            {
                // bufferOffset is passed by ref, so the reader can move it on from one record to
                // the next.
                var bytes = _byteReader.Read(buffer, ref bufferOffset);
                var b0 = bytes[0] << 24;
                var b1 = bytes[1] << 16;
                var b2 = bytes[2] << 8;
                var b3 = bytes[3];

                // First byte lands in the highest bits; for example, bytes 0x12, 0x34, 0x56, 0x78
                // give 0x12345678.
                var value = b0 | b1 | b2 | b3;
                bits[scan0Offset++] = value;
            }
        }
        else
        {
            for (int y = 0; y < rows; y++)
            {
                var bytes = _byteReader.Read(buffer, ref bufferOffset);
                var r = bytes[0];
                var g = bytes[1];
                var b = bytes[2];
                var a = bytes[3];

                // Example: r = 200 and a = 100 give (55 * 155) / 255 = 33 after integer division;
                // the product is at most 255 * 255, so the quotient always fits in a byte.
                var newR = (byte)(((255 - r) * (255 - a)) / 255);
                var newG = (byte)(((255 - g) * (255 - a)) / 255);
                var newB = (byte)(((255 - b) * (255 - a)) / 255);

                // Alpha is forced to 0xFF; unchecked is needed because 0xFF000000 is above
                // int.MaxValue.
                var value = unchecked((int)0xFF000000) | (newR << 16) | (newG << 8) | newB;

                bits[scan0Offset++] = value;
            }
        }
    }

    protected override void BeginRun()
    {
        _byteReader.Reset();
    }

    protected override void WriteBytes(byte[] buffer, int bufferOffset, int width, int length)
    {
        _byteReader.Feed(buffer, bufferOffset, width, length);
    }
}
