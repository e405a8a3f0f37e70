/// <summary>
/// Data filler for down sampled 16-bit paletted bitmap.
/// </summary>
internal sealed class GrayAlphaExpander : kzq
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
    protected override void ExpandGrayWithAlpha(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            // Each row is read at the source offset, rows cdwi bytes apart, and written at the
            // target offset and stride.
            for (int row = 0; row < nrows; row++)
            {
                int targetIndex = row * targetStride + targetOffset; // target position
                int sourceIndex = sourceOffset + cdwi * row;

                for (int column = 0; column < rowWidth; column++)
                {
                    // Each gray byte is followed by an opaque alpha of 255.
                    target[targetIndex] = source[sourceIndex];
                    target[targetIndex + 1] = 255;
                    targetIndex += 2;
                    sourceIndex++;
                }
            }
    }
}
