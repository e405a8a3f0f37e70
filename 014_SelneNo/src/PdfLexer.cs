/*
 * Splits a PostScript-style byte stream into tokens returned as strings. The tokens are names,
 * numbers and keywords, brackets, dictionary markers, literal, hex and Ascii85 strings,
 * procedures, and 4-byte binary reals. ReadObject clears the one shared token buffer, skips
 * whitespace and comments, appends the first byte, and dispatches on it to helpers that keep
 * appending to that buffer. Helpers that stop at a delimiter push it back with RewindBy, so the
 * next ReadObject starts on it. ReadLineBytes and SkipToContent read the same stream outside this
 * token scheme.
 */
using System;
using System.Linq;
using System.Text;
/**
 * <p>This class represents a PostScript parser.</p>
 */
internal sealed class PdfLexer : BaseTokenReader
{
    /// <summary>
    /// Every constructor wraps its input as a stream for the base reader; the string form first
    /// goes through AsciiBytes.sty.
    /// </summary>
    public PdfLexer(string file): this(AsciiBytes.sty(file))
    {
    }
        /// <summary>
        /// Holds the token being built. ReadObject clears it, so it belongs to one token at a time
        /// and each call replaces the previous content.
        /// </summary>
        private readonly ByteBuffer tokenBuffer = new ByteBuffer(512);
    public PdfLexer(byte[] a) : base(new ByteArrayStream2(a))
    {
    }
    public PdfLexer(ByteText a) : base(new PositionOffsetStream(a))
    {
    }
    public PdfLexer(System.IO.Stream a) : base(a)
    {
    }
    private static System.Exception CreateUnexpectedEndException()
    {
        return new System.ArgumentException(StringTable.GetString(1522702509));
    }
    public string ReadObject()
    {
        ByteBuffer builder = tokenBuffer;
        builder.Clear();
        int c = SkipWhitespaceAndComments();
        // The first byte is appended before dispatch because ReadDelimited reads its opening
        // character back from position 0 of the buffer.
        builder.AppendByte(c);
        switch (c)
        {
            case -1:
                {
                    // EOF
                    return null;
                }

            case '/':
                {
                    // immediately literal, e.g. /FontName
                    c = ReadByte();
                    // The byte after '/' is taken even when it is whitespace or a delimiter, so
                    // '/' never forms a token alone. ReadKeyword then adds bytes up to the next
                    // whitespace or delimiter.
                    builder.AppendByte(c);
                    if (c == -1)
                    {
                        throw CreateUnexpectedEndException();
                    }
                    return ReadKeyword();
                }

            case '<':
                {
                    // hex string or dict
                    return ReadAngleToken();
                }

            // Array brackets are one-byte tokens. A closing ')' or '}' has no case here and falls
            // through to ReadKeyword.
            case '[':
            case ']':
                {
                    return builder.ToString();
                }

            case '>':
                {
                    c = ReadByte();
                    builder.AppendByte(c);
                    if (c < 0)
                    {
                        throw CreateUnexpectedEndException();
                    }
                    // A second '>' closes a dictionary. Any other byte stays joined to the '>' and
                    // is read on as a keyword.
                    if (c != '>')
                    {
                        return ReadKeyword();
                    }
                    return builder.ToString();
                }

            case '(':
            case '{':
                {
                    // literal string or procedure
                    return ReadDelimited();
                }

            default:
                {
                    // keyword or number
                }

                break;
        }
        // Bytes above 127 start a binary real. ReadBinaryReal builds its own string, so the byte
        // appended above is not part of the result.
        if (c > 127)
        {
            return ReadBinaryReal(c);
        }
        else
        {
            return ReadKeyword();
        }
    }
    /// <summary>
    /// Copies one line into a, starting at offset i, and returns its length without the line break.
    /// Leading CR and LF bytes are skipped, and a CR LF pair counts as one break. After a lone CR
    /// the following byte is rewound so it is read again. The caller must give a enough room; the
    /// result is 0 when only line breaks or nothing remain.
    /// </summary>
    public int ReadLineBytes(byte[] a, int i)
    {
        int c = 0;
        int n;
        // leading line breaks are skipped
        do
        {
            n = ReadByte();
        }
        while (n == '\r' || n == '\n');
        while (n != -1 && n != '\r' && n != '\n')
        {
            a[i + c++] = (byte)n;
            n = ReadByte();
        }
        if (n == '\r')
        {
            n = ReadByte();
            if (n != '\n' && n != -1)
            {
                RewindBy(1);
            }
        }
        return c;
    }
    /// <summary>
    /// Consumes whitespace and rewinds one byte, so the next read starts on the first other byte.
    /// Unlike SkipWhitespaceAndComments, it does not treat '%' as a comment.
    /// </summary>
    public void SkipToContent()
    {
        int c;
        while ((c = ReadByte()) != -1)
        {
            // Whitespace characters are space (20hex), tab (09hex), carriage return (0Dhex),
            // line feed (0Ahex), form feed (0Chex), and null (00hex)
            switch (c)
            {
                case ' ':
                case 0:
                case '\t':
                case '\n':
                case '\f':
                case '\r':
                    break;

                default:
                    RewindBy(1);
                    return;
            }
        }
    }
    /**
     * Scans a token introduced with '<'. It could be a hex string or a dict start marker.
     */
    private string ReadAngleToken()
    {
        // The byte after '<' is appended first so every branch returns the full token text, such
        // as '<<', '<>', or a hex string.
        int c = ReadByte();
        tokenBuffer.AppendByte(c);
        switch (c)
        {
            case '<':
                {
                    // dict start
                    return tokenBuffer.ToString();
                }

            case '~':
                {
                    // The '~' is already in the buffer, so ReadAscii85Content looks only for the
                    // closing '~>'.
                    return ReadAscii85String();
                }

            case -1:
                {
                    // premature EOF
                    throw CreateUnexpectedEndException();
                }

            case '>':
                {
                    // empty hex string
                    return tokenBuffer.ToString();
                }

            default:
                {
                    // hex string
                    return ReadDelimited();
                }
        }
    }
    /**
     * Scans an Ascii85 string up to its end marker.
     */
    private string ReadAscii85String()
    {
        ReadAscii85Content();
        return tokenBuffer.ToString();
    }
    /// <summary>
    /// Appends bytes through the closing '~&gt;'. A '~' followed by anything but '&gt;' throws; end
    /// of input stops silently with what was read.
    /// </summary>
    private void ReadAscii85Content()
    {
        ByteBuffer builder = tokenBuffer;
        int v;
        while ((v = ReadByte()) != -1)
        {
            builder.AppendByte(v);
            if (v == '~')
            {
                // end of token
                v = ReadByte();
                if (v != '>')
                {
                    throw new System.ArgumentException(StringTable.GetString(1522702464));
                }
                builder.AppendByte(v);
                return;
            }
        }
    }
    /// <summary>
    /// Reads a bracketed token whose opener sits at buffer position 0, tracking depth in b. The
    /// same opener raises it and its closer lowers it, so (a(b)c) goes 1, 2, 1, 0 and ends at the
    /// last ')'. The flag named hex is set only for '{': there, nested '&lt;' and '(' parts are
    /// consumed whole by ReadNested so their brackets leave the depth alone. For '(', escapes go to
    /// ReadEscape. End of input returns null rather than throwing.
    /// </summary>
    private string ReadDelimited()
    {
        int v, b;
        char c;
        ByteBuffer builder = tokenBuffer;
        c = (char)(builder[0]);
        char endMarker = GetEndMarker(c);
        bool hex = (c == '{');
        bool lit = (c == '(');
        b = 1;
        do
        {
            v = ReadByte();
            if (v == -1)
            {
                return null;
            }
            builder.AppendByte(v);
            if (hex)
            {
                // procedures might contain embedded strings or dicts
                if (v == '<' || v == '(')
                {
                    ReadNested(v);
                    // In a do-while, continue jumps to the b > 0 test, so bytes handled by
                    // ReadNested or ReadEscape skip the depth check below.
                    continue;
                }
            }
            else if (lit && v == '\\')
            {
                // escape sequence, skip the next char
                ReadEscape();
                continue;
            }
            if (v == c)
            {
                b++;
            }
            else if (v == endMarker)
            {
                b--;
            }
        }
        while (b > 0);

        return builder.ToString();
    }
    /**
     * Skips whitespace and comments.
     *
     * @return the next byte, or -1 at the end
     */
    private int SkipWhitespaceAndComments()
    {
        // Returns the first byte that is neither whitespace nor inside a '%' comment, or -1 at end
        // of input.
        int v;
        while ((v = ReadByte()) != -1)
        {
            switch (v)
            {
                case -1:
                case 0:
                case '\t':
                case '\n':
                case '\r':
                case ' ':
                case '\f':
                    break;

                case '%':
                    {
                        // Found a comment, let's skip it.
                        SkipComment();
                        break;
                    }

                default:
                    return v;
            }
        }
        return v;
    }
    /// <summary>
    /// Consumes up to and including the line end. After a CR the next byte is read to absorb an LF;
    /// any other byte is stepped back over with RewindBy.
    /// </summary>
    private void SkipComment()
    {
        int v;
        while ((v = ReadByte()) != -1)
        {
            switch (v)
            {
                case '\n':
                    return;

                // LF, a new line, so the comment is done
                case '\r':
                    {
                        v = ReadByte();
                        if (v != '\n')
                        {
                            RewindBy(1);
                        }
                        return;
                    }

                default:
                    break;
            }
        }
    }
    /**
     * Eagerly consumes an escape sequence in a literal string _after_ the backslash.
     */
    private void ReadEscape()
    {
        ByteBuffer builder = tokenBuffer;
        // The caller has already appended the backslash; it is removed so only the decoded byte
        // stays.
        if (builder.PeekLast() == '\\')
        {
            builder.PopLast();
        }
        int c = ReadByte();
        switch (c)
        {
            case -1:
                throw CreateUnexpectedEndException();

            case 'n':
                builder.AppendByte('\n');
                return;

            case 'r':
                builder.AppendByte('\r');
                return;

            case 't':
                builder.AppendByte('\t');
                return;

            case 'b':
                builder.AppendByte('\b');
                return;

            case 'f':
                builder.AppendByte('\f');
                return;

            case '\\':
                builder.AppendByte('\\');
                return;

            case '(':
                builder.AppendByte('(');
                return;

            case ')':
                builder.AppendByte(')');
                return;

            case '0':
            case '1':
            case '2':
            case '3':
            case '4':
            case '5':
            case '6':
            case '7':
                {
                    // octal value
                    var octal = new StringBuilder(3);
                    // Up to three octal digits form one byte value, so \101 gives 65. With \7
                    // followed by x, the result is 7 and the x is rewound to be read again.
                    octal.Append(c - '0');
                    for (var i = 0; i < 2; i++)
                    {
                        c = ReadByte();
                        if (c >= '0' && c <= '7')
                        {
                            octal.Append(c - '0');
                        }
                        else
                        {
                            if (c == -1)
                            {
                                throw CreateUnexpectedEndException();
                            }
                            RewindBy(1);
                            break;
                        }
                    }
                    builder.AppendByte(Convert.ToInt32(octal.ToString(), 8));
                    return;
                }

            default:
                // PDFBOX-3594 - silently ignore invalid escaping
                break;
        }
        // Unknown escapes keep the character and drop the backslash, so \q becomes q.
        builder.AppendByte(c); return;
    }
    /// <summary>
    /// Appends to whatever the caller already put in the buffer. Whitespace ends the token and is
    /// consumed; a delimiter also ends it but is rewound so it starts the next token. End of input
    /// returns what was gathered.
    /// </summary>
    private string ReadKeyword()
    {
        ByteBuffer builder = tokenBuffer;
        int c;
        while ((c = ReadByte()) != -1)
        {
            switch (c)
            {
                case 0:
                case '\t':
                case '\n':
                case '\r':
                case ' ':
                case '\f':
                    // not #0, HT, LF, CR, SP, FF
                    return builder.ToString();

                case '%': case '(':
                case ')':
                case '/':
                case '<':
                case '>':
                case '[':
                case ']':
                case '{':
                case '}':
                    {
                        // `%` `(` `)` `/` `<` `>` `[` `]` `{` `}`
                        RewindBy(1);
                        return builder.ToString();
                    }

                default:
                    builder.AppendByte(c);
                    break;
            }
        }
        return builder.ToString();
    }
    /// <summary>
    /// Consumes a string or dictionary marker nested in a procedure; its opener v is already in the
    /// buffer. For '&lt;', the next byte decides: '&lt;&lt;' ends at once and leaves the dictionary
    /// body to the enclosing scan, '&lt;~' reads Ascii85 data, '&lt;&gt;' is empty, and anything
    /// else runs to '&gt;'. For '(', depth counting handles nested parentheses and escapes. End of
    /// input throws.
    /// </summary>
    private void ReadNested(int v)
    {
        int b, v2;
        char c = GetEndMarker(v);
        b = ReadByte();
        if (b == -1)
        {
            throw CreateUnexpectedEndException();
        }
        ByteBuffer builder = tokenBuffer;
        builder.AppendByte(b);
        bool lit = (v == '(');
        v2 = 1;
        if (v == '<')
        {
            if (b == '<')
            {
                // dict, we're done
                return;
            }
            else if (b == '~')
            {
                // ascii85, read until tilde greater-than
                ReadAscii85Content();
                return;
            }
            else if (b == c)
            {
                // empty hex string, we're done
                return;
            }
        }
        else
        {
            // The first byte is depth-checked before the loop, so an empty () ends without
            // entering it.
            if (b == v)
            {
                v2++;
            }
            else if (b == c)
            {
                v2--;
            }
            else if (lit && b == '\\')
            {
                // PDFBOX-3459 - also skip escapes for nested strings
                ReadEscape();
            }
        }
        while (v2 > 0)
        {
            b = ReadByte();
            if (b == -1)
            {
                throw new System.ArgumentException(StringTable.GetString(1522703207));
            }
            builder.AppendByte(b);
            if (lit && b == '\\')
            {
                // PDFBOX-3459 - also skip escapes for nested strings
                ReadEscape();
            }
            else if (b == v)
            {
                v2++;
            }
            else if (b == c)
            {
                v2--;
            }
        }
    }
    /**
     * Calculates the end of string marker from the begin of string marker.
     *
     * @param c begin of string
     * @return end of string
     */
    private static char GetEndMarker(int v)
    {
        char v10;
        // Only the three openers used by the scanners are mapped; any other value throws.
        switch (v)
        {
            case '(':
                v10 = ')';
                break;

            case '{':
                v10 = '}';
                break;

            case '<':
                v10 = '>';
                break;

            default:
                throw new System.NotSupportedException(string.Format(StringTable.GetString(1522703199), v));
        }
        return v10;
    }
    /**
     * Reads a binary encoded 32-bit real number.
     *
     * @param v the first value.
     * @return the number as text.
     */
    private string ReadBinaryReal(int v)
    {
        // Only lead bytes 0x8a and 0x8b are handled, each followed by four bytes of float; other
        // lead bytes above 127 throw.
        if (v == 0x8a || v == 0x8b)
        {
            byte[] b2 = new byte[4];
            for (int i = 0; (i) < (4); i++)
            {
                int r = ReadByte();
                if (r == -1)
                {
                    throw CreateUnexpectedEndException();
                }
                b2[(i)] = (byte)(r);
            }
            // BitConverter.ToSingle uses the machine's byte order. On a little-endian machine,
            // reversing makes 0x8a read big-endian and 0x8b read little-endian, so 3F 80 00 00
            // after 0x8a gives 1.
            if (v == 0x8a) // reverse big-endian read
            {
                System.Array.Reverse(b2);
            }
            var porwerValue = BitConverter.ToSingle(b2, 0);
            // float.ToString uses the current culture, so the decimal separator in the token can
            // differ between machines.
            return porwerValue.ToString();
        }
        throw new System.NotImplementedException(StringTable.GetString(1522703136));
    }
}
