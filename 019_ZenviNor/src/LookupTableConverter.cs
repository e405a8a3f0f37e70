/// <summary>
/// Data filler for 32-bit bitmap converted through a lookup table.
/// </summary>
internal sealed class LookupTableConverter : pvf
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
    protected override void ConvertWithLookupTable(
        byte[] source,
        int sourceOffset,
        int sourceStride,
        int rowWidth,
        int nrows,
        byte[] target,
        int targetOffset,
        int targetStride)
    {
            // Each output channel is the sum of three table entries, one from each input channel,
            // shifted down by 16; this is a fixed-point color transform.
            int targetIndex, sourceIndex;
            for (int row = 0; row < nrows; row++)
            {
                // Rows are cdwi bytes apart; the sourceStride argument is not used.
                int rowStart = sourceOffset + cdwi * row;
                targetIndex = row * targetStride + targetOffset;
                sourceIndex = rowStart;
                for (int column = 0; column < rowWidth; column++)
                {
                    byte blue = source[sourceIndex++];
                    byte green = source[sourceIndex++];
                    byte red = source[sourceIndex++];
                    // The fourth source byte is skipped, so the output is 3 bytes per pixel.
                    sourceIndex++;
                    // Table blocks of 256 are chosen by channel and output; for example the red
                    // term for the first output is czzv[red].
                    target[targetIndex++] = (byte)((czzv[red] + czzv[green + 256] + czzv[blue + 512]) >> 16);
                    target[targetIndex++] = (byte)((czzv[red + 768] + czzv[green + 1024] + czzv[blue + 1280]) >> 16);
                    // This sum starts at offset 1280, the same block used for blue in the second
                    // output.
                    target[targetIndex++] = (byte)((czzv[red + 1280] + czzv[green + 1536] + czzv[blue + 1792]) >> 16);
                }
            }
    }
}
