/// <summary>
/// Converts 32-bit BGRA pixels to gray with alpha.
/// </summary>
internal sealed class GrayscaleConverter3 : PixelConverter4
{
    // Initializes a new instance of the <see cref="GrayscaleConverter3"/> class
    public GrayscaleConverter3()
    {
    }

    /// <summary>
    /// Converts rows of BGRA pixels to gray and alpha byte pairs.
    /// </summary>
    /// <param name="source">Source bytes.</param>
    /// <param name="sourceOffset">Offset of the first source row.</param>
    /// <param name="length">Not used.</param>
    /// <param name="pixelCount">Pixels per row.</param>
    /// <param name="rowCount">Number of rows.</param>
    /// <param name="destination">Destination bytes.</param>
    /// <param name="destinationOffset">Offset of the first destination row.</param>
    /// <param name="destinationStride">Destination row stride.</param>
    protected override void ConvertRows(
       byte[] source,
       int sourceOffset,
       int length,
       int pixelCount,
       int rowCount,
       byte[] destination,
       int destinationOffset,
       int destinationStride)
    {
        // Rows are handled independently: source rows are this.u bytes apart and destination rows
        // are destinationStride bytes apart, so padding in either buffer is skipped.
        for (var i = 0; i < rowCount; i++)
        {
            var pos = sourceOffset + (this.u * i);
            var offset = (i * destinationStride) + destinationOffset;
            var j = pos;
            for (var k = 0; k < pixelCount; k++)
            {
                // Each source pixel takes four bytes, read in blue, green, red, alpha order.
                var tmp1 = source[j++]; var tmp2 = source[j++]; var tmp3 = source[j++]; var tmp4 = source[j++];

                // The weights 0.2126, 0.7152 and 0.0722 apply to the third byte, the second byte
                // and the first byte, and they sum to 1, so the result stays within 0..255. The
                // cast truncates, so green 255 alone gives 182.376, stored as 182.
                destination[offset++] = (byte)((0.2126 * tmp3) + (0.7152 * tmp2) + (0.0722 * tmp1));
                // Alpha is copied unchanged, so each output pixel takes two bytes and a row fills
                // 2 × pixelCount bytes of its stride.
                destination[offset++] = tmp4;
            }
        }
    }
}
