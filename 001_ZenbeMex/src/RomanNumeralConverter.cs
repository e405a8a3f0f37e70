internal static class RomanNumeralConverter
{
    /// <summary>
    /// Pairs are ordered from largest to smallest value, including subtractive pairs, which both
    /// the greedy encoder and the parser rely on.
    /// </summary>
    [MemberNames(new string[] { "Value", "Digits" })]
    private static readonly Pair3<int, string>[] digitDictionary = new Pair3<int, string>[]
    {
        new Pair3<int, string>(1000, StringTable2.Lookup(-2076887530)),
        new Pair3<int, string>(900, StringTable2.Lookup(-2076903653)),
        new Pair3<int, string>(500, StringTable2.Lookup(-2076887090)),
        new Pair3<int, string>(400, StringTable2.Lookup(-2076946022)),
        new Pair3<int, string>(100, StringTable2.Lookup(-2076896413)),
        new Pair3<int, string>(90, StringTable2.Lookup(-2076946050)),
        new Pair3<int, string>(50, StringTable2.Lookup(-2076887522)),
        new Pair3<int, string>(40, StringTable2.Lookup(-2076946139)),
        new Pair3<int, string>(10, StringTable2.Lookup(-2076896511)),
        new Pair3<int, string>(9, StringTable2.Lookup(-2076946119)),
        new Pair3<int, string>(5, StringTable2.Lookup(-2076887474)),
        new Pair3<int, string>(4, StringTable2.Lookup(-2076846658)),
        new Pair3<int, string>(1, StringTable2.Lookup(-2076873754)),
    };

    /// <summary>
    /// Converts text in roman format to arabic.
    /// </summary>
    public static int FromRoman(string text)
    {
        // Input is lower-cased, so the digit strings in the table must be lower-case for matches
        // and for the round-trip check.
        string str = text.ToLowerInvariant();

        int result = 0;
        int position = 0;

        foreach (Pair3<int, string> pair in digitDictionary)
        {
            int value = pair.First;
            string digits = pair.Second;

            // Each digit string may repeat; this pass alone would also accept non-canonical forms
            // such as four repeats of the one-digit.
            while (string.CompareOrdinal(str, position, digits, 0, digits.Length) == 0)
            {
                result += value;
                position += digits.Length;
            }
        }

        // If not all initial string was recognized then this is not the roman text.
        // Same in case of an empty string.
        if (position != str.Length || result == 0)
            return 0;

        // Check the reverse conversion.
        if (ToRoman(result) != str)
            return 0;

        return result;
    }

    /// <summary>
    /// Converts number to roman number.
    /// </summary>
    public static string ToRoman(int number)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        // Use the greedy algorithm to encode the number.
        foreach (Pair3<int, string> pair in digitDictionary)
        {
            int value = pair.First;

            string digits = pair.Second;

            // Zero and negative numbers give an empty string.
            for (; number >= value; number -= value)
                sb.Append(digits);
        }

        return sb.ToString();
    }
}
