/*
 * Parses the value of an @page rule's 'size' descriptor from a CSS component-value reader into a
 * PageSizeValue, or returns null after adding one ParseError. Accepted shapes are 'auto', an
 * orientation with an optional predefined size, a predefined size with an optional orientation, or
 * one or two non-negative lengths with known units. ParsePageSize reads the first component and
 * dispatches to a ParseValue overload. The orientation and size overloads read at most one more
 * identifier, then pass the built value to the last overload, which allows only end of input or a
 * semicolon after it.
 */
using System;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static class PageSizeParser
{
    /// <summary>
    /// Leading whitespace is consumed and counted, and the count is used only in the error for a
    /// value that is just whitespace and a semicolon. Every branch below either returns a value or
    /// adds exactly one error and returns null, so a null result always comes with a recorded
    /// error.
    /// </summary>
    internal static PageRule.PageSizeValue? ParsePageSize(CssTokenReader componentValueList, ItemCollection3 errorHandlingContext)
    {
        int whitespaceCount = componentValueList.ConsumeWhitespace();

        // The error text treats azub returning true as nothing left to read, so an input of only
        // whitespace, or of nothing at all, ends here.
        if (componentValueList.azub() == true)
        {
            errorHandlingContext.Add(new ParseError(componentValueList.Range(), "Value of 'size' CSS descriptor is truncated and completely empty"));
            return null;
        }
        else
        {
            // azuf takes the first component. A function or block here, or anything else that is
            // not a preserved token, is rejected at once.
            ComponentValue topLevelComponentValue = componentValueList.azuf();

            if (topLevelComponentValue.ReadContentType() != ComponentValueType.PreservedToken)
            {
                errorHandlingContext.Add(new ParseError(topLevelComponentValue.Range(), string.Format("Only preserved tokens are allowed in the value of 'size' descriptor for the @page at-rule, while actual first Component Value is a '{0}' with value '{1}'", topLevelComponentValue.ReadContentType().ToString(), topLevelComponentValue.ToString())));
                return null;
            }
            else
            {
                // A semicolon as the first component means the descriptor has no value. azuj(1) is
                // applied to the reader after azuf has taken the semicolon, as in the width-only
                // semicolon case below, and then the error is recorded.
                if (topLevelComponentValue.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
                {
                    componentValueList.azuj(1);
                    errorHandlingContext.Add(new ParseError(topLevelComponentValue.Range(), string.Format("Value of 'size' CSS descriptor is completely empty and contains '{0}' whitespace(s) before trailing semicolon", whitespaceCount)));
                    return null;
                }
                else
                {
                    // In the identifier branch, 'auto', 'portrait' and 'landscape' are checked
                    // first, in that order, so these words never reach the predefined-size lookup.
                    if (topLevelComponentValue.GetPreservedToken().Shape() == CssTokenType.IdentToken)
                    {
                        // The cast relies on the Ident shape check just above.
                        string identValue = ((IdentifierToken2)topLevelComponentValue.GetPreservedToken()).GetName();

                        if (string.Equals("auto", identValue, StringComparison.OrdinalIgnoreCase))
                        {
                            return ParseValue(componentValueList, errorHandlingContext, PageRule.PageSizeValue.Auto);
                        }
                        else
                        {
                            if (string.Equals("portrait", identValue, StringComparison.OrdinalIgnoreCase))
                            {
                                // An orientation may be followed by a predefined size, for example
                                // 'landscape A4' if bxjg recognizes 'A4'.
                                return ParseValue(componentValueList, errorHandlingContext, PageRule.PageSizeValue.PageOrientation2.Portrait);
                            }
                            else
                            {
                                if (string.Equals("landscape", identValue, StringComparison.OrdinalIgnoreCase))
                                {
                                    return ParseValue(componentValueList, errorHandlingContext, PageRule.PageSizeValue.PageOrientation2.Landscape);
                                }
                                else
                                {
                                    // Any other identifier is looked up with bxjg. Undefined is
                                    // treated as an unknown page size name and reported as an
                                    // invalid first Ident.
                                    PageRule.PredefinedPageSize predefinedSize = PageRule.PredefinedPageSize.bxjg(identValue);

                                    if (predefinedSize != PageRule.PredefinedPageSize.Undefined)
                                    {
                                        return ParseValue(componentValueList, errorHandlingContext, predefinedSize);
                                    }
                                    else
                                    {
                                        errorHandlingContext.Add(new ParseError(topLevelComponentValue.GetPreservedToken().Range(), string.Format("Value '{0}' of the first Ident token in the value of 'size' descriptor for the @page at-rule is invalid", identValue)));
                                        return null;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the Dimension branch, the first length is the width and an optional
                        // second one is the height. Keywords cannot follow a length, so '10cm
                        // landscape' is rejected at the second token.
                        if (topLevelComponentValue.GetPreservedToken().Shape() == CssTokenType.DimensionToken)
                        {
                            NamedToken widthDimension = (NamedToken)topLevelComponentValue.GetPreservedToken();

                            // Only a Minus sign is rejected; any other sign kind passes this
                            // check.
                            if (widthDimension.Value().aldd() == NumericValue2.SignKind.Minus)
                            {
                                errorHandlingContext.Add(new ParseError(topLevelComponentValue.GetPreservedToken().Range(), string.Format("First Dimension token in the value of 'size' descriptor for the @page at-rule has negative value '{0}'", widthDimension.ToString())));
                                return null;
                            }
                            else
                            {
                                // aasg maps the dimension's unit label to a CssLength2 unit, and
                                // Undefined rejects labels it does not know.
                                CssLength2.Unit widthUnit = CssLength2.aasg(widthDimension.GetLabel());

                                if (widthUnit == CssLength2.Unit.Undefined)
                                {
                                    errorHandlingContext.Add(new ParseError(topLevelComponentValue.GetPreservedToken().Range(), string.Format("First Dimension token in the value of 'size' descriptor for the @page at-rule has invalid unit name '{0}'", widthDimension.ToString())));
                                    return null;
                                }
                                else
                                {
                                    // The width is built before it is known whether a height
                                    // follows.
                                    CssLength2 width = CssLength2.aasg(widthDimension.Value(), widthUnit);

                                    componentValueList.ConsumeWhitespace();

                                    // A single length ends the value when nothing is left after
                                    // it. For example '10cm' yields the one-argument bxjn(width).
                                    if (componentValueList.azub() == true)
                                    {
                                        return PageRule.PageSizeValue.bxjn(width);
                                    }
                                    else
                                    {
                                        ComponentValue componentValueAfterFirstDimension = componentValueList.azuf();

                                        if (componentValueAfterFirstDimension.ReadContentType() != ComponentValueType.PreservedToken)
                                        {
                                            errorHandlingContext.Add(new ParseError(componentValueAfterFirstDimension.Range(), string.Format("Only preserved tokens are allowed in the value of 'size' descriptor for the @page at-rule, and first token is a valid Dimension token '{0}', while actual second Component Value is a '{1}' with value '{2}'", widthDimension.ToString(), componentValueAfterFirstDimension.ReadContentType().ToString(), componentValueAfterFirstDimension.ToString())));
                                            return null;
                                        }
                                        else
                                        {
                                            // A semicolon right after the width also ends the
                                            // value. azuf has already taken it, and azuj(1) is
                                            // then applied, as in the empty-value semicolon case
                                            // above.
                                            if (componentValueAfterFirstDimension.GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
                                            {
                                                componentValueList.azuj(1);
                                                return PageRule.PageSizeValue.bxjn(width);
                                            }
                                            else
                                            {
                                                // Anything but a second Dimension after the width is
                                                // an error, for example the identifier in '10cm
                                                // landscape'.
                                                if (componentValueAfterFirstDimension.GetPreservedToken().Shape() != CssTokenType.DimensionToken)
                                                {
                                                    errorHandlingContext.Add(new ParseError(componentValueAfterFirstDimension.Range(), string.Format("First token in the value of 'size' descriptor for the @page at-rule is a valid Dimension token '{0}', so second token must be a Dimension token too, while actually is a '{1}' token with '{2}' value", widthDimension.ToString(), componentValueAfterFirstDimension.GetPreservedToken().Shape().ToString(), componentValueAfterFirstDimension.GetPreservedToken().ToString())));
                                                    return null;
                                                }
                                                else
                                                {
                                                    // The second length is the height. It passes the
                                                    // same sign and unit checks as the width, with
                                                    // messages that quote both tokens.
                                                    NamedToken heightDimension = (NamedToken)componentValueAfterFirstDimension.GetPreservedToken();

                                                    if (heightDimension.Value().aldd() == NumericValue2.SignKind.Minus)
                                                    {
                                                        errorHandlingContext.Add(new ParseError(heightDimension.Range(), string.Format("First Dimension token in the value of 'size' descriptor for the @page at-rule is valid '{0}', but second has negative value '{1}'", widthDimension.ToString(), heightDimension.ToString())));
                                                        return null;
                                                    }
                                                    else
                                                    {
                                                        CssLength2.Unit heightUnit = CssLength2.aasg(heightDimension.GetLabel());

                                                        if (heightUnit == CssLength2.Unit.Undefined)
                                                        {
                                                            errorHandlingContext.Add(new ParseError(heightDimension.Range(), string.Format("First Dimension token in the value of 'size' descriptor for the @page at-rule is valid '{0}', but second has invalid unit name '{1}'", widthDimension.ToString(), heightDimension.ToString())));
                                                            return null;
                                                        }
                                                        else
                                                        {
                                                            CssLength2 height = CssLength2.aasg(heightDimension.Value(), heightUnit);

                                                            // Unlike the single-width path, two lengths go
                                                            // through the trailing check, so '10cm 5mm 3mm'
                                                            // fails on the third token.
                                                            return ParseValue(componentValueList, errorHandlingContext, PageRule.PageSizeValue.bxjn(width, height));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other preserved token type in first place, such as a plain
                            // number or a string, is rejected.
                            errorHandlingContext.Add(new ParseError(topLevelComponentValue.Range(), string.Format("Only Ident or Dimension Preserved tokens are allowed in the value of 'size' descriptor for the @page at-rule, while actual first Preserved token is of '{0}' type and with value '{1}'", topLevelComponentValue.GetPreservedToken().Shape().ToString(), topLevelComponentValue.GetPreservedToken().ToString())));
                            return null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// After an orientation, end of input or a semicolon gives an orientation-only value; otherwise
    /// exactly one identifier naming a predefined size must follow. For 'portrait letter;' the
    /// whitespace is skipped, 'letter' is taken and, if bxjg knows it, bxjn(size, Portrait) goes to
    /// the trailing check, which sees the semicolon and returns the value.
    /// </summary>
    private static PageRule.PageSizeValue? ParseValue(CssTokenReader componentValueList, ItemCollection3 errorHandlingContext, PageRule.PageSizeValue.PageOrientation2 orientation)
    {
        componentValueList.ConsumeWhitespace();

        if (componentValueList.azub() == true)
        {
            return PageRule.PageSizeValue.bxjn(orientation);
        }
        else
        {
            // The semicolon is only inspected through NextToken, not taken with azuf, unlike the
            // components that are parsed below.
            if (componentValueList.NextToken().ReadContentType() == ComponentValueType.PreservedToken && componentValueList.NextToken().GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
                return PageRule.PageSizeValue.bxjn(orientation);
            }

            // Anything else is taken and must be a preserved Ident token; functions, blocks and
            // other token types are errors.
            ComponentValue nextTopLevelComponentValue = componentValueList.azuf();

            if (nextTopLevelComponentValue.ReadContentType() != ComponentValueType.PreservedToken)
            {
                errorHandlingContext.Add(new ParseError(nextTopLevelComponentValue.Range(), string.Format("Value of 'size' descriptor for the @page at-rule starts from valid orientation '{0}', but then is followed by a '{1}' entity with '{2}' value, while only Preserved Token is allowed", orientation, nextTopLevelComponentValue.ReadContentType().ToString(), nextTopLevelComponentValue.ToString())));
                return null;
            }
            else
            {
                if (nextTopLevelComponentValue.GetPreservedToken().Shape() != CssTokenType.IdentToken)
                {
                    errorHandlingContext.Add(new ParseError(nextTopLevelComponentValue.Range(), string.Format("Value of 'size' descriptor for the @page at-rule starts from valid orientation '{0}', but then is followed by a preserved token of '{1}' type and '{2}' value, while only Ident Token with one of predefined sizes is allowed", orientation, nextTopLevelComponentValue.GetPreservedToken().Shape().ToString(), nextTopLevelComponentValue.GetPreservedToken().ToString())));
                    return null;
                }

                string sizeIdentValue = ((IdentifierToken2)nextTopLevelComponentValue.GetPreservedToken()).GetName();
                // No orientation keywords are checked here, so a repeated orientation such as
                // 'portrait landscape' goes through this size lookup.
                PageRule.PredefinedPageSize predefinedSize = PageRule.PredefinedPageSize.bxjg(sizeIdentValue);

                if (predefinedSize == PageRule.PredefinedPageSize.Undefined)
                {
                    errorHandlingContext.Add(new ParseError(nextTopLevelComponentValue.Range(), string.Format("Value of 'size' descriptor for the @page at-rule starts from valid orientation '{0}', but then is followed by an Ident token with '{1}' value, which cannot be recognized as a proper predefined page size value", orientation, sizeIdentValue)));
                    return null;
                }

                // Size and orientation are stored together, and the same two-argument bxjn is used
                // when the size comes before the orientation.
                PageRule.PageSizeValue pageSizeParameters = PageRule.PageSizeValue.bxjn(predefinedSize, orientation);

                // The combined value may be followed only by end of input or a semicolon, so a
                // third component, as in 'portrait A4 A5', is reported.
                return ParseValue(componentValueList, errorHandlingContext, pageSizeParameters);
            }
        }
    }

    /// <summary>
    /// This mirrors the orientation overload. After a predefined size, end of input or a semicolon
    /// gives a size-only value; otherwise exactly one 'portrait' or 'landscape' identifier must
    /// follow, matched case-insensitively.
    /// </summary>
    private static PageRule.PageSizeValue? ParseValue(CssTokenReader componentValueList, ItemCollection3 errorHandlingContext, PageRule.PredefinedPageSize predefinedSize)
    {
        componentValueList.ConsumeWhitespace();

        if (componentValueList.azub() == true)
        {
            return PageRule.PageSizeValue.bxjn(predefinedSize);
        }
        else
        {
            if (componentValueList.NextToken().ReadContentType() == ComponentValueType.PreservedToken &&
                componentValueList.NextToken().GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
                return PageRule.PageSizeValue.bxjn(predefinedSize);
            }

            // The component is taken before it is checked, so on error the reader has already
            // moved past it.
            ComponentValue nextTopLevelComponentValue = componentValueList.azuf();

            if (nextTopLevelComponentValue.ReadContentType() != ComponentValueType.PreservedToken)
            {
                errorHandlingContext.Add(new ParseError(nextTopLevelComponentValue.Range(), string.Format("Value of 'size' descriptor for the @page at-rule starts from valid predefined size '{0}', but then is followed by a '{1}' entity with '{2}' value, while only Preserved Token is allowed", predefinedSize, nextTopLevelComponentValue.ReadContentType().ToString(), nextTopLevelComponentValue.ToString())));
                return null;
            }
            else
            {
                if (nextTopLevelComponentValue.GetPreservedToken().Shape() != CssTokenType.IdentToken)
                {
                    errorHandlingContext.Add(new ParseError(nextTopLevelComponentValue.Range(), string.Format("Value of 'size' descriptor for the @page at-rule starts from valid predefined size '{0}', but then is followed by a preserved token of '{1}' type and '{2}' value, while only Ident Token with one of orientation values is allowed", predefinedSize, nextTopLevelComponentValue.GetPreservedToken().Shape().ToString(), nextTopLevelComponentValue.GetPreservedToken().ToString())));
                    return null;
                }

                string orientationIdentValue = ((IdentifierToken2)nextTopLevelComponentValue.GetPreservedToken()).GetName();

                // Only the two orientation words are accepted here; 'auto' or a second size name
                // after a size goes to the error below.
                if (string.Equals("portrait", orientationIdentValue, StringComparison.OrdinalIgnoreCase) == true)
                {
                    return ParseValue(componentValueList, errorHandlingContext, PageRule.PageSizeValue.bxjn(predefinedSize, PageRule.PageSizeValue.PageOrientation2.Portrait));
                }
                else
                {
                    if (string.Equals("landscape", orientationIdentValue, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        return ParseValue(componentValueList, errorHandlingContext, PageRule.PageSizeValue.bxjn(predefinedSize, PageRule.PageSizeValue.PageOrientation2.Landscape));
                    }
                    else
                    {
                        errorHandlingContext.Add(new ParseError(nextTopLevelComponentValue.Range(), string.Format("Value of 'size' descriptor for the @page at-rule starts from valid predefined size '{0}', but then is followed by an Ident token with '{1}' value, which cannot be recognized as a proper orientation value ('portrait' or 'landscape')", predefinedSize, orientationIdentValue)));
                        return null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// This is the final check for a complete value that takes nothing more: whitespace is skipped,
    /// and only end of input or a semicolon may follow. The value is returned unchanged. Anything
    /// else is reported with the value's Revision() text, and null is returned.
    /// </summary>
    private static PageRule.PageSizeValue? ParseValue(CssTokenReader componentValueList, ItemCollection3 errorHandlingContext, PageRule.PageSizeValue baseValue)
    {
        componentValueList.ConsumeWhitespace();

        if (componentValueList.azub() == true)
        {
            return baseValue;
        }
        else
        {
            if (componentValueList.NextToken().ReadContentType() == ComponentValueType.PreservedToken &&
                componentValueList.NextToken().GetPreservedToken().Shape() == CssTokenType.SemicolonToken)
            {
                return baseValue;
            }
            else
            {
                errorHandlingContext.Add(new ParseError(componentValueList.NextToken().Range(), string.Format("There is a valid value of a 'size' descriptor for the @page at-rule ('{0}'), but it should be followed by EOF or semicolon, while actually is followed by an entity of type '{1}' and value '{2}'", baseValue.Revision(), componentValueList.NextToken().ReadContentType().ToString(), componentValueList.NextToken().ToString())));
                return null;
            }
        }
    }
}
