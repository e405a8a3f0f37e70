/*
 * Decodes three-component samples stored as horizontal differences into opaque 32-bit ARGB pixels.
 * Each stored byte is a delta added to the running value of the same component, wrapping modulo
 * 256. The running values live in three fields, so consecutive calls within a row continue one
 * accumulation. BeginRow zeroes them, EmitRun turns the accumulated values into pixels through the
 * base class's lookup table, and EmitRowBytes only advances the accumulation without writing
 * pixels.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;

using System.Collections.Generic;

internal sealed class DeltaRgbPixelLoader : ColorTransformBase
{
    private readonly int bytesPerPixel;

    private byte previousFirst;

    private byte previousSecond;

    private byte previousThird;
    public DeltaRgbPixelLoader(int bitCount, int originalWidth, int originalHeight, Aspose.PSD.Rectangle bounds, TiffOptionsSnapshot baselineJpegInformation)
        : base(bitCount, originalWidth, originalHeight, bounds, baselineJpegInformation)
    {
        // This is the step between pixels in the component list; a bit count of 24 gives 3, and
        // any bytes past the first three in a pixel are skipped.
        bytesPerPixel = bitCount / 8;
    }

    protected override void EmitRun(object pixels, ref int offset, IList<byte> components, int offsetInComponents, int quantizeShift, int pixelsCount)
    {
        var table = this.LookupTable;
        var p = previousFirst;
        var p2 = previousSecond;
        var p3 = previousThird;
        var i = 0;
        while (i < pixelsCount)
        {
            // The byte cast wraps the sum; for example, a previous 250 plus a delta of 10 gives 4.
            p = (byte)(components[offsetInComponents] + p);
            p2 = (byte)(components[offsetInComponents + 1] + p2);
            p3 = (byte)(components[offsetInComponents + 2] + p3);
            // Each output channel adds fixed-point table entries from separate 256-entry blocks
            // and drops 16 fraction bits. The first channel uses the first and third components,
            // the second uses all three, and the third uses the first and second.
            var num2 = (table[p] + table[p3 + 768]) >> 16;
            var num3 = (table[p + 256] + table[p2 + 1024] + table[p3 + 1280]) >> 16;
            var num4 = (table[p + 512] + table[p2 + 1536]) >> 16;
            // Clamping keeps each channel within 0..255 so it fits its 8-bit field.
            if (num2 < 0)
            {
                num2 = 0;
            }
            else if (num2 > 255)
            {
                num2 = 255;
            }
            if (num3 < 0)
            {
                num3 = 0;
            }
            else if (num3 > 255)
            {
                num3 = 255;
            }
            if (num4 < 0)
            {
                num4 = 0;
            }
            else if (num4 > 255)
            {
                num4 = 255;
            }
            var num6 = num2 << 16;
            var num7 = num3 << 8;
            // -16777216 is 0xFF000000, full alpha, OR-ed with the channels in bits 16-23, 8-15 and
            // 0-7.
            var argb = -16777216 | num6 | num7 | num4;
            var data = (int[])pixels;
            data[offset++] = argb;
            offsetInComponents += bytesPerPixel;
            i++;
        }
        // Saving the running values lets the next call in the same row continue from the last
        // pixel.
        previousFirst = p;
        previousSecond = p2;
        previousThird = p3;
    }

    /// <summary>
    /// Advances the running values over pixelsCount pixels without producing output, so pixels that
    /// follow in the row still decode from the correct base.
    /// </summary>
    protected override void EmitRowBytes(IList<byte> pixels, int offsetInPixels, int offsetInComponents, int pixelsCount)
    {
        var num = previousFirst;
        var num2 = previousSecond;
        var num3 = previousThird;
        var i = 0;
        while (i < pixelsCount)
        {
            num = (byte)(pixels[offsetInPixels] + num);
            num2 = (byte)(pixels[offsetInPixels + 1] + num2);
            num3 = (byte)(pixels[offsetInPixels + 2] + num3);
            offsetInPixels += bytesPerPixel;
            i++;
        }
        previousFirst = (byte)num;
        previousSecond = (byte)num2;
        previousThird = (byte)num3;
    }

    /// <summary>
    /// Zeroing restarts the differencing, so the next delta is added to zero.
    /// </summary>
    protected override void BeginRow()
    {
        previousFirst = 0;
        previousSecond = 0;
        previousThird = 0;
    }
}
