/*
 * Splits a byte stream into PostScript-style tokens and returns each one as text. ReadValue skips
 * whitespace and % comments, puts the first byte in the shared buffer, then picks a reader by that
 * byte: ReadRegular for names and numbers, ReadBalanced for (), {} and hex <> runs,
 * ReadAfterLessThan for the '<' forms and ReadBinaryNumber for bytes above 127. The helpers only
 * append to the buffer that ReadValue cleared, and ReadBalanced reads its opener from buffer[0],
 * so they work only inside a ReadValue call. ReadNormalizedLines and SkipWhitespace read raw bytes
 * on their own and do not touch the buffer.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Reads PostScript-like tokens from a stream.
/// </summary>
internal sealed class TokenReader : SeekableStreamWrapper
{
    /// <summary>
    /// Holds the text of the token being read; every reader appends to it, and the returned string
    /// is made from it with ToString.
    /// </summary>
    private readonly CharBuffer buffer = new CharBuffer(512);

    /// <summary>
    /// Initializes a new instance of the <see cref="TokenReader"/> class.
    /// </summary>
    /// <param name="data">The data.</param>
    public TokenReader(byte[] data)
        : base(new ByteArrayStream3(data))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TokenReader"/> class.
    /// </summary>
    /// <param name="segment">The byte segment.</param>
    public TokenReader(ByteSegment2 segment)
        : base(new SegmentStream(segment))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TokenReader"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public TokenReader(Stream stream)
        : base(stream)
    {
    }

    /// <summary>
    /// Returned, not thrown, so callers write "throw CreateInvalidDataException()"; it is used
    /// where the stream ends inside a token.
    /// </summary>
    private static Exception CreateInvalidDataException()
    {
        return new ArgumentException(StringDecoder.DecodeString(312984329));
    }

    /// <summary>
    /// Reads the next token.
    /// </summary>
    /// <returns>The token text, or null at the end of the stream.</returns>
    public string ReadValue()
    {
        CharBuffer buffer = this.buffer;
        buffer.Clear();
        int value = ReadFirstSignificantByte();
        // The first byte is stored before the switch because ReadBalanced takes its opening
        // character from buffer[0]; at end of stream -1 is stored but the next case returns null
        // without using it.
        buffer.Append(value);

        switch (value)
        {
            case -1:
                return null;
            // The byte after '/' is appended before ReadRegular runs, so even a delimiter is kept
            // there: "//x " gives "//x" and "/Name " gives "/Name".
            case '/':
                value = ReadByte();
                buffer.Append(value);
                if (value < 0)
                {
                    throw CreateInvalidDataException();
                }

                return ReadRegular();
            case '<':
                return ReadAfterLessThan();
            case '(':
            case '{':
                return ReadBalanced();
            case '[':
            case ']':
                return buffer.ToString();
            // Only ">>" is returned as a two-character token; any other second byte stays in the
            // buffer and ReadRegular goes on from there.
            case '>':
                value = ReadByte();
                buffer.Append(value);
                if (value < 0)
                {
                    throw CreateInvalidDataException();
                }

                if (value != '>')
                {
                    return ReadRegular();
                }

                return buffer.ToString();
            // Bytes above 127 start binary-encoded tokens; ReadBinaryNumber accepts only 138 and
            // 139.
            default:
                if (value > 127)
                {
                    return ReadBinaryNumber(value);
                }

                return ReadRegular();
        }
    }

    /// <summary>
    /// Reads one line into the buffer, skipping leading line breaks.
    /// </summary>
    /// <param name="data">The target buffer.</param>
    /// <param name="offset">The offset in the target buffer.</param>
    /// <returns>The number of bytes read.</returns>
    public int ReadNormalizedLines(byte[] data, int offset)
    {
        // No bounds check is made on data, so the caller must size it for the longest line.
        // Example: "\r\nab\r\ncd" yields "ab" (returns 2) and a second call yields "cd"; only line
        // breaks returns 0.
        int count = 0;
        int value;

        while ((value = ReadByte()) != -1)
        {
            if (value != '\r' && value != '\n')
            {
                data[offset + count++] = (byte)value;
                break;
            }
        }

        while ((value = ReadByte()) != -1)
        {
            if (value == '\r')
            {
                value = ReadByte();
                // A lone CR ends the line too; the byte after it is handed to G0dnitsSMEodbL(1)
                // unless it is LF or end of stream.
                if (value != '\n' && value != -1)
                {
                    G0dnitsSMEodbL(1);
                }

                break;
            }

            if (value == '\n')
            {
                break;
            }

            data[offset + count++] = (byte)value;
        }

        return count;
    }

    /// <summary>
    /// Skips whitespace bytes.
    /// </summary>
    public void SkipWhitespace()
    {
        int value;
        while ((value = ReadByte()) != -1)
        {
            // NUL, tab, LF, FF, CR and space count as whitespace; unlike ReadFirstSignificantByte,
            // '%' is not skipped here.
            if (value != 0 && value != 9 && value != 10 && value != 12 && value != 13 && value != 32)
            {
                G0dnitsSMEodbL(1);
                return;
            }
        }
    }

    /// <summary>
    /// "&lt;&lt;" and the empty "&lt;&gt;" are returned as is, "&lt;~" reads up to "~&gt;", and
    /// anything else reads as a balanced '&lt;' ... '&gt;' run.
    /// </summary>
    private string ReadAfterLessThan()
    {
        // Examples: "<<" and "<>" are returned as they are, "<~...~>" goes to ReadAscii85, and
        // "<48656C>" goes to ReadBalanced with '<' as opener.
        int value = ReadByte();
        buffer.Append(value);
        if (value == -1)
        {
            throw CreateInvalidDataException();
        }

        if (value == '<' || value == '>')
        {
            return buffer.ToString();
        }

        if (value == '~')
        {
            return ReadAscii85();
        }

        return ReadBalanced();
    }

    private string ReadAscii85()
    {
        ReadAscii85Tail();
        return buffer.ToString();
    }

    /// <summary>
    /// Copies bytes until "~&gt;"; a '~' followed by anything else throws, and reaching end of
    /// stream before '~' ends the loop with no exception.
    /// </summary>
    private void ReadAscii85Tail()
    {
        CharBuffer buffer = this.buffer;
        int value;
        while ((value = ReadByte()) != -1)
        {
            buffer.Append(value);
            if (value == '~')
            {
                value = ReadByte();
                if (value != '>')
                {
                    throw new ArgumentException(StringDecoder.DecodeString(312984362));
                }

                buffer.Append(value);
                return;
            }
        }
    }

    /// <summary>
    /// Counts only the opener and its closer, so "(a(b)c)" goes depth 1, 2, 1, 0 and returns the
    /// whole run. Inside a procedure, strings and '&lt;' forms go to ReadNested so their brackets
    /// do not change the brace depth; inside a string, backslash escapes are decoded by ReadEscape,
    /// so "\)" does not close it.
    /// </summary>
    private string ReadBalanced()
    {
        CharBuffer buffer = this.buffer;
        char open = (char)buffer[0];
        char close = GetClosingChar(open);
        bool isProcedure = open == '{';
        bool isString = open == '(';
        int depth = 1;

        do
        {
            int value = ReadByte();
            if (value == -1)
            {
                throw CreateInvalidDataException();
            }

            buffer.Append(value);

            if (isProcedure && (value == '(' || value == '<'))
            {
                ReadNested(value);
                continue;
            }

            if (isString && value == '\\')
            {
                ReadEscape();
                continue;
            }

            if (value == open)
            {
                depth++;
            }
            else if (value == close)
            {
                depth--;
            }
        }
        while (depth > 0);

        return buffer.ToString();
    }

    private int ReadFirstSignificantByte()
    {
        // Returns -1 at end of stream; '%' starts a comment that is skipped to the end of its
        // line.
        int value;
        while ((value = ReadByte()) != -1)
        {
            switch (value)
            {
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32:
                    continue;
                case '%':
                    SkipComment();
                    continue;
                default:
                    return value;
            }
        }

        return value;
    }

    private void SkipComment()
    {
        int value;
        while ((value = ReadByte()) != -1)
        {
            if (value == '\n')
            {
                return;
            }

            // CR, LF or CRLF ends the comment; after a lone CR, G0dnitsSMEodbL(1) is called,
            // including when the next read is end of stream.
            if (value == '\r')
            {
                value = ReadByte();
                if (value != '\n')
                {
                    G0dnitsSMEodbL(1);
                }

                return;
            }
        }
    }

    private void ReadEscape()
    {
        CharBuffer buffer = this.buffer;
        // The caller has already appended the backslash; it is removed so only the decoded
        // character remains.
        if (buffer.PeekLast() == '\\')
        {
            buffer.Pop();
        }

        int value = ReadByte();
        if (value == -1)
        {
            throw CreateInvalidDataException();
        }

        // Up to three octal digits are read: "\101" gives digits "101", which Convert reads in
        // base 8 as 65. With "\7x", the 'x' stops the loop, G0dnitsSMEodbL(1) is called and 7 is
        // appended; end of stream among the digits throws.
        if (value >= '0' && value <= '7')
        {
            StringBuilder digits = new StringBuilder(3);
            digits.Append(value - '0');
            for (int i = 0; i < 2; i++)
            {
                value = ReadByte();
                if (value >= '0' && value <= '7')
                {
                    digits.Append(value - '0');
                }
                else
                {
                    if (value == -1)
                    {
                        throw CreateInvalidDataException();
                    }

                    G0dnitsSMEodbL(1);
                    break;
                }
            }

            buffer.Append(Convert.ToInt32(digits.ToString(), 8));
            return;
        }

        switch (value)
        {
            case 'n':
                buffer.Append(10);
                return;
            case 'r':
                buffer.Append(13);
                return;
            case 't':
                buffer.Append(9);
                return;
            case 'b':
                buffer.Append(8);
                return;
            case 'f':
                buffer.Append(12);
                return;
            case '\\':
                buffer.Append(92);
                return;
            // Any other escaped byte, such as '(' or ')', is appended as it is, without the
            // backslash.
            default:
                buffer.Append(value);
                return;
        }
    }

    /// <summary>
    /// Whitespace ends the token silently, while a delimiter ends it with a call to
    /// G0dnitsSMEodbL(1) first; "abc/def" yields "abc". End of stream returns what has been
    /// collected.
    /// </summary>
    private string ReadRegular()
    {
        CharBuffer buffer = this.buffer;
        int value;
        while ((value = ReadByte()) != -1)
        {
            switch (value)
            {
                case 0:
                case 9:
                case 10:
                case 12:
                case 13:
                case 32:
                    return buffer.ToString();
                case '%':
                case '(':
                case ')':
                case '/':
                case '<':
                case '>':
                case '[':
                case ']':
                case '{':
                case '}':
                    G0dnitsSMEodbL(1);
                    return buffer.ToString();
                default:
                    buffer.Append(value);
                    break;
            }
        }

        return buffer.ToString();
    }

    private void ReadNested(int open)
    {
        // Called from ReadBalanced after the opener, '(' or '<', has already been appended.
        char close = GetClosingChar(open);
        int value = ReadByte();
        if (value == -1)
        {
            throw CreateInvalidDataException();
        }

        CharBuffer buffer = this.buffer;
        buffer.Append(value);
        bool isString = open == '(';
        int depth = 1;

        // "<<" inside a procedure needs no matching close, "<~" ends at "~>", and "<>" is complete.
        if (open == '<')
        {
            if (value == '<')
            {
                return;
            }

            if (value == '~')
            {
                ReadAscii85Tail();
                return;
            }

            if (value == close)
            {
                return;
            }
        }
        else if (value == open)
        {
            depth++;
        }
        else if (value == close)
        {
            depth--;
        }
        else if (isString && value == '\\')
        {
            ReadEscape();
        }

        while (depth != 0)
        {
            value = ReadByte();
            if (value == -1)
            {
                // End of stream here throws with a message of its own, not the one from
                // CreateInvalidDataException.
                throw new ArgumentException(StringDecoder.DecodeString(312984271));
            }

            buffer.Append(value);
            if (isString && value == '\\')
            {
                ReadEscape();
            }
            else if (value == open)
            {
                depth++;
            }
            else if (value == close)
            {
                depth--;
            }
        }
    }

    /// <summary>
    /// The shown callers pass only '(', '{' or '&lt;'; any other value throws with the number
    /// formatted into the message.
    /// </summary>
    private static char GetClosingChar(int open)
    {
        switch (open)
        {
            case '(':
                return ')';
            case '{':
                return '}';
            case '<':
                return '>';
            default:
                throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312984279), open));
        }
    }

    private string ReadBinaryNumber(int type)
    {
        // BitConverter reads in the machine's byte order, so on a little-endian machine 139 reads
        // the four bytes as little-endian and 138, reversed first, as big-endian; any other type
        // byte throws.
        if (type == 138 || type == 139)
        {
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                bytes[i] = (byte)ReadByte();
            }

            if (type == 138)
            {
                Array.Reverse(bytes);
            }

            return BitConverter.ToSingle(bytes, 0).ToString();
        }

        throw new NotImplementedException(StringDecoder.DecodeString(312984202));
    }
}
