/*
 * Culture-independent number helpers: a byte test for the start of a number, and double parsing
 * after two resource-defined separator strings are replaced by the invariant decimal separator.
 */
using System.Globalization;
using System.Text;

/// <summary>
/// Parses numbers independently of the current culture.
/// </summary>
internal sealed class NumberParser
{
    public static bool IsNumericByteAt(byte[] data, int index)
    {
        // A minus sign counts only when a numeric byte follows it; a minus at the last index
        // returns false.
        if (data[index] == '-')
        {
            if (index + 1 <= data.Length - 1)
            {
                return IsNumericByte(data[index + 1]);
            }
        }
        else
        {
            return IsNumericByte(data[index]);
        }
        return false;
    }

    public static string NormalizeDecimal(string value)
    {
        return value
            .Replace(ResourceStrings.GetString(-1405736708), CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator)
            .Replace(ResourceStrings.GetString(-1405621346), CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
    }

    public static double ParseDouble(string value)
    {
        double result = double.MinValue;
        // On failure, TryParse sets result to 0, so unparsable text yields 0 rather than the
        // initial value.
        double.TryParse(NormalizeDecimal(value.ToString()), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    private static bool IsNumericByte(byte value)
    {
        double parsed;
        // The single byte is decoded as ASCII and parsed with the current culture.
        return double.TryParse(Encoding.ASCII.GetString(new byte[] { value }), out parsed);
    }
}
