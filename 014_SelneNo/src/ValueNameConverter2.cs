using System;

/// <summary>
/// Contains enumeration converter class
/// </summary>
internal sealed class ValueNameConverter2 : ValueConverter<ValueKind>
{
    /// <summary>
    /// Returns enumeration value as a <see cref="string" />
    /// </summary>
    /// <param name="value">Enum value instance</param>
    /// <returns>Enum value instance ans a string</returns>
    /// <exception cref="ArgumentException">Requested enum value is not set</exception>
    public override string Encode(ValueKind value)
    {
        switch (value)
        {
            case ValueKind.First:
                return StringDecoder.DecodeString(312695121);
            case ValueKind.Second:
                return StringDecoder.DecodeString(312697289);
            case ValueKind.Third:
                return StringDecoder.DecodeString(312697299);
            case ValueKind.Fourth:
                return StringDecoder.DecodeString(312697341);
            case ValueKind.Fifth:
                return StringDecoder.DecodeString(312697229);
            case ValueKind.Sixth:
                return StringDecoder.DecodeString(312697238);
            case ValueKind.Seventh:
                return StringDecoder.DecodeString(312697250);
            case ValueKind.Eighth:
                return StringDecoder.DecodeString(312697269);
            case ValueKind.Ninth:
                return StringDecoder.DecodeString(312697182);
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <summary>
    /// Tries to retrieve enumeration value <seealso cref="ValueKind"/> by string representation
    /// </summary>
    /// <param name="value">String value</param>
    /// <param name="result">Result value</param>
    /// <returns>True, if convertion was successfull</returns>
    /// <exception cref="ArgumentException">Requested enum value is not set</exception>
    public override bool TryParse(string value, out ValueKind result)
    {
        var lowered = value.ToLower();
        if (lowered == StringDecoder.DecodeString(312695121))
        {
            result = ValueKind.First;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697289))
        {
            result = ValueKind.Second;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697299))
        {
            result = ValueKind.Third;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697341))
        {
            result = ValueKind.Fourth;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697229))
        {
            result = ValueKind.Fifth;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697238))
        {
            result = ValueKind.Sixth;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697250))
        {
            result = ValueKind.Seventh;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697269))
        {
            result = ValueKind.Eighth;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697182))
        {
            result = ValueKind.Ninth;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
