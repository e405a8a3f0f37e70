/// <summary>
/// Character classes of the CSS tokenizer (CSS Syntax: digits, hex digits, letters, name-start and
/// name characters, non-printable characters, newlines and whitespace, quote marks).
/// </summary>
internal static class CharClass
{
    internal static bool IsDigitChar(char c)
    {
        return c >= '0' && c <= '9';
    }

    internal static bool IsHexDigit(char c)
    {
        return IsDigitChar(c) || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');
    }

    internal static bool IsAsciiLetter(char c)
    {
        return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
    }

    /// <summary>
    /// A letter, '_' or any non-ASCII character.
    /// </summary>
    internal static bool IsNameStart(char c)
    {
        return IsAsciiLetter(c) || c == '_' || c >= '\u0080';
    }

    internal static bool IsNameChar(char c)
    {
        return IsNameStart(c) || IsDigitChar(c) || c == '-';
    }

    internal static bool IsNonPrintable(char c)
    {
        return (c >= '\u0000' && c <= '\u0008') || c == '\u000B' || (c >= '\u000E' && c <= '\u001F') || c == '\u007F';
    }

    internal static bool IsNewLineOrFormFeed(char c)
    {
        return c == '\n' || c == '\r' || c == '\f';
    }

    internal static bool IsWhitespace(char c)
    {
        return IsNewLineOrFormFeed(c) || c == '\t' || c == ' ';
    }

    /// <summary>
    /// A quote mark, which starts a string.
    /// </summary>
    internal static bool IsSpecialMarker(char c)
    {
        return c == '"' || c == '\'';
    }
}
