/*
 * Parses a reference string into a ValueRange using a pattern from the string table. Group 1 must
 * parse to a non-negative integer. A non-empty group 2 must do the same and gives a two-value
 * range, while an empty group 2 gives a single-value range. Any failed match or parse returns
 * null.
 */
using System.Text.RegularExpressions;

internal static class CellReferenceParser
{
    internal static ValueRange ParseCellReference(string val)
    {
        Match m = Regex.Match(val, StringTable.GetString(1247676942));
        if (m.Success)
        {
            int r = ParseNonNegative(m.Groups[1].Value);
            if (r >= 0)
            {
                string g = m.Groups[2].Value;
                if (StringHelper.IsNotNullOrEmpty(g))
                {
                    int gv = ParseNonNegative(g);
                    if (gv >= 0)
                        return new ValueRange(r, gv);
                }
                else
                {
                    return new ValueRange(r);
                }
            }
        }
        // Also reached when group 2 is non-empty but not a valid non-negative number.
        return null;
    }

    /// <summary>
    /// Returns -1 for negative numbers and for text that fails to parse or overflows an int, so
    /// callers only have to test for a value below zero.
    /// </summary>
    private static int ParseNonNegative(string val)
    {
        try
        {
            int n = FormatHelper.ParseIntInvariant(val);
            return n < 0 ? -1 : n;
        }
        catch (System.FormatException)
        {
            return -1;
        }
        catch (System.OverflowException)
        {
            return -1;
        }
    }
}
