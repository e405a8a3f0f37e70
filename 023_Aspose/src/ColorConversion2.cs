/*
 * Converts between ColorValue and System.Drawing.Color through a packed ARGB integer; any value
 * whose jex() is true maps to Color.Empty.
 */
using System.Drawing;

internal static class ColorConversion2
{
    public static Color ToColor(ColorValue value)
    {
        if (!value.jex())
        {
            return Color.FromArgb(value.n());
        }
        return Color.Empty;
    }

    public static Color[] ToColors(ColorValue[] values)
    {
        // A null array throws, and an empty array gives an empty result.
        Color[] colors = new Color[values.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = values[i].jex() ? Color.Empty : Color.FromArgb(values[i].n());
        }
        return colors;
    }

    public static ColorValue FromColor(Color color)
    {
        return new ColorValue(color.ToArgb());
    }
}
