/*
 * Parses single CSS column values from a CssValueParser3: each method reads one simple value with
 * CssStylesheetParser.ParseSimpleValue, switches on its kind and maps it to a constant or factory
 * result of the target type. A null result means the value was read but is not allowed for that
 * property. The global keywords inherit, initial and unset each map to the type's matching
 * constant, and four of the five methods throw InvalidOperationException for a kind they do not
 * handle.
 */
using System;

#nullable enable
internal static class CssValueParser4
{
    /// <summary>
    /// Accepts only a unitless whole number from 1 to 100, or the keyword auto in any letter case.
    /// </summary>
    internal static ColumnCount? ParseColumnCount(CssValueParser3 parser_)
    {
        CssValue5 simpleValueContainer_ = CssStylesheetParser.ParseSimpleValue(parser_);

        switch(simpleValueContainer_.GetKind())
        {
            case CssValue5.ContentKind.Length:
                // A value carrying a unit, such as 3px, is not a column count.
                if(simpleValueContainer_.GetLength().UnitType != LengthUnit.None)
                {
                    return null;
                }

                float floatValue_ = simpleValueContainer_.GetLength().FloatValue;

                // Enforce integer values.
                if((int) floatValue_ != floatValue_)
                {
                    // A fractional count fails here: 2.5 casts to 2, which differs from 2.5, while
                    // 3.0 casts to 3 and passes.
                    return null;
                }

                // Enforced range of 1-100.
                if(floatValue_ is < 1 or > 100)
                {
                    return null;
                }

                // The byte cast keeps the value exactly, since it is now a whole number from 1 to
                // 100.
                return ColumnCount.FromNumber((byte) floatValue_);

            case CssValue5.ContentKind.Keyword:
                // The comparison is ordinal and ignores case, so AUTO and Auto both match.
                if(simpleValueContainer_.GetKeyword().Equals("auto", StringComparison.OrdinalIgnoreCase))
                {
                    return ColumnCount.Auto;
                }

                return null;

            case CssValue5.ContentKind.Inherit:
                return ColumnCount.Inherit;

            case CssValue5.ContentKind.Initial:
                return ColumnCount.Initial;

            case CssValue5.ContentKind.Unset:
                return ColumnCount.Unset;

            default:
                throw new InvalidOperationException("Internal error - Unexpected state of SimpleValueContainer content-type: " + simpleValueContainer_.GetKind().ToString());
        }
    }

    /// <summary>
    /// Builds a CssColumnGap from a non-negative length that has a unit, or from the keyword
    /// normal.
    /// </summary>
    internal static CssColumnGap? ParseLineHeight(CssValueParser3 parser_)
    {
        CssValue5 simpleValueContainer_ = CssStylesheetParser.ParseSimpleValue(parser_);

        switch(simpleValueContainer_.GetKind())
        {
            case CssValue5.ContentKind.Length:
                if(simpleValueContainer_.GetLength().IsNegative)
                {
                    return null;
                }

                // A unitless number is rejected, so only lengths with an explicit unit reach
                // FromLength.
                if(simpleValueContainer_.GetLength().UnitType == LengthUnit.None)
                {
                    return null;
                }

                return CssColumnGap.FromLength(simpleValueContainer_.GetLength());

            case CssValue5.ContentKind.Keyword:
                if(simpleValueContainer_.GetKeyword().Equals("normal", StringComparison.OrdinalIgnoreCase))
                {
                    return CssColumnGap.Normal;
                }

                return null;

            case CssValue5.ContentKind.Inherit:
                return CssColumnGap.Inherit;

            case CssValue5.ContentKind.Initial:
                return CssColumnGap.Initial;

            case CssValue5.ContentKind.Unset:
                return CssColumnGap.Unset;

            default:
                throw new InvalidOperationException("Internal error - Unexpected state of SimpleValueContainer content-type: " + simpleValueContainer_.GetKind().ToString());
        }
    }

    /// <summary>
    /// Maps a keyword to a ColumnRuleStyle2 through BorderStyle3.Parse; a length is never accepted.
    /// </summary>
    internal static ColumnRuleStyle2? ParseFontKeyword(CssValueParser3 parser_)
    {
        CssValue5 simpleValueContainer_ = CssStylesheetParser.ParseSimpleValue(parser_);

        switch(simpleValueContainer_.GetKind())
        {
            case CssValue5.ContentKind.Length:
                return null;

            case CssValue5.ContentKind.Keyword:
            {
                try
                {
                    return ColumnRuleStyle2.FromStyle(BorderStyle3.Parse(simpleValueContainer_.GetKeyword()));
                }
                catch(Exception ex_)
                {
                    // Only ArgumentException and FormatException, taken to mean an unrecognised
                    // keyword, become null; the bare throw rethrows any other exception with its
                    // original stack trace.
                    if(ex_ is ArgumentException || ex_ is FormatException)
                    {
                        return null;
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            case CssValue5.ContentKind.Inherit:
                return ColumnRuleStyle2.Inherit;

            case CssValue5.ContentKind.Initial:
                return ColumnRuleStyle2.Initial;

            case CssValue5.ContentKind.Unset:
                return ColumnRuleStyle2.Unset;

            default:
                throw new InvalidOperationException("Internal error - Unexpected state of SimpleValueContainer content-type: " + simpleValueContainer_.GetKind().ToString());
        }
    }

    /// <summary>
    /// Handles the global keywords itself and passes every other kind to
    /// LineWidthParser.ParseLineWidth, so this method has no throwing default case.
    /// </summary>
    internal static ColumnRuleWidthValue? ParseSpacing(CssValueParser3 parser_)
    {
        CssValue5 simpleValueContainer_ = CssStylesheetParser.ParseSimpleValue(parser_);

        switch(simpleValueContainer_.GetKind())
        {
            case CssValue5.ContentKind.Inherit:
                return ColumnRuleWidthValue.Inherit;

            case CssValue5.ContentKind.Initial:
                return ColumnRuleWidthValue.Initial;

            case CssValue5.ContentKind.Unset:
                return ColumnRuleWidthValue.Unset;
        }

        LineWidth? color_ = LineWidthParser.ParseLineWidth(simpleValueContainer_);
        if(color_ != null)
        {
            return ColumnRuleWidthValue.FromData(color_.Value);
        }

        // A null from ParseLineWidth means the value is not a valid line width.
        return null;
    }

    /// <summary>
    /// Accepts a length for which IsPositive is true, or the keyword auto in any letter case.
    /// </summary>
    internal static ColumnWidth? ParseSizeValue(CssValueParser3 parser_)
    {
        CssValue5 simpleValueContainer_ = CssStylesheetParser.ParseSimpleValue(parser_);

        switch(simpleValueContainer_.GetKind())
        {
            case CssValue5.ContentKind.Length:
                if(!simpleValueContainer_.GetLength().IsPositive)
                {
                    return null;
                }

                return ColumnWidth.FromLength(simpleValueContainer_.GetLength());

            case CssValue5.ContentKind.Keyword:
                if(simpleValueContainer_.GetKeyword().Equals("auto", StringComparison.OrdinalIgnoreCase))
                {
                    return ColumnWidth.Auto;
                }

                return null;

            case CssValue5.ContentKind.Inherit:
                return ColumnWidth.Inherit;

            case CssValue5.ContentKind.Initial:
                return ColumnWidth.Initial;

            case CssValue5.ContentKind.Unset:
                return ColumnWidth.Unset;

            default:
                throw new InvalidOperationException("Internal error - Unexpected state of SimpleValueContainer content-type: " + simpleValueContainer_.GetKind().ToString());
        }
    }
}
