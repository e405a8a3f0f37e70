/// <summary>
/// Record carrying one boolean flag. ReadPayload actually writes: a big-endian 1651470188 followed
/// by one byte, 1 for true and 0 for false.
/// </summary>
[Configuration(FormatKind.Fields)]
[Label]
internal sealed class FillStyleRecord : WmfObjectBase
{
    [Serialized]
    private bool flag;

    [DefaultConstructor]
    private protected FillStyleRecord()
    {
    }
    public FillStyleRecord(PrefixedValue a)
        : this(a, false)
    {
    }
    internal FillStyleRecord(PrefixedValue a, bool b)
        : base(a)
    {
        this.SetFlag(b);
    }

    public override int GetPayloadSize()
    {
        // Returns the same value that ReadPayload writes at the start of the payload.
        return 1651470188;
    }
    public bool GetFlag()
    {
        return this.flag;
    }
    public void SetFlag(bool a)
    {
        this.flag = a;
    }
    public override int GetMinPayloadSize()
    {
        // One byte more than GetSize, for the flag byte.
        return GetSize() + 1;
    }
    protected override void ReadPayload(SelneNo.StreamContainer a)
    {
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(1651470188));
        byte b = (byte)(this.GetFlag() ? 1 : 0);
        a.WriteByte(b);
    }
}
