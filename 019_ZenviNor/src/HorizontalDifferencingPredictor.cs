/*
 * Undoes horizontal differencing on 16-bit, four-channel samples. Each pixel's stored values are
 * deltas added to running sums of red, green, blue and alpha, wrapped to 16 bits. WritePixels
 * emits each rebuilt pixel as a packed long with color scaled by alpha, while OnSegmentWrite only
 * advances the sums. Both resume from and save the same four fields, so calls within a row must
 * come in pixel order. OnRowStart zeroes the sums so each row starts over.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class HorizontalDifferencingPredictor : RasterBitWriter
{
    /// <summary>
    /// Byte distance between pixels in decoded, set to the constructor's width divided by 8. Width
    /// 64 gives 8 bytes, the four 2-byte samples read per pixel.
    /// </summary>
    private readonly int pixelStep;
    private readonly bool littleEndianOrder;
    private int red;
    private int green;
    private int blue;
    private int alpha;

    public HorizontalDifferencingPredictor(int width, int bitsPerPixel, int subSamples, Rectangle rectangle, TiffByteOrder byteOrder)
        : base(width, bitsPerPixel, subSamples, rectangle)
    {
        this.pixelStep = width / 8;
        this.littleEndianOrder = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void WritePixels(object data, ref int offset, IList<byte> decoded, int pos, int stride, int width)
    {
        long[] result = (long[])data;

        int rvar = this.red;
        int gvar = this.green;
        int bvar = this.blue;
        int avar = this.alpha;
        bool littleEndian = this.littleEndianOrder;

        for (var i = 0; i < width; i++)
        {
            int r1;
            int g1;
            int b1;
            int a1;

            // Each sample is two bytes. For little-endian, bytes 0x34, 0x12 give 0x1234; for
            // big-endian, the first byte is the high one.
            if (littleEndian)
            {
                r1 = (decoded[pos + 1] << 8) | decoded[pos];
                g1 = (decoded[pos + 3] << 8) | decoded[pos + 2];
                b1 = (decoded[pos + 5] << 8) | decoded[pos + 4];
                a1 = (decoded[pos + 7] << 8) | decoded[pos + 6];
            }
            else
            {
                r1 = (decoded[pos] << 8) | decoded[pos + 1];
                g1 = (decoded[pos + 2] << 8) | decoded[pos + 3];
                b1 = (decoded[pos + 4] << 8) | decoded[pos + 5];
                a1 = (decoded[pos + 6] << 8) | decoded[pos + 7];
            }

            // Masking keeps each sum in 0..0xffff, so it wraps like an unsigned 16-bit add: 0xFFF0
            // plus 0x0020 gives 0x0010.
            rvar += r1;
            rvar &= 0xffff;
            gvar += g1;
            gvar &= 0xffff;
            bvar += b1;
            bvar &= 0xffff;
            avar += a1;
            avar &= 0xffff;

            int r;
            int g;
            int b;
            // Color is divided by alpha, scaled back to 16 bits, rounded and clamped. With alpha
            // 0x8000 and red 0x4000 the ratio is about 2, so red becomes 32768. Zero alpha skips
            // the division and keeps the raw sums.
            if (avar != 0)
            {
                float ratio = 0xffff / (float)avar; // normalize to 16 bit
                r = (int)(rvar * ratio + 0.5);
                g = (int)(gvar * ratio + 0.5);
                b = (int)(bvar * ratio + 0.5);
                if (r > 0xffff) r = 0xffff;
                if (g > 0xffff) g = 0xffff;
                if (b > 0xffff) b = 0xffff;
            }
            else
            {
                r = rvar;
                g = gvar;
                b = bvar;
            }

            // Layout from high bits to low: alpha in bits 48-63, then red, green and blue in
            // 16-bit fields.
            long pixel = ((long)avar << 48) | ((long)r << 32) | ((long)g << 16) | b;

            result[offset++] = pixel;

            pos += this.pixelStep;
        }

        this.red = rvar;
        this.green = gvar;
        this.blue = bvar;
        this.alpha = avar;
    }

    protected override void OnSegmentWrite(IList<byte> decoded, int start, int bytes, int width)
    {
        bool littleEndian = this.littleEndianOrder;

        int rvar = this.red;
        int gvar = this.green;
        int bvar = this.blue;
        int avar = this.alpha;

        for (var i = 0; i < width; i++)
        {
            // Casting to short makes deltas of 0x8000 and up negative, but after the 0xffff mask
            // the sums match those in WritePixels.
            short r1, g1, b1, a1;

            if (littleEndian)
            {
                r1 = (short)((decoded[start + 1] << 8) | decoded[start]);
                g1 = (short)((decoded[start + 3] << 8) | decoded[start + 2]);
                b1 = (short)((decoded[start + 5] << 8) | decoded[start + 4]);
                a1 = (short)((decoded[start + 7] << 8) | decoded[start + 6]);
            }
            else
            {
                r1 = (short)((decoded[start] << 8) | decoded[start + 1]);
                g1 = (short)((decoded[start + 2] << 8) | decoded[start + 3]);
                b1 = (short)((decoded[start + 4] << 8) | decoded[start + 5]);
                a1 = (short)((decoded[start + 6] << 8) | decoded[start + 7]);
            }

            rvar += r1;
            rvar &= 0xffff;
            gvar += g1;
            gvar &= 0xffff;
            bvar += b1;
            bvar &= 0xffff;
            avar += a1;
            avar &= 0xffff;
            start += this.pixelStep;
        }

        this.red = rvar;
        this.green = gvar;
        this.blue = bvar;
        this.alpha = avar;
    }

    protected override void OnRowStart()
    {
        this.alpha = 0;
        this.red = 0;
        this.green = 0;
        this.blue = 0;
    }
}
