/// <summary>
/// Plain holder for a 16-bit key and two byte fields, kind and tag. The setters check nothing.
/// </summary>
internal sealed class RecordHeader3
{
    private ushort key;
    private byte kind;
    private byte tag;

    public ushort GetKey()
    {
        return this.key;
    }

    public void SetKey(ushort value)
    {
        this.key = value;
    }

    public byte GetKind()
    {
        return this.kind;
    }

    public void SetKind(byte value)
    {
        this.kind = value;
    }

    public byte GetTag()
    {
        return this.tag;
    }

    public void SetTag(byte value)
    {
        this.tag = value;
    }
}
