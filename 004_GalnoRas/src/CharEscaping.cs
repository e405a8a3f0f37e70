internal static class CharEscaping
{
    public static void WriteUnicodeEscape(char value, char[] s)
    {
        s[0] = '\\';
        s[1] = 'u';
        // s needs room for six chars. Each digit is one 4-bit nibble, highest first, so 0x00E9
        // gives nibbles 0, 0, 14 and 9.
        s[2] = DigitHelper.DigitToChar(value >> 12 & '\x000F');
        s[3] = DigitHelper.DigitToChar(value >> 8 & '\x000F');
        s[4] = DigitHelper.DigitToChar(value >> 4 & '\x000F');
        s[5] = DigitHelper.DigitToChar(value & '\x000F');
    }

    public static bool IsLeadingSurrogate(char c)
    {
        return char.IsHighSurrogate(c);
    }

    public static bool IsTrailingSurrogate(char c)
    {
        return char.IsLowSurrogate(c);
    }

    public static bool StartsWithChar(string s, char c)
    {
        if (s.Length > 0)
        {
            return s[0] == c;
        }

        return false;
    }
}
