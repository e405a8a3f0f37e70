internal sealed class TypedLabel : FlaggedRecord
{
    public string Prefix;
    public string Value;

    public TypedLabel(BitStreamReader reader) : base(reader)
    {
        // Strings are read only when the first flag bit is set. The prefix comes before the value
        // and exists only for urn boxes.
        if (flagBits[0])
        {
            if (BoxType == BoxType.urn)
            {
                Prefix = reader.ReadNullTerminatedString();
            }

            Value = reader.ReadNullTerminatedString();
        }
    }

    public string Describe9() => $"{BoxType}{StringDecoder.DecodeString(312691584)}{Value}{StringDecoder.DecodeString(312691584)}{Prefix}";
}
