/// <summary>
/// Classifies trimmed number-like text and converts it to an int. ClassifyKind tests Roman, Letter,
/// Arabic, then Numeral, and returns the first match. So single-letter text that RomanNumeral.facf
/// accepts with a value under 100 comes out as Roman. ResolveKind can hand that tie to the previous
/// item's kind, and ParseValue converts the text using the chosen kind.
/// </summary>
internal static class NumberParsing
{
    internal static NumberKind ClassifyKind(string text)
    {
        text = text.Trim();
        if (string.IsNullOrEmpty(text))
        {
            return NumberKind.None;
        }
        if (IsRoman(text))
        {
            return NumberKind.Roman;
        }
        if (IsLetter(text))
        {
            return NumberKind.Letter;
        }
        if (IsArabic(text))
        {
            return NumberKind.Arabic;
        }
        if (IsNumeral(text))
        {
            return NumberKind.Numeral;
        }
        return NumberKind.None;
    }
    /// <summary>
    /// The kind is not re-checked here: Arabic goes through int.Parse, which throws on text that is
    /// not a valid int, while blank text or None gives 0.
    /// </summary>
    internal static int ParseValue(string text, NumberKind kind)
    {
        text = text.Trim();
        if (string.IsNullOrEmpty(text))
        {
            return 0;
        }
        int result;
        switch (kind)
        {
        case NumberKind.Arabic:
            result = int.Parse(text);
            break;
        case NumberKind.Numeral:
            result = RomanNumeralParser.bbqr(text);
            break;
        case NumberKind.Roman:
            result = RomanNumeral.ParseRoman(text);
            break;
        case NumberKind.Letter:
            result = LetterValue(text);
            break;
        default:
            result = 0;
            break;
        }
        return result;
    }
    /// <summary>
    /// Only the three listed pairs are overridden, and only when the text also passes the previous
    /// kind's test; in every other case current is returned unchanged.
    /// </summary>
    internal static NumberKind ResolveKind(string text, NumberKind current, NumberKind previous)
    {
        switch (previous)
        {
        case NumberKind.Roman:
            if (current == NumberKind.Letter && IsRoman(text))
            {
                return NumberKind.Roman;
            }
            break;
        case NumberKind.Letter:
            if (current == NumberKind.Roman && IsLetter(text))
            {
                return NumberKind.Letter;
            }
            break;
        case NumberKind.Numeral:
            if (current == NumberKind.Arabic && IsNumeral(text))
            {
                return NumberKind.Numeral;
            }
            break;
        }
        return current;
    }
    private static bool IsLetter(string text)
    {
        if (text.Length != 1)
        {
            return false;
        }
        char ch = char.ToLower(text[0]);
        return ch >= 'a' && ch <= 'z';
    }
    private static bool IsArabic(string text)
    {
        int num;
        // Digits only, so signs and spaces fail, and TryParse then rejects runs too long for an
        // int.
        return System.Linq.Enumerable.All(text, char.IsDigit) && int.TryParse(text, out num);
    }
    private static bool IsNumeral(string text)
    {
        int num;
        return RomanNumeralParser.bbqr(text, out num);
    }
    private static bool IsRoman(string text)
    {
        int num;
        // Roman text worth 100 or more is refused here and falls through to the later tests.
        return RomanNumeral.facf(text, out num) && num < 100;
    }
    private static int LetterValue(string text)
    {
        if (text.Length != 1)
        {
            return 0;
        }
        // 'a' is 97, so "a" gives 1 and "C" gives 3.
        return char.ToLower(text[0]) - 96;
    }
}
