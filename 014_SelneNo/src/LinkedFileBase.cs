/*
 * Models one linked-file record whose fields Json.NET serializes by opt-in, and writes it in a
 * big-endian binary layout. The kind constructor sets kind and version and seeds a
 * FileOpenDescriptor entry holding two integer blocks; for External it then adds the external-link
 * entries, which the library-link switch later swaps for another set. Accessors throw when the
 * kind or version does not carry their field. GetDataSize must agree with WriteTo, because WriteTo
 * derives its end offset from that size and zero-fills up to it.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal abstract class LinkedFileBase
{
    [JsonProperty]
    private BoxType2 type;

    [JsonProperty]
    private int version;

    [JsonProperty]
    private string originalFileName;

    [JsonProperty]
    private Guid uniqueId;

    [JsonProperty]
    private string fileType;

    [JsonProperty]
    private string fileCreator;

    [JsonProperty]
    private bool hasFileOpenDescriptor;

    /// <summary>
    /// The ID block that GetCompId reads. InitFileOpenDescriptor creates it, and ResetProperties
    /// rebinds it to the block found inside an incoming descriptor.
    /// </summary>
    [JsonProperty]
    private IntegerBlock compId;

    [JsonProperty]
    private IntegerBlock originalCompId;

    [JsonProperty]
    private string childDocId;

    [JsonProperty]
    private double assetModTime;

    [JsonProperty]
    private bool assetLockedState;

    /// <summary>
    /// Changed only by SetExternalLinkProperties and SetLibraryLinkProperties. SetIsLibraryLink
    /// compares against it to decide whether to rebuild the entries.
    /// </summary>
    [JsonProperty]
    private bool isLibraryLink;

    /// <summary>
    /// Keyed by each block's class name. It holds the FileOpenDescriptor entry plus either the
    /// external-link or the library-link entries.
    /// </summary>
    [JsonProperty]
    internal Dictionary<string, KeyedStreamBlock> Properties = new Dictionary<string, KeyedStreamBlock>(10);

    /// <summary>
    /// Used by Json.NET during deserialization. It sets nothing, so Properties and every field come
    /// only from the serialized data, and no descriptor entry is seeded.
    /// </summary>
    [JsonConstructor]
    private protected LinkedFileBase()
    {
    }

    /// <summary>
    /// The version starts at 7, the highest threshold the version-gated accessors check.
    /// InitFileOpenDescriptor runs before the switch, so for External, SetExternalLinkProperties
    /// sees Count 1 and adds phase and ver before LnSt and LnkE, giving five entries. Alias throws
    /// NotImplementedException, and any unlisted kind throws ArgumentOutOfRangeException.
    /// </summary>
    internal LinkedFileBase(BoxType2 linkedFileType)
    {
        type = linkedFileType;
        version = 7;
        // The descriptor entry is added just below but is neither written nor counted until this
        // flag is set, for example by SetCompId or AddProperty.
        hasFileOpenDescriptor = false;
        originalFileName = string.Empty;
        childDocId = string.Empty;
        InitFileOpenDescriptor(0, 0);
        switch (linkedFileType)
        {
            case BoxType2.None:
            case BoxType2.Data2:
                break;

            case BoxType2.External:
                SetExternalLinkProperties();
                break;

            case BoxType2.Alias:
                throw new NotImplementedException("Level2 - TODO");

            default:
                throw new ArgumentOutOfRangeException(nameof(linkedFileType), string.Format("Unknown type: {0}", linkedFileType));
        }
    }

    /// <summary>
    /// Chains to the kind constructor, so the entries are built while the version is still 7, and
    /// only then is the version overridden. With kind None the chain succeeds, but SetFileCreator
    /// throws because it rejects None.
    /// </summary>
    internal LinkedFileBase(BoxType2 linkedFileType, int version, Guid uniqueId, string originalFileName, string fileType, string fileCreator) : this(linkedFileType)
    {
        this.version = version;
        this.uniqueId = uniqueId;
        this.originalFileName = originalFileName;
        this.fileType = fileType;
        SetFileCreator(fileCreator);
    }

    /// <summary>
    /// Class names of the four entries SetLibraryLinkProperties adds. AddProperty treats an
    /// incoming block with one of these names as a library-link entry.
    /// </summary>
    internal static readonly List<string> LibraryLinkKeys = new List<string>
    {
        "null",
        "Ad  ",
        "mark",
        "SoCo",
    };

    public BoxType2 GetKind()
    {
        return type;
    }

    /// <summary>
    /// Kind None has no record type, so this accessor and the name, type and creator accessors
    /// below throw PsdImageException instead of returning defaults.
    /// </summary>
    public Guid GetUniqueId()
    {
        if (GetKind() == BoxType2.None)
            throw new PsdImageException("Linked file type is not defined");
        return uniqueId;
    }

    internal void SetUniqueId(Guid value)
    {
        if (GetKind() == BoxType2.None)
            throw new PsdImageException("Linked file type is not defined");
        uniqueId = value;
    }

    public int GetVersion()
    {
        return version;
    }

    public string GetOriginalFileName()
    {
        if (GetKind() == BoxType2.None)
            throw new PsdImageException("Linked file name is not defined");
        return originalFileName;
    }

    internal void SetOriginalFileName(string value)
    {
        if (GetKind() == BoxType2.None)
            throw new PsdImageException("Linked file name is not defined");
        originalFileName = value;
    }

    public string GetFileType()
    {
        if (GetKind() == BoxType2.None)
            throw new PsdImageException("File type is not defined");
        return fileType;
    }

    public void SetFileType(string value)
    {
        if (GetKind() == BoxType2.None)
            throw new PsdImageException("File type is not defined");
        fileType = value;
    }

    public string GetFileCreator()
    {
        if (GetKind() == BoxType2.None)
            throw new PsdImageException("File creator is not defined");
        return fileCreator;
    }

    public void SetFileCreator(string value)
    {
        if (GetKind() == BoxType2.None)
            throw new PsdImageException("File creator is not defined");
        fileCreator = value;
    }

    /// <summary>
    /// Child id, modification time and lock state exist only for External and Data2 at version 5, 6
    /// and 7 or more respectively. Because &amp;&amp; binds tighter than ||, a low version throws
    /// even for those kinds. WriteVersionFields and GetDataSize call these getters, so the same
    /// gates apply when sizing and writing.
    /// </summary>
    public string GetChildDocumentId()
    {
        if (GetKind() != BoxType2.External && GetKind() != BoxType2.Data2 || GetVersion() < 5)
            throw new PsdImageException("Child document id is not defined");
        return childDocId;
    }

    public void SetChildDocumentId(string value)
    {
        if (GetKind() != BoxType2.External && GetKind() != BoxType2.Data2 || GetVersion() < 5)
            throw new PsdImageException("Child document id is not defined");
        childDocId = value;
    }

    public double GetAssetModTime()
    {
        if (GetKind() != BoxType2.External && GetKind() != BoxType2.Data2 || GetVersion() < 6)
            throw new PsdImageException("Asset modification time is not defined");
        return assetModTime;
    }

    public void SetAssetModTime(double value)
    {
        if (GetKind() != BoxType2.External && GetKind() != BoxType2.Data2 || GetVersion() < 6)
            throw new PsdImageException("Asset modification time is not defined");
        assetModTime = value;
    }

    public bool GetAssetLocked()
    {
        if (GetKind() != BoxType2.External && GetKind() != BoxType2.Data2 || GetVersion() < 7)
            throw new PsdImageException("Asset locked state is not defined");
        return assetLockedState;
    }

    public void SetAssetLocked(bool value)
    {
        if (GetKind() != BoxType2.External && GetKind() != BoxType2.Data2 || GetVersion() < 7)
            throw new PsdImageException("Asset locked state is not defined");
        assetLockedState = value;
    }

    public bool GetIsLibraryLink()
    {
        return isLibraryLink;
    }

    /// <summary>
    /// Turning the flag on needs kind External and version 6 or more; turning it off has no check.
    /// Only an actual change rebuilds the entries, because the rebuild adds keys with Add and would
    /// throw on keys already present.
    /// </summary>
    internal void SetIsLibraryLink(bool value)
    {
        if (value && (GetKind() != BoxType2.External || GetVersion() < 6))
            throw new PsdImageException("Library link is only supported in file type 'liFE' and version greater than 5.");
        if (value != isLibraryLink)
        {
            if (value)
                SetLibraryLinkProperties();
            else
                SetExternalLinkProperties();
        }
    }

    /// <summary>
    /// Passes GetDataSize through PaddingHelper.AlignTo4. The 8-byte size prefix that WriteTo emits
    /// is not included.
    /// </summary>
    public long GetBlockSize()
    {
        return PaddingHelper.AlignTo4(GetDataSize());
    }

    /// <summary>
    /// Throws while the descriptor flag is off, even though the ID block has existed since
    /// construction.
    /// </summary>
    public int GetCompId()
    {
        if (!hasFileOpenDescriptor)
            throw new PsdImageException("FileOpenDescriptor is not exists for LINKED file");
        return compId.GetValue();
    }

    /// <summary>
    /// Setting either id also turns the descriptor flag on, so later writes and size counts include
    /// the descriptor.
    /// </summary>
    public void SetCompId(int comdId)
    {
        hasFileOpenDescriptor = true;
        compId.SetValue(comdId);
    }

    public int GetOriginalCompId()
    {
        if (!hasFileOpenDescriptor)
            throw new PsdImageException("FileOpenDescriptor is not exists for LINKED file");
        return originalCompId.GetValue();
    }

    internal void SetOriginalCompId(int comdId)
    {
        hasFileOpenDescriptor = true;
        originalCompId.SetValue(comdId);
    }

    public bool GetHasFileOpenDescriptor()
    {
        return hasFileOpenDescriptor;
    }

    public void SetHasFileOpenDescriptor(bool value)
    {
        hasFileOpenDescriptor = value;
    }

    internal virtual int GetExtraSize()
    {
        return 0;
    }

    /// <summary>
    /// Indexes Properties directly, so an unknown name throws KeyNotFoundException. WriteDescriptor
    /// reaches its entries through this indexer.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("FileOpenDescriptorProperties")]
    internal KeyedStreamBlock this[string nameId] => Properties[nameId];

    /// <summary>
    /// Write order: 8-byte data size, 4-character type key, 4-byte version, id, file name, file
    /// type and creator, 8-byte extra length, descriptor flag byte and optional descriptor, then
    /// kind-specific data.
    /// </summary>
    internal void WriteTo(StreamContainer stream)
    {
        long start = stream.Position;
        long size = GetDataSize();
        // end covers the 8-byte size prefix, the data size and PaddingHelper's padding for that
        // size. The zero fill at the bottom closes any gap between the bytes written and end.
        long end = start + size + 8L + PaddingHelper.GetPadding(size);
        BoxType2 type = this.type;
        stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(size));
        PsdIoHelpers.WriteFixedString(stream, GetTypeKey(type), 4);
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(version));
        // The Guid's default ToString form, written as a Pascal string.
        PsdIoHelpers.WritePascalString(stream, uniqueId.ToString());
        PsdIoHelpers.WriteSwappedUnicodeString(stream, originalFileName + '\0');
        PsdIoHelpers.WriteFixedString(stream, fileType, 4);
        PsdIoHelpers.WriteFixedString(stream, fileCreator, 4);
        int length = GetExtraSize();
        // The extra length is written as 8 bytes even though GetExtraSize returns an int; the base
        // returns 0.
        stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(length));
        stream.WriteByte((byte)(hasFileOpenDescriptor ? 1 : 0));
        if (hasFileOpenDescriptor)
            WriteDescriptor(stream, "null", new[] { "FileOpenDescriptor" });

        // Data2 and External write subclass data and then the version fields. Alias writes a
        // single 8-byte zero. None reaches the default case and throws.
        switch (type)
        {
            case BoxType2.Data2:
            case BoxType2.External:
                WriteExtraData(stream);
                WriteVersionFields(stream);
                break;

            case BoxType2.Alias:
                stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(0L));
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(this.type), string.Format("Unknown LinkedFile type: {0}", type));
        }

        // C# arrays start zeroed, so this writes zeros from the current position up to end.
        long padding = end - stream.Position;
        stream.Write(new byte[padding]);
    }

    /// <summary>
    /// Maps each kind to its 4-character key; a kind without one falls back to its enum name.
    /// </summary>
    private static string GetTypeKey(BoxType2 kind)
    {
        switch (kind)
        {
            case BoxType2.Data2:
                return "liFD";
            case BoxType2.External:
                return "liFE";
            case BoxType2.Alias:
                return "liFA";
            default:
                return kind.ToString();
        }
    }

    /// <summary>
    /// Hook for subclasses; the base writes nothing, in line with GetExtraSize returning 0.
    /// </summary>
    internal virtual void WriteExtraData(StreamContainer stream)
    {
    }

    /// <summary>
    /// Each field is written once the version reaches its threshold, so version 7 writes the child
    /// id, the modification time and the lock byte, in that order. GetDataSize adds the matching
    /// sizes under the same checks.
    /// </summary>
    internal void WriteVersionFields(StreamContainer stream)
    {
        int version = this.version;
        if (version >= 5)
            PsdIoHelpers.WriteSwappedUnicodeString(stream, GetChildDocumentId() + '\0');
        if (version >= 6)
            stream.Write(ByteOrderConverter.DoubleToBigEndianBytes(GetAssetModTime()));
        if (version >= 7)
            stream.WriteByte((byte)(GetAssetLocked() ? 1 : 0));
    }

    /// <summary>
    /// Writes the value 16 as a big-endian int, an empty swapped Unicode string, the class id built
    /// from typekey and the count of names. It then calls Load with the stream on each named entry,
    /// found through the indexer.
    /// </summary>
    internal void WriteDescriptor(StreamContainer stream, string typekey, string[] values)
    {
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(16));
        PsdIoHelpers.WriteSwappedUnicodeString(stream, "\0");
        ClassIdentifier property = new ClassIdentifier(typekey);
        property.WriteTo(stream);
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(values.Length));
        foreach (var value in values)
        {
            this[value].Load(stream);
        }
    }

    internal void AddProperty(KeyedStreamBlock ose)
    {
        var key = ose.GetKeyName().GetClassName();
        // A new key, or a block whose type differs from the stored one, takes this branch. A
        // library key first switches the record to library mode, which adds all four library
        // placeholders, and the incoming block replaces its placeholder below. Any other key is
        // stored and the method returns. Only a key already held by a block of the same type skips
        // this branch.
        if (!Properties.ContainsKey(key) || Properties[key].GetType() != ose.GetType())
        {
            if (LibraryLinkKeys.Contains(key))
            {
                if (!isLibraryLink)
                    SetLibraryLinkProperties();
            }
            else
            {
                Properties[key] = ose;
                return;
            }
        }
        Properties[key] = ose;
        // A replaced FileOpenDescriptor turns the flag on and rebinds compId and originalCompId to
        // the ID and orig blocks inside it. The cast throws if the block is not a ClassDefinition.
        if (key == "FileOpenDescriptor")
        {
            hasFileOpenDescriptor = true;
            ResetProperties((ClassDefinition)ose);
        }
    }

    internal long GetDataSize()
    {
        // GetExtraSize is part of the fixed base. The file name is always counted with its
        // terminator, as WriteTo always writes it.
        long length = 61 + GetExtraSize();
        length += PsdIoHelpers.GetUnicodeStringSize(originalFileName + '\0');
        // The flag byte that WriteTo writes before the optional descriptor.
        length += 1;
        if (hasFileOpenDescriptor)
        {
            KeyedStreamBlock fileOpenDescriptor;
            if (Properties.TryGetValue("FileOpenDescriptor", out fileOpenDescriptor))
            {
                // Adds 22 fixed bytes plus the descriptor's GetAlignment. If the flag is set but
                // no descriptor is stored, nothing is added.
                length += 22;
                length += fileOpenDescriptor.GetAlignment();
            }
        }

        var version = this.version;
        // External adds 34 fixed bytes, the GetAlignment of every non-null property other than the
        // descriptor, 16 more from version 3 on and a final 8. For example, version 7 adds 34 + 16
        // + 8 = 58 bytes before the property sizes and the version fields.
        if (type == BoxType2.External)
        {
            length += 8 + 16 + 10;
            foreach (var value in Properties.Values)
            {
                if (value != null && value.GetKeyName().GetClassName() != "FileOpenDescriptor")
                    length += value.GetAlignment();
            }
            if (version >= 3)
                length += 16;
            length += 8;
        }
        // Same thresholds as WriteVersionFields: version 6 adds the child id string size plus 8,
        // and version 7 adds one more byte.
        if (version >= 5)
            length += PsdIoHelpers.GetUnicodeStringSize(GetChildDocumentId() + '\0');
        if (version >= 6)
            length += 8;
        if (version >= 7)
            length += 1;
        return length;
    }

    /// <summary>
    /// With fewer than two entries (only the descriptor, as right after InitFileOpenDescriptor),
    /// phase and ver are added first. With six or more entries the four library keys are removed,
    /// and Remove ignores a missing key. Counts from 2 to 5 skip both steps.
    /// </summary>
    private void SetExternalLinkProperties()
    {
        isLibraryLink = false;
        if (Properties.Count < 2)
        {
            AddPropertyEntry(new IntegerBlock(new ClassIdentifier("phase")));
            AddPropertyEntry(new StringValueItem(new ClassIdentifier("ver "), string.Empty));
        }
        else if (Properties.Count >= 6)
        {
            Properties.Remove("null");
            Properties.Remove("Ad  ");
            Properties.Remove("mark");
            Properties.Remove("SoCo");
        }
        AddPropertyEntry(new StringValueItem(new ClassIdentifier("LnSt"), string.Empty));
        AddPropertyEntry(new StringValueItem(new ClassIdentifier("LnkE"), string.Empty));
    }

    /// <summary>
    /// Mirrors the external setup. Starting from the constructor's five External entries, LnkE and
    /// LnSt are removed (three left) and four library keys are added, giving seven. Switching back,
    /// the count of 7 triggers removal of the four library keys, and re-adding LnSt and LnkE
    /// restores five.
    /// </summary>
    private void SetLibraryLinkProperties()
    {
        isLibraryLink = true;
        if (Properties.Count < 2)
        {
            AddPropertyEntry(new IntegerBlock(new ClassIdentifier("phase")));
            AddPropertyEntry(new StringValueItem(new ClassIdentifier("ver "), string.Empty));
        }
        else
        {
            Properties.Remove("LnkE");
            Properties.Remove("LnSt");
        }
        AddPropertyEntry(new StringValueItem(new ClassIdentifier("null"), string.Empty));
        AddPropertyEntry(new StringValueItem(new ClassIdentifier("Ad  "), string.Empty));
        AddPropertyEntry(new StringValueItem(new ClassIdentifier("mark"), string.Empty));
        AddPropertyEntry(new StringValueItem(new ClassIdentifier("SoCo"), string.Empty));
    }

    /// <summary>
    /// Uses Add rather than the indexer, so a repeated class name throws ArgumentException.
    /// </summary>
    private void AddPropertyEntry(KeyedStreamBlock ose)
    {
        Properties.Add(ose.GetKeyName().GetClassName(), ose);
    }

    /// <summary>
    /// Builds the FileOpenDescriptor class entry, with class id null, holding the ID and orig
    /// integer blocks, and keeps those blocks in the fields the id accessors use. The constructor
    /// calls it with zeros.
    /// </summary>
    private void InitFileOpenDescriptor(int compId, int originalCompId)
    {
        this.compId = new IntegerBlock(new ClassIdentifier("ID"));
        this.compId.SetValue(compId);
        this.originalCompId = new IntegerBlock(new ClassIdentifier("orig"));
        this.originalCompId.SetValue(originalCompId);
        KeyedStreamBlock[] properties = { this.compId, this.originalCompId };
        ClassDefinition key = new ClassDefinition(new ClassIdentifier("FileOpenDescriptor"), new ClassIdentifier("null"), "\0", properties);
        AddPropertyEntry(key);
    }

    /// <summary>
    /// Scans the descriptor's structures for integer blocks named ID and orig, where the last match
    /// of each wins. It throws ResourceException2 if either is missing, before any field is
    /// changed.
    /// </summary>
    private void ResetProperties(ClassDefinition ds)
    {
        IntegerBlock id = null;
        IntegerBlock origId = null;
        foreach (var fInfos in ds.GetStructures())
        {
            if (fInfos is IntegerBlock m)
                switch (m.GetKeyName().GetClassName())
                {
                    case "ID":
                        id = m;
                        break;

                    case "orig":
                        origId = m;
                        break;
                }
        }

        if (id == null || origId == null) throw new ResourceException2("FileOpenDescriptor missing ID and Orig dictionary keys: " + ds.GetClassId().GetClassName());
        compId = id;
        originalCompId = origId;
        Properties["FileOpenDescriptor"] = ds;
    }
}
