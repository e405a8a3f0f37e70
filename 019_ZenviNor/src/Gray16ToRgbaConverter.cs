/*
 * Expands rows of two-byte gray samples into four-byte pixels by copying the first byte of each
 * sample into three channels and setting the fourth to 255.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class Gray16ToRgbaConverter : PixelConverterBase
{
    /// <inheritdoc/>
    protected override void __n3ac79949a45877bcf08d2c63(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex;
        for (int row = 0; row < height; row++)
        {
            // Row starts come from the strides, so any padding at the end of a row is skipped in
            // both buffers.
            int sourceRowStart = sourceOffset + sourceStride * row;
            int destinationRowStart = row * destinationStride + destinationOffset;
            destinationIndex = destinationRowStart;
            int sourceIndex = sourceRowStart;
            for (int column = 0; column < width; column++)
            {
                // Only the first byte of each sample is read; the second is skipped by the step of
                // 2 below.
                byte gray = source[sourceIndex];
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = gray;
                destination[destinationIndex++] = 255;
                sourceIndex += 2;
            }
        }
    }
}
