/// <summary>
/// Data filler for down sampled 16-bit bitmap.
/// </summary>
internal sealed class Rgb16RowDecoder : wwu
{
    /// <summary>
    /// Scales row to target stride.
    /// </summary>
    /// <param name="source">The source array</param>
    /// <param name="sourceOffset">The source offset.</param>
    /// <param name="sourceStride">The source stride.</param>
    /// <param name="rowWidth">Row width in pixels.</param>
    /// <param name="nrows">Number of rows.</param>
    /// <param name="target">The target array.</param>
    /// <param name="targetOffset">The target offset.</param>
    /// <param name="targetStride">The target stride.</param>
    protected override void Decode16BitRgb555(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            // Reads little-endian 16-bit 5-5-5 values and writes them as 4-byte blue, green, red,
            // alpha pixels.
            int targetIndex, offset, value;
            for (int row = 0; row < nrows; row++)
            {
                int rowStart = sourceOffset + djcx * row;
                targetIndex = row * targetStride + targetOffset;
                for (int column = 0; column < rowWidth; column++)
                {
                    // Pixels are 2 bytes each, low byte first.
                    offset = column * 2;
                    value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                    // Each 5-bit channel is scaled to 8 bits with rounding: 31 maps to 255 and 16
                    // to 132.
                    byte red = (byte)(255d / 31d * ((value & 0x7C00) >> 10) + 0.5);
                    byte green = (byte)(255d / 31d * ((value & 0x3E0) >> 5) + 0.5);
                    byte blue = (byte)(255d / 31d * (value & 0x1F) + 0.5);
                    target[targetIndex++] = blue;
                    target[targetIndex++] = green;
                    target[targetIndex++] = red;
                    // Bit 15 is ignored and alpha is always written as 255.
                    target[targetIndex++] = 255;
                }
            }
    }

    /// <summary>
    /// Scales row to target stride.
    /// </summary>
    /// <param name="source">The source array</param>
    /// <param name="sourceOffset">The source offset.</param>
    /// <param name="sourceStride">The source stride.</param>
    /// <param name="rowWidth">Row width in pixels.</param>
    /// <param name="nrows">Number of rows.</param>
    /// <param name="target">The target array.</param>
    /// <param name="targetOffset">The target offset.</param>
    /// <param name="targetStride">The target stride.</param>
    protected override void Decode16BitRgb565(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            // Same as the 5-5-5 decoder, except green has 6 bits.
            int targetIndex, offset, value;
            for (int row = 0; row < nrows; row++)
            {
                int rowStart = sourceOffset + djcx * row;
                targetIndex = row * targetStride + targetOffset;
                for (int column = 0; column < rowWidth; column++)
                {
                    offset = column * 2;
                    value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                    byte red = (byte)(255d / 31d * ((value & 0xF800) >> 11) + 0.5);
                    // Green is scaled over 63, so 63 maps to 255 and 32 to 130.
                    byte green = (byte)(255d / 63d * ((value & 0x7E0) >> 5) + 0.5);
                    byte blue = (byte)(255d / 31d * (value & 0x1F) + 0.5);
                    target[targetIndex++] = blue;
                    target[targetIndex++] = green;
                    target[targetIndex++] = red;
                    target[targetIndex++] = 255;
                }
            }
    }
}
