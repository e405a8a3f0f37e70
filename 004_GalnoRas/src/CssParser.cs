/*
 * Tokenizes CSS from a StringCursor: each Parse method consumes one token and returns it with a
 * SubString span into the original source and, where it has one, a decoded value. ParseValue hands
 * url( off to ParseUrl, which relies on ParseWhitespace and ParseQuotedString. ReadChar and
 * PeekChar yield char.MaxValue at end of input, and the loops treat that as a terminator. Decoded
 * text goes into builders from StringBuilderPool, and every return path hands its builder back
 * through ToStringAndRelease.
 */
using System;
using System.Globalization;
using System.Text;
using GalnoRas.Editor.HtmlCss.Serialization;

/// <summary>
/// Provides methods for parsing CSS tokens from text
/// </summary>
internal static class CssParser
{
    /// <summary>
    /// Parses an identifier, function or URL token from the text source
    /// </summary>
    /// <param name="source">Text source</param>
    /// <returns>Identifier, function or URL token</returns>
    internal static NamedItem4 ParseValue(StringCursor source)
    {
        // PreviousIndex() is the last consumed character, so the span starts at start + 1, the
        // first character of the name.
        int start = source.PreviousIndex();

        string val = LexicalHelpers.ReadName(source);
        // The url check ignores case, so URL( and Url( also go to ParseUrl, whose token span
        // starts after the '(' rather than at the name.
        if (val.Equals("url", StringComparison.OrdinalIgnoreCase) && source.PeekChar() == '(')
        {
            source.Skip(1);
            return ParseUrl(source);
        }
        if (source.PeekChar() == '(')
        {
            // The '(' is consumed so the function token's span ends on it; e.g. rgb( gives the
            // value "rgb" and the text "rgb(".
            source.Skip(1);
            return new FunctionNode(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), val);
        }
        return new IdentifierToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), val);
    }

    /// <summary>
    /// Parses an potentialy malformed URL token
    /// </summary>
    /// <param name="source">Text source</param>
    /// <returns>URL token</returns>
    internal static CssUrlToken ParseUrl(StringCursor source)
    {
        // start is the '(' consumed by the caller, and every token below spans from just after it
        // to the last consumed character.
        var start = source.PreviousIndex();

        ParseWhitespace(source, false);
        StringBuilder stringBuilder = StringBuilderPool.Acquire();
        if (source.AtEnd())
        {
            return new CssUrlToken(SubString.CreateFrom(source.GetSource(), start + 1),
                false,
                StringBuilderPool.ToStringAndRelease(stringBuilder));
        }
        else
        {
            // A quote opens the quoted form, as in url("a.png"); ParseQuotedString consumes the
            // quote itself.
            if (CharClassifier.IsQuote(source.PeekAt(1)))
            {
                var token = ParseQuotedString(source);
                if (token.ValueKind == CssTokenKind.BadStringToken)
                {
                    // After a bad string, everything up to the closing parenthesis is skipped, and
                    // the URL is flagged malformed with an empty value.
                    LexicalHelpers.SkipToCloseParen(source);
                    return new CssUrlToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), true, StringBuilderPool.ToStringAndRelease(stringBuilder));
                }

                stringBuilder.Append(token.GetLabel());
                ParseWhitespace(source, false);

                // After the string, only whitespace may come before ')', and Skip(1) consumes that
                // ')'.
                if (source.AtEnd() || source.PeekChar() == ')')
                {
                    source.Skip(1);
                    return new CssUrlToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), false, StringBuilderPool.ToStringAndRelease(stringBuilder));
                }

                // Anything else after the string, e.g. url("a" b), makes the whole URL malformed.
                LexicalHelpers.SkipToCloseParen(source);
                return new CssUrlToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), true, StringBuilderPool.ToStringAndRelease(stringBuilder));
            }
            else
            {
                while (true)
                {
                    var current = source.ReadChar();
                    if (current == char.MaxValue || current == ')')
                    {
                        return new CssUrlToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), false, StringBuilderPool.ToStringAndRelease(stringBuilder));
                    }

                    // Whitespace may only trail the URL: url(a b) is malformed, url(a ) is not.
                    if (CharClassifier.IsWhiteSpace(current))
                    {
                        ParseWhitespace(source, false);

                        if (source.AtEnd() || source.PeekChar() == ')')
                        {
                            source.Skip(1);
                            return new CssUrlToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), false, StringBuilderPool.ToStringAndRelease(stringBuilder));
                        }

                        LexicalHelpers.SkipToCloseParen(source);
                        return new CssUrlToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), true, StringBuilderPool.ToStringAndRelease(stringBuilder));
                    }
                    else if (CharClassifier.IsQuote(current) || current == '(' || CharClassifier.IsControl(current))
                    {
                        // Quotes, '(' and control characters are not allowed in the unquoted form
                        // and make the URL malformed.
                        LexicalHelpers.SkipToCloseParen(source);
                        return new CssUrlToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), true, StringBuilderPool.ToStringAndRelease(stringBuilder));
                    }
                    else if (current == '\\')
                    {
                        // A valid escape is decoded by ReadCharEscape and its character appended;
                        // a backslash that does not start one makes the URL malformed.
                        if (CharRules.IsEscapedChar(current, source.PeekChar()))
                        {
                            char val = LexicalHelpers.ReadCharEscape(source);
                            stringBuilder.Append(val);
                        }
                        else
                        {
                            LexicalHelpers.SkipToCloseParen(source);
                            return new CssUrlToken(SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()), true, StringBuilderPool.ToStringAndRelease(stringBuilder));
                        }
                    }
                    else
                    {
                        stringBuilder.Append(current);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses an white spaces from the text source
    /// </summary>
    /// <param name="source">Text source</param>
    /// <param name="strict">Whether a missing whitespace throws an exception</param>
    /// <returns>Whitespace token</returns>
    internal static WhitespaceRun ParseWhitespace(StringCursor source, bool strict)
    {
        // The character is peeked, not read, so a non-whitespace character stays unconsumed for
        // the caller.
        var current = source.PeekChar();
        if (!CharClassifier.IsWhiteSpace(current))
        {
            if (strict)
            {
                throw new ArgumentException(string.Format("Next character is TextSource is not a whitespace, but '{0}', while the 'strict' flag is enabled", current), "source");
            }

            // Non-strict callers get null instead of a token; ParseUrl ignores the result and only
            // relies on the cursor moving past the whitespace.
            return null;
        }

        source.Skip(1);

        var start = source.PreviousIndex();
        var length = 1;

        if (source.AtEnd())
        {
            return new WhitespaceRun(SubString.Create(source.GetSource(), start, length));
        }

        // When the run stops on a non-whitespace character, ReadChar has already consumed it; e.g.
        // "  a" reads the 'a' and ends with length 2.
        while (!source.AtEnd() && CharClassifier.IsWhiteSpace(source.ReadChar()))
        {
            length++;
        }

        // That overshoot is undone by rewinding one step, so the first non-whitespace character is
        // left for the next parser.
        if (source.PeekPrevious() < char.MaxValue && !CharClassifier.IsWhiteSpace(source.PeekPrevious()))
        {
            source.Rewind(1);
        }

        return new WhitespaceRun(SubString.Create(source.GetSource(), start, length));
    }

    /// <summary>
    /// Parses a string token from the text source
    /// </summary>
    /// <param name="source">Text source</param>
    /// <returns>String token</returns>
    internal static QuotedString ParseQuotedString(StringCursor source)
    {
        // Unlike the other parsers, this one consumes its opening quote itself and rejects
        // anything but ' or ".
        var character = source.ReadChar();

        if (character != QuoteType.SingleQuote.Character && character != QuoteType.DoubleQuote.Character)
        {
            throw new ArgumentException(string.Format("Next character is TextSource is not a single or double quote character, but '{0}'", character), "source");
        }

        // Only the quote that opened the string closes it, so 'a"b' keeps the double quote in its
        // value.
        QuoteType quoteType = (QuoteType)character;

        var start = source.PreviousIndex();
        var malformed = false;
        var builder = StringBuilderPool.Acquire();
        char current;

        do
        {
            current = source.ReadChar();
            // A raw line break inside the string is kept as a single space in the value.
            if (CharClassifier.IsLineBreak(current))
            {
                builder.Append('\x20');
                continue;
            }
            if (current == '\\')
            {
                char next = source.PeekChar();

                if (next == char.MaxValue)
                    continue;

                if (CharRules.IsEscapedChar(current, next))
                {
                    builder.Append(LexicalHelpers.ReadCharEscape(source));
                    continue;
                }

                // A backslash before a line break is a continuation, and both are dropped from the
                // value.
                if (CharClassifier.IsLineBreak(next))
                {
                    source.ReadChar();
                    continue;
                }
            }
            else
            {
                // The matching quote or the end of input ends the string, and the closing quote is
                // not part of the value.
                if (current == character || current == char.MaxValue)
                    break;

                builder.Append(current);
            }
        }
        while (current < char.MaxValue && !source.AtEnd());

        return new QuotedString(SubString.CreateBetween(source.GetSource(), start, source.PreviousIndex()), malformed, StringBuilderPool.ToStringAndRelease(builder), quoteType);
    }

    /// <summary>
    /// Parses a hash token from the text source
    /// </summary>
    /// <param name="source">Text source</param>
    /// <returns>Hash token</returns>
    internal static HashTokenNode ParseIdentifier(StringCursor source)
    {
        var start = source.PreviousIndex();
        // The id check looks at the next three characters, so it must run before ReadName moves
        // the cursor past them.
        var isId = CharRules.IsNameContinuation(source.PeekAt(1), source.PeekAt(2), source.PeekAt(3));
        var val = LexicalHelpers.ReadName(source);

        return new HashTokenNode(SubString.CreateBetween(source.GetSource(), start, source.PreviousIndex()), val, isId);
    }

    /// <summary>
    /// Parses a single delimiter character from the text source
    /// </summary>
    /// <param name="source">Text source</param>
    /// <returns>Delimiter token</returns>
    internal static DelimiterOrigin ParseDelimiter(StringCursor source)
    {
        return new DelimiterOrigin(SubString.Create(source.GetSource(), source.PreviousIndex(), 1));
    }

    /// <summary>
    /// Parses a numeric token from the text source
    /// </summary>
    /// <param name="source">Text source</param>
    /// <returns>Dimension, percentage or number token</returns>
    internal static NumericToken ParseNumeric(StringCursor source)
    {
        // Callers must already have checked that a number starts here; the check is repeated over
        // the next three characters, and a failure is treated as an internal error.
        if (!CharRules.IsSignedNumber(source.PeekAt(1), source.PeekAt(2), source.PeekAt(3)))
        {
            throw new ArgumentException("Internal error - at this point a text source should start with a number", "source");
        }

        NumericValue number = LexicalHelpers.ReadNumber(source);
        NumericToken token;

        // A name right after the number makes a dimension: 12px gives the unit "px" and the text
        // "12px", spanning from the number's first character.
        if (CharRules.IsNameContinuation(source.PeekAt(1), source.PeekAt(2), source.PeekAt(3)))
        {
            string unit = LexicalHelpers.ReadName(source);
            SubString text = SubString.CreateBetween(source.GetSource(), number.GetText().StartIndexOf(), source.PreviousIndex());
            token = new LabeledNode(number, unit, text);
        }
        else if (source.PeekAt(1) == '%')
        {
            source.Skip(1);
            SubString text = SubString.CreateBetween(source.GetSource(), number.GetText().StartIndexOf(), source.PreviousIndex());
            token = new PercentageValue(number, text);
        }
        else
        {
            token = new NumberLiteral(number);
        }

        return token;
    }

    /// <summary>
    /// Parses a unicode range token from the text source
    /// </summary>
    /// <param name="source">Text source</param>
    /// <returns>Unicode range token</returns>
    internal static UnicodeRange ParseUnicodeRange(StringCursor source)
    {
        // The first character must be a hex digit or '?', which guarantees that the sequence
        // parsed below is never empty.
        if (source.PeekAt(1) != '?' && !CharClassifier.IsHexDigit(source.PeekAt(1)))
        {
            throw new ArgumentException("Internal error - at this point a text source should start with a hex digit or '?' character", "source");
        }
        var start = source.PreviousIndex();

        var sequence = StringBuilderPool.Acquire();
        var counter = 0;
        var _counter = 0;
        // The range start takes at most six hex digits, which keeps the value within int, since
        // FFFFFF is 16777215.
        for (; counter < 6; counter++)
        {
            var character = source.PeekChar();
            if (CharClassifier.IsHexDigit(character))
            {
                sequence.Append(character);
                source.Skip(1);
            }
            else
            {
                break;
            }
        }

        // '?' wildcards may fill only the places left of the six; e.g. 4?? reads one digit and two
        // wildcards.
        while (_counter < 6 - counter)
        {
            var character = source.PeekChar();
            if (character == '?')
            {
                sequence.Append(character);
                source.Skip(1);
                _counter++;
            }
            else
            {
                break;
            }
        }


        int lowerFrom;
        int lowerTo;

        // With wildcards, the bounds come from replacing each '?' with 0 and with F: 4?? becomes
        // 400 to 4FF, and ?? becomes 0 to FF.
        if (_counter > 0)
        {
            var dash = sequence.ToString().Replace('?', '0');
            var flag = sequence.ToString().Replace('?', 'F');
             

            StringBuilderPool.ToStringAndRelease(sequence);

            lowerFrom = int.Parse(dash, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            lowerTo = int.Parse(flag, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
        }
        else {
            lowerFrom = int.Parse(StringBuilderPool.ToStringAndRelease(sequence), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);

            // Without wildcards, a '-' followed by a hex digit introduces an explicit end of up to
            // six digits, so 0-7F gives 0 to 0x7F; otherwise the range is a single code point, so
            // 41 gives 0x41 to 0x41.
            if (source.PeekAt(1) == '-' && CharClassifier.IsHexDigit(source.PeekAt(2)))
            {
                source.Skip(1);
                var _counter2 = 0;

                var sequence2 = StringBuilderPool.Acquire();
                
                for (; _counter2 < 6; _counter2++)
                {
                    var character = source.PeekChar();
                    if (CharClassifier.IsHexDigit(character))
                    {
                        sequence2.Append(character);
                        source.Skip(1);
                    }
                    else
                    {
                        break;
                    }
                }

                lowerTo = int.Parse(StringBuilderPool.ToStringAndRelease(sequence2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }
            else
            {
                lowerTo = lowerFrom;
            }
        }
        return new UnicodeRange(lowerFrom, lowerTo, SubString.CreateBetween(source.GetSource(), start + 1, source.PreviousIndex()));
    }
}
