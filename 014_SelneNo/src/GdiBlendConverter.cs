/*
 * Copies a SelneNo.Blend's factor and position arrays into newly allocated arrays on a new GDI+
 * Blend, so later edits to the source arrays do not reach the result.
 */
using System.Drawing.Drawing2D;

internal static class GdiBlendConverter
{
    public static Blend ToGdiBlend(SelneNo.Blend blend)
    {
        var helper = new Blend();
        helper.Factors = new float[blend.Factors.Length];
        helper.Positions = new float[blend.Positions.Length];
        System.Array.Copy(blend.Factors, helper.Factors, blend.Factors.Length);
        System.Array.Copy(blend.Positions, helper.Positions, blend.Positions.Length);
        return helper;
    }
}
