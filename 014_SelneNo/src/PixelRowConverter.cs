/*
 * Converts rows of 3-byte pixels into 4-byte CMYK pixels. Each byte is inverted, the smallest
 * inverted value becomes black, and the other three are rescaled against it.
 */
using System;

/// <summary>
/// TIFF/JPEG colored
/// </summary>
internal sealed class PixelRowConverter : PixelRowConverter3
{
    protected override void ConvertCmykRowToRgb(byte[] source, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destination, int destinationIndex, int destinationStride)
    {
        int destinationOffset = default;

        double K;
        for (int y = 0; y < linesPerBlock; y++)
        {
            int sourceOffset = sourceIndex + TargetStride * y;
            destinationOffset = y * destinationStride + destinationIndex;
            var srcOffset = sourceOffset;
            for (int x = 0; x < pixelsPerLine; x++)
            {
                var cyan = 1.0 - (source[srcOffset++] / (double)255) ;
                var magenta = 1 - (source[srcOffset++] / (double)255);
                var yellow = 1 - (source[srcOffset++] / (double)255);

                // K is the smallest inverted channel, and Math.Min with 1 keeps it at most 1. Near
                // 1 the pixel is black and 1 - K is about 0, so the colour parts are zeroed
                // instead of divided.
                K = Math.Min((Math.Min((Math.Min(1, magenta)), yellow)), cyan);

                if (Math.Abs(K - 1) < 0.001)
                {
                    yellow = magenta = cyan = 0;
                }
                else
                {
                    magenta = (magenta - K) / (1 - K);
                    yellow = (yellow - K) / (1 - K);
                    cyan = (cyan - K) / (1 - K);
                }

                // Bytes go out as cyan, magenta, yellow, K, with cyan from the first source byte:
                // 255, 0, 0 gives 0, 255, 255, 0 and 0, 0, 0 gives 0, 0, 0, 255.
                destination[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, (255 * cyan)));
                destination[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, (255 * magenta)));
                destination[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, (255 * yellow)));
                destination[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * K));
            }
        }
    }


}
