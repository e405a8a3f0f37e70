/*
 * Parses strings made of a number followed by a two-character unit suffix and converts them into
 * several measures through Ag helpers. HasUnit gates the three unit converters: only six suffixes
 * pass, and any other input yields zero. GetNumber and GetUnit split the string at its last two
 * characters. The star and suffixed parsers check their own marker suffixes and signal a missing
 * marker with int.MinValue or NaN.
 */
using System;

internal static class MeasurementParser
{
    internal static int ToIntegerUnits(string value)
    {
        // Input without a recognised unit returns 0 instead of throwing.
        if (!MeasurementParser.HasUnit(value))
        {
            return 0;
        }
        double num = MeasurementParser.GetNumber(value);
        string unit = MeasurementParser.GetUnit(value);
        if (unit == iEb.i(-612939574))
        {
            return Ag.Q(num);
        }
        if (unit == iEb.i(-612973146))
        {
            return Ag.P(num);
        }
        if (unit == iEb.i(-612939565))
        {
            return Ag.L(num);
        }
        // This suffix is scaled by 12 before Ag.P. For example, a number of 2 becomes 2 × 12 = 24
        // before the call.
        if (unit == iEb.i(-613182445))
        {
            return Ag.P(num * 12.0);
        }
        if (unit == iEb.i(-612903649))
        {
            // The number is scaled by 0.75 first, so 8 becomes 6 before Ag.P.
            return Ag.P(num * 0.75);
        }
        // Every suffix that HasUnit accepts but that is not matched above lands here, including
        // the one ToPoints sends to Ag.h.
        return Ag.J(num);
    }

    internal static double ToCentimeters(string value)
    {
        if (!MeasurementParser.HasUnit(value))
        {
            return 0.0;
        }
        double num = MeasurementParser.GetNumber(value);
        string unit = MeasurementParser.GetUnit(value);
        if (unit == iEb.i(-612939574))
        {
            return Ag.v(num);
        }
        if (unit == iEb.i(-612973146))
        {
            return Ag.x(num);
        }
        if (unit == iEb.i(-612939565))
        {
            // One accepted suffix is returned unconverted.
            return num;
        }
        if (unit == iEb.i(-613182445))
        {
            // These two branches use the same ×12 and ×0.75 factors as ToIntegerUnits, but apply
            // them after Ag.x instead of before.
            return Ag.x(num) * 12.0;
        }
        if (unit == iEb.i(-612903649))
        {
            return Ag.x(num) * 0.75;
        }
        // The remaining accepted suffixes are divided by ten, so 25 becomes 2.5.
        return num / 10.0;
    }

    internal static double ToPoints(string value)
    {
        if (!MeasurementParser.HasUnit(value))
        {
            return 0.0;
        }
        double num = MeasurementParser.GetNumber(value);
        string unit = MeasurementParser.GetUnit(value);
        if (unit == iEb.i(-612939574))
        {
            return Ag.f(num);
        }
        if (unit == iEb.i(-612973146))
        {
            // This suffix is returned as is. The ×12 and ×0.75 branches below scale the number
            // directly, without a helper.
            return num;
        }
        if (unit == iEb.i(-613182440))
        {
            return Ag.h(num);
        }
        if (unit == iEb.i(-613182445))
        {
            return num * 12.0;
        }
        if (unit == iEb.i(-612903649))
        {
            return num * 0.75;
        }
        // Accepted suffixes that are not matched above fall through to Ag.k.
        return Ag.k(num);
    }

    internal static int ToIntegerPoints(string value)
    {
        // Unitless input reaches Ag.R as 0.0 from ToPoints.
        return Ag.R(MeasurementParser.ToPoints(value));
    }

    internal static int ParseStarValue(string value)
    {
        // Without the marker suffix, int.MinValue is the result. Otherwise Trim strips every
        // leading and trailing asterisk before Tf.V parses the rest.
        if (!value.EndsWith(iEb.i(-612991365), StringComparison.Ordinal))
        {
            return int.MinValue;
        }
        return Tf.V(value.Trim('*'));
    }

    internal static double ParseSuffixedValue(string value)
    {
        // NaN marks a missing suffix. Replace removes every occurrence of the marker, not only the
        // trailing one, before Tf.fa parses what remains.
        if (!value.EndsWith(iEb.i(-612978616), StringComparison.Ordinal))
        {
            return double.NaN;
        }
        return Tf.fa(value.Replace(iEb.i(-612978616), string.Empty));
    }

    internal static void ApplyValue(string value, RZa target, jbb properties, int key)
    {
        // A value ending in the marker goes straight to target.l as a parsed number. Any other
        // value is stored in properties under key as a ParseLength result, so the two outcomes
        // update different objects.
        if (value.EndsWith(iEb.i(-612978616), StringComparison.Ordinal))
        {
            target.l(Tf.fa(value.Replace(iEb.i(-612978616), string.Empty)));
        }
        else
        {
            ((qY)properties).h(key, (object)MeasurementParser.ParseLength(value));
        }
    }

    internal static int ParseLength(string value)
    {
        // Values that Tf.oa accepts are reformatted before conversion. A value that still fails
        // HasUnit gives 0.0 from ToPoints, which Ag.N then converts.
        if (Tf.oa(value))
        {
            value = System.String.Format(iEb.i(-612374217), (object)value);
        }
        double num = MeasurementParser.ToPoints(value);
        return Ag.N(num);
    }

    private static string GetUnit(string value)
    {
        // This assumes at least two characters; every caller runs HasUnit first, which requires a
        // length of three or more.
        return value.Substring(value.Length - 2, 2);
    }

    private static double GetNumber(string value)
    {
        return Tf.fa(value.Substring(0, value.Length - 2));
    }

    internal static bool HasUnit(string value)
    {
        // A length under three is rejected so that at least one character remains for the number
        // once the two-character suffix is removed.
        if (!VO.d(value) || value.Length < 3)
        {
            return false;
        }
        string unit = value.Substring(value.Length - 2, 2);
        if (unit == iEb.i(-612939565) || unit == iEb.i(-612939574) || (unit == iEb.i(-613182440) || unit == iEb.i(-612973146)) || (unit == iEb.i(-613182445) || unit == iEb.i(-612903649)))
        {
            return true;
        }
        return false;
    }
}
