/*
 * Matches text against a pattern and builds a WPa from group 1 as the row and, optionally, group 2
 * as the column. It returns null when the text does not match, or when a number fails to parse or
 * is negative.
 */
using System;
using System.Text.RegularExpressions;

internal static class XPa
{
    internal static WPa a(string text)
    {
        Match match = Regex.Match(text, iEb.i(-612406914));
        if (match.Success)
        {
            int row = XPa.ParseNonNegative(match.Groups[1].Value);
            if (row >= 0)
            {
                string columnText = match.Groups[2].Value;
                // A column is parsed only when VO.d accepts the group. Otherwise the result is a
                // row-only WPa.
                if (VO.d(columnText))
                {
                    int column = XPa.ParseNonNegative(columnText);
                    if (column >= 0)
                    {
                        return new WPa(row, column);
                    }
                    return null;
                }
                return new WPa(row);
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Returns -1 on format or overflow errors and also for negative results, which is why callers
    /// treat -1 as failure and test for values of 0 or more.
    /// </summary>
    private static int ParseNonNegative(string text)
    {
        int num;
        try
        {
            num = Tf.V(text);
        }
        catch (FormatException)
        {
            return -1;
        }
        catch (OverflowException)
        {
            return -1;
        }
        if (num < 0)
        {
            return -1;
        }
        return num;
    }
}
