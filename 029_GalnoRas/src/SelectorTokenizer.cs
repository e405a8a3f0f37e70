/*
 * Splits the text under a StringCursor into CSS-style tokens in one pass, with each iteration
 * reading one character and branching on it. Fixed one- to four-character tokens, such as
 * brackets, attribute matchers and comment delimiters, are built directly as slices of the source.
 * Names, numbers, strings, hashes and unicode ranges are handed to FormulaParser helpers, most of
 * them after rewinding one character so they begin at the token's first character. A character no
 * branch claims becomes a single token through ParseTag, comments are skipped without a token, and
 * the list is wrapped in a ValueTokenList.
 */
using System;
using System.Collections.Generic;

internal static class SelectorTokenizer {
    internal static ValueTokenList Tokenize(StringCursor cursor) {
        // A null cursor throws before any reading starts.
        if (cursor == null)
            throw new ArgumentNullException("tokenizer");

        List<IStyleToken> tokens = new List<IStyleToken>();

        do {
            char current = cursor.Read();
            // Index of the character just read. Spans built after further Skip or Read calls use
            // it so they still begin at this character.
            int start = cursor.PreviousIndex();

            // Whitespace is rewound and passed to ParseIdentifier, which yields one token for it.
            if (CharClass.IsWhitespace(current)) {
                cursor.Rewind(1);
                IndentationToken token = FormulaParser.ParseIdentifier(cursor, true);

                tokens.Add(token);
            }
            else if (CharClass.IsSpecialMarker(current)) {
                cursor.Rewind(1);
                QuotedStringToken token = FormulaParser.ParseStringLiteral(cursor);

                tokens.Add(token);
            }
            else if (current == '#') {
                // A '#' followed by a name character or a valid escape becomes a hash token via
                // ParseFlag. That parser starts after the '#', since there is no rewind. A bare
                // '#' is a single-character token.
                if (CharClass.IsNameChar(cursor.PeekAt(1)) || CssCharacterChecks.IsValidEscape(cursor.PeekAt(1), cursor.PeekAt(2))) {
                    HashValueToken token = FormulaParser.ParseFlag(cursor);

                    tokens.Add(token);

                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            }

            else if (current == '$') {
                if (cursor.Peek() == '=') {
                    // The span is taken before the second Read, so PreviousIndex still points at
                    // '$' and the two characters cover "$=".
                    AttributeMatch token = new AttributeMatch(StringSlice.CreateSpan(cursor.Source(), cursor.PreviousIndex(), 2), CssTokenType.SuffixMatchToken);

                    cursor.Read();

                    tokens.Add(token);

                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            }

            else if (current == '(') {
                // Parentheses, commas, colons, semicolons and brackets each become a one-character
                // punctuator token without consulting the next character.
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), cursor.PreviousIndex(), 1), CssTokenType.OpeningRoundBracketToken);

                tokens.Add(token);

            } else if (current == ')') {
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), cursor.PreviousIndex(), 1), CssTokenType.ClosingRoundBracketToken);

                tokens.Add(token);

            } else if (current == '*') {
                if (cursor.Peek() == '=') {
                    AttributeMatch token = new AttributeMatch(StringSlice.CreateSpan(cursor.Source(), cursor.PreviousIndex(), 2), CssTokenType.SubstringMatchToken);

                    cursor.Read();

                    tokens.Add(token);

                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            }

            else if (current == '+' || current == '.') {
                // A '+' or '.' that starts a number, as in "+5" or ".5", is rewound and parsed as
                // a number; otherwise it stands alone.
                if (CssCharacterChecks.IsNumberStart(current, cursor.PeekAt(1), cursor.PeekAt(2))) {
                    cursor.Rewind(1);
                    ComponentBase token = FormulaParser.ParseVariable(cursor);

                    tokens.Add(token);

                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            } else if (current == ',') {
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), cursor.PreviousIndex(), 1), CssTokenType.CommaToken);
                tokens.Add(token);
            } else if (current == '-') {
                // Order matters: "-5" is a number, "-->" is CDC and "-a" is a name. Anything else
                // after '-' is a single-character token.
                if (CssCharacterChecks.IsNumberStart(current, cursor.PeekAt(1), cursor.PeekAt(2))) {
                    cursor.Rewind(1);
                    ComponentBase token = FormulaParser.ParseVariable(cursor);

                    tokens.Add(token);
                } else if (cursor.PeekAt(1) == '-' && cursor.PeekAt(2) == '>') {
                    // The '-' is already consumed, so skipping two more characters passes "->",
                    // and the three-character span from start covers "-->".
                    cursor.Skip(2);

                    AttributeMatch token = new AttributeMatch(StringSlice.CreateSpan(cursor.Source(), start, 3), CssTokenType.CdcToken);
                    tokens.Add(token);
                } else if (CssCharacterChecks.IsNameStart(current, cursor.PeekAt(1), cursor.PeekAt(2))) {
                    cursor.Rewind(1);
                    NamedRangeBase token = FormulaParser.ParseNameOrCall(cursor);

                    tokens.Add(token);
                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            } else if (current == '/') {
                if (cursor.Peek() == '*') {
                    cursor.Skip(1);
                    cursor.SeekTo("*/", true);
                }
                else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            } else if (current == ':') {
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), start, 1), CssTokenType.ColonToken);
                tokens.Add(token);
            } else if (current == ';') {
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), start, 1), CssTokenType.SemicolonToken);
                tokens.Add(token);
            } else if (current == '<') {
                // The three characters after '<' are checked for "!--", and the four-character
                // span from start covers "<!--".
                if (cursor.PeekAt(1) == '!' && cursor.PeekAt(2) == '-' && cursor.PeekAt(3) == '-') {
                    cursor.Skip(3);

                    AttributeMatch token = new AttributeMatch(StringSlice.CreateSpan(cursor.Source(), start, 4), CssTokenType.CdoToken);

                    tokens.Add(token);
                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            } else if (current == '@') {
                // '@' begins an at-keyword only when the next three characters could start a name.
                // The node spans from the '@' to the last character consumed by ReadString and
                // keeps the returned name separately.
                if (CssCharacterChecks.IsNameStart(cursor.PeekAt(1), cursor.PeekAt(2), cursor.PeekAt(3))) {
                    string name = CssTokenReader.ReadString(cursor);
                    AtKeywordNode token = new AtKeywordNode(StringSlice.CreateBetween(cursor.Source(), start, cursor.PreviousIndex()), name);

                    tokens.Add(token);
                }
                else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            }

            else if (current == '[') {
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), start, 1), CssTokenType.OpeningSquareBracketToken);
                tokens.Add(token);
            } else if (current == ']') {
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), start, 1), CssTokenType.ClosingSquareBracketToken);
                tokens.Add(token);
            } else if (current == '\\') {
                // A backslash that forms a valid escape with the next character starts a name, so
                // it is rewound for the name parser.
                if (CssCharacterChecks.IsValidEscape(current, cursor.PeekAt(1))) {
                    cursor.Rewind(1);
                    NamedRangeBase token = FormulaParser.ParseNameOrCall(cursor);

                    tokens.Add(token);
                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            } else if (current == '^') {
                if (cursor.Peek() == '=') {
                    cursor.Skip(1);
                    AttributeMatch token = new AttributeMatch(StringSlice.CreateSpan(cursor.Source(), start, 2), CssTokenType.PrefixMatchToken);

                    tokens.Add(token);
                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            } else if (current == '{') {
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), start, 1), CssTokenType.OpeningCurlyBracketToken);
                tokens.Add(token);
            } else if (current == '}') {
                PunctuatorToken token = new PunctuatorToken(StringSlice.CreateSpan(cursor.Source(), start, 1), CssTokenType.ClosingCurlyBracketToken);
                tokens.Add(token);
            } else if (CharClass.IsDigitChar(current)) {
                cursor.Rewind(1);
                ComponentBase token = FormulaParser.ParseVariable(cursor);

                tokens.Add(token);
            } else if (current == 'u' || current == 'U') {
                // This branch is checked before the general name branch, so 'u' and 'U' always
                // land here. "U+" followed by a hex digit or '?' skips the '+' and parses a range
                // such as "U+00??". Anything else is read as a name or function starting at the
                // 'u'.
                if (cursor.PeekAt(1) == '+' && (CharClass.IsHexDigit(cursor.PeekAt(2)) || cursor.PeekAt(2) == '?')) {
                    cursor.Skip(1);
                    UnicodeRange token = FormulaParser.ParseHexValue(cursor);

                    tokens.Add(token);
                }
                else {
                    cursor.Rewind(1);
                    NamedRangeBase token = FormulaParser.ParseNameOrCall(cursor);

                    tokens.Add(token);
                }
            }
            else if (CharClass.IsNameStart(current)) {
                cursor.Rewind(1);
                NamedRangeBase token = FormulaParser.ParseNameOrCall(cursor);

                tokens.Add(token);
            }
            else if (current == '|') {
                // '|=' is a dash match and '||' a column token; a lone '|' is a single character.
                if (cursor.Peek() == '=') {
                    cursor.Skip(1);
                    AttributeMatch token = new AttributeMatch(StringSlice.CreateSpan(cursor.Source(), start, 2), CssTokenType.DashMatchToken);

                    tokens.Add(token);
                }
                else if (cursor.Peek() == '|') {
                    cursor.Skip(1);
                    AttributeMatch token = new AttributeMatch(StringSlice.CreateSpan(cursor.Source(), start, 2), CssTokenType.ColumnToken);

                    tokens.Add(token);
                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            }
            else if (current == '~') {
                // '~=' is an include match; a lone '~' is a single character.
                if (cursor.Peek() == '=') {
                    cursor.Skip(1);
                    AttributeMatch token = new AttributeMatch(StringSlice.CreateSpan(cursor.Source(), start, 2), CssTokenType.IncludeMatchToken);

                    tokens.Add(token);
                } else {
                    tokens.Add(FormulaParser.ParseTag(cursor));
                }
            }
            else if (current == '\uffff') {
                break;
            }
            else {
                // Any other character becomes a single-character token.
                tokens.Add(FormulaParser.ParseTag(cursor));
            }
        } while (!cursor.AtEnd());

        return new ValueTokenList(tokens);
    }
}
