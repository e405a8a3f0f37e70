/*
 * Parses text against an ordered char array and a fixed separator char. A text is valid when it
 * starts with the first symbol, a lone symbol normalizes to the symbol after it, and a symbol
 * followed by the separator resolves to a pair of that symbol and those two chars.
 */
using System;

#pragma warning disable CS1591

internal class CharSeparatedParser : NumberParserBase
{
    private readonly char[] symbols;

    private readonly char separator;

    internal CharSeparatedParser(char[] symbols, char separator, NumberStyle style)
        : base(false, false, style)
    {
        if (symbols == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076667451));
        }
        this.symbols = symbols;
        this.separator = separator;
    }

    internal override bool IsValidText(string text)
    {
        if (text.Length != 0)
        {
            return text[0] == symbols[0];
        }
        return false;
    }

    internal override string NormalizeText(string text)
    {
        // With symbols {'a','b','c'}: "a" gives "b", "c" gives an empty string because it is last,
        // and "ab" gives an empty string because FindSymbol needs exactly one char.
        int index = FindSymbol(text);
        if (index != -1 && index != symbols.Length - 1)
        {
            return Convert.ToString(symbols[index + 1]);
        }
        return string.Empty;
    }

    internal override StringList ResolveEntry(string text)
    {
        // Example with separator '.': "b.x" yields ("b", "b."), while "bx" or "b" yields null.
        if (text.Length < 2 || text[1] != separator)
        {
            return null;
        }
        for (int i = 0; i < symbols.Length; i++)
        {
            if (text[0] == symbols[i])
            {
                return new StringList(Convert.ToString(symbols[i]), text.Substring(0, 2));
            }
        }
        return null;
    }

    internal override string FormatIndex(int index)
    {
        return StringTable2.Lookup(-2076746645) + separator.ToString();
    }

    private int FindSymbol(string text)
    {
        if (text.Length != 1)
        {
            return -1;
        }
        for (int i = 0; i < symbols.Length; i++)
        {
            if (symbols[i] == text[0])
            {
                return i;
            }
        }
        return -1;
    }
}
