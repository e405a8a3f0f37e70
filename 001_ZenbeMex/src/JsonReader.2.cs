using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Parses JSON data and keeps track of the current parsing position.
/// 
/// This lets me write easy code for searching where to position myself without having
/// to add stacks and other ugly data structures.
/// </summary>
internal sealed class JsonReader
{
    /// <summary>
    /// The parser has no token stack; all state is this text and the two cursor positions below.
    /// </summary>
    private readonly string mData;
    /// <summary>
    /// Index just before the opening quote of the last string read, so Rewind can return to it; -1
    /// until a string is read.
    /// </summary>
    private int mStart = -1;
    /// <summary>
    /// Index of the last character consumed; -1 means nothing read yet, so searches start at index
    /// 0.
    /// </summary>
    private int mEnd = -1;

    internal JsonReader(string data)
    {
        mData = data;
    }

    internal static string EncodeString(string str)
    {
        StringBuilder outputBuilder = new StringBuilder(str.Length);

        foreach (char c in str)
        {
            char c2 = c;
            switch (c)
            {
                case '"':
                    outputBuilder.Append("\\\"");
                    continue;
                case '\\':
                    outputBuilder.Append("\\\\");
                    continue;
                case '/':
                    outputBuilder.Append("\\/");
                    continue;
                case '\b':
                    outputBuilder.Append("\\b");
                    continue;
                case '\t':
                    outputBuilder.Append("\\t");
                    continue;
                case '\n':
                    outputBuilder.Append("\\n");
                    continue;
                case '\f':
                    outputBuilder.Append("\\f");
                    continue;
                case '\r':
                    outputBuilder.Append("\\r");
                    continue;
            }

            // Characters from the switch never reach this point because each case continues the
            // loop.
            if (c < ' ')
            {
                outputBuilder.Append(string.Format("\\u{0:X4}", (int)c));
            }
            else
            {
                outputBuilder.Append(c2);
            }
        }

        return outputBuilder.ToString();
    }

    internal static string DecodeString(string str)
    {
        StringBuilder outputBuilder = new StringBuilder(str.Length);
        char currChar;
        bool escaping = false;
        bool unicode = false;
        StringBuilder hex = new StringBuilder(4);

        for (int i = 0; i < str.Length; i++)
        {
            currChar = str[i];

            if (unicode)
            {
                // We've found a character preceded by a \u.
                // We will wait here until four characters are in the buffer before actually doing any work.
                if (hex.Length < 4 && StringHelper.IsHexDigit(currChar))
                {
                    hex.Append(currChar);
                    continue;
                }
                else
                {
                    string tmp = hex.ToString();

                    if (StringHelper.IsHex(tmp))
                    {
                        char c = (char) Convert.ToInt32(tmp, 16);

                        outputBuilder.Append(c);
                    }
                    else
                    {
                        // Finding anything but a four-digit hex code after a \u is an error.
                        outputBuilder.Append("[BAD UNICODE CODE: ");
                        outputBuilder.Append(tmp);
                    }

                    // And turn off unicode and clean up as we're now (for better or worse) out of unicode.
                    unicode = false;
                    hex.Length = 0;
                }
            }

            if (currChar == '\\' && !escaping)
            {
                escaping = true;
            }
            else if (escaping)
            {
                // When an 'escape' character is found, we replace the next character with the right characters.
                switch (currChar)
                {
                    case 'b':
                        outputBuilder.Append('\b');
                        break;
                    case 't':
                        outputBuilder.Append('\t');
                        break;
                    case 'n':
                        outputBuilder.Append('\n');
                        break;
                    case 'f':
                        outputBuilder.Append('\f');
                        break;
                    case 'r':
                        outputBuilder.Append('\r');
                        break;
                    case 'u':
                        // \u can have more than two characters, that's why we turn unicode on.
                        unicode = true;
                        break;
                    // Otherwise just drop the backslash and keep the character.
                    default:
                        outputBuilder.Append(currChar);
                        break;
                }

                escaping = false;
            }
            else
            {
                // Otherwise, if no escaping is found, just append the character as we take this opportunity to decode.
                outputBuilder.Append(currChar);
            }
        }

        if (unicode)
        {
            string tmp = hex.ToString();

            if (StringHelper.IsHex(tmp))
            {
                char c = (char)Convert.ToInt32(tmp, 16);

                outputBuilder.Append(c);
            }
            else
            {
                // Finding anything but a four-digit hex code after a \u is an error.
                outputBuilder.Append("[BAD UNICODE CODE: ");
                outputBuilder.Append(tmp);
            }
        }

        // A lone trailing backslash is kept as is, not dropped.
        if (escaping)
        {
            // If we're in escape mode while reaching the end of the string, append a backslash.
            outputBuilder.Append('\\');
        }

        return outputBuilder.ToString();
    }

    /// <summary>
    /// Moves the parsing position back to just before the last string that was read.
    /// </summary>
    internal void Rewind()
    {
        // The next search starts one past mStart, which is the opening quote, so that string is
        // read again.
        mEnd = mStart;
    }

    /// <summary>
    /// This is pretty incomprehensible but it attempts to return the next string it can find.
    /// Strings are delimited by double quotes. This will also check for and skip escaped
    /// double quotes.
    /// </summary>
    /// <returns>The key text or null of no text could be found</returns>
    internal string ReadString()
    {
        int keyStart;
        int keyEnd;

        // Find the leading double quote of this text.
        if ((keyStart = FindNextUnescaped('"')) == -1)
        {
            return null;
        }

        // Find the trailing double quote of this text.
        if ((keyEnd = FindNextUnescaped('"')) == -1)
        {
            return null;
        }

        // Remember the position just before the start quote.
        mStart = keyStart - 1;
        // and then advance one character to get to the start of the string itself.
        keyStart += 1;

        // Return all the text between the two double quotes.
        return mData.Substring(keyStart, keyEnd - keyStart); 
    }

    /// <summary>
    /// Returns the string value after the next colon; returns null for a JSON null, for a
    /// non-string value, or when the value cannot be found.
    /// </summary>
    internal string ReadStringField()
    {
        // Save this location so that we can return to it
        int start = mEnd;

        int sep = FindNextUnescaped(':');
        if (sep == -1) return null;

        // Skips to the first character after the colon that the helper does not match, taken here
        // as the start of the value.
        sep = StringHelper.IndexOfNotMatching(mData, sep + 1);
        if (sep == -1)
        {
            mEnd = start;
            return null;
        }

        int endPos = sep;

        // Uses a strict comparison, so a null that ends exactly at the end of the data is not
        // recognised and falls to the non-string path.
        if (endPos + 4 < mData.Length)
        {
            if (mData.Substring(endPos, 4) == "null")
            {
                // JSON recognizes "null" by itself as a valid value, we return null for it.
                mEnd = endPos + 4;
                return null;
            }
        }

        if (mData[endPos] != '"')
        {
            // This value is not a string so cannot be parsed as such.

            // Put mEnd back where it was when this method started.
            mEnd = start;

            return null;
        }

        // Placing mEnd on the opening quote lets the next search find the closing quote.
        mEnd = endPos;

        int nextEnd = FindNextUnescaped('"');
        if (nextEnd == -1)
        {
            return null;
        }

        endPos += 1;

        return mData.Substring(endPos, nextEnd - endPos);
    }

    /// <summary>
    /// Collects every string between the next colon's brackets; mEnd is left after the last string
    /// that was inside them.
    /// </summary>
    internal List<string> ReadStringArray()
    {
        int sep = FindNextUnescaped(':');
        if (sep == -1) return null;
        if (FindNextUnescaped('[') == -1) return null;

        // Only finds the closing bracket; mEnd stays on the opening bracket so ReadString scans
        // the contents.
        int arrayEnd = FindMatching('[', ']');
        if (arrayEnd == -1) return null;
        int start = mEnd;

        List<string> results = new List<string>();
        string value;
        while ((value = ReadString()) != null)
        {
            // A string whose closing quote lies past the bracket belongs to a later field, so the
            // cursor is restored to before it.
            if (mEnd > arrayEnd)
            {
                // Found a string outside the range of current ARRAY.
                // Reset and stop.
                mEnd = start;
                break;
            }

            start = mEnd;
            results.Add(value);
        }

        return results;
    }

    /// <summary>
    /// Returns the whole object text after the next colon, braces included, and moves mEnd to the
    /// closing brace.
    /// </summary>
    internal string ReadObjectField()
    {
        int start = mEnd;

        int sep = FindNextUnescaped(':');
        if (sep == -1) return null;

        sep = StringHelper.IndexOfNotMatching(mData, sep + 1);
        if (sep == -1)
        {
            mEnd = start;
            return null;
        }

        int endPos = sep;

        if (mData[endPos] != '{')
        {
            // The value is not an object.
            mEnd = start;
            return null;
        }

        mEnd = endPos;

        int nextEnd = FindMatchingAndMove('{', '}');
        if (nextEnd == -1)
        {
            mEnd = start;
            return null;
        }

        return mData.Substring(endPos, nextEnd - endPos + 1);
    }

    /// <summary>
    /// Returns int.MinValue, not long.MinValue, when no colon or value start is found; mEnd moves
    /// only on a successful parse.
    /// </summary>
    internal long ReadLongField()
    {
        int valuePos = FindNextUnescaped(':');
        if (valuePos == -1) return int.MinValue;
        valuePos = StringHelper.IndexOfNotMatching(mData, valuePos + 1);
        if (valuePos == -1) return int.MinValue;

        int end = valuePos;
        // Stops at the first character that is not a digit or sign.
        for (; StringHelper.IsDigit(mData[end]) || mData[end] == '-' || mData[end] == '+'; end++)
        {
        }

        long result = NumberFormatter3.ParseLong(mData.Substring(valuePos, end - valuePos));

        if (result != long.MinValue)
        {
            mEnd = end;
        }

        return result;
    }

    /// <summary>
    /// Values outside the int range are truncated by the cast.
    /// </summary>
    internal int ReadIntField()
    {
        long value = ReadLongField();
        return value == long.MinValue ? int.MinValue : (int) value;
    }

    /// <summary>
    /// Reads digits, signs, '.' and lowercase 'e' only; returns NaN when nothing can be read.
    /// </summary>
    internal double ReadDoubleField()
    {
        int valuePos = FindNextUnescaped(':');
        if (valuePos == -1) return double.NaN;
        valuePos = StringHelper.IndexOfNotMatching(mData, valuePos + 1);
        if (valuePos == -1) return double.NaN;

        int end = valuePos;
        for (; StringHelper.IsDigit(mData[end]) || mData[end] == '-' || mData[end] == '+' || mData[end] == '.' || mData[end] == 'e'; end++)
        {
        }

        double result = NumberFormatter3.ParseDouble(mData.Substring(valuePos, end - valuePos));

        if (!double.IsNaN(result))
        {
            mEnd = end;
        }

        return result;
    }

    /// <summary>
    /// Returns 1 for true, 0 for false and int.MinValue otherwise; the literals are matched
    /// case-insensitively.
    /// </summary>
    internal int ReadBoolField()
    {
        int valuePos = FindNextUnescaped(':');
        if (valuePos == -1) return int.MinValue;
        valuePos = StringHelper.IndexOfNotMatching(mData, valuePos + 1);
        if (valuePos == -1) return int.MinValue;

        int end = valuePos;
        for (; StringHelper.IsValid(mData[end]); end++)
        {
        }

        string value = mData.Substring(valuePos, end - valuePos);
        if (value.Equals("true", StringComparison.OrdinalIgnoreCase))
        {
            mEnd = end;
            return 1;
        }
        if (value.Equals("false", StringComparison.OrdinalIgnoreCase))
        {
            mEnd = end;
            return 0;
        }
        return int.MinValue;
    }

    /// <summary>
    /// Searches from just past mEnd and moves mEnd onto the match only when one is found.
    /// </summary>
    private int FindNextUnescaped(char c)
    {
        int pos = FindNextUnescaped(c, mEnd + 1);
        if (pos >= 0)
        {
            mEnd = pos;
        }
        return pos;
    }

    private int FindMatchingAndMove(char start, char end)
    {
        int pos = FindMatching(start, end);
        if (pos != -1)
        {
            mEnd = pos;
        }
        return pos;
    }

    /// <summary>
    /// Finds the closer matching the next opener by counting the nesting depth; for
    /// "[a,[b],c]" the first ']' has an inner '[' before it, so the search moves on to the second
    /// ']'.
    /// </summary>
    private int FindMatching(char start, char end)
    {
        int search = mEnd == -1 ? 0 : mEnd;

        // Find the position of the first starting character.
        int startNext = FindNextUnescaped(start, search);
        if (startNext == -1)
            return -1;

        // Find the position of the first ending character.
        int endPos = FindNextUnescaped(end, startNext + 1);
        if (endPos == -1)
            return -1;

        // Each inner opener before the current closer uses up one closer, so the scan steps to the
        // next closer once per inner opener, counting every opener met along the way.
        int depth = 1;
        int openPos = FindNextUnescaped(start, startNext + 1);
        while (true)
        {
            while (openPos != -1 && openPos < endPos)
            {
                depth++;
                openPos = FindNextUnescaped(start, openPos + 1);
            }

            depth--;
            if (depth == 0) return endPos;

            // Go to the end position and keep trying.
            endPos = FindNextUnescaped(end, endPos + 1);

            // No matching delimiter found, the data is malformed.
            if (endPos == -1) return -1;
        }
    }

    private int FindNextUnescaped(char c, int start)
    {
        // Find the next instance of this delimiter.
        int found = mData.IndexOf(c, start);

        // And keep trying until we find one that's not escaped.
        while (found > 0)
        {
            if (!IsEscaped(found))
            {
                // This is not escaped, we have a find!
                return found;
            }

            // Now look for the next one.
            found = mData.IndexOf(c, found + 1);
        }

        // Either nothing was found or the match is the very first character.
        return found;
    }

    private bool IsEscaped(int pos)
    {
        int count = 0;
        for (int i = pos - 1; i >= 0 && mData[i] == '\\'; i--)
        {
            count++;
        }
        return count % 2 == 1;
    }
}
