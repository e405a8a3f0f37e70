/*
 * Computes the divide blend for one channel and passes the result to the shared blend formula.
 */
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// This blending mode divides values in the source layer by values in the backdrop.
/// </summary>
internal sealed class DivideBlendMode : BlendModeBase
{
    public DivideBlendMode() : base(BlendMode.Divide)
    {
    }

    public override byte Blend(byte src, byte dst, byte alpha, byte opacity, byte maxVal)
    {
        byte v;
        // A zero backdrop cannot be divided: a zero source gives 0, and any other source gives
        // 255.
        if (dst == 0)
        {
            if (src == 0)
            {
                v = 0;
            }
            else
            {
                v = 255;
            }
        }
        else
        {
            // Rounded src·255/dst: src 100 and dst 200 give (25500 + 100) / 200 = 128; src 200 and
            // dst 100 give 510, which is clamped to 255.
            int t = ((src * 255) + (dst / 2)) / dst;

            if (t > 255)
            {
                t = 255;
            }
            else if (t < 0)
            {
                t = 0;
            }

            v = (byte)t;
        }

        return this.BlendFormula(src, v, opacity, maxVal, alpha);
    }
}
