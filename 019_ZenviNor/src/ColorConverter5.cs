#pragma warning disable 1591

using ZenviNor;

/// <summary>
/// The class for conversion from <see cref="Color"/> to <see cref="Color2"/>.
/// </summary>
internal static class ColorConverter5
{
    /// <summary>
    /// Converts the specified <see cref="Color"/> to the <see cref="Color2"/>.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>Converted value.</returns>
    public static Color2 ConvertColor(Color color)
    {
        // Checked in this order: known colours keep their identity, then named ones, then empty.
        if (color.IsKnownColor)
        {
            return Color2.FromKnownColor((KnownSystemColor) color.ToKnownColor());
        }

        if (color.IsNamedColor)
        {
            return Color2.FromName(color.Name);
        }

        // Empty must be tested before the ARGB fallback, which would otherwise turn it into an
        // ordinary colour value.
        if (color.IsEmpty)
        {
            return Color2.Empty;
        }

        return Color2.FromArgb(color.ToArgb());
    }

    /// <summary>
    /// Converts the specified array of <see cref="Color"/> objects to the array of <see cref="Color2"/> objects.
    /// </summary>
    /// <param name="colors">The array of <see cref="Color"/> objects.</param>
    /// <returns>The array of <see cref="Color2"/> objects.</returns>
    public static Color2[] ConvertColors(Color[] colors)
    {
        // A null input array gives null, not an empty array; an empty input gives an empty array.
        Color2[] color2array = null;
        if (colors != null)
        {
            color2array = new Color2[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                color2array[i] = ConvertColor(colors[i]);
            }
        }

        return color2array;
    }
}
