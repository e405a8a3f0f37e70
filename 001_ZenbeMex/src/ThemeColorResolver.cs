/*
 * Looks up a theme color by name and can lighten or darken it by an amount parsed from a string
 * and divided by 255. Null is returned when the theme is missing, the name is empty, or both
 * adjustments are given.
 */
using ZenbeMex.Themes;

internal sealed class ThemeColorResolver
{
    internal static ColorValue ResolveThemeColor(object d, object e, object x, Theme y)
    {
        if (y == null)
        {
            return null;
        }
        // Both adjustment arguments being non-null gives null, even when one of them is an empty
        // string.
        if (e != null && x != null)
        {
            return null;
        }
        if (!TextUtilities.HasContent((string)d))
        {
            return null;
        }
        ColorValue colorValue = y.fjfm().fjfw((string)d).cajk(y, null);
        if (TextUtilities.HasContent((string)e))
        {
            colorValue = ThemeColorResolver.Lighten(colorValue, DateFormatter2.dwov((string)e));
        }
        else if (TextUtilities.HasContent((string)x))
        {
            colorValue = ThemeColorResolver.Darken(colorValue, DateFormatter2.dwov((string)x));
        }
        return colorValue;
    }

    internal static ColorValue Lighten(ColorValue d, int e)
    {
        double num = e / 255.0;
        doj color = new doj(d);
        // Blends toward 1 by 1 - e/255, e.g. e 128 turns 0.2 into about 0.6; Darken only scales by
        // e/255, turning 0.6 into about 0.3.
        color.atsn(color.atsp() * num + (1.0 - num));
        return color.atsl();
    }

    internal static ColorValue Darken(ColorValue d, int e)
    {
        double num = e / 255.0;
        doj color = new doj(d);
        color.atsn(color.atsp() * num);
        return color.atsl();
    }
}
