/*
 * Converts rows of five-byte CMYK samples into packed 32-bit pixels written into an int buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CmykPixelLoader : RasterBitWriter
{
    private readonly int pixelStep;

    private MemoryStream stream;

    public CmykPixelLoader(MemoryStream stream, int width, int stride, int pixelWidth, ZenviNor.Rectangle bounds) : base(width, stride, pixelWidth, bounds)
    {
        // This is the byte step between pixels; a width of 40 gives 5, which matches the five
        // bytes read for each pixel.
        pixelStep = width / 8;
        this.stream = stream;
    }

    protected override void WritePixels(object dataBuffer, ref int offset, IList<byte> inputRow, int index, int step, int cols)
    {
        int[] array = (int[])dataBuffer;
        // Output backed by a stream is rejected, so only the int buffer path writes pixels.
        if (stream != null)
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923763558));
        }

        for (int i = 0; i < cols; i++)
        {
            int num = inputRow[index];
            int num2 = inputRow[index + 1];
            int num3 = inputRow[index + 2];
            int num4 = inputRow[index + 3];
            byte b = inputRow[index + 4];
            // Each colour channel is (255 - ink)·(255 - K)/255 using integer division. For
            // example, C 51 with K 51 gives 204·204/255 = 163, and K 255 gives 0 for every
            // channel.
            int num5 = (255 - num) * (255 - num4) / 255;
            int num6 = (255 - num2) * (255 - num4) / 255;
            int num7 = (255 - num3) * (255 - num4) / 255;
            // The fifth byte fills the top 8 bits, followed by R, G and B. A top byte of 128 or
            // more makes the int negative but leaves the bits unchanged.
            int num8 = (b << 24) | (num5 << 16) | (num6 << 8) | num7;
            array[offset++] = num8;
            index += pixelStep;
        }
    }
}
