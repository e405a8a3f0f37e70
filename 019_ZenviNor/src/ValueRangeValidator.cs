/*
 * Matches a drawing document when it is a recognised format with a required attribute value and,
 * if it holds a parsable integer value, that value lies within optional bounds. Missing or
 * unparsable bounds widen to the full Int32 range.
 */
using System;

internal sealed class ValueRangeValidator : FormatMatcher
{
    public override bool Matches(IDrawingDocument document, string name)
    {
        if (!FormatMatcher.IsRecognizedFormat(document))
        {
            return false;
        }

        if (!FormatMatcher.HasAttributeValue(document, ResourceStrings2.GetString(-923391442), ResourceStrings2.GetString(-923531443)))
        {
            return false;
        }

        // A missing value or one that does not parse as an integer counts as a match, so the range
        // is checked only when there is a number to check.
        if (!document.Contains(ResourceStrings2.GetString(-923334613)))
        {
            return true;
        }

        if (!Int32.TryParse(document.GetValue(ResourceStrings2.GetString(-923334613)), out Int32 value))
        {
            return true;
        }

        // A missing or unparsable minimum falls back to Int32.MinValue, so it rejects nothing.
        Int32 minimum;
        if (!document.Contains(ResourceStrings2.GetString(-923359625)))
        {
            minimum = Int32.MinValue;
        }
        else if (!Int32.TryParse(document.GetValue(ResourceStrings2.GetString(-923359625)), out minimum))
        {
            minimum = Int32.MinValue;
        }

        Int32 maximum;
        if (!document.Contains(ResourceStrings2.GetString(-923359647)))
        {
            maximum = Int32.MaxValue;
        }
        else if (!Int32.TryParse(document.GetValue(ResourceStrings2.GetString(-923359647)), out maximum))
        {
            maximum = Int32.MaxValue;
        }

        // Both bounds are inclusive. For example, value 5 with minimum 1 and a maximum that does
        // not parse gives 1 <= 5 and 5 <= Int32.MaxValue, so it matches.
        return minimum <= value && !(value > maximum);
    }
}
