/*
 * Decodes pixels whose three 16-bit channels are stored as horizontal differences. Each stored
 * value is added to a running sum per channel, wrapping modulo 65536; the sums live in fields so
 * they carry across calls within a row, and OnNewRow resets them to zero. CopyPixels packs the
 * three sums into one long per output pixel, while OnPixelRun advances the sums without output so
 * pixels after a skipped run still decode correctly.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

/// <summary>
/// Represents a reader of horizontally differenced 16-bit per channel pixels.
/// </summary>
internal sealed class RgbDeltaDecoder : PackedPixelReader
{
    /// <summary>
    /// Stride between pixels in the input; 48 bits per pixel gives 6. Only the first 6 bytes of
    /// each pixel are read, so any further bytes are stepped over.
    /// </summary>
    private readonly int bytesPerPixel;
    private readonly bool isLittleEndian;
    /// <summary>
    /// Running channel sums carried between calls in the same row; they must be zero at each row
    /// start.
    /// </summary>
    private int accumulatedFirst;
    private int accumulatedSecond;
    private int accumulatedThird;

    public RgbDeltaDecoder(int bitsPerPixel, int width, int height, Rectangle charBounds, TiffByteOrder byteOrder)
        : base(bitsPerPixel, width, height, charBounds)
    {
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    /// <summary>
    /// Processes the data.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="index">The index.</param>
    /// <param name="data">The data.</param>
    /// <param name="dataOffset">The data offset.</param>
    /// <param name="byteCount">The byte count.</param>
    /// <param name="pixelCount">The pixel count.</param>
    protected override void CopyPixels(object result, ref int index, byte[] data, int dataOffset, int byteCount, int pixelCount)
    {
        int cmyk16Value;
        int cmyk16Value2;
        int cmyk16Value3;
        int cmyk16Value4;
        int dy;
        int dm;
        int dc;
        long[] cmyk = (long[])result;
        cmyk16Value = this.accumulatedFirst;
        cmyk16Value2 = this.accumulatedSecond;
        cmyk16Value3 = this.accumulatedThird;
        int bytes = this.bytesPerPixel;
        bool order = this.isLittleEndian;

        for (cmyk16Value4 = 0; cmyk16Value4 < pixelCount; cmyk16Value4++)
        {
            if (order)
            {
                // Little-endian example: bytes 0x34, 0x12 give 0x1234.
                dy = (data[dataOffset + 1] << 8) | data[dataOffset];
                dm = (data[dataOffset + 3] << 8) | data[dataOffset + 2];
                dc = (data[dataOffset + 5] << 8) | data[dataOffset + 4];
            }
            else
            {
                dy = (data[dataOffset] << 8) | data[dataOffset + 1];
                dm = (data[dataOffset + 2] << 8) | data[dataOffset + 3];
                dc = (data[dataOffset + 4] << 8) | data[dataOffset + 5];
            }

            // The mask keeps 16 bits: 0xFFF0 plus 0x0020 gives 0x10010, stored as 0x0010.
            cmyk16Value = (cmyk16Value + dy) & 0xffff;
            cmyk16Value2 = (cmyk16Value2 + dm) & 0xffff;
            cmyk16Value3 = (cmyk16Value3 + dc) & 0xffff;
            // The constant sets the top 16 bits to all ones; the first sum goes to bits 32 to 47,
            // the second to 16 to 31, the third to 0 to 15.
            long pixel = (-281474976710656L) | ((long)cmyk16Value << 32) | ((long)cmyk16Value2 << 16) | (cmyk16Value3);
            // index is passed by ref, so the caller sees how far output advanced.
            cmyk[index++] = pixel;
            dataOffset += bytes;
        }

        // Saved so the next call in the same row continues from the last pixel.
        this.accumulatedFirst = cmyk16Value;
        this.accumulatedSecond = cmyk16Value2;
        this.accumulatedThird = cmyk16Value3;
    }

    /// <summary>
    /// Skips current pixels.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="dataOffset">The data offset.</param>
    /// <param name="byteCount">The byte count.</param>
    /// <param name="pixelCount">The pixel count.</param>
    protected override void OnPixelRun(byte[] data, int dataOffset, int byteCount, int pixelCount)
    {
        int cmyk16Value;
        int cmyk16Value2;
        int cmyk16Value3;
        int cmyk16Value4;
        int dy;
        int dm;
        int dc;
        bool order = this.isLittleEndian;
        cmyk16Value = this.accumulatedFirst;
        cmyk16Value2 = this.accumulatedSecond;
        cmyk16Value3 = this.accumulatedThird;
        int bytes = this.bytesPerPixel;

        for (cmyk16Value4 = 0; cmyk16Value4 < pixelCount; cmyk16Value4++)
        {
            if (order)
            {
                dy = (data[dataOffset + 1] << 8) | data[dataOffset];
                dm = (data[dataOffset + 3] << 8) | data[dataOffset + 2];
                dc = (data[dataOffset + 5] << 8) | data[dataOffset + 4];
            }
            else
            {
                dy = (data[dataOffset] << 8) | data[dataOffset + 1];
                dm = (data[dataOffset + 2] << 8) | data[dataOffset + 3];
                dc = (data[dataOffset + 4] << 8) | data[dataOffset + 5];
            }

            // Same accumulation as CopyPixels without output; dropping it would offset every later
            // pixel in the row.
            cmyk16Value = (cmyk16Value + dy) & 0xffff;
            cmyk16Value2 = (cmyk16Value2 + dm) & 0xffff;
            cmyk16Value3 = (cmyk16Value3 + dc) & 0xffff;
            dataOffset += bytes;
        }

        this.accumulatedFirst = cmyk16Value;
        this.accumulatedSecond = cmyk16Value2;
        this.accumulatedThird = cmyk16Value3;
    }

    /// <summary>
    /// Resets the accumulated values at the start of a row.
    /// </summary>
    protected override void OnNewRow()
    {
        // Differences restart at each row, so the first pixel's stored values are its actual
        // values.
        this.accumulatedFirst = 0;
        this.accumulatedSecond = 0;
        this.accumulatedThird = 0;
    }
}
