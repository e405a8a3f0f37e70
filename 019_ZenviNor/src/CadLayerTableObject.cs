/*
 * Reads and writes a layer table object in a DWG-style bit stream. ReadBody stores the handle and
 * extended data, reads two integers and then fills the handle list in ReadTail. ReadExtraData
 * later resolves those handles against the entity collection to set the soft and hard owners, and
 * ReadCommonData copies the handle and owners into the document's layer group codes. Process
 * writes the same sequence back, with zeros for the two integers.
 */
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;

internal class CadLayerTableObject : DwgObjectReader
{
    private CadLayerTable _layerTable;
    /// <summary>
    /// Handle references collected by ReadTail, resolved by ReadExtraData and written back by
    /// WriteFields.
    /// </summary>
    private List<HandleEntry> _entries;

    public CadLayerTableObject(CadLayerTable obj, AcDbObjectType objectType, DimensionData data)
        : base(obj, objectType, data)
    {
        this._layerTable = obj;
        // Starts as an empty list so that ReadTail can add to it, and the loops in ReadExtraData
        // and WriteFields run zero times if nothing was read.
        SetEntries(new List<HandleEntry>());
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        foreach (HandleEntry entry in GetEntries())
        {
            // Code 4 sets the soft owner, falling back to a fixed resource string when the handle
            // does not resolve. If there are several code 4 entries, the last one wins.
            if (entry.GetCode() == 4)
            {
                DwgObjectReader tmpEntityObject = entities.FindByHandle(entry.GetHandle());
                if (tmpEntityObject != null)
                {
                    _layerTable.SoftOwner = tmpEntityObject.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                }
                else
                {
                    _layerTable.SoftOwner = ResourceStrings2.GetString(-923332216);
                }
            }
            // Code 3 sets the hard owner only when the handle resolves, so an unresolved handle
            // leaves any earlier value in place.
            if (entry.GetCode() == 3)
            {
                DwgObjectReader handleToSet = entities.FindByHandle(entry.GetHandle());
                if (handleToSet != null)
                {
                    _layerTable.HardOwner = handleToSet.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                }
            }
        }
    }

    public CadLayerTable GetLayerTable()
    {
        return _layerTable;
    }

    protected List<HandleEntry> GetEntries()
    {
        return _entries;
    }

    protected void SetEntries(List<HandleEntry> value)
    {
        _entries = value;
    }

    public override void ReadBody()
    {
        long handle = GetHandle2();
        this._layerTable.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this._layerTable.XdataContainer);
        this.OnBeforeWrite();
        // Both integers are read and discarded, and Process writes 0 in the same two positions
        // with matching hook calls in between.
        this.ReadInt();
        this.OnAfterRead();
        this.ReadInt();
        this.ReadTail();
    }

    public override void Process(BitWriter5 writer)
    {
        this.reader.WriteXData(this._layerTable.XdataContainer);
        this.OnBeginRead();
        this.reader.WriteInteger(0);
        this.OnPrepare();
        this.reader.WriteInteger(0);
        this.WriteFields(writer);
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        // Init runs before the three assignments, so the copied values are set after it.
        document.GetLayers().CadSymbolTableGroupCodes.Init();
        CadSymbolTableGroupCodes groupCodes = document.GetLayers().CadSymbolTableGroupCodes;
        groupCodes.ObjectHandle = this._layerTable.ObjectHandle;
        document.GetLayers().CadSymbolTableGroupCodes.SoftOwner = this._layerTable.SoftOwner;
        document.GetLayers().CadSymbolTableGroupCodes.HardOwner = this._layerTable.HardOwner;
    }

    protected virtual void OnBeforeWrite()
    {
    }

    protected virtual void OnAfterRead()
    {
    }

    protected override void ReadTail()
    {
        // Reading stops 24 positions short of the object data boundary. With a boundary of 1000, a
        // position of 980 ends the loop because 980 is not below 976.
        int boundaryOffset = 24;
        while (GetPosition() < GetStream().GetObjectDataBoundary() - boundaryOffset)
        {
            GetEntries().Add(ReadObjectRef());
        }
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        // Entries are written in the same order ReadTail read them.
        foreach (HandleEntry entry in GetEntries())
        {
            this.reader.WriteHandleEntry(entry);
        }
    }

    protected virtual void OnBeginRead()
    {
    }

    protected virtual void OnPrepare()
    {
    }
}
