/// <summary>
/// Parses CSS padding values from a CssTokenReader. ParsePadding reads the shorthand: it takes the
/// first value straight from the token stream, where global keywords are allowed, then up to three
/// more through CssRuleParser.ParseComponentValue. It stops as soon as reader.HasImportant() is
/// true and spreads the values over top, right, bottom and left. ParseGlobalPadding reads one value
/// for a single longhand and picks the result by value kind and property name. Failures give null,
/// a ParseError or an InvalidOperationException.
/// </summary>
internal static class PaddingParser2
{
    /// <summary>
    /// Every value is checked for non-zero unitless numbers and negatives, and only the first may
    /// be a global keyword. Later values come from CssRuleParser.ParseComponentValue and
    /// must be lengths, or ToMeasure throws. A null errors collection is replaced by
    /// ItemCollection3.Default, so the Add calls below never see null.
    /// </summary>
    public static Padding2 ParsePadding(CssTokenReader reader, ItemCollection3 errors)
    {
        ComponentValue componentValue;
        Measure3 first;
        Measure3 second;
        Measure3 third;
        IdentifierToken2 identToken;
        string name;
        CssTokenType tokenType;
        CssLength2 value;
        if (errors == null)
        {
            errors = ItemCollection3.Default;
        }
        // The first value is consumed raw so that its token type can be switched on. This is the
        // only place global keywords and semicolons are recognised.
        componentValue = reader.ConsumeComponentValue();
        if (componentValue == null)
        {
            errors.Add(new ParseError(reader.Range(), "Cannot consume a padding-value, because input simple block source is empty"));
            return null;
        }
        // Any content type whose byte value is not 0 is rejected, and the error names that type.
        if ((byte)componentValue.ReadContentType() != 0)
        {
            errors.Add(new ParseError(componentValue.Range(), string.Format("Padding-value should be a Preserved token, while actually it is a '{0}'", componentValue.ReadContentType())));
            return null;
        }
        switch (componentValue.GetPreservedToken().Shape())
        {
            case CssTokenType.KeywordToken:
            case CssTokenType.LengthToken:
            case CssTokenType.PercentageToken:
            {
                // errors is passed to ToMeasurement, so an empty result returns null here without
                // adding a second error.
                System.Nullable<CssLength2> nullable = NumericTokenBase.ToMeasurement((NumericTokenBase)componentValue.GetPreservedToken(), errors);
                if (!nullable.HasValue)
                {
                    return null;
                }
                value = nullable.Value;
                // The unitless check runs before the negative check, so a value failing both
                // reports only the unitless error.
                if (value.IsNonZeroUnitless())
                {
                    errors.Add(new ParseError(componentValue.GetPreservedToken().Range(), string.Format("First padding-value has a non-zero unitless number '{0}', that is prohibited", nullable.Value.ToString())));
                    return null;
                }
                value = nullable.Value;
                if (value.IsNegative())
                {
                    errors.Add(new ParseError(componentValue.GetPreservedToken().Range(), string.Format("First padding-value is a negative - '{0}', that is prohibited", nullable.Value.ToString())));
                    return null;
                }
                first = Measure3.Create(nullable.Value);
                break;
            }
            case CssTokenType.IdentToken:
            {
                // The keyword is compared case-insensitively, so INHERIT and Inherit both give
                // Padding2.Inherit. A global keyword returns at once, without reading further
                // tokens or asking HasImportant.
                identToken = (IdentifierToken2)componentValue.GetPreservedToken();
                name = identToken.GetName();
                if (name.Equals("inherit", System.StringComparison.OrdinalIgnoreCase))
                {
                    Padding2 inherit = Padding2.Inherit;
                    return inherit;
                }
                if (name.Equals("initial", System.StringComparison.OrdinalIgnoreCase))
                {
                    Padding2 initial = Padding2.Initial;
                    return initial;
                }
                if (name.Equals("unset", System.StringComparison.OrdinalIgnoreCase))
                {
                    Padding2 unset = Padding2.Unset;
                    return unset;
                }
                errors.Add(new ParseError(identToken.Range(), string.Format("First padding-value is an Ident-token with text '{0}', while only global values are permitted", name)));
                return null;
            }
            // A semicolon as the first value means the declaration ended before any padding value.
            case CssTokenType.SemicolonToken:
            {
                errors.Add(new ParseError(componentValue.GetPreservedToken().Range(), "There are no padding-values, because a preserved semicolon-token is first occured"));
                return null;
            }
            default:
            {
                tokenType = componentValue.GetPreservedToken().Shape();
                errors.Add(new ParseError(componentValue.GetPreservedToken().Range(), string.Format("Unexpected preserved token with type '{0}' and value '{1}' has occured as the first padding-value and is invalid", tokenType, componentValue.GetPreservedToken().ToString())));
                return null;
            }
        }
        // Whitespace after each value is consumed before HasImportant is asked, and the next value
        // is parsed only if it returns false.
        reader.ConsumeWhitespace();
        if (reader.HasImportant())
        {
            // A single value applies to all four sides.
            Padding2 uniform = Padding2.FromUniform(first);
            return uniform;
        }
        CssValue4 secondValue = CssRuleParser.ParseComponentValue(reader);
        if (secondValue == null)
        {
            // A null or invalid second value returns null, and no error is added here.
            return null;
        }
        if (secondValue.IsInvalid())
        {
            return null;
        }
        // ToMeasure runs before IsRejectedLength, so a value that is not a length throws
        // InvalidOperationException instead of being reported in errors.
        second = PaddingParser2.ToMeasure(secondValue);
        if (PaddingParser2.IsRejectedLength(secondValue, reader, errors))
        {
            return null;
        }
        reader.ConsumeWhitespace();
        if (reader.HasImportant())
        {
            // With two values, top and bottom take the first and right and left take the second;
            // for example, 1px 2px gives 1px, 2px, 1px, 2px.
            Padding2 padding = new Padding2(PaddingTopValue.FromValue(first), PaddingRightValue.CreateFromValue(second), PaddingBottom.FromValue(first), LeftPaddingValue.FromValue(second));
            return padding;
        }
        CssValue4 thirdValue = CssRuleParser.ParseComponentValue(reader);
        if (thirdValue == null)
        {
            return null;
        }
        if (thirdValue.IsInvalid())
        {
            return null;
        }
        third = PaddingParser2.ToMeasure(thirdValue);
        if (PaddingParser2.IsRejectedLength(thirdValue, reader, errors))
        {
            return null;
        }
        reader.ConsumeWhitespace();
        if (reader.HasImportant())
        {
            // With three values, left repeats the second; for example, 1px 2px 3px gives top 1px,
            // right 2px, bottom 3px, left 2px.
            Padding2 padding1 = new Padding2(PaddingTopValue.FromValue(first), PaddingRightValue.CreateFromValue(second), PaddingBottom.FromValue(third), LeftPaddingValue.FromValue(second));
            return padding1;
        }
        CssValue4 fourthValue = CssRuleParser.ParseComponentValue(reader);
        if (fourthValue == null)
        {
            return null;
        }
        if (fourthValue.IsInvalid())
        {
            return null;
        }
        Measure3 fourth = PaddingParser2.ToMeasure(fourthValue);
        if (PaddingParser2.IsRejectedLength(fourthValue, reader, errors))
        {
            return null;
        }
        reader.ConsumeWhitespace();
        if (reader.HasImportant())
        {
            // With four values, they map in order to top, right, bottom and left.
            Padding2 padding2 = new Padding2(PaddingTopValue.FromValue(first), PaddingRightValue.CreateFromValue(second), PaddingBottom.FromValue(third), LeftPaddingValue.FromValue(fourth));
            return padding2;
        }
        // If HasImportant is still false after four values, the result is null with no error
        // added, and a fifth value is never read.
        return null;
    }

    public static PaddingPropertyValue ParseGlobalPadding(CssTokenReader reader, string propertyName)
    {
        // The message is built up front and shared by the four throws. Each is hit when
        // propertyName is null or not one of the four longhand names.
        string str = string.Format("Internal error - Invalid keyword '{0}', which is not a Global value", propertyName);
        CssValue4 value = CssRuleParser.ParseComponentValue(reader);
        if (value == null)
        {
            return null;
        }
        // Inherit and Initial are tested first. Any other kind except Unset goes to ToMeasure, and
        // Unset alone reaches the final block.
        if (value.GetKind() == CssValue4.ValueKind.Inherit)
        {
            string str1 = propertyName;
            if (str1 != null)
            {
                if (str1 == "padding-top")
                {
                    // For inherit, each longhand name selects a member of its own result type, and
                    // the member names differ from type to type.
                    return PaddingTopValue.One;
                }
                else if (str1 == "padding-right")
                {
                    return PaddingRightValue.Zero;
                }
                else if (str1 == "padding-bottom")
                {
                    return PaddingBottom.Inherit;
                }
                else if (str1 == "padding-left")
                {
                    return LeftPaddingValue.Inherit;
                }
            }
            throw new System.InvalidOperationException(str);
        }
        else if (value.GetKind() == CssValue4.ValueKind.Initial)
        {
            string str2 = propertyName;
            if (str2 != null)
            {
                if (str2 == "padding-top")
                {
                    return PaddingTopValue.Two;
                }
                else if (str2 == "padding-right")
                {
                    return PaddingRightValue.Pixel;
                }
                else if (str2 == "padding-bottom")
                {
                    return PaddingBottom.Auto;
                }
                else if (str2 == "padding-left")
                {
                    return LeftPaddingValue.Initial;
                }
            }
            throw new System.InvalidOperationException(str);
        }
        else if (value.GetKind() != CssValue4.ValueKind.Unset)
        {
            // A kind that is not a length throws inside ToMeasure before the property name is even
            // examined.
            Measure3 measure = PaddingParser2.ToMeasure(value);
            string str3 = propertyName;
            if (str3 != null)
            {
                if (str3 == "padding-top")
                {
                    return PaddingTopValue.FromLength(measure.GetValue());
                }
                else if (str3 == "padding-right")
                {
                    return PaddingRightValue.CreateFromTerm(measure.GetValue());
                }
                else if (str3 == "padding-bottom")
                {
                    return PaddingBottom.FromParser(measure.GetValue());
                }
                else if (str3 == "padding-left")
                {
                    return LeftPaddingValue.FromLength(measure.GetValue());
                }
            }
            throw new System.InvalidOperationException(str);
        }
        // Only the Unset kind reaches this point.
        string str4 = propertyName;
        if (str4 != null)
        {
            if (str4 == "padding-top")
            {
                return PaddingTopValue.Three;
            }
            else if (str4 == "padding-right")
            {
                return PaddingRightValue.Percent;
            }
            else if (str4 == "padding-bottom")
            {
                return PaddingBottom.Zero;
            }
            else if (str4 == "padding-left")
            {
                return LeftPaddingValue.Unset;
            }
        }
        throw new System.InvalidOperationException(str);
    }

    /// <summary>
    /// Shared by both parse methods; a non-Length kind is treated as an internal error and throws.
    /// </summary>
    private static Measure3 ToMeasure(CssValue4 value)
    {
        if (value.GetKind() != CssValue4.ValueKind.Length)
        {
            throw new System.InvalidOperationException("Internal error - Invalid state of the SimpleValueContainer during extraction of the PaddingValue");
        }
        return Measure3.Create(value.GetLength());
    }

    /// <summary>
    /// Returns true only after adding its ParseError, so callers just return null. Errors point at
    /// reader.Range, the reader's position, rather than at the rejected token.
    /// </summary>
    private static bool IsRejectedLength(CssValue4 value, CssTokenReader reader, ItemCollection3 errors)
    {
        // Callers run ToMeasure first, so value is already known to be of kind Length here.
        CssLength2 length = value.GetLength();
        if (length.IsNonZeroUnitless())
        {
            errors.Add(new ParseError(reader.Range, string.Format("Padding-value has a non-zero unitless number '{0}', that is prohibited", length.ToString())));
            return true;
        }
        if (length.IsNegative())
        {
            errors.Add(new ParseError(reader.Range, string.Format("Padding-value is a negative - '{0}', that is prohibited", length.ToString())));
            return true;
        }
        return false;
    }
}
