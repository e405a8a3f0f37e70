using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represents an owned object entry.
/// </summary>
internal partial class CadOwnedObjectEntry : DwgObjectReader
{
    /// <summary>
    /// The handles of the owned items.
    /// </summary>
    private List<HandleEntry> ownedItems;

    /// <summary>
    /// The handle to the owning drawing database object.
    /// </summary>
    private CadOwnedObjectBase owningObject;

    /// <summary>
    /// The text value of the entry.
    /// </summary>
    protected string TextValue;

    /// <summary>
    /// The linked flag.
    /// </summary>
    protected bool isLinked;

    /// <summary>
    /// The shared flag.
    /// </summary>
    protected bool isShared;

    /// <summary>
    /// The mode byte.
    /// </summary>
    protected byte modeByte;

    /// <summary>
    /// The index value.
    /// </summary>
    protected short indexValue;

    /// <summary>
    /// Whether the entry depends on a compound object.
    /// </summary>
    protected bool IsCompoundDependent;

    /// <summary>
    /// Creates a new instance of CadOwnedObjectEntry class.
    /// </summary>
    /// <param name="owner">The owning object</param>
    /// <param name="objType">The object type</param>
    /// <param name="ver">AutoCAD version</param>
    public CadOwnedObjectEntry(CadOwnedObjectBase owner, AcDbObjectType objType, DimensionData ver)
        : base(owner, objType, ver)
    {
        // The owner is kept here as well as in the base, so the getters work before any later
        // attach call.
        owningObject = owner;
        // Starts with an empty list so the tail reader can add items without a null check.
        SetOwnedItems(new List<HandleEntry>());
    }

    /// <summary>
    /// Gets the owned items.
    /// </summary>
    protected List<HandleEntry> GetOwnedItems()
    {
        return ownedItems;
    }

    /// <summary>
    /// Sets the owned items.
    /// </summary>
    /// <param name="value">The value.</param>
    protected void SetOwnedItems(List<HandleEntry> value)
    {
        this.ownedItems = value;
    }

    /// <summary>
    /// Gets the text value.
    /// </summary>
    public string GetTextValue()
    {
        return TextValue;
    }

    /// <summary>
    /// Sets the text value.
    /// </summary>
    /// <param name="value">The value.</param>
    protected void SetTextValue(string value)
    {
        this.TextValue = value;
    }

    /// <summary>
    /// Gets the owning object.
    /// </summary>
    /// <returns>Owning object</returns>
    public CadOwnedObjectBase GetOwnerObject2()
    {
        return owningObject;
    }

    /// <summary>
    /// Reads the entry from the bit stream.
    /// </summary>
    public override void ReadBody()
    {
        // The handle is written as uppercase hex text, for example 0x2A becomes "2A".
        GetOwnerObject2().ObjectHandle = GetHandle2().ToString("X");
        object owner = GetOwnerObject2();
        // Only dimension style tables copy the hex handle into their own style handle field.
        CadDimensionStyleTable dimensionStyle = owner as CadDimensionStyleTable;
        if (dimensionStyle != null)
        {
            dimensionStyle.HandleDimstyle = GetOwnerObject2().ObjectHandle;
        }

        // Extended data comes first, ahead of the section that holds the reactor count and flags.
        ReadExtendedData(GetOwnerObject2().XdataContainer);
        GetHelpReader().BeginSection();
        // The order of reads below must match the order of writes in Process, because the fields
        // carry no tags.
        GetOwnerObject2().Numreactors = ReadReactorCount();
        // This flag is passed to the linked and shared readers, so subclasses can change those
        // fields based on it.
        IsCompoundDependent = GetHelpReader().ReadFlag();
        TextValue = ReadText();
        isLinked = ReadLinkedFlag(IsCompoundDependent);
        // The index value read here is discarded; subclasses may override the reader to consume a
        // different layout.
        ReadIndexValue();
        isShared = ReadSharedFlag(IsCompoundDependent);
        GetHelpReader().EndSection();
        // Owned items are only read when a subclass opts in; the base never reads them.
        if (ShouldReadChildren())
        {
            ReadTail();
        }
    }

    public override void ReadExtraData(EntityCollection collection)
    {
    }

    /// <summary>
    /// Whether the owned items are read.
    /// </summary>
    public virtual bool ShouldReadChildren()
    {
        return false;
    }

    /// <summary>
    /// Writes the entry to the bit stream.
    /// </summary>
    /// <param name="writer">The writer.</param>
    public override void Process(BitWriter5 writer)
    {
        // The write order mirrors ReadBody: extended data, then a section with the reactor count,
        // flag, text, linked flag, index and shared flag.
        reader.WriteXData(GetOwnerObject2().XdataContainer);
        GetHelpWriter().BeginSection(0);
        // The reactor count and index are always written as zero, and the compound flag as false,
        // whatever was read.
        WriteReactorCount(0);
        bool compoundDependent = false;
        GetHelpWriter().WriteFlag(compoundDependent);
        // The handle string is written where ReadBody reads the text value.
        WriteText(GetHandleString());
        WriteLinkedFlag(compoundDependent, GetIsLinked());
        WriteIndexValue(0);
        WriteSharedFlag(compoundDependent, GetIsShared());
        GetHelpWriter().EndSection(false);
        if (ShouldWriteChildren())
        {
            WriteFields(writer);
        }
    }

    /// <summary>
    /// Whether the owned items are written.
    /// </summary>
    public virtual bool ShouldWriteChildren()
    {
        return false;
    }

    /// <summary>
    /// Reads the mode, the text and the index of the entry.
    /// </summary>
    protected void InitializeState()
    {
        modeByte = ReadByteValue();
        // The text is read as a length-prefixed string of at most 32 characters, in the entry's
        // encoding.
        TextValue = ReadStringWithLength(GetEncoding(), 32);
        indexValue = ReadShortFromHandle();
        GetOwnerObject2().ObjectHandle = GetHandle2().ToString("X");
    }

    /// <summary>
    /// Writes the mode, the text and the index of the entry.
    /// </summary>
    protected void WriteHandleData()
    {
        reader.WriteByte(GetModeByte());
        // The text slot is padded to 32 characters to match the 32 used in InitializeState.
        reader.WritePaddedString(GetHandleString(), 32);
        reader.WriteShortFlagged(GetIndexValue());
    }

    protected override void ReadTail()
    {
        // The last 24 bytes of the stream are left unread as a trailer.
        int trailerSize = 24;
        // Handles are read until the position reaches the trailer; if the stream is 24 bytes or
        // shorter, nothing is read.
        while (GetPosition() < GetStream().GetLength() - trailerSize)
        {
            GetOwnedItems().Add(ReadObjectRef());
        }
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        foreach (HandleEntry item in GetOwnedItems())
        {
            reader.WriteHandleReference(item);
        }
    }

    protected virtual int ReadReactorCount()
    {
        return ReadInt();
    }

    protected virtual short ReadIndexValue()
    {
        return ReadShort();
    }

    protected virtual bool ReadLinkedFlag(bool compoundDependent)
    {
        return ReadBit();
    }

    protected virtual bool ReadSharedFlag(bool compoundDependent)
    {
        return ReadBit();
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string value)
    {
        WriteLabel(value);
    }

    protected virtual void WriteReactorCount(int count)
    {
        reader.WriteInteger(count);
    }

    protected virtual void WriteIndexValue(short value)
    {
        reader.WriteSmallInt(value);
    }

    protected virtual void WriteLinkedFlag(bool compoundDependent, bool value)
    {
        reader.WriteFlag(value);
    }

    protected virtual void WriteSharedFlag(bool compoundDependent, bool value)
    {
        reader.WriteFlag(value);
    }

    public override void ApplyObjectHandle(CadOwnedObjectBase owner)
    {
        base.ApplyObjectHandle(owner);
        owningObject = owner;
        // Subclasses are notified only after the owner field is replaced.
        OnOwnerObjectAttached(owner);
    }

    public override CadOwnedObjectBase GetOwnerObject()
    {
        return owningObject;
    }
}
