/// <summary>
/// Converts Rotation values to and from text using five decoded strings, one per value. The same
/// string ids serve both directions. TryParse lowercases its input before comparing. Both methods
/// throw ArgumentException for anything outside the five values.
/// </summary>
internal sealed class OrientationTextConverter : ValueConverter<Rotation>
{
    public override string Encode(Rotation value)
    {
        switch (value)
        {
            case Rotation.Rotate0:
                return StringDecoder.DecodeString(312696568);
            case Rotation.Rotate90:
                return StringDecoder.DecodeString(312696460);
            case Rotation.Rotate180:
                return StringDecoder.DecodeString(312696448);
            case Rotation.Rotate270:
                return StringDecoder.DecodeString(312696468);
            case Rotation.FromImage:
                return StringDecoder.DecodeString(312696489);
            default:
                // A Rotation outside the five named members, such as an int cast to the enum,
                // throws instead of returning text.
                throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }
    public override bool TryParse(string text, out Rotation value)
    {
        // ToLower uses the current culture, and a null text throws NullReferenceException here
        // before any comparison.
        string lowered = text.ToLower();
        if (lowered == StringDecoder.DecodeString(312696568))
        {
            value = Rotation.Rotate0;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312696460))
        {
            value = Rotation.Rotate90;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312696448))
        {
            value = Rotation.Rotate180;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312696468))
        {
            value = Rotation.Rotate270;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312696489))
        {
            value = Rotation.FromImage;
            return true;
        }
        // Unmatched text throws ArgumentException, so this method either returns true or throws;
        // it never returns false.
        throw new System.ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
