using System;

/// <summary> Converts <see cref="EnumKindA" /> values to and from strings. </summary>
/// <seealso cref="ValueConverter{T}" />
internal sealed class EnumNameConverter : ValueConverter<EnumKindA>
{
    /// <param name="type">The value to convert.</param>
    /// <returns>A string.</returns>
    /// <exception cref="ArgumentException">Thrown when the value is not recognised.</exception>
    public override string Encode(EnumKindA type)
    {
        // TryParse compares against the same decoded strings, so any new kind needs matching
        // entries in both methods.
        switch (type)
        {
            case EnumKindA.ImageSource:
            {
                return StringDecoder.DecodeString(312698956);
            }

            case EnumKindA.Edge:
            {
                return StringDecoder.DecodeString(312695025);
            }

            case EnumKindA.Viewport:
            {
                return StringDecoder.DecodeString(312698975);
            }

            case EnumKindA.Units:
            {
                return StringDecoder.DecodeString(312698990);
            }

            default:
            {
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
            }
        }
    }

    /// <exception cref="ArgumentException">Thrown when the string is not recognised.</exception>
    /// <param name="value">   The string to parse.</param>
    /// <param name="result"> [out] The parsed value.</param>
    /// <returns>true if the conversion is performed successfully.</returns>
    public override bool TryParse(string value, out EnumKindA result)
    {
        // The input is lower-cased before comparing, so only decoded names already in lower case
        // can match. A null value fails here with NullReferenceException.
        string oldValue = value.ToLower();
        if (oldValue == StringDecoder.DecodeString(312698956))
        {
            result = EnumKindA.ImageSource;
            return true;
        }

        if (oldValue == StringDecoder.DecodeString(312695025))
        {
            result = EnumKindA.Edge;
            return true;
        }

        if (oldValue == StringDecoder.DecodeString(312698975))
        {
            result = EnumKindA.Viewport;
            return true;
        }

        if (oldValue == StringDecoder.DecodeString(312698990))
        {
            result = EnumKindA.Units;
            return true;
        }

        // An unrecognised string throws ArgumentException instead of returning false.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
