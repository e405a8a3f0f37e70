/*
 * Turns text carrying one of four unit suffixes into a float angle in degrees. The trimmed text is
 * tested against the suffixes in a fixed order. The first suffix it ends with picks the scale
 * factor, and no later suffix is tried even if parsing then fails. Each branch strips the suffix
 * and one more string, then parses what remains as an invariant-culture decimal.
 */
using System.Globalization;

internal sealed class AngleParser
{
    /// <summary>
    /// Converts an angle with a unit suffix into degrees. Returns false with 0 when no known suffix
    /// matches or the number is malformed.
    /// </summary>
    public static bool TryParseAngle(string text, out float angle)
    {
        text = text.Trim();
        if (text.EndsWith(ResourceStrings2.GetString(-923524045)))
        {
            decimal value;
            // Replace removes every occurrence of both strings, not only the trailing one.
            // NumberStyles.Float accepts a sign, a decimal point and an exponent, but no thousands
            // separators.
            if (!decimal.TryParse(text.Replace(ResourceStrings2.GetString(-923524045), string.Empty).Replace(ResourceStrings2.GetString(-923709069), string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                angle = 0f;
                return false;
            }
            angle = (float)value;
            return true;
        }

        if (text.EndsWith(ResourceStrings2.GetString(-923524081)))
        {
            decimal value;
            if (!decimal.TryParse(text.Replace(ResourceStrings2.GetString(-923524081), string.Empty).Replace(ResourceStrings2.GetString(-923709069), string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                angle = 0f;
                return false;
            }
            // A value of 100 gives 90.
            angle = 0.9f * (float)value;
            return true;
        }

        if (text.EndsWith(ResourceStrings2.GetString(-923524039)))
        {
            decimal value;
            if (!decimal.TryParse(text.Replace(ResourceStrings2.GetString(-923524039), string.Empty).Replace(ResourceStrings2.GetString(-923709069), string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                angle = 0f;
                return false;
            }
            // 57.29577951 is 180/π, so a value of 1 gives about 57.2958; the product is computed
            // in double and then narrowed to float.
            angle = (float)(57.295779513082323 * (float)value);
            return true;
        }

        if (text.EndsWith(ResourceStrings2.GetString(-922767419)))
        {
            decimal value;
            if (!decimal.TryParse(text.Replace(ResourceStrings2.GetString(-922767419), string.Empty).Replace(ResourceStrings2.GetString(-923709069), string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                angle = 0f;
                return false;
            }
            // A value of 0.25 gives 90.
            angle = 360f * (float)value;
            return true;
        }

        angle = 0f;
        return false;
    }
}
