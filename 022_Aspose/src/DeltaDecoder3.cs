/*
 * Reverses horizontal differencing for pixels with four 16-bit channels: red, green, blue and
 * alpha. Each pixel's eight source bytes are read as four deltas in the configured byte order and
 * added to running sums modulo 65536. The sums are packed into a long as alpha, red, green and
 * blue, from the high bits down. They persist in fields between calls until BeginRow clears them,
 * so a row can be decoded in several pieces. EmitRowBytes advances the sums without writing
 * output.
 */
using Aspose.PSD.FileFormats.Tiff.Enums;
using System.Collections.Generic;

internal sealed class DeltaDecoder3 : PackedBitReader
{
    private readonly int bytesPerPixel;

    private readonly bool isLittleEndian;

    private int previousRed;

    private int previousGreen;

    private int previousBlue;

    private int previousAlpha;

    public DeltaDecoder3(int bitsPerPixel, int width, int height, Aspose.PSD.Rectangle bounds, TiffByteOrder byteOrder) : base(bitsPerPixel, width, height, bounds)
    {
        // This is the source stride per pixel: the loops always read eight bytes per pixel but
        // advance by this amount.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void EmitRun(object destination, ref int destinationIndex, IList<byte> source, int sourceOffset, int reserved, int count)
    {
        int red;
        int green;
        int blue;
        int alpha;
        long[] pixels = (long[])destination;
        red = this.previousRed;
        green = this.previousGreen;
        blue = this.previousBlue;
        alpha = this.previousAlpha;
        bool littleEndian = this.isLittleEndian;
        for (int i = 0; i < count; i++)
        {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            int deltaAlpha;
            if (littleEndian)
            {
                // Little-endian puts the low byte first, so bytes 0x34 then 0x12 give a delta of
                // 0x1234.
                deltaRed = (source[sourceOffset + 1] << 8 | source[sourceOffset]);
                deltaGreen = (source[sourceOffset + 3] << 8 | source[sourceOffset + 2]);
                deltaBlue = (source[sourceOffset + 5] << 8 | source[sourceOffset + 4]);
                deltaAlpha = (source[sourceOffset + 7] << 8 | source[sourceOffset + 6]);
            }
            else
            {
                deltaRed = (source[sourceOffset] << 8 | source[sourceOffset + 1]);
                deltaGreen = (source[sourceOffset + 2] << 8 | source[sourceOffset + 3]);
                deltaBlue = (source[sourceOffset + 4] << 8 | source[sourceOffset + 5]);
                deltaAlpha = (source[sourceOffset + 6] << 8 | source[sourceOffset + 7]);
            }
            // Addition binds tighter than &, so the sum wraps: a previous 65530 plus a delta of 10
            // gives 4.
            red = red + deltaRed & 65535;
            green = green + deltaGreen & 65535;
            blue = blue + deltaBlue & 65535;
            alpha = alpha + deltaAlpha & 65535;
            // Bits 48-63 hold alpha, 32-47 red, 16-31 green and 0-15 blue.
            long pixel = (long)alpha << 48 | (long)red << 32 | (long)green << 16 | (long)blue;
            int index = destinationIndex;
            destinationIndex = index + 1;
            pixels[index] = pixel;
            sourceOffset = sourceOffset + this.bytesPerPixel;
        }
        // These are saved so that the next EmitRun or EmitRowBytes call in the same row continues
        // from them.
        this.previousRed = red;
        this.previousGreen = green;
        this.previousBlue = blue;
        this.previousAlpha = alpha;
    }

    protected override void BeginRow()
    {
        // Each row starts from zero, so the first pixel's deltas are its actual channel values.
        this.previousRed = 0;
        this.previousGreen = 0;
        this.previousBlue = 0;
        this.previousAlpha = 0;
    }

    protected override void EmitRowBytes(IList<byte> data, int offset, int reserved, int count)
    {
        int red = this.previousRed;
        int green = this.previousGreen;
        int blue = this.previousBlue;
        int alpha = this.previousAlpha;
        bool littleEndian = this.isLittleEndian;
        for (int i = 0; i < count; i++)
        {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            int deltaAlpha;
            if (littleEndian)
            {
                deltaRed = (data[offset + 1] << 8 | data[offset]);
                deltaGreen = (data[offset + 3] << 8 | data[offset + 2]);
                deltaBlue = (data[offset + 5] << 8 | data[offset + 4]);
                deltaAlpha = (data[offset + 7] << 8 | data[offset + 6]);
            }
            else
            {
                deltaRed = (data[offset] << 8 | data[offset + 1]);
                deltaGreen = (data[offset + 2] << 8 | data[offset + 3]);
                deltaBlue = (data[offset + 4] << 8 | data[offset + 5]);
                deltaAlpha = (data[offset + 6] << 8 | data[offset + 7]);
            }
            red = red + deltaRed & 65535;
            green = green + deltaGreen & 65535;
            blue = blue + deltaBlue & 65535;
            alpha = alpha + deltaAlpha & 65535;
            // Nothing is stored for these pixels, yet they still advance the sums that later
            // pixels build on.
            offset = offset + this.bytesPerPixel;
        }
        this.previousRed = red;
        this.previousGreen = green;
        this.previousBlue = blue;
        this.previousAlpha = alpha;
    }
}
