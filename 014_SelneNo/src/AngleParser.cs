/*
 * Converts a text angle with a unit suffix into a float. The text is trimmed, and the first of
 * four suffixes it ends with sets a scale factor. That suffix and one further marker string are
 * stripped, and the rest is parsed as an invariant-culture decimal. Text ending in none of the
 * suffixes returns false with 0.
 */
using System.Globalization;

internal sealed class AngleParser
{
    /// <summary>
    /// Unknown suffixes and malformed numbers give false and 0. Replace strips every occurrence,
    /// not only the trailing one.
    /// </summary>
    public static bool TryParseAngle(string text, out float angle)
    {
        // Trimming first lets whitespace after the suffix still match EndsWith.
        text = text.Trim();
        if (text.EndsWith(StringDecoder.DecodeString(312696300)))
        {
            decimal value;
            // NumberStyles.Float accepts surrounding whitespace, a leading sign, a '.' decimal
            // point and an exponent, but no thousands separators.
            if (!decimal.TryParse(text.Replace(StringDecoder.DecodeString(312696300), string.Empty).Replace(StringDecoder.DecodeString(312814426), string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                angle = 0f;
                return false;
            }
            angle = (float)value;
            return true;
        }
        if (text.EndsWith(StringDecoder.DecodeString(312696312)))
        {
            decimal value;
            if (!decimal.TryParse(text.Replace(StringDecoder.DecodeString(312696312), string.Empty).Replace(StringDecoder.DecodeString(312814426), string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                angle = 0f;
                return false;
            }
            // Example: a parsed value of 100 gives 0.9 × 100 = 90.
            angle = 0.9f * (float)value;
            return true;
        }
        if (text.EndsWith(StringDecoder.DecodeString(312696290)))
        {
            decimal value;
            if (!decimal.TryParse(text.Replace(StringDecoder.DecodeString(312696290), string.Empty).Replace(StringDecoder.DecodeString(312814426), string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                angle = 0f;
                return false;
            }
            // The decimal is narrowed to float before it is multiplied by 57.29577951308232, so an
            // input of 1 ends as about 57.29578.
            angle = (float)(57.29577951308232 * (float)value);
            return true;
        }
        if (text.EndsWith(StringDecoder.DecodeString(312814418)))
        {
            decimal value;
            if (!decimal.TryParse(text.Replace(StringDecoder.DecodeString(312814418), string.Empty).Replace(StringDecoder.DecodeString(312814426), string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                angle = 0f;
                return false;
            }
            // Example: 0.25 gives 360 × 0.25 = 90.
            angle = 360f * (float)value;
            return true;
        }
        angle = 0f;
        return false;
    }
}
