/*
 * Each method reads one component value from the token reader and maps its kind to a typed CSS
 * property value. The three CSS-wide keywords map to the matching static values, and a null return
 * means the value is not valid for that property. Any kind a switch does not expect throws
 * InvalidOperationException, except in ParseColor, which sends every other kind to the shared
 * border-width parser.
 */
using System;

internal static class CssValueParser
{
    /// <summary>
    /// Accepts the keyword auto or a unitless whole number from 1 to 100; for example 3 gives
    /// FromNumber(3), while 2.5, 0 and 101 all give null.
    /// </summary>
    internal static Nullable<ColumnCountValue> ParseColumnWidth(CssTokenReader val)
    {
        CssValue4 sv = CssRuleParser.ParseComponentValue(val);

        switch (sv.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return ColumnCountValue.Inherit;
            case CssValue4.ValueKind.Initial:
                return ColumnCountValue.Initial;
            case CssValue4.ValueKind.Unset:
                return ColumnCountValue.Unset;
            case CssValue4.ValueKind.Keyword:
                // The comparison ignores case, so AUTO and Auto also match; any other keyword is
                // null.
                return sv.GetKeyword().Equals("auto", StringComparison.OrdinalIgnoreCase) ? ColumnCountValue.Auto : null as Nullable<ColumnCountValue>;
            case CssValue4.ValueKind.Length:
                if (sv.GetLength().GetUnit() != CssUnit.Number)
                    return null;
                var result = sv.GetLength().GetNumber();
                // Casting to int drops the fraction, so 2.5 becomes 2 and fails this comparison,
                // as does any non-integer.
                if (result != (int)result)
                    return null;
                if (result < 1 || result > 100)
                    return null;
                // The range check above keeps the byte cast from wrapping.
                return ColumnCountValue.FromNumber((byte)result);
            default:
                throw new InvalidOperationException("Internal error - Unexpected state of SimpleValueContainer content-type: " + sv.GetKind());
        }
    }

    /// <summary>
    /// Accepts normal or a non-negative length that carries a unit; a bare number such as 1.5 is
    /// rejected, and so is -2px.
    /// </summary>
    internal static CssPropertyValue<EntityKey> ParseLineHeight(CssTokenReader val)
    {
        CssValue4 sv = CssRuleParser.ParseComponentValue(val);
        switch (sv.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return CssPropertyValue<EntityKey>.InheritValue;
            case CssValue4.ValueKind.Initial:
                return CssPropertyValue<EntityKey>.InitialValue;
            case CssValue4.ValueKind.Unset:
                return CssPropertyValue<EntityKey>.UnsetValue;
            case CssValue4.ValueKind.Keyword:
                // Any keyword other than normal, in any letter case, is invalid.
                return (sv.GetKeyword().Equals("normal", StringComparison.OrdinalIgnoreCase)) ? new CssPropertyValue<EntityKey>(EntityKey.Normal, false) : null ;
            case CssValue4.ValueKind.Length:
                if (sv.GetLength().IsNegative())
                    return null;
                if (sv.GetLength().GetUnit() == CssUnit.Number)
                    return null;
                return new CssPropertyValue<EntityKey>(EntityKey.FromSource(sv.GetLength()), false);
            default:
                throw new InvalidOperationException("Internal error - Unexpected state of SimpleValueContainer content-type: " + sv.GetKind());
        }
    }

    /// <summary>
    /// Lengths are never valid here; a keyword is valid only if the border-style name parser
    /// accepts it.
    /// </summary>
    internal static Nullable<ColumnRuleStyle> ParseKeywordValue(CssTokenReader val)
    {
        CssValue4 sv = CssRuleParser.ParseComponentValue(val);
        switch (sv.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return ColumnRuleStyle.Inherit;
            case CssValue4.ValueKind.Initial:
                return ColumnRuleStyle.Initial;
            case CssValue4.ValueKind.Unset:
                return ColumnRuleStyle.Unset;
            case CssValue4.ValueKind.Length:
                return null;
            case CssValue4.ValueKind.Keyword:
                try
                {
                    return ColumnRuleStyle.FromStyle(BorderStyle4.ParseCssName(sv.GetKeyword()));
                }
                catch (Exception e)
                {
                    // Only the two exception types listed here become null; anything else is
                    // rethrown unchanged.
                    if (e is ArgumentException || e is System.FormatException)
                        return null as Nullable<ColumnRuleStyle>;
                    throw;
                }
            default:
                throw new InvalidOperationException("Internal error - Unexpected state of SimpleValueContainer content-type: " + sv.GetKind());
        }
    }

    internal static Nullable<ColumnRuleWidthValue2> ParseColor(CssTokenReader val)
    {
        CssValue4 sv = CssRuleParser.ParseComponentValue(val);
        switch (sv.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return ColumnRuleWidthValue2.Inherit;
            case CssValue4.ValueKind.Initial:
                return ColumnRuleWidthValue2.Initial;
            case CssValue4.ValueKind.Unset:
                return ColumnRuleWidthValue2.Unset;
            // Keywords and lengths alike go to BorderProperties.ParseWidth, so whatever it rejects
            // with an empty result becomes null rather than an exception.
            default:
                var color = BorderProperties.ParseWidth(sv);
                return (color.HasValue) ? ColumnRuleWidthValue2.FromPayload(color.Value) : null as Nullable<ColumnRuleWidthValue2>;
        }
    }

    internal static Nullable<ColumnWidthValue> ParseMargin(CssTokenReader val)
    {
        CssValue4 sv = CssRuleParser.ParseComponentValue(val);
        switch (sv.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return ColumnWidthValue.Inherit;
            case CssValue4.ValueKind.Initial:
                return ColumnWidthValue.Initial;
            case CssValue4.ValueKind.Unset:
                return ColumnWidthValue.Unset;
            case CssValue4.ValueKind.Length:
                // Only lengths that report IsAbsolute are kept; any other length gives null.
                return !sv.GetLength().IsAbsolute() ? null as Nullable<ColumnWidthValue> : ColumnWidthValue.FromLength(sv.GetLength());
            case CssValue4.ValueKind.Keyword:
                return sv.GetKeyword().Equals("auto", StringComparison.OrdinalIgnoreCase) ? ColumnWidthValue.Auto : null as Nullable<ColumnWidthValue>;
            default:
                throw new InvalidOperationException("Internal error - Unexpected state of SimpleValueContainer content-type: " + sv.GetKind());
        }
    }
}
