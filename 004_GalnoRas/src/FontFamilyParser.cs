/*
 * Parses a CSS font-family value from a token reader into a FontFamily3. It first rejects an empty
 * value and returns early on a lone inherit, initial or unset keyword; otherwise it rewinds and
 * reads comma-separated families one at a time until a semicolon, the end of input or an invalid
 * token. A family is a run of identifiers joined by spaces, a quoted string, or a name wrapped in
 * &quot; entities, and an identifier run that matches a generic family sets that instead of adding
 * a name. All methods share the reader's position, using MoveBack and TryConsumeToken so the
 * caller resumes after the value.
 */
using System;
using System.Text;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static class FontFamilyParser
{
    internal static FontFamily3 ParseFontFamilies(CssTokenReader input)
    {
        input.ConsumeWhitespace();
        ComponentValue nextValue = input.Read();
        if (nextValue == null)
        {
            return null; //! No values
        }
        if (nextValue.ReadContentType() != ComponentValueType.Preserved)
        {
            return null; //! Invalid value
        }
        IShapeProvider nextToken = nextValue.GetPreservedToken();
        if (nextToken.Shape() == CssTokenType.SemicolonToken)
        {
            // Puts the semicolon back so the caller still sees the end of the declaration.
            input.MoveBack(1);
            return null; //! No values are defined
        }

        CssValue4 keyword;
        if (nextToken.Shape() == CssTokenType.IdentToken)
        {
            // Steps back so ParseComponentValue reads the identifier again as a whole value.
            input.MoveBack(1);
            keyword = CssRuleParser.ParseComponentValue(input);
            if (keyword != null)
            {
                // Only inherit, initial and unset return early; any other keyword or plain
                // identifier falls through to family-name parsing.
                if (keyword.IsWideKeyword())
                {
                    if (keyword.GetKind() == CssValue4.ValueKind.Inherit)
                    {
                        // Swallows a trailing semicolon, if one follows, so the declaration ends
                        // after the keyword.
                        input.TryConsumeToken(CssTokenType.SemicolonToken, true);
                        return FontFamily3.Inherit;
                    }
                    if (keyword.GetKind() == CssValue4.ValueKind.Initial)
                    {
                        input.TryConsumeToken(CssTokenType.SemicolonToken, true);
                        return FontFamily3.Initial;
                    }
                    if (keyword.GetKind() == CssValue4.ValueKind.Unset)
                    {
                        input.TryConsumeToken(CssTokenType.SemicolonToken, true);
                        return FontFamily3.Unset;
                    }
                }
            }
        }

        // Rewinds the one component read last, so the family loop starts from the first token of
        // the value.
        input.MoveBack(1);

        //! Read all comma-separated family names
        FontFamily3 value = new FontFamily3();
        bool? continueEvaluation;
        // Loops while a family ends in a comma. Example: `Arial, "Times New Roman", serif;` gives
        // three calls returning true, true and then false at the semicolon; a null return also
        // stops the loop.
        do
        {
            continueEvaluation = ParseSingleFamily(input, value, ItemCollection3.Stub);
        }
        while (continueEvaluation.HasValue && continueEvaluation.Value);

        // A collected value for which HashKey() is true is discarded and null returned instead.
        if (value.HashKey())
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// Returns true when a comma ends the family, false when a semicolon ends it, and null at the
    /// end of input or on an invalid token; on null the partial name is dropped and value is left
    /// unchanged.
    /// </summary>
    private static bool? ParseSingleFamily(CssTokenReader input, FontFamily3 value, ItemCollection3 errors)
    {
        // The rented builder goes back to the pool on both the success and the failure branch
        // below.
        StringBuilder builder = StringBuilderPool2.Rent();
        bool hasString = false;
        bool hasIdent = false;
        input.ConsumeWhitespace();

        bool? result;
        while (true)
        {
            ComponentValue component = input.Read();
            if (component == null)
            {
                result = null;
                break;
            }
            if (component.ReadContentType() != ComponentValueType.Preserved)
            {
                result = null;
                break;
            }
            IShapeProvider token = component.GetPreservedToken();
            if (token.Shape() == CssTokenType.SemicolonToken)
            {
                result = false; //! Last family name
                break;
            }
            if (token.Shape() == CssTokenType.CommaToken)
            {
                result = true; //! More family names are expected
                break;
            }
            if (token.Shape() == CssTokenType.WhitespaceToken)
            {
                continue;
            }

            if (token.Shape() == CssTokenType.IdentToken)
            {
                // One family may not mix identifiers and quoted strings, so `Arial "X"`
                // invalidates the whole family.
                if (hasString)
                {
                    result = null;
                    break;
                }
                hasIdent = true;
                // Each identifier is prefixed with a space and whitespace tokens are skipped, so
                // `Times New Roman` builds " Times New Roman" and the Trim below removes the
                // leading space.
                builder.Append(" " + ((IdentifierToken2)token).GetName());
            }
            else if (token.Shape() == CssTokenType.StringToken)
            {
                if (hasIdent)
                {
                    result = null;
                    break;
                }
                hasString = true;
                // Consecutive quoted strings are joined with no separator, so "a" "b" yields "ab".
                builder.Append(((QuotedStringToken)token).GetName());
            }
            else if (token.Shape() == CssTokenType.DelimToken && ((DelimToken)token).GetSymbol() == '&')
            {
                // An '&' opens a family name wrapped in &quot; entities. This does not set
                // hasIdent, so the name is never matched as a generic family.
                string enquotedName = ReadEnquotedFamilyName(input, errors);
                if (enquotedName == null)
                {
                    result = null;
                    break;
                }
                builder.Append(enquotedName);
            }
            else
            {
                result = null;
                break;
            }
        }

        if (result.HasValue)
        {
            string name = StringBuilderPool2.Return(builder).Trim();
            // Only identifier runs are matched against generic families: `serif` sets the generic
            // family, while `Arial` is added as a name.
            if (hasIdent)
            {
                FontFamily3.GenericFamily genericFamily = FontFamily3.GenericFamily.Parse(name);
                if (genericFamily != FontFamily3.GenericFamily.GetUnknown())
                {
                    value.SetGenericFamily(genericFamily);
                }
                else
                {
                    value.AddFontName(name);
                }
            }
            else if (!string.IsNullOrWhiteSpace(name))
            {
                value.AddFontName(name);
            }
        }
        else
        {
            StringBuilderPool2.Return(builder);
            // After an invalid token, a following semicolon is consumed, if one is present.
            input.TryConsumeToken(CssTokenType.SemicolonToken, false);
        }
        return result;
    }

    /// <summary>
    /// Expects the reader to be on an '&amp;'. SkipQuotEntity consumes the opening `quot` and `;`,
    /// and then the ToString text of each following token, whitespace included, is appended until
    /// the next '&amp;', which must begin a complete closing &amp;quot;. Truncation, non-preserved
    /// components, strings and url tokens each add a ParseError and give null.
    /// </summary>
    private static string ReadEnquotedFamilyName(CssTokenReader input, ItemCollection3 errors)
    {
        if (!SkipQuotEntity(input, errors))
        {
            return null;
        }
        // The input ended right after the opening &quot;, so there is no name.
        if (input.Stopped)
        {
            errors.Add(new ParseError(input.Current().Range(), "Value of a 'font-family' contains a '&quot;' sequence and should contain a family name, while actually is truncated"));
            return null;
        }

        string name = "";
        while (true)
        {
            ComponentValue component = input.Read();
            if (component == null)
            {
                errors.Add(new ParseError(input.Current().Range(), string.Format("Value of a 'font-family' contains an opening '&quot;' sequence and is truncated after a '{0}' token, containing only a '{1}' unfinished string, while closing '&quot;' sequence is mandatory", input.Current().GetPreservedToken().ToString(), name)));
                return null;
            }
            if (component.ReadContentType() != ComponentValueType.Preserved)
            {
                errors.Add(new ParseError(component.Range(), string.Format("Value of a 'font-family' contains an opening '&quot;' sequence and its inner content must be composed from Preverved tokens, while a Component value with type '{0}' and value '{1}' has occured after '{2}' unfinished family name", component.ReadContentType().ToString(), component.ToString(), name)));
                return null;
            }
            if (component.GetPreservedToken().Shape() == CssTokenType.StringToken || component.GetPreservedToken().Shape() == CssTokenType.BadStringToken)
            {
                errors.Add(new ParseError(component.Range(), string.Format("When value of a 'font-family' contains an opening '&quot;' sequence, its inner content must not contain an enquoted string (either with single or double quotes), while actually a '{0}' token with '{1}' value has occured after '{2}' unfinished family name", component.GetPreservedToken().Shape().ToString(), component.GetPreservedToken().ToString(), name)));
                return null;
            }
            if (component.GetPreservedToken().Shape() == CssTokenType.UrlToken || component.GetPreservedToken().Shape() == CssTokenType.BadUrlToken)
            {
                errors.Add(new ParseError(component.Range(), string.Format("When value of a 'font-family' contains an opening '&quot;' sequence, its inner content must not contain an url() function (either valid or bad), while actually a '{0}' token with '{1}' value has occured after '{2}' unfinished family name", component.GetPreservedToken().Shape().ToString(), component.GetPreservedToken().ToString(), name)));
                return null;
            }
            // Any '&' inside the name is taken as the start of the closing entity; if it is not a
            // full &quot; the whole name fails.
            if (component.GetPreservedToken().Shape() == CssTokenType.DelimToken && ((DelimToken)component.GetPreservedToken()).GetSymbol() == '&')
            {
                //! Closing '&quot;' sequence
                if (SkipQuotEntity(input, errors))
                {
                    break;
                }
                return null;
            }
            name += component.GetPreservedToken().ToString();
        }
        return name;
    }

    /// <summary>
    /// Requires the current component to be a '&amp;' delimiter; anything else is a caller error
    /// and throws rather than being recorded as a parse error. It then reads two more components,
    /// which must be the identifier quot and a semicolon token; each mismatch adds a ParseError and
    /// returns false, with the reader left after the tokens already read.
    /// </summary>
    private static bool SkipQuotEntity(CssTokenReader inputSource, ItemCollection3 errors)
    {
        if (inputSource == null)
        {
            throw new ArgumentNullException("inputSource");
        }
        // Stopped is tested first so that Current() is not inspected once the input has ended.
        if (inputSource.Stopped ||
            inputSource.Current().ReadContentType() != ComponentValueType.Preserved ||
            inputSource.Current().GetPreservedToken().Shape() != CssTokenType.DelimToken ||
            ((DelimToken)inputSource.Current().GetPreservedToken()).GetSymbol() != '&')
        {
            throw new ArgumentException(string.Format("Internal error — Delim token with '&' character is expecting, while actually is '{0}'", inputSource.Current()));
        }

        ComponentValue quot = inputSource.Read();
        if (quot == null)
        {
            errors.Add(new ParseError(inputSource.Current().Range(), "Value of a 'font-family' is truncated after the '&' character, while '&quot;' is expecting"));
            return false;
        }
        if (quot.ReadContentType() != ComponentValueType.Preserved)
        {
            errors.Add(new ParseError(quot.Range(), string.Format("Preserved token with a 'quot' value is expecting after the Delim token '&' in a value of 'font-family', while actually it is entity of type '{0}' and value '{1}'", quot.ReadContentType().ToString(), quot.ToString())));
            return false;
        }
        if (quot.GetPreservedToken().Shape() != CssTokenType.IdentToken)
        {
            errors.Add(new ParseError(quot.Range(), string.Format("Preserved Ident token with a 'quot' value is expecting after the Delim token '&' in a value of 'font-family', while actually it is a token of type '{0}' and value '{1}'", quot.GetPreservedToken().Shape().ToString(), quot.GetPreservedToken().ToString())));
            return false;
        }
        // Compared case-insensitively, so &QUOT; is accepted.
        if (!string.Equals("quot", ((IdentifierToken2)quot.GetPreservedToken()).GetName(), StringComparison.OrdinalIgnoreCase))
        {
            errors.Add(new ParseError(quot.Range(), string.Format("Preserved Ident token with a 'quot' value is expecting after the Delim token '&' in a value of 'font-family', while actually Ident token has invalid value '{0}'", quot.GetPreservedToken().ToString())));
            return false;
        }

        // The tokenizer delivers the entity's ';' as a separate SemicolonToken, so it is checked
        // as a token and not as part of the identifier.
        ComponentValue semicolon = inputSource.Read();
        if (semicolon == null)
        {
            errors.Add(new ParseError(inputSource.Current().Range(), "Value of a 'font-family' is truncated after the '&quot' characters, while semicolon is expecting to finish the '&quot;' sequence"));
            return false;
        }
        if (semicolon.ReadContentType() != ComponentValueType.Preserved)
        {
            errors.Add(new ParseError(quot.Range(), string.Format("Preserved Semicolon token ';' is expecting after the Ident token 'quot' in a value of 'font-family', while actually it is entity of type '{0}' and value '{1}'", semicolon.ReadContentType().ToString(), semicolon.ToString())));
            return false;
        }
        if (semicolon.GetPreservedToken().Shape() != CssTokenType.SemicolonToken)
        {
            errors.Add(new ParseError(quot.Range(), string.Format("Preserved Semicolon token ';' is expecting after the Ident token 'quot' in a value of 'font-family', while actually it is a token of type '{0}' and value '{1}'", semicolon.GetPreservedToken().Shape().ToString(), semicolon.GetPreservedToken().ToString())));
            return false;
        }
        return true;
    }
}
