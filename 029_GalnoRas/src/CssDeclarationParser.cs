/*
 * Parses a font-family declaration value from a CSS token stream into a FontFamilyValue wrapped in
 * a FlaggedValue. ParseDeclarationValue first handles the inherit, initial and unset keywords by
 * returning shared flagged instances. Otherwise it calls ParseFamilyName once per comma-separated
 * entry. An entry is a run of identifiers, quoted strings, or text enclosed between two ampersand
 * entities; ReadEscapedString reads that text and uses ConsumeQuoteEntity to match each entity.
 * Problems inside escaped text are reported as FileLocation entries in the RuleCollection. A
 * failed entry stops further entries but keeps the ones already added.
 */
using System;
using System.Text;

using GalnoRas.HtmlCss.Css.Parsing;

/// <summary>
/// Parses the value of a font family declaration.
/// </summary>
internal static class CssDeclarationParser
{
    internal static FlaggedValue<FontFamilyValue> ParseDeclarationValue(CssTokenStream stream, RuleCollection errors)
    {
        // Leading whitespace is skipped so that the first significant token decides which path is
        // taken.
        stream.ConsumeWhitespace();

        ComponentValueItem item = stream.Read();
        if (item == null)
        {
            return null;
        }

        // A block or function item cannot start a family list, so no value is produced.
        if (item.GetValueType() != ComponentValueType.PreservedToken)
        {
            return null;
        }

        IStyleToken token = item.GetPreservedToken();
        if (token.GetTokenType() == CssTokenType.SemicolonToken)
        {
            // The declaration is empty. The semicolon is put back so the caller can consume it.
            stream.Rewind(1);
            return null;
        }

        if (token.GetTokenType() == CssTokenType.IdentToken)
        {
            // Steps back over the identifier so CssTreeBuilder can parse it again as a component
            // value and test it for a keyword.
            stream.Rewind(1);
            CssValue4 keyword = CssTreeBuilder.ParseComponentValue(stream);
            if (keyword != null && keyword.IsKeyword())
            {
                if (keyword.GetKind() == CssValue4.ValueKind.Inherit)
                {
                    // A following semicolon is consumed. Inherit maps to Level1, initial to Level2
                    // and unset to Level5.
                    stream.ConsumeIf(CssTokenType.SemicolonToken, true);
                    return FlaggedValue<FontFamilyValue>.Level1;
                }

                if (keyword.GetKind() == CssValue4.ValueKind.Initial)
                {
                    stream.ConsumeIf(CssTokenType.SemicolonToken, true);
                    return FlaggedValue<FontFamilyValue>.Level2;
                }

                if (keyword.GetKind() == CssValue4.ValueKind.Unset)
                {
                    stream.ConsumeIf(CssTokenType.SemicolonToken, true);
                    return FlaggedValue<FontFamilyValue>.Level5;
                }
            }
        }

        // Steps back one item so that the family-name loop starts from the token just examined
        // rather than after it.
        stream.Rewind(1);

        FontFamilyValue value = new FontFamilyValue();
        bool? hasMore;
        do
        {
            // True means a comma was seen and another entry follows; false or null ends the loop.
            // For `A, "B";` the first call returns true and the second false. For `A,` at end of
            // input the second call returns null, and A is still kept.
            hasMore = ParseFamilyName(stream, value, errors);
        }
        while (hasMore.HasValue && hasMore.Value);

        // Nothing usable was added, for example only blank quoted strings or an error in the first
        // entry, so the declaration yields no value.
        if (value.IsEmpty())
        {
            return null;
        }

        return new FlaggedValue<FontFamilyValue>(value, false);
    }

    /// <summary>
    /// Reads one comma-separated entry and stores it in the value. Returns true on a comma, false
    /// on a semicolon or at end of input after some text, and null on an invalid token or at end of
    /// input with nothing collected.
    /// </summary>
    private static bool? ParseFamilyName(CssTokenStream stream, FontFamilyValue value, RuleCollection errors)
    {
        StringBuilder builder = StringBuilderPool.RentBuilder();
        bool hasString = false;
        bool hasIdentifier = false;
        stream.ConsumeWhitespace();

        bool? result;
        while (true)
        {
            ComponentValueItem item = stream.Read();
            if (item == null)
            {
                // At end of input the entry is still stored if text was collected (false). With
                // nothing collected the result is null.
                result = builder.Length < 1 ? (bool?)null : false;
                break;
            }

            if (item.GetValueType() != ComponentValueType.PreservedToken)
            {
                result = null;
                break;
            }

            IStyleToken token = item.GetPreservedToken();
            CssTokenType tokenType = token.GetTokenType();

            if (tokenType == CssTokenType.SemicolonToken)
            {
                result = false;
                break;
            }

            if (tokenType == CssTokenType.CommaToken)
            {
                result = true;
                break;
            }

            // Whitespace tokens between parts are ignored here; separation between identifiers
            // comes from the looked-up string appended with each one.
            if (tokenType == CssTokenType.WhitespaceToken)
            {
                continue;
            }

            if (tokenType == CssTokenType.IdentToken)
            {
                // An identifier after a quoted string is invalid, so `"A" B` fails the entry.
                if (hasString)
                {
                    result = null;
                    break;
                }

                hasIdentifier = true;
                // Identifiers build up into one name, each appended after the same looked-up
                // string. The whole name is trimmed once the entry ends.
                builder.Append(StringTable.Lookup(678437205) + ((IdentifierNode)token).GetName());
                continue;
            }

            if (tokenType == CssTokenType.StringToken)
            {
                // A quoted string after an identifier fails the entry. Consecutive quoted strings
                // are appended directly one after another.
                if (hasIdentifier)
                {
                    result = null;
                    break;
                }

                hasString = true;
                builder.Append(((QuotedStringToken)token).GetName());
                continue;
            }

            // Any other token except an '&' delimiter fails the entry. An '&' starts escaped text.
            if (tokenType != CssTokenType.DelimToken || ((DelimiterToken)token).GetCharacter() != '&')
            {
                result = null;
                break;
            }

            // Escaped text sets neither hasString nor hasIdentifier, so it may sit next to either
            // kind of part.
            string escaped = ReadEscapedString(stream, errors);
            if (escaped == null)
            {
                result = null;
                break;
            }

            builder.Append(escaped);
        }

        if (result.HasValue)
        {
            // The builder goes back to the pool and yields its text, which is then trimmed.
            string name = StringBuilderPool.ReturnBuilder(builder).Trim();
            if (hasIdentifier)
            {
                // An identifier-based name is first tested as a generic family. A match sets the
                // generic family on the value instead of adding a name.
                FontFamilyValue.GenericFamily genericFamily = FontFamilyValue.GenericFamily.Parse(name);
                if (genericFamily != FontFamilyValue.GenericFamily.GetNone())
                {
                    value.SetGenericFamily(genericFamily);
                }
                else
                {
                    value.AddValue(name);
                }
            }
            else if (!string.IsNullOrWhiteSpace(name))
            {
                // A name made only of quoted or escaped text is added unless it is blank.
                value.AddValue(name);
            }
        }
        else
        {
            // On failure the collected text is dropped, and ConsumeIf is called for a semicolon.
            stream.ConsumeIf(CssTokenType.SemicolonToken, false);
        }

        return result;
    }

    /// <summary>
    /// Reads text enclosed by two entities. The current '&amp;' must open the first entity, and
    /// then every token's text is joined until the next '&amp;' entity closes it. Returns null
    /// after adding an error when anything goes wrong.
    /// </summary>
    private static string ReadEscapedString(CssTokenStream stream, RuleCollection errors)
    {
        if (!ConsumeQuoteEntity(stream, errors))
        {
            return null;
        }

        // An opening entity with nothing after it is an error.
        if (stream.IsAtEnd)
        {
            errors.Add(new FileLocation(stream.Current.GetTarget(), string.Format(StringTable.Lookup(678528924))));
            return null;
        }

        string result = string.Empty;
        while (true)
        {
            ComponentValueItem item = stream.Read();
            if (item == null)
            {
                errors.Add(new FileLocation(stream.Current.GetTarget(), string.Format(StringTable.Lookup(678528794), stream.Current.GetPreservedToken().ToString(), result)));
                return null;
            }

            if (item.GetValueType() != ComponentValueType.PreservedToken)
            {
                errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678528735), item.GetValueType().ToString(), item.ToString(), result)));
                return null;
            }

            IStyleToken token = item.GetPreservedToken();
            CssTokenType tokenType = token.GetTokenType();

            // Quoted strings and URL tokens may not appear inside escaped text. The error records
            // the token type, its text and the text collected so far.
            if (tokenType == CssTokenType.StringToken || tokenType == CssTokenType.BadStringToken)
            {
                errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678528501), tokenType.ToString(), token.ToString(), result)));
                return null;
            }

            if (tokenType == CssTokenType.UrlToken || tokenType == CssTokenType.BadUrlToken)
            {
                errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678528200), tokenType.ToString(), token.ToString(), result)));
                return null;
            }

            if (tokenType == CssTokenType.DelimToken && ((DelimiterToken)token).GetCharacter() == '&')
            {
                // The closing '&' must form a valid entity. If it does not, the whole escaped text
                // fails rather than continuing.
                if (ConsumeQuoteEntity(stream, errors))
                {
                    break;
                }

                return null;
            }

            // All other tokens add their ToString text, including whitespace tokens, since no
            // other type is skipped here.
            result += token.ToString();
        }

        return result;
    }

    /// <summary>
    /// Checks and consumes one entity: the current '&amp;', then an identifier equal to a looked-up
    /// name ignoring case, then a semicolon. Returns true only when all three are present;
    /// otherwise it adds exactly one error and returns false.
    /// </summary>
    private static bool ConsumeQuoteEntity(CssTokenStream stream, RuleCollection errors)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678534140));
        }

        // The caller must already be positioned on an '&' delimiter. Anything else throws instead
        // of being reported as a parse error.
        if (stream.IsAtEnd
            || stream.Current.GetValueType() != ComponentValueType.PreservedToken
            || stream.Current.GetPreservedToken().GetTokenType() != CssTokenType.DelimToken
            || ((DelimiterToken)stream.Current.GetPreservedToken()).GetCharacter() != '&')
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678534089), stream.Current));
        }

        ComponentValueItem name = stream.Read();
        if (name == null)
        {
            errors.Add(new FileLocation(stream.Current.GetTarget(), StringTable.Lookup(678533816)));
            return false;
        }

        if (name.GetValueType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(name.GetTarget(), string.Format(StringTable.Lookup(678533855), name.GetValueType().ToString(), name.ToString())));
            return false;
        }

        if (name.GetPreservedToken().GetTokenType() != CssTokenType.IdentToken)
        {
            errors.Add(new FileLocation(name.GetTarget(), string.Format(StringTable.Lookup(678533559), name.GetPreservedToken().GetTokenType().ToString(), name.GetPreservedToken().ToString())));
            return false;
        }

        if (!string.Equals(StringTable.Lookup(678533472), ((IdentifierNode)name.GetPreservedToken()).GetName(), StringComparison.OrdinalIgnoreCase))
        {
            errors.Add(new FileLocation(name.GetTarget(), string.Format(StringTable.Lookup(678533501), name.GetPreservedToken().ToString())));
            return false;
        }

        // After the name, the entity must be closed by a semicolon token.
        ComponentValueItem terminator = stream.Read();
        if (terminator == null)
        {
            errors.Add(new FileLocation(stream.Current.GetTarget(), StringTable.Lookup(678533334)));
            return false;
        }

        if (terminator.GetValueType() != ComponentValueType.PreservedToken)
        {
            errors.Add(new FileLocation(name.GetTarget(), string.Format(StringTable.Lookup(678535087), terminator.GetValueType().ToString(), terminator.ToString())));
            return false;
        }

        if (terminator.GetPreservedToken().GetTokenType() != CssTokenType.SemicolonToken)
        {
            errors.Add(new FileLocation(name.GetTarget(), string.Format(StringTable.Lookup(678534914), terminator.GetPreservedToken().GetTokenType().ToString(), terminator.GetPreservedToken().ToString())));
            return false;
        }

        return true;
    }
}
