/// <summary>
/// Writes an xrecord object. Close writes the xdata, the reactor count, subclass header extras, the
/// serialized record as a length plus bytes, and the footer. It then writes the handle entries
/// through OnInitialize. Those entries are filled by CollectReferences, which must run before Close
/// for owner handles to be written. A soft owner yields a code 4, 8 or 12 entry depending on its
/// distance from the start position. A hard owner yields a code 3 entry only when the collection
/// can find it.
/// </summary>
internal class XRecordObject2 : CadObjectRecord3
{
    // Fields
    private ZenviNor.FileFormats.Cad.CadObjects.CadXRecord record;
    /// <summary>
    /// True until CollectReferences adds a hard-owner entry.
    /// </summary>
    protected bool HasPendingOwner;
    /// <summary>
    /// Written in list order by OnInitialize, so insertion order is output order.
    /// </summary>
    private System.Collections.Generic.List<HandleEntry> entries;

    // Constructors
    public XRecordObject2(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadXRecord xRecord, DimensionData data) : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.XRECORD, data)
    {
        this.SetBuffer(writer);
        this.SetEntries(new System.Collections.Generic.List<HandleEntry>());
        record = xRecord;
        HasPendingOwner = true;
    }

    // Methods
    public ZenviNor.FileFormats.Cad.CadObjects.CadXRecord GetRecord()
    {
        return record;
    }

    // Virtual methods
    public override void Close()
    {
        WriteXData(record.XdataContainer);
        this.WriteXData();
        WriteInteger(record.Numreactors);
        this.WriteHeaderExtras();
        byte[] bytes = CreateWriter(record).Serialize();
        // An empty serialization writes neither the length nor any bytes.
        int length = bytes.Length;
        if (length > 0)
        {
            WriteInteger(length);
            for (int index = 0; index < length; index++)
            {
                WriteByte(bytes[index]);
            }
        }
        WriteFooter();
        // Handle entries come after the footer.
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 collection)
    {
        // Owner handles are hex strings; text that is not valid hex makes Convert.ToInt64 throw
        // FormatException.
        if (!string.IsNullOrEmpty(record.SoftOwner))
        {
            long softOwner = System.Convert.ToInt64(record.SoftOwner, 16);
            collection.Find(softOwner);
            // A code 4 entry already holding this handle stops the soft owner from being added
            // again.
            HandleEntry entry = GetEntries().Find(item => item.GetCode() == 4 && item.GetHandle() == softOwner);
            if (entry == null)
            {
                HandleEntry ownerEntry = new HandleEntry();
                ownerEntry.SetCode(4);
                ownerEntry.SetIndex(this.CountSignificantBytes(softOwner));
                ownerEntry.SetHandle(softOwner);
                entry = ownerEntry;
                // Distance from the start position picks the form. For start 0x105 and owner 0x100
                // the offset is 5, giving a code 12 entry with handle 5. An offset of 1 gives a
                // code 8 entry with handle 0. Zero, negative or 150-and-up offsets add the
                // absolute code 4 entry.
                long offset = this.GetStartPosition() - softOwner;
                if (offset == 1L)
                {
                    System.Collections.Generic.List<HandleEntry> list = this.GetEntries();
                    HandleEntry nextEntry = new HandleEntry();
                    nextEntry.SetCode(8);
                    nextEntry.SetIndex(0);
                    nextEntry.SetHandle(0L);
                    list.Add(nextEntry);
                }
                else if (offset > 1L && offset < 150L)
                {
                    System.Collections.Generic.List<HandleEntry> list = this.GetEntries();
                    HandleEntry offsetEntry = new HandleEntry();
                    offsetEntry.SetCode(12);
                    offsetEntry.SetIndex(this.CountSignificantBytes(offset));
                    offsetEntry.SetHandle(offset);
                    list.Add(offsetEntry);
                }
                else
                {
                    this.GetEntries().Add(entry);
                }
                // With reactors present the absolute code 4 entry is appended as well, even after
                // the else branch above has already added it.
                if (record.Numreactors > 0)
                    this.GetEntries().Add(entry);
            }
        }
        if (!string.IsNullOrEmpty(record.HardOwner))
        {
            // Added only when the collection finds the owner and no code 3 entry for it exists.
            long hardOwner = System.Convert.ToInt64(record.HardOwner, 16);
            CadObjectRecord3 owner = collection.Find(hardOwner);
            HandleEntry entry = GetEntries().Find(item => item.GetCode() == 3 && item.GetHandle() == hardOwner);
            if (owner != null && entry == null)
            {
                HandleEntry ownerEntry = new HandleEntry();
                ownerEntry.SetCode(3);
                ownerEntry.SetIndex(this.CountSignificantBytes(hardOwner));
                ownerEntry.SetHandle(hardOwner);
                entry = ownerEntry;
                this.GetEntries().Add(entry);
                HasPendingOwner = false;
            }
        }
    }

    protected System.Collections.Generic.List<HandleEntry> GetEntries()
    {
        return entries;
    }

    protected void SetEntries(System.Collections.Generic.List<HandleEntry> list)
    {
        entries = list;
    }

    /// <summary>
    /// Empty hooks for subclasses; Close calls them as XData, header extras, then footer.
    /// </summary>
    protected virtual void WriteXData()
    {
    }

    protected virtual void WriteHeaderExtras()
    {
    }

    protected virtual void WriteFooter()
    {
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in this.GetEntries())
        {
            WriteHandle(entry);
        }
    }

    /// <summary>
    /// Default serializer for the record body; subclasses can override it to change the bytes that
    /// Close writes.
    /// </summary>
    protected virtual XRecordWriter CreateWriter(ZenviNor.FileFormats.Cad.CadObjects.CadXRecord xRecord)
    {
        return new CadByteCodeHandler(xRecord, this.documentData);
    }
}
