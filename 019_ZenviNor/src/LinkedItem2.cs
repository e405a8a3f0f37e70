/// <summary>
/// Holds a TraceEntity item and a parent CadInsertEntity, and reports the fixed type name
/// DimensionStyleOverride. SetParent also points the parent's block record back at this instance
/// unless it already does, and a null parent throws.
/// </summary>
internal class LinkedItem2 : ValueNode
{
    public override string GetTypeName()
    {
        return "DimensionStyleOverride";
    }

    private CadInsertEntity parent;
    private TraceEntity item;

    public TraceEntity GetItem()
    {
        return this.item;
    }

    public void SetItem(TraceEntity value)
    {
        this.item = value;
    }

    public CadInsertEntity GetParent2()
    {
        return this.parent;
    }

    public void SetParent(CadInsertEntity value)
    {
        this.parent = value;
        if (this.parent.GetBlockRecord() != this)
            this.parent.SetBlockRecord(this);
    }
}
