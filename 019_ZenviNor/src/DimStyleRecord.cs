/*
 * Writes a CadDimensionStyleTable as a DIMSTYLE object record through the BitWriter5 handed to the
 * base. HasExtraData calls nine empty virtual hooks in a fixed order for subclasses to fill, then
 * writes a false flag and returns true. CollectReferences appends handle records for owners,
 * reactors and the text style, and the xdata method clears each xdata Name. The entity name comes
 * from StyleName, and the record reports itself as unlocked and enabled.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
internal class DimStyleRecord : OwnedObjectRecord
{
    private ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable dimStyleTable;

    public DimStyleRecord(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable table, DimensionData data)
        : base(writer, table, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.DIMSTYLE, data)
    {
        this.dimStyleTable = table;
    }

    public ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable DimStyleTable()
    {
        return this.dimStyleTable;
    }

    /// <summary>
    /// Subclasses that override the hooks rely on this order, and the closing WriteFlag(false)
    /// comes after all of them.
    /// </summary>
    public override bool HasExtraData()
    {
        this.ReadHeader();
        this.ReadEntries();
        this.ReadTables();
        this.ReadExtensions();
        this.ReadXdata();
        this.ReadValues();
        this.ReadBody();
        this.ReadFooter();
        this.ReadOwners();
        WriteFlag(false);
        return true;
    }

    /// <summary>
    /// Entries go in this order: the soft owner with code 4, each reactor with code 4, the hard
    /// owner with code 3 when present, then two code 5 entries, the first with a null handle and
    /// the second with Dimtxsty.
    /// </summary>
    public override void CollectReferences(ItemCollection12 references)
    {
        GetReactors().Add(CreateHexHandleRecord(4, DimStyleTable().SoftOwner));
        foreach (string reactor in DimStyleTable().Reactors)
        {
            GetReactors().Add(CreateHexHandleRecord(4, reactor));
        }

        // hasFlag is cleared only when a hard owner exists; otherwise it keeps its earlier value.
        if (!string.IsNullOrEmpty(DimStyleTable().HardOwner))
        {
            hasFlag = false;
            GetReactors().Add(CreateHexHandleRecord(3, DimStyleTable().HardOwner));
        }

        GetReactors().Add(CreateHexHandleRecord(5, null));
        GetReactors().Add(CreateHexHandleRecord(5, DimStyleTable().Dimtxsty));
    }

    public override void __n50a15a5892e24166dec6cd72(ItemCollection12 references)
    {
        // Nothing happens when the container is null or holds no entries.
        if (DimStyleTable().XdataContainer != null && DimStyleTable().XdataContainer.Xdatas.Count > 0)
        {
            foreach (ZenviNor.FileFormats.Cad.CadObjects.CadXdata xdata in DimStyleTable().XdataContainer.Xdatas)
                xdata.Name = null;
        }
    }

    protected override string GetEntityName()
    {
        return DimStyleTable().StyleName;
    }

    protected override bool GetLockedFlag()
    {
        return false;
    }

    protected override bool GetEnabledFlag()
    {
        return true;
    }

    protected virtual void ReadHeader()
    {
    }

    protected virtual void ReadEntries()
    {
    }

    protected virtual void ReadTables()
    {
    }

    protected virtual void ReadExtensions()
    {
    }

    protected virtual void ReadValues()
    {
    }

    protected virtual void ReadOwners()
    {
    }

    protected virtual void ReadXdata()
    {
    }

    protected virtual void ReadBody()
    {
    }

    protected virtual void ReadFooter()
    {
    }

    /// <summary>
    /// Writes flags as a small int, followed by a zero small int and a zero byte.
    /// </summary>
    protected void ResetFlags(short flags)
    {
        WriteSmallInt(flags);
        WriteSmallInt(0);
        WriteByte(0);
    }
}
