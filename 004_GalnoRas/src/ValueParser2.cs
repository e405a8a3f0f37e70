/*
 * Reads CSS-style tokens from a TextSource2 cursor: identifiers and functions, url bodies,
 * whitespace runs, quoted strings, hash names, delimiters, numbers with units or percent signs,
 * and unicode ranges. The parsers advance the shared cursor past what they consume and return
 * tokens built from SubstringView spans of the source text. Collected text goes into
 * StringBuilders rented from StringBuilderPool2, and the value that Return gives back becomes the
 * token value. ParseFunction hands off to ParseUrl, which relies on SkipWhitespace and
 * ParseQuotedString. char.MaxValue serves as the end-of-input marker throughout.
 */
using System;
using System.Globalization;
using System.Text;

internal static class ValueParser2
{
    /// <summary>
    /// Reads an identifier and checks for a following '('. Example: "URL(" consumes the parenthesis
    /// and goes to ParseUrl, "rgb(" gives a FunctionNode2 named rgb, and "auto" gives an
    /// IdentifierToken2.
    /// </summary>
    internal static NamedOwnedComponent ParseFunction(TextSource2 source)
    {
        int start = source.GetPosition();
        string name = IdentReader.ReadIdentifier(source);
        // The match is case-insensitive. A "url" not followed by '(' falls through to the plain
        // identifier path, because the second '(' check fails too.
        if (name.Equals("url", StringComparison.OrdinalIgnoreCase))
        {
            if (source.Peek() == '(')
            {
                source.Advance(1);
                return ParseUrl(source);
            }
        }
        if (source.Peek() == '(')
        {
            source.Advance(1);
            return new FunctionNode2(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), name);
        }
        return new IdentifierToken2(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), name);
    }

    /// <summary>
    /// Expects the cursor just past "url(". Returns the span, a bad flag and the collected url
    /// text, and gives the rented builder back on every return path.
    /// </summary>
    internal static UrlTokenFunction ParseUrl(TextSource2 source)
    {
        int start = source.GetPosition();
        SkipWhitespace(source, false);
        StringBuilder builder = StringBuilderPool2.Rent();
        // End of input right after the opening parenthesis yields an empty url that is not marked
        // bad.
        if (source.IsAtEnd())
        {
            return new UrlTokenFunction(SubstringView.CreateFromStart(source.GetText(), start + 1), false, StringBuilderPool2.Return(builder));
        }
        // A quoted url is read by ParseQuotedString, which throws unless the next char is a quote.
        // Example: url("a.png") gives a.png and is not bad, while url("a" b) skips to ')' and is
        // marked bad.
        if (CharTests.IsSpecialChar(source.PeekAt(1)))
        {
            QuotedStringToken quoted = ParseQuotedString(source);
            if (quoted.Shape() == CssTokenType.BadStringToken)
            {
                IdentReader.SkipToCloseParen(source);
                return new UrlTokenFunction(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), true, StringBuilderPool2.Return(builder));
            }
            builder.Append(quoted.GetName());
            SkipWhitespace(source, false);
            if (source.IsAtEnd() || source.Peek() == ')')
            {
                // Consumes the closing ')', or nothing when input has ended.
                source.Advance(1);
                return new UrlTokenFunction(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), false, StringBuilderPool2.Return(builder));
            }
            IdentReader.SkipToCloseParen(source);
            return new UrlTokenFunction(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), true, StringBuilderPool2.Return(builder));
        }
        // An unquoted url is read one char at a time, and a ')' that ends it is consumed by Read
        // itself.
        while (true)
        {
            char current = source.Read();
            if (current == char.MaxValue || current == ')')
            {
                return new UrlTokenFunction(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), false, StringBuilderPool2.Return(builder));
            }
            // Whitespace is allowed only just before the closing parenthesis. Example: url(a.png )
            // succeeds, while url(a b) skips to ')' and is marked bad.
            if (CharTests.IsBlank(current))
            {
                SkipWhitespace(source, false);
                if (source.IsAtEnd() || source.Peek() == ')')
                {
                    source.Advance(1);
                    return new UrlTokenFunction(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), false, StringBuilderPool2.Return(builder));
                }
                IdentReader.SkipToCloseParen(source);
                return new UrlTokenFunction(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), true, StringBuilderPool2.Return(builder));
            }
            // Quote-like special chars, '(' and control chars make the url bad; the rest up to ')'
            // is skipped.
            if (CharTests.IsSpecialChar(current) || current == '(' || CharTests.IsControlChar(current))
            {
                IdentReader.SkipToCloseParen(source);
                return new UrlTokenFunction(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), true, StringBuilderPool2.Return(builder));
            }
            if (current == '\\')
            {
                // The backslash and the char after it are tested with IsIdentifierStart. When they
                // pass, ReadUnicodeEscape decodes the escape into one char; otherwise the url is
                // bad.
                if (EscapeRules.IsIdentifierStart(current, source.Peek()))
                {
                    char escaped = IdentReader.ReadUnicodeEscape(source);
                    builder.Append(escaped);
                    continue;
                }
                IdentReader.SkipToCloseParen(source);
                return new UrlTokenFunction(SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()), true, StringBuilderPool2.Return(builder));
            }
            builder.Append(current);
        }
    }

    /// <summary>
    /// When the next char is not blank, returns null, or throws if strict is set. Otherwise counts
    /// the whole run. Example: on "  \tx" it consumes three blanks, gives length 3 and leaves x as
    /// the next char.
    /// </summary>
    internal static WhitespaceToken SkipWhitespace(TextSource2 source, bool strict)
    {
        char next = source.Peek();
        if (!CharTests.IsBlank(next))
        {
            if (strict)
            {
                throw new ArgumentException(string.Format("Next character is TextSource is not a whitespace, but '{0}', while the 'strict' flag is enabled", next), "source");
            }
            return null;
        }
        // The first blank is consumed before start is taken, and length starts at 1 to count it.
        source.Advance(1);
        int start = source.GetPosition();
        int length = 1;
        if (source.IsAtEnd())
        {
            return new WhitespaceToken(SubstringView.Create(source.GetText(), start, length));
        }
        while (!source.IsAtEnd())
        {
            if (!CharTests.IsBlank(source.Read()))
            {
                break;
            }
            length++;
        }
        // When the loop stops on a non-blank character past the run, stepping back leaves it for
        // the next tokenizer; a run that reaches the end of input is consumed whole.
        if (source.GetCurrent() < char.MaxValue && !CharTests.IsBlank(source.GetCurrent()))
        {
            source.StepBack(1);
        }
        return new WhitespaceToken(SubstringView.Create(source.GetText(), start, length));
    }

    /// <summary>
    /// Requires the cursor on a single or double quote and throws otherwise. Reads up to the
    /// matching quote or the end of input, so an unterminated 'abc still yields abc.
    /// </summary>
    internal static QuotedStringToken ParseQuotedString(TextSource2 source)
    {
        char quote = source.Read();
        if (quote != QuoteType2.SingleQuote.ToChar() && quote != QuoteType2.DoubleQuote.ToChar())
        {
            throw new ArgumentException(string.Format("Next character is TextSource is not a single or double quote character, but '{0}'", quote), "source");
        }
        // The quote char's code is cast straight to QuoteType2.
        QuoteType2 quoteType = (QuoteType2)quote;
        int start = source.GetPosition();
        bool isBad = false;
        StringBuilder builder = StringBuilderPool2.Rent();
        char current;
        do
        {
            current = source.Read();
            // A raw newline inside the string becomes a single space in the value.
            if (CharTests.IsNewLine(current))
            {
                builder.Append(' ');
            }
            else if (current == '\\')
            {
                char next = source.Peek();
                if (next != char.MaxValue)
                {
                    // An escape accepted by IsIdentifierStart is decoded by ReadUnicodeEscape. A
                    // backslash before a newline drops both chars. Any other backslash is dropped
                    // alone, and the char after it is handled on the next pass.
                    if (EscapeRules.IsIdentifierStart(current, next))
                    {
                        builder.Append(IdentReader.ReadUnicodeEscape(source));
                    }
                    else if (CharTests.IsNewLine(next))
                    {
                        source.Read();
                    }
                }
            }
            else
            {
                // Only the opening quote char closes the string, so the other kind stays as text:
                // "it's" gives it's.
                if (current == quote)
                {
                    break;
                }
                builder.Append(current);
            }
        } while (current < char.MaxValue && !source.IsAtEnd());
        return new QuotedStringToken(SubstringView.CreateBetween(source.GetText(), start, source.GetPosition()), isBad, StringBuilderPool2.Return(builder), quoteType);
    }

    /// <summary>
    /// Tests whether the next three chars can start an identifier before reading the name. That
    /// result is passed to HashSelector next to the name and span.
    /// </summary>
    internal static HashSelector ParseIdentifier(TextSource2 source)
    {
        int start = source.GetPosition();
        bool isIdentifier = EscapeRules.IsIdentifierStart(source.PeekAt(1), source.PeekAt(2), source.PeekAt(3));
        string name = IdentReader.ReadIdentifier(source);
        return new HashSelector(SubstringView.CreateBetween(source.GetText(), start, source.GetPosition()), name, isIdentifier);
    }

    /// <summary>
    /// Spans one char at the current position and does not advance the cursor itself.
    /// </summary>
    internal static DelimToken ParseLiteral(TextSource2 source)
    {
        return new DelimToken(SubstringView.Create(source.GetText(), source.GetPosition(), 1));
    }

    /// <summary>
    /// Requires a number start and throws otherwise. After the number, an identifier start gives a
    /// unit token ("12px" has unit px), a '%' is consumed into a percentage token, and anything
    /// else gives a plain number. The unit and percentage spans run from the number's start to the
    /// cursor.
    /// </summary>
    internal static NumericTokenBase ParseNumber(TextSource2 source)
    {
        if (!EscapeRules.IsNumberStart(source.PeekAt(1), source.PeekAt(2), source.PeekAt(3)))
        {
            throw new ArgumentException("Internal error - at this point a text source should start with a number", "source");
        }
        NumericValue2 number = IdentReader.ReadNumber(source);
        NumericTokenBase token;
        if (EscapeRules.IsIdentifierStart(source.PeekAt(1), source.PeekAt(2), source.PeekAt(3)))
        {
            string unit = IdentReader.ReadIdentifier(source);
            SubstringView span = SubstringView.CreateBetween(source.GetText(), number.GetSpan().GetStartIndex(), source.GetPosition());
            token = new NamedToken(number, unit, span);
        }
        else if (source.PeekAt(1) == '%')
        {
            source.Advance(1);
            SubstringView span = SubstringView.CreateBetween(source.GetText(), number.GetSpan().GetStartIndex(), source.GetPosition());
            token = new PercentageTokenKind(number, span);
        }
        else
        {
            token = new NumericTokenNode(number);
        }
        return token;
    }

    /// <summary>
    /// Reads up to six hex digits, then '?' wildcards filling the rest of the six places. Example:
    /// "4??" gives 0x400 to 0x4FF, and "??" gives 0 to 255.
    /// </summary>
    internal static UnicodeRangeToken ParseUnicodeRange(TextSource2 source)
    {
        if (source.PeekAt(1) != '?' && !CharTests.IsHexDigit(source.PeekAt(1)))
        {
            throw new ArgumentException("Internal error - at this point a text source should start with a hex digit or '?' character", "source");
        }
        int start = source.GetPosition();
        StringBuilder builder = StringBuilderPool2.Rent();
        int digits = 0;
        int wildcards = 0;
        for (; digits < 6; digits++)
        {
            char digit = source.Peek();
            if (!CharTests.IsHexDigit(digit))
            {
                break;
            }
            builder.Append(digit);
            source.Advance(1);
        }
        // The wildcard limit of 6 - digits keeps digits plus wildcards at no more than six chars.
        while (wildcards < 6 - digits)
        {
            char wildcard = source.Peek();
            if (wildcard != '?')
            {
                break;
            }
            builder.Append(wildcard);
            source.Advance(1);
            wildcards++;
        }
        int rangeStart;
        int rangeEnd;
        if (wildcards > 0)
        {
            // Wildcards become 0 for the low bound and F for the high bound.
            string lowText = builder.ToString().Replace('?', '0');
            string highText = builder.ToString().Replace('?', 'F');
            StringBuilderPool2.Return(builder);
            rangeStart = int.Parse(lowText, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            rangeEnd = int.Parse(highText, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
        }
        else
        {
            rangeStart = int.Parse(StringBuilderPool2.Return(builder), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            // Without wildcards, an end bound is read only when '-' is followed by a hex digit.
            // Example: "0-7F" gives 0 to 127, while for "41-" the range is 0x41 to 0x41 and the
            // '-' is not consumed.
            if (source.PeekAt(1) == '-' && CharTests.IsHexDigit(source.PeekAt(2)))
            {
                source.Advance(1);
                StringBuilder endBuilder = StringBuilderPool2.Rent();
                for (int i = 0; i < 6; i++)
                {
                    char digit = source.Peek();
                    if (!CharTests.IsHexDigit(digit))
                    {
                        break;
                    }
                    endBuilder.Append(digit);
                    source.Advance(1);
                }
                rangeEnd = int.Parse(StringBuilderPool2.Return(endBuilder), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }
            else
            {
                rangeEnd = rangeStart;
            }
        }
        return new UnicodeRangeToken(rangeStart, rangeEnd, SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition()));
    }
}
