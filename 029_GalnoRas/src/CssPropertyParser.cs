/*
 * Each method reads one component value through CssTreeBuilder.ParseComponentValue and maps its
 * kind to a column-related property value. The three wide keywords (inherit, initial, unset) map
 * to fixed instances, while keywords and lengths are checked. Rejected input returns null, and a
 * kind with no case throws InvalidOperationException. Only ParseCountOrAuto reports rejections,
 * adding them to the RuleCollection with the current token's target.
 */
using System;

internal static class CssPropertyParser
{
    /// <summary>
    /// Accepts the keyword matched case-insensitively against the looked-up text, or a unitless
    /// number from 1 to 100. Every rejection adds one message to x and returns null.
    /// </summary>
    internal static ColumnCount? ParseCountOrAuto(CssTokenStream a, RuleCollection x)
    {
        CssValue4 y = CssTreeBuilder.ParseComponentValue(a);
        switch (y.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return ColumnCount.Inherit;

            case CssValue4.ValueKind.Initial:
                return ColumnCount.Initial;

            case CssValue4.ValueKind.Unset:
                return ColumnCount.Unset;

            case CssValue4.ValueKind.Keyword:
                if (y.GetText().Equals(StringTable.Lookup(678474246), StringComparison.OrdinalIgnoreCase))
                {
                    return ColumnCount.Auto;
                }

                x.Add(new FileLocation(a.Current().GetTarget(), string.Format(StringTable.Lookup(678512513), y.GetText())));
                return null;

            case CssValue4.ValueKind.Length:
                // Any length with a unit is rejected here, so "3px" fails while a bare "3" goes
                // on.
                if (y.GetLength().GetUnit() != CssLength2.Unit.None)
                {
                    x.Add(new FileLocation(a.Current().GetTarget(), string.Format(StringTable.Lookup(678512597), y.GetLength().ToString())));
                    return null;
                }

                // isWhole compares the value to its truncation: 2.5 truncates to 2 and is not
                // whole, while 4.0 is.
                float count = y.GetLength().GetValue();
                bool isWhole = (int)count == count;
                if (y.GetLength().IsDecimal() && !isWhole)
                {
                    x.Add(new FileLocation(a.Current().GetTarget(), string.Format(StringTable.Lookup(678512501), count)));
                    return null;
                }

                // Both bounds are inclusive: 1 and 100 pass, while 0 and 101 are reported with the
                // allowed range passed as bytes.
                if (count < 1f || count > 100f)
                {
                    x.Add(new FileLocation(a.Current().GetTarget(), string.Format(StringTable.Lookup(678512366), count, (byte)1, (byte)100)));
                    return null;
                }

                return ColumnCount.FromNumber((byte)count);

            default:
                // The message is a looked-up prefix followed by the kind's name.
                throw new InvalidOperationException(StringTable.Lookup(678498401) + y.GetKind().ToString());
        }
    }

    /// <summary>
    /// The wide keywords map to the shared Level1, Level2 and Level5 values. Only one keyword,
    /// compared case-insensitively, gives HandleWrapper.Default flagged false, and any other
    /// keyword gives null.
    /// </summary>
    internal static FlaggedValue<HandleWrapper> ParseKeywordOrLength(CssTokenStream a)
    {
        CssValue4 x = CssTreeBuilder.ParseComponentValue(a);
        switch (x.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return FlaggedValue<HandleWrapper>.Level1;

            case CssValue4.ValueKind.Initial:
                return FlaggedValue<HandleWrapper>.Level2;

            case CssValue4.ValueKind.Unset:
                return FlaggedValue<HandleWrapper>.Level5;

            case CssValue4.ValueKind.Keyword:
                return x.GetText().Equals(StringTable.Lookup(678474472), StringComparison.OrdinalIgnoreCase)
                    ? new FlaggedValue<HandleWrapper>(HandleWrapper.Default, false)
                    : null;

            case CssValue4.ValueKind.Length:
                // Negative lengths and unitless numbers both return null, so "-2px" and "4" are
                // rejected, while "2px" is wrapped.
                if (x.GetLength().IsNegative() || x.GetLength().GetUnit() == CssLength2.Unit.None)
                {
                    return null;
                }

                return new FlaggedValue<HandleWrapper>(HandleWrapper.FromRaw(x.GetLength()), false);

            default:
                throw new InvalidOperationException(StringTable.Lookup(678498401) + x.GetKind().ToString());
        }
    }

    /// <summary>
    /// Keywords go to BorderStyle2.Parse, and any length returns null.
    /// </summary>
    internal static ColumnRuleStyle? ParseEnumKeyword(CssTokenStream a)
    {
        CssValue4 x = CssTreeBuilder.ParseComponentValue(a);
        switch (x.GetKind())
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
                    return ColumnRuleStyle.FromRuleStyle(BorderStyle2.Parse(x.GetText()));
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException)
                {
                    return null;
                }

            default:
                throw new InvalidOperationException(StringTable.Lookup(678498401) + x.GetKind().ToString());
        }
    }

    internal static ColumnRuleWidth? ParseColorValue(CssTokenStream a)
    {
        CssValue4 x = CssTreeBuilder.ParseComponentValue(a);
        switch (x.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return ColumnRuleWidth.Thin;

            case CssValue4.ValueKind.Initial:
                return ColumnRuleWidth.Medium;

            case CssValue4.ValueKind.Unset:
                return ColumnRuleWidth.Thick;

            // Every kind other than the three wide keywords goes to BorderHelpers.ParseWidth, and
            // a width it rejects becomes null.
            default:
                LengthOrKeyword? width = BorderHelpers.ParseWidth(x);
                return width.HasValue ? ColumnRuleWidth.FromData(width.Value) : (ColumnRuleWidth?)null;
        }
    }

    internal static ColumnWidth? ParseLengthOrAuto(CssTokenStream a)
    {
        CssValue4 x = CssTreeBuilder.ParseComponentValue(a);
        switch (x.GetKind())
        {
            case CssValue4.ValueKind.Inherit:
                return ColumnWidth.Percent;

            case CssValue4.ValueKind.Initial:
                return ColumnWidth.Fill;

            case CssValue4.ValueKind.Unset:
                return ColumnWidth.Star;

            case CssValue4.ValueKind.Length:
                // Only lengths that pass IsNonNegative are kept; a negative length returns null.
                if (!x.GetLength().IsNonNegative())
                {
                    return null;
                }

                return ColumnWidth.FromValue(x.GetLength());

            case CssValue4.ValueKind.Keyword:
                // This uses the same looked-up keyword as ParseCountOrAuto. Any other keyword
                // returns null.
                return x.GetText().Equals(StringTable.Lookup(678474246), StringComparison.OrdinalIgnoreCase)
                    ? ColumnWidth.Auto
                    : (ColumnWidth?)null;

            default:
                throw new InvalidOperationException(StringTable.Lookup(678498401) + x.GetKind().ToString());
        }
    }
}
