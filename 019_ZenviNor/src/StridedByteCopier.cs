/// <summary>
/// Data filler for 16-bit gray scale bitmap with highlight on transparency.
/// </summary>
internal sealed class StridedByteCopier : kzq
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
    protected override void CopyStridedBytes(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            // For each row, the first byte of every three-byte source pixel is copied to the
            // target row, honouring the offsets and strides of both arrays.
            for (int row = 0; row < nrows; row++)
            {
                int sourceIndex = sourceOffset + row * sourceStride;
                int targetIndex = targetOffset + row * targetStride;
                for (int x = 0; x < rowWidth; x++, sourceIndex += 3)
                {
                    target[targetIndex++] = source[sourceIndex];
                }
            }
    }
}
