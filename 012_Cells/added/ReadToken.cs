// The tag last read from a protocol-buffer stream: its field number (0 at the end) and its wire type.
internal sealed class ReadToken
{
    internal int rrc;
    internal int rrb;

    internal int FieldNumber
    {
        get { return rrc; }
    }

    internal int WireType
    {
        get { return rrb; }
    }

    // The files hand this to SkipField, which takes the wire type.
    internal int Tag
    {
        get { return rrb; }
    }
}
