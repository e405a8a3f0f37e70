/// <summary>
/// Serializes a record of two fixed-point values, two ByteOrderKind values and two EntityRef values
/// as eight big-endian 16-bit fields. The fields are written interleaved, start then end, and not
/// grouped by type.
/// </summary>
[StringValue]
internal sealed class RepresentationItem : BinaryRecord
{
    private FixedPoint start;
    private FixedPoint end;
    private ByteOrderKind normal;
    private ByteOrderKind direction;
    private EntityRef owner;
    private EntityRef parent;
    public RepresentationItem()
    {
        // The level is fixed at construction; nothing else in this class changes it.
        set_Level(1005);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetBodyLength()
    {
        return 16;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 5;
    }
    public FixedPoint GetStart()
    {
        return start;
    }
    public void SetStart(FixedPoint value)
    {
        start = value;
    }
    public FixedPoint GetEnd()
    {
        return end;
    }
    public void SetEnd(FixedPoint value)
    {
        end = value;
    }
    public ByteOrderKind GetNormal()
    {
        return normal;
    }
    public void SetNormal(ByteOrderKind value)
    {
        normal = value;
    }
    public ByteOrderKind GetDirection()
    {
        return direction;
    }
    public void SetDirection(ByteOrderKind value)
    {
        direction = value;
    }
    public EntityRef GetOwner()
    {
        return owner;
    }
    public void SetOwner(EntityRef value)
    {
        owner = value;
    }
    public EntityRef GetParent()
    {
        return parent;
    }
    public void SetParent(EntityRef value)
    {
        parent = value;
    }
    protected override void __n73cb3aacec2c20472b9b6f77(ZenviNor.StreamContainer dataStream)
    {
        // The integer and fraction parts are each cast to ushort, which keeps only the low 16
        // bits. An integer part of 70000 would be written as 4464.
        dataStream.Write(BigEndianConverter.UInt16ToBigEndianBytes((ushort)GetStart().GetInteger()));
        dataStream.Write(BigEndianConverter.UInt16ToBigEndianBytes((ushort)GetStart().GetFraction()));
        // The enum and reference values go through int and then short, so anything outside the
        // 16-bit range is truncated in the same way.
        dataStream.Write(BigEndianConverter.Int16ToBigEndianBytes((short)(int)GetNormal()));
        dataStream.Write(BigEndianConverter.Int16ToBigEndianBytes((short)(int)GetOwner()));
        // The end group mirrors the start group. Changing the order here changes the layout that
        // readers of the 16-byte body expect.
        dataStream.Write(BigEndianConverter.UInt16ToBigEndianBytes((ushort)GetEnd().GetInteger()));
        dataStream.Write(BigEndianConverter.UInt16ToBigEndianBytes((ushort)GetEnd().GetFraction()));
        dataStream.Write(BigEndianConverter.Int16ToBigEndianBytes((short)(int)GetDirection()));
        dataStream.Write(BigEndianConverter.Int16ToBigEndianBytes((short)(int)GetParent()));
    }
}
