/// <summary>
/// Converts characters between codes offset by 0xF000 and ordinary codes, and checks font names
/// against entries in the string table. DecodeSymbolChar subtracts 0xF000 only for codes 0xF020 to
/// 0xF0FF, while EncodeSymbolChar adds it with no check. NormalizeFontName maps a few exact names
/// to replacements.
/// </summary>
internal static class SymbolCodec
{
    public static bool NeedsSymbolFix(string name)
    {
        // Returns true if the name contains any of the four substrings. A null name throws.
        if (0 <= name.IndexOf(StringTable.d(2013307956)) || 0 <= name.IndexOf(StringTable.d(2013307961)) || 0 <= name.IndexOf(StringTable.d(2013307944)))
            return true;
        return 0 <= name.IndexOf(StringTable.d(2013307928));
    }

    public static string NormalizeFontName(string name)
    {
        // The comparisons are exact and case-sensitive. Two of the names map to the same result,
        // and an unmatched name comes back unchanged.
        if (name == StringTable.d(2013307915))
            return StringTable.d(2013321673);
        if (name == StringTable.d(2013308158))
            return StringTable.d(2013321328);
        if (name == StringTable.d(2013308128))
            return StringTable.d(2013321328);
        if (name == StringTable.d(2013308115))
            return StringTable.d(2013325555);
        if (name == StringTable.d(2013308111))
            return StringTable.d(2013308081);
        return name;
    }

    public static char DecodeSymbolChar(int code)
    {
        // The range check uses only the low 16 bits. For example, 0xF041 becomes 0x41, while 0x41
        // is returned as it is.
        if (!SymbolCodec.IsSymbolRange((int) (ushort) code))
            return (char) code;
        return (char) (code - 61440);
    }

    public static string DecodeSymbolString(string text)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(text.Length);
        // Each UTF-16 unit is decoded on its own, so the result has the same length as the input.
        for (int startIndex = 0; startIndex < text.Length; ++startIndex)
            stringBuilder.Append(SymbolCodec.DecodeSymbolChar((int) text[startIndex]));
        return stringBuilder.ToString();
    }

    public static bool IsSymbolRange(int code)
    {
        if (code >= 61472)
            return code <= 61695;
        return false;
    }

    public static char EncodeSymbolChar(int code)
    {
        // There is no range check. 0x41 becomes 0xF041, and codes of 0x1000 or more wrap when cast
        // to char, so 0x1000 gives 0.
        return (char) (code + 61440);
    }
}
