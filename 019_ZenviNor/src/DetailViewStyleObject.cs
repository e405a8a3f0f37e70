/*
 * Serializes a DetailViewStyle into a bit-level object record. CollectReferences turns the style's
 * hexadecimal handle strings into HandleEntry items and notes whether a hard owner exists. Close
 * then writes the common object header, a hook for derived data, the style's fields in a fixed
 * order and, last, the collected handles. Close writes the hard-owner flag and the handle list
 * that CollectReferences builds, so CollectReferences has to be called first for either to reach
 * the output.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Writes a detail view style object.
/// </summary>
internal class DetailViewStyleObject : CadObjectRecord3
{
    /// <summary>
    /// The style being written.
    /// </summary>
    protected DetailViewStyle source;

    /// <summary>
    /// True while no hard owner is referenced.
    /// </summary>
    private bool hasNoHardOwner;

    /// <summary>
    /// Handle references of the object.
    /// </summary>
    private List<HandleEntry> references;

    /// <summary>
    /// The object starts with an empty reference list and the no-hard-owner flag set. This is the
    /// state Close writes if CollectReferences is never called.
    /// </summary>
    public DetailViewStyleObject(BitWriter5 writer, DetailViewStyle style, DimensionData document)
        : base(AcDbObjectType.DETAILVIEWSTYLE, document)
    {
        this.SetBuffer(writer);
        this.source = style;
        this.SetReferences(new List<HandleEntry>());
        this.hasNoHardOwner = true;
    }

    public override void Close()
    {
        this.WriteXData(this.source.XdataContainer);
        this.GetObjectReader().WriteSize(0);
        this.WriteInteger(this.source.Numreactors);
        // The owner flag comes from the field that CollectReferences clears when a hard owner
        // handle is present.
        this.GetObjectReader().WriteOwnerFlag(this.hasNoHardOwner);
        this.GetObjectReader().WriteDictionaryFlag(false);
        this.WriteSmallInt(this.source.Version);
        this.WriteString(this.source.StyleName);
        this.WriteFlag(this.source.IsEnabled);
        // Derived classes insert their own data here, between the common header and the style
        // fields.
        this.WriteExtendedData();

        // From here the style's fields follow in a fixed order. Changing the order, or the write
        // method used for any field, changes the record layout.
        this.WriteSmallInt(this.source.GetViewType());
        this.WriteInteger(this.source.GetFlags());
        this.WriteColor(this.source.GetKind());
        this.WriteDouble(this.source.GetWidth());
        this.WriteString(this.source.GetLabel());
        this.WriteDouble(this.source.GetHeight());
        this.WriteByte(this.source.GetAlignment());
        this.WriteColor(this.source.GetShadeMode());
        this.WriteDouble(this.source.GetScale());
        this.WriteSmallInt(this.source.GetPrecision());
        this.WriteColor(this.source.GetStyle());
        this.WriteColor(this.source.GetColor());
        this.WriteDouble(this.source.GetOffset());
        this.WriteInteger(this.source.GetLayer());
        this.WriteDouble(this.source.GetAngle());
        this.WriteInteger(this.source.GetWeight());
        this.WriteString(this.source.GetComment());
        this.WriteSmallInt(this.source.GetLinetype());
        this.WriteColor(this.source.GetPriority());
        this.WriteSmallInt(this.source.GetVisibility());
        this.WriteColor(this.source.GetGroup());
        this.WriteByte(this.source.GetFlag());

        // OnInitialize writes the collected handle entries, so they come after all field data.
        this.OnInitialize();
    }

    /// <summary>
    /// The soft owner is stored relative to this object's start position when it lies before that
    /// position, and as an absolute handle otherwise.
    /// </summary>
    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(this.source.SoftOwner))
        {
            // Convert.ToInt64 with base 16 throws FormatException on text that is not hexadecimal.
            long ownerHandle = Convert.ToInt64(this.source.SoftOwner, 16);
            HandleEntry ownerEntry = CreateEntry(4, this.CountSignificantBytes(ownerHandle), ownerHandle);

            // With start position 0x20, owner 0x1F gives distance 1 and a code 8 entry with no
            // handle bytes. Owner 0x10 gives distance 16 and a code 12 entry. An owner at 0x20 or
            // above gives a distance of zero or less and the absolute code 4 entry.
            long distance = this.GetStartPosition() - ownerHandle;
            if (distance == 1L)
            {
                this.GetReferences().Add(CreateEntry(8, 0, 0L));
            }
            else if (distance > 1L)
            {
                this.GetReferences().Add(CreateEntry(12, this.CountSignificantBytes(distance), distance));
            }
            else
            {
                this.GetReferences().Add(ownerEntry);
            }

            // When the style has reactors, the absolute owner entry is added a second time, after
            // the first owner entry.
            if (this.source.Numreactors > 0)
            {
                this.GetReferences().Add(ownerEntry);
            }
        }

        // A hard owner adds a code 3 entry and clears hasNoHardOwner, which Close writes as the
        // owner flag.
        if (!string.IsNullOrEmpty(this.source.HardOwner))
        {
            long hardOwnerHandle = Convert.ToInt64(this.source.HardOwner, 16);
            this.GetReferences().Add(CreateEntry(3, this.CountSignificantBytes(hardOwnerHandle), hardOwnerHandle));
            this.hasNoHardOwner = false;
        }

        // The six pointer handles are appended in this order, each as a code 5 entry. Empty ones
        // are skipped, and the entries that follow move up.
        this.AddPointerReference(this.source.GetPrefix());
        this.AddPointerReference(this.source.GetSuffix());
        this.AddPointerReference(this.source.GetTemplate());
        this.AddPointerReference(this.source.GetPath());
        this.AddPointerReference(this.source.GetSource());
        this.AddPointerReference(this.source.GetTarget());
    }

    protected List<HandleEntry> GetReferences()
    {
        return this.references;
    }

    protected void SetReferences(List<HandleEntry> value)
    {
        this.references = value;
    }

    /// <summary>
    /// Writes data of derived objects; nothing by default.
    /// </summary>
    protected virtual void WriteExtendedData()
    {
    }

    /// <summary>
    /// Entries are written in the order they were added: owner entries first, then the hard owner,
    /// then the pointer entries.
    /// </summary>
    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in this.GetReferences())
        {
            this.WriteHandle(entry);
        }
    }

    /// <summary>
    /// Adds a pointer reference for a hexadecimal handle, if one is given.
    /// </summary>
    /// <param name="hexHandle">The handle as hexadecimal text.</param>
    private void AddPointerReference(string hexHandle)
    {
        if (string.IsNullOrEmpty(hexHandle))
        {
            return;
        }

        long handle = Convert.ToInt64(hexHandle, 16);
        this.GetReferences().Add(CreateEntry(5, this.CountSignificantBytes(handle), handle));
    }

    /// <summary>
    /// The size argument, the byte count from CountSignificantBytes, is stored through SetIndex.
    /// </summary>
    private static HandleEntry CreateEntry(int code, int size, long handle)
    {
        HandleEntry entry = new HandleEntry();
        entry.SetCode(code);
        entry.SetIndex(size);
        entry.SetHandle(handle);
        return entry;
    }
}
