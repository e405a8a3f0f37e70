using ZenviNor;

/// <summary>
/// Conversions between colors and ARGB values.
/// </summary>
internal static class ArgbColors
{
    /// <summary>
    /// Both ARGB values are computed once, when the class is first used.
    /// </summary>
    private static readonly int WhiteArgb = Color.White.ToArgb();
    private static readonly int BlackArgb = Color.Black.ToArgb();

    /// <summary>
    /// Get static white color.
    /// </summary>
    /// <returns></returns>
    public static int GetWhiteArgb()
    {
        return WhiteArgb;
    }

    /// <summary>
    /// Get static black color.
    /// </summary>
    /// <returns></returns>
    public static int GetBlackArgb()
    {
        return BlackArgb;
    }

    /// <summary>
    /// Converts ARGB values to colors.
    /// </summary>
    /// <param name="colors">The colors.</param>
    /// <returns></returns>
    public static Color[] ToColors(int[] colors)
    {
        // A null array gives null rather than an empty array; ToArgbs does the same.
        if (colors == null)
            return null;

        // The result has the same length and order as the input; an empty input gives an empty
        // result.
        Color[] result = new Color[colors.Length];
        for (int i = 0; i < result.Length; i++)
            result[i] = Color.FromArgb(colors[i]);

        return result;
    }

    /// <summary>
    /// Converts colors to ARGB values.
    /// </summary>
    /// <param name="colors">The colors.</param>
    /// <returns></returns>
    public static int[] ToArgbs(Color[] colors)
    {
        if (colors == null)
            return null;

        int[] result = new int[colors.Length];
        for (int i = 0; i < result.Length; i++)
            result[i] = colors[i].ToArgb();

        return result;
    }
}
