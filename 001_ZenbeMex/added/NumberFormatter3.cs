using System.Globalization;

/// <summary>
/// Culture-independent number text.
/// </summary>
internal static class NumberFormatter3
{
    internal static string Format(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    internal static string dxgp(int value)
    {
        return Format(value);
    }

    /// <summary>
    /// The invariant-culture value of the text, or NaN when it is not a number.
    /// </summary>
    internal static double ParseDouble(string text)
    {
        double value;
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
    }

    internal static int IntParse(string text)
    {
        return ParseInt(text);
    }

    /// <summary>
    /// The invariant-culture integer value of the text, or int.MinValue when it is not an integer.
    /// </summary>
    internal static int Int32TryParse(string text)
    {
        int value;
        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : int.MinValue;
    }

    internal static int ParseInt(string text)
    {
        return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The value in lower-case hexadecimal digits.
    /// </summary>
    internal static string FormatHex(int value)
    {
        return value.ToString("x", CultureInfo.InvariantCulture);
    }

    internal static string FormatHexCode(int value)
    {
        return FormatHex(value);
    }
}
