/*
 * Tests and parses numbers stored as ASCII bytes or strings. IsDigitAt lets a leading minus sign
 * (byte 45) stand in front of a digit. ParseDouble rewrites two separator strings to the invariant
 * decimal separator before parsing, so either separator is accepted.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class AsciiNumberParser
{
    /// <summary>
    /// Throws if index is outside data. Returns false when the minus sign is the last byte.
    /// </summary>
    public static bool IsDigitAt(byte[] data, int index)
    {
        if (data[index] == 45)
        {
            if (index + 1 > data.Length - 1)
            {
                return false;
            }
            return IsDigit(data[index + 1]);
        }
        return IsDigit(data[index]);
    }

    public static string NormalizeDecimal(string value)
    {
        string separator = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
        return value.Replace(ResourceStrings2.GetString(-923333581), separator).Replace(ResourceStrings2.GetString(-923330500), separator);
    }

    public static double ParseDouble(string value)
    {
        // An unparsable string yields 0, because TryParse writes 0 to result when it fails.
        double result = double.MinValue;
        double.TryParse(NormalizeDecimal(value.ToString()), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    /// <summary>
    /// A byte counts as a digit when its one-character ASCII string parses as a double under the
    /// current culture.
    /// </summary>
    private static bool IsDigit(byte value)
    {
        string text = Encoding.ASCII.GetString(new byte[] { value });
        double parsed;
        return double.TryParse(text, out parsed);
    }
}
