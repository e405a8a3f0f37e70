/*
 * Unpacks rows of 16-bit-per-sample RGBA pixels into packed long values, reading samples in the
 * file's byte order. Color samples are divided by alpha and rounded, clamped to 65535, and packed
 * with the original alpha as alpha, red, green and blue from the high to the low 16 bits.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class Tiff16BitRowReader : BitPackedPixelWriter
{
    private readonly int bytesPerPixel;
    private readonly bool isLittleEndian;

    public Tiff16BitRowReader(int bitsPerPixel, int width, int height, Rectangle area, TiffByteOrder byteOrder) : base(bitsPerPixel, width, height, area)
    {
        // The loop reads eight bytes per pixel and steps by this value, so it expects 64 bits per
        // pixel.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void WritePixels(object destination, ref int destinationIndex, byte[] data, int offset, int bitOffset, int count)
    {
        int red;
        int green;
        int blue;
        int alpha;
        int i;
        int scaledRed;
        int scaledGreen;
        int scaledBlue;
        float scale;
        long[] pixels = (long[]) destination;
        bool littleEndian = this.isLittleEndian;
        for (i = 0; i < count; i++)
        {
            if (littleEndian)
            {
                // Little-endian puts the low byte first: bytes 0x34, 0x12 give 0x1234.
                red = (data[offset + 1] << 8) | data[offset];
                green = (data[offset + 3] << 8) | data[offset + 2];
                blue = (data[offset + 5] << 8) | data[offset + 4];
                alpha = (data[offset + 7] << 8) | data[offset + 6];
            }
            else
            {
                red = (data[offset] << 8) | data[offset + 1];
                green = (data[offset + 2] << 8) | data[offset + 3];
                blue = (data[offset + 4] << 8) | data[offset + 5];
                alpha = (data[offset + 6] << 8) | data[offset + 7];
            }
            if (alpha != 0)
            {
                // Example: alpha 32768 and red 16384 give a scale of 1.99997 and red 32768; red
                // 40000 with alpha 30000 gives 87380, which is clamped below to 65535.
                scale = 65535f / alpha;
                scaledRed = (int) ((red * scale) + 0.5);
                scaledGreen = (int) ((green * scale) + 0.5);
                scaledBlue = (int) ((blue * scale) + 0.5);
            }
            else
            {
                // Zero alpha skips the division and keeps the samples as read.
                scaledRed = red;
                scaledGreen = green;
                scaledBlue = blue;
            }
            int storedAlpha = alpha;
            if (scaledRed > 0xffff)
            {
                scaledRed = 0xffff;
            }
            if (scaledGreen > 0xffff)
            {
                scaledGreen = 0xffff;
            }
            if (scaledBlue > 0xffff)
            {
                scaledBlue = 0xffff;
            }
            long packed = ((((long) storedAlpha) << 0x30) | (((long) scaledRed) << 0x20)) | (((long) scaledGreen) << 0x10) | ((long) scaledBlue);
            pixels[destinationIndex++] = packed;
            offset += this.bytesPerPixel;
        }
    }
}
