/// <summary>
/// Converts the three jfo members to decoded names and back. Encode returns one name per member and
/// throws ArgumentException for any other value. TryParse lowercases its input before comparing it
/// with the same decoded names. It throws instead of returning false when nothing matches, so a
/// true result is the only normal outcome.
/// </summary>
internal sealed class ModeNameConverter2 : ValueConverter<jfo>
{
    public override string Encode(jfo value)
    {
        switch (value)
        {
            case jfo.Axial:
                return StringDecoder.DecodeString(312695121);
            case jfo.Coronal:
                return StringDecoder.DecodeString(312701193);
            case jfo.Saggittal:
                return StringDecoder.DecodeString(312701209);
            default:
                throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string value, out jfo res)
    {
        // ToLower uses the current culture, and a null value throws here before any comparison.
        string lower = value.ToLower();
        if (lower == StringDecoder.DecodeString(312695121))
        {
            res = jfo.Axial;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312701193))
        {
            res = jfo.Coronal;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312701209))
        {
            res = jfo.Saggittal;
            return true;
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
