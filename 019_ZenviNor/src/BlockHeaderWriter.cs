/*
 * Serializes a block table entry into a DWG block header record on a bit writer. The constructor
 * binds the writer buffer, the source block table object, a fresh base point and an empty
 * owned-handle list. Close then writes every field in one fixed order: xdata, reactor count, name,
 * a run of fixed and per-block flags, base point and xref path, and finally the owned handles.
 * Empty virtual hooks mark the spots where subclasses insert their own fields, so subclasses
 * change the layout only through those hooks. FindBlockRecord looks up the matching block
 * definition and stores its description and xref path, which Close then writes.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represents DWG Block header object
/// </summary>
internal class BlockHeaderWriter : CadObjectRecord3
{
    #region Fields

    /// <summary>
    /// The block object.
    /// </summary>
    protected CadBlockTableObject blockTable;

    /// <summary>
    /// Stores block base point value.
    /// </summary>
    private readonly Cad3DPoint m_3dPointValue;

    /// <summary>
    /// Xref path written by Close; FindBlockRecord assigns it from the matching block definition,
    /// so it stays null unless that lookup ran first.
    /// </summary>
    private string blockXref;
    private bool blockIsXRef;
    /// <summary>
    /// Backs GetIsEditable/SetIsEditable; Close always resets it to false before writing it.
    /// </summary>
    private bool m_blockIsXRefOverlayed;
    protected string description;
    protected int drawingIndex;
    protected int sortOrder;
    protected bool isReady;

    /// <summary>
    /// Handles written after the record body by OnInitialize, in list order; starts empty.
    /// </summary>
    private List<HandleEntry> m_ownedObjects;
    #endregion

    #region BlockHeaderWriter
    public BlockHeaderWriter(BitWriter5 writer, CadBlockTableObject blockObject, DimensionData document)
        : base(AcDbObjectType.BLOCK_HEADER, document)
    {
        this.SetBuffer(writer);
        this.blockTable = blockObject;
        this.m_3dPointValue = new Cad3DPoint();
        // Starts with an empty list so OnInitialize can enumerate it without a null check even
        // when no handles are added.
        this.SetEntities(new List<HandleEntry>());
        this.isReady = true;
    }
    #endregion

    #region Properties
    protected bool GetIsXRef()
    {
        return this.blockIsXRef;
    }

    protected void SetIsXRef(bool value)
    {
        this.blockIsXRef = value;
    }

    protected bool GetIsEditable()
    {
        return this.m_blockIsXRefOverlayed;
    }

    protected void SetIsEditable(bool value)
    {
        this.m_blockIsXRefOverlayed = value;
    }

    public CadBlockTableObject GetBlockTable()
    {
        return this.blockTable;
    }

    public Cad3DPoint GetBasePoint()
    {
        return this.m_3dPointValue;
    }

    protected List<HandleEntry> GetEntities()
    {
        return this.m_ownedObjects;
    }

    protected void SetEntities(List<HandleEntry> value)
    {
        this.m_ownedObjects = value;
    }
    #endregion

    #region WriteData
    /// <inheritdoc />
    public override void Close()
    {
        // The steps below define the stream layout, so reordering them or moving a hook call
        // shifts every later field.
        this.WriteXData(this.blockTable.XdataContainer);
        this.WriteDefaultFields();
        this.WriteInteger(this.GetBlockTable().Numreactors);
        this.WriteOwnerHandles();
        string name = this.GetBlockName();
        this.WriteString(name);
        // Two constant flags with a zero flags code between them; only WriteFlagsCode can be
        // overridden to change the middle value.
        this.WriteFlag(false);
        this.WriteFlagsCode(0);
        this.WriteFlag(true);
        // The storage flag is written as a single bit straight through the object writer, not
        // through WriteFlag.
        this.GetObjectReader().WriteBit(this.GetBlockTable().StorageFlag);
        this.WriteFlag(this.GetBlockTable().IsAnonymous);
        this.WriteFlag(this.GetBlockTable().HasAttDefs);
        // The xref state is copied from the block table into the field first, so both this write
        // and WriteXRefFlag see the same value.
        this.SetIsXRef(this.GetBlockTable().BlockIsXRef);
        this.WriteFlag(this.GetIsXRef());
        this.SetIsEditable(false);
        this.WriteFlag(this.GetIsEditable());
        this.WriteEntryFlags();
        this.WriteXRefFlag(this.GetIsXRef());
        this.WritePoint3D(this.m_3dPointValue);
        this.WriteString(this.blockXref);
        this.OnWriteExtras();
        this.WriteEndFlags();
        // Owned handles come last, after the end-flags hook.
        this.OnInitialize();
    }

    /// <inheritdoc />
    public override void ClearXdataNames(ItemCollection12 items)
    {
        // Only the block table's xdata is touched; the items argument is not used. Each entry's
        // name is cleared, and nothing happens when there is no container or it is empty.
        if (this.blockTable.XdataContainer != null && this.blockTable.XdataContainer.Xdatas.Count > 0)
        {
            foreach (CadXdata cadEntityXdata in this.blockTable.XdataContainer.Xdatas)
            {
                cadEntityXdata.Name = null;
            }
        }
    }

    /// <inheritdoc />
    protected override void OnInitialize()
    {
        // Writes each owned handle in list order; an empty list writes nothing.
        foreach (HandleEntry ent in this.GetEntities())
        {
            this.WriteHandleEntry(ent);
        }
    }

    /// <inheritdoc />
    public override void WriteString(string value)
    {
        this.WriteStringField(value);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Empty hook called by Close right after the xdata; subclasses write their extra leading
    /// fields here.
    /// </summary>
    protected virtual void WriteDefaultFields()
    {
    }

    protected virtual void WriteOwnerHandles()
    {
    }

    protected virtual void WriteFlagsCode(short value)
    {
        this.WriteSmallInt(value);
    }

    protected virtual void WriteEntryFlags()
    {
    }

    protected virtual void WriteXRefFlag(bool blockIsXref)
    {
    }

    protected virtual void OnWriteExtras()
    {
    }

    protected virtual void WriteEndFlags()
    {
    }

    /// <summary>
    /// Scans blocks for a BlockDefinitionObject whose entity name equals this block's name. On the
    /// first match it copies that entity's description and xref path into fields and stops. A null
    /// or empty block name returns null without scanning.
    /// </summary>
    protected BlockDefinitionObject FindBlockRecord(ItemCollection12 blocks)
    {
        BlockDefinitionObject block = null;
        if (!string.IsNullOrEmpty(this.GetBlockTable().BlockName))
        {
            foreach (CadObjectRecord3 current in blocks)
            {
                block = current as BlockDefinitionObject;
                if (block == null) continue;
                if (block.GetBlockEntity().Name != this.GetBlockTable().BlockName) continue;
                this.description = block.GetBlockEntity().Description;
                this.blockXref = block.GetBlockEntity().XRefPathName;
                break;
            }
        }
        return block;
    }

    /// <summary>
    /// Overridable so subclasses can write a different name than the stored BlockName.
    /// </summary>
    protected virtual string GetBlockName()
    {
        return this.blockTable.BlockName;
    }
    #endregion
}
