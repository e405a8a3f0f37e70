/*
 * Parses CSS padding values. ParsePadding reads the first value straight from a preserved token: a
 * global keyword ends parsing at once, and a length must be zero or carry a unit and must not be
 * negative. It then reads up to three more values with ParseSimpleValue, stops where !important
 * lies ahead and spreads one to four values over top, right, bottom and left. ParsePaddingKeyword
 * handles a single longhand chosen by property name. Problems in the first value are reported,
 * while later failures just return null.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal static class PaddingParser
{
    public static Padding3 ParsePadding(CssValueParser3 property, ErrorReporter3 errors)
    {
        // Falling back to the default reporter lets every later Report call skip a null check.
        if (errors == null)
        {
            errors = ErrorReporter3.Default;
        }

        ComponentValue2 data = property.Next();
        // Next returns null when the block has no components left, e.g. an empty declaration
        // value.
        if (data == null)
        {
            errors.Report(new ErrorDetails(property.Source(), "Cannot consume a padding-value, because input simple block source is empty"));
            return null;
        }
        if (data.GetKind() != ComponentValueType.PreservedToken)
        {
            errors.Report(new ErrorDetails(data.Source(), string.Format("Padding-value should be a Preserved token, while actually it is a '{0}'", data.GetKind())));
            return null;
        }

        var token = data.GetToken();

        Length one_value;

        switch (token.ValueKind())
        {
            // Global keywords match case-insensitively and are returned at once, without looking
            // at what follows; any other identifier, such as auto, is reported and rejected.
            case CssTokenKind.IdentToken:
                {
                    var ident = (IdentifierToken) data.GetToken();
                    string keyword = ident.GetLabel();
                    if (keyword.Equals("inherit", StringComparison.OrdinalIgnoreCase))
                    {
                        return Padding3.Initial;
                    }
                    if (keyword.Equals("initial", StringComparison.OrdinalIgnoreCase))
                    {
                        return Padding3.Inherit;
                    }
                    if (keyword.Equals("unset", StringComparison.OrdinalIgnoreCase))
                    {
                        return Padding3.Unset;
                    }

                    errors.Report(new ErrorDetails(ident.Source(),
                        string.Format("First padding-value is an Ident-token with text '{0}', while only global values are permitted", keyword)));
                    return null;
                }
            // Number tokens are accepted so a bare 0 passes; the checks below then reject e.g. "5"
            // as unitless non-zero and "-2px" as negative.
            case CssTokenKind.NumberToken:
            case CssTokenKind.PercentageToken:
            case CssTokenKind.DimensionToken:
                {

                    var one_optional_length = NumericToken.ToLength((NumericToken) data.GetToken(), errors);
                    if (!one_optional_length.HasValue)
                    {
                        return null;
                    }

                    one_value = one_optional_length.Value;
                    if (one_value.IsUnitlessNonZero)
                    {
                        errors.Report(new ErrorDetails(data.GetToken().Source(),
                            string.Format("First padding-value has a non-zero unitless number '{0}', that is prohibited", one_optional_length.Value.SerializeDefault())));
                        return null;
                    }

                    one_value = one_optional_length.Value;
                    if (one_value.IsNegative)
                    {
                        errors.Report(new ErrorDetails(data.GetToken().Source(),
                            string.Format("First padding-value is a negative - '{0}', that is prohibited", one_optional_length.Value.SerializeDefault())));
                        return null;
                    }
                    break;
                }
            // A semicolon in first place means the declaration has no value at all.
            case CssTokenKind.SemicolonToken:
                {

                    errors.Report(new ErrorDetails(data.GetToken().Source(),
                        "There are no padding-values, because a preserved semicolon-token is first occured"));
                    return null;
                }
            default:
                {

                    errors.Report(new ErrorDetails(data.GetToken().Source(),
                        string.Format("Unexpected preserved token with type '{0}' and value '{1}' has occured as the first padding-value and is invalid", data.GetToken().ValueKind(), data.GetToken().ToString())));
                    return null;
                }
        }

        LengthValue one = LengthValue.FromLength(one_value);

        property.CountWhitespace();
        // IsImportantAhead is the only test for where the value list stops; when it reports false,
        // another value is parsed.
        if (property.IsImportantAhead())
        {
            // One value applies to all four sides.
            return Padding3.CreateFromValue(one);
        }

        var two_prop = CssStylesheetParser.ParseSimpleValue(property);
        if (two_prop == null)
        {
            return null;
        }
        // A global keyword after the first value voids the whole declaration, and no error is
        // reported.
        if (two_prop.IsGlobalKeyword())
        {
            return null;
        }

        // ExtractLength throws InvalidOperationException when the parsed value is anything but a
        // length.
        var two = ExtractLength(two_prop);
        property.CountWhitespace();
        if (property.IsImportantAhead())
        {
            // Two values: the first sets top and bottom and the second sets right and left, so
            // "1px 2px" gives 1px, 2px, 1px, 2px in top, right, bottom, left order.
            return new Padding3(
                PaddingStyle.FromValue(one),
                CssPropertyValue2.FromValue(two),
                BottomPaddingFactory.FromValue(one),
                PaddingLeftValue.FromCssValue(two)
            );
        }

        var three_prop = CssStylesheetParser.ParseSimpleValue(property);
        if (three_prop == null)
        {
            return null;
        }
        if (three_prop.IsGlobalKeyword())
        {
            return null;
        }

        var three = ExtractLength(three_prop);
        property.CountWhitespace();
        if (property.IsImportantAhead())
        {
            // Three values: left repeats the second, so "1px 2px 3px" gives 1px, 2px, 3px, 2px.
            return new Padding3(
                PaddingStyle.FromValue(one),
                CssPropertyValue2.FromValue(two),
                BottomPaddingFactory.FromValue(three),
                PaddingLeftValue.FromCssValue(two)
            );
        }

        var four_prop = CssStylesheetParser.ParseSimpleValue(property);
        if (four_prop == null)
        {
            return null;
        }
        if (four_prop.IsGlobalKeyword())
        {
            return null;
        }

        var four = ExtractLength(four_prop);
        property.CountWhitespace();
        if (property.IsImportantAhead())
        {
            // Four values go clockwise from top: "1px 2px 3px 4px" maps to top, right, bottom and
            // left in that order.
            return new Padding3(
                PaddingStyle.FromValue(one),
                CssPropertyValue2.FromValue(two),
                BottomPaddingFactory.FromValue(three),
                PaddingLeftValue.FromCssValue(four)
            );
        }

        // Reached when a fourth value is not followed by !important, so more than four values give
        // null.
        return null;
    }

    /// <summary>
    /// Parses one longhand side. Inherit, initial and unset each map to a fixed value of the class
    /// for the named side, and a length is wrapped by that class's FromLength; prop_name must be
    /// one of the four padding-* names, or InvalidOperationException is thrown.
    /// </summary>
    public static CssValue2 ParsePaddingKeyword(CssValueParser3 prop, string prop_name)
    {
        // The message is built once up front and shared by all four name switches.
        string invalid_state = string.Format("Internal error - Invalid keyword '{0}', which is not a Global value", prop_name);
        var data = CssStylesheetParser.ParseSimpleValue(prop);
        if (data.GetKind() == CssValue5.ContentKind.Inherit)
        {
            switch (prop_name)
            {
                case "padding-top":
                    return PaddingStyle.Small;
                case "padding-right":
                    return CssPropertyValue2.One;
                case "padding-bottom":
                    return BottomPaddingFactory.Inherit;
                case "padding-left":
                    return PaddingLeftValue.One;
                default:
                    throw new InvalidOperationException(invalid_state);
            }
        }
        if (data.GetKind() == CssValue5.ContentKind.Initial)
        {
            switch (prop_name)
            {
                case "padding-top":
                    return PaddingStyle.Medium;
                case "padding-right":
                    return CssPropertyValue2.Two;
                case "padding-bottom":
                    return BottomPaddingFactory.Initial;
                case "padding-left":
                    return PaddingLeftValue.Two;
                default:
                    throw new InvalidOperationException(invalid_state);
            }
        }
        if (data.GetKind() == CssValue5.ContentKind.Unset)
        {
            switch (prop_name)
            {
                case "padding-top":
                    return PaddingStyle.Large;
                case "padding-right":
                    return CssPropertyValue2.Three;
                case "padding-bottom":
                    return BottomPaddingFactory.Unset;
                case "padding-left":
                    return PaddingLeftValue.Three;
                default:
                    throw new InvalidOperationException(invalid_state);
            }
        }

        // Any kind other than the three global keywords must be a length here, or ExtractLength
        // throws.
        var length = ExtractLength(data);

        switch (prop_name)
        {
            case "padding-top":
                return PaddingStyle.FromLength(length.GetLength());
            case "padding-right":
                return CssPropertyValue2.FromLength(length.GetLength());
            case "padding-bottom":
                return BottomPaddingFactory.FromLength(length.GetLength());
            case "padding-left":
                return PaddingLeftValue.FromLength(length.GetLength());
            default:
                throw new InvalidOperationException(invalid_state);
        }
    }

    /// <summary>
    /// Converts a Length-kind value to a LengthValue; callers only exclude global keywords
    /// beforehand, so any other kind surfaces as an InvalidOperationException.
    /// </summary>
    private static LengthValue ExtractLength(CssValue5 data)
    {
        if (data.GetKind() == CssValue5.ContentKind.Length)
        {
            return LengthValue.FromLength(data.GetLength());
        }

        throw new InvalidOperationException("Internal error - Invalid state of the SimpleValueContainer during extraction of the PaddingValue");
    }
}
