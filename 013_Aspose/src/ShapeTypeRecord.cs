/// <summary>
/// Record with a zero-length body carrying one flags byte; the default constructor sets kind
/// SetClipRegion, SetShapeType stores through the base SetLowByte, and this class's own SetLowByte
/// writes the byte that RawValue reads.
/// </summary>
internal sealed class ShapeTypeRecord : PaletteIndexedBase
{
    internal ShapeTypeRecord()
    {
        this.SetKind(ColorKind.SetClipRegion);
    }

    internal ShapeTypeRecord(BoxRecord source)
        : base(source)
    {
    }

    internal new ControlKind Clone()
    {
        return (ControlKind)base.Clone();
    }

    internal void SetShapeType(ControlKind kind)
    {
        base.SetLowByte((byte)kind);
    }

    internal byte RawValue()
    {
        return this.GetFlagsByte();
    }

    internal new void SetLowByte(byte value)
    {
        this.SetFlagsByte(value);
    }

    internal override int ComputeBodyLength()
    {
        return 0;
    }
}
