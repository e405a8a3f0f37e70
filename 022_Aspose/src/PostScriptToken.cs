/*
 * Holds one token of PostScript-style data as a kind plus a boxed value, and Parse reads the next
 * token from a ByteStreamReader. Parse picks the token type from the first character: literal
 * strings, list and dictionary brackets, map keys, numbers, booleans or whitespace runs. It peeks
 * where the following character belongs to the next token. Failures surface as
 * ImageFormatException5, and other exceptions are wrapped in it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// A single token read from PostScript-style data.
/// </summary>
internal sealed class PostScriptToken
{
    private object value;
    private PostScriptTokenKind kind;

    public PostScriptToken()
    {
    }

    public PostScriptToken(byte[] data)
    {
        this.SetKind(PostScriptTokenKind.Binary);
        this.SetValue(data);
    }

    public PostScriptToken(PostScriptTokenKind kind, object value)
    {
        this.SetKind(kind);
        this.SetValue(value);
    }

    /// <summary>
    /// Boolean, Binary, Double and Integer tokens count as scalars; list and dictionary markers,
    /// map keys and whitespace do not.
    /// </summary>
    public bool IsScalar()
    {
        return this.Kind() == PostScriptTokenKind.Boolean
            || this.Kind() == PostScriptTokenKind.Binary
            || this.Kind() == PostScriptTokenKind.Double
            || this.Kind() == PostScriptTokenKind.Integer;
    }

    public object Value()
    {
        return this.value;
    }

    public void SetValue(object value)
    {
        this.value = value;
    }

    public PostScriptTokenKind Kind()
    {
        return this.kind;
    }

    public void SetKind(PostScriptTokenKind kind)
    {
        this.kind = kind;
    }

    /// <summary>
    /// Reads a literal string up to its unescaped closing parenthesis.
    /// </summary>
    public static byte[] ReadLiteralString(ByteStreamReader reader)
    {
        // Expects Parse to have consumed the opening parenthesis already. A backslash is not kept
        // and makes the next byte literal, so the bytes a\)b) yield a)b. The first unescaped ')'
        // ends the string and is dropped, and running out of data first throws.
        MemoryStream buffer = new MemoryStream(128);
        bool escaped = false;
        while (reader.HasMore())
        {
            byte current = reader.ReadByte();
            char symbol = (char)current;
            if (escaped)
            {
                escaped = false;
            }
            else
            {
                if (symbol == ')')
                {
                    return buffer.ToArray();
                }

                escaped = symbol == '\\';
            }

            if (!escaped)
            {
                buffer.WriteByte(current);
            }
        }

        throw new ImageFormatException5(StringTable.DecodeString(2109652402));
    }

    /// <summary>
    /// Reads the next token, or returns null when no data is left.
    /// </summary>
    public static PostScriptToken Parse(ByteStreamReader reader)
    {
        if (!reader.HasMore())
        {
            return null;
        }

        char first = reader.ReadChar();
        try
        {
            switch (first)
            {
                case '(':
                    return new PostScriptToken(ReadLiteralString(reader));
                case '[':
                    // Bracket tokens carry the bracket character itself as their value.
                    return new PostScriptToken(PostScriptTokenKind.StartList, first);
                case ']':
                    return new PostScriptToken(PostScriptTokenKind.EndList, first);
            }

            // Angle brackets must come in pairs; a lone '<' or '>' followed by anything else
            // throws with both characters in the message.
            if (first == '<' || first == '>')
            {
                char second = reader.ReadChar();
                if (second != first)
                {
                    throw new ImageFormatException5(StringTable.DecodeString(2109652431) + first + second, reader);
                }

                if (first == '<')
                {
                    return new PostScriptToken(PostScriptTokenKind.StartDict, StringTable.DecodeString(2109652458));
                }

                return new PostScriptToken(PostScriptTokenKind.EndDict, StringTable.DecodeString(2109652243));
            }

            // A name ends before whitespace or a delimiter, and the delimiter stays in the stream
            // for the next token; if input runs out first, the name read so far is returned.
            if (first == '/')
            {
                // The leading '/' is not part of the key.
                StringBuilder name = new StringBuilder(40);
                while (reader.HasMore())
                {
                    char next = (char)reader.PeekByte();
                    if (char.IsWhiteSpace(next) || next == '\n' || next == '[' || next == ']' || next == '<' || next == '>' || next == '/')
                    {
                        return new PostScriptToken(PostScriptTokenKind.MapKey, name.ToString());
                    }

                    name.Append(reader.ReadChar());
                }

                return new PostScriptToken(PostScriptTokenKind.MapKey, name.ToString());
            }

            if (char.IsDigit(first) || first == '-' || first == '.')
            {
                StringBuilder number = new StringBuilder(40);
                number.Append(first);
                while (true)
                {
                    // End of data is treated as a space, so a number at the very end is still
                    // completed.
                    char next = reader.HasMore() ? (char)reader.PeekByte() : ' ';
                    // A number ends at whitespace, ']' or '>', which stays in the stream for the
                    // next token.
                    if (char.IsWhiteSpace(next) || next == '\n' || next == ']' || next == '>')
                    {
                        string text = number.ToString();
                        // Text containing the marker string is parsed as a double in invariant
                        // culture, after a two-character suffix is cut when both suffix checks
                        // match; all other text is parsed as an int.
                        if (text.Contains(StringTable.DecodeString(2109499737)))
                        {
                            if (text.ToLower().Contains(StringTable.DecodeString(2109493797)) && text.EndsWith(StringTable.DecodeString(2109595297)))
                            {
                                text = text.Substring(0, text.Length - 2);
                            }

                            return new PostScriptToken(
                                PostScriptTokenKind.Double,
                                double.Parse(text, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo));
                        }

                        // Text too large for an int, or a lone '-', makes int.Parse throw, and the
                        // catch below rewraps that as ImageFormatException5.
                        return new PostScriptToken(
                            PostScriptTokenKind.Integer,
                            int.Parse(text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo));
                    }

                    if (char.IsDigit(first) || first == '-' || first == '.')
                    {
                        number.Append(reader.ReadChar());
                    }
                    else
                    {
                        throw new ImageFormatException5(StringTable.DecodeString(2109652248) + number.ToString() + next, reader);
                    }
                }
            }

            if (first == 't' || first == 'T' || first == 'f' || first == 'F')
            {
                // Four characters are read in all. A match with the first word, ignoring case,
                // gives true at once. A match with the second gives false only if the next
                // character is 'e' or 'E', which is then consumed.
                string word = first.ToString()
                    + reader.ReadChar().ToString()
                    + reader.ReadChar().ToString()
                    + reader.ReadChar().ToString();
                char next = (char)reader.PeekByte();
                if (word.Equals(StringTable.DecodeString(2109504880), StringComparison.OrdinalIgnoreCase))
                {
                    return new PostScriptToken(PostScriptTokenKind.Boolean, true);
                }

                if (word.Equals(StringTable.DecodeString(2109652271), StringComparison.OrdinalIgnoreCase))
                {
                    if (next == 'e' || next == 'E')
                    {
                        reader.ReadChar();
                        return new PostScriptToken(PostScriptTokenKind.Boolean, false);
                    }
                }

                // Anything else starting with these letters throws, with the four characters and
                // the peeked one in the message.
                throw new ImageFormatException5(StringTable.DecodeString(2109652314) + word + next, reader);
            }

            // A zero byte can start a whitespace run, but later zeros do not extend it, since
            // char.IsWhiteSpace is false for them.
            if (char.IsWhiteSpace(first) || first == '\n' || first == 0)
            {
                StringBuilder whitespace = new StringBuilder(40);
                whitespace.Append(first);
                while (reader.HasMore())
                {
                    char next = (char)reader.PeekByte();
                    if (!char.IsWhiteSpace(next) && next != '\n')
                    {
                        break;
                    }

                    whitespace.Append(reader.ReadChar());
                }

                return new PostScriptToken(PostScriptTokenKind.Whitespace, whitespace.ToString());
            }

            throw new ImageFormatException5(StringTable.DecodeString(2109652431) + first, reader);
        }
        catch (ImageFormatException5)
        {
            // Errors already of the format exception type pass through unchanged; anything else,
            // such as a parse overflow, is wrapped with the first character and the reader.
            throw;
        }
        catch (Exception ex)
        {
            throw new ImageFormatException5(StringTable.DecodeString(2109652345) + first, reader, ex);
        }
    }

    public override string ToString()
    {
        // Int and double values are formatted with invariant culture so the text does not vary
        // with locale; other values use their default string conversion.
        if (this.Value() is int)
        {
            return StringTable.DecodeString(2109500800)
                + this.Kind()
                + StringTable.DecodeString(2109652100)
                + ((int)this.Value()).ToString(NumberFormatInfo.InvariantInfo);
        }

        if (this.Value() is double)
        {
            return StringTable.DecodeString(2109500800)
                + this.Kind()
                + StringTable.DecodeString(2109652100)
                + ((double)this.Value()).ToString(NumberFormatInfo.InvariantInfo);
        }

        return StringTable.DecodeString(2109500800)
            + this.Kind()
            + StringTable.DecodeString(2109652100)
            + this.Value();
    }
}
