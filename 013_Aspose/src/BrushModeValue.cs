/// <summary>
/// Wraps a box record whose low byte holds a BrushMode; the parameterless constructor sets its kind
/// to 16419, it reports a data size of zero and formats itself from a string-table template.
/// </summary>
internal sealed class BrushModeValue : BoxRecordBase
{
    internal BrushModeValue()
    {
        this.SetKind((ColorKind)16419);
    }
    internal BrushModeValue(BoxRecord record) : base(record)
    {
    }
    internal BrushMode GetMode()
    {
        return(BrushMode)base.GetLowByte();
    }
    internal void SetMode(BrushMode mode)
    {
        this.SetLowByte((byte)mode);
    }
    public override string ToString()
    {
        return string.Format(StringTable.GetString(2013519216), (object)base.ToString(),(object) this.GetMode());
    }
    internal override int GetDataSize()
    {
        return 0;
    }
}
