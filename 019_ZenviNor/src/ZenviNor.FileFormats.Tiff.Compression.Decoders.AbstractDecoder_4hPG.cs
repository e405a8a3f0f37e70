/*
 * Row writer that inverts pixel data in place. Each byte b of each of count pixels becomes 255 -
 * b, starting at offset. Position then advances by the pixel count.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class InvertingDecoder : RasterRowWriter
{
    private readonly int bytesPerPixel;

    public InvertingDecoder(int bitsPerPixel, int dataBitDepth, int format, Rectangle imageRectangle)
        : base(bitsPerPixel, dataBitDepth, format, imageRectangle)
    {
        // Integer division drops partial bytes. 12 bits gives 1 byte, and depths below 8 give 0,
        // which leaves the data unchanged.
        bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void WritePixels(ref int position, IList<byte> data, int offset, int row, int count)
    {
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < bytesPerPixel; j++)
            {
                data[offset + j] = (byte)(255 - data[offset + j]);
            }
            offset += bytesPerPixel;
        }
        position += count;
    }
}
