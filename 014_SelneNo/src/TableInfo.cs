using System;

using System.Drawing.Drawing2D;

/// <summary>
/// Plain holder for a table's layout values: base, data and index offsets, index count, kind, total
/// size and checksum, along with descriptor, entry and segment arrays. Each Get method returns the
/// field as stored, and each Set method overwrites it with no validation and no cross-checks
/// between fields. The arrays are stored and returned as references, so a caller that edits a
/// returned array changes the stored one. Until they are set, numeric fields read as zero and
/// arrays as null.
/// </summary>
internal sealed class TableInfo
{
    private UInt32 baseOffset;

    private UInt32 dataOffset;

    private UInt32 indexOffset;

    private UInt32 indexCount;

    private OffsetRange[] descriptors;

    private Int32 kind;

    private MetadataRecord[] entries;

    private UInt32 totalSize;

    private UInt32 checksum;

    private aoe[] segments;

    public UInt32 GetBaseOffset()
    {
        return this.baseOffset;
    }

    public void SetBaseOffset(UInt32 value)
    {
        this.baseOffset = value;
    }

    public UInt32 GetDataOffset()
    {
        return this.dataOffset;
    }

    public void SetDataOffset(UInt32 value)
    {
        this.dataOffset = value;
    }

    public UInt32 GetIndexOffset()
    {
        return this.indexOffset;
    }

    public void SetIndexOffset(UInt32 value)
    {
        this.indexOffset = value;
    }

    public UInt32 GetIndexCount()
    {
        return this.indexCount;
    }

    public void SetIndexCount(UInt32 value)
    {
        this.indexCount = value;
    }

    public OffsetRange[] GetDescriptors()
    {
        return this.descriptors;
    }

    public void SetDescriptors(OffsetRange[] value)
    {
        this.descriptors = value;
    }

    public Int32 GetKind()
    {
        return this.kind;
    }

    public void SetKind(Int32 value)
    {
        this.kind = value;
    }

    public MetadataRecord[] GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(MetadataRecord[] value)
    {
        this.entries = value;
    }

    public UInt32 GetTotalSize()
    {
        return this.totalSize;
    }

    public void SetTotalSize(UInt32 value)
    {
        this.totalSize = value;
    }

    public UInt32 GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(UInt32 value)
    {
        this.checksum = value;
    }

    public aoe[] GetSegments()
    {
        return this.segments;
    }

    public void SetSegments(aoe[] value)
    {
        this.segments = value;
    }
}
