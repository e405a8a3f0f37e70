/*
 * Accepts a recognized-format document only if it lacks a resource-supplied marker string; the
 * second argument is unused.
 */
using System;

internal sealed class AcceptanceFilter : FormatMatcher
{
    public override bool Matches(IDrawingDocument a, string b)
    {
        if (!FormatMatcher.IsRecognizedFormat(a))
        {
            return false;
        }

        return !a.Contains(ResourceStrings2.GetString(-923506059));
    }
}
