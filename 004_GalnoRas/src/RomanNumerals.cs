/*
 * Converts an integer to a Roman numeral by repeatedly taking off the largest symbol value that
 * fits, and lower-cases the result on request.
 */
using System;

internal static class RomanNumerals
{
    internal static string ToRoman(int number, bool upperCase)
    {
        // Zero passes this check and yields an empty string, because the recursive helper returns
        // empty below 1.
        if (number < 0 || number > 3999)
            throw new ArgumentOutOfRangeException("number", "Roman numbers cover a range between 1 and 3999");

        if (upperCase)
            return ToRoman(number);

        return ToRoman(number).ToLowerInvariant();
    }

    /// <summary>
    /// Subtractive pairs such as CM and IV are tried before the smaller single symbols, so 1994
    /// gives M, then CM for 994, XC for 94 and IV for 4, which makes MCMXCIV.
    /// </summary>
    private static string ToRoman(int number)
    {
        if (number < 1)
            return string.Empty;

        if (number >= 1000)
            return "M" + ToRoman(number - 1000);
        if (number >= 900)
            return "CM" + ToRoman(number - 900);
        if (number >= 500)
            return "D" + ToRoman(number - 500);
        if (number >= 400)
            return "CD" + ToRoman(number - 400);
        if (number >= 100)
            return "C" + ToRoman(number - 100);
        if (number >= 90)
            return "XC" + ToRoman(number - 90);
        if (number >= 50)
            return "L" + ToRoman(number - 50);
        if (number >= 40)
            return "XL" + ToRoman(number - 40);
        if (number >= 10)
            return "X" + ToRoman(number - 10);
        if (number >= 9)
            return "IX" + ToRoman(number - 9);
        if (number >= 5)
            return "V" + ToRoman(number - 5);
        if (number >= 4)
            return "IV" + ToRoman(number - 4);
        if (number >= 1)
            return "I" + ToRoman(number - 1);

        throw new InvalidOperationException(string.Format("Internal error - unpredictable processing of the Roman numerals: number = {0}", number));
    }
}
