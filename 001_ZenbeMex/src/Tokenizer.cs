/*
 * Turns a string into a flat list of tokens, one token per Advance call, using a CharScanner. The
 * methods move through it with Advance and Rewind and look ahead with Next, Next2 and Next3.
 * Advance skips comments and whitespace, then dispatches on the first character to consume helpers
 * for identifiers, functions, URLs, numbers with units, strings, hashes and single-character
 * operators. The helpers share one StringBuilder; each clears it before use and turns it into a
 * string before returning. A second, six-character buffer holds hex escapes. Punctuation and
 * common operators come back as shared static instances, while other tokens are built fresh.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Tokenizer for CSS property values. Splits the CSS value into a sequence of tokens.
/// For example, the CSS value "red 1px 55.5%", when split into tokens would consist of
/// the string "red", whitespace, the length 1px, whitespace and the percentage 55.5%.<p />
/// </summary>
internal sealed class Tokenizer
{
    /// <summary>
    /// Token produced by the latest Advance; Empty once Advance has returned false.
    /// </summary>
    private ContextBase3 token;
    private readonly CharScanner scanner;
    /// <summary>
    /// Shared text buffer. consumeName, consumeString, consumeNumeric, consumeUrl and consumeBadUrl
    /// each clear it first, so its content must be copied out before another of them runs.
    /// </summary>
    private readonly StringBuilder buffer = new StringBuilder();
    /// <summary>
    /// Holds at most six hex digits of one escape, matching the cap in consumeEscape.
    /// </summary>
    private readonly StringBuilder escapeBuffer = new StringBuilder(6);

    /// <summary>
    /// Shared single instances, so one token list may hold the same object many times.
    /// </summary>
    private static readonly ContextBase3 WhitespaceToken = new ContextBase3(ContextHolder4.Whitespace);
    private static readonly ContextBase3 CommaToken = new ContextBase3(ContextHolder4.Comma);
    private static readonly ContextBase3 ColonToken = new ContextBase3(ContextHolder4.Colon);
    private static readonly ContextBase3 SemicolonToken = new ContextBase3(ContextHolder4.Semicolon);
    private static readonly ContextBase3 CdoToken = new ContextBase3(ContextHolder4.Cdo);
    private static readonly ContextBase3 CdcToken = new ContextBase3(ContextHolder4.Cdc);
    private static readonly ContextBase3 OpenParenToken = new ContextBase3(ContextHolder4.OpenParen);
    private static readonly ContextBase3 CloseParenToken = new ContextBase3(ContextHolder4.CloseParen);
    private static readonly ContextBase3 OpenBracketToken = new ContextBase3(ContextHolder4.OpenBracket);
    private static readonly ContextBase3 CloseBracketToken = new ContextBase3(ContextHolder4.CloseBracket);
    private static readonly ContextBase3 OpenBraceToken = new ContextBase3(ContextHolder4.OpenBrace);
    private static readonly ContextBase3 CloseBraceToken = new ContextBase3(ContextHolder4.CloseBrace);
    private static readonly ContextBase3 BadUrlToken = new ContextBase3(ContextHolder4.BadUrl);
    private static readonly ContextBase3 BadStringToken = new ContextBase3(ContextHolder4.BadString);
    /// <summary>
    /// These nine characters map to shared tokens in buildOperator; any other stray character gets
    /// a new CharToken.
    /// </summary>
    private static readonly ContextBase3 ExclamationToken = new CharToken('!');
    private static readonly ContextBase3 TildeToken = new CharToken('~');
    private static readonly ContextBase3 EqualsToken = new CharToken('=');
    private static readonly ContextBase3 GreaterThanToken = new CharToken('>');
    private static readonly ContextBase3 PipeToken = new CharToken('|');
    private static readonly ContextBase3 PlusToken = new CharToken('+');
    private static readonly ContextBase3 MinusToken = new CharToken('-');
    private static readonly ContextBase3 AsteriskToken = new CharToken('*');
    private static readonly ContextBase3 SlashToken = new CharToken('/');

    internal Tokenizer(string text)
    {
        this.scanner = new CharScanner(text);
    }

    internal static IList<ContextBase3> Tokenize(string text)
    {
        List<ContextBase3> tokens = new List<ContextBase3>();
        Tokenizer tokenizer = new Tokenizer(text);
        while (tokenizer.Advance())
        {
            tokens.Add(tokenizer.Current());
        }
        return tokens;
    }

    internal bool Advance()
    {
        // Cleared first so that a false return leaves Current at Empty.
        this.setCurrent(ContextBase3.Empty);
        // A run of whitespace, including any comments inside it, becomes one shared whitespace
        // token.
        if (this.skipWhitespaceAndComments())
        {
            this.setCurrent(WhitespaceToken);
            return true;
        }
        if (this.scanner.IsAtEnd())
        {
            return false;
        }
        // The first character is taken here. Branches that hand it to a consume helper call Rewind
        // first, so the helper sees it again through Next.
        this.scanner.Advance();
        char current = this.scanner.Current();
        if (identifierNameStart(current))
        {
            this.scanner.Rewind();
            this.setCurrent(this.consumeIdentLike());
            return true;
        }
        if (StringHelper.IsDigit(current))
        {
            this.scanner.Rewind();
            this.setCurrent(this.consumeNumeric());
            return true;
        }
        switch (current)
        {
            case '"':
            case '\'':
                {
                    this.setCurrent(this.consumeString());
                    break;
                }
            case '#':
                {
                    this.setCurrent(this.consumeHash());
                    break;
                }
            case '(':
                {
                    this.setCurrent(OpenParenToken);
                    break;
                }
            case ')':
                {
                    this.setCurrent(CloseParenToken);
                    break;
                }
            // A sign starts a number when a digit, or a '.' and then a digit, follows: "+5" and
            // "+.5" are numbers, while "+a" gives the plus operator.
            case '+':
                {
                    if (startsNumber(this.scanner.Current(), this.scanner.Next(), this.scanner.Next2()))
                    {
                        this.scanner.Rewind();
                        this.setCurrent(this.consumeNumeric());
                        break;
                    }
                    this.setCurrent(buildOperator(this.scanner.Current()));
                    break;
                }
            case ',':
                {
                    this.setCurrent(CommaToken);
                    break;
                }
            // A '-' is tried as a number, then as an identifier start ("-foo", "-_x", "-\41"),
            // then as the three-character "-->" token, and only then as the minus operator, so
            // "--x" yields a minus token.
            case '-':
                {
                    if (startsNumber(this.scanner.Current(), this.scanner.Next(), this.scanner.Next2()))
                    {
                        this.scanner.Rewind();
                        this.setCurrent(this.consumeNumeric());
                        break;
                    }
                    if (identifierNameStart(this.scanner.Current(), this.scanner.Next(), this.scanner.Next2()))
                    {
                        this.scanner.Rewind();
                        this.setCurrent(this.consumeIdentLike());
                        break;
                    }
                    if (this.scanner.Next() == '-' && this.scanner.Next2() == '>')
                    {
                        // Two Advance calls move past the "->" that follows the current '-'.
                        this.scanner.Advance();
                        this.scanner.Advance();
                        this.setCurrent(CdcToken);
                        break;
                    }
                    this.setCurrent(buildOperator(this.scanner.Current()));
                    break;
                }
            case '.':
                {
                    if (startsNumber(this.scanner.Current(), this.scanner.Next(), this.scanner.Next2()))
                    {
                        this.scanner.Rewind();
                        this.setCurrent(this.consumeNumeric());
                        break;
                    }
                    this.setCurrent(buildOperator(this.scanner.Current()));
                    break;
                }
            case ':':
                {
                    this.setCurrent(ColonToken);
                    break;
                }
            case ';':
                {
                    this.setCurrent(SemicolonToken);
                    break;
                }
            case '<':
                {
                    // "<!--" becomes one token; three Advance calls move past "!--".
                    if (this.scanner.Next() == '!' && this.scanner.Next2() == '-' && this.scanner.Next3() == '-')
                    {
                        this.scanner.Advance();
                        this.scanner.Advance();
                        this.scanner.Advance();
                        this.setCurrent(CdoToken);
                        break;
                    }
                    this.setCurrent(buildOperator(this.scanner.Current()));
                    break;
                }
            case '@':
                {
                    // The '@' is already current, so consumeName starts after it and "@media"
                    // yields an at-keyword labelled "media".
                    if (identifierNameStart(this.scanner.Next(), this.scanner.Next2(), this.scanner.Next3()))
                    {
                        string str = this.consumeName();
                        this.setCurrent(new LabeledWrapper(ContextHolder4.AtKeyword, str));
                        break;
                    }
                    this.setCurrent(buildOperator(this.scanner.Current()));
                    break;
                }
            case '[':
                {
                    this.setCurrent(OpenBracketToken);
                    break;
                }
            case '\\':
                {
                    // A backslash followed by anything but '\0' or a newline begins an identifier;
                    // the Rewind lets consumeIdentLike read the escape itself.
                    if (isValidEscape(this.scanner.Current(), this.scanner.Next()))
                    {
                        this.scanner.Rewind();
                        this.setCurrent(this.consumeIdentLike());
                        break;
                    }
                    this.setCurrent(buildOperator(this.scanner.Current()));
                    break;
                }
            case ']':
                {
                    this.setCurrent(CloseBracketToken);
                    break;
                }
            case '{':
                {
                    this.setCurrent(OpenBraceToken);
                    break;
                }
            case '}':
                {
                    this.setCurrent(CloseBraceToken);
                    break;
                }
            default:
                {
                    this.setCurrent(buildOperator(this.scanner.Current()));
                    break;
                }
        }
        return true;
    }

    internal ContextBase3 Current()
    {
        return this.token;
    }

    private void setCurrent(ContextBase3 value)
    {
        this.token = value;
    }

    private ContextBase3 consumeIdentLike()
    {
        string str = this.consumeName();
        // A name followed directly by '(' becomes a function token with the '(' consumed; with
        // whitespace in between, the name stays a plain ident.
        if (this.scanner.Next() == '(')
        {
            // The lower-cased name is compared with one table string; on a match, the rest is read
            // as a URL token instead of a function token.
            if (StringHelper.ToLowerAscii(str) == StringTable.GetString(1247237532))
            {
                this.scanner.Advance();
                return this.consumeUrl();
            }
            this.scanner.Advance();
            return new LabeledWrapper(ContextHolder4.Function, str);
        }
        return new LabeledWrapper(ContextHolder4.Ident, str);
    }

    private ContextBase3 consumeUrl()
    {
        // Leading whitespace inside the parentheses is dropped; reaching the end here yields an
        // empty URL token.
        this.skipWhitespace();
        if (this.scanner.IsAtEnd())
        {
            return new LabeledWrapper(ContextHolder4.Url, string.Empty);
        }
        // Quoted form: the string's text becomes the URL if nothing but whitespace and then ')' or
        // the end follows. Anything else after it, or a bad string, turns the whole token bad.
        if ((this.scanner.Next() == '"') || (this.scanner.Next() == '\''))
        {
            this.scanner.Advance();
            ContextBase3 x = this.consumeString();
            if (x.GetKind() == ContextHolder4.BadString)
            {
                return this.consumeBadUrl();
            }
            this.skipWhitespace();
            bool flag = this.scanner.Next() == ')';
            if (flag || this.scanner.IsAtEnd())
            {
                if (flag)
                {
                    this.scanner.Advance();
                }
                return new LabeledWrapper(ContextHolder4.Url, ((LabeledWrapper) x).GetLabel());
            }
            return this.consumeBadUrl();
        }
        // Unquoted form: characters collect until ')', '\0' or whitespace. Whitespace must be
        // followed only by ')' or the end, so "(a b)" becomes a bad URL.
        this.buffer.Length = 0;
        while (true)
        {
            this.scanner.Advance();
            if (whiteSpace(this.scanner.Current()))
            {
                this.skipWhitespace();
                bool closed = this.scanner.Next() == ')';
                if (closed || this.scanner.IsAtEnd())
                {
                    if (closed)
                    {
                        this.scanner.Advance();
                    }
                    return new LabeledWrapper(ContextHolder4.Url, this.buffer.ToString());
                }
                return this.consumeBadUrl();
            }
            if (nonPrintableLow(this.scanner.Current()))
            {
                return this.consumeBadUrl();
            }
            // Quotes, '(' and, just above, control characters turn an unquoted URL bad; a valid
            // escape is decoded into the text.
            switch (this.scanner.Current())
            {
                case '\0':
                case ')':
                    {
                        return new LabeledWrapper(ContextHolder4.Url, this.buffer.ToString());
                    }
                case '"':
                case '\'':
                case '(':
                    {
                        return this.consumeBadUrl();
                    }
                case '\\':
                    {
                        if (isValidEscape(this.scanner.Current(), this.scanner.Next()))
                        {
                            this.consumeEscape(this.buffer);
                            continue;
                        }
                        return this.consumeBadUrl();
                    }
            }
            this.buffer.Append(this.scanner.Current());
        }
    }

    /// <summary>
    /// Skips to the next ')' or '\0', passing over escapes so that an escaped ')' does not end it.
    /// The buffered text is discarded and the shared bad-URL token returned.
    /// </summary>
    private ContextBase3 consumeBadUrl()
    {
        this.buffer.Length = 0;
        while (true)
        {
            this.scanner.Advance();
            if ((this.scanner.Current() == ')') || (this.scanner.Current() == '\0'))
            {
                return BadUrlToken;
            }
            if (isValidEscape(this.scanner.Current(), this.scanner.Next()))
            {
                this.consumeEscape(this.buffer);
            }
        }
    }

    private ContextBase3 consumeHash()
    {
        // A hash needs a name character or a valid escape right after '#'; otherwise the '#' comes
        // back as a single-character token. The flag records whether the name would also start an
        // identifier, e.g. true for "#abc" and false for "#123".
        if (isNameChar(this.scanner.Next()) || isValidEscape(this.scanner.Next(), this.scanner.Next2()))
        {
            bool b = identifierNameStart(this.scanner.Next(), this.scanner.Next2(), this.scanner.Next3());
            return new ReferenceToken(this.consumeName(), b);
        }
        return buildOperator(this.scanner.Current());
    }

    /// <summary>
    /// Called with the scanner just before the number's first character. Example: "-1.5e+3px"
    /// collects "-1.5e+3", which parses to -1500, marks it signed and non-integer, then reads "px"
    /// as the unit.
    /// </summary>
    private ContextBase3 consumeNumeric()
    {
        double num;
        // flag stays true only for integers, since a fraction or an exponent clears it. flag2
        // marks a leading '-', and flag3 marks a '-' right after an 'e' or 'E'.
        bool flag = true;
        bool hasSign = false;
        bool flag2 = false;
        this.buffer.Length = 0;
        if (this.scanner.Next() == '-')
        {
            flag2 = true;
        }
        if (this.scanner.Next() == '+' || this.scanner.Next() == '-')
        {
            hasSign = true;
            this.scanner.Advance();
            this.buffer.Append(this.scanner.Current());
        }
        while (StringHelper.IsDigit(this.scanner.Next()))
        {
            this.scanner.Advance();
            this.buffer.Append(this.scanner.Current());
        }
        // A '.' is taken only when a digit follows it, so "1." stops at "1" and leaves the dot for
        // the next token.
        if ((this.scanner.Next() == '.') && StringHelper.IsDigit(this.scanner.Next2()))
        {
            flag = false;
            this.scanner.Advance();
            this.buffer.Append(this.scanner.Current());
            this.scanner.Advance();
            this.buffer.Append(this.scanner.Current());
            while (StringHelper.IsDigit(this.scanner.Next()))
            {
                this.scanner.Advance();
                this.buffer.Append(this.scanner.Current());
            }
        }
        bool flag3 = false;
        char marker = this.scanner.Next();
        char afterMarker = this.scanner.Next2();
        char third = this.scanner.Next3();
        // An exponent is taken only when 'e' or 'E' is followed by a digit, or by a sign and a
        // digit; num2 counts the characters copied before the remaining digits. Otherwise, as in
        // "2em", the 'e' stays for the unit.
        if (marker == 'e' || marker == 'E')
        {
            if (afterMarker == '-')
            {
                flag3 = true;
            }
            int num2 = 0;
            if (StringHelper.IsDigit(afterMarker))
            {
                num2 = 2;
            }
            else if (((afterMarker == '+') || (afterMarker == '-')) && StringHelper.IsDigit(third))
            {
                num2 = 3;
            }
            if (num2 > 0)
            {
                flag = false;
                for (int i = 0; i < num2; i++)
                {
                    this.scanner.Advance();
                    this.buffer.Append(this.scanner.Current());
                }
                while (StringHelper.IsDigit(this.scanner.Next()))
                {
                    this.scanner.Advance();
                    this.buffer.Append(this.scanner.Current());
                }
            }
        }
        num = FormatHelper.ParseDoubleFlexible(this.buffer.ToString());
        // If parsing yields infinity, it is replaced by double.MaxValue or, after a leading '-',
        // by double.MinValue.
        if (double.IsInfinity(num))
        {
            num = flag2 ? double.MinValue : double.MaxValue;
        }
        // A NaN result becomes 0 when the exponent had a '-' sign, and otherwise the same signed
        // extreme used for infinity.
        if (double.IsNaN(num))
        {
            if (!flag3)
            {
                num = flag2 ? double.MinValue : double.MaxValue;
            }
            else
            {
                num = 0.0;
            }
        }
        // Anything that can start an identifier right after the digits is read as the unit.
        // Otherwise a following '%' makes a percentage, and a bare value stays a Number.
        if (identifierNameStart(this.scanner.Next(), this.scanner.Next2(), this.scanner.Next3()))
        {
            string unit = this.consumeName();
            return new LabelledDistanceBase(num, unit, flag, hasSign);
        }
        ContextHolder4 kind = ContextHolder4.Number;
        if (this.scanner.Next() == '%')
        {
            this.scanner.Advance();
            kind = ContextHolder4.Percentage;
        }
        return new DistanceBase(kind, num, flag, hasSign);
    }

    /// <summary>
    /// Checks whether three characters open a number: a digit; a sign followed by a digit, or by
    /// '.' and a digit; or '.' followed by a digit.
    /// </summary>
    private static bool startsNumber(char d, char e, char x)
    {
        if (!StringHelper.IsDigit(d))
        {
            switch (d)
            {
                case '+':
                case '-':
                {
                    return (StringHelper.IsDigit(e) || ((e == '.') && StringHelper.IsDigit(x)));
                }
                case '.':
                {
                    return StringHelper.IsDigit(e);
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// True for a name-start character, for '-' followed by a name-start character or a valid
    /// escape, or for a valid escape itself.
    /// </summary>
    private static bool identifierNameStart(char d, char e, char x)
    {
        if (identifierNameStart(d))
        {
            return true;
        }
        if (d == '-')
        {
            if (!identifierNameStart(e))
            {
                return isValidEscape(e, x);
            }
            return true;
        }
        return ((d == '\\') && isValidEscape(d, e));
    }

    /// <summary>
    /// Consumes only space, newline and tab, found by looking ahead with Next, and reports whether
    /// it consumed any.
    /// </summary>
    private bool skipWhitespace()
    {
        bool flag = false;
        while (whiteSpace(this.scanner.Next()))
        {
            this.scanner.Advance();
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Reads name characters and decoded escapes, starting after the current character. At the
    /// first other character it steps back, so that character is read next.
    /// </summary>
    private string consumeName()
    {
        this.buffer.Length = 0;
        while (this.scanner.Advance())
        {
            if (isNameChar(this.scanner.Current()))
            {
                this.buffer.Append(this.scanner.Current());
                continue;
            }
            if (isValidEscape(this.scanner.Current(), this.scanner.Next()))
            {
                this.consumeEscape(this.buffer);
                continue;
            }
            this.scanner.Rewind();
            break;
        }
        return this.buffer.ToString();
    }

    /// <summary>
    /// A backslash starts an escape unless the next character is '\0' or a newline.
    /// </summary>
    private static bool isValidEscape(char d, char e)
    {
        return d == '\\' && e != '\0' && e != '\n';
    }

    private bool skipWhitespaceAndComments()
    {
        bool flag;
        bool flag2 = true;
        flag = false;
        while (flag2)
        {
            this.skipComments();
            flag2 = this.skipWhitespace();
            if (flag2)
            {
                flag = true;
            }
        }
        return flag;
    }

    /// <summary>
    /// Skips each comment that starts at the cursor; an unclosed comment runs to the end of input.
    /// </summary>
    private void skipComments()
    {
        while ((this.scanner.Next() == '/') && (this.scanner.Next2() == '*'))
        {
            this.scanner.Advance();
            this.scanner.Advance();
            while (!this.scanner.IsAtEnd())
            {
                this.scanner.Advance();
                if ((this.scanner.Current() == '*') && (this.scanner.Next() == '/'))
                {
                    this.scanner.Advance();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Only these three characters count as whitespace anywhere in the tokenizer.
    /// </summary>
    private static bool whiteSpace(char d)
    {
        return d == ' ' || d == '\n' || d == '\t';
    }

    private static bool identifierNameStart(char d)
    {
        // Letters, '_' and every character from U+0080 upward can start a name.
        return ((StringHelper.IsLetter(d) || (d == '_')) || (d >= '\x0080'));
    }

    private static bool isNameChar(char d)
    {
        return identifierNameStart(d) || StringHelper.IsDigit(d) || d == '-';
    }

    /// <summary>
    /// Matches control characters 0x01-0x08, 0x0B, 0x0E-0x1F and 0x7F, which consumeUrl rejects in
    /// unquoted URLs.
    /// </summary>
    private static bool nonPrintableLow(char d)
    {
        if (((d >= '\x0001') && (d <= '\b')) || ((d == '\x000b') || ((d >= '\x000e') && (d <= '\x001f'))))
        {
            return true;
        }
        return (d == '\x007f');
    }

    private static void appendCodePoint(StringBuilder d, string e)
    {
        int num = FormatHelper.ParseHexInt(e);
        // Zero, values outside the code point range and surrogates become U+FFFD. Example: "41"
        // appends 'A'.
        if (((num != 0) && CharAppender.IsValidCodePoint(num)) && !CharAppender.IsSurrogate(num))
        {
            CharAppender.AppendCodePoint(d, num);
        }
        else
        {
            d.Append('�');
        }
    }

    private static ContextBase3 buildOperator(char d)
    {
        switch (d)
        {
            case '*':
                return AsteriskToken;

            case '+':
                return PlusToken;

            case '-':
                return MinusToken;

            case '/':
                return SlashToken;

            case '!':
                return ExclamationToken;

            case '=':
                return EqualsToken;

            case '>':
                return GreaterThanToken;

            case '~':
                return TildeToken;

            case '|':
                return PipeToken;
        }
        // Any other character gets a new CharToken on each call.
        return new CharToken(d);
    }

    /// <summary>
    /// Entered with the opening quote as the current character, and reads until the same quote or
    /// the end of input. An unclosed string at the end is still returned as a normal string token.
    /// </summary>
    private ContextBase3 consumeString()
    {
        this.buffer.Length = 0;
        char current = this.scanner.Current();
        while (this.scanner.Advance() && (this.scanner.Current() != current))
        {
            switch (this.scanner.Current())
            {
                case '\n':
                    // A raw newline makes the string bad; stepping back leaves the newline to be
                    // read next, as whitespace.
                    this.scanner.Rewind();
                    return BadStringToken;
                case '\\':
                    if (!this.scanner.IsAtEnd())
                    {
                        // A backslash followed by a newline is a line continuation and adds
                        // nothing; a backslash at the very end also adds nothing.
                        if (this.scanner.Next() == '\n')
                        {
                            this.scanner.Advance();
                        }
                        else
                        {
                            this.consumeEscape(this.buffer);
                        }
                    }
                    break;
                default:
                    this.buffer.Append(this.scanner.Current());
                    break;
            }
        }
        return new LabeledWrapper(ContextHolder4.String, this.buffer.ToString());
    }

    /// <summary>
    /// Entered on the backslash. Up to six hex digits form a code point and one following
    /// whitespace character is swallowed, so "\41 x" reads as "Ax". Any other character is taken
    /// literally, so "\)" gives ")".
    /// </summary>
    private void consumeEscape(StringBuilder d)
    {
        // A backslash at the end of input yields U+FFFD.
        if (this.scanner.IsAtEnd())
        {
            d.Append('�');
        }
        else
        {
            this.scanner.Advance();
            if (StringHelper.IsHexDigit(this.scanner.Current()))
            {
                this.escapeBuffer.Length = 0;
                this.escapeBuffer.Append(this.scanner.Current());
                while ((this.escapeBuffer.Length < 6) && StringHelper.IsHexDigit(this.scanner.Next()))
                {
                    this.scanner.Advance();
                    this.escapeBuffer.Append(this.scanner.Current());
                }
                if (whiteSpace(this.scanner.Next()))
                {
                    this.scanner.Advance();
                }
                appendCodePoint(d, this.escapeBuffer.ToString());
            }
            else
            {
                d.Append(this.scanner.Current());
            }
        }
    }
}
