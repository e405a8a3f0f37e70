/// <summary>
/// Converts the FormatKind2 members DateTime, Date, Year and UkEuropean to and from text names for
/// the ValueConverter base, using one decoded string per member in both directions. Encode throws
/// ArgumentException for any other value. TryParse lowers the input with the current culture's
/// ToLower, then compares it with the same four strings in order and returns true with the matching
/// member. When nothing matches it throws ArgumentException instead of returning false, and a null
/// input fails inside ToLower.
/// </summary>
internal sealed class FeiNameConverter : ValueConverter<FormatKind2>
{
    #region Methods

    public override string Encode(FormatKind2 value)
    {
        switch (value)
        {
            case FormatKind2.DateTime:
                return StringDecoder.DecodeString(312696421);
            case FormatKind2.Date:
                return StringDecoder.DecodeString(312696443);
            case FormatKind2.Year:
                return StringDecoder.DecodeString(312695548);
            case FormatKind2.UkEuropean:
                return StringDecoder.DecodeString(312696329);
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string text, out FormatKind2 value)
    {
        string lowered = text.ToLower();
        if (lowered == StringDecoder.DecodeString(312696421))
        {
            value = FormatKind2.DateTime;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312696443))
        {
            value = FormatKind2.Date;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312695548))
        {
            value = FormatKind2.Year;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312696329))
        {
            value = FormatKind2.UkEuropean;
            return true;
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }
    #endregion
}
