/*
 * Base writer for drawing entities. CollectReferences turns the entity's owner, reactor, group,
 * color, layer, label and line type references into HandleEntry records. Close then writes the
 * common entity fields and, when a subclass's HasExtraData writes its own body and returns true,
 * emits those records through OnInitialize. WriteEntityBody separately builds a flag byte from the
 * entity's color, line type, extended data, handle and space settings and writes only the fields
 * whose bits are set. The handleEntries list is the state shared between these steps, so
 * CollectReferences has to run before Close for any references to be written.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal abstract class EntityHandlerBase : CadObjectRecord3, IFlushable2
{
    /// <summary>
    /// The entity being written; CollectReferences clears its ColorValue when it adds a color
    /// handle reference, which changes what Close writes afterwards.
    /// </summary>
    private readonly CadEntityBase entity;
    /// <summary>
    /// Handle references in the order OnInitialize writes them.
    /// </summary>
    protected List<HandleEntry> handleEntries;
    /// <summary>
    /// Converts layer and line type handles into the table indices that WriteEntityBody writes.
    /// </summary>
    protected SegmentOffsets segmentOffsets;
    /// <summary>
    /// The line type entry added by CollectReferences when LType is 3, read again by
    /// WriteEntityBody.
    /// </summary>
    private HandleEntry lineTypeReference;

    protected EntityHandlerBase(BitWriter5 writer, CadEntityBase entityBase, AcDbObjectType objectType, DimensionData documentData) : base(objectType, documentData)
    {
        SetBuffer(writer);
        entity = entityBase;
        handleEntries = new List<HandleEntry>();
    }

    /// <summary>
    /// Writes the shared entity fields in a fixed order: extended data, proxy flag and bits, mode,
    /// reactor count, several flags, encoded color, line scale, style, plot style, visibility, then
    /// line weight and the subclass body.
    /// </summary>
    public override void Close()
    {
        WriteXData(entity.XdataContainer);
        var proxyBytesCount = entity.ProxyBytesCount;
        // A null or non-positive ProxyBytesCount, or empty ProxyData, writes only a false flag and
        // no proxy bits.
        if (proxyBytesCount > 0 && entity.ProxyData.Length != 0)
        {
            WriteFlag(true);
            Handler.OnProxySizeChanged(proxyBytesCount.Value);
            GetBuffer().AppendBits(ByteConverter.ToBitVector(entity.ProxyData));
        }
        else
        {
            WriteFlag(false);
        }

        Handler.OnIndexChanged(0);
        WriteShort((short)entity.Entmode);
        WriteInteger(entity.Numreactors);
        Handler.OnEnabledChanged(entity.XDirMissingFlag);
        Handler.OnFlagChanged(entity.StorageFlag);
        Handler.OnVisibleChanged(entity.IsByLayer);
        Handler.OnLockChanged(entity.IsNoLinks);
        WriteEncodedColorFull((int) entity.ColorId, entity.ColorValue, entity.Transparency,
            !string.IsNullOrEmpty(entity.ColorHandle));
        WriteDouble(entity.LineScale);
        Handler.OnStyleChanged(entity.IsByLayer, entity.LType);
        Handler.OnModeChanged(entity.PlotStyleFlag);
        Handler.OnRangeChanged(0, 0, false, false, false);
        WriteSmallInt(entity.Visible);
        // Visibility values above 60 end the record here, so no line weight, subclass body or
        // handle references are written.
        if (entity.Visible > 60)
        {
            return;
        }

        var lineWeight = LengthCodec.FromLength(entity.LineWeight);
        Handler.OnLineWeightChanged(lineWeight);
        // Subclasses write their own fields inside HasExtraData; only a true result leads to the
        // collected handle references being written, and the base returns false.
        if (HasExtraData())
        {
            OnInitialize();
        }
    }

    /// <summary>
    /// Appends one HandleEntry per resolved reference: code 4 for soft owner, reactors and group, 3
    /// for hard owner, 5 for color, layer, label and line type, and 8 or 12 for a soft owner stored
    /// relative to this object. Handles are hexadecimal strings parsed with Convert.ToInt64, so a
    /// non-hex value throws FormatException.
    /// </summary>
    public override void CollectReferences(ItemCollection12 items)
    {
        // Shared with SoftOwnerFilter, which needs this handler's start position, and later given
        // the layer handle for MatchesLayer.
        var ownerFilter = new OwnerLayerFilter();
        ownerFilter.owner = this;
        if (!string.IsNullOrEmpty(entity.SoftOwner))
        {
            var softOwnerFilter = new SoftOwnerFilter();
            softOwnerFilter.ownerFilter = ownerFilter;
            softOwnerFilter.softOwnerHandle = Convert.ToInt64(entity.SoftOwner, 16);
            var softOwner = items.Find(softOwnerFilter.softOwnerHandle);
            var softOwnerEntry = handleEntries.Find(softOwnerFilter.MatchesSoftOwner);
            var blockOwnerEntry = handleEntries.Find(softOwnerFilter.MatchesBlockOwner);
            var nullLayerEntry = handleEntries.Find(PredicateCache.NullLayerPredicate ??
                                                    (PredicateCache.NullLayerPredicate = PredicateCache.Instance.MatchesNullLayer));
            // The soft owner is added only if items holds it and no absolute, relative or
            // null-handle owner entry is already present, so repeated calls do not duplicate it.
            var addOwner = (softOwner != null) && (softOwnerEntry == null) && (blockOwnerEntry == null) && (nullLayerEntry == null);
            // Owners that are block headers whose lowercased name ends with the block prefix plus
            // either of two resource suffixes are left out.
            if (softOwner is BlockHeaderWriter)
            {
                var blockName = ((BlockHeaderWriter)softOwner).GetBlockTable().BlockName.ToLower();
                var suffix = GetBlockPrefix() + ResourceStrings2.GetString(-923302041);
                var suffix2 = GetBlockPrefix() + ResourceStrings2.GetString(-923302027);
                addOwner = addOwner && !blockName.EndsWith(suffix) && !blockName.EndsWith(suffix2);
            }

            if (addOwner)
            {
                // The owner is stored relative to this object's start position when possible:
                // start 0x50 with owner 0x4F gives offset 1 and a code 8 entry with no handle set;
                // an offset CountSignificantBytes rates as 1 gives a code 12 entry holding the
                // offset; anything else gives a code 4 entry with the absolute handle.
                var offset = GetStartPosition() - softOwnerFilter.softOwnerHandle;
                if (offset == 1L)
                {
                    var entry = new HandleEntry();
                    entry.SetCode(8);
                    handleEntries.Add(entry);
                }
                else if (CountSignificantBytes(offset) == 1)
                {
                    var entry = new HandleEntry();
                    entry.SetCode(12);
                    entry.SetIndex(CountSignificantBytes(offset));
                    entry.SetHandle(offset);
                    handleEntries.Add(entry);
                }
                else
                {
                    var entry = new HandleEntry();
                    entry.SetCode(4);
                    entry.SetIndex(CountSignificantBytes(softOwnerFilter.softOwnerHandle));
                    entry.SetHandle(softOwnerFilter.softOwnerHandle);
                    handleEntries.Add(entry);
                }
            }

            // Reactors are listed only when a soft owner is set, each as an absolute code 4 entry,
            // without checking items or existing entries.
            foreach (var reactor in entity.Reactors)
            {
                var reactorHandle = Convert.ToInt64(reactor, 16);
                var entry = new HandleEntry();
                entry.SetCode(4);
                entry.SetIndex(CountSignificantBytes(reactorHandle));
                entry.SetHandle(reactorHandle);
                handleEntries.Add(entry);
            }
        }

        if (!string.IsNullOrEmpty(entity.GroupHandle))
        {
            var groupFilter = new GroupHandleFilter();
            groupFilter.groupHandle = Convert.ToInt64(entity.GroupHandle, 16);
            var group = items.Find(groupFilter.groupHandle);
            var groupEntry = handleEntries.Find(groupFilter.MatchesGroup);
            // Added only when the group exists in items and is not already listed.
            if ((group != null) && (groupEntry == null))
            {
                groupEntry = new HandleEntry();
                groupEntry.SetCode(4);
                groupEntry.SetIndex(CountSignificantBytes(groupFilter.groupHandle));
                groupEntry.SetHandle(groupFilter.groupHandle);
                handleEntries.Add(groupEntry);
            }
        }

        if (!string.IsNullOrEmpty(entity.HardOwner))
        {
            var hardOwnerFilter = new HardOwnerFilter();
            hardOwnerFilter.hardOwnerHandle = Convert.ToInt64(entity.HardOwner, 16);
            var hardOwner = items.Find(hardOwnerFilter.hardOwnerHandle);
            var hardOwnerEntry = handleEntries.Find(hardOwnerFilter.MatchesHardOwner);
            if ((hardOwner != null) && (hardOwnerEntry == null))
            {
                hardOwnerEntry = new HandleEntry();
                // Code 3 keeps the hard owner distinct from the code 4 soft references.
                hardOwnerEntry.SetCode(3);
                hardOwnerEntry.SetIndex(CountSignificantBytes(hardOwnerFilter.hardOwnerHandle));
                hardOwnerEntry.SetHandle(hardOwnerFilter.hardOwnerHandle);
                handleEntries.Add(hardOwnerEntry);
            }
        }

        if (!string.IsNullOrEmpty(entity.ColorHandle))
        {
            var colorFilter = new ColorHandleFilter();
            colorFilter.colorHandle = Convert.ToInt64(entity.ColorHandle, 16);
            var color = items.Find(colorFilter.colorHandle);
            var colorEntry = handleEntries.Find(colorFilter.MatchesColorHandle);
            if ((color != null) && (colorEntry == null))
            {
                colorEntry = new HandleEntry();
                colorEntry.SetCode(5);
                colorEntry.SetIndex(CountSignificantBytes(colorFilter.colorHandle));
                colorEntry.SetHandle(colorFilter.colorHandle);
                handleEntries.Add(colorEntry);
                // Once the color is referenced by handle its direct value is cleared, so a later
                // Close writes the color with a null value and the handle flag set.
                entity.ColorValue = null;
            }
        }

        // Reset on every call; 0 means no layer has been found yet.
        ownerFilter.layerHandle = 0L;
        if (items != null && entity != null && !string.IsNullOrEmpty(entity.LayerName))
        {
            var layer = items.LookupDefinition(entity.LayerName);
            if (layer == null)
            {
                // When the name is not registered, items are scanned for a LayerObject with the
                // exact, case-sensitive name, which is then registered so later lookups find it
                // directly.
                foreach (var record in items)
                {
                    var candidate = record as LayerObject;
                    if (candidate != null && entity.LayerName == candidate.GetLayer().Name)
                    {
                        items.RegisterDefinition(candidate);
                        ownerFilter.layerHandle = candidate.GetStartPosition();
                        break;
                    }
                }
            }
            else
            {
                ownerFilter.layerHandle = layer.GetStartPosition();
            }
        }

        // Every entity has to resolve to a layer: an empty layer name, a null items collection or
        // an unknown layer all reach this exception.
        if (ownerFilter.layerHandle == 0L)
        {
            throw new CadException(ResourceStrings2.GetString(-923301928));
        }

        var layerEntry = handleEntries.Find(ownerFilter.MatchesLayer);
        // An existing code 5 entry with the same handle is reused, so only its handle and index
        // are refreshed.
        if (layerEntry == null)
        {
            layerEntry = new HandleEntry();
            layerEntry.SetCode(5);
            handleEntries.Add(layerEntry);
        }

        layerEntry.SetHandle(ownerFilter.layerHandle);
        layerEntry.SetIndex(CountSignificantBytes(ownerFilter.layerHandle));
        // The label text is read as a hexadecimal handle and referenced with code 5.
        if (!string.IsNullOrEmpty(entity.GetLabelText()))
        {
            var extraFilter = new ExtraHandleFilter();
            extraFilter.extraHandle = Convert.ToInt64(entity.GetLabelText(), 16);
            var extra = items.Find(extraFilter.extraHandle);
            var extraEntry = handleEntries.Find(extraFilter.MatchesExtraHandle);
            if ((extra != null) && (extraEntry == null))
            {
                extraEntry = new HandleEntry();
                extraEntry.SetCode(5);
                extraEntry.SetIndex(CountSignificantBytes(extraFilter.extraHandle));
                extraEntry.SetHandle(extraFilter.extraHandle);
                handleEntries.Add(extraEntry);
            }
        }

        // Line type references are made only for LType 3, and the scan below compares names
        // ignoring case, unlike the layer scan.
        if (!string.IsNullOrEmpty(entity.LineTypeName) && entity.LType == 3 && items != null)
        {
            long lineTypeHandle = 0;
            var lineType = items.LookupResource(entity.LineTypeName);
            if (lineType == null)
            {
                foreach (var record in items)
                {
                    var candidate = record as LineTypeTableWriter2;
                    if (candidate != null && string.Equals(entity.LineTypeName, candidate.GetLineTypeTable().Name,
                            StringComparison.OrdinalIgnoreCase))
                    {
                        items.RegisterResource(candidate);
                        lineTypeHandle = candidate.GetStartPosition();
                        break;
                    }
                }
            }
            else
            {
                lineTypeHandle = lineType.GetStartPosition();
            }

            // If no line type matched, the entry still gets handle 0; this entry is appended on
            // every call without a duplicate check.
            var lineTypeEntry = new HandleEntry();
            lineTypeEntry.SetCode(5);
            lineTypeEntry.SetIndex(CountSignificantBytes(lineTypeHandle));
            lineTypeEntry.SetHandle(lineTypeHandle);
            handleEntries.Add(lineTypeEntry);
            lineTypeReference = lineTypeEntry;
        }
    }

    /// <summary>
    /// Returns the second resource string only when the document label equals one of three resource
    /// strings, and the first otherwise.
    /// </summary>
    protected string GetBlockPrefix()
    {
        if (GetDocument().GetLabel() != ResourceStrings2.GetString(-923302077) && GetDocument().GetLabel() != ResourceStrings2.GetString(-923302058) &&
            GetDocument().GetLabel() != ResourceStrings2.GetString(-923302055))
        {
            return ResourceStrings2.GetString(-923336345);
        }

        return ResourceStrings2.GetString(-923331288);
    }

    protected virtual bool HasExtraData()
    {
        return false;
    }

    /// <summary>
    /// Writes every collected entry in insertion order, so the order of additions in
    /// CollectReferences is the order in the output.
    /// </summary>
    protected override void OnInitialize()
    {
        foreach (var entry in handleEntries)
        {
            WriteHandleReference(entry);
        }
    }

    /// <summary>
    /// Builds a flag byte, then writes type, flags, three flagged shorts and only the optional
    /// fields whose bits are set. Bit 1 marks a color other than 256, 2 a line type, 4 and 8 the
    /// two style values, 32 an object handle, 64 an extended flag byte whose bit 2 marks extended
    /// data and bit 4 the space flag. For example, ColorId 7 and LType 1 alone give flags 3, then
    /// color byte 7 and line type index 32766.
    /// </summary>
    protected void WriteEntityBody()
    {
        byte entityType = 0;
        byte flags = 0;
        short lineTypeIndex = 0;
        byte extendedFlags = 0;
        short layerIndex = 0;
        short spaceFlag = 0;
        // Takes the first entry with code 5 and index 2 as the layer reference; with none, layer
        // index 0 is written.
        var layerEntry = handleEntries.Find(PredicateCache.LayerTypePredicate ??
                                            (PredicateCache.LayerTypePredicate = PredicateCache.Instance.MatchesLayerType));
        if (layerEntry != null)
        {
            layerIndex = (short)segmentOffsets.GetRemainingLength(layerEntry.GetHandle(), SymbolTableKind.LAYER_TABLE);
        }

        if (entity.XdataContainer.Xdatas.Count > 0)
        {
            flags |= 64;
            extendedFlags |= 2;
        }

        if (entity.ColorId != 256)
        {
            flags |= 1;
        }

        // LType 1 writes the fixed index 32766, LType 3 looks up the collected line type, and
        // other values set no line type bit.
        if (entity.LType == 1)
        {
            flags |= 2;
            lineTypeIndex = 32766;
        }
        else if (entity.LType == 3)
        {
            // Throws if no line type entry was collected when line type mode is 3.
            flags |= 2;
            lineTypeIndex = (short)segmentOffsets.GetRemainingLength(lineTypeReference.GetHandle(), SymbolTableKind.LINETYPE_TABLE);
        }

        byte styleFlags = 0;
        short styleValue = 0;
        double? firstValue = null;
        double? secondValue = null;
        // Subclasses may add flag bits and supply the style short and the two optional reals; the
        // base leaves them unset.
        GetStyleFlags(ref styleFlags, ref styleValue, ref firstValue, ref secondValue);
        flags |= styleFlags;
        if (firstValue.HasValue)
        {
            flags |= 4;
        }

        if (secondValue.HasValue)
        {
            flags |= 8;
        }

        if (!string.IsNullOrEmpty(entity.ObjectHandle))
        {
            flags |= 32;
        }

        // Space mode sets flag bit 64 and extended flag bit 4, which carries the space flag.
        if (entity.SpaceMode != 0)
        {
            flags |= 64;
            extendedFlags |= 4;
            spaceFlag = 1;
        }

        WriteByte(entityType);
        WriteByte(flags);
        WriteShortFlagged(0);
        WriteShortFlagged(layerIndex);
        WriteShortFlagged(styleValue);
        if ((flags & 64) > 0)
        {
            WriteByte(extendedFlags);
        }

        if ((extendedFlags & 2) > 0)
        {
            WriteXData(entity.XdataContainer);
        }

        if ((flags & 1) > 0)
        {
            WriteByte((byte) entity.ColorId);
        }

        if ((flags & 2) > 0)
        {
            WriteShortFlagged(lineTypeIndex);
        }

        if ((flags & 4) > 0 && entityType > 2 && entityType != 22)
        {
            WriteReal(firstValue.Value);
        }

        if ((flags & 8) > 0)
        {
            WriteReal(secondValue.Value);
        }

        if ((flags & 32) > 0)
        {
            // The object handle is parsed as hexadecimal into an int, so a non-hex value or one
            // beyond the int range throws.
            var handleValue = int.Parse(entity.ObjectHandle, System.Globalization.NumberStyles.HexNumber);
            var handleEntry = new HandleEntry();
            handleEntry.SetHandle(handleValue);
            WriteParameterRequired(handleEntry);
        }

        if ((extendedFlags & 4) > 0)
        {
            WriteShortFlagged(spaceFlag);
        }

        // An unset style value is passed as its default value.
        WriteEntityHeader(GetBuffer(), flags, styleValue, firstValue.GetValueOrDefault(), secondValue.GetValueOrDefault());
    }

    /// <summary>
    /// Hook for subclasses; the base leaves all four values unchanged, so no style bits are set.
    /// </summary>
    protected virtual void GetStyleFlags(ref byte flags, ref short value, ref double? first, ref double? second)
    {
    }

    /// <summary>
    /// Called with the final flags and values after the body fields; the base writes nothing and
    /// returns true.
    /// </summary>
    protected virtual bool WriteEntityHeader(BitWriter5 writer, byte flags, short value, double first, double second)
    {
        return true;
    }

    protected virtual bool HasExtraDataFor(BitWriter5 writer)
    {
        return false;
    }

    /// <summary>
    /// Predicate holder matching an AppId record by the captured xdata's application name.
    /// </summary>
    private sealed class XdataAppFilter
    {
        public CadXdata appXdata;

        internal bool MatchesAppName(AppIdTableRecord record)
        {
            return record.GetAppIdEntry().AppName == appXdata.Name;
        }
    }

    private sealed class OwnerLayerFilter
    {
        public EntityHandlerBase owner;
        public long layerHandle;

        internal bool MatchesLayer(HandleEntry entry)
        {
            return entry.GetCode() == 5 && entry.GetHandle() == layerHandle;
        }
    }

    /// <summary>
    /// Matches the soft owner either as an absolute code 4 entry or as a code 12 entry holding its
    /// offset from the owner handler's start position.
    /// </summary>
    private sealed class SoftOwnerFilter
    {
        public long softOwnerHandle;
        public OwnerLayerFilter ownerFilter;

        internal bool MatchesSoftOwner(HandleEntry entry)
        {
            return entry.GetCode() == 4 && entry.GetHandle() == softOwnerHandle;
        }

        internal bool MatchesBlockOwner(HandleEntry entry)
        {
            return entry.GetCode() == 12 && entry.GetHandle() == ownerFilter.owner.GetStartPosition() - softOwnerHandle;
        }
    }

    private sealed class ExtraHandleFilter
    {
        public long extraHandle;

        internal bool MatchesExtraHandle(HandleEntry entry)
        {
            return entry.GetCode() == 5 && entry.GetHandle() == extraHandle;
        }
    }

    private sealed class GroupHandleFilter
    {
        public long groupHandle;

        internal bool MatchesGroup(HandleEntry entry)
        {
            return entry.GetCode() == 4 && entry.GetHandle() == groupHandle;
        }
    }

    private sealed class HardOwnerFilter
    {
        public long hardOwnerHandle;

        internal bool MatchesHardOwner(HandleEntry entry)
        {
            return entry.GetCode() == 3 && entry.GetHandle() == hardOwnerHandle;
        }
    }

    [Serializable]
    private sealed class PredicateCache
    {
        public static readonly PredicateCache Instance = new PredicateCache();
        public static Predicate<HandleEntry> NullLayerPredicate;
        public static Predicate<HandleEntry> LayerTypePredicate;
        public static Predicate<HandleEntry> ReservedPredicate;

        /// <summary>
        /// Matches a code 8 entry whose handle is 0; CollectReferences uses it to avoid adding the
        /// soft owner a second time.
        /// </summary>
        internal bool MatchesNullLayer(HandleEntry entry)
        {
            return entry.GetCode() == 8 && entry.GetHandle() == 0L;
        }

        /// <summary>
        /// Matches by code 5 and index 2 only, not by handle.
        /// </summary>
        internal bool MatchesLayerType(HandleEntry entry)
        {
            return entry.GetIndex() == 2 && entry.GetCode() == 5;
        }
    }

    private sealed class ColorHandleFilter
    {
        public long colorHandle;

        internal bool MatchesColorHandle(HandleEntry entry)
        {
            return entry.GetCode() == 5 && entry.GetHandle() == colorHandle;
        }
    }
}
