/*
 * Hue blend: the byte overload forwards to jsb with reordered arguments. The int overload returns
 * the foreground when the backdrop is 0; otherwise it reshapes the backdrop with the foreground's
 * chroma and luminance and blends the result through the base with the given opacity.
 */
using Drawing = System.Drawing;

/// <summary>
/// Hue blend mode.
/// </summary>
internal sealed class HueBlendMode : BlendModeBase
{
    public HueBlendMode() : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.Hue)
    {
    }

    public override byte hcm(byte s, byte b, byte cb, byte cs, byte z)
    {
        return jsb(s, b, cs, z, cb);
    }

    public override int hcm(int fore, int back, byte opacity)
    {
        if (back != 0)
        {
            float bL = ColorMath2.LuminanceFromArgb(fore);
            byte bS = ColorMath2.ChromaFromArgb(fore);

            int hs = ColorMath2.ApplyLightnessCurve(back, bS);
            int result = ColorMath2.AdjustBrightness(hs, bL);

            return base.hcm(fore, result, opacity);
        }
        return fore;
    }
};
