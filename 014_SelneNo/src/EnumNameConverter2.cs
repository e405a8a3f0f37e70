internal sealed class EnumNameConverter2 : ValueConverter<ValueKind3>
{
    /// <summary>
    /// Converts a value to a string.
    /// </summary>
    /// <param name="value">The value to be converted to string.</param>
    /// <returns>
    /// The <see cref="string"/> representation of <paramref name="value"/>.
    /// </returns>
    /// <exception cref="System.ArgumentException">Enum type is invalid.</exception>
    public override string Encode(ValueKind3 value)
    {
        // Values outside these four members, including undefined numeric values, throw
        // ArgumentException.
        switch (value)
        {
            case ValueKind3.Black:
                return StringDecoder.DecodeString(312696448);
            case ValueKind3.Grayscale:
                return StringDecoder.DecodeString(312700226);
            case ValueKind3.Palette:
                return StringDecoder.DecodeString(312700247);
            case ValueKind3.Color:
                return StringDecoder.DecodeString(312700267);
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Converts a string value to its equalient.
    /// </summary>
    /// <param name="value">A string value to be converted.</param>
    /// <param name="result">Converted value.</param>
    /// <returns>
    /// <c>true</c> if successfull.
    /// </returns>
    /// <exception cref="System.ArgumentException">Enum type is invalid.</exception>
    public override bool TryParse(string value, out ValueKind3 result)
    {
        // Lowered with the current culture and compared exactly, so only input whose lowered form
        // equals a text returned by Encode is accepted. A null value throws before any comparison.
        string lowered = value.ToLower();

        if (lowered == StringDecoder.DecodeString(312696448))
        {
            result = ValueKind3.Black;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312700226))
        {
            result = ValueKind3.Grayscale;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312700247))
        {
            result = ValueKind3.Palette;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312700267))
        {
            result = ValueKind3.Color;
            return true;
        }

        // Unmatched input throws instead of returning false, so callers get true or an exception,
        // never false.
        throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
