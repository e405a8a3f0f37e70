/// <summary>
/// Record whose style is stored in the base record's low byte; a new instance is set to the
/// SetInterpolationMode kind, and its body length is always zero.
/// </summary>
internal sealed class StyleRecord2 : BoxRecordBase
{
    internal StyleRecord2()
    {
        this.SetKind(ColorKind.SetInterpolationMode);
    }
    internal StyleRecord2(BoxRecord source)
        : base(source)
    {
    }
    internal StyleKind Style()
    {
        return (StyleKind)this.GetLowByte();
    }
    internal void Style(StyleKind value)
    {
        this.SetLowByte((byte)value);
    }
    public override string ToString()
    {
        return string.Format(StringTable.d(2013519167), base.ToString(), this.Style());
    }
    internal override int ComputeBodyLength()
    {
        return 0;
    }
}
