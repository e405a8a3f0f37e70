/// <summary>
/// Splits a string into substrings that are delimited by a character.
/// </summary>
internal sealed class CsvReader
{
    readonly string mInput;
    readonly char mDelimiter;
    int mStringPos;

    /// <summary>
    /// Called to create and initialize a new instance.
    /// </summary>
    /// <param name="input">Input string to split.</param>
    public CsvReader(string input) : this(input, ',')
    {
    }

    /// <summary>
    /// Called to create and initialize a new instance.
    /// </summary>
    /// <param name="input">Input string to split.</param>
    /// <param name="delimiter">Character that delimits substrings.</param>
    public CsvReader(string input, char delimiter)
    {
        // A null input is rejected up front; an empty string is accepted and yields no fields.
        if (input == null) throw new System.ArgumentNullException(StringTable2.Lookup(-2077956827));
        // Quote and backslash already carry meaning in the scanner, so neither may serve as the
        // delimiter.
        if (delimiter == '"' || delimiter == '\\') throw new System.ArgumentException(StringTable2.Lookup(-2077956782), StringTable2.Lookup(-2077956745));

        mInput = input;
        mDelimiter = delimiter;
        // Empty input starts at the end, so HasMore is false at once. Otherwise -1 makes the first
        // field start at index 0.
        mStringPos = (input.Length < 1) ? 0 : -1;
    }

    /// <summary>
    /// Returns True if there are more substrings that need to be returned.
    /// </summary>
    public bool HasMore()
    {
        // After the last field the position rests on the string length, so this turns false. For
        // "a,b" it is true twice.
        return mStringPos < mInput.Length;
    }

    /// <summary>
    /// Returns the next substring.
    /// </summary>
    public string ReadField()
    {
        // Reading past the end returns null rather than throwing.
        if (mStringPos >= mInput.Length) return null;

        // Check if the delimiter is quoted as part of the string
        bool insideString = false;
        bool isEscaped = false;

        // The field begins just after the delimiter that ended the previous field, or at 0 the
        // first time.
        int tokenStart = mStringPos + 1;
        while (++mStringPos < mInput.Length)
        {
            char ch = mInput[mStringPos];

            // The character after a backslash is skipped whatever it is, so an escaped delimiter
            // stays in the field.
            if (isEscaped)
            {
                isEscaped = false;
                continue;
            }

            // Quotes toggle quoted mode and remain in the returned text; they are not stripped.
            if (ch == '"')
            {
                insideString = !insideString;
                continue;
            }

            if (!insideString)
            {
                // A backslash escapes only outside quotes; inside quotes it is ordinary text.
                if (ch == '\\')
                {
                    isEscaped = true;
                    continue;
                }

                // The delimiter itself is excluded, and the position stays on it for the next
                // call.
                if (ch == mDelimiter)
                    return mInput.Substring(tokenStart, mStringPos - tokenStart);
            }
        }

        // A trailing backslash or an unclosed quote makes the whole input malformed.
        if (isEscaped | insideString)
            throw new System.ArgumentException(StringTable2.Lookup(-2077956852));

        // The last field runs to the end of the string. With "a," it is empty, since the position
        // after the comma is still below the length.
        return mInput.Substring(tokenStart, mStringPos - tokenStart);
    }
}
