/*
 * Computes a scaled channel value from a and b, then passes it with the other channels to
 * MixChannels.
 */
using System;

internal sealed class ColorConverter7 : ColorBlenderBase2
{
    public override byte BlendChannel(byte a, byte b, byte c, byte d, byte e)
    {
        if (b == 0)
        {
            b = 1;
        }

        // For example, a=200 and b=100 give 1-55/100=0.45, and 0.45*255 truncates to 114; a zero b
        // was raised to 1 above.
        var scaled = System.Math.Max(1d - (255d - a) / b, 0d) * 255d;

        b = (byte)scaled;

        return MixChannels((int)a, (int)b, (int)d, (int)e, (int)c);
    }
}
