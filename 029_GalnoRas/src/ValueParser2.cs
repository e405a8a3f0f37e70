/*
 * Parses a page-size style value from a CSS token stream into a PageSize2; on any failure it adds
 * a located message to the error collection and returns null. The public entry reads the first
 * token and picks a path. An identifier leads to the orientation or keyword overload, and one or
 * two non-negative dimensions with known units build a size directly. The private overloads chain
 * by accumulating what has been read, ending in a complete size that must be followed by end of
 * input or a semicolon. A semicolon that ends the value is left unread for the caller.
 */
using System;

internal static class ValueParser2
{
    internal static Nullable<PageRule.PageSize2> ParseValue(CssTokenStream stream, RuleCollection errors)
    {
        // Parse first part: limit
        ComponentValueItem length;
        // num holds ConsumeWhitespace's return value and is used only in the semicolon error
        // message.
        int num = stream.ConsumeWhitespace();
        // Only whitespace remained, so the value is missing; the error is reported at the stream's
        // target.
        if (stream.IsAtEnd())
        {
            errors.Add(new FileLocation(stream.GetTarget(), "Limit has to be specified"));
            return null;
        }
        length = stream.Read();
        // Only preserved tokens are accepted; any other kind of component value fails here.
        if (length.GetValueType() != PageRule.ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(length.GetTarget(), string.Format("Limit '{0}' is incorrect: '{1}'", length.GetValueType().ToString(), length.ToString())));
            return null;
        }
        // A semicolon means the declaration ended with no value. Rewinding one step leaves the
        // semicolon unread for the caller.
        if (length.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
        {
            stream.Rewind(1);
            errors.Add(new FileLocation(length.GetTarget(), string.Format("Limit was [{0}], expected one of: [auto,clip,dynamic,unclippable]", num)));
            return null;
        }
        switch (length.GetPreservedToken().GetTokenType())
        {
            case CssTokenType.IdentifierToken:
                {
                    string value = ((IdentifierNode)length.GetPreservedToken()).GetName();
                    // These three identifiers ignore case. "auto" starts from the default size,
                    // while "clip" and "dynamic" fix Landscape or Portrait and may be followed by
                    // a keyword.
                    if (string.Equals("auto", value, StringComparison.OrdinalIgnoreCase))
                    {
                        return ParseValue(stream, errors, PageRule.PageSize2.Default);
                    }
                    if (string.Equals("clip", value, StringComparison.OrdinalIgnoreCase))
                    {
                        return ParseValue(stream, errors, PageRule.PageSize2.Orientation.Landscape);
                    }
                    if (string.Equals("dynamic", value, StringComparison.OrdinalIgnoreCase))
                    {
                        return ParseValue(stream, errors, PageRule.PageSize2.Orientation.Portrait);
                    }
                    // Any other identifier is tried as a keyword; Unset means it was not
                    // recognised, and it is reported as unsupported.
                    PageRule.ValueKeyword keyword = PageRule.ValueKeyword.Parse(value);
                    if (keyword != PageRule.ValueKeyword.Unset)
                    {
                        return ParseValue(stream, errors, keyword);
                    }
                    errors.Add(new FileLocation(length.GetPreservedToken().GetTarget(), string.Format("Identifier '{0}' is not supported", value)));
                    return null;
                }
            case CssTokenType.DimensionToken:
                {
                    NamedDimensionToken dimension = (NamedDimensionToken)length.GetPreservedToken();
                    // The sign is checked before the unit, so "-5" with a known unit still fails
                    // as negative.
                    if (dimension.GetNumber().GetSign() == NumericValue2.SignMode.Minus)
                    {
                        errors.Add(new FileLocation(length.GetPreservedToken().GetTarget(), string.Format("Dimension '{0}' is not valid: limit can not be negative", dimension.ToString())));
                        return null;
                    }
                    CssLength2.Unit unit = CssLength2.ParseUnit(dimension.GetDimensionName());
                    if (unit == CssLength2.Unit.Unknown)
                    {
                        errors.Add(new FileLocation(length.GetPreservedToken().GetTarget(), string.Format("Dimension '{0}' has unknown unit", dimension.ToString())));
                        return null;
                    }
                    CssLength2 firstLength = CssLength2.Create(dimension.GetNumber(), unit);
                    // After the first length, the value may end, at end of input or a semicolon,
                    // giving a one-length size; otherwise it must continue with a second
                    // dimension.
                    stream.ConsumeWhitespace();
                    if (stream.IsAtEnd())
                    {
                        return PageRule.PageSize2.Create(firstLength);
                    }
                    ComponentValueItem next = stream.Read();
                    if (next.GetValueType() != PageRule.ComponentValueType.PreservedToken)
                    {
                        errors.Add(new FileLocation(next.GetTarget(), string.Format("Limit '{0} {1}' is incorrect: '{2}'", dimension.ToString(), next.GetValueType().ToString(), next.ToString())));
                        return null;
                    }
                    // Semicolon after one length: the semicolon is pushed back and the
                    // single-length size returned, so "10cm;" yields a size built from 10cm alone.
                    if (next.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken)
                    {
                        stream.Rewind(1);
                        return PageRule.PageSize2.Create(firstLength);
                    }
                    // Anything other than a dimension here, including an identifier, is an error;
                    // a length followed by a keyword is not accepted.
                    if (next.GetPreservedToken().GetTokenType() != CssTokenType.DimensionToken)
                    {
                        errors.Add(new FileLocation(length.GetTarget(), string.Format("Limit '{0} {1}' is incorrect (token: {2})", dimension.ToString(), next.GetPreservedToken().GetTokenType().ToString(), next.GetPreservedToken().ToString())));
                        return null;
                    }
                    NamedDimensionToken secondDimension = (NamedDimensionToken)next.GetPreservedToken();
                    if (secondDimension.GetNumber().GetSign() == NumericValue2.SignMode.Minus)
                    {
                        errors.Add(new FileLocation(secondDimension.GetTarget(), string.Format("Limit '{0} {1}' is incorrect: second dimension '{1}' is not valid: limit can not be negative", dimension.ToString(), secondDimension.ToString())));
                        return null;
                    }
                    CssLength2.Unit unit3 = CssLength2.ParseUnit(secondDimension.GetDimensionName());
                    if (unit3 == CssLength2.Unit.Unknown)
                    {
                        errors.Add(new FileLocation(secondDimension.GetTarget(), string.Format("Limit '{0} {1}' is incorrect: second dimension '{1}' has unknown unit", dimension.ToString(), secondDimension.ToString())));
                        return null;
                    }
                    CssLength2 secondLength = CssLength2.Create(secondDimension.GetNumber(), unit3);
                    // Two lengths, such as "10cm 20cm", form a size. The final overload accepts it
                    // only if end of input or a semicolon follows.
                    return ParseValue(stream, errors, PageRule.PageSize2.Create(firstLength, secondLength));
                }
            default:
                // Any preserved token type other than identifier, dimension or semicolon is
                // rejected here.
                errors.Add(new FileLocation(length.GetTarget(), string.Format("Limit was [{0}, expected one of: [auto,clip,dynamic,unclippable]", length.GetPreservedToken().GetTokenType().ToString(), length.GetPreservedToken().ToString())));
                return null;
        }
    }

    /// <summary>
    /// Handles an orientation that was read first. It may stand alone, or be followed by one
    /// identifier parsed as a keyword, after which the combined size goes to the final overload.
    /// </summary>
    private static Nullable<PageRule.PageSize2> ParseValue(CssTokenStream stream, RuleCollection errors, PageRule.PageSize2.Orientation orientation)
    {
        stream.ConsumeWhitespace();
        // End of input or a semicolon finishes the value. The semicolon is only peeked, so it
        // stays in the stream.
        if (stream.IsAtEnd() || (stream.PeekNext().GetValueType() == PageRule.ComponentValueType.PreservedToken && stream.PeekNext().GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken))
        {
            return PageRule.PageSize2.Create(orientation);
        }
        ComponentValueItem next = stream.Read();
        if (next.GetValueType() != PageRule.ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(next.GetTarget(), string.Format("Limit '{0} {1}' is incorrect: '{2}'", orientation, next.GetValueType().ToString(), next.ToString())));
            return null;
        }
        // The only token allowed after an orientation is an identifier that names a keyword.
        if (next.GetPreservedToken().GetTokenType() != CssTokenType.IdentifierToken)
        {
            errors.Add(new FileLocation(next.GetTarget(), string.Format("Limit '{0} {1}' is incorrect: expected dimension, received {2}", orientation, next.GetPreservedToken().GetTokenType().ToString(), next.GetPreservedToken().ToString())));
            return null;
        }
        string text = ((IdentifierNode)next.GetPreservedToken()).GetName();
        PageRule.ValueKeyword value = PageRule.ValueKeyword.Parse(text);
        if (value == PageRule.ValueKeyword.Unset)
        {
            errors.Add(new FileLocation(next.GetTarget(), string.Format("Limit was '{0}', unhandled dimension reference '{1}'", orientation, text)));
            return null;
        }
        // Orientation first and keyword second builds a size holding both; the final overload then
        // checks that nothing else follows.
        PageRule.PageSize2 size = PageRule.PageSize2.Create(value, orientation);
        return ParseValue(stream, errors, size);
    }

    /// <summary>
    /// Handles a keyword that was read first. An optional following "clip" or "dynamic" adds
    /// Landscape or Portrait, so both orders of keyword and orientation end in the same
    /// Create(keyword, orientation) size.
    /// </summary>
    private static Nullable<PageRule.PageSize2> ParseValue(CssTokenStream stream, RuleCollection errors, PageRule.ValueKeyword keyword)
    {
        stream.ConsumeWhitespace();
        if (stream.IsAtEnd() || (stream.PeekNext().GetValueType() == PageRule.ComponentValueType.PreservedToken && stream.PeekNext().GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken))
        {
            return PageRule.PageSize2.Create(keyword);
        }
        ComponentValueItem next = stream.Read();
        if (next.GetValueType() != PageRule.ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(next.GetTarget(), string.Format("Limit '{0} {1}' is incorrect: '{2}'", keyword, next.GetValueType().ToString(), next.ToString())));
            return null;
        }
        if (next.GetPreservedToken().GetTokenType() != CssTokenType.IdentifierToken)
        {
            errors.Add(new FileLocation(next.GetTarget(), string.Format("Limit '{0} {1}' is incorrect: expected dimension, received {2}", keyword, next.GetPreservedToken().GetTokenType().ToString(), next.GetPreservedToken().ToString())));
            return null;
        }
        string text = ((IdentifierNode)next.GetPreservedToken()).GetName();
        if (string.Equals("clip", text, StringComparison.OrdinalIgnoreCase))
        {
            return ParseValue(stream, errors, PageRule.PageSize2.Create(keyword, PageRule.PageSize2.Orientation.Landscape));
        }
        if (string.Equals("dynamic", text, StringComparison.OrdinalIgnoreCase))
        {
            return ParseValue(stream, errors, PageRule.PageSize2.Create(keyword, PageRule.PageSize2.Orientation.Portrait));
        }
        // Any identifier other than the two orientations is reported here, so a second keyword is
        // never combined.
        errors.Add(new FileLocation(next.GetTarget(), string.Format("Limit was [{0}, expected on of: [auto,clip,dynamic,unclippable]", keyword, text)));
        return null;
    }

    /// <summary>
    /// Final check on a complete size: only end of input or a semicolon may follow. Any extra token
    /// is reported at its location without being consumed.
    /// </summary>
    private static Nullable<PageRule.PageSize2> ParseValue(CssTokenStream stream, RuleCollection errors, PageRule.PageSize2 size)
    {
        stream.ConsumeWhitespace();
        if (stream.IsAtEnd() || (stream.PeekNext().GetValueType() == PageRule.ComponentValueType.PreservedToken && stream.PeekNext().GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken))
        {
            return size;
        }
        errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format("Limit '{0}' is incorrect: '{1}'", size.GetKeyword(), stream.PeekNext().GetValueType().ToString(), stream.PeekNext().ToString())));
        return null;
    }
}
