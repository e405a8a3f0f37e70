/*
 * Escapes strings for output and reads date-time values from a token cursor. EscapeString selects
 * a character map and calls WriteEscaped, which uses FindFirstEscapeIndex to find where escaping
 * starts. It then streams unescaped runs and replacement text to the writer through one reusable
 * char buffer. The buffer is passed by ref, so a caller can keep it across calls. TryReadDateTime
 * pulls integers with TryReadInteger until an end-constructor token arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

internal static class StepStringCodec
{
    /// <summary>
    /// Maps are indexed by character code, and a true entry marks a character to escape; characters
    /// at or past a map's length follow separate rules in FindFirstEscapeIndex and WriteEscaped.
    /// </summary>
    internal static readonly bool[] DefaultCharMap;
    internal static readonly bool[] QuoteCharMap;
    internal static readonly bool[] StrictCharMap;

    /// <summary>
    /// EscapeHtml wins over the delimiter check; otherwise a double-quote delimiter gives
    /// QuoteCharMap and any other delimiter gives DefaultCharMap.
    /// </summary>
    public static bool[] SelectCharMap(EscapeMode mode, char quoteChar)
    {
        if (mode == EscapeMode.EscapeHtml)
        {
            return StrictCharMap;
        }

        if (quoteChar == '"')
        {
            return QuoteCharMap;
        }

        return DefaultCharMap;
    }

    public static void WriteEscaped(TextWriter writer, string value, char delimiter, bool appendDelimiters,
        bool[] charMap, EscapeMode mode, IArrayAccessor<char> pool, ref char[] buffer)
    {
        if (appendDelimiters)
        {
            writer.Write(delimiter);
        }

        // A null or empty value writes nothing between the delimiters.
        if (!StringHelpers.IsNullOrEmpty(value))
        {
            // lastWritePosition marks the start of text not yet written; -1 means no character
            // needs escaping, so the value is written whole.
            int lastWritePosition = FindFirstEscapeIndex(value, charMap, mode);
            if (lastWritePosition == -1)
            {
                writer.Write(value);
            }
            else
            {
                // The unescaped prefix before the first flagged character goes out through the
                // buffer, which is grown only when too small.
                if (lastWritePosition != 0)
                {
                    if (buffer == null || buffer.Length < lastWritePosition)
                    {
                        buffer = CharArrayHelper.TakeCharArray(pool, lastWritePosition, buffer);
                    }

                    value.CopyTo(0, buffer, 0, lastWritePosition);
                    writer.Write(buffer, 0, lastWritePosition);
                }

                int length;
                for (int index = lastWritePosition; index < value.Length; index++)
                {
                    char current = value[index];
                    // Unflagged characters inside the map stay in the pending run and are written
                    // later in one block.
                    if (current < charMap.Length && !charMap[current])
                    {
                        continue;
                    }

                    string escaped;
                    // Listed control and separator characters get a fixed replacement in every
                    // mode.
                    switch (current)
                    {
                        case '\t':
                            escaped = ResourceStrings2.GetString(-923329743);
                            break;
                        case '\n':
                            escaped = ResourceStrings2.GetString(-923329750);
                            break;
                        case '\r':
                            escaped = ResourceStrings2.GetString(-923329736);
                            break;
                        case '\f':
                            escaped = ResourceStrings2.GetString(-923305942);
                            break;
                        case '\b':
                            escaped = ResourceStrings2.GetString(-922958983);
                            break;
                        case '\\':
                            escaped = ResourceStrings2.GetString(-923707963);
                            break;
                        case '\u0085':
                            escaped = ResourceStrings2.GetString(-922959040);
                            break;
                        case '\u2028':
                            escaped = ResourceStrings2.GetString(-922959021);
                            break;
                        case '\u2029':
                            escaped = ResourceStrings2.GetString(-922959066);
                            break;
                        default:
                            // Other characters are escaped only when inside the map or in
                            // EscapeNonAscii mode. Quotes get their own replacement unless the
                            // mode is EscapeHtml. All other characters get a six-char unicode
                            // escape written into buffer slots 0 to 5, signalled by the marker
                            // string.
                            if (current < charMap.Length || mode == EscapeMode.EscapeNonAscii)
                            {
                                if (current == '\'' && mode != EscapeMode.EscapeHtml)
                                {
                                    escaped = ResourceStrings2.GetString(-922959063);
                                }
                                else if (current == '"' && mode != EscapeMode.EscapeHtml)
                                {
                                    escaped = ResourceStrings2.GetString(-922964412);
                                }
                                else
                                {
                                    if (buffer == null || buffer.Length < 6)
                                    {
                                        buffer = CharArrayHelper.TakeCharArray(pool, 6, buffer);
                                    }

                                    StringHelpers.WriteUnicodeEscape(current, buffer);
                                    escaped = ResourceStrings2.GetString(-923696180);
                                }
                            }
                            else
                            {
                                // Outside EscapeNonAscii, characters past the map other than the
                                // listed separators stay unchanged in the pending run.
                                escaped = null;
                            }
                            break;
                    }

                    if (escaped == null)
                    {
                        continue;
                    }

                    // Matching the marker shows that the escape text sits in buffer slots 0 to 5,
                    // not in escaped.
                    bool isUnicodeEscape = string.Equals(escaped, ResourceStrings2.GetString(-923696180), StringComparison.Ordinal);
                    // The pending run is flushed first. For a unicode escape it is copied from
                    // slot 6, so slots 0 to 5 survive. Example: a run "ab" ending at index 2 gives
                    // length 2+6=8; the run fills slots 6 and 7 and is written, then slots 0 to 5
                    // follow.
                    if (index > lastWritePosition)
                    {
                        length = index - lastWritePosition + (isUnicodeEscape ? 6 : 0);
                        int start = isUnicodeEscape ? 6 : 0;
                        if (buffer == null || buffer.Length < length)
                        {
                            char[] newBuffer = CharArrayHelper.ToCharArray(pool, length);
                            // The buffer already holds at least six chars here, so the escape is
                            // carried into the larger array before the old one is released.
                            if (isUnicodeEscape)
                            {
                                Array.Copy(buffer, newBuffer, 6);
                            }

                            CharArrayHelper.ReleaseCharArray(pool, buffer);
                            buffer = newBuffer;
                        }

                        value.CopyTo(lastWritePosition, buffer, start, length - start);
                        writer.Write(buffer, start, length - start);
                    }

                    // Skips the escaped character so the next run does not repeat it.
                    lastWritePosition = index + 1;
                    if (!isUnicodeEscape)
                    {
                        writer.Write(escaped);
                    }
                    else
                    {
                        writer.Write(buffer, 0, 6);
                    }
                }

                // Writes the unescaped tail after the last escape.
                length = value.Length - lastWritePosition;
                if (length > 0)
                {
                    if (buffer == null || buffer.Length < length)
                    {
                        buffer = CharArrayHelper.TakeCharArray(pool, length, buffer);
                    }

                    value.CopyTo(lastWritePosition, buffer, 0, length);
                    writer.Write(buffer, 0, length);
                }
            }
        }

        if (appendDelimiters)
        {
            writer.Write(delimiter);
        }
    }

    /// <summary>
    /// Uses no pool and a fresh buffer; the writer's starting capacity is the value's length, or 16
    /// for null.
    /// </summary>
    public static string EscapeString(string value, char delimiter, bool appendDelimiters, EscapeMode mode)
    {
        bool[] charMap = SelectCharMap(mode, delimiter);
        using (StringWriter writer = StringHelpers.CreateInvariantWriter(value?.Length ?? 16))
        {
            char[] buffer = null;
            WriteEscaped(writer, value, delimiter, appendDelimiters, charMap, mode, null, ref buffer);
            return writer.ToString();
        }
    }

    /// <summary>
    /// Returns the index of the first character to escape, or -1. WriteEscaped writes the prefix
    /// before this index as-is, so this test must flag every character its loop would escape.
    /// </summary>
    private static int FindFirstEscapeIndex(string value, bool[] charMap, EscapeMode mode)
    {
        for (int index = 0; index != value.Length; index++)
        {
            char current = value[index];
            if (current < charMap.Length)
            {
                if (charMap[current])
                {
                    return index;
                }
            }
            else if (mode == EscapeMode.EscapeNonAscii)
            {
                return index;
            }
            else
            {
                switch (current)
                {
                    case '\u0085':
                    case '\u2028':
                    case '\u2029':
                        return index;
                }
            }
        }

        return -1;
    }

    public static bool TryReadDateTime(CursorBase reader, out DateTime value, [NotNullWhen(false)] out string error)
    {
        value = default(DateTime);
        // A read failure or an immediate end token returns false, keeping TryReadInteger's message
        // or using the fallback text.
        if (!TryReadInteger(reader, out long? first, out error) || !first.HasValue)
        {
            error = error ?? ResourceStrings2.GetString(-922959056);
            return false;
        }

        if (!TryReadInteger(reader, out long? second, out error))
        {
            return false;
        }

        // Two or more integers are read as date-time parts until the end token; a single integer
        // followed by the end token goes to DateFormatter.ConvertToDateTime.
        if (second.HasValue)
        {
            List<long> parts = new List<long> { first.Value, second.Value };
            while (true)
            {
                if (!TryReadInteger(reader, out long? part, out error))
                {
                    return false;
                }

                if (!part.HasValue)
                {
                    break;
                }

                parts.Add(part.Value);
            }

            // More than seven parts fails, and fewer are padded with zeros.
            if (parts.Count > 7)
            {
                error = ResourceStrings2.GetString(-922958617);
                return false;
            }

            while (parts.Count < 7)
            {
                parts.Add(0L);
            }

            // Parts are year, zero-based month, day, hour, minute, second and millisecond, and day
            // 0 becomes 1. Parts [y, 3] pad to [y, 3, 0, 0, 0, 0, 0], giving month 4, day 1 at
            // midnight. Out-of-range parts make the DateTime constructor throw instead of
            // returning false.
            value = new DateTime((int)parts[0], (int)parts[1] + 1, parts[2] == 0L ? 1 : (int)parts[2],
                (int)parts[3], (int)parts[4], (int)parts[5], (int)parts[6]);
        }
        else
        {
            value = DateFormatter.ConvertToDateTime(first.Value);
        }

        return true;
    }

    /// <summary>
    /// Returns false with an error when the cursor cannot read or the token is neither an integer
    /// nor an end constructor. The end constructor gives true with a null value.
    /// </summary>
    private static bool TryReadInteger(CursorBase reader, out long? value, [NotNullWhen(false)] out string error)
    {
        value = null;
        error = null;
        if (!reader.Read())
        {
            error = ResourceStrings2.GetString(-922958685);
            return false;
        }

        if (reader.GetTokenType() == JsonTokenType.EndConstructor)
        {
            return true;
        }

        if (reader.GetTokenType() != JsonTokenType.Integer)
        {
            error = ResourceStrings2.GetString(-922958689) + reader.GetTokenType().ToString();
            return false;
        }

        // This unboxing cast needs GetValue to return a boxed long; any other boxed type throws
        // InvalidCastException.
        value = (long)reader.GetValue();
        return true;
    }
}
