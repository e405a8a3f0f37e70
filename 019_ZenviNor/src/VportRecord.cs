/*
 * Reads and writes a CadVportTableObject in DWG object data. ReadBody stores the object handle as
 * text, reads the xdata and two integers, then ReadTail collects object references. ReadExtraData
 * resolves code-4 references into SoftOwner, and ReadCommonData copies the handle and soft owner
 * into the document's vport table. Process writes the xdata, two zero integers and the collected
 * references back out.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class VportRecord : DwgObjectReader
{
    private readonly CadVportTableObject vportTable;

    private List<HandleEntry> entries;

    public VportRecord(CadVportTableObject cadVportTableObject, AcDbObjectType acDbObjectType, DimensionData dimensionData) : base(cadVportTableObject, acDbObjectType, dimensionData)
    {
        this.vportTable = cadVportTableObject;
        SetEntries(new List<HandleEntry>());
    }

    public override void ReadExtraData(EntityCollection collection)
    {
        HandleEntry entry = default;

        foreach (HandleEntry item in GetEntries())
        {
            // Only code-4 entries set SoftOwner; when several exist, the last one wins.
            if (item.GetCode() != 4)
            {
                continue;
            }

            entry = item;
            DwgObjectReader owner = collection.FindByHandle(entry.GetHandle());
            // A handle with no matching object gives a fixed resource string instead of a hex
            // handle.
            vportTable.SoftOwner = owner == null ? ResourceStrings2.GetString(-923332216) : owner.GetHandle2().ToString("X");
        }
    }

    public CadVportTableObject GetVportTable()
    {
        return vportTable;
    }

    protected List<HandleEntry> GetEntries()
    {
        return entries;
    }

    protected void SetEntries(List<HandleEntry> value)
    {
        entries = value;
    }

    public override void ReadBody()
    {
        vportTable.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(vportTable.XdataContainer);
        OnWriteStart();
        // The value read here is discarded, and Process writes 0 in its place.
        ReadInt();
        OnWriteEnd();
        ReadInt();
        ReadTail();
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetVports().CadSymbolTableGroupCodes.Init();
        // The values copied here come from ReadBody and ReadExtraData, so both must already have
        // run.
        document.GetVports().CadSymbolTableGroupCodes.ObjectHandle = vportTable.ObjectHandle;
        document.GetVports().CadSymbolTableGroupCodes.SoftOwner = vportTable.SoftOwner;
    }

    public override void Process(BitWriter5 writer)
    {
        reader.WriteXData(vportTable.XdataContainer);
        OnPrepare();
        reader.WriteInteger(0);
        OnFinish();
        reader.WriteInteger(0);
        WriteFields(writer);
    }

    protected virtual void OnWriteStart()
    {
    }

    protected virtual void OnWriteEnd()
    {
    }

    protected override void ReadTail()
    {
        // Reading stops short of czfd by 24: if czfd returns 100, references are read while the
        // position is below 76.
        const int offsetToException = 24;

        while (GetPosition() < GetStream().czfd() - offsetToException)
        {
            GetEntries().Add(ReadObjectRef());
        }
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        HandleEntry item = default;

        foreach (HandleEntry entry in GetEntries())
        {
            item = entry;
            // References go out in the order ReadTail collected them.
            reader.__n93c0563273cdad678246dfe8(item);
        }
    }

    protected virtual void OnPrepare()
    {
    }

    protected virtual void OnFinish()
    {
    }
}
