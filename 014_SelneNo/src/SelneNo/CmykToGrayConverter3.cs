/*
 * Reduces rows of four-byte CMYK pixels to one grayscale byte each. It first forms RGB by scaling
 * each of the first three bytes by the fourth, then applies the Rec. 709 luma weights.
 */
using System;
using System.Linq;

namespace SelneNo
{
    internal sealed class CmykToGrayConverter3 : PixelRowConverter3
    {
        protected override void ConvertCmykToGray(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int index = 0; index < height; ++index)
            {
                var rowOffset = sourceOffset + TargetStride * index;
                var newOffset = index * destinationStride + destinationOffset;

                var offset = rowOffset;
                for (int x = 0; x < width; ++x)
                {
                    var c1 = 1d - source[offset++] / 255.0;
                    var m1 = 1d - source[offset++] / 255.0;
                    var y1 = 1d - source[offset++] / 255.0;
                    var k1 = 1d - source[offset++] / 255.0;

                    // Because 1 - c1 is C/255 and 1 - k1 is K/255, red is C*K/255; C=255 with
                    // K=255 gives 255, while K=0 gives 0 whatever the other bytes are.
                    double
                        red = Math.Max(0, Math.Min(255, 255 * (1 - c1) * (1 - k1))),
                        green = Math.Max(0, Math.Min(255, 255 * (1 - m1) * (1 - k1))),
                        blue = Math.Max(0, Math.Min(255, 255 * (1 - y1) * (1 - k1)));

                    // With C=255, M=Y=0 and K=255 this is 0.2126 * 255 = 54.2, truncated to 54.
                    destination[newOffset++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                }
            }
        }
    }
}
