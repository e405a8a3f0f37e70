/*
 * Decodes rows of four-byte pixels into packed ARGB ints. Each channel (red, green, blue and alpha
 * at offsets 0 to 3) is stored as a difference from the previous pixel, and the colour channels
 * are divided by alpha before packing. The four running channel values live in fields, so one row
 * can be decoded across several calls. OnRowStart zeroes them, WritePixels decodes and writes a
 * run of columns, and OnSegmentWrite only moves the running values past a run without writing
 * output.
 */
using System.Collections.Generic;

internal sealed class ArgbAccumulator : ArgbDecoder
{
    /// <summary>
    /// Running channel values of the last decoded pixel. They persist between calls so that a later
    /// segment of the same row continues from them.
    /// </summary>
    private byte previousRed;
    private byte previousGreen;
    private byte previousBlue;
    private byte previousAlpha;

    protected override void WritePixels(
        object destinationRow,
        ref int destinationIndex,
        IList<byte> sourceRow,
        int sourceIndexX,
        int sourceIndexY,
        int columnsCount)
    {
        int[] pixels = (int[])destinationRow;

        int red = this.previousRed;
        int green = this.previousGreen;
        int blue = this.previousBlue;
        int alpha = this.previousAlpha;

        for (int i = 0; i < columnsCount; i++)
        {
            // Each source byte is a difference added to the running value, wrapping at 256; e.g. a
            // running 250 plus a delta of 10 gives 4.
            alpha = (byte)(sourceRow[sourceIndexX + 3] + alpha);
            red = (byte)(sourceRow[sourceIndexX] + red);
            green = (byte)(sourceRow[sourceIndexX + 1] + green);
            blue = (byte)(sourceRow[sourceIndexX + 2] + blue);

            double scale = 0.0;
            // Divides colour by alpha to undo premultiplication. With alpha 0 the scale stays 0,
            // so the pixel becomes 0 in every channel. E.g. alpha 128 and red 64 give 64 × 255/128
            // + 0.5 = 128.
            if (alpha != 0)
            {
                scale = 255d / alpha;
            }

            var scaledRed = (int)(red * scale + 0.5);
            var scaledGreen = (int)(green * scale + 0.5);
            var scaledBlue = (int)(blue * scale + 0.5);
            // Clamping is needed because a colour value can exceed alpha; e.g. red 200 with alpha
            // 100 scales to 510 and is cut to 255.
            if (scaledRed > 255)
            {
                scaledRed = 255;
            }

            if (scaledGreen > 255)
            {
                scaledGreen = 255;
            }

            if (scaledBlue > 255)
            {
                scaledBlue = 255;
            }

            // Alpha goes in the top byte, then red, green and blue; any alpha above 127 makes the
            // packed int negative.
            int argb = (alpha << 24) | (scaledRed << 16) | ((scaledGreen << 8) | scaledBlue);

            pixels[(destinationIndex++)] = argb;
            sourceIndexX += this.bytesPerPixel;
        }

        this.previousRed = (byte)red;
        this.previousGreen = (byte)green;
        this.previousBlue = (byte)blue;
        this.previousAlpha = (byte)alpha;
    }

    /// <summary>
    /// Runs the same accumulation as WritePixels but writes nothing, so the pixels after these
    /// columns still decode from the correct running values.
    /// </summary>
    protected override void OnSegmentWrite(
        IList<byte> sourceRow,
        int sourceIndexX,
        int sourceIndexY,
        int columnsCount)
    {
        int red = this.previousRed;
        int green = this.previousGreen;
        int blue = this.previousBlue;
        int alpha = this.previousAlpha;

        for (int i = 0; i < columnsCount; i++)
        {
            alpha = (byte)(sourceRow[sourceIndexX + 3] + alpha);
            red = (byte)(sourceRow[sourceIndexX] + red);
            green = (byte)(sourceRow[sourceIndexX + 1] + green);
            blue = (byte)(sourceRow[sourceIndexX + 2] + blue);

            sourceIndexX += this.bytesPerPixel;
        }

        this.previousRed = (byte)red;
        this.previousGreen = (byte)green;
        this.previousBlue = (byte)blue;
        this.previousAlpha = (byte)alpha;
    }

    /// <summary>
    /// With the running values zeroed, the first pixel of each row decodes to its stored bytes
    /// unchanged.
    /// </summary>
    protected override void OnRowStart()
    {
        this.previousAlpha = 0;
        this.previousRed = 0;
        this.previousGreen = 0;
        this.previousBlue = 0;
    }
}
