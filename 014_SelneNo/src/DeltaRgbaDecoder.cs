using System;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

/// <summary>
/// Reverses horizontal differencing of 16-bit RGBA samples and converts them to 32-bit ARGB pixels.
/// </summary>
internal sealed class DeltaRgbaDecoder : PackedPixelReader
{
    private readonly int bytesPerPixel;

    private readonly bool isLittleEndian;

    private int red;

    private int green;

    private int blue;

    private int alpha;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeltaRgbaDecoder"/> class.
    /// </summary>
    /// <param name="bitsPerPixel">The bits per pixel.</param>
    /// <param name="tileWidth">Width of the tile.</param>
    /// <param name="bitsPerSample">The bits per sample.</param>
    /// <param name="destRect">The dest rect.</param>
    /// <param name="byteOrder">The byte order.</param>
    public DeltaRgbaDecoder(int bitsPerPixel, int tileWidth, int bitsPerSample, Rectangle destRect, TiffByteOrder byteOrder)
        : base(bitsPerPixel, tileWidth, bitsPerSample, destRect)
    {
        // Each pixel reads four 16-bit samples (8 bytes) starting at srcIndex, then advances by
        // bytesPerPixel.
        bytesPerPixel = bitsPerPixel / 8;
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    /// <summary>
    /// Processes the single row.
    /// </summary>
    /// <param name="dstArray">The DST.</param>
    /// <param name="dstOffset">The DST offset.</param>
    /// <param name="srcBytes">The src bytes.</param>
    /// <param name="srcIndex">Index of the source.</param>
    /// <param name="startChannelIndex">Index of the start channel.</param>
    /// <param name="count">The pixel count.</param>
    protected override void CopyPixels(object dstArray, ref int dstOffset, byte[] srcBytes, int srcIndex, int startChannelIndex, int count)
    {
        var dstArray1 = (int[])dstArray;

        // The running sums continue from the previous call and are stored back at the end, so a
        // row split over several calls keeps accumulating; only OnNewRow resets them.
        var num1 = this.red;
        var num2 = this.green;
        var num3 = this.blue;
        var num4 = this.alpha;

        var isLittleEndian = this.isLittleEndian;

        // This equals 255 / 65535 and scales a 16-bit sample to 8 bits with rounding, e.g. 65535
        // becomes 255 and 32768 becomes 128.
        const float num5 = 0.0038910506f;

        for (var index = 0; index < count; ++index)
        {
            int num7, num8, num9, num10;

            if (isLittleEndian)
            {
                num7 = (srcBytes[srcIndex + 1] << 8) | srcBytes[srcIndex];
                num8 = (srcBytes[srcIndex + 3] << 8) | srcBytes[srcIndex + 2];
                num9 = (srcBytes[srcIndex + 5] << 8) | srcBytes[srcIndex + 4];
                num10 = (srcBytes[srcIndex + 7] << 8) | srcBytes[srcIndex + 6];
            }
            else
            {
                num7 = (srcBytes[srcIndex] << 8) | srcBytes[srcIndex + 1];
                num8 = (srcBytes[srcIndex + 2] << 8) | srcBytes[srcIndex + 3];
                num9 = (srcBytes[srcIndex + 4] << 8) | srcBytes[srcIndex + 5];
                num10 = (srcBytes[srcIndex + 6] << 8) | srcBytes[srcIndex + 7];
            }

            // Each stored sample is the difference from the previous pixel; adding and masking to
            // 16 bits undoes it with wraparound, e.g. 65530 + 10 gives 4.
            num1 = (num1 + num7) & 65535;
            num2 = (num2 + num8) & 65535;
            num3 = (num3 + num9) & 65535;
            num4 = (num4 + num10) & 65535;

            int num11, num12, num13;

            // Colour is divided by alpha before scaling. For example, red 16384 with alpha 32768
            // becomes 32768. Zero alpha skips the division and keeps the raw values.
            if (num4 != 0)
            {
                var num14 = 65535f / num4;

                // ReSharper disable PossibleLossOfFraction
                num11 = (int)(num1 * num14 + 0.5);
                num12 = (int)(num2 * num14 + 0.5);
                num13 = (int)(num3 * num14 + 0.5);
                // ReSharper restore PossibleLossOfFraction
            }
            else
            {
                num11 = num1;
                num12 = num2;
                num13 = num3;
            }

            // ReSharper disable PossibleLossOfFraction
            num11 = (int)(num11 * num5 + 0.5f);
            num12 = (int)(num12 * num5 + 0.5f);
            num13 = (int)(num13 * num5 + 0.5f);
            var num15 = (int)(num4 * num5 + 0.5f);
            // ReSharper restore PossibleLossOfFraction
            if (num11 > byte.MaxValue)
            {
                num11 = byte.MaxValue;
            }

            if (num12 > byte.MaxValue)
            {
                num12 = byte.MaxValue;
            }

            if (num13 > byte.MaxValue)
            {
                num13 = byte.MaxValue;
            }

            if (num15 > byte.MaxValue)
            {
                num15 = byte.MaxValue;
            }

            // Packed as ARGB: alpha in the top byte, then red, green and blue.
            var num16 = (num15 << 24) | (num11 << 16) | (num12 << 8) | num13;
            dstArray1[dstOffset++] = num16;

            srcIndex += bytesPerPixel;
        }

        this.red = num1;
        this.green = num2;
        this.blue = num3;
        this.alpha = num4;
    }

    /// <summary>
    /// Processes the extra element.
    /// </summary>
    /// <param name="srcBytes">The src bytes.</param>
    /// <param name="srcIndex">Index of the source.</param>
    /// <param name="startChannelIndex">Index of the start channel.</param>
    /// <param name="count">The count.</param>
    protected override void OnPixelRun(byte[] srcBytes, int srcIndex, int startChannelIndex, int count)
    {
        // Advances the running sums over pixels without writing output, so later pixels in the row
        // still decode against the right predecessor.
        var isLittleEndian = this.isLittleEndian;
        var num5 = this.red;
        var num6 = this.green;
        var num7 = this.blue;
        var num8 = this.alpha;

        for (int index = 0; index < count; ++index)
        {
            int num9, num10, num11, num12;

            if (isLittleEndian)
            {
                num9 = (srcBytes[srcIndex + 1] << 8) | srcBytes[srcIndex];
                num10 = (srcBytes[srcIndex + 3] << 8) | srcBytes[srcIndex + 2];
                num11 = (srcBytes[srcIndex + 5] << 8) | srcBytes[srcIndex + 4];
                num12 = (srcBytes[srcIndex + 7] << 8) | srcBytes[srcIndex + 6];
            }
            else
            {
                num9 = (srcBytes[srcIndex] << 8) | srcBytes[srcIndex + 1];
                num10 = (srcBytes[srcIndex + 2] << 8) | srcBytes[srcIndex + 3];
                num11 = (srcBytes[srcIndex + 4] << 8) | srcBytes[srcIndex + 5];
                num12 = (srcBytes[srcIndex + 6] << 8) | srcBytes[srcIndex + 7];
            }

            num5 = (num5 + num9) & 65535;
            num6 = (num6 + num10) & 65535;
            num7 = (num7 + num11) & 65535;
            num8 = (num8 + num12) & 65535;

            srcIndex += bytesPerPixel;
        }

        red = num5;
        green = num6;
        blue = num7;
        alpha = num8;
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    protected override void OnNewRow()
    {
        // Differencing restarts on each row, so every sum returns to zero.
        this.alpha = 0;
        this.red = 0;
        this.green = 0;
        this.blue = 0;
    }
}
