/*
 * Converts between KnownColor values and named System.Drawing colors by matching enum member names
 * with color names.
 */
using System;
using System.Drawing;

internal static class ColorNames
{
    /// <summary>KnownColor -> named <see cref="T:System.Drawing.Color"/>.</summary>
    public static Color FromKnownColor(KnownColor vv)
    {
        return Color.FromName(vv.ToString());
    }

    public static bool IsKnownName(Color c)
    {
        KnownColor kc;
        if (!c.IsNamedColor || !Enum.TryParse<KnownColor>(c.Name, out kc))
            return false;
        int v = (int)kc;
        // Keeps enum values of 26 and below or above 167 and rejects the range between them.
        return v <= 26 || v > 167;
    }

    public static KnownColor ToKnownColor(Color Color)
    {
        KnownColor bkColor;
        if (!Color.IsNamedColor || !Enum.TryParse<KnownColor>(Color.Name, out bkColor))
            return (KnownColor)(0);
        return bkColor;
    }
}
