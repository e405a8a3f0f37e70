/*
 * Tokenizes PDF syntax from an attached byte reader, one token per ReadNext call. ReadNext
 * dispatches on the first byte (lowercased) and records the token kind in state, and for some
 * kinds also a ready object in currentObject. Literal strings, hex strings and streams are left
 * without an object, so the caller must call CompleteObject to read their body. The Is* predicates
 * and GetCurrentObject then inspect that last token. Attach must come before any other call,
 * because every read goes through the attached source.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed partial class PdfObjectParser
{
    #region Fields

    private readonly ServiceResolver resolver;
    /// <summary>
    /// Object for the last token; null for structural tokens, and null for strings and streams
    /// until CompleteObject fills it.
    /// </summary>
    private BitmapSourceBase currentObject;
    private ByteReader3 source;
    /// <summary>
    /// Count of '[' minus ']' seen so far; it is consulted only through IsNested.
    /// </summary>
    private int nestingDepth;
    /// <summary>
    /// Kind of the last token; Reset puts it back to None before each token is read.
    /// </summary>
    private ChoiceSetFive state;

    /// <summary>
    /// Maximum number of backward steps made while searching for the marker.
    /// </summary>
    private const int MaxSearchIterations = 2248;

    #endregion

    #region Constructor

    public PdfObjectParser(ServiceResolver document)
    {
        this.resolver = document;
    }

    #endregion

    #region Public methods

    internal long Position()
    {
        return this.GetSource().etwx();
    }
    internal void Position(long value)
    {
        // Out-of-range targets are ignored rather than clamped, so stepping back from 0 or forward
        // onto or past the last byte leaves the position where it was.
        if (value < 0 || value >= this.GetSource().aaho())
            return;

        this.GetSource().etwx(value);
    }
    internal bool AtEnd()
    {
        return this.GetSource().zrt();
    }

    /// <summary>
    /// Returns the object read last or null when the last token carries no object.
    /// </summary>
    internal BitmapSourceBase GetCurrentObject()
    {
        // Kinds not listed here, such as array and dictionary markers, Trailer and Xref, always
        // return null; string and stream kinds return null until CompleteObject has run.
        if ((this.IsBoolean() ||
            this.IsTrueLiteral() ||
            this.IsFalseLiteral() ||
            this.IsNull() ||
            this.IsStringLiteral() ||
            this.IsName() ||
            this.IsSeparator() ||
            this.IsKeyword() ||
            this.IsNumber() ||
            this.IsStream()))
        {
            return this.currentObject;
        }

        return null;
    }

    /// <summary>
    /// Returns a token ID.
    /// </summary>
    internal ChoiceSetFive GetState()
    {
        return this.state;
    }
    private void SetState(ChoiceSetFive value)
    {
        this.state = value;
    }

    protected ByteReader3 GetSource()
    {
        return this.source;
    }
    private void SetSource(ByteReader3 value)
    {
        this.source = value;
    }

    public void Attach(ByteReader3 stream)
    {
        // Replaces the source without resetting state or nestingDepth.
        this.SetSource(stream);
    }

    /// <summary>
    /// Steps backwards from the end of the source until a marker is matched or the start is reached.
    /// </summary>
    internal bool SeekTrailer()
    {
        const int tokenLength = 9;

        var found = false;
        var atStart = false;

        if (this.GetSource().aaho() < tokenLength)
            throw new ArgumentException(StringTable2.Lookup(-2077024816));

        // Starts one byte past the last position where the whole marker fits, because the loop
        // steps back before each test; for a 100-byte source it starts at 92 and first tests 91.
        this.GetSource().etwx(this.GetSource().aaho() - tokenLength + 1);

        var iterations = 0;
        while (!found && !atStart)
        {
            if (++iterations == MaxSearchIterations)
                break;

            var reader = this.GetSource();
            reader.etwx(reader.etwx() - 1);

            // The marker is tested at each position in turn, moving toward the start of the
            // source.
            found = this.GetSource().etwx(StringTable2.Lookup(-2076716353), true, false);
            // Position 0 is still tested before the loop stops.
            atStart = this.GetSource().etwx() == 0;
        }

        // False covers both reaching the start and hitting the iteration cap.
        return found;
    }
    internal void Reset()
    {
        this.currentObject = null;
        this.SetState(ChoiceSetFive.None);
    }
    internal bool ReadNext()
    {
        // Clears the previous token so its kind and object cannot carry over to this one.
        this.Reset();

        var b = this.GetSource().etxc();
        // A value of -1 marks end of input, and no token is produced.
        if (b == -1)
            return false;

        var c = (char)b;

        // Uppercase first bytes dispatch like their lowercase forms, so 'T' reaches ReadT.
        if (char.IsUpper(c))
            c = char.ToLower(c);

        switch (c)
        {
            case '/':
                this.fbpb();
                break;
            case '%':
                this.fboj();
                break;
            case '[':
                this.OpenArray();
                break;
            case ']':
                this.CloseArray();
                break;
            case '(':
                // Only marks a literal string; its body is read later by CompleteObject through
                // ParseLiteralString.
                this.SetState(ChoiceSetFive.LiteralString);
                this.currentObject = null;
                break;
            case '<':
                this.ReadLessThan();
                break;
            case '>':
                this.ReadGreaterThan();
                break;
            case 's':
                this.ReadS();
                break;
            case 'e':
                this.ReadE();
                break;
            case 'x':
                this.ReadX();
                break;
            case 't':
                this.ReadT();
                break;
            case 'f':
                this.ReadF();
                break;
            case 'n':
                this.ReadN();
                break;
            default:
                this.fbpc();
                break;
        }
        // Can return false after a token has been read, when that token used the last byte; the
        // state still describes that token.
        return !this.GetSource().zrt();
    }
    internal void CompleteObject()
    {
        // A second call does nothing once the object exists, so bodies are never read twice.
        if (this.currentObject != null)
            return;

        // Only the pending string and stream kinds have a body left to read; every other kind
        // falls through.
        switch (this.GetState())
        {
            case ChoiceSetFive.LiteralString:
                this.ParseLiteralString();
                break;
            case ChoiceSetFive.HexString:
                this.ParseHexString();
                break;
            case ChoiceSetFive.Stream:
                this.ParseStream();
                break;
            default:
                break;
        }
    }

    internal bool IsNone()
    {
        return this.GetState() == ChoiceSetFive.None;
    }

    internal bool IsInvalid()
    {
        return this.GetState() == ChoiceSetFive.Invalid;
    }

    internal bool IsPending()
    {
        return this.GetState() == ChoiceSetFive.Pending;
    }

    internal bool IsSeparator()
    {
        return this.GetState() == ChoiceSetFive.Separator;
    }

    /// <summary>
    /// Returns true if the parser has encountered a token &lt;&lt; in the previous iteration.
    /// </summary>
    internal bool IsDictionaryStart()
    {
        return this.GetState() == ChoiceSetFive.DictionaryStart;
    }

    /// <summary>
    /// Returns true if the parser has encountered a token &gt;&gt; in the previous iteration.
    /// </summary>
    internal bool IsDictionaryEnd()
    {
        return this.GetState() == ChoiceSetFive.DictionaryEnd;
    }

    internal bool IsEndObject()
    {
        return this.GetState() == ChoiceSetFive.EndObject;
    }

    /// <summary>
    /// Returns true if the parser has encountered an array open bracket in the previous iteration.
    /// </summary>
    internal bool IsArrayStart()
    {
        return this.GetState() == ChoiceSetFive.ArrayStart;
    }

    /// <summary>
    /// Returns true if the parser has encountered an array close bracket in the previous iteration.
    /// </summary>
    internal bool IsArrayEnd()
    {
        return this.GetState() == ChoiceSetFive.ArrayEnd;
    }

    internal bool IsTrue()
    {
        return this.GetState() == ChoiceSetFive.Trailer;
    }

    internal bool IsXref()
    {
        return this.GetState() == ChoiceSetFive.Xref;
    }

    internal bool IsStartXref()
    {
        return this.GetState() == ChoiceSetFive.StartXref;
    }
    internal bool IsMalformedNull()
    {
        return this.GetState() == ChoiceSetFive.MalformedNull;
    }
    internal bool IsMalformedFalse()
    {
        return this.GetState() == ChoiceSetFive.MalformedFalse;
    }

    internal bool IsComment()
    {
        return this.GetState() == ChoiceSetFive.Comment;
    }
    internal bool IsNumber()
    {
        return this.GetState() == ChoiceSetFive.Number;
    }
    internal bool IsKeyword()
    {
        return this.GetState() == ChoiceSetFive.Keyword;
    }

    internal bool IsBoolean()
    {
        return this.GetState() == ChoiceSetFive.Boolean;
    }

    internal bool IsBooleanLiteral()
    {
        return (this.GetState() == ChoiceSetFive.FalseLiteral) || (this.GetState() == ChoiceSetFive.TrueLiteral);
    }

    internal bool IsFalseLiteral()
    {
        return this.GetState() == ChoiceSetFive.FalseLiteral;
    }

    internal bool IsTrueLiteral()
    {
        return this.GetState() == ChoiceSetFive.TrueLiteral;
    }

    /// <summary>
    /// Returns true if the parser has encountered a hex or literal string in the previous iteration.
    /// </summary>
    internal bool IsStringLiteral()
    {
        return (this.GetState() == ChoiceSetFive.HexString) || (this.GetState() == ChoiceSetFive.LiteralString);
    }

    internal bool IsName()
    {
        return this.GetState() == ChoiceSetFive.Name;
    }

    internal bool IsNull()
    {
        return this.GetState() == ChoiceSetFive.Null;
    }

    internal bool IsStream()
    {
        return this.GetState() == ChoiceSetFive.Stream;
    }

    #endregion

    #region Tokenizing methods

    private void OpenArray()
    {
        // Counts array depth so string readers can tell whether they are inside an array.
        this.nestingDepth++;
        this.SetState(ChoiceSetFive.ArrayStart);
        this.currentObject = null;
    }

    private void CloseArray()
    {
        // An unmatched ']' takes the depth below zero, which IsNested treats as not nested.
        this.nestingDepth--;
        this.SetState(ChoiceSetFive.ArrayEnd);
        this.currentObject = null;
    }

    private void ParseLiteralString()
    {
        // Throws unless the last token was '(', which keeps this method tied to the LiteralString
        // state.
        if (this.GetState() != ChoiceSetFive.LiteralString)
        {
            throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2077025228), this.GetState()));
        }

        const int maximumTokenValueLength = 32767;

        // The pooled buffer holds at most 32767 chars and is returned to the pool when the using
        // block ends.
        using (IDisposableStore<char> store = BufferPool4<char>.dctk().bnzx(maximumTokenValueLength))
        {
            IStream<char> stream = store.Open();
            SpanView<char> view = stream.eien();
            SpanView<char> buffer = view.Slice(0, maximumTokenValueLength);

            var length = 0;

            int ch;
            // Counts unescaped parentheses; the opening '(' was consumed by ReadNext, so the count
            // starts at 1. For the input a(b)c) the count goes 1, 2, 1, 0 and the result is a(b)c.
            var depth = 1L;
            while (depth != 0)
            {
                ch = this.GetSource().zrv();
                switch (ch)
                {
                    case -1:
                    {
                        // At end of input inside an array, the array is counted as closed before
                        // the throw.
                        if (this.IsNested())
                        {
                            this.nestingDepth--;
                        }
                        throw new InvalidOperationException(StringTable2.Lookup(-2077025154));
                    }
                    case '(':
                    {
                        depth += 1;
                    }
                        break;
                    case ')':
                    {
                        depth -= 1;
                        if (depth == 0)
                        {
                            ch = -1;
                        }
                    }
                        break;
                    case '\\':
                    {
                        ch = this.ReadEscape();
                    }
                        break;
                    case '/':
                    {
                        // A '/' that follows exactly two buffered chars equal to a fixed marker,
                        // outside any array, ends the string early: the result is empty and the
                        // position steps back so the '/' is read again as the next token.
                        if (length == 2 && !this.IsNested() &&
                            FontResolver.bizr<char>(buffer.Slice(0, length), FontResolver.bizn(StringTable2.Lookup(-2076937034))))
                        {
                            var position = this.Position();
                            this.Position(position - 1);
                            length = 0;
                            depth = 0;
                            ch = -1;
                        }
                    }
                        break;
                }
                // ch is -1 for the closing ')', for a line continuation, for an escape with no
                // octal digits and after the marker case, so none of these are stored; chars
                // beyond the buffer length are read but dropped.
                if ((ch != -1) && (length < buffer.Length()))
                {
                    buffer[length++] = (char)ch;
                }
            }
            var tokenValue = buffer.Slice(0, length).ToString();

            // Escaped and nested parentheses stay in the value; only the outer pair is removed.
            this.currentObject = new BomString(tokenValue);
        }
    }

    private int ReadEscape()
    {
        // The byte after the backslash picks the escape, and the escape itself is consumed here.
        var ch = (char)this.GetSource().zrv();
        switch (ch)
        {
            case '\r':
                    return this.SkipLineFeed();
            // A backslash followed by a line break is a continuation and contributes no char.
            case '\n':
                    return -1;
            case 'n':
                    return '\n';
            case 'r':
                    return '\r';
            case 't':
                    return '\t';
            case 'b':
                    return '\b';
            case 'f':
                    return '\f';
            case '(':
                    return '(';
            case ')':
                    return ')';
            case '\\':
                    return '\\';
            default:
                // Any other byte goes to octal parsing, which steps back so this byte is read
                // again as a possible digit.
                return this.ReadOctalEscape();
        }
    }

    /// <summary>Skips a line feed that follows a carriage return.</summary>
    /// <returns>Always <c>-1</c>.</returns>
    private int SkipLineFeed()
    {
        // Consumes the \n of a \r\n pair only when it comes next, so a lone \r also works as a
        // continuation.
        if (this.GetSource().etwx('\n'))
        {
            var position = this.Position();
            this.Position(position + 1);
        }
        return -1;
    }

    private int ReadOctalEscape()
    {
        var position = this.Position();
        this.Position(position - 1);
        return this.ReadOctalDigits();
    }

    private int ReadOctalDigits()
    {
        // The pattern is rebuilt on each call and tested against one char at a time.
        var octalChar = new Regex(StringTable2.Lookup(-2077025089));
        byte count = 0;
        var stringBuffer = new StringBuilder();
        // Reads up to three matching chars; the first non-matching char is stepped back over, so
        // the string loop reads it next.
        while (count < 3)
        {
            var ch = (char)this.GetSource().zrv();
            if (octalChar.Match(ch.ToString()).Success)
            {
                stringBuffer.Append(ch);
                count++;
            }
            else
            {
                var position = this.Position();
                this.Position(position - 1);
                break;
            }
        }
        if (count > 0)
        {
            return CodeConverter.afdt(short.Parse(stringBuffer.ToString()));
        }
        // No digits matched, and the caller stores nothing.
        return -1;
    }

    private void ReadLessThan()
    {
        // A second '<' opens a dictionary; otherwise the byte is stepped back so ParseHexString
        // begins at the first hex digit.
        if ((ushort)this.GetSource().etxc() == '<')
        {
            this.SetState(ChoiceSetFive.DictionaryStart);
        }
        else
        {
            this.SetState(ChoiceSetFive.HexString);
            this.GetSource().etwx(this.GetSource().etwx() - 1);
        }
        this.currentObject = null;
    }

    private void ParseHexString()
    {
        if (this.GetState() != ChoiceSetFive.HexString)
        {
            throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2077025109), this.GetState()));
        }

        // Two hex digits form one char; whitespace inside the string is skipped.
        var ch = (char)this.GetSource().etxc();
        var sb = new StringBuilder();
        var sbHex = new StringBuilder();
        var highBits = true;
        // Digits pair up across whitespace: <4 1 42> yields 'A' then 'B', from 0x41 and 0x42.
        while (ch != '>')
        {
            if (char.IsWhiteSpace(ch))
            {
                // Whitespace between digits carries no value.
            }
            else if (highBits)
            {
                sbHex.Append(ch);
                highBits = false;
            }
            else
            {
                sbHex.Append(ch);
                var value = byte.Parse(sbHex.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                // Clears both digits so the next pair starts empty.
                sbHex.Remove(0, 2);
                highBits = true;
                sb.Append((char)value);
            }
            // Checked after every char so an unterminated string throws instead of looping; inside
            // an array the depth is reduced first.
            if (this.GetSource().zrt())
            {
                if (this.IsNested())
                {
                    this.nestingDepth--;
                }
                throw new InvalidOperationException(StringTable2.Lookup(-2077025030));
            }
            ch = (char)this.GetSource().etxc();
        }
        // An odd final digit is padded with 0, so <4> yields 0x40.
        if (!highBits)
        {
            sbHex.Append(0);
            var value = byte.Parse(sbHex.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
            sb.Append((char)value);
        }
        this.currentObject = new BomString(sb.ToString());
    }

    private void ReadGreaterThan()
    {
        // A second '>' closes a dictionary; a lone '>' is Invalid, since hex strings consume their
        // own closing '>'.
        if (this.GetSource().etwx('>'))
        {
            this.SetState(ChoiceSetFive.DictionaryEnd);
            // Moves past the second '>' only when another byte follows it.
            if ((this.GetSource().etwx() + 1) < this.GetSource().aaho())
            {
                var position = this.Position();
                this.Position(position + 1);
            }
        }
        else
        {
            this.SetState(ChoiceSetFive.Invalid);
        }
        this.currentObject = null;
    }

    private void ReadS()
    {
        // The first letter is already consumed, so both keyword tests start at the byte after it.
        if (this.GetSource().etwx(StringTable2.Lookup(-2077024449), true, false))
        {
            // Advances a fixed 8 bytes for this keyword, while the stream branch skips by the
            // length of its own token.
            this.Position(this.Position() + 8);
            this.SetState(ChoiceSetFive.StartXref);
        }
        else if (this.GetSource().etwx(StringTable2.Lookup(-2077024472), true, false))
        {
            this.SkipToken(StringTable2.Lookup(-2077024472));
            // The body is read later by CompleteObject, and SkipToken leaves the position at its
            // first byte.
            this.SetState(ChoiceSetFive.Stream);
        }
        else
        {
            // No keyword matched: the byte is stepped back so it can be read again, and the token
            // is Invalid.
            var position = this.Position();
            this.Position(position - 1);
            this.SetState(ChoiceSetFive.Invalid);
        }
        this.currentObject = null;
    }

    private void ParseStream()
    {
        var memoryStream = new MemoryStream();
        // Copies bytes until end of input or an 'e' that starts the end marker; that 'e' is not
        // copied into the body.
        while (!this.GetSource().zrt())
        {
            var ch = this.GetSource().zrv();
            if (ch == -1 || 
                ((char)ch == 'e' && this.GetSource().etwx(StringTable2.Lookup(-2077024476), true, false)))
                break;

            memoryStream.WriteByte((byte)ch);
        }

        // Skips the remaining 8 bytes of the end marker.
        this.Position(this.Position() + 8);

        // Rewound so the consumer reads the body from its first byte.
        memoryStream.Position = 0;

        this.currentObject = new TrimmingStream(memoryStream, this.resolver);
    }

    private void SkipToken(string parsingToken)
    {
        // Skips the token, then any spaces, then one optional CR and one optional LF, so both \r\n
        // and \n line ends after the keyword are consumed.
        this.Position(this.Position() + parsingToken.Length);
        while (this.GetSource().etwx(' '))
        {
            var position1 = this.Position();
            this.Position(position1 + 1);
        }
        if (this.GetSource().etwx('\r'))
        {
            var position = this.Position();
            this.Position(position + 1);
        }
        if (this.GetSource().etwx('\n'))
        {
            var position = this.Position();
            this.Position(position + 1);
        }
    }

    private void ReadE()
    {
        var parsingToken = StringTable2.Lookup(-2077024427);
        // On a match the position moves by the token's length; otherwise the byte is stepped back
        // and the token is Invalid.
        if (this.GetSource().etwx(parsingToken, true, false))
        {
            this.SetState(ChoiceSetFive.EndObject);
            this.Position(this.Position() + parsingToken.Length);
        }
        else
        {
            var position = this.Position();
            this.Position(position - 1);
            this.SetState(ChoiceSetFive.Invalid);
        }
        this.currentObject = null;
    }

    private void ReadX()
    {
        // On a match the position moves a fixed 3 bytes; otherwise the token is Invalid with the
        // byte stepped back.
        if (this.GetSource().etwx(StringTable2.Lookup(-2077024447), true, false))
        {
            this.SetState(ChoiceSetFive.Xref);
            this.Position(this.Position() + 3);
        }
        else
        {
            var position = this.Position();
            this.Position(position - 1);
            this.SetState(ChoiceSetFive.Invalid);
        }
        this.currentObject = null;
    }

    private void ReadT()
    {
        // The trailer test runs first, and the true test runs only when it fails.
        if (this.GetSource().etwx(StringTable2.Lookup(-2077024385), true, false))
        {
            this.SetState(ChoiceSetFive.Trailer);
            this.currentObject = null;
            this.Position(this.Position() + 6);
            return;
        }

        if (this.GetSource().etwx(StringTable2.Lookup(-2077024406), true, false))
        {
            // Sets Boolean rather than TrueLiteral and stores a ready BoolWrapper, so
            // GetCurrentObject returns it without CompleteObject.
            this.SetState(ChoiceSetFive.Boolean);
            this.currentObject = new BoolWrapper(true);
            this.Position(this.Position() + 3);
            return;
        }

        var position = this.Position();
        this.Position(position - 1);
        this.SetState(ChoiceSetFive.Invalid);
        this.currentObject = null;
    }

    private void ReadF()
    {
        var parsingToken = StringTable2.Lookup(-2077024416);
        // Sets Boolean with a false BoolWrapper on a match, the same state ReadT uses for true.
        if (this.GetSource().etwx(parsingToken, true, false))
        {
            this.SetState(ChoiceSetFive.Boolean);
            this.currentObject = new BoolWrapper(false);
            this.Position(this.Position() + parsingToken.Length);
            return;
        }

        // Unlike the other keyword readers, a failed match does not step back, so the position
        // stays after the first byte.
        this.SetState(ChoiceSetFive.MalformedFalse);
        this.currentObject = null;
    }

    private void ReadN()
    {
        var parsingToken = StringTable2.Lookup(-2077024355);
        // A match stores a ready PdfNull object and skips the token's length.
        if (this.GetSource().etwx(parsingToken, true, false))
        {
            this.SetState(ChoiceSetFive.Null);
            this.currentObject = new PdfNull();
            this.Position(this.Position() + parsingToken.Length);
            return;
        } 

        // As in ReadF, a failed match does not step back, and no object is stored.
        this.SetState(ChoiceSetFive.MalformedNull);
        this.currentObject = null;
    }

    /// <summary>
    /// Check if parser is currently inside some array.
    /// </summary>
    private bool IsNested() { return (this.nestingDepth > 0); }

    #endregion
}
