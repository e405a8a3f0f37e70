/// <summary>
/// Reads numeric options from a string map, parsing through NumberFormatter3. It returns the
/// default when the key is missing or when the parsed number lies outside the inclusive range.
/// </summary>
internal static class ValueReader
{
    public static double GetDoubleOption(ItemMap<string> options, string key, double defaultValue, double minValue, double maxValue)
    {
        if (!options.ContainsKey(key))
        {
            return defaultValue;
        }

        double num = NumberFormatter3.dxgw(options[key]);
        // Bounds are inclusive: with min 0 and max 10, a parsed 10 is returned, but 12 yields the
        // default, not 10.
        if (num > maxValue)
        {
            return defaultValue;
        }

        if (num < minValue)
        {
            return defaultValue;
        }

        return num;
    }

    public static double GetDoubleOptionDefault(ItemMap<string> options, string key, double defaultValue)
    {
        return GetDoubleOption(options, key, defaultValue, double.MinValue, double.MaxValue);
    }

    public static int GetIntOption(ItemMap<string> options, string key, int defaultValue, int minValue, int maxValue)
    {
        if (!options.ContainsKey(key))
        {
            return defaultValue;
        }

        int num = NumberFormatter3.dxhi(options[key]);
        if (num < minValue)
        {
            return defaultValue;
        }

        if (num > maxValue)
        {
            return defaultValue;
        }

        return num;
    }

    public static double ToRatio(double percent)
    {
        // Divides by 100, so 50 becomes 0.5.
        return percent / 100.0;
    }
}
