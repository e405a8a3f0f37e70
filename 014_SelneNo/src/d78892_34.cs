/*
 * Holds independent helpers for several image formats, and they share no state with one another. A
 * dictionary-backed property node offers typed lookups, copying and a snapshot-based walk over its
 * entries. EMF path-bracket records are swapped in place for concrete record objects. Two binary
 * records write counted or length-prefixed big-endian payloads, and a composite reader decodes a
 * counted item list. A CDR renderer lays out artistic text from the document's text store. A TIFF
 * directory writer merges metadata tags into its tag set, writes the entry table with data offsets
 * first and then the out-of-line data in the same order, and can nest a whole directory as a
 * single tag.
 */
using SelneNo;
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;internal partial class PropertyDictionary : StyleNode2, System.Collections.Generic.IDictionary<object, object>, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<object, object>>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<object, object>>, System.Collections.IEnumerable {
    /// <summary>
    /// Backing store for every dictionary member. The copy constructor shares this instance with
    /// its source, while AsSelf copies it into a new dictionary.
    /// </summary>
    protected System.Collections.Generic.Dictionary<object, object> entries;
    public PropertyDictionary() : this(new System.Collections.Generic.Dictionary<object, object>()) {
    }
    /// <summary>
    /// Wraps the same dictionary as other rather than copying it, so an entry added or removed
    /// through either object shows up in both. Use AsSelf for an independent copy.
    /// </summary>
    public PropertyDictionary(PropertyDictionary other) : this(other.entries) {
    }
    protected PropertyDictionary(System.Collections.Generic.Dictionary<object, object> entries) : base(false) {
        this.entries = entries;
    }
    public int Count {
        get {
            return entries.Count;
        }
    }
    public System.Collections.Generic.ICollection<object> Keys {
        get {
            return entries.Keys;
        }
    }
    public System.Collections.Generic.ICollection<object> Values {
        get {
            return entries.Values;
        }
    }
    public bool IsReadOnly {
        get {
            return false;
        }
    }
    /// <summary>
    /// Virtual, so subclasses can intercept access, and CopyInto writes through the target's
    /// setter. The getter throws KeyNotFoundException for a missing key. The setter adds the key or
    /// overwrites its value.
    /// </summary>
    public virtual object this[object key] {
        get {
            return entries[key];
        }
        set {
            entries[key] = value;
        }
    }
    public bool ContainsKey(object key) {
        return entries.ContainsKey(key);
    }
    /// <summary>
    /// Throws ArgumentException when the key already exists, unlike the indexer setter, which
    /// replaces the value.
    /// </summary>
    public void Add(object key, object value) {
        entries.Add(key, value);
    }
    public bool Remove(object key) {
        return entries.Remove(key);
    }
    public virtual bool TryGetValue(object key, out object value) {
        return entries.TryGetValue(key, out value);
    }
    /// <summary>
    /// Returns the stored value as is when it already has type T, and otherwise converts it with
    /// Convert.ChangeType; a missing key yields defaultValue. Example: a stored string "42" read as
    /// int gives 42, while "abc" throws FormatException instead of falling back to the default. A
    /// stored null fails the type test, so for a value type T the conversion throws.
    /// </summary>
    public T GetValueOr<T>(object key, T defaultValue) {
        object value;
        if (entries.TryGetValue(key, out value)) {
            if (value is T) {
                return (T)value;
            }
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
        return defaultValue;
    }
    /// <summary>
    /// Converts whatever cuip gives for the key using Convert's rules, so a string such as "true"
    /// or any nonzero number reads as true. A value Convert can't handle throws.
    /// </summary>
    public bool GetBool(object key) {
        return System.Convert.ToBoolean(cuip(key));
    }
    /// <summary>
    /// Convert.ToInt32 rounds a fractional double to the nearest integer with ties to even, so 2.5
    /// reads as 2. A value outside the int range throws OverflowException.
    /// </summary>
    public int GetInt(object key) {
        return System.Convert.ToInt32(cuip(key));
    }
    public double GetDouble(object key) {
        return System.Convert.ToDouble(cuip(key));
    }
    /// <summary>
    /// The as cast returns null instead of throwing when the value isn't an ObjectArrayList.
    /// </summary>
    public ObjectArrayList GetReference(object key) {
        return cuip(key) as ObjectArrayList;
    }
    /// <summary>
    /// Returns null instead of throwing when the value isn't a PropertyDictionary.
    /// </summary>
    public PropertyDictionary GetNested(object key) {
        return cuip(key) as PropertyDictionary;
    }
    /// <summary>
    /// Writes each entry through target's indexer. Keys already in target are overwritten, keys
    /// only in target stay, and a subclass override of the setter sees every copied pair. Values
    /// are copied by reference.
    /// </summary>
    public void CopyInto(PropertyDictionary target) {
        if (target == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522692495));
        }
        foreach (System.Collections.Generic.KeyValuePair<object, object> entry in entries) {
            target[entry.Key] = entry.Value;
        }
    }
    public void ForEachEntry(PairAction<object, object> action) {
        if (action == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522692208));
        }
        // Iterates over a snapshot of the keys, so the action may add or remove entries without
        // breaking enumeration. The TryGetValue check skips keys that an earlier call removed.
        // Each value is read fresh, so changes made by earlier calls are seen.
        foreach (object key in new System.Collections.Generic.List<object>(entries.Keys)) {
            object value;
            if (entries.TryGetValue(key, out value)) {
                action.Invoke(key, value);
            }
        }
    }
    public override DataNode AsSelf() {
        // Shallow copy: a new dictionary holding the same keys and value references. This
        // implementation builds a plain PropertyDictionary, even when called on a subclass.
        return new PropertyDictionary(new System.Collections.Generic.Dictionary<object, object>(entries));
    }
    public void Clear() {
        entries.Clear();
    }
    public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<object, object>> GetEnumerator() {
        return entries.GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return entries.GetEnumerator();
    }
    public void Add(System.Collections.Generic.KeyValuePair<object, object> item) {
        Add(item.Key, item.Value);
    }
    public bool Contains(System.Collections.Generic.KeyValuePair<object, object> item) {
        object value;
        // True only when the key exists and its value equals item.Value under object.Equals, which
        // treats two nulls as equal. The lookup goes through the virtual TryGetValue.
        return TryGetValue(item.Key, out value) && object.Equals(value, item.Value);
    }
    public void CopyTo(System.Collections.Generic.KeyValuePair<object, object>[] array, int arrayIndex) {
        // The array needs room for Count pairs starting at arrayIndex. Otherwise
        // IndexOutOfRangeException is thrown partway through, after some pairs were already
        // written.
        int index = arrayIndex;
        foreach (System.Collections.Generic.KeyValuePair<object, object> entry in entries) {
            array[index++] = entry;
        }
    }
    public bool Remove(System.Collections.Generic.KeyValuePair<object, object> item) {
        // Removes the key only when its current value matches item.Value, so a pair with a
        // different value leaves the dictionary unchanged.
        return Contains(item) && Remove(item.Key);
    }
}
/// <summary>
/// Turns a generic EMF record whose type is a path bracket (begin, end, close figure, flatten,
/// widen or abort) into its concrete record object.
/// </summary>
internal sealed class EmfPathRecordHandler : EmfRecordHandler2 {
    public EmfPathRecordHandler() {
    }
    /// <summary>
    /// Nothing is read from reader, and the replacement keeps only Size from the original record.
    /// For any other record type it returns false and leaves record untouched.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state) {
        SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType recordType = record.Type;
        SelneNo.FileFormats.Emf.Emf.Records.EmfPathBracketRecordType pathRecord;
        switch (recordType) {
        case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_BEGINPATH:
            pathRecord = new SelneNo.FileFormats.Emf.Emf.Records.EmfBeginPath();
            break;
        case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ENDPATH:
            pathRecord = new SelneNo.FileFormats.Emf.Emf.Records.EmfEndPath();
            break;
        case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_CLOSEFIGURE:
            pathRecord = new SelneNo.FileFormats.Emf.Emf.Records.EmfCloseFigure();
            break;
        case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_FLATTENPATH:
            pathRecord = new SelneNo.FileFormats.Emf.Emf.Records.EmfFlatternPath();
            break;
        case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_WIDENPATH:
            pathRecord = new SelneNo.FileFormats.Emf.Emf.Records.EmfWidenPath();
            break;
        case SelneNo.FileFormats.Emf.Emf.Consts.EmfRecordType.EMR_ABORTPATH:
            pathRecord = new SelneNo.FileFormats.Emf.Emf.Records.EmfAbortPath();
            break;
        default:
            return false;
        }
        // The new object starts blank, so the size read with the header is copied over before it
        // replaces the caller's record through the ref parameter.
        pathRecord.Size = record.Size;
        record = pathRecord;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context) {
    }
}
/// <summary>
/// Binary record holding a version and a counted list of child layer records. Each child is written
/// with a 64-bit big-endian length and padded to a multiple of 4 bytes.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class NestedRecordBlock : ImageHeaderBase {
    [Serialized]
    private int version;
    private int childCount;
    private LayerRecord3[] children;
    [DefaultConstructor]
    private NestedRecordBlock() {
    }
    /// <summary>
    /// childCount is stored as given and isn't checked against children.Length. The written count
    /// is this value, while the write loop emits every element of children.
    /// </summary>
    public NestedRecordBlock(int version, int childCount, LayerRecord3[] children) {
        this.version = version;
        ChildCount = childCount;
        Children = children;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSignature() {
        return 943868237;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetVersion() {
        return version;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetReserved() {
        return 4;
    }
    [Serialized]
    public int ChildCount {
        get {
            return childCount;
        }
        private set {
            childCount = value;
        }
    }
    [Serialized]
    public LayerRecord3[] Children {
        get {
            return children;
        }
        private set {
            children = value;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags() {
        // Byte total from the child count onward: 4 for the count, then for each child 8 for its
        // length, its record bytes, and zero padding to a multiple of 4. Example: children of 5
        // and 8 bytes give 4 + (8+5+3) + (8+8+0) = 36. This mirrors what ReadFields writes after
        // WriteSignature.
        int size = 0;
        size += 4;
        int padding;
        // A null Children throws here and in ReadFields.
        foreach (LayerRecord3 child in Children) {
            size += 8 + child.GetRecordSize();
            padding = child.GetRecordSize() % 4;
            padding = padding != 0 ? 4 - padding : 0;
            size += padding;
        }
        return size;
    }
    public override void ReadFields(SelneNo.StreamContainer stream, int length) {
        // Writes rather than reads: the signature first, then the count, then each child as
        // length, record and padding, in the layout that GetFlags counts.
        WriteSignature(stream);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(ChildCount));
        foreach (LayerRecord3 child in Children) {
            // The length field is 64-bit big-endian, which accounts for the 8 bytes per child that
            // GetFlags adds.
            stream.Write(BigEndianConverter.GetBytesBigEndianInt64(child.GetRecordSize()));
            child.WriteRecord(stream);
            int padding = child.GetRecordSize() % 4;
            padding = padding != 0 ? 4 - padding : 0;
            // Zero bytes fill up to the next multiple of 4; a 5-byte child gets 3.
            stream.Write(new byte[padding]);
        }
    }
}
/// <summary>
/// Lays out CDR artistic text through the rasterizer when an object begins. Other object types pass
/// through BeginObject untouched.
/// </summary>
internal sealed class CdrObjectBuilder : CdrTreeRenderer {
    public CdrObjectBuilder() {
    }
    internal override void UpdateBounds(SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject graphicObject, CdrRasterizer rasterizer) {
        // Bounds span the rasterizer's full extent from the origin, regardless of the object's own
        // geometry.
        graphicObject.BoundsInPixels = new SelneNo.RectangleF(0f, 0f, rasterizer.GetExtentX(), rasterizer.GetExtentY());
    }
    internal override void BeginObject(CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject) {
        SelneNo.FileFormats.Cdr.Objects.CdrArtisticText artisticText = cdrObject as SelneNo.FileFormats.Cdr.Objects.CdrArtisticText;
        if (artisticText == null) {
            return;
        }
        // Text runs for the object's TextIndex are preferred, and the segment group from dkok is
        // tried only when the run array is empty. The array is expected to be non-null, since
        // Length is read directly.
        SelneNo.FileFormats.Cdr.Objects.CdrText[] texts = rasterizer.GetDocument().Texts.GetText(artisticText.TextIndex);
        if (texts.Length != 0) {
            RenderTexts(texts, rasterizer, artisticText);
            return;
        }
        ShapeSegmentGroup segments = rasterizer.GetDocument().Texts.dkok(artisticText.TextIndex);
        if (segments == null) {
            return;
        }
        // The fallback lays out in black with the document's default font, an empty size and no
        // offset. RenderTexts instead uses the object's pixel size and the rasterizer's
        // translation.
        float fontSize = rasterizer.GetDocument().dqtk.DefaultFont.Size;
        string fontName = rasterizer.GetDocument().dqtk.DefaultFont.Name;
        SelneNo.SizeF size = SelneNo.SizeF.Empty;
        int version = rasterizer.GetDocument().Version;
        TextLineList lines = new TextLineList(fontName, fontSize, SelneNo.Color.Black.ToArgb(), size, version);
        lines.BuildFromDocument(segments);
        lines.LayoutLines(rasterizer, true, SelneNo.PointF.Empty);
    }
    internal override void EndObject(CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject) {
    }
    private void RenderTexts(SelneNo.FileFormats.Cdr.Objects.CdrText[] texts, CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrArtisticText artisticText) {
        CdrStyleCollection style;
        int i;
        SelneNo.FileFormats.Cdr.Objects.CdrText text;
        TextLineList lines;
        float translateX = rasterizer.GetTranslateX();
        float translateY = rasterizer.GetTranslateY();
        float fontSize = rasterizer.GetDocument().dqtk.DefaultFont.Size;
        string fontName = rasterizer.GetDocument().dqtk.DefaultFont.Name;
        SelneNo.SizeF size = artisticText.BoundsInPixels.Size;
        int version = rasterizer.GetDocument().Version;
        lines = new TextLineList(fontName, fontSize, SelneNo.Color.Black.ToArgb(), size, version);
        // Each text becomes a style collection with its own StyleId and Styles, plus a one-entry
        // block list holding its string. All runs go into one TextLineList, which is laid out once
        // after the loop.
        for (i = 0; i < texts.Length; i++) {
            text = texts[i];
            style = new CdrStyleCollection();
            style.Id = text.StyleId;
            style.Styles = text.Styles;
            BlockList blocks = new BlockList();
            blocks.Add(new ResourceKey(text.Text, 0));
            style.Parent = blocks;
            lines.AppendRuns(style.Parent, style.Styles, style.GetColorIndices(), style.GetEntries());
        }
        // Layout starts at the rasterizer translation read before any run was appended.
        lines.LayoutLines(rasterizer, true, new SelneNo.PointF(translateX, translateY));
    }
}
/// <summary>
/// Decodes a signature-tagged chunk into an fss record holding a counted list of child objects.
/// </summary>
internal sealed class CompositeRecordReader : ChunkReaderBase {
    public CompositeRecordReader() {
    }
    public override bool CanDecode(SelneNo.StreamContainer stream) {
        return ChunkReaderBase.MatchSignature(stream, 1868720672);
    }
    public override WmfObjectBase Decode(SelneNo.StreamContainer stream) {
        int i;
        WmfObjectBase item;
        // The versioned header is read with the same signature that CanDecode checks.
        fss record = new fss(ChunkReaderBase.ReadVersionedHeader(stream, typeof(fss), 1868720672));
        // The count is a big-endian 32-bit value. A negative count aborts with
        // InvalidDataException, while zero gives an empty dqgj array.
        int count = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        if (count < 0) {
            throw new System.IO.InvalidDataException();
        }
        System.Collections.Generic.List<WmfObjectBase> items = new System.Collections.Generic.List<WmfObjectBase>();
        for (i = 0; i < count; i++) {
            // When buon yields no object, a 4-byte big-endian length is read and a ChunkItem with
            // an empty prefix and that length takes its place. This keeps the list at one entry
            // per counted item.
            item = LayerReader.buon(stream.Stream);
            if (item == null) {
                int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
                item = new ChunkItem(PrefixedValue.CreateEmpty(), length);
            }
            items.Add(item);
        }
        record.dqgj = items.ToArray();
        return record;
    }
}
/// <summary>
/// Binary record whose raw byte payload is written after a fixed tag value and a 32-bit big-endian
/// length.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class RawDataRecord3 : WmfObjectBase {
    [Serialized]
    private byte[] data;
    [DefaultConstructor]
    private protected RawDataRecord3() {
    }
    public RawDataRecord3(PrefixedValue header) : base(header) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPayloadSize() {
        // ReadPayload writes this same constant first.
        return 1952740449;
    }
    public byte[] GetData() {
        return data;
    }
    public void SetData(byte[] value) {
        data = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetMinPayloadSize() {
        // GetSize() plus 4 plus the data length; a null array adds nothing. Example: 10 bytes of
        // data give GetSize() + 14.
        int size = GetSize() + 4;
        if (GetData() != null) {
            size += GetData().Length;
        }
        return size;
    }
    protected override void ReadPayload(SelneNo.StreamContainer stream) {
        // Writes the constant, then a big-endian length, then the bytes. Example: 10 bytes of data
        // produce 4 + 4 + 10 = 18 bytes.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1952740449));
        if (GetData() != null) {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetData().Length));
            stream.Write(GetData());
            return;
        }
        // Null data is written as a zero length with no bytes after it, the same output as an
        // empty array.
        stream.Write(new byte[4]);
    }
}
internal sealed partial class TiffIfdWriter {
    /// <summary>
    /// Entry list read by EntryCount, ReplaceTags and Write. The constructors' tags parameter hides
    /// this field, so the merge in the first constructor reassigns the parameter, not this list.
    /// </summary>
    private readonly System.Collections.Generic.List<SelneNo.FileFormats.Tiff.TiffDataType> tags = new System.Collections.Generic.List<SelneNo.FileFormats.Tiff.TiffDataType>();
    /// <summary>
    /// Pulls EXIF, GPS and XMP tags out of metadata before handing everything to cujs. With null
    /// metadata or null ExifData, those arrays stay null.
    /// </summary>
    public TiffIfdWriter(SelneNo.FileFormats.Tiff.TiffDataType[] tags, SelneNo.Metadata.ImageMetadata metadata = null, bool firstFlag = false, bool secondFlag = false) {
        SelneNo.Exif.ExifData exifData;
        SelneNo.FileFormats.Tiff.TiffDataType[] commonTags;
        SelneNo.FileFormats.Tiff.TiffDataType[] exifTags = null;
        SelneNo.FileFormats.Tiff.TiffDataType[] gpsTags = null;
        SelneNo.FileFormats.Tiff.TiffDataType[] xmpTags = null;
        if (metadata != null) {
            exifData = metadata.ExifData;
            if (exifData != null) {
                exifTags = exifData.ExifTags;
                gpsTags = exifData.GPSTags;
                commonTags = exifData.CommonTags;
                // Common EXIF tags are merged only when present, and only into a copy, so the
                // caller's array is not changed.
                if (commonTags != null && commonTags.Length != 0) {
                    System.Collections.Generic.List<SelneNo.FileFormats.Tiff.TiffDataType> merged = new System.Collections.Generic.List<SelneNo.FileFormats.Tiff.TiffDataType>(tags);
                    MergeCommonTags(merged, commonTags);
                    tags = merged.ToArray();
                }
            }
            SelneNo.Xmp.XmpPacketWrapper xmpData = metadata.XmpData;
            if (xmpData != null) {
                // The XMP packet bytes from dpop become the data of a single XmlPacket tag of
                // undefined type.
                SelneNo.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType xmpTag = new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType(SelneNo.FileFormats.Tiff.Enums.TiffTags.XmlPacket){Data = xmpData.dpop()};
                SelneNo.FileFormats.Tiff.TiffDataType[] xmpArray = new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType[]{xmpTag};
                xmpTags = xmpArray;
            }
        }
        cujs(tags, exifTags, gpsTags, xmpTags, firstFlag, secondFlag);
    }
    public TiffIfdWriter(SelneNo.FileFormats.Tiff.TiffDataType[] tags, SelneNo.FileFormats.Tiff.TiffDataType[] exifTags = null, SelneNo.FileFormats.Tiff.TiffDataType[] gpsTags = null, SelneNo.FileFormats.Tiff.TiffDataType[] xmpTags = null, bool firstFlag = false, bool secondFlag = false) {
        cujs(tags, exifTags, gpsTags, xmpTags, firstFlag, secondFlag);
    }
    public int EntryCount() {
        return SelneNo.FileFormats.Tiff.TiffDataType.dnlf(tags);
    }
    private static void MergeCommonTags(System.Collections.Generic.List<SelneNo.FileFormats.Tiff.TiffDataType> target, System.Collections.Generic.IEnumerable<SelneNo.FileFormats.Tiff.TiffDataType> commonTags) {
        if (commonTags == null) {
            return;
        }
        // Tile and strip layout tags are never copied from metadata. Neither are tags that
        // IsSpecialTag flags with both options on.
        SelneNo.FileFormats.Tiff.Enums.TiffTags[] excluded = new SelneNo.FileFormats.Tiff.Enums.TiffTags[]{SelneNo.FileFormats.Tiff.Enums.TiffTags.TileWidth, SelneNo.FileFormats.Tiff.Enums.TiffTags.TileLength, SelneNo.FileFormats.Tiff.Enums.TiffTags.TileOffsets, SelneNo.FileFormats.Tiff.Enums.TiffTags.TileByteCounts, SelneNo.FileFormats.Tiff.Enums.TiffTags.StripByteCounts, SelneNo.FileFormats.Tiff.Enums.TiffTags.StripOffsets};
        foreach (SelneNo.FileFormats.Tiff.TiffDataType tag in commonTags) {
            ushort id = tag.Id;
            // Ids already in target win. Because target grows as tags are added, the first of two
            // common tags with the same Id is kept. Example: with Id A in target and common tags
            // A, B, B, only the first B is added, provided it passes the other checks.
            if (!target.Exists(existing => existing.Id == id) && !IsSpecialTag(id, true, true) && System.Array.IndexOf<SelneNo.FileFormats.Tiff.Enums.TiffTags>(excluded, tag.TagId) < 0) {
                target.Add(tag);
            }
        }
    }
    public static bool IsSpecialTag(int tagId, bool includeIccProfile, bool includeJpegTags) {
        // JPEG tags are the range 512 to 521 inclusive and count only when includeJpegTags is set.
        // 34675 counts only with includeIccProfile. Example: 515 with includeJpegTags false gives
        // false, while 34665 gives true whatever the flags.
        bool isJpegTag = includeJpegTags && tagId >= 512 && tagId <= 521;
        bool isSpecial = tagId == 34665 || tagId == 34853 || tagId == 700 || (includeIccProfile && tagId == 34675);
        return isSpecial | isJpegTag;
    }
    /// <summary>
    /// Only the first tag with a matching Id is replaced. A replacement whose Id is absent is
    /// dropped rather than added, and tag order is kept.
    /// </summary>
    public void ReplaceTags(System.Collections.Generic.IList<SelneNo.FileFormats.Tiff.TiffDataType> replacements) {
        foreach (SelneNo.FileFormats.Tiff.TiffDataType replacement in replacements) {
            for (int i = 0; i < tags.Count; i++) {
                if (tags[i].Id == replacement.Id) {
                    tags[i] = replacement;
                    break;
                }
            }
        }
    }
    public long CalculateSize(TiffLayoutBase layout) {
        // Entry table plus the count field and the next-directory link; out-of-line tag data is
        // not included. Example: 10 entries with a 12-byte TagSize, a 2-byte count and a 4-byte
        // link give 126.
        return EntryCount() * layout.TagSize + layout.SizeOfIfdTagLength + layout.SizeOfTagValue;
    }
    public void Write(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, long dataOffset, bool isLast) {
        // Rounds dataOffset up to a multiple of the tag-value width. Example: width 4 and offset
        // 10 give padding 2, so the offset becomes 12. An offset of 12 gives padding 4, equal to
        // the width, so it stays.
        byte alignment = writer.SizeOfTagValue;
        long padding = alignment - dataOffset % alignment;
        if (padding != alignment) {
            dataOffset += padding;
        }
        writer.dnkk((ulong)EntryCount());
        long nextOffset = WriteTags(writer, tags, dataOffset);
        // WriteTags returns the offset just past all of this directory's data, so the next
        // directory is linked to start there. The last directory writes 0 instead.
        writer.dnki(isLast ? 0L : nextOffset);
        // With the entry table complete, the writer jumps to the aligned data area and writes each
        // tag's data at the offsets WriteTags assigned.
        writer.Position = dataOffset;
        WriteTagData(writer, tags);
        if (EntryCount() == 0) {
            return;
        }
        writer.dnku();
    }
    private static long WriteTags(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, System.Collections.Generic.IEnumerable<SelneNo.FileFormats.Tiff.TiffDataType> tags, long dataOffset) {
        // Tags rejected by dnle get no entry and no data offset. WriteTagData applies the same
        // test in the same order, so each offset lands on its data.
        foreach (SelneNo.FileFormats.Tiff.TiffDataType tag in tags) {
            if (SelneNo.FileFormats.Tiff.TiffDataType.dnle(tag)) {
                tag.WriteTag(writer, dataOffset);
                // The running offset advances by the tag's data size aligned to the tag-value
                // width.
                long size = (long)tag.GetAlignedDataSize(writer.SizeOfTagValue);
                dataOffset += size;
            }
        }
        return dataOffset;
    }
    private static void WriteTagData(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, System.Collections.Generic.IEnumerable<SelneNo.FileFormats.Tiff.TiffDataType> tags) {
        foreach (SelneNo.FileFormats.Tiff.TiffDataType tag in tags) {
            // Tags whose WriteAdditionalData reports zero bytes get no dnld call.
            if (SelneNo.FileFormats.Tiff.TiffDataType.dnle(tag) && tag.WriteAdditionalData(writer) > 0L) {
                SelneNo.FileFormats.Tiff.TiffDataType.dnld(writer, tag.DataSize);
            }
        }
    }
    /// <summary>
    /// Tag whose value is the offset of a whole nested directory. Its out-of-line data is a count,
    /// its own entries, a zero link and the nested tags' data.
    /// </summary>
    [Configuration(FormatKind.Binary)]
    private sealed class TiffNestedDataType : SelneNo.FileFormats.Tiff.TiffDataType {
        [Serialized]
        private SelneNo.FileFormats.Tiff.TiffDataType[] nestedTags;
        [Serialized]
        private uint dataSize;
        /// <summary>
        /// Counts only the nested tags that dnle accepts, matching the entries that WriteTags
        /// writes for them.
        /// </summary>
        [Serialized]
        private uint tagCount;
        public TiffNestedDataType(SelneNo.FileFormats.Tiff.TiffDataType[] nestedTags, ushort tagId) : base(tagId) {
            this.nestedTags = nestedTags;
            // Size covers every counted nested tag's data aligned to 4 bytes, then 12 bytes per
            // entry, plus 8 bytes when anything is present: the count, the link and 2 bytes that
            // keep the size a multiple of 4. Example: two tags with 6 and 8 bytes of data give 8 +
            // 8 + 24 + 8 = 48.
            uint size = 0u;
            foreach (SelneNo.FileFormats.Tiff.TiffDataType tag in this.nestedTags) {
                if (SelneNo.FileFormats.Tiff.TiffDataType.dnle(tag)) {
                    size += (uint)tag.GetAlignedDataSize(4);
                    tagCount++;
                }
            }
            size += 12u * tagCount;
            if (size > 0u) {
                size += 8u;
            }
            dataSize = size;
        }
        [DefaultConstructor]
        private TiffNestedDataType(ushort tagId) : base(tagId) {
        }
        /// <summary>
        /// A single Long value: the offset of the nested block.
        /// </summary>
        public override ulong Count {
            get {
                return 1ul;
            }
        }
        public override ulong DataSize {
            get {
                return dataSize;
            }
        }
        public override SelneNo.FileFormats.Tiff.Enums.TiffDataTypes TagType {
            get {
                return SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Long;
            }
        }
        public override ulong GetAdditionalDataSize(byte sizeOfTagValue) {
            return dataSize;
        }
        public override long WriteAdditionalData(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamWriter writer) {
            writer.dnkk(tagCount);
            // Nested data begins after the count field, all entries, the trailing link field and a
            // zero of the count's width, written in the lines that follow.
            long dataOffset = writer.Position + writer.TagSize * tagCount + writer.SizeOfTagValue + writer.SizeOfIfdTagLength;
            TiffIfdWriter.WriteTags(writer, nestedTags, dataOffset);
            // A zero link ends the nested directory chain; like the main directory's link, it has
            // the width of a tag value. WriteTagData pads by DataSize, so the zero after it keeps
            // the block a multiple of 4.
            writer.dnki(0L);
            writer.dnkk(0ul);
            TiffIfdWriter.WriteTagData(writer, nestedTags);
            ulong alignedSize = GetAlignedDataSize(writer.SizeOfTagValue);
            // Padding fills from the computed size up to the tag-value alignment. The aligned size
            // is returned so the caller accounts for the whole block.
            long padding = (long)alignedSize - dataSize;
            if (padding > 0L) {
                writer.Write(new byte[padding]);
            }
            return (long)alignedSize;
        }
        protected override void WriteTagValueOrOffset(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamWriter writer, long offset) {
            writer.dnki((uint)offset);
        }
    }
}
/// <summary>
/// Load exception that carries an index alongside its error code.
/// </summary>
internal class NumberedEntry : ImageLoadException {
    private int index;
    public NumberedEntry() {
    }
    public NumberedEntry(int index, IIndexProvider provider) : base(provider) {
        this.index = index;
    }
    public int GetIndex() {
        return index;
    }
    public void SetIndex(int value) {
        index = value;
    }
    public override string ToString() {
        // The message text comes from StringTable entries placed around ComputeErrorCode's result
        // and the stored index.
        return StringTable.GetString(1522930368) + ComputeErrorCode().ToString() + StringTable.GetString(1522930176) + index.ToString() + StringTable.GetString(1522931795);
    }
}
/// <summary>
/// Fixed-capacity byte sink: bytes go in order from position 0, and the array never grows.
/// </summary>
internal sealed class ByteBuffer4 {
    private byte[] buffer;
    private int position;
    public ByteBuffer4(int capacity) {
        buffer = new byte[capacity];
    }
    public void WriteByte(byte value) {
        // Writing past the capacity throws IndexOutOfRangeException.
        buffer[position++] = value;
    }
    public byte[] GetBuffer() {
        // Returns the whole array, including unwritten zero bytes past GetPosition.
        return buffer;
    }
    public int GetPosition() {
        return position;
    }
}
