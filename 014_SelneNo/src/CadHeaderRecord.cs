/// <summary>
/// Holds header values as plain fields that the attributes mark for a serializer working in binary
/// form, with a parameterless constructor marked for creating instances. There is no logic. Each
/// field has a getter and setter that read or replace it directly. Nothing checks that offsets,
/// counts, seeds or the checksum agree with each other or with any data, so callers must keep them
/// consistent.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class CadHeaderRecord
{
    [Serialized]
    private short revision;
    [Serialized]
    private uint seed;
    /// <summary>
    /// The three offsets are signed 64-bit values with no range enforced, so negative values are
    /// stored as given.
    /// </summary>
    [Serialized]
    private long firstOffset;
    [Serialized]
    private long secondOffset;
    [Serialized]
    private long thirdOffset;
    /// <summary>
    /// Counts are unsigned, so they cannot go negative, and they are not tied to any collection
    /// here.
    /// </summary>
    [Serialized]
    private uint sectionCount;
    [Serialized]
    private uint blockCount;
    [Serialized]
    private uint layerCount;
    [Serialized]
    private uint lineTypeCount;
    [Serialized]
    private uint styleCount;
    [Serialized]
    private uint viewCount;
    [Serialized]
    private uint ucsCount;
    [Serialized]
    private uint dimStyleCount;
    [Serialized]
    private uint regAppCount;
    [Serialized]
    private uint textStyleCount;
    [Serialized]
    private uint viewportCount;
    [Serialized]
    private uint handleSeed;
    /// <summary>
    /// Stored as given; no method here computes it or verifies it against the other fields.
    /// </summary>
    [Serialized]
    private int checksum;
    /// <summary>
    /// Starts as four zeros. SetCodes keeps the caller's array reference without copying or
    /// checking its length, so any length or null is kept, and later edits to that array show up
    /// here.
    /// </summary>
    [Serialized]
    private ushort[] codes = new ushort[4];
    /// <summary>
    /// Starts as three zeros and behaves like codes: SetTriplets keeps the reference it is given.
    /// </summary>
    [Serialized]
    private ushort[] triplets = new ushort[3];

    /// <summary>
    /// initialize a new instance of <see cref="CadHeaderRecord"/>
    /// </summary>
    [DefaultConstructor]
    public CadHeaderRecord()
    {
    }

    public short GetRevision()
    {
        return revision;
    }

    public void SetRevision(short a)
    {
        revision = a;
    }

    /// <summary>
    /// Returns the live array, so callers writing into it change this record directly.
    /// </summary>
    public ushort[] GetCodes()
    {
        return codes;
    }

    public void SetCodes(ushort[] a)
    {
        codes = a;
    }

    /// <summary>
    /// The same sharing applies: elements set through the returned array change this record.
    /// </summary>
    public ushort[] GetTriplets()
    {
        return triplets;
    }

    public void SetTriplets(ushort[] a)
    {
        triplets = a;
    }

    public uint GetSeed()
    {
        return seed;
    }

    public void SetSeed(uint a)
    {
        seed = a;
    }

    public long GetFirstOffset()
    {
        return firstOffset;
    }

    public void SetFirstOffset(long a)
    {
        firstOffset = a;
    }

    public long GetSecondOffset()
    {
        return secondOffset;
    }

    public void SetSecondOffset(long a)
    {
        secondOffset = a;
    }

    public long GetThirdOffset()
    {
        return thirdOffset;
    }

    public void SetThirdOffset(long a)
    {
        thirdOffset = a;
    }

    public uint GetSectionCount()
    {
        return sectionCount;
    }

    public void SetSectionCount(uint a)
    {
        sectionCount = a;
    }

    public uint GetBlockCount()
    {
        return blockCount;
    }

    public void SetBlockCount(uint a)
    {
        blockCount = a;
    }

    public uint GetLayerCount()
    {
        return layerCount;
    }

    public void SetLayerCount(uint a)
    {
        layerCount = a;
    }

    public uint GetLineTypeCount()
    {
        return lineTypeCount;
    }

    public void SetLineTypeCount(uint a)
    {
        lineTypeCount = a;
    }

    public uint GetStyleCount()
    {
        return styleCount;
    }

    public void SetStyleCount(uint a)
    {
        styleCount = a;
    }

    public uint GetViewCount()
    {
        return viewCount;
    }

    public void SetViewCount(uint a)
    {
        viewCount = a;
    }

    public uint GetUcsCount()
    {
        return ucsCount;
    }

    public void SetUcsCount(uint a)
    {
        ucsCount = a;
    }

    public uint GetDimStyleCount()
    {
        return dimStyleCount;
    }

    public void SetDimStyleCount(uint a)
    {
        dimStyleCount = a;
    }

    public uint GetRegAppCount()
    {
        return regAppCount;
    }

    public void SetRegAppCount(uint a)
    {
        regAppCount = a;
    }

    public uint GetTextStyleCount()
    {
        return textStyleCount;
    }

    public void SetTextStyleCount(uint a)
    {
        textStyleCount = a;
    }

    public uint GetViewportCount()
    {
        return viewportCount;
    }

    public void SetViewportCount(uint a)
    {
        viewportCount = a;
    }

    public uint GetHandleSeed()
    {
        return handleSeed;
    }

    public void SetHandleSeed(uint a)
    {
        handleSeed = a;
    }

    public int GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(int a)
    {
        checksum = a;
    }
}
