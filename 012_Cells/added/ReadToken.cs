// The tag last read from a protocol-buffer stream: its field number (0 at the end) and its wire type.
internal sealed class ReadToken
{
    internal int fieldNumber;
    internal int wireType;

    internal int FieldNumber
    {
        get { return fieldNumber; }
    }

    internal int WireType
    {
        get { return wireType; }
    }

    // The files hand this to SkipField, which takes the wire type.
    internal int Tag
    {
        get { return wireType; }
    }
}
