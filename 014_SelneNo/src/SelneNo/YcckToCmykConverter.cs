/*
 * Turns three-byte luma/chroma pixels into four output bytes row by row. Each pixel becomes
 * floating-point red, green and blue, then cyan, magenta, yellow and black fractions, and is
 * written as 255 times their complements, clamped to 0..255.
 */
using System;
namespace SelneNo
{
    internal sealed class YcckToCmykConverter : ffa
    {
        protected override void ConvertRows(
          byte[] source,
          int sourceOffset,
          int bitOffset,
          int width,
          int rowCount,
          byte[] destination,
          int destinationOffset,
          int destinationStride)
        {
            for (int row = 0; row < rowCount; ++row)
            {
                int sourceIndex = sourceOffset + this.ackr * row;
                int destinationIndex = destinationOffset + destinationStride * row;
                for (int x = 0; x < width; ++x)
                {
                    short luma = source[sourceIndex++];
                    short cb = source[sourceIndex++];
                    short cr = source[sourceIndex++];
                    float red = (float) (luma + 1.402 * (cr - 128));
                    float green = (float) (luma - 0.34414 * (cb - 128) - 0.71414 * (cr - 128));
                    float blue = (float) (luma + 1.772 * (cb - 128));
                    float cyan = 1f - red / 255f;
                    float magenta = 1f - green / 255f;
                    float yellow = 1f - blue / 255f;
                    // The cap at 1 matters because a negative red pushes cyan above 1. Near-total
                    // black skips the division by 1 - black, which would be close to zero.
                    float black = Math.Min(Math.Min(Math.Min(1f, cyan), magenta), yellow);
                    if (Math.Abs(black - 1f) < 0.001)
                    {
                        cyan = magenta = yellow = 0.0f;
                    }
                    else
                    {
                        cyan = (cyan - black) / (1f - black);
                        magenta = (magenta - black) / (1f - black);
                        yellow = (yellow - black) / (1f - black);
                    }
                    // Algebraically (1 - cyan) * (1 - black) equals red / 255, so the first three
                    // bytes come out near red, green and blue and the fourth near the largest of
                    // them; the clamp handles values above 255 or below 0. Luma 255 with chroma
                    // 128 gives 255 four times, and luma 0 gives 0 four times.
                    destination[destinationIndex++] = (byte) Math.Max(0.0f, Math.Min((float) byte.MaxValue, 255f * (1f - cyan) * (1f - black)));
                    destination[destinationIndex++] = (byte) Math.Max(0.0f, Math.Min((float) byte.MaxValue, 255f * (1f - magenta) * (1f - black)));
                    destination[destinationIndex++] = (byte) Math.Max(0.0f, Math.Min((float) byte.MaxValue, 255f * (1f - yellow) * (1f - black)));
                    destination[destinationIndex++] = (byte) Math.Max(0.0f, Math.Min((float) byte.MaxValue, 255f * (1f - black)));
                }
            }
        }
    }
}
