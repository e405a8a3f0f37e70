/// <summary>
/// Reads numeric values from a set of named options.
/// </summary>
internal static class OptionReader
{
    /// <summary>
    /// Returns the option value, or the default value if the option is missing or out of range.
    /// </summary>
    public static double GetDouble(SortedStringList<string> options, string name, double defaultValue, double minValue, double maxValue)
    {
        // A missing option returns the default without parsing anything.
        if (!options.ContainsKey(name))
            return defaultValue;

        double value = FormatHelper.ParseDoubleOrZero(options[name]);
        // Bounds are inclusive, and an out-of-range value is replaced by the default rather than
        // clamped. With min 0 and max 100, "150" yields the default.
        if (value > maxValue)
            return defaultValue;
        if (value < minValue)
            return defaultValue;
        return value;
    }

    /// <summary>
    /// Returns the option value, or the default value if the option is missing.
    /// </summary>
    public static double GetDouble(SortedStringList<string> options, string name, double defaultValue)
    {
        // The bounds cover every finite double, so only a missing option gives the default.
        return GetDouble(options, name, defaultValue, double.MinValue, double.MaxValue);
    }

    /// <summary>
    /// Returns the option value, or the default value if the option is missing or out of range.
    /// </summary>
    public static int GetInt(SortedStringList<string> options, string name, int defaultValue, int minValue, int maxValue)
    {
        // Same rules as GetDouble, with integer parsing.
        if (!options.ContainsKey(name))
            return defaultValue;

        int value = FormatHelper.ParseIntInvariant(options[name]);
        if (value < minValue)
            return defaultValue;
        if (value > maxValue)
            return defaultValue;
        return value;
    }

    /// <summary>
    /// Converts a percentage to a fraction.
    /// </summary>
    public static double ToPercent(double value)
    {
        // 50 becomes 0.5.
        return value / 100d;
    }
}
