/*
 * Converts length strings, written as a number followed by a two-character unit suffix, into other
 * numeric forms. Each converter first calls IsValidLength, which accepts only six suffixes. The
 * three converters return zero for anything else. GetNumber and GetUnit then split the string at
 * its last two characters. Each converter tests five suffixes and lets the sixth fall through to
 * its final return.
 */
using System;

internal static class LengthValueParser
{
    internal static int ToIntegerUnits(string value)
    {
        if (!IsValidLength(value))
        {
            return 0;
        }

        double number = GetNumber(value);
        string unit = GetUnit(value);
        if (unit == YFP.O(-745883429))
        {
            return Ru.q(number);
        }

        if (unit == YFP.O(-745852609))
        {
            return Ru.E(number);
        }

        if (unit == YFP.O(-745883438))
        {
            return Ru.k(number);
        }

        if (unit == YFP.O(-745723517))
        {
            return Ru.E(number * 12.0);
        }

        if (unit == YFP.O(-745915361))
        {
            return Ru.E(number * 0.75);
        }

        // Reached only for the accepted suffix YFP.O(-745898781), the one of the six that this
        // method and ToCentimeters do not test.
        return Ru.l(number);
    }

    internal static double ToCentimeters(string value)
    {
        if (!IsValidLength(value))
        {
            return 0.0;
        }

        double number = GetNumber(value);
        string unit = GetUnit(value);
        if (unit == YFP.O(-745883429))
        {
            return Ru.F(number);
        }

        if (unit == YFP.O(-745852609))
        {
            return Ru.p(number);
        }

        if (unit == YFP.O(-745883438))
        {
            return number;
        }

        if (unit == YFP.O(-745723517))
        {
            return Ru.p(number) * 12.0;
        }

        if (unit == YFP.O(-745915361))
        {
            return Ru.p(number) * 0.75;
        }

        return number / 10.0;
    }

    internal static double ToPoints(string value)
    {
        if (!IsValidLength(value))
        {
            return 0.0;
        }

        double number = GetNumber(value);
        string unit = GetUnit(value);
        if (unit == YFP.O(-745883429))
        {
            return Ru.B(number);
        }

        if (unit == YFP.O(-745852609))
        {
            return number;
        }

        if (unit == YFP.O(-745898781))
        {
            return Ru.m(number);
        }

        if (unit == YFP.O(-745723517))
        {
            return number * 12.0;
        }

        if (unit == YFP.O(-745915361))
        {
            return number * 0.75;
        }

        // Here the suffix that falls through is YFP.O(-745883438), which ToPoints, unlike the
        // other converters, does not test.
        return Ru.g(number);
    }

    internal static int ToPointsInteger(string value)
    {
        return Ru.D(ToPoints(value));
    }

    internal static int ParseStarValue(string value)
    {
        // Values without the suffix return int.MinValue as a sentinel, and Trim removes every
        // leading and trailing asterisk before parsing.
        if (!value.EndsWith(YFP.O(-745829628), StringComparison.Ordinal))
        {
            return int.MinValue;
        }

        return bu.W(value.Trim('*'));
    }

    internal static double ParsePercent(string value)
    {
        if (!value.EndsWith(YFP.O(-745846749), StringComparison.Ordinal))
        {
            return double.NaN;
        }

        // Replace strips every occurrence of the suffix, not just the trailing one.
        return bu.B3(value.Replace(YFP.O(-745846749), string.Empty));
    }

    internal static void ApplyWidth(string value, hCY percentTarget, qCF attributes, int key)
    {
        // Percent values go to percentTarget, and all others are converted by ParseLength and
        // stored under key.
        if (value.EndsWith(YFP.O(-745846749), StringComparison.Ordinal))
        {
            percentTarget.e(bu.B3(value.Replace(YFP.O(-745846749), string.Empty)));
        }
        else
        {
            attributes.m(key, ParseLength(value));
        }
    }

    internal static int ParseLength(string value)
    {
        if (bu.K3(value))
        {
            value = string.Format(YFP.O(-746581358), value);
        }

        return Ru.R(ToPoints(value));
    }

    private static string GetUnit(string value)
    {
        // Takes the last two characters, relying on IsValidLength having ensured at least three;
        // for example, "2.5XY" gives unit "XY" and number text "2.5".
        return value.Substring(value.Length - 2, 2);
    }

    private static double GetNumber(string value)
    {
        return bu.B3(value.Substring(0, value.Length - 2));
    }

    internal static bool IsValidLength(string value)
    {
        // A length of at least three leaves at least one character for the number after the
        // two-character suffix.
        if (!MN.t(value) || value.Length < 3)
        {
            return false;
        }

        string unit = value.Substring(value.Length - 2, 2);
        if (unit == YFP.O(-745883438) || unit == YFP.O(-745883429) || unit == YFP.O(-745898781) || unit == YFP.O(-745852609) || unit == YFP.O(-745723517) || unit == YFP.O(-745915361))
        {
            return true;
        }

        return false;
    }
}
