/// <summary>
/// Makes intermediate shades between two colors, either a single midpoint or two colors at one
/// third and two thirds of the way.
/// </summary>
internal static class ColorInterpolator
{
    public static void Blend(bool d, Color2 v, Color2 c, out Color2 t, out Color2 n)
    {
        if (d)
        {
            ColorInterpolator.BlendHalf(v, c, out t);
            // In midpoint mode the second output is transparent black.
            n = Color2.FromArgbWithAlpha(0, 0, 0, 0);
            return;
        }
        ColorInterpolator.BlendThirds(v, c, out t, out n);
    }

    private static void BlendThirds(Color2 d, Color2 v, out Color2 c, out Color2 t)
    {
        // Integer division truncates, so with R values 0 and 255 the first shade gets 85 and the
        // second gets 170.
        c = Color2.FromRgb((int)(byte)((d.R2() * 2 + v.R2()) / 3), (int)(byte)((d.G2() * 2 + v.G2()) / 3), (int)(byte)((d.B2() * 2 + v.B2()) / 3));
        t = Color2.FromRgb((int)(byte)((d.R2() + v.R2() * 2) / 3), (int)(byte)((d.G2() + v.G2() * 2) / 3), (int)(byte)((d.B2() + v.B2() * 2) / 3));
    }

    private static void BlendHalf(Color2 d, Color2 v, out Color2 c)
    {
        c = Color2.FromRgb((int)(byte)((d.R2() + v.R2()) / 2), (int)(byte)((d.G2() + v.G2()) / 2), (int)(byte)((d.B2() + v.B2()) / 2));
    }
}
