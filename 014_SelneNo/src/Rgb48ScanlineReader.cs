/*
 * Unpacks pixels of three 16-bit channels into 64-bit values. The byte order is fixed once from
 * the TIFF byte order. CopyPixels writes count pixels at the shared index, advancing offset by
 * step bytes after each pixel.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class Rgb48ScanlineReader : PackedPixelReader
{
    private readonly bool isLittleEndian;
    private readonly int step;

    public Rgb48ScanlineReader(int pixelsCount, int recordSize, int processedPixels, Rectangle rect, TiffByteOrder format) : base(pixelsCount, recordSize, processedPixels, rect)
    {
        // For example, a pixelsCount of 48 gives a step of 6 bytes, the six bytes read for each
        // pixel.
        this.step = pixelsCount / 8;
        this.isLittleEndian = format == TiffByteOrder.LittleEndian;
    }

    protected override void CopyPixels(object array, ref int index, byte[] buffer, int offset, int length, int count)
    {
        long[] pixels = (long[])array;
        bool littleEndian = this.isLittleEndian;
        for (int i = 0; i < count; i++)
        {
            int red, green, blue;
            if (littleEndian)
            {
                red = (int)buffer[offset + 1] << 8 | (int)buffer[offset];
                green = (int)buffer[offset + 3] << 8 | (int)buffer[offset + 2];
                blue = (int)buffer[offset + 5] << 8 | (int)buffer[offset + 4];
            }
            else
            {
                red = (int)buffer[offset] << 8 | (int)buffer[offset + 1];
                green = (int)buffer[offset + 2] << 8 | (int)buffer[offset + 3];
                blue = (int)buffer[offset + 4] << 8 | (int)buffer[offset + 5];
            }

            // The top 16 bits are all ones, and red, green and blue fill the next three 16-bit
            // fields. For example, red 0x1234, green 0 and blue 0xFFFF give 0xFFFF12340000FFFF.
            long pixel = unchecked((long)0xFFFF000000000000) | (long)red << 32 | (long)green << 16 | (long)blue;
            pixels[index++] = pixel;
            offset += this.step;
        }
    }
}
