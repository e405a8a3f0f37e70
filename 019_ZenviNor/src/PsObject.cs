/*
 * Holds one token, a token type plus a value, and reads such tokens one at a time from a
 * ByteReader2. Parse dispatches on the first character. The forms it handles are parenthesized
 * literal strings, list brackets, doubled-angle dictionary delimiters, slash names, numbers, four-
 * or five-letter booleans and whitespace runs. Names, numbers and the first boolean form stop
 * before the character that ends them and leave it unread. Any exception other than ParseException
 * raised while parsing is wrapped in a ParseException carrying the first character and the reader.
 */
using System;

[StringValue]
internal sealed class PsObject {
    private object value;
    private EncodingToken tokenType;

    /// <summary>
    /// Raw bytes, such as a literal string's content, are tagged Binary.
    /// </summary>
    public PsObject(byte[] data) {
        SetTokenType(EncodingToken.Binary);
        SetValue(data);
    }

    public PsObject(EncodingToken tokenType, object value) {
        SetTokenType(tokenType);
        SetValue(value);
    }

    /// <summary>
    /// Decided by token type alone, not by the stored value: Boolean, Binary, Double and Integer
    /// give true, and every other type gives false.
    /// </summary>
    public bool IsTrue() {
        EncodingToken type = GetTokenType();
        return type == EncodingToken.Boolean
            || type == EncodingToken.Binary
            || type == EncodingToken.Double
            || type == EncodingToken.Integer;
    }

    public object GetValue() {
        return value;
    }

    public void SetValue(object value) {
        this.value = value;
    }

    public EncodingToken GetTokenType() {
        return tokenType;
    }

    public void SetTokenType(EncodingToken tokenType) {
        this.tokenType = tokenType;
    }

    /// <summary>
    /// Reads up to the closing ')' (41); the opening '(' has already been consumed by the caller.
    /// Each byte is held back one step so that a '\' (92) directly before ')' can be dropped while
    /// the ')' is kept as data. Example: bytes a, \, ), b, ) yield "a)b". Other backslash pairs
    /// pass through unchanged.
    /// </summary>
    public static byte[] ReadLiteralString(ByteReader2 reader) {
        System.IO.MemoryStream buffer = new System.IO.MemoryStream(128);
        byte current = 0;
        byte previous = 0;
        bool hasPrevious = false;

        while (reader.HasRemaining()) {
            current = reader.ReadByte();

            if (current == 41) {
                if (hasPrevious && previous == 92) {
                    previous = 0;
                    hasPrevious = false;
                } else {
                    if (hasPrevious) {
                        buffer.WriteByte(previous);
                    }
                    return buffer.ToArray();
                }
            }

            if (hasPrevious) {
                buffer.WriteByte(previous);
            }

            previous = current;
            hasPrevious = true;
        }

        // Reaching the end of input before an unescaped ')' throws.
        throw new ParseException(ResourceStrings2.GetString(-923777011));
    }

    public static PsObject Parse(ByteReader2 reader) {
        // Returns null rather than a token at the end of input.
        if (!reader.HasRemaining()) {
            return null;
        }

        char first = reader.ReadChar();

        try {
            switch (first) {
            case '(':
                return new PsObject(ReadLiteralString(reader));

            case '[':
                // List delimiters keep the bracket character itself as their value.
                return new PsObject(EncodingToken.StartList, (object)first);

            case ']':
                return new PsObject(EncodingToken.EndList, (object)first);

            default:
                if (first == '<' || first == '>') {
                    // Dictionary delimiters must be doubled; a single angle followed by any other
                    // character throws, with both characters in the message.
                    char second = reader.ReadChar();

                    if (second != first) {
                        throw new ParseException(string.Concat(ResourceStrings2.GetString(-923776576), first.ToString(), second.ToString()), reader);
                    }

                    if (first == '<') {
                        return new PsObject(EncodingToken.StartDict, (object)ResourceStrings2.GetString(-923439760));
                    }

                    return new PsObject(EncodingToken.EndDict, (object)ResourceStrings2.GetString(-923439801));
                }

                // A name runs until whitespace or one of "[]<>/", and that delimiter is left
                // unread. If the input ends first, the name read so far is returned.
                if (first == '/') {
                    System.Text.StringBuilder name = new System.Text.StringBuilder(40);

                    while (reader.HasRemaining()) {
                        ushort peeked = (ushort)reader.PeekByte();
                        char next = (char)peeked;

                        if (char.IsWhiteSpace(next)
                            || next == '\n'
                            || next == '['
                            || next == ']'
                            || next == '<'
                            || next == '>'
                            || next == '/') {
                            return new PsObject(EncodingToken.MapKey, (object)name.ToString());
                        }

                        name.Append(reader.ReadChar());
                    }

                    return new PsObject(EncodingToken.MapKey, (object)name.ToString());
                }

                // The loop stops only at whitespace, ']', '>' or the end of the input.
                if (char.IsDigit(first) || first == '-' || first == '.') {
                    System.Text.StringBuilder number = new System.Text.StringBuilder(40);
                    number.Append(first);

                    while (true) {
                        // At end of input a space is used in place of the next character, so the
                        // number read so far is completed instead of failing.
                        char next = reader.HasRemaining() ? (char)reader.PeekByte() : ' ';

                        if (char.IsWhiteSpace(next) || next == '\n' || next == ']' || next == '>') {
                            string text = number.ToString();

                            // Whether the text parses as a double or an int depends on whether it
                            // contains a resource-defined marker. In the double branch, text
                            // matching two further resource strings loses its last two characters
                            // before parsing.
                            if (text.Contains(ResourceStrings2.GetString(-923333581))) {
                                if (text.ToLower().Contains(ResourceStrings2.GetString(-923454877)) && text.EndsWith(ResourceStrings2.GetString(-923327097))) {
                                    text = text.Substring(0, text.Length - 2);
                                }

                                // Uses the invariant culture, so the result does not depend on the
                                // thread's locale; sign, decimal point, thousands separators and
                                // exponent are accepted.
                                return new PsObject(EncodingToken.Double, (object)double.Parse(text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowExponent, (System.IFormatProvider)System.Globalization.NumberFormatInfo.InvariantInfo));
                            }

                            // Text that an int cannot hold, or a lone '-', makes int.Parse throw,
                            // and the outer catch turns that into a ParseException.
                            return new PsObject(EncodingToken.Integer, (object)int.Parse(text, System.Globalization.NumberStyles.Integer, (System.IFormatProvider)System.Globalization.NumberFormatInfo.InvariantInfo));
                        }

                        if (char.IsDigit(first) || first == '-' || first == '.') {
                            number.Append(reader.ReadChar());
                        } else {
                            throw new ParseException(string.Concat(ResourceStrings2.GetString(-923776603), number.ToString(), next.ToString()), reader);
                        }
                    }
                }

                if (first == 't' || first == 'T' || first == 'f' || first == 'F') {
                    string firstText = first.ToString();

                    // Four characters are read in all, then a fifth is peeked. A match on the
                    // first word yields a true token and leaves the peeked character unread. A
                    // match on the second word yields false only when the peeked character is 'e'
                    // or 'E', which is then consumed.
                    char read = reader.ReadChar();
                    string secondText = read.ToString();

                    read = reader.ReadChar();
                    string thirdText = read.ToString();

                    read = reader.ReadChar();
                    string word = string.Concat(firstText, secondText, thirdText, read.ToString());

                    char following = (char)reader.PeekByte();

                    if (word.Equals(ResourceStrings2.GetString(-923311240), System.StringComparison.OrdinalIgnoreCase)) {
                        return new PsObject(EncodingToken.Boolean, (object)true);
                    }

                    if (word.Equals(ResourceStrings2.GetString(-923776622), System.StringComparison.OrdinalIgnoreCase)) {
                        if (following == 'e' || following == 'E') {
                            reader.ReadChar();
                            return new PsObject(EncodingToken.Boolean, (object)false);
                        }
                    }

                    // Any other word, or the second word without that fifth letter, throws with
                    // the word and the peeked character in the message.
                    throw new ParseException(string.Concat(ResourceStrings2.GetString(-923776665), word, following.ToString()), reader);
                }

                // NUL is accepted only as the first character of a run; after it, the loop
                // continues only on whitespace and '\n'.
                if (char.IsWhiteSpace(first) || first == '\n' || first == '\0') {
                    System.Text.StringBuilder whitespace = new System.Text.StringBuilder(40);
                    whitespace.Append(first);

                    while (reader.HasRemaining()) {
                        char next = (char)reader.PeekByte();

                        if (!char.IsWhiteSpace(next) && next != '\n') {
                            break;
                        }

                        whitespace.Append(reader.ReadChar());
                    }

                    return new PsObject(EncodingToken.Whitespace, (object)whitespace.ToString());
                }

                throw new ParseException(string.Concat(ResourceStrings2.GetString(-923776576), first.ToString()), reader);
            }
        } catch (ParseException) {
            throw;
        } catch (System.Exception exception) {
            throw new ParseException(string.Concat(ResourceStrings2.GetString(-923776700), first.ToString()), reader, exception);
        }
    }

    /// <summary>
    /// Concatenates a resource prefix, the token type name, a resource separator and the value. Int
    /// and double values are formatted with the invariant culture, and a null value adds nothing.
    /// </summary>
    public override string ToString() {
        if (GetValue() is int) {
            string prefix = ResourceStrings2.GetString(-923333573);
            string typeText = GetTokenType().ToString();
            string separator = ResourceStrings2.GetString(-923776727);
            int number = (int)GetValue();
            return prefix + typeText + separator + number.ToString((System.IFormatProvider)System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        if (GetValue() is double) {
            string prefix = ResourceStrings2.GetString(-923333573);
            EncodingToken type = GetTokenType();
            return prefix + type.ToString() + ResourceStrings2.GetString(-923776727) + ((double)GetValue()).ToString((System.IFormatProvider)System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        string text = ResourceStrings2.GetString(-923333573);
        EncodingToken tokenType = GetTokenType();

        return text + tokenType.ToString() + ResourceStrings2.GetString(-923776727) + GetValue()?.ToString();
    }
}
