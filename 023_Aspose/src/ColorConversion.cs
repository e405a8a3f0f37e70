/*
 * Converts between ArgbValue and System.Drawing.Color. Values whose jjy() is true become
 * Color.Empty, others are built from the packed integer n(), and a colour goes back through its
 * packed ARGB integer.
 */
using System.Collections.Generic
;
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class ColorConversion
{
    public static System.Drawing.Color ToColor(ArgbValue value)
    {
        if (value.jjy()) return System.Drawing.Color.Empty;
        return System.Drawing.Color.FromArgb(value.n());
    }

    public static System.Drawing.Color[] ToColors(ArgbValue[] values)
    {
        // The output has the same length as the input, so an empty input gives an empty array.
        var color = new System.Drawing.Color[values.Length];
        for (int i = 0; i < color.Length; i++)
            color[i] = values[i].jjy() ? System.Drawing.Color.Empty : System.Drawing.Color.FromArgb(values[i].n());
        return color;
    }

    public static ArgbValue ToArgbValue(System.Drawing.Color color)
    {
        return new ArgbValue(color.ToArgb());
    }
}
