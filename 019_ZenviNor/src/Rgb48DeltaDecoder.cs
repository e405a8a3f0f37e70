/*
 * Decodes pixels stored as 16-bit red, green and blue differences from the previous pixel in the
 * same row into opaque 32-bit ARGB colors. Running totals persist in fields across calls and are
 * reset by OnRowStart, so a row may be fed in several pieces. WritePixels decodes and stores
 * colors; OnSegmentWrite only advances the totals so later pixels still sum correctly.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class Rgb48DeltaDecoder : RasterBitWriter
{
    /// <summary>
    /// Byte distance between consecutive pixels; only the first six bytes of each pixel are read,
    /// so with 64 bits per pixel the last two are skipped.
    /// </summary>
    private readonly int bytesPerPixel;
    private readonly bool isLittleEndian;
    /// <summary>
    /// Running channel totals carried between calls within one row.
    /// </summary>
    private int red;
    private int green;
    private int blue;

    public Rgb48DeltaDecoder(int bitsPerPixel, int width, int height, Rectangle area, TiffByteOrder byteOrder) : base(bitsPerPixel, width, height, area)
    {
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void WritePixels(object buffer, ref int bufferIndex, IList<byte> data, int offset, int position, int count)
    {
        int[] pixels = (int[])buffer;
        int currentRed = this.red;
        int currentGreen = this.green;
        int currentBlue = this.blue;
        int step = this.bytesPerPixel;
        bool littleEndian = this.isLittleEndian;
        // Maps 0..65535 to 0..255 with rounding: 32768 gives about 127.5, plus 0.5, truncated to
        // 128.
        float scale = 0.0038910506f;
        for (int i = 0; i < count; i++)
        {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            if (littleEndian)
            {
                // Little-endian input puts the low byte first: bytes 0x34, 0x12 give 0x1234.
                deltaRed = ((int)data[offset + 1] << 8 | (int)data[offset]);
                deltaGreen = ((int)data[offset + 3] << 8 | (int)data[offset + 2]);
                deltaBlue = ((int)data[offset + 5] << 8 | (int)data[offset + 4]);
            }
            else
            {
                deltaRed = ((int)data[offset] << 8 | (int)data[offset + 1]);
                deltaGreen = ((int)data[offset + 2] << 8 | (int)data[offset + 3]);
                deltaBlue = ((int)data[offset + 4] << 8 | (int)data[offset + 5]);
            }
            // Adds the delta and wraps modulo 65536, so a delta of 0xFFFF acts as −1: 0x0010 +
            // 0xFFFF gives 0x000F.
            currentRed = currentRed + deltaRed & 65535;
            currentGreen = currentGreen + deltaGreen & 65535;
            currentBlue = currentBlue + deltaBlue & 65535;
            int redByte = (int)((float)currentRed * scale + 0.5f);
            int greenByte = (int)((float)currentGreen * scale + 0.5f);
            int blueByte = (int)((float)currentBlue * scale + 0.5f);
            // Caps each channel at 255 so it cannot spill into the neighboring channel's bits when
            // packed.
            if (redByte > 255)
            {
                redByte = 255;
            }
            if (greenByte > 255)
            {
                greenByte = 255;
            }
            if (blueByte > 255)
            {
                blueByte = 255;
            }
            // Full alpha in the top byte, then red, green, blue.
            int color = -16777216 | redByte << 16 | greenByte << 8 | blueByte;
            pixels[bufferIndex++] = color;
            offset += step;
        }
        // Saves the totals so the next call in the same row continues from here.
        this.red = currentRed;
        this.green = currentGreen;
        this.blue = currentBlue;
    }

    /// <summary>
    /// Same delta decoding with no output, so pixels that are not stored still feed the sums for
    /// the pixels after them in the row.
    /// </summary>
    protected override void OnSegmentWrite(IList<byte> data, int offset, int position, int count)
    {
        bool littleEndian = this.isLittleEndian;
        int currentRed = this.red;
        int currentGreen = this.green;
        int currentBlue = this.blue;
        for (int i = 0; i < count; i++)
        {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            if (littleEndian)
            {
                deltaRed = ((int)data[offset + 1] << 8 | (int)data[offset]);
                deltaGreen = ((int)data[offset + 3] << 8 | (int)data[offset + 2]);
                deltaBlue = ((int)data[offset + 5] << 8 | (int)data[offset + 4]);
            }
            else
            {
                deltaRed = ((int)data[offset] << 8 | (int)data[offset + 1]);
                deltaGreen = ((int)data[offset + 2] << 8 | (int)data[offset + 3]);
                deltaBlue = ((int)data[offset + 4] << 8 | (int)data[offset + 5]);
            }
            currentRed = currentRed + deltaRed & 65535;
            currentGreen = currentGreen + deltaGreen & 65535;
            currentBlue = currentBlue + deltaBlue & 65535;
            offset += this.bytesPerPixel;
        }
        this.red = currentRed;
        this.green = currentGreen;
        this.blue = currentBlue;
    }

    /// <summary>
    /// Each row's first delta is taken against zero.
    /// </summary>
    protected override void OnRowStart()
    {
        this.red = 0;
        this.green = 0;
        this.blue = 0;
    }
}
