/// <summary>
/// Plain mutable record of thirteen protected fields, each with a getter and setter: twelve 32-bit
/// unsigned values and one 16-bit flags value. Every field starts at zero. The setters store values
/// as given, with no range checks and no link between fields, so changing Count, for example,
/// leaves Size, Capacity and Stride as they were. Subclasses can also set the fields directly
/// without the setters.
/// </summary>
internal class RecordHeader3
{
    protected uint sequence;
    protected uint checksum;
    protected uint timestamp;
    protected uint length;
    /// <summary>
    /// The only 16-bit field, so a wider flags value must be narrowed by the caller before
    /// SetFlags, which drops its upper bits. For example, 0x12345 cast to ushort stores 0x2345.
    /// </summary>
    protected ushort flags;
    protected uint reserved;
    protected uint version;
    protected uint count;
    protected uint offset;
    protected uint size;
    protected uint alignment;
    protected uint capacity;
    protected uint stride;

    public RecordHeader3()
    {
    }

    public uint GetSequence()
    {
        return sequence;
    }

    /// <summary>
    /// The setters do no validation, so callers keep related values such as Offset and Length
    /// consistent.
    /// </summary>
    public void SetSequence( uint value )
    {
        sequence = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum( uint value )
    {
        checksum = value;
    }

    public uint GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp( uint value )
    {
        timestamp = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength( uint value )
    {
        length = value;
    }

    public ushort GetFlags()
    {
        return flags;
    }

    public void SetFlags( ushort value )
    {
        flags = value;
    }

    public uint GetReserved()
    {
        return reserved;
    }

    public void SetReserved( uint value )
    {
        reserved = value;
    }

    public uint GetVersion()
    {
        return version;
    }

    public void SetVersion( uint value )
    {
        version = value;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount( uint value )
    {
        count = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset( uint value )
    {
        offset = value;
    }

    public uint GetSize()
    {
        return size;
    }

    public void SetSize( uint value )
    {
        size = value;
    }

    public uint GetAlignment()
    {
        return alignment;
    }

    public void SetAlignment( uint value )
    {
        alignment = value;
    }

    public uint GetCapacity()
    {
        return capacity;
    }

    public void SetCapacity( uint value )
    {
        capacity = value;
    }

    public uint GetStride()
    {
        return stride;
    }

    public void SetStride( uint value )
    {
        stride = value;
    }
}
