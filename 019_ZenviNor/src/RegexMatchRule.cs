/*
 * Decides whether a document context matches a pattern. It first requires a specific context type
 * and a non-empty pattern entry, then treats a missing or empty input entry as a match.
 */
using System;
using System.Text.RegularExpressions;
using ZenviNor;

internal sealed class RegexMatchRule : FormatMatcher
{
    public override bool Matches(IDrawingDocument aCtx, string aValue)
    {
        if (!ResourceStrings2.GetString(-923354183).Equals(aCtx.__n579b6fa0eafd11ef9a15d81b(), StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!aCtx.Contains(ResourceStrings2.GetString(-923506397)))
        {
            return false;
        }

        string pattern = aCtx.GetValue(ResourceStrings2.GetString(-923506397));
        if (string.IsNullOrEmpty(pattern))
        {
            return false;
        }

        if (!aCtx.Contains(ResourceStrings2.GetString(-923334613)))
        {
            return true;
        }

        string input = aCtx.GetValue(ResourceStrings2.GetString(-923334613));
        if (string.IsNullOrEmpty(input))
        {
            return true;
        }

        try
        {
            // A fresh Regex is built on each call; an invalid pattern throws ArgumentException,
            // which the catch turns into false.
            return new Regex(pattern).Match(input).Success;
        }
        catch
        {
            return false;
        }
    }
}
