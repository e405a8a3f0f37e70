/*
 * Copies the first byte of each three-byte source pixel into a one-byte-per-pixel destination row
 * and drops the other two bytes.
 */
namespace SelneNo
{
    internal sealed class FirstChannelExtractor : PixelRowConverter3
    {
        protected override void ExtractFirstChannel(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (var i = 0; i < height; ++i)
            {
                var rowOffset = sourceOffset + TargetStride * i;
                var newOffset = destinationOffset + destinationStride * i;

                for (int j = 0; j < width; ++j)
                {
                    var red = source[rowOffset++];

                    // The two discarded reads only move rowOffset past the rest of the pixel,
                    // which keeps the step at three bytes per pixel.
                    _ = source[rowOffset++];
                    _ = source[rowOffset++];

                    destination[newOffset++] = red;
                }
            }
        }
    }
}
