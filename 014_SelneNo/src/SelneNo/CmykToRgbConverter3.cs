/*
 * Turns rows of four-byte CMYK pixels into three-byte output pixels. Each of the first three bytes
 * is scaled by the fourth, and the three results are then mixed through segments of the inherited
 * Table.
 */
using System;
using System.Linq;

namespace SelneNo
{
    internal sealed class CmykToRgbConverter3 : YCbCrTableBase
    {
        protected override void ConvertCmykToRgb(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int index = 0; index < height; ++index)
            {
                var rowOffset = sourceOffset + TargetStride * index;
                var newOffset = index * destinationStride + destinationOffset;
                for (int x = 0; x < width; ++x)
                {
                    // Source pixels are TargetFormat.ChannelsCount bytes apart and each source row
                    // starts TargetStride bytes after the previous one; only the first four bytes
                    // of a pixel are read.
                    var currentOffset = x * TargetFormat.ChannelsCount + rowOffset;

                    byte
                        oldC = source[currentOffset++],
                        oldM = source[currentOffset++],
                        oldY = source[currentOffset++];

                    var k = 1d - source[currentOffset] / 255d;
                    var c1 = 1d - oldC / 255d;
                    var m1 = 1d - oldM / 255d;
                    var y1 = 1d - oldY / 255d;
                    // Since 1 - c1 is C/255 and 1 - k is the fourth byte over 255, red works out
                    // to C*K/255; for C=255 and K=128 that is 128.
                    var red = (byte)Math.Max(0, Math.Min(255, 255 * (1 - c1) * (1 - k)));
                    var green = (byte)Math.Max(0, Math.Min(255, 255 * (1 - m1) * (1 - k)));
                    var blue = (byte)Math.Max(0, Math.Min(255, 255 * (1 - y1) * (1 - k)));

                    // Each output byte sums three Table entries, one indexed by each of red, green
                    // and blue plus a segment offset, and the right shift by 16 drops the fraction
                    // bits of that sum.
                    destination[newOffset++] = (byte)((Table[red] + Table[green + 256] + Table[blue + 512]) >> 16);
                    destination[newOffset++] = (byte)((Table[red + 768] + Table[green + 1024] + Table[blue + 1280]) >> 16);
                    destination[newOffset++] = (byte)((Table[red + 1280] + Table[green + 1536] + Table[blue + 1792]) >> 16);
                }
            }
        }
    }
}
