/// <summary>
/// Data filler for 32-bit bitmap with highlighted alpha.
/// </summary>
internal sealed class FloatRowConverter : sca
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
    protected override void ConvertFloatRowsToBytes(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            // Each float is split into an alpha part capped at 1 and an intensity taken from
            // whatever lies above 1.
            int targetIndex;
            double value;
            double alpha;
            byte intensity;
            for (int row = 0; row < nrows; row++)
            {
                int rowStart = sourceOffset + djcx * row;
                targetIndex = row * targetStride + targetOffset;
                for (int column = 0; column < rowWidth; column++)
                {
                    int sourceIndex = column * 4 + rowStart;
                    // Dividing by 255 puts 0 to 255 at 0 to 1, and values above 255 go past 1.
                    value = System.BitConverter.ToSingle(source, sourceIndex) / 255d;
                    alpha = System.Math.Min(1, value);
                    // Near-opaque pixels would divide by about zero, so their intensity is set to
                    // 0.
                    if (System.Math.Abs(alpha - 1) < 0.001)
                    {
                        value = 0;
                    }
                    else
                    {
                        // When alpha is below 1, value equals alpha and this gives 0; for example
                        // 127.5 gives alpha 0.5 and value 0.
                        value = (value - alpha) / (1 - alpha);
                    }

                    // Clamping to 0 through 255 keeps the cast to byte from wrapping around.
                    intensity = (byte)System.Math.Max(0, System.Math.Min(255, 255
                        * value));
                    target[targetIndex++] = intensity;
                    target[targetIndex++] = intensity;
                    target[targetIndex++] = intensity;
                    target[targetIndex++] = (byte)System.Math.Max(0, System.Math.Min(255, 255 * alpha));
                }
            }
    }
}
