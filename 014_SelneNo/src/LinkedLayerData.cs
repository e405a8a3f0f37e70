/*
 * Models the linked-layer data block of a PSD layer resource, whose fields depend on the link type
 * and version. Constructors fill in defaults and a property dictionary: a size group holding width
 * and height records, plus string properties whose keys depend on whether the data is external or
 * embedded. SetEmbedded and AddOrReplaceProperty switch between those two key sets. Accessors
 * throw PsdImageException when the link type or version does not carry their field. Write emits
 * the block in big-endian order. ComputeDataLength must count exactly what Write and its virtual
 * hooks emit, because the trailing padding is derived from it.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd.Layers.LayerResources;

[ConfigurationAttribute(FormatKind.Binary)]
[Label]
internal abstract class LinkedLayerData
{
    [Serialized]
    private LinkDataSourceType linkType;

    [Serialized]
    private int version;

    [Serialized]
    private string name;

    [Serialized]
    private Guid uniqueId;

    [Serialized]
    private string creator;

    [Serialized]
    private string ownerName;

    [Serialized]
    private bool hasExtraData;

    [Serialized]
    private HeaderRecord2 widthRecord;

    [Serialized]
    private HeaderRecord2 heightRecord;

    [Serialized]
    private string descriptor;

    [Serialized]
    private double modificationTime;

    [Serialized]
    private bool locked;

    [Serialized]
    private bool embedded;

    [Serialized]
    internal Dictionary<string, WmfObjectBase> properties = new Dictionary<string, WmfObjectBase>(10);

    [DefaultConstructor]
    private protected LinkedLayerData()
    {
    }

    /// <summary>
    /// Starts every instance at version 7, with an empty name and descriptor and a zero-size group
    /// as the only property. For liFE the external keys then raise the property count from 1 to 5.
    /// liFA is rejected, and values outside the enum raise ArgumentOutOfRangeException.
    /// </summary>
    internal LinkedLayerData(LinkDataSourceType linkType)
    {
        this.linkType = linkType;
        version = 7;
        hasExtraData = false;
        name = string.Empty;
        descriptor = string.Empty;
        InitializeSize(0, 0);
        switch (linkType)
        {
            case LinkDataSourceType.None:
            case LinkDataSourceType.liFD:
                return;
            case LinkDataSourceType.liFE:
                SetExternalProperties();
                return;
            case LinkDataSourceType.liFA:
                throw new NotSupportedException(StringTable.GetString(1522735330));
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522735290), string.Format(StringTable.GetString(1522735279), linkType));
        }
    }

    /// <summary>
    /// Runs the single-argument constructor first, so its property set is built for version 7
    /// before the given version replaces it. SetOwnerName throws for None and the first constructor
    /// throws for liFA, so this overload only completes for liFD and liFE.
    /// </summary>
    internal LinkedLayerData(LinkDataSourceType linkType, int version, Guid uniqueId, string name, string creator, string ownerName) : this(linkType)
    {
        this.version = version;
        this.uniqueId = uniqueId;
        this.name = name;
        this.creator = creator;
        SetOwnerName(ownerName);
    }

    /// <summary>
    /// The four keys that SetEmbeddedProperties adds and SetExternalProperties removes.
    /// AddOrReplaceProperty checks this list to decide when to switch to the embedded set.
    /// </summary>
    internal static readonly List<string> embeddedKeys = new List<string>
    {
        StringTable.GetString(1522735411),
        StringTable.GetString(1522737070),
        StringTable.GetString(1522735551),
        StringTable.GetString(1522735141)
    };

    public LinkDataSourceType GetLinkType()
    {
        return linkType;
    }

    /// <summary>
    /// The unique id, name, creator and owner cannot be read or written for
    /// LinkDataSourceType.None; both directions throw.
    /// </summary>
    public Guid GetUniqueId()
    {
        if (GetLinkType() == LinkDataSourceType.None)
        {
            throw new PsdImageException(StringTable.GetString(1522735976));
        }
        return uniqueId;
    }

    internal void SetUniqueId(Guid value)
    {
        if (GetLinkType() == LinkDataSourceType.None)
        {
            throw new PsdImageException(StringTable.GetString(1522735976));
        }
        uniqueId = value;
    }

    public int GetVersion()
    {
        return version;
    }

    public string GetName()
    {
        if (GetLinkType() == LinkDataSourceType.None)
        {
            throw new PsdImageException(StringTable.GetString(1522735877));
        }
        return name;
    }

    internal void SetName(string value)
    {
        if (GetLinkType() == LinkDataSourceType.None)
        {
            throw new PsdImageException(StringTable.GetString(1522735877));
        }
        name = value;
    }

    public string GetCreator()
    {
        if (GetLinkType() == LinkDataSourceType.None)
        {
            throw new PsdImageException(StringTable.GetString(1522736062));
        }
        return creator;
    }

    public void SetCreator(string value)
    {
        if (GetLinkType() == LinkDataSourceType.None)
        {
            throw new PsdImageException(StringTable.GetString(1522736062));
        }
        creator = value;
    }

    public string GetOwnerName()
    {
        if (GetLinkType() == LinkDataSourceType.None)
        {
            throw new PsdImageException(StringTable.GetString(1522735723));
        }
        return ownerName;
    }

    public void SetOwnerName(string value)
    {
        if (GetLinkType() == LinkDataSourceType.None)
        {
            throw new PsdImageException(StringTable.GetString(1522735723));
        }
        ownerName = value;
    }

    public string GetDescriptor()
    {
        // && binds tighter than ||, so this throws for any type other than liFE or liFD and for
        // any version below 5. The modification time and the lock flag use the same test with 6
        // and 7.
        if (GetLinkType() != LinkDataSourceType.liFE && GetLinkType() != LinkDataSourceType.liFD || GetVersion() < 5)
        {
            throw new PsdImageException(StringTable.GetString(1522735617));
        }
        return descriptor;
    }

    public void SetDescriptor(string value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE && GetLinkType() != LinkDataSourceType.liFD || GetVersion() < 5)
        {
            throw new PsdImageException(StringTable.GetString(1522735617));
        }
        descriptor = value;
    }

    public double GetModificationTime()
    {
        if (GetLinkType() != LinkDataSourceType.liFE && GetLinkType() != LinkDataSourceType.liFD || GetVersion() < 6)
        {
            throw new PsdImageException(StringTable.GetString(1522735768));
        }
        return modificationTime;
    }

    public void SetModificationTime(double value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE && GetLinkType() != LinkDataSourceType.liFD || GetVersion() < 6)
        {
            throw new PsdImageException(StringTable.GetString(1522735768));
        }
        modificationTime = value;
    }

    public bool IsLocked()
    {
        if (GetLinkType() != LinkDataSourceType.liFE && GetLinkType() != LinkDataSourceType.liFD || GetVersion() < 7)
        {
            throw new PsdImageException(StringTable.GetString(1522734365));
        }
        return locked;
    }

    public void SetLocked(bool value)
    {
        if (GetLinkType() != LinkDataSourceType.liFE && GetLinkType() != LinkDataSourceType.liFD || GetVersion() < 7)
        {
            throw new PsdImageException(StringTable.GetString(1522734365));
        }
        locked = value;
    }

    public bool IsEmbedded()
    {
        return embedded;
    }

    /// <summary>
    /// Embedding requires liFE at version 6 or more. Passing the current state does nothing, while
    /// switching rebuilds the key set. Turning embedding off has no type check.
    /// </summary>
    internal void SetEmbedded(bool value)
    {
        if (value)
        {
            if (GetLinkType() != LinkDataSourceType.liFE || GetVersion() < 6)
            {
                throw new PsdImageException(StringTable.GetString(1522734505));
            }
        }
        if (value != embedded)
        {
            if (value)
            {
                SetEmbeddedProperties();
                return;
            }
            SetExternalProperties();
        }
    }

    /// <summary>
    /// Returns the aligned form of ComputeDataLength, without the 8-byte length prefix that Write
    /// adds.
    /// </summary>
    public long GetDataLength()
    {
        return Alignment.AlignUp(ComputeDataLength());
    }

    /// <summary>
    /// Width and height live in the header flags of the records bound by InitializeSize or
    /// ApplySizeRecord. Reading them throws until hasExtraData is set, and the setters set it.
    /// </summary>
    public int GetWidth()
    {
        if (!hasExtraData)
        {
            throw new PsdImageException(StringTable.GetString(1522734136));
        }
        return widthRecord.GetHeaderFlags();
    }

    public void SetWidth(int value)
    {
        hasExtraData = true;
        widthRecord.SetHeaderFlags(value);
    }

    public int GetHeight()
    {
        if (!hasExtraData)
        {
            throw new PsdImageException(StringTable.GetString(1522734311));
        }
        return heightRecord.GetHeaderFlags();
    }

    internal void SetHeight(int value)
    {
        hasExtraData = true;
        heightRecord.SetHeaderFlags(value);
    }

    public bool HasExtraData()
    {
        return hasExtraData;
    }

    public void SetHasExtraData(bool value)
    {
        hasExtraData = value;
    }

    internal virtual int GetExtraLength()
    {
        return 0;
    }

    /// <summary>
    /// A missing key throws KeyNotFoundException, so every key passed to WriteDescriptorBlock must
    /// already be in properties.
    /// </summary>
    internal WmfObjectBase this[string key]
    {
        get { return properties[key]; }
    }

    internal void Write(StreamContainer stream)
    {
        // Example: with the stream at 100 and a computed length of 90, end is 198 plus the
        // alignment padding. The 8 covers the Int64 length prefix written next, which the length
        // itself excludes.
        long start = stream.Position;
        long length = ComputeDataLength();
        long end = start + length + 8L + Alignment.GetPaddingLength(length);
        LinkDataSourceType type = linkType;
        stream.Write(BigEndianConverter.GetBytesBigEndianInt64(length));
        PsdStrings.WritePaddedAscii(stream, type.ToString(), 4);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(version));
        PsdStrings.WritePascalString(stream, uniqueId.ToString());
        PsdStrings.WriteUnicodeString(stream, name + StringTable.GetString(1523033245));
        PsdStrings.WritePaddedAscii(stream, creator, 4);
        PsdStrings.WritePaddedAscii(stream, ownerName, 4);
        int extraLength = GetExtraLength();
        stream.Write(BigEndianConverter.GetBytesBigEndianInt64(extraLength));
        stream.WriteByte((byte)(hasExtraData ? 1 : 0));
        if (hasExtraData)
        {
            WriteDescriptorBlock(stream, StringTable.GetString(1522930163), new string[] { StringTable.GetString(1522736346) });
        }

        // For None and liFA at version 5 or more, ComputeDataLength has already thrown through
        // GetDescriptor before this switch is reached.
        switch (type)
        {
            case LinkDataSourceType.liFD:
            case LinkDataSourceType.liFE:
                WriteExtra(stream);
                WriteVersionFields(stream);
                break;
            case LinkDataSourceType.liFA:
                // liFA writes a zero Int64 instead of WriteExtra and the version fields.
                stream.Write(BigEndianConverter.GetBytesBigEndianInt64(0L));
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522945549), string.Format(StringTable.GetString(1522735279), type));
        }

        // Zero bytes fill the gap up to end. If more bytes than the computed length were written,
        // padding is negative and the array allocation throws OverflowException.
        long padding = end - stream.Position;
        stream.Write(new byte[padding]);
    }

    internal virtual void WriteExtra(StreamContainer stream)
    {
    }

    /// <summary>
    /// Appends the fields added by later versions: the descriptor from version 5, an 8-byte
    /// big-endian double from 6, and a lock byte from 7. Each getter repeats the type and version
    /// check, so these calls throw outside liFE and liFD.
    /// </summary>
    internal void WriteVersionFields(StreamContainer stream)
    {
        int currentVersion = version;
        if (currentVersion >= 5)
        {
            PsdStrings.WriteUnicodeString(stream, GetDescriptor() + StringTable.GetString(1523033245));
        }
        if (currentVersion >= 6)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianDouble(GetModificationTime()));
        }
        if (currentVersion >= 7)
        {
            stream.WriteByte((byte)(IsLocked() ? 1 : 0));
        }
    }

    /// <summary>
    /// Writes a fixed Int32 of 16, then the same string that Write appends to the name, then the
    /// class id, the key count, and each keyed property's record in array order.
    /// </summary>
    internal void WriteDescriptorBlock(StreamContainer stream, string className, string[] keys)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(16));
        PsdStrings.WriteUnicodeString(stream, StringTable.GetString(1523033245));
        PrefixedValue classId = new PrefixedValue(className);
        classId.WriteTo(stream);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(keys.Length));
        foreach (string key in keys)
        {
            this[key].WriteRecord(stream);
        }
    }

    /// <summary>
    /// The key comes from the property handler's text. An embedded key that arrives while the data
    /// is external first swaps in the embedded set, and the value then overwrites its placeholder.
    /// The size group is reapplied only when its key already held a value of the same type. A new
    /// or retyped size entry is stored by the early return, without touching hasExtraData or the
    /// size records.
    /// </summary>
    internal void AddOrReplaceProperty(WmfObjectBase property)
    {
        string key = property.GetHandler().GetText();
        if (!properties.ContainsKey(key) || properties[key].GetType() != property.GetType())
        {
            if (embeddedKeys.Contains(key))
            {
                if (!embedded)
                {
                    SetEmbeddedProperties();
                }
            }
            else
            {
                // Stores the new key, or replaces a stored value of a different type.
                properties[key] = property;
                return;
            }
        }
        properties[key] = property;
        if (key == StringTable.GetString(1522736346))
        {
            hasExtraData = true;
            // The cast throws InvalidCastException unless the property under the size key is a
            // NamedGroupRecord.
            ApplySizeRecord((NamedGroupRecord)property);
        }
    }

    /// <summary>
    /// Sums the block length without the Int64 prefix. It adds the fixed parts, GetExtraLength, and
    /// the terminated name; the size group when hasExtraData is set; for liFE, every other non-null
    /// property's minimum payload plus version-dependent amounts; and the descriptor, double and
    /// lock byte that WriteVersionFields adds from versions 5, 6 and 7.
    /// </summary>
    internal long ComputeDataLength()
    {
        long length = 61 + GetExtraLength();
        length += PsdStrings.GetUnicodeStringSize(name + StringTable.GetString(1523033245));
        length++;
        int currentVersion;
        WmfObjectBase sizeRecord;
        if (hasExtraData && properties.TryGetValue(StringTable.GetString(1522736346), out sizeRecord))
        {
            length += 22L;
            length += sizeRecord.GetMinPayloadSize();
        }
        currentVersion = version;
        if (linkType == LinkDataSourceType.liFE)
        {
            length += 34L;
            // The size group is skipped in this loop because it was counted above, and only when
            // hasExtraData is set.
            foreach (WmfObjectBase property in properties.Values)
            {
                if (property != null && property.GetHandler().GetText() != StringTable.GetString(1522736346))
                {
                    length += property.GetMinPayloadSize();
                }
            }
            if (currentVersion >= 3)
            {
                length += 16L;
            }
            length += 8L;
        }
        if (currentVersion >= 5)
        {
            length += PsdStrings.GetUnicodeStringSize(GetDescriptor() + StringTable.GetString(1523033245));
        }
        if (currentVersion >= 6)
        {
            length += 8L;
        }
        if (currentVersion >= 7)
        {
            length++;
        }
        return length;
    }

    /// <summary>
    /// Starting from the constructor's single size group, this adds two base properties and two
    /// external keys, giving 5. Starting from an embedded set of 7, it removes the four embedded
    /// keys to reach 3 and adds the two external keys back, giving 5.
    /// </summary>
    private void SetExternalProperties()
    {
        embedded = false;
        if (properties.Count < 2)
        {
            AddProperty(new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522734250))));
            AddProperty(new StringRecordObject(new PrefixedValue(StringTable.GetString(1522736695)), string.Empty));
        }
        else if (properties.Count >= 6)
        {
            properties.Remove(StringTable.GetString(1522735411));
            properties.Remove(StringTable.GetString(1522737070));
            properties.Remove(StringTable.GetString(1522735551));
            properties.Remove(StringTable.GetString(1522735141));
        }
        AddProperty(new StringRecordObject(new PrefixedValue(StringTable.GetString(1522727023)), string.Empty));
        AddProperty(new StringRecordObject(new PrefixedValue(StringTable.GetString(1522736819)), string.Empty));
    }

    /// <summary>
    /// From 5 external properties this removes the two external keys and adds the four embedded
    /// keys, giving 7. From fewer than 2 it first adds the two base properties. AddProperty uses
    /// Dictionary.Add, so a key that is already present throws ArgumentException.
    /// </summary>
    private void SetEmbeddedProperties()
    {
        embedded = true;
        if (properties.Count < 2)
        {
            AddProperty(new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522734250))));
            AddProperty(new StringRecordObject(new PrefixedValue(StringTable.GetString(1522736695)), string.Empty));
        }
        else
        {
            properties.Remove(StringTable.GetString(1522736819));
            properties.Remove(StringTable.GetString(1522727023));
        }
        AddProperty(new StringRecordObject(new PrefixedValue(StringTable.GetString(1522735411)), string.Empty));
        AddProperty(new StringRecordObject(new PrefixedValue(StringTable.GetString(1522737070)), string.Empty));
        AddProperty(new StringRecordObject(new PrefixedValue(StringTable.GetString(1522735551)), string.Empty));
        AddProperty(new StringRecordObject(new PrefixedValue(StringTable.GetString(1522735141)), string.Empty));
    }

    private void AddProperty(WmfObjectBase property)
    {
        properties.Add(property.GetHandler().GetText(), property);
    }

    /// <summary>
    /// Passes the record objects stored in the width and height fields as the children of the size
    /// group, and adds that group under the size key.
    /// </summary>
    private void InitializeSize(int width, int height)
    {
        HeaderRecord2 newWidth = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522734212)));
        newWidth.SetHeaderFlags(width);
        widthRecord = newWidth;
        HeaderRecord2 newHeight = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522734219)));
        newHeight.SetHeaderFlags(height);
        heightRecord = newHeight;
        WmfObjectBase[] children = new WmfObjectBase[] { widthRecord, heightRecord };
        NamedGroupRecord group = new NamedGroupRecord(
            new PrefixedValue(StringTable.GetString(1522736346)),
            new PrefixedValue(StringTable.GetString(1522930163)),
            StringTable.GetString(1523033245),
            children);
        AddProperty(group);
    }

    /// <summary>
    /// Looks for HeaderRecord2 children whose keys match the width and height keys, keeping the
    /// last match of each. If either is missing it throws PsdFormatException2 naming the group;
    /// otherwise it rebinds the fields so GetWidth and SetWidth act on this group's records.
    /// </summary>
    private void ApplySizeRecord(NamedGroupRecord group)
    {
        HeaderRecord2 width = null;
        HeaderRecord2 height = null;
        foreach (WmfObjectBase child in group.GetChildren())
        {
            if (child is HeaderRecord2)
            {
                string key = child.GetHandler().GetText();
                if (key == StringTable.GetString(1522734212))
                {
                    width = (HeaderRecord2)child;
                }
                else if (key == StringTable.GetString(1522734219))
                {
                    height = (HeaderRecord2)child;
                }
            }
        }
        if (width == null || height == null)
        {
            throw new PsdFormatException2(StringTable.GetString(1522734950) + group.PrimaryData().GetText());
        }
        widthRecord = width;
        heightRecord = height;
        properties[StringTable.GetString(1522736346)] = group;
    }
}
