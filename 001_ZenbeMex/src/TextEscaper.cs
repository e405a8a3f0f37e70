/*
 * Writes strings to a TextWriter with selected characters replaced by escape sequences, optionally
 * wrapped in a quote character. Three 128-entry tables mark which ASCII characters need escaping
 * for single-quoted, double-quoted and markup output, and the caller passes one of them together
 * with an EscapeMode. WriteEscaped first locates the first character that needs work and writes
 * the untouched prefix. It then copies unchanged stretches between escapes through a caller-owned,
 * pool-rented char buffer that it may replace.
 */
using System.IO;

/// <summary>
/// Contains helper methods to write escaped text represented as CLR strings to
/// a TextWriter (the base class of StreamWriter).
/// </summary>
internal static class TextEscaper
{
    /// <summary>
    /// Each table is indexed by character code, and true means escape; characters at 128 or above
    /// are decided by the mode instead.
    /// </summary>
    internal static readonly bool[] SingleQuoteEscapeTable;

    private static readonly bool[] doubleQuoteEscapeTable;

    private static readonly bool[] markupEscapeTable;

    static TextEscaper()
    {
        SingleQuoteEscapeTable = new bool[128];
        doubleQuoteEscapeTable = new bool[128];
        markupEscapeTable = new bool[128];
        // The explicit entries below 32 repeat codes the loop adds, so duplicates only set the
        // same flag twice; the backslash (92) is the one shared entry outside the control range.
        System.Collections.Generic.IList<char> controlChars = new System.Collections.Generic.List<char>
        {
            '\n', '\r', '\t', '\\', '\f', '\b'
        };
        for (int code = 0; code < 32; code++)
        {
            controlChars.Add((char) code);
        }

        foreach (char ch in controlChars)
        {
            SingleQuoteEscapeTable[ch] = true;
        }

        // Beyond the shared set, the single-quote table flags the apostrophe (39) and the
        // double-quote table flags the quotation mark (34).
        SingleQuoteEscapeTable[39] = true;
        foreach (char ch in controlChars)
        {
            doubleQuoteEscapeTable[ch] = true;
        }

        doubleQuoteEscapeTable[34] = true;
        foreach (char ch in controlChars)
        {
            markupEscapeTable[ch] = true;
        }

        // The markup table flags both quote characters plus <, > and &.
        char[] markupChars = {'"', '\'', '<', '>', '&'};
        foreach (char ch in markupChars)
        {
            markupEscapeTable[ch] = true;
        }
    }

    /// <summary>
    /// Writes the specified value to the current writer with optional characters escaped and optionally enclosed in the specified quotes.
    /// </summary>
    public static void WriteEscaped(System.IO.TextWriter writer, string value, char quoteChar, bool wrapInQuotes, bool[] escapeTable, EscapeMode mode, CharArrayPool pool, ref char[] buffer)
    {
        // buffer is passed by ref because it may be replaced by a larger rented array; the caller
        // must keep the latest one.
        if (wrapInQuotes)
        {
            writer.Write(quoteChar);
        }

        // Null and empty values write nothing, though the quotes are still written when requested.
        if (!string.IsNullOrEmpty(value))
        {
            // Example with the single-quote table: for 'ab\tc' this returns 2, so 'ab' is written
            // first, the tab's escape follows, start moves to 3, and the final 'c' is flushed
            // after the loop.
            int start = FindFirstEscapeIndex(value, escapeTable, mode);
            if (start == -1)
            {
                writer.Write(value);
            }
            else
            {
                // The escape-free prefix is copied through the buffer in a single write.
                if (start != 0)
                {
                    if (buffer == null || buffer.Length < start)
                    {
                        buffer = BufferHelper.Rent(pool, start, buffer);
                    }

                    value.CopyTo(0, buffer, 0, start);
                    writer.Write(buffer, 0, start);
                }

                for (int index = start; index < value.Length; index++)
                {
                    char ch = value[index];
                    // Characters at or above the table length always enter here. Outside AsciiOnly
                    // mode, any of them other than the three line separators gets a null escape
                    // and is later written as part of an unchanged stretch.
                    if (ch >= escapeTable.Length || escapeTable[ch])
                    {
                        string escape;
                        switch (ch)
                        {
                            case '\t':
                            {
                                escape = StringTable.GetString(1247189139);
                                break;
                            }

                            case '\n':
                            {
                                escape = StringTable.GetString(1247189130);
                                break;
                            }

                            case '\r':
                            {
                                escape = StringTable.GetString(1247189121);
                                break;
                            }

                            case '\f':
                            {
                                escape = StringTable.GetString(1247189112);
                                break;
                            }

                            case '\b':
                            {
                                escape = StringTable.GetString(1247189111);
                                break;
                            }

                            case '\\':
                            {
                                escape = StringTable.GetString(1247031642);
                                break;
                            }

                            case '\u0085':
                            {
                                escape = StringTable.GetString(1247189102);
                                break;
                            }

                            case '\u2028':
                            {
                                escape = StringTable.GetString(1247189081);
                                break;
                            }

                            case '\u2029':
                            {
                                escape = StringTable.GetString(1247189076);
                                break;
                            }

                            default:
                            {
                                // A character inside the table range, or any character in
                                // AsciiOnly mode, needs an escape. Quotes get their own escapes
                                // except in Html mode, and everything else, including '<', other
                                // control codes and quotes in Html mode, gets a six-character
                                // Unicode escape built in the buffer.
                                if (ch < escapeTable.Length || mode == EscapeMode.AsciiOnly)
                                {
                                    if (ch == '\'' && mode != EscapeMode.Html)
                                    {
                                        escape = StringTable.GetString(1247189063);
                                    }
                                    else if (ch == '"' && mode != EscapeMode.Html)
                                    {
                                        escape = StringTable.GetString(1247189054);
                                    }
                                    else
                                    {
                                        if (buffer == null || buffer.Length < 6)
                                        {
                                            buffer = BufferHelper.Rent(pool, 6, buffer);
                                        }

                                        // The escape text sits in buffer[0..6); the StringTable
                                        // value assigned next only serves as a marker, compared
                                        // below, that selects this case.
                                        UnicodeEscape.Write(ch, buffer);
                                        escape = StringTable.GetString(1247195661);
                                    }
                                }
                                else
                                {
                                    escape = null;
                                }

                                break;
                            }
                        }

                        if (escape != null)
                        {
                            bool isUnicodeEscape = StringHelper.EqualsOrdinal(escape, StringTable.GetString(1247195661));
                            if (index > start)
                            {
                                // When a Unicode escape fills the first six slots, the pending
                                // stretch is copied after them, so the buffer needs the stretch
                                // length plus six, and a replacement buffer keeps those six
                                // characters. Example: stretch 'abc' with a Unicode escape gives
                                // length 9 and offset 6, and buffer[6..9) is written.
                                int length = index - start + (isUnicodeEscape ? 6 : 0);
                                int offset = isUnicodeEscape ? 6 : 0;
                                if (buffer == null || buffer.Length < length)
                                {
                                    char[] newBuffer = BufferHelper.Rent(pool, length);
                                    if (isUnicodeEscape)
                                    {
                                        System.Array.Copy(buffer, newBuffer, 6);
                                    }

                                    BufferHelper.Return(pool, buffer);
                                    buffer = newBuffer;
                                }

                                value.CopyTo(start, buffer, offset, length - offset);
                                writer.Write(buffer, offset, length - offset);
                            }

                            // The escaped character is consumed, so the next unchanged stretch
                            // begins after it; the stretch was written first so the output keeps
                            // the input's order.
                            start = index + 1;
                            if (!isUnicodeEscape)
                            {
                                writer.Write(escape);
                            }
                            else
                            {
                                writer.Write(buffer, 0, 6);
                            }
                        }
                    }
                }

                // Text after the last escape, including non-ASCII characters passed through
                // unchanged, is flushed here.
                int remaining = value.Length - start;
                if (remaining > 0)
                {
                    if (buffer == null || buffer.Length < remaining)
                    {
                        buffer = BufferHelper.Rent(pool, remaining, buffer);
                    }

                    value.CopyTo(start, buffer, 0, remaining);
                    writer.Write(buffer, 0, remaining);
                }
            }
        }

        if (wrapInQuotes)
        {
            writer.Write(quoteChar);
        }
    }

    /// <summary>
    /// Finds index of first char that needs escaping. Returns -1 if none of found.
    /// </summary>
    private static int FindFirstEscapeIndex(string value, bool[] escapeTable, EscapeMode mode)
    {
        for (int index = 0; index != value.Length; index++)
        {
            char ch = value[index];
            if (ch < escapeTable.Length)
            {
                if (escapeTable[ch])
                {
                    return index;
                }
            }
            else
            {
                // In AsciiOnly mode every character above the table needs escaping; otherwise only
                // next line (U+0085), line separator (U+2028) and paragraph separator (U+2029) do.
                if (mode == EscapeMode.AsciiOnly)
                {
                    return index;
                }

                switch (ch)
                {
                    case '\u0085':
                    case '\u2028':
                    case '\u2029':
                    {
                        return index;
                    }
                }
            }
        }

        return -1;
    }
}
