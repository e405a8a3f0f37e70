/*
 * Converts MetricsFormat15RulersFontMeasuringUnit values to and from strings; Encode and TryParse
 * use the same three decoded string ids, so each member maps to one string and back.
 */
using System;

internal sealed class ThreeValueEnumConverter : ValueConverter<MetricsFormat15RulersFontMeasuringUnit>
{
    public override string Encode(MetricsFormat15RulersFontMeasuringUnit enumValue)
    {
        switch (enumValue)
        {
            case MetricsFormat15RulersFontMeasuringUnit.LineStackingRuby:
                {
                    return StringDecoder.DecodeString(312695084);
                }
            case MetricsFormat15RulersFontMeasuringUnit.TopRules:
                {
                    return StringDecoder.DecodeString(312697398);
                }
            case MetricsFormat15RulersFontMeasuringUnit.BottomRules:
                {
                    return StringDecoder.DecodeString(312698317);
                }
            default:
                // Any other enum value, including an undefined cast integer, throws instead of
                // producing a string.
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string enumString, out MetricsFormat15RulersFontMeasuringUnit enumValue)
    {
        // Input is lowercased with ToLower before comparing, and a null enumString fails at this
        // call.
        string lowered = enumString.ToLower();
        if (lowered == StringDecoder.DecodeString(312695084))
        {
            enumValue = MetricsFormat15RulersFontMeasuringUnit.LineStackingRuby;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697398))
        {
            enumValue = MetricsFormat15RulersFontMeasuringUnit.TopRules;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312698317))
        {
            enumValue = MetricsFormat15RulersFontMeasuringUnit.BottomRules;
            return true;
        }
        // No path returns false: a string matching none of the three throws ArgumentException, so
        // callers see an exception rather than a false result.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
