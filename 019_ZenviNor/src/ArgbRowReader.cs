/*
 * Turns rows of packed source bytes into 32-bit integer pixels. Each output integer takes the byte
 * at offset 3 as its top byte and bytes 0, 1 and 2 below it, in that order.
 */
using ZenviNor;

internal class ArgbRowReader : RasterBitWriter
{
    protected readonly int BytesPerPixel;

    public ArgbRowReader(int width, int height, int capacity, Rectangle surface) : base(width, height, capacity, surface)
    {
        // The source step per pixel is the constructor width divided by 8 with integer division,
        // so a width of 32 gives 4 bytes and a width under 8 gives 0.
        BytesPerPixel = width / 8;
    }

    protected override void WritePixels(
        object dstData,
        ref int dstOffset,
        System.Collections.Generic.IList<byte> srcData,
        int srcOffset,
        int srcSpan,
        int pixelWidth)
    {
        int[] dst = (int[])dstData;
        int num;
        for (int index = 0; index < pixelWidth; ++index)
        {
            // For source bytes 10, 20, 30, 40 the result is 40 << 24 | 10 << 16 | 20 << 8 | 30.
            num = (int)srcData[srcOffset + 3] << 24 | (int)srcData[srcOffset] << 16 | (int)srcData[srcOffset + 1] << 8 | (int)srcData[srcOffset + 2];
            dst[dstOffset++] = num;
            srcOffset += BytesPerPixel;
        }
    }
}
