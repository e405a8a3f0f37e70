/// <summary>
/// Record whose content is a one-byte code. SetKind passes a kind's low byte to the base
/// SetLowByte, GetCode reads the base flags byte, and the body length is reported as 0.
/// </summary>
internal sealed class ControlWriter : PaletteIndexedBase
{
    internal ControlWriter()
    {
        // The default kind comes from a numeric constant, and SetKind keeps only its low byte.
        this.SetKind((ColorKind)16435);
    }

    internal ControlWriter(BoxRecord record)
        : base(record)
    {
    }

    internal ControlKind Clone()
    {
        return (ControlKind)base.Clone();
    }

    internal void SetKind(ControlKind kind)
    {
        base.SetLowByte((byte)kind);
    }

    internal byte GetCode()
    {
        return base.GetFlagsByte();
    }

    internal void SetLowByte(byte value)
    {
        base.SetFlagsByte(value);
    }

    internal override int ComputeBodyLength()
    {
        return 0;
    }
}
