/*
 * Mutable holder for seven object-header fields, read and set through plain accessors and copyable
 * via its shallow-clone base. Only the reserved field is validated on set.
 */
using System;

sealed class ObjectHeaderData2 : ShallowCloneable
{
    private HeaderKind owner;
    private ushort flags;
    private MetaVersion style;
    private uint count;
    private ushort width;
    private uint size;
    private ushort reserved;

    public HeaderKind GetOwner()
    {
        return owner;
    }

    public void SetOwner(HeaderKind a)
    {
        owner = a;
    }

    public ushort GetFlags()
    {
        return flags;
    }

    public void SetFlags(ushort a)
    {
        flags = a;
    }

    public MetaVersion GetStyle()
    {
        return style;
    }

    public void SetStyle(MetaVersion a)
    {
        style = a;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint a)
    {
        count = a;
    }

    public ushort GetWidth()
    {
        return width;
    }

    public void SetWidth(ushort a)
    {
        width = a;
    }

    public uint GetSize()
    {
        return size;
    }

    public void SetSize(uint a)
    {
        size = a;
    }

    public ushort GetReserved()
    {
        return reserved;
    }

    public void SetReserved(ushort a)
    {
        // Any nonzero value throws before assignment, so reserved can only ever hold 0.
        if (a != 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922804517));
        }

        reserved = a;
    }
}
