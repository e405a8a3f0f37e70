/*
 * Hard-light blending of one 8-bit channel value before the result is passed on to jsb.
 */
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Blend operation.
/// </summary>
internal sealed class HardLightBlend : BlendModeBase
{
    public HardLightBlend()
        : base(BlendMode.HardLight)
    {
    }

    public override byte BlendValue(byte argb, byte nrgb, byte b1, byte g1, byte r1)
    {
        double n1 = argb * 0.00392156862745098;
        double m1 = nrgb * 0.00392156862745098;
        double o1;
        // Both inputs are scaled to 0..1; a second value at or below half multiplies, and one
        // above half screens. For 200 and 64, 2 times 0.251 times 0.784 is 0.394, which times 255
        // rounds to 100.
        if (m1 <= 0.5)
        {
            o1 = 2.0 * m1 * n1;
        }
        else
        {
            o1 = 1.0 - 2.0 * (1.0 - m1) * (1.0 - n1);
        }
        byte u1 = (byte)System.Math.Round(o1 * 255.0);

        return jsb(argb, u1, g1, r1, b1);
    }
}
