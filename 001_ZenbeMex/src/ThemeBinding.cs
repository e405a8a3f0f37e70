using ZenbeMex.Themes;

/// <summary>
/// Holds an index together with theme colors and the matching colors.
/// </summary>
internal class ThemeBinding
{
    /// <summary>
    /// The arrays are stored and returned as given, not copied, so a caller that changes them
    /// changes this binding.
    /// </summary>
    private readonly int themeIndex;
    private readonly ThemeColor[] themeColors;
    private readonly ColorConverter[] colors;

    /// <summary>
    /// Initializes a new instance of the <see cref="ThemeBinding"/> class.
    /// </summary>
    /// <param name="length">The index.</param>
    /// <param name="themeColors">Color of the theme.</param>
    /// <param name="colors">The color.</param>
    internal ThemeBinding(int length, ThemeColor themeColors, ColorConverter colors)
        : this(length, new[] { themeColors }, new[] { colors })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ThemeBinding"/> class.
    /// </summary>
    /// <param name="length">The index.</param>
    /// <param name="themeColors">Colors of the theme.</param>
    /// <param name="colors">The color.</param>
    internal ThemeBinding(int length, ThemeColor[] themeColors, ColorConverter colors)
        : this(length, themeColors, new[] { colors })
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ThemeBinding"/> class.
    /// </summary>
    /// <param name="length">The index.</param>
    /// <param name="themeColors">Colors of the theme.</param>
    /// <param name="colors">The colors.</param>
    internal ThemeBinding(int length, ThemeColor[] themeColors, ColorConverter[] colors)
    {
        // The single-value constructors wrap their arguments in one-element arrays, so those
        // arrays are never null. This overload stores its arguments unchecked, and the value
        // passed as length is what GetThemeIndex returns.
        this.themeIndex = length;
        this.themeColors = themeColors;
        this.colors = colors;
    }

    /// <summary>
    /// Gets the index.
    /// </summary>
    internal int GetThemeIndex()
    {
        return themeIndex;
    }

    /// <summary>
    /// Gets the theme colors.
    /// </summary>
    internal ThemeColor[] GetThemeColors()
    {
        return themeColors;
    }

    /// <summary>
    /// Gets the colors.
    /// </summary>
    internal ColorConverter[] GetThemeStyles()
    {
        // Returns the ColorConverter array that was passed as colors.
        return colors;
    }
}
