/*
 * Converts between integers and lowercase Roman numerals using one table sorted from the largest
 * value down, where each subtractive pair is its own entry. ToRoman emits entries greedily, and
 * FromRoman parses greedily and then checks its result against ToRoman.
 */
using System.Text;

internal static class RomanNumerals
{
    [ParameterNames(new string[] { "Value", "Digits" })]
    private static readonly EndpointPair<int, string>[] RomanDigits = new EndpointPair<int, string>[]
    {
        new EndpointPair<int, string>(1000, "m"),
        new EndpointPair<int, string>(900, "cm"),
        new EndpointPair<int, string>(500, "d"),
        new EndpointPair<int, string>(400, "cd"),
        new EndpointPair<int, string>(100, "c"),
        new EndpointPair<int, string>(90, "xc"),
        new EndpointPair<int, string>(50, "l"),
        new EndpointPair<int, string>(40, "xl"),
        new EndpointPair<int, string>(10, "x"),
        new EndpointPair<int, string>(9, "ix"),
        new EndpointPair<int, string>(5, "v"),
        new EndpointPair<int, string>(4, "iv"),
        new EndpointPair<int, string>(1, "i"),
    };

    public static int FromRoman(string value)
    {
        // Lowercasing lets "XIV" match the lowercase table.
        string str = value.ToLowerInvariant();

        int number = 0;
        int i = 0;
        foreach (EndpointPair<int, string> pair in RomanDigits)
        {
            int digit = pair.First;
            string digits = pair.Second;
            while (string.CompareOrdinal(str, i, digits, 0, digits.Length) == 0)
            {
                number += digit;
                i += digits.Length;
            }
        }

        // Leftover characters or an empty string give 0. For example, "xiv" matches x and then iv,
        // which gives 14 with i at 3, equal to the length.
        if (i != str.Length || number == 0)
            return 0;

        // The round trip rejects non-canonical forms: "iiii" parses to 4, but ToRoman(4) is "iv",
        // so 0 is returned.
        if (ToRoman(number) != str)
            return 0;

        return number;
    }

    public static string ToRoman(int value)
    {
        StringBuilder sb = new StringBuilder();
        foreach (EndpointPair<int, string> pair in RomanDigits)
        {
            int digit = pair.First;
            string digits = pair.Second;
            // Zero or a negative value appends nothing and returns an empty string.
            while (value >= digit)
            {
                sb.Append(digits);
                value -= digit;
            }
        }
        return sb.ToString();
    }
}
