/// <summary>
/// Holds the fields of a fixed-size binary header record behind getters and setters. Two setters
/// validate. SetMagic accepts only one fixed constant and SetReserved accepts only zero, and each
/// throws ArgumentException with a resource message for any other value. The remaining setters
/// store whatever they are given. GetRecordSize returns 22 no matter what the fields hold.
/// </summary>
internal sealed class BinaryHeader : ShallowCloneable
{
    private uint magic;

    private short flags;

    private Int16Bounds header;

    private ushort tag;

    private int reserved;

    private short level;

    public uint GetMagic()
    {
        return magic;
    }

    public void SetMagic(uint value)
    {
        if (value != 2596720087u)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-922804556));
        }

        magic = value;
    }

    public short GetFlags()
    {
        return flags;
    }

    public void SetFlags(short value)
    {
        flags = value;
    }

    public Int16Bounds GetHeader()
    {
        return header;
    }

    public void SetHeader(Int16Bounds value)
    {
        header = value;
    }

    public ushort GetTag()
    {
        return tag;
    }

    public void SetTag(ushort value)
    {
        tag = value;
    }

    public int GetReserved()
    {
        return reserved;
    }

    public void SetReserved(int value)
    {
        if (value != 0)
        {
            throw new System.ArgumentException(ResourceStrings2.GetString(-922805244));
        }

        reserved = value;
    }

    public short GetLevel()
    {
        return level;
    }

    public void SetLevel(short value)
    {
        level = value;
    }

    internal int GetRecordSize()
    {
        return 22;
    }
}
