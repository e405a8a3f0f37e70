/// <summary>
/// Converts 3-byte pixels through apbm, a table from the base class that is indexed in eight
/// 256-entry sections, as the offsets 0 to 1792 show. Each output byte sums three entries and keeps
/// the bits above 16.
/// </summary>
internal sealed class RgbToYccPrecomputedConverter : RgbConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            // Each row starts at its offset plus the row stride, in both source and destination.
            int destinationIndex = destinationOffset + destinationStride * row;
            int sourceIndex = sourceOffset + amwt * row;
            for (int column = 0; column < width; column++)
            {
                // The third byte read indexes the first section of each sum and the first byte
                // indexes the last, the reverse of the order in which they are read.
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                destination[destinationIndex++] =
                    (byte) (apbm[third] + apbm[second + 256] + apbm[first + 512] >> 16);
                destination[destinationIndex++] =
                    (byte) (apbm[third + 768] + apbm[second + 1024] + apbm[first + 1280] >> 16);
                destination[destinationIndex++] =
                    (byte) (apbm[third + 1280] + apbm[second + 1536] + apbm[first + 1792] >> 16);
            }
        }
    }
}
