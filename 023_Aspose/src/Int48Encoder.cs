using System.Collections.Generic;

/// <summary>
/// Represents a 48bpp RGB image.
/// </summary>
internal sealed class Int48Encoder : PackedBitmapReader
{
    private readonly bool isLittleEndian;
    private readonly int bytesPerPixel;

    /// <summary>
    /// Initializes a new instance of the 48bpp <see cref="Int48Encoder"/> class.
    /// </summary>
    /// <param name="bitsPerPixel">The number of bits per pixel.</param>
    /// <param name="width">The width passed to the base reader.</param>
    /// <param name="height">The height passed to the base reader.</param>
    /// <param name="region">The image region.</param>
    /// <param name="byteOrder">The byte order of the samples.</param>
    public Int48Encoder(int bitsPerPixel, int width, int height, ImageRegion region, ByteOrder byteOrder)
        : base(bitsPerPixel, width, height, region)
    {
        // Used as the step between pixels in a row; at 48 bits per pixel it is 6, so three 16-bit
        // samples take up one pixel's bytes.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    /// <summary>
    /// Returns the packed RGB values bits from the provided scan row.
    /// </summary>
    /// <param name="destination">The array that receives the packed RGB values.</param>
    /// <param name="index">The position in <paramref name="destination"/> at which to write; advanced for each pixel.</param>
    /// <param name="row">The scan row from which to get the data.</param>
    /// <param name="offset">The zero-based index in <paramref name="row"/> at which to start.</param>
    /// <param name="columns">The number of columns in this scan row.</param>
    /// <param name="count">The number of pixels to retrieve.</param>
    protected override void UnpackSamples(object destination, ref int index, IList<byte> row, int offset, int columns, int count)
    {
        // The destination has to be a long array, or the cast throws.
        long[] pixels = (long[])destination;
        bool littleEndian = this.isLittleEndian;
        for (int i = 0; i < count; i++)
        {
            int red, green, blue;
            if (littleEndian)
            {
                // Little-endian samples keep the low byte first: the bytes 0x34, 0x12 give red
                // 0x1234.
                red = (row[offset + 1] << 8) | row[offset];
                green = (row[offset + 3] << 8) | row[offset + 2];
                blue = (row[offset + 5] << 8) | row[offset + 4];
            }
            else
            {
                // Big-endian samples keep the high byte first: the bytes 0x12, 0x34 give red
                // 0x1234.
                red = (row[offset] << 8) | row[offset + 1];
                green = (row[offset + 2] << 8) | row[offset + 3];
                blue = (row[offset + 4] << 8) | row[offset + 5];
            }

            // The constant sets the top 16 bits, which lie above red, and each channel takes its
            // own 16 bits: red in bits 32 to 47, green in 16 to 31, blue in 0 to 15.
            long pixel = -281474976710656 | ((long)red << 32) | ((long)green << 16) | blue;
            pixels[index++] = pixel;
            // Offset moves forward by the whole pixel size, and index moves forward by one per
            // pixel.
            offset += this.bytesPerPixel;
        }
    }
}
