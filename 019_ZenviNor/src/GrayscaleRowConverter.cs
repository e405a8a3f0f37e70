/// <summary>
/// Data writer for 32-bit floating point grayscale bitmap.
/// </summary>
internal sealed class GrayscaleRowConverter : sca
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
    protected override void ConvertToGrayscale(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            // Each 4-byte pixel in blue, green, red, pad order becomes one 4-byte float.
            for (int row = 0; row < nrows; row++)
            {
                // Source rows are djcx bytes apart, and the sourceStride argument is not used.
                int sourceIndex = sourceOffset + djcx * row, targetIndex = row * targetStride + targetOffset;
                for (int column = 0; column < rowWidth; column++)
                {
                    byte blue = source[sourceIndex++];
                    byte green = source[sourceIndex++];
                    byte red = source[sourceIndex++];
                    // The fourth byte is skipped, so alpha does not affect the gray value.
                    sourceIndex++;

                    // The weights add up to 1, so the result stays between 0 and 255; for example
                    // pure red 255 gives about 54.2.
                    var bytes
                        = System.BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
                    // GetBytes uses the machine byte order, so the float is written in that order.
                    System.Buffer.BlockCopy(bytes, 0, target, targetIndex, bytes.Length);
                    targetIndex += bytes.Length;
                }
            }
    }
}
