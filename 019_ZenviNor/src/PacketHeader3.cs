/*
 * Holds the fixed fields of one record header: a record type tag, 16-bit flags, a size, an offset
 * and a timestamp, tied to the object store that owns it. Subclasses supply GetBodySize.
 * UpdateSizes uses it through GetTotalSize to set the size to the padded body plus 12 header
 * bytes. The flags word can be read or written whole, by byte halves, or bit by bit. Equality and
 * hashing compare the tag, flags, size and offset, and ignore the timestamp and the context.
 */
using System;

/// <summary>
/// Stores the header of a record: tag, flags, size, offset and timestamp.
/// </summary>
internal class PacketHeader3 : ShallowCloneable
{
    private readonly DocumentObjectStore context;
    private EmfPlusRecordType tag;
    private short flags;
    private int size;
    private int offset;
    private long timestamp;

    /// <summary>
    /// Initializes a new instance of the <see cref="PacketHeader3"/> class.
    /// </summary>
    /// <param name="context">The owning object store.</param>
    internal PacketHeader3(DocumentObjectStore context)
    {
        this.context = context;
    }

    /// <summary>
    /// Copies another header.
    /// </summary>
    /// <param name="source">The header to copy.</param>
    internal PacketHeader3(PacketHeader3 source)
        : this(source.Context())
    {
        // Copies through the virtual getters, so a subclass that overrides Flags, Size or Offset
        // decides the copied values. The timestamp is read straight from the field.
        this.SetTag(source.Tag());
        this.flags = source.Flags();
        this.size = source.Size();
        this.offset = source.Offset();
        this.timestamp = source.timestamp;
    }

    #region Properties

    internal DocumentObjectStore Context()
    {
        return this.context;
    }

    public EmfPlusRecordType Tag()
    {
        return this.tag;
    }

    internal void SetTag(EmfPlusRecordType value)
    {
        this.tag = value;
    }

    internal virtual short Flags()
    {
        return this.flags;
    }

    internal virtual void SetFlags(short value)
    {
        this.flags = value;
    }

    internal virtual int Size()
    {
        return this.size;
    }

    internal virtual void SetSize(int value)
    {
        this.size = value;
    }

    internal virtual int Offset()
    {
        return this.offset;
    }

    internal virtual void SetOffset(int value)
    {
        this.offset = value;
    }

    internal long GetTimestamp()
    {
        return this.timestamp;
    }

    internal void SetTimestamp(long value)
    {
        this.timestamp = value;
    }

    #endregion

    internal byte GetLowByte()
    {
        return (byte)this.flags;
    }

    internal void SetLowByte(byte value)
    {
        // As a short, -256 is 0xFF00, so this clears the low byte before the new value is ORed in.
        // For flags 0x1234 and value 0xAB the result is 0x12AB.
        this.flags &= -256;
        this.flags |= value;
    }

    internal byte GetHighByte()
    {
        // Masking with 0xFF00 stops sign bits from entering the result. Flags 0x8001, which is
        // negative as a short, gives 0x80.
        return (byte)((this.flags & 0xFF00) >> 8);
    }

    internal void SetHighByte(byte value)
    {
        // Keeps the low byte and places the new value above it. For flags 0x12AB and value 0x7F
        // the result is 0x7FAB.
        this.flags &= 255;
        this.flags |= (short)(value << 8);
    }

    /// <summary>
    /// The base header has no body, so GetTotalSize and UpdateSizes throw NotSupportedException
    /// unless a subclass overrides this.
    /// </summary>
    internal virtual int GetBodySize()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922809181));
    }

    /// <summary>
    /// Gets the body size padded to a multiple of four, plus the 12 header bytes.
    /// </summary>
    internal int GetTotalSize()
    {
        int bodySize = this.GetBodySize();
        // Rounds up to the next multiple of four. A 13-byte body becomes 16, giving a total of 28.
        if (bodySize % 4 != 0)
        {
            bodySize += 4 - bodySize % 4;
        }

        return 12 + bodySize;
    }

    internal void UpdateSizes()
    {
        this.SetSize(this.GetTotalSize());
        // The size must be set first because the offset is derived from it. The offset ends up
        // equal to the padded body size.
        this.SetOffset(this.Size() - 12);
    }

    internal bool HasFlag(int bit)
    {
        bool result = false;
        int mask = 1 << bit;
        if ((this.flags & mask) == mask)
        {
            result = true;
        }

        return result;
    }

    internal byte GetFlagsByte()
    {
        return (byte)this.flags;
    }

    /// <summary>
    /// Bits count from 0. Setting bit 3 on flags 0x0001 gives 0x0009, and the int result is cut
    /// back to 16 bits.
    /// </summary>
    internal void SetFlag(int bit, bool value)
    {
        int mask = 1 << bit;
        int current = this.Flags();
        if (value)
        {
            current |= mask;
        }
        else
        {
            current &= ~mask;
        }

        this.flags = (short)current;
    }

    internal void SetFlagsByte(byte value)
    {
        this.flags &= -256;
        this.flags |= value;
    }

    public override string ToString()
    {
        return string.Format(
            ResourceStrings2.GetString(-922809206),
            new object[] { this.tag, this.flags, this.size, this.offset, this.timestamp });
    }

    protected bool AreEqual(PacketHeader3 other)
    {
        return this.tag == other.tag
            && this.flags == other.flags
            && this.size == other.size
            && this.offset == other.offset;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.AreEqual((PacketHeader3)obj);
    }

    public override int GetHashCode()
    {
        int hashCode = (short)this.tag;
        hashCode = (hashCode * 397) ^ this.flags.GetHashCode();
        hashCode = (hashCode * 397) ^ this.size;
        hashCode = (hashCode * 397) ^ this.offset;
        return hashCode;
    }
}
