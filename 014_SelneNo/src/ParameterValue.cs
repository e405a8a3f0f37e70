/// <summary>
/// Formats a numbered record as a decoded prefix, then the referenced entry's caption when Info is
/// set, then a number suffix and a decoded closing string.
/// </summary>
internal sealed class ParameterValue : NumberedRecord
{
    public IGlyphEntry GetReference()
    {
        return Info;
    }

    public override string ToString()
    {
        string number = StringDecoder.DecodeString(312694175) + GetNumber().ToString();
        // A number of 0 drops the suffix entirely.
        if (GetNumber() == 0)
        {
            number = string.Empty;
        }
        if (Info == null)
        {
            return StringDecoder.DecodeString(312694189) + number + StringDecoder.DecodeString(312689988);
        }
        return StringDecoder.DecodeString(312694189) + Info.GetCaption() + number + StringDecoder.DecodeString(312689988);
    }
}
