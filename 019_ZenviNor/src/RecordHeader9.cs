/// <summary>
/// A plain mutable holder for eleven header fields: nine 32-bit unsigned values, plus type and
/// count as 16-bit values. Each field has a getter and setter that store and return the value
/// unchanged, with no validation or cross-field checks such as offset and length against size.
/// GetType is declared with new and returns the ushort type field, hiding object.GetType(). Calling
/// it on a variable typed as RecordHeader9 yields this number, while calling it through an object
/// reference still returns the runtime Type.
/// </summary>
internal sealed class RecordHeader9
{
    private uint id;
    private uint version;
    private uint size;
    private ushort type;
    private ushort count;
    private uint checksum;
    private uint reserved;
    private uint offset;
    private uint length;
    private uint flags;
    private uint extra;

    public uint GetId()
    {
        return this.id;
    }

    public void SetId(uint value)
    {
        this.id = value;
    }

    public uint GetVersion()
    {
        return this.version;
    }

    public void SetVersion(uint value)
    {
        this.version = value;
    }

    public uint GetSize()
    {
        return this.size;
    }

    public void SetSize(uint value)
    {
        this.size = value;
    }

    public new ushort GetType()
    {
        return this.type;
    }

    public void SetType(ushort value)
    {
        this.type = value;
    }

    public ushort GetCount()
    {
        return this.count;
    }

    public void SetCount(ushort value)
    {
        this.count = value;
    }

    public uint GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(uint value)
    {
        this.checksum = value;
    }

    public uint GetReserved()
    {
        return this.reserved;
    }

    public void SetReserved(uint value)
    {
        this.reserved = value;
    }

    public uint GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(uint value)
    {
        this.offset = value;
    }

    public uint GetLength()
    {
        return this.length;
    }

    public void SetLength(uint value)
    {
        this.length = value;
    }

    public uint GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(uint value)
    {
        this.flags = value;
    }

    public uint GetExtra()
    {
        return this.extra;
    }

    public void SetExtra(uint value)
    {
        this.extra = value;
    }
}
