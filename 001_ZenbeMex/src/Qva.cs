/*
 * Looks up a named theme color and lightens or darkens it by changing the l value of its Xi form.
 */
using ZenbeMex.Themes;

/// <summary>
/// Helper for applying tint and shade to theme colors.
/// </summary>
internal sealed class Qva
{
    public Qva()
    {
    }

    internal static Uh GetThemeColor(object themeColor, object tint, object shade, Theme theme)
    {
        if (theme == null)
            return null;
        // Tint and shade given together yield null, so at most one adjustment runs.
        if (tint != null && shade != null)
            return null;
        if (VO.d((string)themeColor) == false)
            return null;
        Uh color = theme.r().j((string)themeColor).f(theme, null);
        if (VO.d((string)tint))
            color = ApplyTint(color, Tf.W((string)tint));
        else if (VO.d((string)shade))
            color = ApplyShade(color, Tf.W((string)shade));
        return color;
    }

    internal static Uh ApplyTint(Uh color, int tint)
    {
        double factor = tint / 255.0;
        Xi hsl = new Xi(color);
        // With f = tint/255, l moves toward 1: tint 128 turns l 0.2 into about 0.6, and tint 255
        // leaves it unchanged.
        hsl.o(hsl.l() * factor + (1 - factor));
        return hsl.e();
    }

    internal static Uh ApplyShade(Uh color, int shade)
    {
        double factor = shade / 255.0;
        Xi hsl = new Xi(color);
        // Shade only scales l down: shade 128 turns 0.2 into about 0.1.
        hsl.o(hsl.l() * factor);
        return hsl.e();
    }
}
