/*
 * Serializes a CAD dictionary as a DWG dictionary object record. CollectReferences must run before
 * Close, because it fills the handle list that Close writes last through OnInitialize. Close
 * writes the xdata, the reactor count, one false bit, the entry count and every entry name, in
 * that order. The empty virtual hooks let subclasses insert extra fields at fixed points in that
 * sequence. PrepareXdata clears the names of the stored xdata entries beforehand.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DictionaryObject : CadObjectRecord3
{
    protected CadDictionary dictionary;
    /// <summary>
    /// Filled by CollectReferences and written in insertion order by OnInitialize; it stays empty
    /// if CollectReferences was never called.
    /// </summary>
    internal List<HandleEntry> handles;
    public DictionaryObject(BitWriter5 writer, CadDictionary cadDictionary, DimensionData dimensionData) : base(AcDbObjectType.DICTIONARY, dimensionData)
    {
        this.SetBuffer(writer);
        this.dictionary = cadDictionary;
        this.handles = new List<HandleEntry>();
    }

    public CadDictionary GetCadDictionary()
    {
        return this.dictionary;
    }

    /// <summary>
    /// Returns the same field as GetCadDictionary.
    /// </summary>
    public CadDictionary GetStoredDictionary()
    {
        return this.dictionary;
    }

    public override void Close()
    {
        this.WriteXData(this.GetCadDictionary().XdataContainer);
        this.WriteXdataHeader();
        this.WriteInteger(this.GetStoredDictionary().Numreactors);
        this.WriteReactorHeader();
        this.GetObjectReader().WriteBit(false);
        var count = this.GetCadDictionary().EntryNames.Count;
        // The count written here comes from EntryNames, so the names loop below writes exactly
        // that many strings.
        this.WriteInteger(count);
        this.WriteEntryCountHeader();
        this.WriteEntryHeader();
        foreach (var name in this.GetCadDictionary().EntryNames)
        {
            this.WriteString(name);
        }

        // Handles are written after all the names, so their order in the list is their order in
        // the output.
        this.OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 objects)
    {
        if (!string.IsNullOrEmpty(this.GetCadDictionary().SoftOwner))
        {
            // SoftOwner is parsed as hexadecimal, so "1F" gives 31; text that is not hexadecimal
            // makes Convert throw a FormatException.
            var ownerHandle = Convert.ToInt64(this.GetCadDictionary().SoftOwner, 16);
            HandleEntry ownerEntry = CreateHandleEntry(4, this.CountSignificantBytes(ownerHandle), ownerHandle);
            // Chooses how the owner is referenced. For example, with a start position of 40, an
            // owner of 39 gives offset 1 and a code 8 entry with no bytes. An owner of 35 gives
            // offset 5 and a code 12 entry carrying 5. An owner of 10 gives offset 30, which falls
            // to the lookup below.
            var offset = this.GetStartPosition() - ownerHandle;
            if (offset == 1)
            {
                this.handles.Add(CreateHandleEntry(8, 0, 0));
            }
            else if (offset > 1 && offset < 12)
            {
                this.handles.Add(CreateHandleEntry(12, this.CountSignificantBytes(offset), offset));
            }
            else
            {
                CadObjectRecord3 owner = objects.Find(ownerHandle);
                // A material or table style owner still gets the relative code 12 form when the
                // offset is below 150; any other owner gets the absolute code 4 entry.
                if ((owner is CadMaterialRecord || owner is TableStyleObjectWriter) && offset < 150)
                {
                    this.handles.Add(CreateHandleEntry(12, this.CountSignificantBytes(offset), offset));
                }
                else
                {
                    this.handles.Add(ownerEntry);
                }
            }

            // When reactors exist, the owner is added a second time, always in the absolute code 4
            // form.
            if (this.GetCadDictionary().Numreactors > 0)
                this.handles.Add(ownerEntry);
        }

        if (this.GetCadDictionary().EntrySoftOwners.Count > 0)
        {
            // Each entry's soft owner is parsed as hexadecimal and added with code 2, in
            // dictionary enumeration order.
            foreach (KeyValuePair<CadEntityAttribute, string> kv in this.GetCadDictionary().EntrySoftOwners)
            {
                var entryHandle = Convert.ToInt64(kv.Value, 16);
                this.handles.Add(CreateHandleEntry(2, this.CountSignificantBytes(entryHandle), entryHandle));
            }
        }
    }

    /// <summary>
    /// Returns early when there is no xdata container or it holds no entries; otherwise it nulls
    /// every xdata name before writing.
    /// </summary>
    public override void PrepareXdata(ItemCollection12 objects)
    {
        // here we should clean the list of xdatas names
        if (this.GetStoredDictionary().XdataContainer == null || this.GetStoredDictionary().XdataContainer.Xdatas.Count <= 0) return;
        foreach (CadXdata xdata in this.GetStoredDictionary().XdataContainer.Xdatas)
        {
            xdata.Name = null;
        }
    }

    /// <summary>
    /// The four hooks below do nothing here; Close calls them at fixed points, and the entry-count
    /// hook runs before the entry hook.
    /// </summary>
    protected virtual void WriteXdataHeader()
    {
    }

    protected virtual void WriteReactorHeader()
    {
    }

    protected virtual void WriteEntryHeader()
    {
    }

    protected virtual void WriteEntryCountHeader()
    {
    }

    public override void WriteString(string value)
    {
        this.WriteStringField(value);
    }

    protected override void OnInitialize()
    {
        foreach (var entry in this.handles)
        {
            this.WriteHandle(entry);
        }
    }

    /// <summary>
    /// The index holds the significant byte count of the handle, as computed by the callers.
    /// </summary>
    private static HandleEntry CreateHandleEntry(int code, int index, long handle)
    {
        HandleEntry entry = new HandleEntry();
        entry.SetCode(code);
        entry.SetIndex(index);
        entry.SetHandle(handle);
        return entry;
    }
}
