/*
 * Parses border shorthand and single-side values from a CSS token stream into Padding and per-side
 * padding values. ParseBorder reads the first token itself and accepts one of three keywords or a
 * number, percentage or dimension. It then reads up to three more values through
 * CssTreeBuilder.ParseComponentValue, passes each through ToMeasure and IsRejectedLength, and maps
 * them to sides as the CSS box shorthand does. ParseBorderSide reads one value and picks a
 * per-side result by comparing the side name with four table entries. Failures return null, and
 * ParseBorder reports most of them to the error collection.
 */
using System;
using GalnoRas.HtmlCss.Css.DataTypes;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Results;

internal static class CssBorderParser
{
    public static Padding ParseBorder(CssTokenStream tokens, RuleCollection errors)
    {
        // Without a collection, errors go to RuleCollection.Empty, so the Add calls below need no
        // null checks.
        if (errors == null)
        {
            errors = RuleCollection.Empty;
        }
        ComponentValueItem item = tokens.Read();
        // When the input is exhausted, the error is located at the stream's own target.
        if (item == null)
        {
            errors.Add(new FileLocation(tokens.GetTarget(), StringTable.Lookup(678554014)));
            return null;
        }
        // Only a preserved token can be a keyword or a length; anything else is reported with its
        // value type.
        if (item.GetValueType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678553901), item.GetValueType())));
            return null;
        }
        CssTokenType tokenType = item.GetPreservedToken().GetTokenType();
        Measure first;
        if (tokenType == CssTokenType.IdentToken)
        {
            IdentifierNode identifier = (IdentifierNode)item.GetPreservedToken();
            string str = identifier.GetName();
            // The three keyword checks ignore case and use the same table entries that
            // BorderRadius.CssText prints for its keywords 1, 2 and 3.
            if (str.Equals(StringTable.Lookup(678468093), StringComparison.OrdinalIgnoreCase))
            {
                return Padding.Uniform;
            }
            if (str.Equals(StringTable.Lookup(678468047), StringComparison.OrdinalIgnoreCase))
            {
                return Padding.Pair;
            }
            if (str.Equals(StringTable.Lookup(678467897), StringComparison.OrdinalIgnoreCase))
            {
                return Padding.Box;
            }
            errors.Add(new FileLocation(identifier.GetTarget(), string.Format(StringTable.Lookup(678553792), str)));
            return null;
        }
        if (tokenType == CssTokenType.NumberToken || tokenType == CssTokenType.PercentToken || tokenType == CssTokenType.DimensionToken)
        {
            // ToUnitValue receives the error collection, and a null result returns here without
            // adding another entry.
            CssLength2? length2 = ComponentBase.ToUnitValue((ComponentBase)item.GetPreservedToken(), errors);
            if (length2 == null)
            {
                return null;
            }
            // Negative lengths and unsupported units are reported and rejected. Later values go
            // through the same checks.
            if (CssBorderParser.IsRejectedLength(length2.Value, item.GetPreservedToken().GetTarget(), errors))
            {
                return null;
            }
            first = Measure.Create(length2.Value);
        }
        else if (tokenType == CssTokenType.SemicolonToken)
        {
            // A semicolon in first place means the value is missing.
            errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), StringTable.Lookup(678553700)));
            return null;
        }
        else
        {
            errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678555532), item.GetPreservedToken().GetTokenType(), item.GetPreservedToken().ToString())));
            return null;
        }
        // After each value, whitespace is skipped and a stopper ends the list. A single value such
        // as 4px therefore yields Padding.FromLength for every side.
        tokens.ConsumeWhitespace();
        if (tokens.IsAtStopper())
        {
            return Padding.FromLength(first);
        }
        CssValue4 secondValue = CssTreeBuilder.ParseComponentValue(tokens);
        if (secondValue == null)
        {
            return null;
        }
        // A CSS-wide keyword in a later position fails with null, and no error entry is added
        // here.
        if (secondValue.IsCssWideKeyword())
        {
            return null;
        }
        // ToMeasure runs before the length check and throws for any non-length value, so such a
        // value raises InvalidOperationException instead of adding an error entry.
        Measure second = CssBorderParser.ToMeasure(secondValue);
        if (CssBorderParser.IsRejectedLength(secondValue.GetLength(), tokens.GetTarget(), errors))
        {
            return null;
        }
        tokens.ConsumeWhitespace();
        if (tokens.IsAtStopper())
        {
            // With two values, the first goes to top and bottom and the second to right and left;
            // 1px 2px gives 1px vertically and 2px horizontally.
            return new Padding(PaddingTopValue.FromValue(first), PaddingRight.FromBox(second), PaddingBottomValue.FromRaw(first), PaddingLeftValue.FromEnumValue(second));
        }
        CssValue4 thirdValue = CssTreeBuilder.ParseComponentValue(tokens);
        if (thirdValue == null)
        {
            return null;
        }
        if (thirdValue.IsCssWideKeyword())
        {
            return null;
        }
        Measure third = CssBorderParser.ToMeasure(thirdValue);
        if (CssBorderParser.IsRejectedLength(thirdValue.GetLength(), tokens.GetTarget(), errors))
        {
            return null;
        }
        tokens.ConsumeWhitespace();
        if (tokens.IsAtStopper())
        {
            // With three values, top takes the first, right and left take the second, and bottom
            // takes the third.
            return new Padding(PaddingTopValue.FromValue(first), PaddingRight.FromBox(second), PaddingBottomValue.FromRaw(third), PaddingLeftValue.FromEnumValue(second));
        }
        CssValue4 fourthValue = CssTreeBuilder.ParseComponentValue(tokens);
        if (fourthValue == null)
        {
            return null;
        }
        if (fourthValue.IsCssWideKeyword())
        {
            return null;
        }
        Measure fourth = CssBorderParser.ToMeasure(fourthValue);
        if (CssBorderParser.IsRejectedLength(fourthValue.GetLength(), tokens.GetTarget(), errors))
        {
            return null;
        }
        tokens.ConsumeWhitespace();
        if (tokens.IsAtStopper())
        {
            // With four values, the sides map clockwise: top, right, bottom, left.
            return new Padding(PaddingTopValue.FromValue(first), PaddingRight.FromBox(second), PaddingBottomValue.FromRaw(third), PaddingLeftValue.FromEnumValue(fourth));
        }
        // A fifth value fails with null and no error entry.
        return null;
    }

    public static DiscriminatedValue ParseBorderSide(CssTokenStream tokens, string side)
    {
        // Message for a side name that matches none of the four entries; every branch below throws
        // with it.
        string message = string.Format(StringTable.Lookup(678555445), side);
        CssValue4 value = CssTreeBuilder.ParseComponentValue(tokens);
        if (value == null)
        {
            return null;
        }
        // Every branch compares side with the same four table entries in the same order using
        // ordinal string ==. The first to fourth entry yield a PaddingTopValue, PaddingRight,
        // PaddingBottomValue or PaddingLeftValue respectively.
        if (value.GetKind() == CssValue4.ValueKind.Inherit)
        {
            if (!(side == StringTable.Lookup(678555459)))
            {
                if (!(side == StringTable.Lookup(678555473)))
                {
                    if (!(side == StringTable.Lookup(678555301)))
                    {
                        if (!(side == StringTable.Lookup(678555272)))
                        {
                            throw new InvalidOperationException(message);
                        }
                        return PaddingLeftValue.Percentage;
                    }
                    else
                    {
                        return PaddingBottomValue.Auto;
                    }
                }
                else
                {
                    return PaddingRight.Pixels;
                }
            }
            else
            {
                return PaddingTopValue.Value1;
            }
        }
        else if (value.GetKind() == CssValue4.ValueKind.Initial)
        {
            if (!(side == StringTable.Lookup(678555459)))
            {
                if (!(side == StringTable.Lookup(678555473)))
                {
                    if (!(side == StringTable.Lookup(678555301)))
                    {
                        if (!(side == StringTable.Lookup(678555272)))
                        {
                            throw new InvalidOperationException(message);
                        }
                        return PaddingLeftValue.Inherit;
                    }
                    else
                    {
                        return PaddingBottomValue.Inherit;
                    }
                }
                else
                {
                    return PaddingRight.Percent;
                }
            }
            else
            {
                return PaddingTopValue.Value2;
            }
        }
        else if (value.GetKind() == CssValue4.ValueKind.Unset)
        {
            if (!(side == StringTable.Lookup(678555459)))
            {
                if (!(side == StringTable.Lookup(678555473)))
                {
                    if (!(side == StringTable.Lookup(678555301)))
                    {
                        if (!(side == StringTable.Lookup(678555272)))
                        {
                            throw new InvalidOperationException(message);
                        }
                        return PaddingLeftValue.Auto;
                    }
                    else
                    {
                        return PaddingBottomValue.Initial;
                    }
                }
                else
                {
                    return PaddingRight.Inherit;
                }
            }
            else
            {
                return PaddingTopValue.Value3;
            }
        }
        else
        {
            // Every other kind goes through ToMeasure, which throws for non-lengths. Unlike
            // ParseBorder, this path applies no negative or unit check.
            Measure measure = CssBorderParser.ToMeasure(value);
            if (!(side == StringTable.Lookup(678555459)))
            {
                if (!(side == StringTable.Lookup(678555473)))
                {
                    if (!(side == StringTable.Lookup(678555301)))
                    {
                        if (!(side == StringTable.Lookup(678555272)))
                        {
                            throw new InvalidOperationException(message);
                        }
                        return PaddingLeftValue.FromValue(measure.GetValue());
                    }
                    else
                    {
                        return PaddingBottomValue.FromUnit(measure.GetValue());
                    }
                }
                else
                {
                    return PaddingRight.FromRaw(measure.GetValue());
                }
            }
            else
            {
                return PaddingTopValue.FromRawValue(measure.GetValue());
            }
        }
    }

    private static Measure ToMeasure(CssValue4 value)
    {
        // Only Length values pass. Callers must either check the kind first or let the exception
        // escape.
        if (value.GetKind() != CssValue4.ValueKind.Length)
        {
            throw new InvalidOperationException(StringTable.Lookup(678555293));
        }
        return Measure.Create(value.GetLength());
    }

    /// <summary>
    /// Returns true and adds exactly one error when the length is rejected. The sign is checked
    /// before the unit, so a negative length in an unsupported unit reports only the negative-value
    /// error.
    /// </summary>
    private static bool IsRejectedLength(CssLength2 length, StringSlice target, RuleCollection errors)
    {
        if (length.IsNegative())
        {
            errors.Add(new FileLocation(target, string.Format(StringTable.Lookup(678553983), length.ToString())));
            return true;
        }
        if (length.IsUnsupportedUnit())
        {
            errors.Add(new FileLocation(target, string.Format(StringTable.Lookup(678553740), length.ToString())));
            return true;
        }
        return false;
    }
}
