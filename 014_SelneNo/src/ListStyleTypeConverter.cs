/*
 * Maps each of the fifteen ListStyleType members to its CSS keyword and back. The switch in
 * ToString and the chain of comparisons in TryParse cover the same fifteen keywords, so every
 * member round-trips. Both directions throw ArgumentException on anything they do not recognise
 * instead of returning a fallback.
 */
using Aspose.Css.Model.Type;

/// <summary>
/// Converts a ListStyleType to a string and vice versa.
/// </summary>
internal sealed class ListStyleTypeConverter : EnumConverterBase<ListStyleType>
{
    /// <summary>
    /// Converts a enum value to a string.
    /// </summary>
    /// <param name="val">The enum value.</param>
    /// <returns>A string equivalent to a enum value. If no equivalent is found, an exception is thrown.</returns>
    public override string ToString(ListStyleType val)
    {
        // Each case returns a lowercase hyphenated keyword, for example DecimalLeadingZero gives
        // "decimal-leading-zero".
        switch (val)
        {
            case ListStyleType.Disc:
                return "disc";
            case ListStyleType.Circle:
                return "circle";
            case ListStyleType.Square:
                return "square";
            case ListStyleType.Decimal:
                return "decimal";
            case ListStyleType.DecimalLeadingZero:
                return "decimal-leading-zero";
            case ListStyleType.LowerRoman:
                return "lower-roman";
            case ListStyleType.UpperRoman:
                return "upper-roman";
            case ListStyleType.LowerGreek:
                return "lower-greek";
            case ListStyleType.LowerLatin:
                return "lower-latin";
            case ListStyleType.UpperLatin:
                return "upper-latin";
            case ListStyleType.Armenian:
                return "armenian";
            case ListStyleType.Georgian:
                return "georgian";
            case ListStyleType.LowerAlpha:
                return "lower-alpha";
            case ListStyleType.UpperAlpha:
                return "upper-alpha";
            case ListStyleType.None:
                return "none";
        }
        // Reached only by a value outside the fifteen cases, such as an integer cast to the enum.
        throw new System.ArgumentException("Undefined value.");
    }

    /// <summary>
    /// Converts a string into enum value.
    /// </summary>
    /// <param name="str">The string.</param>
    /// <param name="val">The enum value.</param>
    /// <returns>True if the conversion is succeeded; otherwise an exception is thrown.</returns>
    public override bool TryParse(string str, out ListStyleType val)
    {
        // Matching is case-insensitive through ToLower with the current culture, so "Upper-Roman"
        // becomes "upper-roman" and parses to UpperRoman. A null string throws before any
        // comparison is made.
        string value = str.ToLower();
        if (value == "disc")
        {
            val = ListStyleType.Disc;
            return true;
        }

        if (value == "circle")
        {
            val = ListStyleType.Circle;
            return true;
        }

        if (value == "square")
        {
            val = ListStyleType.Square;
            return true;
        }

        if (value == "decimal")
        {
            val = ListStyleType.Decimal;
            return true;
        }

        if (value == "decimal-leading-zero")
        {
            val = ListStyleType.DecimalLeadingZero;
            return true;
        }

        if (value == "lower-roman")
        {
            val = ListStyleType.LowerRoman;
            return true;
        }

        if (value == "upper-roman")
        {
            val = ListStyleType.UpperRoman;
            return true;
        }

        if (value == "lower-greek")
        {
            val = ListStyleType.LowerGreek;
            return true;
        }

        if (value == "lower-latin")
        {
            val = ListStyleType.LowerLatin;
            return true;
        }

        if (value == "upper-latin")
        {
            val = ListStyleType.UpperLatin;
            return true;
        }

        if (value == "armenian")
        {
            val = ListStyleType.Armenian;
            return true;
        }

        if (value == "georgian")
        {
            val = ListStyleType.Georgian;
            return true;
        }

        if (value == "lower-alpha")
        {
            val = ListStyleType.LowerAlpha;
            return true;
        }

        if (value == "upper-alpha")
        {
            val = ListStyleType.UpperAlpha;
            return true;
        }

        if (value == "none")
        {
            val = ListStyleType.None;
            return true;
        }
        // An unknown keyword throws instead of returning false, so callers never receive false
        // from this method.
        throw new System.ArgumentException("Undefined value.");
    }
}
