/*
 * Parses strings made of a number followed by a two-character unit and converts them through
 * UnitConverter, picking a converter per unit for each target scale. HasValidUnit guards every
 * unit-based parser: a string that fails it yields 0, and the number is the text before the last
 * two characters. Weight and percent strings are matched by a fixed suffix instead, with
 * int.MinValue and NaN as their no-match results.
 */
using System;

internal static class MathUtils
{
    /// <summary>
    /// Of the six units HasValidUnit accepts, five are matched here, and the remaining one (key
    /// -2076956484) reaches the final branch. Two units reuse dprs after scaling the number: 2 in
    /// the 12-factor unit reaches dprs as 24.
    /// </summary>
    internal static int ParseLength(string value)
    {
        if (!HasValidUnit(value))
            return 0;
        double number = GetNumber(value);
        string unit = GetUnit(value);

        if (unit == StringTable2.Lookup(-2076903662))
            return UnitConverter.dpry(number);
        else if (unit == StringTable2.Lookup(-2076874063))
            return UnitConverter.dprs(number);
        else if (unit == StringTable2.Lookup(-2076903653))
            return UnitConverter.dprl(number);
        else if (unit == StringTable2.Lookup(-2077014843))
            return UnitConverter.dprs(number * 12);
        else if (unit == StringTable2.Lookup(-2076939424))
            return UnitConverter.dprs(number * 0.75);
        else
            return UnitConverter.dpri(number);

    }

    /// <summary>
    /// Dispatch works as in ParseLength but returns a double. The unit at -2076903653 is returned
    /// unconverted, and the fall-through unit is divided by 10, so 35 becomes 3.5.
    /// </summary>
    internal static double ParseMeasure(string value)
    {
        if (!HasValidUnit(value))
            return 0.0;
        double number = GetNumber(value);
        string unit = GetUnit(value);

        if (unit == StringTable2.Lookup(-2076903662))
            return UnitConverter.dpsb(number);
        else if (unit == StringTable2.Lookup(-2076874063))
            return UnitConverter.dpsd(number);
        else if (unit == StringTable2.Lookup(-2076903653))
            return number;
        else if (unit == StringTable2.Lookup(-2077014843))
            return UnitConverter.dpsd(number) * 12;
        else if (unit == StringTable2.Lookup(-2076939424))
            return UnitConverter.dpsd(number) * 0.75;
        else
            return number / 10;
    }

    /// <summary>
    /// Here the -2076874063 unit is returned as is, and the -2076903653 unit is the one left to the
    /// final branch. The 12 and 0.75 factors apply to the raw number without a converter.
    /// </summary>
    internal static double ParseSize(string value)
    {
        if (!HasValidUnit(value))
            return 0.0;
        double number = GetNumber(value);
        string unit = GetUnit(value);

        if (unit == StringTable2.Lookup(-2076903662))
            return UnitConverter.dprh(number);
        else if (unit == StringTable2.Lookup(-2076874063))
            return number;
        else if (unit == StringTable2.Lookup(-2076956484))
            return UnitConverter.dpqv(number);
        else if (unit == StringTable2.Lookup(-2077014843))
            return number * 12;
        else if (unit == StringTable2.Lookup(-2076939424))
            return number * 0.75;
        else
            return UnitConverter.dprg(number);
    }

    internal static int ParseRoundedSize(string value)
    {
        // The double from ParseSize is turned into an int by dprz, so a string failing
        // HasValidUnit becomes dprz(0.0).
        return UnitConverter.dprz(ParseSize(value));
    }


    internal static int ParseWeight(string value)
    {
        // The suffix is required. Every leading and trailing '*' is then stripped before dxhi
        // parses the rest; a missing suffix gives int.MinValue.
        if (!value.EndsWith(StringTable2.Lookup(-2076847916), StringComparison.Ordinal))
            return int.MinValue;
        return NumberFormatter3.dxhi(value.Trim(new char[] { '*' }));
    }

    internal static double ParsePercent(string value)
    {
        // Replace removes every occurrence of the suffix, not only the trailing one, before dxgw
        // parses.
        if (!value.EndsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal))
            return double.NaN;
        return NumberFormatter3.dxgw(value.Replace(StringTable2.Lookup(-2076896335),
            string.Empty));
    }

    internal static void SetLength(string value, TextBoxSettings settings, FontProperties properties, int key)
    {
        // A value with the percent suffix sets a width on settings and leaves properties
        // untouched; any other value is converted and stored under key.
        if (value.EndsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal))
        {
            settings.SetWidth(NumberFormatter3.dxgw(value.Replace(StringTable2.Lookup(-2076896335),
                    string.Empty)));
            return;
        }
        properties.bvuf(key, ParseSizeValue(value));
    }

    internal static int ParseSizeValue(string value)
    {
        // When dxhw returns true, the value is first reformatted with the format string. ParseSize
        // then converts it, and dprp turns the double into an int.
        if (NumberFormatter3.dxhw(value))
            value = String.Format(StringTable2.Lookup(-2076288471), value);
        return UnitConverter.dprp(ParseSize(value));
    }

    /// <summary>
    /// Callers check length first: HasValidUnit requires at least three characters, so at least one
    /// is left for the number. For a six-character value, GetUnit takes the last two and GetNumber
    /// parses the first four.
    /// </summary>
    private static string GetUnit(string value)
    {
        return value.Substring(value.Length - 2, 2);
    }

    private static double GetNumber(string value)
    {
        return NumberFormatter3.dxgw(value.Substring(0, value.Length - 2));
    }

    internal static bool HasValidUnit(string value)
    {
        // A value rejected by StringHelper.IsValid, or shorter than three characters, is refused
        // before Substring could throw.
        if (!StringHelper.IsValid(value) || value.Length < 3)
            return false;

        string unit = value.Substring(value.Length - 2, 2);
        if (unit == StringTable2.Lookup(-2076903653) ||
            unit == StringTable2.Lookup(-2076903662) ||
            unit == StringTable2.Lookup(-2076956484) ||
            unit == StringTable2.Lookup(-2076874063) ||
            unit == StringTable2.Lookup(-2077014843) ||
            unit == StringTable2.Lookup(-2076939424)
            )
            return true;
        return false;
    }
}
