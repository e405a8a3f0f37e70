using System;
using System.Globalization;

/// <summary>
/// Converts an integer to a string of Roman numerals.
/// </summary>
/// <remarks>
/// See <a href="http://en.wikipedia.org/wiki/Roman_numerals#Standard_form" /> for information on Roman numerals.
/// In short, any number must be in the 0-3,999 range.
/// </remarks>
internal static class RomanNumerals
{
    /// <summary>
    /// Converts an integer to a string of Roman numerals.
    /// </summary>
    /// <param name="number">The integer to convert.</param>
    /// <param name="uppercase">if set to uppercase.</param>
    /// <returns>The generated string or an empty string for 0 values.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">Any number must be in the 0-3,999 range.</exception>
    internal static string ToRoman(int number, bool uppercase)
    {
        // The range is checked once here, before the recursion; zero passes and gives an empty
        // string.
        if (number < 0 || number > 3999)
        {
            throw new ArgumentOutOfRangeException(nameof(number), number, nameof(number));
        }

        // ToLowerInvariant keeps the result independent of the current culture.
        return uppercase ? ToRoman(number) : ToRoman(number).ToLowerInvariant();
    }

    /// <summary>
    /// Takes the largest value that fits, appends its symbol and recurses on the rest. Example:
    /// 1994 gives M, CM, XC, IV, that is MCMXCIV. Subtractive pairs such as CM are tested before D
    /// so 900 is not written as DCCCC.
    /// </summary>
    private static string ToRoman(int number)
    {
        if (number < 1)
        {
            return string.Empty;
        }

        if (number >= 1000)
        {
            return "M" + ToRoman(number - 1000);
        }

        if (number >= 900)
        {
            return "CM" + ToRoman(number - 900);
        }

        if (number >= 500)
        {
            return "D" + ToRoman(number - 500);
        }

        if (number >= 400)
        {
            return "CD" + ToRoman(number - 400);
        }

        if (number >= 100)
        {
            return "C" + ToRoman(number - 100);
        }

        if (number >= 90)
        {
            return "XC" + ToRoman(number - 90);
        }

        if (number >= 50)
        {
            return "L" + ToRoman(number - 50);
        }

        if (number >= 40)
        {
            return "XL" + ToRoman(number - 40);
        }

        if (number >= 10)
        {
            return "X" + ToRoman(number - 10);
        }

        if (number >= 9)
        {
            return "IX" + ToRoman(number - 9);
        }

        if (number >= 5)
        {
            return "V" + ToRoman(number - 5);
        }

        if (number >= 4)
        {
            return "IV" + ToRoman(number - 4);
        }

        if (number >= 1)
        {
            return "I" + ToRoman(number - 1);
        }

        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to convert {0} 	to Roman numerals.", number));
    }
}
