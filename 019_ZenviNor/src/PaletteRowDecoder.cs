/*
 * Converts rows of three-byte samples into packed 32-bit ARGB pixels with full alpha, using the
 * base class lookupTable for the arithmetic.
 */
using System;
using System.Collections.Generic;

internal sealed class PaletteRowDecoder : YCbCrTableBase
{
    private readonly System.Int32 bytesPerPixel;

    public PaletteRowDecoder(System.Int32 bitsPerPixel, System.Int32 width, System.Int32 height, ZenviNor.Rectangle bounds, TiffInfo info) : base(bitsPerPixel, width, height, bounds, info)
    {
        // Byte stride between samples, so 24 bits per pixel gives 3; bits below a whole byte are
        // dropped by the integer division.
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void WritePixels(System.Object destination, ref System.Int32 index, System.Collections.Generic.IList<byte> source, System.Int32 offset, System.Int32 line, System.Int32 count)
    {
        Int32 red, green, blue, pixel;
        System.Byte luma, blueDiff, redDiff;
        var pixels = (System.Int32[])destination;
        for (pixel = 0; pixel < count; pixel++)
        {
            luma = source[offset];
            blueDiff = source[offset + 1];
            redDiff = source[offset + 2];
            // The table holds 256-entry sections at offsets 0, 256, 512, 768, 1024, 1280 and 1536.
            // Sums of entries are fixed-point values shifted right by 16.
            red = (lookupTable[luma] + lookupTable[redDiff + 768]) >> 16;
            green = (lookupTable[luma + 256] + lookupTable[blueDiff + 1024] + lookupTable[redDiff + 1280]) >> 16;
            blue = (lookupTable[luma + 512] + lookupTable[blueDiff + 1536]) >> 16;
            // Each channel is clamped to 0..255, so 300 becomes 255 and -4 becomes 0.
            if (red < 0)
            {
                red = 0;
            }
            else if (red > 255)
            {
                red = 255;
            }

            if (green < 0)
            {
                green = 0;
            }
            else if (green > 255)
            {
                green = 255;
            }

            if (blue < 0)
            {
                blue = 0;
            }
            else if (blue > 255)
            {
                blue = 255;
            }

            red <<= 16;
            green <<= 8;
            // Channels 0x12, 0x34 and 0x56 pack to 0xFF123456. Index is passed by ref, so the next
            // call continues where this one stopped.
            var argb = unchecked((System.Int32)0xff000000) | red | green | blue;
            pixels[index++] = argb;
            offset = offset + this.bytesPerPixel;
        }
    }
}
