/*
 * Writes a string to a TextWriter with selected characters replaced by backslash escapes,
 * optionally wrapped in a delimiter. Three 128-entry flag tables, filled once in the static
 * constructor, mark which ASCII characters need escaping. All three mark the control characters;
 * beyond those, one adds the single quote, one the double quote, and one the five HTML-sensitive
 * characters. Characters from 128 up are decided by EscapeHandling and three separator characters.
 * FindFirstEscapeIndex lets strings that need no escaping go out in a single write. Otherwise
 * WriteEscaped copies the unescaped runs through a caller-owned char buffer, which the pool may
 * grow or replace and which is handed back by ref.
 */
using System;
using System.Collections.Generic;
using System.IO;

#nullable disable
internal static class StringEscaper
{
  internal static readonly bool[] ScriptEscapeMap = new bool[128];
  private static readonly bool[] DoubleQuoteEscapeMap = new bool[128];
  private static readonly bool[] HtmlEscapeMap = new bool[128];

  static StringEscaper()
  {
    List<char> charList = new List<char>()
    {
      '\n',
      '\r',
      '\t',
      '\\',
      '\f',
      '\b'
    };
    IList<char> charList1 = (IList<char>) charList;
    // Adds every control character from 0 to 31, so the named ones above appear twice; duplicates
    // only set the same flag again.
    for (int index = 0; index < 32; ++index)
      charList1.Add((char) index);
    foreach (char index in (IEnumerable<char>) charList1)
      StringEscaper.ScriptEscapeMap[(int) index] = true;
    StringEscaper.ScriptEscapeMap[39] = true;
    foreach (char index in (IEnumerable<char>) charList1)
      StringEscaper.DoubleQuoteEscapeMap[(int) index] = true;
    StringEscaper.DoubleQuoteEscapeMap[34] = true;
    foreach (char index in (IEnumerable<char>) charList1)
      StringEscaper.HtmlEscapeMap[(int) index] = true;
    foreach (char index in new char[5]{ '"', '\'', '<', '>', '&' })
      StringEscaper.HtmlEscapeMap[(int) index] = true;
  }

  [MarkerAttribute3]
  public static void WriteEscaped(
    TextWriter writer,
    string value,
    char delimiter,
    bool appendDelimiters,
    bool[] escapeFlags,
    EscapeHandling escapeHandling,
    IChunkReader bufferPool,
    ref char[] buffer)
  {
    if (appendDelimiters)
      writer.Write(delimiter);
    // A null or empty value writes nothing beyond the delimiters, when those are requested.
    if (!string.IsNullOrEmpty(value))
    {
      int offset = StringEscaper.FindFirstEscapeIndex(value, escapeFlags, escapeHandling);
      // -1 means nothing needs escaping, so the whole string goes out in one write.
      if (offset == -1)
      {
        writer.Write(value);
      }
      else
      {
        if (offset != 0)
        {
          if (buffer == null || buffer.Length < offset)
            buffer = BufferPoolUtil.EnsureBufferSize(bufferPool, offset, buffer);
          value.CopyTo(0, buffer, 0, offset);
          writer.Write(buffer, 0, offset);
        }
        for (int index = offset; index < value.Length; ++index)
        {
          char ch = value[index];
          // Characters at or beyond the table size always enter here; the switch then decides
          // whether they actually get escaped.
          if ((int) ch >= escapeFlags.Length || escapeFlags[(int) ch])
          {
            string str;
            switch (ch)
            {
              case '\b':
                str = "\\b";
                break;
              case '\t':
                str = "\\t";
                break;
              case '\n':
                str = "\\n";
                break;
              case '\f':
                str = "\\f";
                break;
              case '\r':
                str = "\\r";
                break;
              case '\\':
                str = "\\\\";
                break;
              // These three separators are escaped even without EscapeNonAscii, in line with
              // FindFirstEscapeIndex.
              case '\x0085':
                str = "\\u0085";
                break;
              case '\x2028':
                str = "\\u2028";
                break;
              case '\x2029':
                str = "\\u2029";
                break;
              default:
                // Reached by flagged ASCII characters and, under EscapeNonAscii, by any other
                // character. Other non-ASCII characters get a null str and stay in the pending
                // run, to be copied unchanged later.
                if ((int) ch < escapeFlags.Length || escapeHandling == EscapeHandling.EscapeNonAscii)
                {
                  // Quotes get a backslash escape except in HTML mode, where they fall through to
                  // the six-character escape that CharEscaping.WriteUnicodeEscape puts into buffer
                  // slots 0–5.
                  if ((int) ch == 39 && escapeHandling != EscapeHandling.EscapeHtml)
                    str = "\\'";
                  else if ((int) ch == 34 && escapeHandling != EscapeHandling.EscapeHtml)
                  {
                    str = "\\\"";
                  }
                  else
                  {
                    if (buffer == null || buffer.Length < 6)
                      buffer = BufferPoolUtil.EnsureBufferSize(bufferPool, 6, buffer);
                    CharEscaping.WriteUnicodeEscape(ch, buffer);
                    // "!" is a marker meaning the escape text sits in the first six buffer slots
                    // rather than in str.
                    str = "!";
                  }
                  break;
                }
                str = (string) null;
                break;
            }
            if (str != null)
            {
              bool flag = TextUtilities.EqualsCaseSensitive(str, "!");
              if (index > offset)
              {
                // With the marker set, the pending run is placed after the six escape characters
                // so both share one buffer. Example: 10 plain characters before the escaped one
                // give length 16 and num 6, and the run fills slots 6–15.
                int length = index - offset + (flag ? 6 : 0);
                int num = flag ? 6 : 0;
                // A larger buffer is rented when needed; the six escape characters are copied over
                // before the old buffer goes back to the pool.
                if (buffer == null || buffer.Length < length)
                {
                  char[] chArray = BufferPoolUtil.RentBuffer(bufferPool, length);
                  if (flag)
                    Array.Copy((Array) buffer, (Array) chArray, 6);
                  BufferPoolUtil.ReturnBuffer(bufferPool, buffer);
                  buffer = chArray;
                }
                value.CopyTo(offset, buffer, num, length - num);
                writer.Write(buffer, num, length - num);
              }
              // Skips past the escaped character; its preceding run has already been written, so
              // the output order is prefix, run, escape.
              offset = index + 1;
              if (!flag)
                writer.Write(str);
              else
                writer.Write(buffer, 0, 6);
            }
          }
        }
        // Writes the unescaped tail that follows the last escaped character.
        int count = value.Length - offset;
        if (count > 0)
        {
          if (buffer == null || buffer.Length < count)
            buffer = BufferPoolUtil.EnsureBufferSize(bufferPool, count, buffer);
          value.CopyTo(offset, buffer, 0, count);
          writer.Write(buffer, 0, count);
        }
      }
    }
    if (!appendDelimiters)
      return;
    writer.Write(delimiter);
  }

  /// <summary>
  /// Returns the index of the first character that WriteEscaped would escape, or -1 if there is
  /// none.
  /// </summary>
  private static int FindFirstEscapeIndex(string value, bool[] escapeFlags, EscapeHandling escapeHandling)
  {
    for (int index = 0; index != value.Length; ++index)
    {
      char ch = value[index];
      if ((int) ch < escapeFlags.Length)
      {
        if (escapeFlags[(int) ch])
          return index;
      }
      else
      {
        if (escapeHandling == EscapeHandling.EscapeNonAscii)
          return index;
        // The switch breaks out only for U+0085, U+2028 and U+2029 and so reaches return index;
        // every other non-ASCII character continues the loop.
        switch (ch)
        {
          case '\x0085':
          case '\x2028':
          case '\x2029':
            break;
          default:
            continue;
        }
        return index;
      }
    }
    return -1;
  }
}
