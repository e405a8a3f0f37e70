/*
 * Converts rows of four-byte CMYK pixels into four output bytes. It takes the complements of the
 * first three bytes, pulls their common minimum out as a fourth channel and rescales what is left.
 * The fourth source byte is skipped.
 */
using System;
using System.Linq;

namespace SelneNo
{
    internal sealed class CmykToRgbaConverter3 : PixelRowConverter3
    {
        protected override void ConvertCmykToRgba(byte[] source, int sourceOffset, int sourceEnd, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
            for (int index = 0; index < height; ++index)
            {
                var rowOffset = sourceOffset + TargetStride * index;
                var newOffset = index * destinationStride + destinationOffset;

                var offset = rowOffset;
                for (int x = 0; x < width; ++x)
                {
                    double r, t, f;

                    var cyan = source[offset++];
                    var magenta = source[offset++];
                    var yellow = source[offset++];
                    ++offset;

                    f = 1 - cyan / 255d;
                    t = 1 - magenta / 255d;
                    r = 1 - yellow / 255d;

                    // k is the smallest complement; for C=M=Y=128 all three are 127/255, so the
                    // remainders become 0 and the output is 0, 0, 0, 127.
                    var k = Math.Min(Math.Min(Math.Min(1, f), t), r);

                    // k is within 0.001 of one only when the first three bytes are all zero, which
                    // would make 1 - k zero; the remainders are set to 0 instead, giving 0, 0, 0,
                    // 255.
                    if (Math.Abs(k - 1) < 0.001)
                    {
                        r = 0;
                        f = 0;
                        t = 0;
                    }
                    else
                    {
                        // Removing k and dividing by 1 - k stretches each remainder back to 0..1;
                        // C=255, M=Y=0 gives k=0 and output 0, 255, 255, 0.
                        f = (f - k) / (1 - k);
                        t = (t - k) / (1 - k);
                        r = (r - k) / (1 - k);
                    }

                    destination[newOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * f));
                    destination[newOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * t));
                    destination[newOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * r));
                    destination[newOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * k));
                }
            }
        }
    }
}
