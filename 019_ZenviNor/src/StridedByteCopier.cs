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
            // The offsets and strides are not used; one byte in every three is copied from the
            // start of the source, so the target needs a third of the source length, rounded up.
            int targetIndex = 0;
            for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 3)
            {
                target[targetIndex++] = source[sourceIndex];
            }
    }
}
