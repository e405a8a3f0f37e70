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
            // The offsets, strides and sizes are not used; the whole source array is expanded from
            // its start.
            int targetIndex = 0; // target position

            for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex++)
            {
                // Each gray byte is followed by an opaque alpha of 255, so the target must be
                // twice the source length.
                target[targetIndex] = source[sourceIndex];
                target[targetIndex + 1] = 255;
                targetIndex += 2;
            }
    }
}
