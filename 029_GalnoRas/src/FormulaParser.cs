/*
 * Token-reading helpers for a CSS-style tokenizer working on a StringCursor: names and function
 * calls, function bodies returned as UrlFunctionToken, whitespace runs, quoted strings, hash
 * tokens, numbers with units or percent, and unicode ranges. Each reader notes the cursor position
 * before consuming, then builds a StringSlice over the consumed source span next to the decoded
 * value. Text is collected in builders rented from StringBuilderPool and handed back through
 * ReturnBuilder, which also yields the built string. ParseNameOrCall and ParseQuotedString call
 * the other readers, and char.MaxValue is treated like end of input.
 */
using System;
using System.Globalization;
using System.Text;

internal static class FormulaParser
{
    /// <summary>
    /// Returns a UrlFunctionToken when the name matches the looked-up function name (ignoring case)
    /// and is followed by '(', a FunctionNode for any other name followed by '(', and an
    /// IdentifierNode otherwise; the '(' is consumed in both call cases.
    /// </summary>
    internal static NamedRangeBase ParseNameOrCall(StringCursor input)
    {
        int tokenStartPosition = input.PreviousIndex();

        string name = CssTokenReader.ReadString(input);

        if (name.Equals(StringTable.Lookup(678563734), StringComparison.OrdinalIgnoreCase) && input.Peek() == '(')
        {
            input.Skip(1);
            return ParseQuotedString(input);
        }

        if (input.Peek() == '(')
        {
            input.Skip(1);
            return new FunctionNode(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), name);
        }

        return new IdentifierNode(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), name);
    }

    /// <summary>
    /// Reads a function body up to ')': leading whitespace is skipped, then either a quoted string
    /// or an unquoted run is decoded into the builder. The boolean passed to UrlFunctionToken is
    /// true for malformed input, after SkipUntil has moved the cursor on, and every return path
    /// hands the builder back.
    /// </summary>
    internal static UrlFunctionToken ParseQuotedString(StringCursor input)
    {
        int tokenStartPosition = input.PreviousIndex();

        ParseIdentifier(input, false);

        StringBuilder sb = StringBuilderPool.RentBuilder();

        // Input that ends right after the opening gives an empty, well-formed token.
        if (input.AtEnd())
        {
            return new UrlFunctionToken(StringSlice.CreateFrom(input.Source(), tokenStartPosition + 1), false, StringBuilderPool.ReturnBuilder(sb));
        }

        // A quoted form may be followed only by optional whitespace and then ')'; anything else
        // marks the token bad.
        if (CharClass.IsSpecialMarker(input.PeekAt(1)))
        {
            QuotedStringToken quoted = ParseStringLiteral(input);

            if (quoted.GetTokenType() == CssTokenType.BadStringToken)
            {
                CssTokenReader.SkipUntil(input);
                return new UrlFunctionToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), true, StringBuilderPool.ReturnBuilder(sb));
            }

            sb.Append(quoted.GetName());

            ParseIdentifier(input, false);

            if (input.AtEnd() || input.Peek() == ')')
            {
                input.Skip(1);
                return new UrlFunctionToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), false, StringBuilderPool.ReturnBuilder(sb));
            }

            CssTokenReader.SkipUntil(input);
            return new UrlFunctionToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), true, StringBuilderPool.ReturnBuilder(sb));
        }

        while (true)
        {
            char character = input.Read();

            // End of input counts as a closing parenthesis and gives a well-formed token.
            if (character == char.MaxValue || character == ')')
            {
                return new UrlFunctionToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), false, StringBuilderPool.ReturnBuilder(sb));
            }

            // Whitespace inside the unquoted form is allowed only as trailing space before ')' or
            // end of input.
            if (CharClass.IsWhitespace(character))
            {
                ParseIdentifier(input, false);

                if (input.AtEnd() || input.Peek() == ')')
                {
                    input.Skip(1);
                    return new UrlFunctionToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), false, StringBuilderPool.ReturnBuilder(sb));
                }

                CssTokenReader.SkipUntil(input);
                return new UrlFunctionToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), true, StringBuilderPool.ReturnBuilder(sb));
            }

            // Special markers, '(' and non-printable characters cannot appear unquoted and make
            // the token bad.
            if (CharClass.IsSpecialMarker(character) || character == '(' || CharClass.IsNonPrintable(character))
            {
                CssTokenReader.SkipUntil(input);
                return new UrlFunctionToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), true, StringBuilderPool.ReturnBuilder(sb));
            }

            // A backslash must start a valid escape, whose decoded character is appended; a
            // backslash that does not start one marks the token bad.
            if (character == '\\')
            {
                if (CssCharacterChecks.IsValidEscape(character, input.Peek()))
                {
                    char escaped = CssTokenReader.ReadEscape(input);
                    sb.Append(escaped);
                    continue;
                }

                CssTokenReader.SkipUntil(input);
                return new UrlFunctionToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()), true, StringBuilderPool.ReturnBuilder(sb));
            }

            sb.Append(character);
        }
    }

    /// <summary>
    /// Consumes a run of whitespace and returns it as one IndentationToken. If the next character
    /// is not whitespace it returns null, or throws ArgumentException when throwIfMissing is set.
    /// For input "  x" it reads the two spaces and the x, then rewinds one so the x stays unread;
    /// the token length is 2.
    /// </summary>
    internal static IndentationToken ParseIdentifier(StringCursor input, bool throwIfMissing)
    {
        char character = input.Peek();

        if (!CharClass.IsWhitespace(character))
        {
            if (throwIfMissing)
            {
                throw new ArgumentException(string.Format(StringTable.Lookup(678563820), character), StringTable.Lookup(678563590));
            }

            return null;
        }

        input.Skip(1);

        int tokenStartPosition = input.PreviousIndex();

        int length = 1;

        if (input.AtEnd())
        {
            return new IndentationToken(StringSlice.CreateSpan(input.Source(), tokenStartPosition, length));
        }

        while (!input.AtEnd())
        {
            if (!CharClass.IsWhitespace(input.Read()))
            {
                break;
            }

            length++;
        }

        // The loop reads one character past the run, and stepping back leaves that character for
        // the caller, unless the run ended at end of input.
        if (input.Previous() < char.MaxValue && !CharClass.IsWhitespace(input.Previous()))
        {
            input.Rewind(1);
        }

        return new IndentationToken(StringSlice.CreateSpan(input.Source(), tokenStartPosition, length));
    }

    /// <summary>
    /// Reads a string opened by a single or double quote, up to the matching quote or end of input;
    /// any other opening character throws ArgumentException. A raw newline or form feed becomes a
    /// space, a valid escape is decoded, and a backslash before a newline drops both, joining the
    /// lines. The slice starts at the opening quote.
    /// </summary>
    internal static QuotedStringToken ParseStringLiteral(StringCursor input)
    {
        char character;

        char quoteType = input.Read();

        if (quoteType != QuoteStyle.SingleQuote.GetQuoteChar() && quoteType != QuoteStyle.DoubleQuote.GetQuoteChar())
        {
            throw new ArgumentException(string.Format("The quote type '{0}' was not expected", quoteType), StringTable.Lookup(678563515));
        }

        QuoteStyle quoteStyle = (QuoteStyle)quoteType;

        int tokenStartPosition = input.PreviousIndex();

        bool isBad = false;

        StringBuilder sb = StringBuilderPool.RentBuilder();

        do
        {
            character = input.Read();

            if (CharClass.IsNewLineOrFormFeed(character))
            {
                sb.Append(' ');
            }
            else if (character == '\\')
            {
                char next = input.Peek();

                // A backslash at end of input appends nothing.
                if (next != char.MaxValue)
                {
                    if (CssCharacterChecks.IsValidEscape(character, next))
                    {
                        sb.Append(CssTokenReader.ReadEscape(input));
                    }
                    else if (CharClass.IsNewLineOrFormFeed(next))
                    {
                        input.Read();
                    }
                }
            }
            else
            {
                if (character == quoteType || character == char.MaxValue)
                {
                    break;
                }

                sb.Append(character);
            }
        }
        while (character < char.MaxValue && !input.AtEnd());

        return new QuotedStringToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition, input.PreviousIndex()), isBad, StringBuilderPool.ReturnBuilder(sb), quoteStyle);
    }

    /// <summary>
    /// Whether the hash holds an identifier is tested on the next three characters before
    /// ReadString consumes them.
    /// </summary>
    internal static HashValueToken ParseFlag(StringCursor input)
    {
        int tokenStartPosition = input.PreviousIndex();

        bool isIdentifier = CssCharacterChecks.IsNameStart(input.PeekAt(1), input.PeekAt(2), input.PeekAt(3));

        string name = CssTokenReader.ReadString(input);

        return new HashValueToken(StringSlice.CreateBetween(input.Source(), tokenStartPosition, input.PreviousIndex()), name, isIdentifier);
    }

    internal static DelimiterToken ParseTag(StringCursor input)
    {
        return new DelimiterToken(StringSlice.CreateSpan(input.Source(), input.PreviousIndex(), 1));
    }

    /// <summary>
    /// Reads a number, throwing ArgumentException if none starts here, then classifies it. A
    /// following name makes a NamedDimensionToken with that unit, a following '%' makes a
    /// PercentageTokenNode, and anything else gives a plain NumberToken. Dimension and percentage
    /// slices run from the start of the number through the suffix.
    /// </summary>
    internal static ComponentBase ParseVariable(StringCursor input)
    {
        if (!CssCharacterChecks.IsNumberStart(input.PeekAt(1), input.PeekAt(2), input.PeekAt(3)))
        {
            throw new ArgumentException(StringTable.Lookup(678563504), StringTable.Lookup(678563522));
        }

        NumericValue2 number = CssTokenReader.ReadNumber(input);

        ComponentBase result;

        if (CssCharacterChecks.IsNameStart(input.PeekAt(1), input.PeekAt(2), input.PeekAt(3)))
        {
            string unit = CssTokenReader.ReadString(input);

            StringSlice slice = StringSlice.CreateBetween(input.Source(), number.GetSlice().GetStart(), input.PreviousIndex());

            result = new NamedDimensionToken(number, unit, slice);
        }
        else if (input.PeekAt(1) == '%')
        {
            input.Skip(1);

            StringSlice slice = StringSlice.CreateBetween(input.Source(), number.GetSlice().GetStart(), input.PreviousIndex());

            result = new PercentageTokenNode(number, slice);
        }
        else
        {
            result = new NumberToken(number);
        }

        return result;
    }

    /// <summary>
    /// Reads a unicode range: up to six hex digits, then '?' wildcards filling the rest of the six
    /// places. Wildcards give a range by substituting 0 for the low bound and F for the high bound,
    /// so 4?? yields 0x400 to 0x4FF. Without wildcards, an optional '-' followed by up to six more
    /// hex digits gives the high bound; otherwise both bounds are equal. At most six digits keeps
    /// each parse within int range.
    /// </summary>
    internal static UnicodeRange ParseHexValue(StringCursor input)
    {
        if (input.PeekAt(1) != '?' && !CharClass.IsHexDigit(input.PeekAt(1)))
        {
            throw new ArgumentException(StringTable.Lookup(678563551), StringTable.Lookup(678563453));
        }

        int tokenStartPosition = input.PreviousIndex();

        StringBuilder sbLeft = StringBuilderPool.RentBuilder();

        int i = 0;

        int questionCount = 0;

        int parsedLeft;

        int parsedRight;

        for (; i < 6; i++)
        {
            char characterLeft = input.Peek();

            if (!CharClass.IsHexDigit(characterLeft))
            {
                break;
            }

            sbLeft.Append(characterLeft);

            input.Skip(1);
        }

        // i counts the hex digits already read, so digits plus wildcards never exceed six.
        while (questionCount < 6 - i)
        {
            char questionMark = input.Peek();

            if (questionMark != '?')
            {
                break;
            }

            sbLeft.Append(questionMark);

            input.Skip(1);

            questionCount++;
        }

        if (questionCount > 0)
        {
            string lefHexStr = sbLeft.ToString().Replace('?', '0');

            string rightHexStr = sbLeft.ToString().Replace('?', 'F');

            StringBuilderPool.ReturnBuilder(sbLeft);

            parsedLeft = int.Parse(lefHexStr, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);

            parsedRight = int.Parse(rightHexStr, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
        }
        else
        {
            parsedLeft = int.Parse(StringBuilderPool.ReturnBuilder(sbLeft), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);

            // The '-' is consumed only when a hex digit follows it; otherwise it is left for the
            // next token.
            if (input.PeekAt(1) == '-' && CharClass.IsHexDigit(input.PeekAt(2)))
            {
                input.Skip(1);

                int j = 0;

                StringBuilder sbRight = StringBuilderPool.RentBuilder();

                for (; j < 6; j++)
                {
                    char characterRight = input.Peek();

                    if (!CharClass.IsHexDigit(characterRight))
                    {
                        break;
                    }

                    sbRight.Append(characterRight);

                    input.Skip(1);
                }

                parsedRight = int.Parse(StringBuilderPool.ReturnBuilder(sbRight), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }
            else
            {
                parsedRight = parsedLeft;
            }
        }

        return new UnicodeRange(parsedLeft, parsedRight, StringSlice.CreateBetween(input.Source(), tokenStartPosition + 1, input.PreviousIndex()));
    }
}
