using System;

/// <summary> Converts <see cref="EnumKindB" /> values to and from strings. </summary>
/// <seealso cref="ValueConverter{T}" />
internal sealed class BinaryEnumConverter : ValueConverter<EnumKindB>
{
    /// <param name="type">The value to convert.</param>
    /// <returns>A string. It may not be null.</returns>
    /// <exception cref="ArgumentException">Thrown when the value is not recognised.</exception>
    public override string Encode(EnumKindB type)
    {
        // Unknown values fall out of the switch and reach the throw below.
        switch (type)
        {
            case EnumKindB.Primary:
            {
                return StringDecoder.DecodeString(312695138);
            }

            case EnumKindB.Secondary:
            {
                return StringDecoder.DecodeString(312698448);
            }

            default:
            {
                break;
            }
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>Attempts to parse a string.</summary>
    /// <exception cref="ArgumentException">Thrown when the string is not recognised.</exception>
    /// <param name="value">    The value to parse.</param>
    /// <param name="format"> [out] The result to use.</param>
    /// <returns>true if it succeeds.</returns>
    public override bool TryParse(string value, out EnumKindB format)
    {
        // The input is lower-cased, and it must equal one of the two strings Encode returns.
        string oldValue = value.ToLower();
        if (oldValue == StringDecoder.DecodeString(312695138))
        {
            format = EnumKindB.Primary;
            return true;
        }

        if (oldValue == StringDecoder.DecodeString(312698448))
        {
            format = EnumKindB.Secondary;
            return true;
        }

        // A parse failure uses a different message id from an Encode failure.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
