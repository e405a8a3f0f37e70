/// <summary>
/// Data filler for 16-bit RGB555 bitmap.
/// </summary>
internal sealed class Rgb555RowDecoder : kzq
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
    protected override void DecodeRgb555Rows(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            // Same as the 5-5-5 decoder, but it writes 3 bytes per pixel with no alpha, and rows
            // are cdwi bytes apart.
            for (int row = 0; row < nrows; row++)
            {
                int rowStart = sourceOffset + cdwi * row, column;
                int targetIndex = row * targetStride + targetOffset, offset, value;

                for (column = 0; column < rowWidth; column++)
                {
                    offset = column * 2;
                    value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                    // Each 5-bit channel is scaled to 8 bits with rounding: 31 maps to 255.
                    byte red = (byte)(255d / 31d * ((value & 0x7C00) >> 10) + 0.5);
                    byte green = (byte)(255d / 31d * ((value & 0x3E0) >> 5) + 0.5);
                    byte blue = (byte)(255d / 31d * (value & 0x1F) + 0.5);
                    target[targetIndex++] = blue;
                    target[targetIndex++] = green;
                    target[targetIndex++] = red;
                }
            }
    }
}
