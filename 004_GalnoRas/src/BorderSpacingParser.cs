/*
 * Parses the value of a CSS 'border-spacing' declaration from a token reader into a
 * CssPropertyValue<Spacing>. Whenever the input does not fit, it adds a ParseError and returns
 * null. It accepts a global keyword (inherit, initial or unset) on its own, or one or two lengths.
 * Each length is either a dimension token with a known unit and no minus sign, or a unitless
 * number that passes the zero check. One length applies to both axes, and two are taken as
 * horizontal then vertical. After the value, only end of input, a semicolon or !important may
 * follow, and !important marks the result as important.
 */
using System;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;
internal static class BorderSpacingParser
{
    internal static CssPropertyValue<Spacing> ParseBorderSpacing(CssTokenReader reader, ItemCollection3 errors)
    {
        // The whitespace count is used only in the empty-value message.
        byte whitespaceCount = reader.ConsumeWhitespace();
        // A true result right after the leading whitespace is treated as an empty value: an error
        // is recorded and null is returned without reading further.
        bool flag = reader.HasImportant();
        CssPropertyValue<Spacing> result;
        if (flag)
        {
            errors.Add(new ParseError(reader.azuh().Range(), string.Format("Value of 'border-spacing' CSS declaration is empty, it contains '{0}' whitespace(s), followed by the EOF, semicolon, or !important flag", whitespaceCount)));
            result = null;
        }
        else
        {
            ComponentValue first = reader.azuf();
            // Only a component whose content type is the default kind is accepted, since the
            // message for this case calls that a Preserved token; any other kind is reported and
            // yields null.
            bool flag2 = first.ReadContentType() != default;
            if (flag2)
            {
                errors.Add(new ParseError(first.Range(), string.Format("First entity inside the value of 'border-spacing' CSS declaration should be only a Preserved token, while actually is '{0}' entity", first.ReadContentType())));
                result = null;
            }
            else
            {
                // An identifier must be one of the three global keywords, matched without regard
                // to case, so 'INHERIT' is taken as inherit while 'auto' is an error.
                bool flag3 = first.GetPreservedToken().Shape() == CssTokenType.IdentToken;
                if (flag3)
                {
                    string value = ((IdentifierToken2)first.GetPreservedToken()).GetName();
                    bool flag4 = string.Equals("inherit", value, StringComparison.OrdinalIgnoreCase);
                    CssPropertyValue<Spacing> globalValue;
                    if (flag4)
                    {
                        globalValue = CssPropertyValue<Spacing>.InheritValue;
                    }
                    else
                    {
                        bool flag5 = string.Equals("initial", value, StringComparison.OrdinalIgnoreCase);
                        if (flag5)
                        {
                            globalValue = CssPropertyValue<Spacing>.InitialValue;
                        }
                        else
                        {
                            bool flag6 = string.Equals("unset", value, StringComparison.OrdinalIgnoreCase);
                            if (!flag6)
                            {
                                errors.Add(new ParseError(first.Range(), string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Ident Preserved token, but its value is '{0}', while, if Ident token is present, it can have only one of the Global values", value)));
                                result = null;
                                return result;
                            }
                            globalValue = CssPropertyValue<Spacing>.UnsetValue;
                        }
                    }
                    // A keyword must stand alone. After trailing whitespace the next stopper
                    // decides the outcome, and the important flag is set on the returned value
                    // only for !important.
                    reader.ConsumeWhitespace();
                    switch (reader.PeekStopper())
                    {
                        case Stopper.Eof:
                        case Stopper.Semicolon:
                            result = globalValue;
                            return result;
                        case Stopper.Important:
                            globalValue.IsImportant(true);
                            result = globalValue;
                            return result;
                    }
                    // Reached for anything other than the three stoppers, e.g. 'inherit 2px'.
                    // NextToken is read only to name the offending entity in the message.
                    errors.Add(new ParseError(first.Range(), string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Ident Preserved token with valid Global value '{0}', but it is follwed by the entity '{1}', while only the EOF, semicolor or !important flag are allowed", value, reader.NextToken().ReadContentType())));
                    result = null;
                }
                else
                {
                    // The first length comes from a dimension token or a unitless number. Every
                    // rejected form returns early, so horizontal is always set once control
                    // reaches the whitespace skip below.
                    bool flag7 = first.GetPreservedToken().Shape() == CssTokenType.DimensionToken;
                    CssLength2 horizontal;
                    if (flag7)
                    {
                        NamedToken dimension = (NamedToken)first.GetPreservedToken();
                        // The unit lookup on the label returns default for a unit it does not
                        // recognise, and such a token is rejected before any length is built.
                        bool flag8 = CssLength2.aasg(dimension.GetLabel()) == default;
                        if (flag8)
                        {
                            errors.Add(new ParseError(dimension.Range(), string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Dimension Preserved token with value '{0}', but its unit name '{1}' is invalid", dimension.ToString(), dimension.GetLabel())));
                            result = null;
                            return result;
                        }
                        // Only the Minus sign kind is refused, so '-1px' fails while '1px' passes.
                        bool flag9 = dimension.Value().aldd() == NumericValue2.SignKind.Minus;
                        if (flag9)
                        {
                            errors.Add(new ParseError(dimension.Range(), string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Dimension Preserved token with value '{0}', but its numeric value '{1}' is negative, while only non-negative Length values are allowed", dimension.ToString(), dimension.Value().ToString())));
                            result = null;
                            return result;
                        }
                        // The unit is looked up again and combined with the token's numeric value
                        // to build the horizontal length.
                        horizontal = CssLength2.aasg(dimension.Value(), CssLength2.aasg(dimension.GetLabel()));
                    }
                    else
                    {
                        // A plain number is accepted only when aldf() holds on its value, which
                        // the message describes as zero. '0' then becomes CssLength2.aasc, and '5'
                        // is an error.
                        bool flag10 = first.GetPreservedToken().Shape() == CssTokenType.NumberToken;
                        if (flag10)
                        {
                            NumericTokenNode number = (NumericTokenNode)first.GetPreservedToken();
                            bool flag11 = !number.Value().aldf();
                            if (flag11)
                            {
                                errors.Add(new ParseError(number.Range(), string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Number Preserved token with value '{0}', which is non-zero, while only unitless zero is allowed", number.ToString())));
                                result = null;
                                return result;
                            }
                            horizontal = CssLength2.aasc;
                        }
                        else
                        {
                            // Percentages get their own message, and every other token type falls
                            // through to the generic error after this check.
                            bool flag12 = first.GetPreservedToken().Shape() == CssTokenType.PercentageToken;
                            if (flag12)
                            {
                                errors.Add(new ParseError(first.Range(), string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Percentage Preserved token with value '{0}', while percentage values are prohibited", first.GetPreservedToken().ToString())));
                                result = null;
                                return result;
                            }
                            errors.Add(new ParseError(first.Range(), string.Format("First entity inside the value of 'border-spacing' CSS declaration is a Preserved token of '{0}' type with '{1}' value, which is prohibited", first.GetPreservedToken().Shape(), first.GetPreservedToken().ToString())));
                            result = null;
                            return result;
                        }
                    }
                    // A true HasImportant here means the value stopped after one length, so that
                    // length is used for both axes. For example, '2px;' yields 2px horizontally
                    // and vertically, and the important flag depends on whether the stopper is
                    // !important.
                    reader.ConsumeWhitespace();
                    bool flag13 = reader.HasImportant();
                    CssPropertyValue<Spacing> spacing;
                    if (flag13)
                    {
                        spacing = new CssPropertyValue<Spacing>(Spacing.Uniform(horizontal), reader.PeekStopper() == Stopper.Important);
                    }
                    else
                    {
                        // Otherwise a second component is read and held to the same rules as the
                        // first, with messages that also quote the horizontal length already
                        // accepted.
                        ComponentValue second = reader.azuf();
                        bool flag14 = second.ReadContentType() != default;
                        if (flag14)
                        {
                            errors.Add(new ParseError(second.Range(), string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', should be only a Preserved token, while actually is '{1}' entity", horizontal.ToString(), second.ReadContentType())));
                            // This failure sets spacing to null and falls through to the shared
                            // return instead of returning at once; the result is the same null.
                            spacing = null;
                        }
                        else
                        {
                            bool flag15 = second.GetPreservedToken().Shape() == CssTokenType.DimensionToken;
                            CssLength2 vertical;
                            if (flag15)
                            {
                                NamedToken dimension2 = (NamedToken)second.GetPreservedToken();
                                bool flag16 = CssLength2.aasg(dimension2.GetLabel()) == default;
                                if (flag16)
                                {
                                    errors.Add(new ParseError(dimension2.Range(), string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Dimension Preserved token with value '{1}', but its unit name '{2}' is invalid", horizontal.ToString(), dimension2.ToString(), dimension2.GetLabel())));
                                    result = null;
                                    return result;
                                }
                                bool flag17 = dimension2.Value().aldd() == NumericValue2.SignKind.Minus;
                                if (flag17)
                                {
                                    errors.Add(new ParseError(dimension2.Range(), string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Dimension Preserved token with value '{1}', but its numeric value '{2}' is negative, while only non-negative Length values are allowed", horizontal.ToString(), dimension2.ToString(), dimension2.Value().ToString())));
                                    result = null;
                                    return result;
                                }
                                vertical = CssLength2.aasg(dimension2.Value(), CssLength2.aasg(dimension2.GetLabel()));
                            }
                            else
                            {
                                bool flag18 = second.GetPreservedToken().Shape() == CssTokenType.NumberToken;
                                if (flag18)
                                {
                                    NumericTokenNode number2 = (NumericTokenNode)second.GetPreservedToken();
                                    bool flag19 = !number2.Value().aldf();
                                    if (flag19)
                                    {
                                        errors.Add(new ParseError(number2.Range(), string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Number Preserved token with value '{1}', which is non-zero, while only unitless zero is allowed", horizontal.ToString(), number2.ToString())));
                                        result = null;
                                        return result;
                                    }
                                    vertical = CssLength2.aasc;
                                }
                                else
                                {
                                    bool flag20 = second.GetPreservedToken().Shape() == CssTokenType.PercentageToken;
                                    if (flag20)
                                    {
                                        errors.Add(new ParseError(second.Range(), string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Percentage Preserved token with value '{1}', while percentage values are prohibited", horizontal.ToString(), second.GetPreservedToken().ToString())));
                                        result = null;
                                        return result;
                                    }
                                    errors.Add(new ParseError(second.Range(), string.Format("Second entity inside the value of 'border-spacing' CSS declaration, which follows the first valid horizontal length '{0}', is a Preserved token of '{1}' type with '{2}' value, which is prohibited", horizontal.ToString(), second.GetPreservedToken().Shape(), second.GetPreservedToken().ToString())));
                                    result = null;
                                    return result;
                                }
                            }
                            // After the second length only a stopper may follow. '2px 3px' gives
                            // Create(2px, 3px), '2px 3px !important' gives the same marked
                            // important, and '2px 3px 4px' records an error at the third token.
                            reader.ConsumeWhitespace();
                            switch (reader.PeekStopper())
                            {
                                case Stopper.Eof:
                                case Stopper.Semicolon:
                                    spacing = new CssPropertyValue<Spacing>(Spacing.Create(horizontal, vertical), false);
                                    break;
                                case Stopper.Important:
                                    spacing = new CssPropertyValue<Spacing>(Spacing.Create(horizontal, vertical), true);
                                    break;
                                default:
                                    ComponentValue next = reader.NextToken();
                                    errors.Add(new ParseError(next.Range(), string.Format("Value of 'border-spacing' CSS declaration has first valid horizontal length '{0}' and second valid vertical length '{1}', but it is follwed by the entity '{2}', while only the EOF, semicolor or !important flag are allowed", horizontal.ToString(), vertical.ToString(), next.ReadContentType())));
                                    spacing = null;
                                    break;
                            }
                        }
                    }
                    // spacing is null whenever an error was recorded in the branches above that
                    // did not return directly.
                    result = spacing;
                }
            }
        }
        return result;
    }
}
