/*
 * Turns a YCCK pixel into four float values with fixed-point YCbCr-to-RGB arithmetic and an
 * inverted fourth byte. It can also write the channel values out in reverse order.
 */
using System.Runtime.CompilerServices;

namespace SelneNo
{
    internal sealed class YcckConverter2 : DecoderState5
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining | MethodImplOptions.AggressiveOptimization)]
        protected override unsafe void ConvertYCbCrToRgb(float[] values, byte* pixel)
        {
            byte y = *pixel;
            int cb = pixel[1] - 128;
            int cr = pixel[2] - 128;

            // The coefficients are in units of 1/256 and the +128 rounds before the shift; for
            // y=100, Cb=128, Cr=228 the first three values are 240, 29 and 100. Results are not
            // clamped here.
            values[0] = y + ((359 * cr + 128) >> 8);
            values[1] = y - ((88 * cb + 183 * cr + 128) >> 8);
            values[2] = y + ((454 * cb + 128) >> 8);
            values[3] = 255 - pixel[3];
        }

        protected override unsafe void WriteColorBytes(float[] values, byte* pixel)
        {
            // When reversed, values[0] lands in the last byte of the pixel; each value is
            // multiplied by 255 and passed through ClampToByte.
            if (ReverseChannels)
            {
                int index = ChannelCount - 1;
                for (int i = 0; i < ChannelCount; ++i)
                {
                    byte* ptr = pixel;
                    ptr[index] = ClampToByte(values[i] * 255);
                    --index;
                }
            }
            else
            {
                base.WriteColorBytes(values, pixel);
            }
        }
    }
}
