/*
 * Splits a character source into CSS-style tokens for selector text and returns them as a
 * TokenStream in source order. Each pass of the loop reads one character with btis(), saves btip()
 * as num, and picks a branch by that character and by up to three further values from btip(1),
 * btip(2) and btip(3). Single punctuation becomes a FixedSingleCharToken and two- to
 * four-character operators a FixedMultiCharToken. Longer runs go to ValueParser2 or IdentReader,
 * and anything unclaimed goes to ParseLiteral. The loop ends on U+FFFF or when btio() returns true
 * after a pass.
 */
using System;
using System.Collections.Generic;

internal static class SelectorTokenizer
{
    internal static TokenStream Tokenize(TextSource2 inputSource)
    {
        // A null source throws ArgumentNullException before the list is created.
        bool flag = inputSource == null;
        if (flag)
        {
            throw new ArgumentNullException("inputSource");
        }
        // Each pass adds at most one token. Comment skipping and the U+FFFF end marker add none.
        List<IShapeProvider> list = new List<IShapeProvider>();
        do
        {
            char c = inputSource.btis();
            // num is the start offset for most fixed tokens below. Several branches call btil
            // before building their span, so num keeps the position from before those calls.
            int num = inputSource.btip();
            // The tests run in order and the first match decides the token. Blank runs are kept as
            // a WhitespaceToken rather than dropped.
            if (CharTests.IsBlank(c))
            {
                inputSource.btiq(1);
                WhitespaceToken item = ValueParser2.SkipWhitespace(inputSource, true);
                list.Add(item);
            }
            else if (CharTests.IsSpecialChar(c))
            {
                inputSource.btiq(1);
                QuotedStringToken item2 = ValueParser2.ParseQuotedString(inputSource);
                list.Add(item2);
            }
            else if (c == '#')
            {
                // A '#' becomes a HashSelector when btip(1) is an identifier part, or when btip(1)
                // and btip(2) pass EscapeRules.IsIdentifierStart. Otherwise the '#' alone is a
                // literal.
                if (CharTests.IsIdentifierPart(inputSource.btip(1)) || EscapeRules.IsIdentifierStart(inputSource.btip(1), inputSource.btip(2)))
                {
                    HashSelector item3 = ValueParser2.ParseIdentifier(inputSource);
                    list.Add(item3);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '$')
            {
                // '$=' gives a two-character SuffixMatchToken, and a '$' followed by anything else
                // is a literal.
                if (inputSource.btit() == '=')
                {
                    FixedMultiCharToken item4 = new FixedMultiCharToken(SubstringView.Create(inputSource.btim(), inputSource.btip(), 2), CssTokenType.SuffixMatchToken);
                    inputSource.btis();
                    list.Add(item4);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '(')
            {
                // Round brackets need no lookahead and always give one-character tokens.
                FixedSingleCharToken item5 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), inputSource.btip(), 1), CssTokenType.OpeningRoundBracketToken);
                list.Add(item5);
            }
            else if (c == ')')
            {
                FixedSingleCharToken item6 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), inputSource.btip(), 1), CssTokenType.ClosingRoundBracketToken);
                list.Add(item6);
            }
            else if (c == '*')
            {
                if (inputSource.btit() == '=')
                {
                    FixedMultiCharToken item7 = new FixedMultiCharToken(SubstringView.Create(inputSource.btim(), inputSource.btip(), 2), CssTokenType.SubstringMatchToken);
                    inputSource.btis();
                    list.Add(item7);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '+' || c == '.')
            {
                // '+' and '.' go to ParseNumber only when IsNumberStart accepts them together with
                // btip(1) and btip(2). Otherwise each becomes a literal.
                if (EscapeRules.IsNumberStart(c, inputSource.btip(1), inputSource.btip(2)))
                {
                    inputSource.btiq(1);
                    NumericTokenBase item8 = ValueParser2.ParseNumber(inputSource);
                    list.Add(item8);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == ',')
            {
                FixedSingleCharToken item9 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), inputSource.btip(), 1), CssTokenType.CommaToken);
                list.Add(item9);
            }
            else if (c == '-')
            {
                // Three tests run in order: number start, then the exact sequence '-->', then
                // identifier start. A '-' that passes both the number and the identifier test is
                // therefore always read as a number.
                if (EscapeRules.IsNumberStart(c, inputSource.btip(1), inputSource.btip(2)))
                {
                    inputSource.btiq(1);
                    NumericTokenBase item10 = ValueParser2.ParseNumber(inputSource);
                    list.Add(item10);
                }
                else if (inputSource.btip(1) == '-' && inputSource.btip(2) == '>')
                {
                    inputSource.btil(2);
                    // The CdcToken has length 3 from num, which covers exactly the three
                    // characters tested: '-', '-' and '>'.
                    FixedMultiCharToken item12 = new FixedMultiCharToken(SubstringView.Create(inputSource.btim(), num, 3), CssTokenType.CdcToken);
                    list.Add(item12);
                }
                else if (EscapeRules.IsIdentifierStart(c, inputSource.btip(1), inputSource.btip(2)))
                {
                    // An identifier after '-' takes the same ParseFunction path as plain
                    // identifier starts, the backslash case and a 'u' that does not start a range.
                    inputSource.btiq(1);
                    NamedOwnedComponent item11 = ValueParser2.ParseFunction(inputSource);
                    list.Add(item11);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '/')
            {
                if (inputSource.btit() == '*')
                {
                    inputSource.btil(1);
                    inputSource.btil("*/", true);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == ':')
            {
                FixedSingleCharToken item13 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), num, 1), CssTokenType.ColonToken);
                list.Add(item13);
            }
            else if (c == ';')
            {
                FixedSingleCharToken item14 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), num, 1), CssTokenType.SemicolonToken);
                list.Add(item14);
            }
            else if (c == '<')
            {
                // '<!--' needs three matching characters after the '<'. The CdoToken then has
                // length 4 from num, one for each of '<', '!', '-' and '-'.
                if (inputSource.btip(1) == '!' && inputSource.btip(2) == '-' && inputSource.btip(3) == '-')
                {
                    inputSource.btil(3);
                    FixedMultiCharToken item15 = new FixedMultiCharToken(SubstringView.Create(inputSource.btim(), num, 4), CssTokenType.CdoToken);
                    list.Add(item15);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '@')
            {
                // An at-keyword needs btip(1) to btip(3) to pass IsIdentifierStart, so an '@' that
                // fails the test is a literal.
                if (EscapeRules.IsIdentifierStart(inputSource.btip(1), inputSource.btip(2), inputSource.btip(3)))
                {
                    string name = IdentReader.ReadIdentifier(inputSource);
                    // The span runs from num, saved before ReadIdentifier, to btip() after it, so
                    // its length follows the name that was read. The name string from
                    // ReadIdentifier is stored alongside the span.
                    EscapedIdentifierToken item16 = new EscapedIdentifierToken(SubstringView.CreateBetween(inputSource.btim(), num, inputSource.btip()), name);
                    list.Add(item16);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '[')
            {
                FixedSingleCharToken item17 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), num, 1), CssTokenType.OpeningSquareBracketToken);
                list.Add(item17);
            }
            else if (c == ']')
            {
                FixedSingleCharToken item18 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), num, 1), CssTokenType.ClosingSquareBracketToken);
                list.Add(item18);
            }
            else if (c == '\\')
            {
                // Here IsIdentifierStart gets only two characters, the backslash and btip(1). If
                // they pass, the text is read through ParseFunction.
                if (EscapeRules.IsIdentifierStart(c, inputSource.btip(1)))
                {
                    inputSource.btiq(1);
                    NamedOwnedComponent item19 = ValueParser2.ParseFunction(inputSource);
                    list.Add(item19);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '^')
            {
                // '^=' gives a two-character PrefixMatchToken, and a lone '^' is a literal.
                if (inputSource.btit() == '=')
                {
                    inputSource.btil(1);
                    FixedMultiCharToken item20 = new FixedMultiCharToken(SubstringView.Create(inputSource.btim(), num, 2), CssTokenType.PrefixMatchToken);
                    list.Add(item20);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '{')
            {
                FixedSingleCharToken item21 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), num, 1), CssTokenType.OpeningCurlyBracketToken);
                list.Add(item21);
            }
            else if (c == '}')
            {
                FixedSingleCharToken item22 = new FixedSingleCharToken(SubstringView.Create(inputSource.btim(), num, 1), CssTokenType.ClosingCurlyBracketToken);
                list.Add(item22);
            }
            else if (CharTests.IsDecimalDigit(c))
            {
                inputSource.btiq(1);
                NumericTokenBase item23 = ValueParser2.ParseNumber(inputSource);
                list.Add(item23);
            }
            else if (c == 'u' || c == 'U')
            {
                // 'u' or 'U' starts a unicode range only when followed by '+' and then a hex digit
                // or '?', as in 'U+0-7F' or 'u+4??'. For 'url' the test fails on 'r', and for
                // 'u+x' it fails on 'x', so both are read through ParseFunction. The branch comes
                // before the general identifier branch, so the range test is tried first.
                bool flag42 = inputSource.btip(1) == '+' && (CharTests.IsHexDigit(inputSource.btip(2)) || inputSource.btip(2) == '?');
                if (flag42)
                {
                    inputSource.btil(1);
                    UnicodeRangeToken item24 = ValueParser2.ParseUnicodeRange(inputSource);
                    list.Add(item24);
                }
                else
                {
                    inputSource.btiq(1);
                    NamedOwnedComponent item25 = ValueParser2.ParseFunction(inputSource);
                    list.Add(item25);
                }
            }
            else if (CharTests.IsIdentifierStart(c))
            {
                // Any other identifier start is read through ParseFunction after btiq(1).
                inputSource.btiq(1);
                NamedOwnedComponent item26 = ValueParser2.ParseFunction(inputSource);
                list.Add(item26);
            }
            else if (c == '|')
            {
                // '|=' gives a DashMatchToken and '||' gives a ColumnToken, each two characters
                // long from num. A '|' followed by anything else is a literal.
                if (inputSource.btit() == '=')
                {
                    inputSource.btil(1);
                    FixedMultiCharToken item27 = new FixedMultiCharToken(SubstringView.Create(inputSource.btim(), num, 2), CssTokenType.DashMatchToken);
                    list.Add(item27);
                }
                else if (inputSource.btit() == '|')
                {
                    inputSource.btil(1);
                    FixedMultiCharToken item28 = new FixedMultiCharToken(SubstringView.Create(inputSource.btim(), num, 2), CssTokenType.ColumnToken);
                    list.Add(item28);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else if (c == '~')
            {
                // '~=' gives a two-character IncludeMatchToken, and a lone '~' is a literal.
                if (inputSource.btit() == '=')
                {
                    inputSource.btil(1);
                    FixedMultiCharToken item29 = new FixedMultiCharToken(SubstringView.Create(inputSource.btim(), num, 2), CssTokenType.IncludeMatchToken);
                    list.Add(item29);
                }
                else
                {
                    list.Add(ValueParser2.ParseLiteral(inputSource));
                }
            }
            else
            {
                // U+FFFF stops the loop at once without adding a token. Every other character that
                // reaches this point becomes a literal.
                if (c == '\uffff')
                {
                    break;
                }
                list.Add(ValueParser2.ParseLiteral(inputSource));
            }
        }
        while (!inputSource.btio());
        // The tokens are handed to TokenStream in the order they were added.
        return new TokenStream(list);
    }
}
