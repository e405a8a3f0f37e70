/*
 * Holds the common header of a record: a kind, a 16-bit flags word, a length, an extra count and a
 * timestamp, plus a resource collection passed in at construction. Subclasses supply
 * ComputeBodyLength. ComputeSize pads that length to a multiple of four and adds a 12-byte header,
 * and UpdateLength stores the result in length and the body part in extra. Equality and hashing
 * use kind, flags, length and extra, but not the timestamp or the resources.
 */
using System;
using System.Text;

internal class BoxRecord : ShallowCopyable
{
    private readonly ResourceCollection resources;

    private ColorKind kind;

    private short flags;

    private int length;

    private int extra;

    private long timestamp;

    internal BoxRecord()
    {
    }

    internal BoxRecord(ResourceCollection resources)
    {
        this.resources = resources;
    }

    /// <summary>
    /// The copy shares the other record's resource collection, because Clone returns that reference
    /// itself. The header fields are then copied through the virtual getters.
    /// </summary>
    internal BoxRecord(BoxRecord other) : this(other.Clone())
    {
        this.SetKind(other.GetKind());
        this.flags = other.GetFlags();
        this.length = other.GetLength();
        this.extra = other.GetExtra();
        this.timestamp = other.timestamp;
    }

    internal ResourceCollection Clone()
    {
        return this.resources;
    }

    public ColorKind GetKind()
    {
        return this.kind;
    }

    internal void SetKind(ColorKind value)
    {
        this.kind = value;
    }

    internal virtual short GetFlags()
    {
        return this.flags;
    }

    internal virtual void SetFlags(short value)
    {
        this.flags = value;
    }

    internal virtual int GetLength()
    {
        return this.length;
    }

    internal virtual void SetLength(int value)
    {
        this.length = value;
    }

    internal virtual int GetExtra()
    {
        return this.extra;
    }

    internal virtual void SetExtra(int value)
    {
        this.extra = value;
    }

    internal long GetTimestamp()
    {
        return this.timestamp;
    }

    internal void SetTimestamp(long value)
    {
        this.timestamp = value;
    }

    internal byte GetLowByte()
    {
        return (byte)this.flags;
    }

    internal void SetLowByte(byte value)
    {
        // Clears the low 8 bits and adds the byte, so the high byte is kept; for example, flags
        // 0x1234 with value 0xAB becomes 0x12AB.
        this.flags &= -256;
        this.flags += value;
    }

    internal byte GetHighByte()
    {
        // Masks bits 8 to 15 and shifts them down, so flags 0x12AB give 0x12.
        return (byte)((this.flags & 65280) >> 8);
    }

    internal void SetHighByte(byte value)
    {
        this.flags &= 255;
        this.flags += (short)(value << 8);
    }

    internal virtual int ComputeBodyLength()
    {
        throw new NotSupportedException(StringTable.GetString(2013519805));
    }

    internal int ComputeSize()
    {
        int size = this.ComputeBodyLength();
        // Rounds the body up to the next multiple of four: a body of 13 becomes 16, giving a size
        // of 28.
        if (size % 4 != 0)
        {
            size += 4 - size % 4;
        }

        return 12 + size;
    }

    internal void UpdateLength()
    {
        this.SetLength(this.ComputeSize());
        // This must follow SetLength, because extra is derived from the stored length as the size
        // less the 12-byte header.
        this.SetExtra(this.GetLength() - 12);
    }

    internal bool GetFlag(int bit)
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

    internal void SetFlag(int bit, bool value)
    {
        int mask = 1 << bit;
        int current = this.GetFlags();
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
        this.flags += value;
    }

    public override string ToString()
    {
        return string.Format(StringTable.GetString(2013519746), kind, flags, length, extra, timestamp);
    }

    protected bool IsEqualTo(BoxRecord other)
    {
        return this.kind == other.kind && this.flags == other.flags
                                       && this.length == other.length && this.extra == other.extra;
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

        return this.IsEqualTo((BoxRecord)obj);
    }

    public override int GetHashCode()
    {
        // Mixes the same four fields that IsEqualTo compares, so records that compare equal also
        // hash alike.
        return ((((int)this.kind) * 397 ^
                 this.flags.GetHashCode()) * 397 ^ this.length) * 397 ^ this.extra;
    }
}
