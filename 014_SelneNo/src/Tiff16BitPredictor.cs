/*
 * Reverses horizontal differencing for pixels stored as four 16-bit samples (red, green, blue,
 * alpha) in either byte order. Each sample is a delta added, modulo 65536, to a running total kept
 * in the four fields, which OnNewRow clears at the start of each row. CopyPixels turns each total
 * into one 64-bit value with colour scaled by alpha, while OnPixelRun only advances the totals
 * over pixels that are not written out. Because the totals live in fields, one row can be handled
 * across several calls of either method.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class Tiff16BitPredictor : PackedPixelReader
{
    private readonly int bytesPerPixel;
    private readonly bool isLittleEndian;

    private int red;
    private int green;
    private int blue;
    private int alpha;

    public Tiff16BitPredictor(int sourcePixelSize, int width, int height, Rectangle region, TiffByteOrder order)
        : base(sourcePixelSize, width, height, region)
    {
        // Bytes to step per pixel: 64 bits gives 8, which matches the eight bytes each pixel read
        // uses.
        this.bytesPerPixel = sourcePixelSize / 8;
        this.isLittleEndian = order == TiffByteOrder.LittleEndian;
    }

    protected override void CopyPixels(
        object array,
        ref int index,
        byte[] orgpixel,
        int offset,
        int stride,
        int count)
    {
        // The caller must pass a long[]; any other array type makes this cast throw
        // InvalidCastException.
        long[] samples = (long[])array;

        // Totals are copied to locals for the loop and written back at the end, so the next call
        // on the same row continues from the last pixel.
        int red = this.red;
        int green = this.green;
        int blue = this.blue;
        int alpha = this.alpha;

        bool littleEndian = this.isLittleEndian;

        for (int n = 0; n < count; n++)
        {
            // TiffSample16Bit
            int red1, green1, blue1, alpha1;
            if (littleEndian)
            {
                // Little-endian: the second byte of each pair is the high byte, so bytes 0x34,
                // 0x12 give 0x1234.
                red1 = orgpixel[offset + 1] << 8 | orgpixel[offset];
                green1 = orgpixel[offset + 3] << 8 | orgpixel[offset + 2];
                blue1 = orgpixel[offset + 5] << 8 | orgpixel[offset + 4];
                alpha1 = orgpixel[offset + 7] << 8 | orgpixel[offset + 6];
            }
            else
            {
                // Big-endian: the first byte of each pair is the high byte.
                red1 = orgpixel[offset] << 8 | orgpixel[offset + 1];
                green1 = orgpixel[offset + 2] << 8 | orgpixel[offset + 3];
                blue1 = orgpixel[offset + 4] << 8 | orgpixel[offset + 5];
                alpha1 = orgpixel[offset + 6] << 8 | orgpixel[offset + 7];
            }

            // Masking to 16 bits wraps the sum: total 65000 plus delta 1000 gives 66000 & 0xffff =
            // 464.
            red = (red + red1) & 0xffff;
            green = (green + green1) & 0xffff;
            blue = (blue + blue1) & 0xffff;
            alpha = (alpha + alpha1) & 0xffff;

            // TiffSampleToULong
            int r, g, b;
            // Colour is scaled by 65535/alpha, so alpha 32768 and red 16384 give about 16384 × 2.0
            // + 0.5, which truncates to 32768. With alpha 0 there is nothing to divide by, and the
            // totals pass through unchanged.
            if (alpha != 0)
            {
                float alphaFactor = 65535F / alpha;
                r = (int)(red * alphaFactor + 0.5);
                g = (int)(green * alphaFactor + 0.5);
                b = (int)(blue * alphaFactor + 0.5);

                // Colour above alpha would exceed 16 bits after scaling, so it is clamped to
                // 0xffff.
                if (r > 0xffff)
                {
                    r = 0xffff;
                }

                if (g > 0xffff)
                {
                    g = 0xffff;
                }

                if (b > 0xffff)
                {
                    b = 0xffff;
                }
            }
            else
            {
                r = red;
                g = green;
                b = blue;
            }

            // Alpha fills bits 48 to 63, then red, green and blue in 16-bit steps down to bit 0.
            // For example, alpha 0xffff and red 1 with zero green and blue give
            // 0xFFFF000100000000.
            long sample = ((long)alpha << 48) | ((long)r << 32) | ((long)g << 16) | (long)b;

            // index is a ref, so the caller's position moves past every sample written.
            samples[index++] = sample;
            offset += this.bytesPerPixel;
        }

        this.red = red;
        this.green = green;
        this.blue = blue;
        this.alpha = alpha;
    }

    protected override void OnPixelRun(byte[] orgpixel, int off, int stride, int count)
    {
        int red = this.red;
        int green = this.green;
        int blue = this.blue;
        int alpha = this.alpha;

        bool littleEndian = this.isLittleEndian;

        for (int n = 0; n < count; n++)
        {
            // TiffSample16Bit
            short red1, green1, blue1, alpha1;
            if (littleEndian)
            {
                // The short cast makes deltas above 0x7FFF negative, but the mask below gives the
                // same total as an unsigned add. For example, 5 + (short)0xFFFF = 4, and (5 +
                // 65535) & 0xffff = 4.
                red1 = (short)(orgpixel[off + 1] << 8 | orgpixel[off]);
                green1 = (short)(orgpixel[off + 3] << 8 | orgpixel[off + 2]);
                blue1 = (short)(orgpixel[off + 5] << 8 | orgpixel[off + 4]);
                alpha1 = (short)(orgpixel[off + 7] << 8 | orgpixel[off + 6]);
            }
            else
            {
                red1 = (short)(orgpixel[off] << 8 | orgpixel[off + 1]);
                green1 = (short)(orgpixel[off + 2] << 8 | orgpixel[off + 3]);
                blue1 = (short)(orgpixel[off + 4] << 8 | orgpixel[off + 5]);
                alpha1 = (short)(orgpixel[off + 6] << 8 | orgpixel[off + 7]);
            }

            red = (red + red1) & 0xffff;
            green = (green + green1) & 0xffff;
            blue = (blue + blue1) & 0xffff;
            alpha = (alpha + alpha1) & 0xffff;

            // Nothing is written here, but each pixel must still be added because every later
            // value in the row builds on it.
            off += this.bytesPerPixel;
        }

        this.red = red;
        this.green = green;
        this.blue = blue;
        this.alpha = alpha;
    }

    protected override void OnNewRow()
    {
        // Differences restart at each row, so the totals return to zero before the row's first
        // pixel.
        alpha = 0;
        red = 0;
        green = 0;
        blue = 0;
    }
}
