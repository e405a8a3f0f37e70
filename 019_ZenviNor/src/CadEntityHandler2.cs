/*
 * Reads and writes the common fields of DWG graphical entities, and resolves the handle references
 * that tie an entity to its layer, color, material, owners and line type. ReadBody pulls fields
 * from a bit stream in a fixed order, and Process writes them back in that same order.
 * ReadEntityHeader and WriteEntityHeader handle a separate header layout, where flag bits decide
 * which optional fields are present. Both read paths collect HandleEntry items into References,
 * and ReadExtraData resolves them against the loaded objects. ReadReferences does the reverse
 * before writing, turning the layer name and soft owner back into entries, and virtual hooks let
 * derived readers add fields at each step.
 */
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Defines .dwg graphical entity structure.
/// </summary>
internal class CadEntityHandler2 : DwgObjectReader
{
    /// <summary>
    /// Handle references of the entity.
    /// </summary>
    protected List<HandleEntry> References;
    /// <summary>
    /// CAD entity.
    /// </summary>
    protected CadEntityBase Entity;
    /// <summary>
    /// Line type flags: 0 = from layer, 1 = by layer value, 2 = second fixed value, 3 = referenced line type.
    /// </summary>
    private byte _lineTypeIndex;
    /// <summary>
    /// No links flag.
    /// </summary>
    private bool _isNoLinks;
    /// <summary>
    /// Visibility: 1 for invisible, 0 for visible.
    /// </summary>
    private short _visibility;
    /// <summary>
    /// Size value read before the entity mode.
    /// </summary>
    private int _handleCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadEntityHandler2"/> class.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="type">The type.</param>
    /// <param name="data">The data.</param>
    public CadEntityHandler2(CadEntityBase entity, AcDbObjectType type, DimensionData data)
        : base(entity, type, data)
    {
        // ApplyObjectHandle may later replace this reference with the owner object it receives.
        Entity = entity;
        // Starts with room for one entry; ReadTail, ReadEntityHeader and the Update methods grow
        // it as references are read or rebuilt.
        References = new List<HandleEntry>(1);
    }

    /// <summary>
    /// Gets the cad entity.
    /// </summary>
    /// <returns></returns>
    public CadEntityBase GetEntity()
    {
        return Entity;
    }

    /// <summary>
    /// Gets a value indicating whether [is no links].
    /// </summary>
    /// <returns></returns>
    public bool GetNoLinks()
    {
        return _isNoLinks;
    }

    /// <summary>
    /// Gets the visibility.
    /// </summary>
    /// <returns></returns>
    public short GetVisibility()
    {
        return _visibility;
    }

    /// <summary>
    /// Gets the handle count.
    /// </summary>
    /// <returns></returns>
    public int GetHandleCount()
    {
        // Holds the size value read by ReadBody, which may also have been used as the owner
        // handle.
        return _handleCount;
    }

    /// <summary>
    /// Gets the references.
    /// </summary>
    /// <returns></returns>
    public List<HandleEntry> GetReferences()
    {
        return References;
    }

    /// <summary>
    /// Sets the references.
    /// </summary>
    /// <param name="references">The references.</param>
    public void SetReferences(List<HandleEntry> references)
    {
        // A null argument empties the current list rather than storing null, so References stays
        // non-null for the loops in ReadExtraData, WriteFields and ReadTail.
        if (references == null)
        {
            References.Clear();
            return;
        }

        // The caller's list is adopted as is, so later additions by ReadTail or the Update methods
        // change that same list.
        References = references;
    }

    /// <summary>
    /// Gets the line type index.
    /// </summary>
    /// <returns></returns>
    public byte GetLineTypeIndex()
    {
        return _lineTypeIndex;
    }

    /// <summary>
    /// Sets the line type index.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetLineTypeIndex(byte value)
    {
        _lineTypeIndex = value;
    }

    /// <summary>
    /// Adds the entity to the document entities.
    /// </summary>
    /// <param name="document">The document.</param>
    public override void ReadCommonData(CadDocument2 document)
    {
        // An entity that is disabled, for example by ReadBlockEntity when its block name matches
        // neither space, is left out of the document's entity list.
        if (IsEnabled())
        {
            document.GetEntities().Add(GetEntity());
        }
    }

    /// <summary>
    /// Read dwg property
    /// </summary>
    public override void ReadBody()
    {
        // The handle is read first, and every later read advances a shared bit position, so the
        // order of reads here must match the order Process writes in.
        long handle = GetHandle2();
        Entity.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(Entity.XdataContainer);

        // One flag bit tells whether proxy graphics follow; the position is moved past it before
        // the bit is tested.
        BitBuffer stream = GetStream();
        long position = GetPosition();
        SetPosition(position + 1L);
        if (stream[position])
        {
            long rawGraphicsSize = (long)GetHelpReader().ReadProxyGraphicsSize();
            // Counts the whole bytes left from the current bit position to the end; e.g. an
            // 800-bit stream at position 160 leaves 80 bytes, so a declared size of 100 throws
            // before any bytes are read.
            long remainingBytes = ((long)GetStream().GetBitLength() - GetPosition()) / 8L;
            if (rawGraphicsSize < 0L || rawGraphicsSize > remainingBytes)
            {
                throw new CadException("Proxy graphics size exceeds the object data.");
            }

            int graphicsSize = (int)rawGraphicsSize;
            byte[] graphics = ByteConverter.ReadBytesFromBits(GetStream(), GetPosition(), graphicsSize);
            // The position counts bits, so skipping 10 copied bytes moves it by 80.
            SetPosition(GetPosition() + graphicsSize * 8);
            GetEntity().ProxyBytesCount = graphicsSize;
            GetEntity().ProxyData = graphics;
        }

        // The value is kept for GetHandleCount and, when no owner handle has been set yet (0),
        // reused as the owner handle.
        _handleCount = GetHelpReader().ReadDataSize();
        if (GetOwnerHandle() == 0L)
        {
            SetOwnerHandle(_handleCount);
        }

        // These fields follow in a fixed sequence; IsByLayer is read before the line type flags
        // because ReadLineTypeFlags takes it as input, and Process writes the same sequence.
        GetEntity().Entmode = ReadByteField();
        GetEntity().Numreactors = ReadInt();
        GetEntity().XDirMissingFlag = GetHelpReader().ReadXDirMissingFlag();
        GetEntity().StorageFlag = GetHelpReader().ReadStorageFlag();
        GetEntity().IsByLayer = GetHelpReader().ReadIsByLayer();
        GetEntity().IsNoLinks = _isNoLinks = GetHelpReader().ReadNoLinks();
        ReadColor();
        // The line type scale is read here to keep stream order, but it is stored on the entity
        // only after the visibility check below.
        double ltypeScale = ReadDoubleField();
        // Both the entity and _lineTypeIndex keep the flags; ResolveLineTypeName, Process and
        // WriteEntityHeader use the field.
        GetEntity().LType = _lineTypeIndex = GetHelpReader().ReadLineTypeFlags(GetEntity().IsByLayer);
        GetEntity().PlotStyleFlag = GetHelpReader().ReadPlotStyleFlags();
        // Material flags are read only to advance the position; their values are discarded.
        GetHelpReader().ReadMaterialFlags();
        _visibility = ReadShort();

        // A visibility above 60 stops reading here, so the line weight, LineScale, Visible and
        // trailing references are not read or assigned for this entity.
        if (_visibility > 60)
        {
            return;
        }

        // Only the lowest bit decides visibility: 3 becomes 1 (invisible) and 4 becomes 0
        // (visible).
        if ((_visibility & 1) == 1)
        {
            _visibility = 1;
        }
        else
        {
            _visibility = 0;
        }

        byte lineweight = GetHelpReader().ReadLineWeight();
        GetEntity().LineScale = ltypeScale;
        // The stored byte is turned into a length through LengthCodec; Process converts it back
        // with FromLength.
        GetEntity().LineWeight = LengthCodec.ToLength(lineweight);
        GetEntity().Visible = _visibility;

        // Trailing handle references are collected only when a derived reader reports extended
        // data; the base HasExtendedData returns false.
        if (HasExtendedData())
        {
            ReadTail();
        }
    }

    /// <summary>
    /// Write dwg property
    /// </summary>
    /// <param name="writer">The writer.</param>
    public override void Process(BitWriter5 writer)
    {
        // Mirrors the read order of ReadBody, so any change to the sequence here must be made
        // there too.
        reader.WriteXData(Entity.XdataContainer);
        byte[] proxyData;
        // The proxy flag is set only when proxy data exists, and the written size comes from the
        // array length rather than ProxyBytesCount.
        if (GetEntity().ProxyData != null)
        {
            reader.WriteFlag(true);
            proxyData = GetEntity().ProxyData;
            GetHelpWriter().WriteProxyGraphicsSize(proxyData.Length);
            reader.WriteBytes(proxyData);
        }
        else
        {
            reader.WriteFlag(false);
        }

        // A fixed data size of 0 is written into the slot that ReadBody reads into _handleCount.
        GetHelpWriter().WriteDataSize(0);
        reader.WriteShort((short)GetEntity().Entmode);
        reader.WriteInteger(GetEntity().Numreactors);
        GetHelpWriter().WriteXDirMissingFlag(GetEntity().XDirMissingFlag);
        GetHelpWriter().WriteStorageFlag(GetEntity().StorageFlag);
        bool isByLayer = GetEntity().IsByLayer;
        GetHelpWriter().WriteIsByLayer(isByLayer);
        GetHelpWriter().WriteNoLinks(false);
        WriteColor();
        reader.WriteDouble(GetEntity().LineScale);
        // The line type flags come from _lineTypeIndex, which ReadBody, ReadEntityHeader or
        // SetLineTypeIndex set.
        GetHelpWriter().WriteLineTypeFlags(isByLayer, _lineTypeIndex);
        GetHelpWriter().WritePlotStyleFlags(0);
        GetHelpWriter().WriteMaterialFlags(0, 0, false, false, false);
        _visibility = GetEntity().Visible;
        reader.WriteSmallInt(_visibility);

        // The same cutoff as in ReadBody applies: a visibility above 60 ends the output before the
        // line weight and references.
        if (_visibility > 60)
        {
            return;
        }

        byte lineweight = LengthCodec.FromLength(GetEntity().LineWeight);
        GetHelpWriter().WriteLineWeight(lineweight);

        // References are written only when a derived writer reports extra data; the base
        // HasExtraData returns false.
        if (HasExtraData(writer))
        {
            WriteFields(writer);
        }
    }

    /// <summary>
    /// If needs to write more data.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <returns></returns>
    protected virtual bool HasExtraData(BitWriter5 writer)
    {
        return false;
    }

    /// <summary>
    /// Writes the handle references.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteFields(BitWriter5 writer)
    {
        // Entries are written in list order, keeping the order that ReadTail or the Update methods
        // built.
        foreach (HandleEntry entry in References)
        {
            reader.WriteHandleReference(entry);
        }
    }

    /// <summary>
    /// If needs more data for stream parsing.
    /// </summary>
    /// <returns></returns>
    public virtual bool HasExtendedData()
    {
        return false;
    }

    /// <summary>
    /// Resolves the handle references into the entity properties.
    /// </summary>
    /// <param name="objects">The objects.</param>
    public override void ReadExtraData(EntityCollection objects)
    {
        // The base resolution runs first, and then each reference is matched by its code: 5 for
        // layer, color or material records, 3 for a hard-owner dictionary, 4 for soft owner,
        // reactors and group, and 12 or 8 for derived soft owners when Entmode is 0.
        base.ReadExtraData(objects);
        long handle;
        // Each flag makes the first matching code-5 entry of its kind win; later entries of the
        // same kind are skipped.
        bool layerFound = false;
        bool colorFound = false;
        bool materialFound = false;
        CadDictionaryObject dictionary;
        DwgObjectReader group;

        foreach (HandleEntry entry in References)
        {
            if (entry.GetCode() == 5)
            {
                // Handles with no loaded object are skipped rather than treated as errors.
                DwgObjectReader obj = objects.FindByHandle(entry.GetHandle());
                if (obj == null)
                {
                    continue;
                }

                if (obj is LayerRecord3 && !layerFound)
                {
                    GetEntity().LayerName = ((LayerRecord3)obj).GetLayerTable().Name;
                    layerFound = true;
                    continue;
                }

                if (obj is CadColorObject && !colorFound)
                {
                    GetEntity().ColorValue = ((CadColorObject)obj).GetColor2().TrueColor;
                    GetEntity().ColorHandle = ((CadColorObject)obj).GetColor2().ObjectHandle;
                    colorFound = true;
                    continue;
                }

                // Any other code-5 object is used only if it is a MaterialWriter and no material
                // has been found yet; its handle becomes the entity's label text.
                if (!(obj is MaterialWriter) || materialFound)
                {
                    continue;
                }

                handle = ((MaterialWriter)obj).GetHandle2();
                GetEntity().SetLabelText(handle.ToString(ResourceStrings2.GetString(-923316904)));
                materialFound = true;
                continue;
            }

            if (entry.GetCode() == 3)
            {
                dictionary = objects.FindByHandle(entry.GetHandle()) as CadDictionaryObject;
                if (dictionary != null)
                {
                    handle = dictionary.GetHandle2();
                    GetEntity().HardOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
                }
            }
            else if (entry.GetCode() == 4)
            {
                // The first code-4 entry sets the soft owner when none is set or when it equals
                // the resource string compared here. Later entries are stored as reactors, but
                // only when the entity declares at least one reactor.
                if (!GetEntity().IsSoftOwnerSet || GetEntity().SoftOwner == ResourceStrings2.GetString(-923332216))
                {
                    handle = entry.GetHandle();
                    GetEntity().SoftOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
                }
                else if (GetEntity().Numreactors > 0)
                {
                    handle = entry.GetHandle();
                    GetEntity().Reactors.Add(handle.ToString(ResourceStrings2.GetString(-923316904)));
                }

                // Separately from the branch above, every code-4 handle that resolves to a loaded
                // object is recorded as the group handle, so the last resolvable one is kept.
                group = objects.FindByHandle(entry.GetHandle());
                if (group != null)
                {
                    handle = group.GetHandle2();
                    GetEntity().GroupHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
                }
            }
            else if (GetEntity().Entmode == 0)
            {
                // For Entmode 0 the soft owner is derived from the entity's own handle: code 12
                // subtracts the entry's handle (own 0x2A with entry 2 gives 0x28), and code 8
                // subtracts one.
                if (entry.GetCode() == 12)
                {
                    if (!GetEntity().IsSoftOwnerSet || GetEntity().SoftOwner == ResourceStrings2.GetString(-923332216))
                    {
                        handle = GetHandle2() - entry.GetHandle();
                        GetEntity().SoftOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
                    }
                }
                else if (entry.GetCode() == 8)
                {
                    if (!GetEntity().IsSoftOwnerSet || GetEntity().SoftOwner == ResourceStrings2.GetString(-923332216))
                    {
                        handle = GetHandle2() - 1L;
                        GetEntity().SoftOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
                    }
                }
            }
        }

        // Runs after all references are scanned, using _lineTypeIndex from ReadBody or
        // ReadEntityHeader to choose where the name comes from.
        ResolveLineTypeName(_lineTypeIndex, objects);
    }

    /// <summary>
    /// Updates the layer and soft owner references.
    /// </summary>
    /// <param name="objects">The objects.</param>
    public override void ReadReferences(EntityCollection objects)
    {
        // Rebuilds the references needed for writing from the entity's current layer name and soft
        // owner; both steps throw CadException if their value cannot be resolved.
        UpdateLayerReference(objects);
        UpdateSoftOwnerReference();
    }

    /// <summary>
    /// Sets the layer reference from the entity layer name.
    /// </summary>
    /// <param name="objects">The objects.</param>
    private void UpdateLayerReference(EntityCollection objects)
    {
        HandleEntry layerEntry;
        // Layer names are compared with ==, so the match is ordinal and case-sensitive, and the
        // first matching layer wins.
        string targetLayerName = GetEntity().LayerName;
        long layerHandle = 0L;
        foreach (DwgObjectReader obj in objects)
        {
            LayerRecord3 layer = obj as LayerRecord3;
            if (layer != null && targetLayerName == layer.GetLayerTable().Name)
            {
                layerHandle = layer.GetHandle2();
                break;
            }
        }

        // A handle of 0 means no layer record carried the name, or the matching one has handle 0,
        // and either way the entity is rejected.
        if (layerHandle == 0L)
        {
            throw new CadException(ResourceStrings2.GetString(-923301928));
        }

        // The first code-5 entry is reused or a new one is appended, so repeated calls update one
        // entry instead of adding duplicates.
        layerEntry = References.Find(entry => entry.GetCode() == 5);
        if (layerEntry == null)
        {
            HandleEntry newEntry = new HandleEntry();
            newEntry.SetCode(5);
            layerEntry = newEntry;
            References.Add(layerEntry);
        }

        layerEntry.SetHandle(layerHandle);
    }

    /// <summary>
    /// Sets the soft owner reference from the entity soft owner.
    /// </summary>
    private void UpdateSoftOwnerReference()
    {
        // Same reuse rule as for the layer: the first code-4 entry is updated, or one is appended.
        HandleEntry ownerEntry = References.Find(entry => entry.GetCode() == 4);
        if (ownerEntry == null)
        {
            HandleEntry newEntry = new HandleEntry();
            newEntry.SetCode(4);
            ownerEntry = newEntry;
            References.Add(ownerEntry);
        }

        long softOwnerHandle = 0L;
        // SoftOwner must parse as a hexadecimal long; a null, empty, non-hex or out-of-range
        // string throws CadException after the entry has already been appended.
        if (!long.TryParse(GetEntity().SoftOwner, NumberStyles.HexNumber, null, out softOwnerHandle))
        {
            throw new CadException(ResourceStrings2.GetString(-923301958));
        }

        ownerEntry.SetHandle(softOwnerHandle);
    }

    /// <summary>
    /// Binds the entity to its parent block entity.
    /// </summary>
    /// <param name="blockEntity">Parent block entity.</param>
    public override void ReadBlockEntity(CadBlockEntity blockEntity)
    {
        // The entity is added to the block before the space test, so it stays in the block even if
        // it is disabled below.
        blockEntity.AddEntity(GetEntity());
        string suffix = GetBlockNameSuffix();
        string paperSpaceName = suffix + ResourceStrings2.GetString(-923302041);
        string modelSpaceName = suffix + ResourceStrings2.GetString(-923302027);
        // The block name is lowercased before comparison; paper space matches by substring, so any
        // name containing the suffixed paper-space name qualifies, while model space needs an
        // exact match.
        string blockName = blockEntity.Name.ToLower();
        bool isFullMatch = true;

        if (blockName.Contains(paperSpaceName))
        {
            GetEntity().SpaceMode = CadEntitySpaceMode.PaperSpace;
        }
        else if (blockName == modelSpaceName)
        {
            GetEntity().SpaceMode = CadEntitySpaceMode.ModelSpace;
        }
        else
        {
            // Entities in any other block are disabled, which keeps ReadCommonData from adding
            // them to the document.
            SetEnabled(false);
            isFullMatch = false;
        }

        // The block's soft owner replaces the entity's when none is set, when it equals the
        // compared resource string, or when the block matched neither space.
        if (!GetEntity().IsSoftOwnerSet
            || GetEntity().SoftOwner == ResourceStrings2.GetString(-923332216)
            || !isFullMatch)
        {
            GetEntity().SoftOwner = blockEntity.SoftOwner;
        }
    }

    /// <summary>
    /// Gets the block name prefix for the current encoding.
    /// </summary>
    /// <returns></returns>
    protected string GetBlockNameSuffix()
    {
        // The suffix depends on the encoding label: three labels choose one resource string, and
        // any other label chooses the second.
        if (GetEncoding().GetLabel() == ResourceStrings2.GetString(-923302077)
            || GetEncoding().GetLabel() == ResourceStrings2.GetString(-923302058)
            || GetEncoding().GetLabel() == ResourceStrings2.GetString(-923302055))
        {
            return ResourceStrings2.GetString(-923331288);
        }

        return ResourceStrings2.GetString(-923336345);
    }

    /// <summary>
    /// Reads all references to end.
    /// </summary>
    protected override void ReadTail()
    {
        // Stops 24 bits before the end; e.g. with 1000 bits, references are read while the
        // position is below 976, and a stream shorter than 24 bits reads none.
        int reservedBits = 24;
        while (GetPosition() < GetStream().GetBitLength() - reservedBits)
        {
            References.Add(ReadObjectRef());
        }
    }

    /// <summary>
    /// Reads the trailing data.
    /// </summary>
    protected void ReadTrailingData()
    {
        // Consumes a byte field, a byte and three bits without keeping their values, leaving the
        // position after them.
        ReadByteField();
        ReadByteValue();
        ReadBit();
        ReadBit();
        ReadBit();
    }

    /// <summary>
    /// Reads the entity header.
    /// </summary>
    protected void ReadEntityHeader()
    {
        // Header fields are read in a fixed order, with flag bits deciding which optional parts
        // are present; WriteEntityHeader emits the same order.
        byte objectType = ReadByteValue();
        byte flags = ReadByteValue();
        // The first short is read and discarded; WriteEntityHeader writes 0 in its place.
        ReadShortFromHandle();
        short layerIndex = ReadShortFromHandle();
        // The layer table index is resolved to a handle and stored with code 5 and index 2, which
        // is how WriteEntityHeader finds this entry again.
        HandleEntry layerEntry = new HandleEntry();
        layerEntry.SetCode(5);
        layerEntry.SetIndex(2);
        layerEntry.SetHandle(reader2.Resolve(layerIndex, SymbolTableKind.LAYER_TABLE));
        References.Add(layerEntry);
        short headerValue = ReadShortFromHandle();

        byte extFlags = 0;
        // Flag bit 64 signals an extension byte; without it extFlags stays 0, and neither extended
        // data nor the space flag is read.
        if ((flags & 64) > 0)
        {
            extFlags = ReadByteValue();
        }

        if ((extFlags & 2) > 0)
        {
            ReadExtendedDataWithFilter(Entity.XdataContainer, reader2);
        }

        // Without flag bit 1 the color id defaults to 256, and WriteEntityHeader omits the color
        // byte for exactly that value.
        short colorId = 256;
        if ((flags & 1) > 0)
        {
            colorId = ReadByteValue();
        }

        GetEntity().ColorId = colorId;

        short lineTypeIndex = 0;
        if ((flags & 2) > 0)
        {
            lineTypeIndex = ReadShortFromHandle();
            // An index of 32766 sets _lineTypeIndex to 1 with no reference; any other index
            // becomes case 3 with its own code-5 entry for ResolveLineTypeName.
            if (lineTypeIndex == 32766)
            {
                _lineTypeIndex = 1;
            }
            else
            {
                _lineTypeIndex = 3;
                HandleEntry lineTypeEntry = new HandleEntry();
                lineTypeEntry.SetCode(5);
                lineTypeEntry.SetHandle(reader2.Resolve(lineTypeIndex, SymbolTableKind.LINETYPE_TABLE));
                References.Add(lineTypeEntry);
            }
        }

        double value1 = 0d;
        // value1 is read only when flag bit 4 is set and the object type is above 2 and not 22;
        // otherwise it stays 0.
        if ((flags & 4) > 0 && objectType > 2 && objectType != 22)
        {
            value1 = ReadDouble();
        }

        double value2 = 0d;
        if ((flags & 8) > 0)
        {
            value2 = ReadDouble();
        }

        if ((flags & 32) > 0)
        {
            // Flag bit 32 carries an explicit handle that replaces the reader's handle before
            // ObjectHandle is formatted from it.
            HandleEntry handleEntry = ReadObjectRefAlt();
            SetHandle(handleEntry.GetHandle());
        }

        GetEntity().ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));

        short spaceFlag = 0;
        if ((extFlags & 4) > 0)
        {
            spaceFlag = ReadShortFromHandle();
        }

        // A missing or zero space flag means model space; any non-zero value means paper space.
        GetEntity().SpaceMode = spaceFlag == 0 ? CadEntitySpaceMode.ModelSpace : CadEntitySpaceMode.PaperSpace;
        // Derived readers receive the flags, header value and both doubles; the base
        // implementation ignores them and returns true.
        OnReadHeader(flags, headerValue, value1, value2);
    }

    /// <summary>
    /// Reads the derived header data.
    /// </summary>
    /// <param name="flags">The flags.</param>
    /// <param name="headerValue">The header value.</param>
    /// <param name="value1">The value1.</param>
    /// <param name="value2">The value2.</param>
    /// <returns></returns>
    protected virtual bool OnReadHeader(byte flags, short headerValue, double value1, double value2)
    {
        return true;
    }

    /// <summary>
    /// Writes the entity header.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected void WriteEntityHeader(BitWriter5 writer)
    {
        byte objectType = 0;
        byte flags = 0;
        short layerIndex = 0;
        byte extFlags = 0;
        short spaceFlag = 0;
        short lineTypeIndex = 0;

        // Looks up the layer entry by index 2 and code 5, as ReadEntityHeader creates it; without
        // one, the layer index written is 0.
        HandleEntry layerEntry = References.Find(entry => entry.GetIndex() == 2 && entry.GetCode() == 5);
        if (layerEntry != null)
        {
            layerIndex = (short)reader2.Resolve(layerEntry.GetHandle(), SymbolTableKind.LAYER_TABLE);
        }

        // Extended data sets flag bit 64 and extension bit 2, so the reader knows to read both the
        // extension byte and the data.
        if (Entity.XdataContainer.Xdatas.Count > 0)
        {
            flags |= 64;
            extFlags |= 2;
        }

        if (GetEntity().ColorId != 256)
        {
            flags |= 1;
        }

        // Case 1 writes the fixed index 32766, and case 3 converts the code-5 entry with index 0
        // back to a table index; cases 0 and 2 write no line type field.
        if (_lineTypeIndex == 1)
        {
            flags |= 2;
            lineTypeIndex = 32766;
        }
        else if (_lineTypeIndex == 3)
        {
            HandleEntry lineTypeEntry = References.Find(entry => entry.GetIndex() == 0 && entry.GetCode() == 5);
            flags |= 2;
            lineTypeIndex = (short)reader2.Resolve(lineTypeEntry.GetHandle(), SymbolTableKind.LINETYPE_TABLE);
        }

        byte headerFlags = 0;
        short headerValue = 0;
        double? value1 = null;
        double? value2 = null;
        // Derived writers may add flag bits and supply the header value and doubles; a double left
        // null keeps its flag bit clear.
        ComputeHeaderFlags(ref headerFlags, ref headerValue, ref value1, ref value2);
        flags |= headerFlags;

        if (value1.HasValue)
        {
            flags |= 4;
        }

        if (value2.HasValue)
        {
            flags |= 8;
        }

        // A non-empty ObjectHandle sets bit 32 and is later parsed as hexadecimal into the written
        // handle.
        if (!string.IsNullOrEmpty(GetEntity().ObjectHandle))
        {
            flags |= 32;
        }

        // Non-model-space entities set flag bit 64 and extFlags bit 4;
        // spaceFlag is written only when extFlags bit 4 is set.
        if (GetEntity().SpaceMode != CadEntitySpaceMode.ModelSpace)
        {
            flags |= 64;
            extFlags |= 4;
            spaceFlag = 1;
        }

        // Output order mirrors ReadEntityHeader: type, flags, three flagged shorts, then the
        // optional fields in flag order.
        reader.WriteByte(objectType);
        reader.WriteByte(flags);
        reader.WriteShortFlagged(0);
        reader.WriteShortFlagged(layerIndex);
        reader.WriteShortFlagged(headerValue);

        if ((flags & 64) > 0)
        {
            reader.WriteByte(extFlags);
        }

        if ((extFlags & 2) > 0)
        {
            reader.WriteXData(Entity.XdataContainer);
        }

        if ((flags & 1) > 0)
        {
            reader.WriteByte((byte)GetEntity().ColorId);
        }

        if ((flags & 2) > 0)
        {
            reader.WriteShortFlagged(lineTypeIndex);
        }

        // Uses the same condition as the reader, so value1 is written only where ReadEntityHeader
        // would read it.
        if ((flags & 4) > 0 && objectType > 2 && objectType != 22)
        {
            reader.WriteReal(value1.Value);
        }

        if ((flags & 8) > 0)
        {
            reader.WriteReal(value2.Value);
        }

        if ((flags & 32) > 0)
        {
            int codeHandle = int.Parse(GetEntity().ObjectHandle, NumberStyles.HexNumber);
            HandleEntry handleEntry = new HandleEntry();
            handleEntry.SetHandle(codeHandle);
            reader.WriteParameterRequired(handleEntry);
        }

        if ((extFlags & 4) > 0)
        {
            reader.WriteShortFlagged(spaceFlag);
        }

        // Doubles that were left null reach the derived writer as 0.
        WriteHeader(writer, flags, headerValue, value1.HasValue ? value1.Value : 0d, value2.HasValue ? value2.Value : 0d);
    }

    /// <summary>
    /// Computes the derived header flags and values.
    /// </summary>
    /// <param name="flags">The flags.</param>
    /// <param name="headerValue">The header value.</param>
    /// <param name="value1">The value1.</param>
    /// <param name="value2">The value2.</param>
    protected virtual void ComputeHeaderFlags(ref byte flags, ref short headerValue, ref double? value1, ref double? value2)
    {
    }

    /// <summary>
    /// Writes the derived header data.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="flags">The flags.</param>
    /// <param name="headerValue">The header value.</param>
    /// <param name="value1">The value1.</param>
    /// <param name="value2">The value2.</param>
    /// <returns></returns>
    protected virtual bool WriteHeader(BitWriter5 writer, byte flags, short headerValue, double value1, double value2)
    {
        return true;
    }

    /// <inheritdoc />
    public override void ApplyObjectHandle(CadOwnedObjectBase owner)
    {
        // The base handling runs before the field is replaced; the cast throws
        // InvalidCastException if the owner is not a CadEntityBase, in which case the hook is not
        // called.
        base.ApplyObjectHandle(owner);
        Entity = (CadEntityBase)owner;
        OnEntityAssigned(Entity);
    }

    /// <summary>
    /// Called when the entity is assigned.
    /// </summary>
    /// <param name="entity">The entity.</param>
    protected virtual void OnEntityAssigned(CadEntityBase entity)
    {
    }

    /// <inheritdoc />
    public override CadOwnedObjectBase GetOwnerObject()
    {
        return Entity;
    }

    /// <summary>
    /// Resolves the line type name of the entity.
    /// </summary>
    /// <param name="lineTypeIndex">The line type flags.</param>
    /// <param name="objects">The objects.</param>
    private void ResolveLineTypeName(byte lineTypeIndex, EntityCollection objects)
    {
        // Case 0 takes the line type name from the first code-5 reference that resolves to a layer
        // record.
        if (lineTypeIndex == 0)
        {
            foreach (HandleEntry entry in References)
            {
                if (entry.GetCode() != 5)
                {
                    continue;
                }

                LayerRecord3 layer = objects.FindByHandle(entry.GetHandle()) as LayerRecord3;
                if (layer == null)
                {
                    continue;
                }

                GetEntity().LineTypeName = layer.GetLayerTable().LineTypeName;
                break;
            }
        }

        // Cases 1 and 2 set fixed names taken from resource strings.
        if (lineTypeIndex == 1)
        {
            GetEntity().LineTypeName = ResourceStrings2.GetString(-923302100);
        }

        if (lineTypeIndex == 2)
        {
            GetEntity().LineTypeName = ResourceStrings2.GetString(-923302082);
            return;
        }

        if (lineTypeIndex == 3)
        {
            // Case 3 skips code-5 references that resolve to layers or to nothing, until one
            // resolves to a line type record; if none does, LineTypeName is left unchanged, as it
            // is for any value above 3.
            foreach (HandleEntry entry in References)
            {
                if (entry.GetCode() == 5)
                {
                    LineTypeRecord lineType = objects.FindByHandle(entry.GetHandle()) as LineTypeRecord;
                    if (lineType != null)
                    {
                        GetEntity().LineTypeName = lineType.GetLineType().Name;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads the color.
    /// </summary>
    private void ReadColor()
    {
        // The color id is always stored, while the color value and transparency are set only when
        // their flags are on, so they otherwise keep their previous values.
        ObjectState colorState = ReadEncColorValue();
        if (colorState.IsFlagged())
        {
            GetEntity().ColorValue = colorState.GetSecondValue();
        }

        if (colorState.IsEnabled())
        {
            GetEntity().Transparency = colorState.GetThirdValue();
        }

        GetEntity().ColorId = (short)colorState.GetFirstValue();
    }

    /// <summary>
    /// Writes the color.
    /// </summary>
    private void WriteColor()
    {
        // A null ColorValue is written as 0 with its presence flag off, which matches ReadColor
        // setting ColorValue only when flagged.
        int? colorValue = GetEntity().ColorValue;
        reader.WriteEncodedColor(GetEntity().ColorId, colorValue.GetValueOrDefault(), colorValue.HasValue);
    }
}
