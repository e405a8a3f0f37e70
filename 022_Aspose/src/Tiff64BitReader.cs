/*
 * Converts runs of 64-bit pixels into packed longs. Each pixel has four 16-bit samples in the
 * order red, green, blue, alpha. The byte order chosen in the constructor decides which byte of
 * each pair is high. The colour samples are divided by alpha and capped at 65535. Each result has
 * alpha in bits 48–63, red in 32–47, green in 16–31 and blue in 0–15, and is written at position,
 * which advances once per pixel.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;

/// <summary>
/// Класс для чтения 64-битного значения образца данных.
/// </summary>
internal sealed class Tiff64BitReader : PackedBitReader
{
    private readonly int bytesPerPixel;
    private readonly bool littleEndian;

    public Tiff64BitReader(int bitsPerPixel, int bitsPerSample, int samplesPerPixel, Rectangle area, TiffByteOrder byteOrder)
        : base(bitsPerPixel, bitsPerSample, samplesPerPixel, area)
    {
        // This is the step between pixels in data; for 64 bits per pixel it is 8, matching the
        // eight bytes read per pixel.
        this.bytesPerPixel = bitsPerPixel / 8;
        littleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void EmitRun(object target, ref int position, IList<byte> data, int offset, int extra, int count)
    {
        int alpha, red, green, blue, i, rawRed, rawGreen, rawBlue;
        float factor;
        var output = (long[])target;
        bool isLittle = littleEndian;

        for (i = 0; i < count; i++)
        {
            if (isLittle)
            {
                rawRed = (data[offset + 1] << 8) | data[offset];
                rawGreen = (data[offset + 3] << 8) | data[offset + 2];
                rawBlue = (data[offset + 5] << 8) | data[offset + 4];
                alpha = (data[offset + 7] << 8) | data[offset + 6];
            }
            else
            {
                rawRed = (data[offset] << 8) | data[offset + 1];
                rawGreen = (data[offset + 2] << 8) | data[offset + 3];
                rawBlue = (data[offset + 4] << 8) | data[offset + 5];
                alpha = (data[offset + 6] << 8) | data[offset + 7];
            }

            if (alpha != 0)
            {
                // Example: alpha 32768 gives a factor near 1.99997, so rawRed 16384 becomes
                // (int)(32767.5 + 0.5) = 32768; a sample above alpha scales past 65535 and is
                // capped below.
                factor = 65535f / alpha;
                red = (int)((rawRed * factor) + 0.5);
                green = (int)((rawGreen * factor) + 0.5);
                blue = (int)((rawBlue * factor) + 0.5);
            }
            else
            {
                // Zero alpha keeps the raw samples and avoids dividing by zero.
                red = rawRed;
                green = rawGreen;
                blue = rawBlue;
            }

            int alphaValue = alpha;
            if (red > 0xFFFF)
                red = 0xFFFF;
            if (green > 0xFFFF)
                green = 0xFFFF;
            if (blue > 0xFFFF)
                blue = 0xFFFF;

            // Alpha is cast to long before the 48-bit shift, so its bits are not lost in 32-bit
            // arithmetic.
            long packed = (((long)alphaValue) << 48) | ((long)red << 32) | ((long)green << 16) | blue;
            output[position++] = packed;
            offset += this.bytesPerPixel;
        }
    }
}
