/// <seealso cref="DocumentHolder" />
internal sealed class DocumentHolder
{
    #region Fields

    /// <summary>
    /// Created in the constructor, so GetDocument returns a collection until SetDocument replaces
    /// it.
    /// </summary>
    private EntryCollection9 document;

    #endregion Fields

    #region Constructors

    public DocumentHolder()
    {
        this.SetDocument(new EntryCollection9());
    }

    #endregion Constructors

    #region Methods

    #region Public Methods

    public EntryCollection9 GetDocument()
    {
        return this.document;
    }

    public void SetDocument(EntryCollection9 value)
    {
        this.document = value;
    }

    #endregion Public Methods

    #endregion Methods
}

/// <seealso cref="Point2D3" />
internal struct Point2D3
{
    #region Fields

    public double X;

    public double Y;

    #endregion Fields

    #region Methods

    #region Public Methods

    /// <summary>
    /// Reads two little-endian doubles, X then Y, 16 bytes in all, into this instance and returns a
    /// copy of it, since the type is a struct.
    /// </summary>
    public Point2D3 ReadFrom(System.IO.BinaryReader stream)
    {
        this.X = stream.ReadDouble();
        this.Y = stream.ReadDouble();

        return this;
    }

    #endregion Public Methods

    #endregion Methods
}

/// <seealso cref="BitFieldRecord" />
internal struct BitFieldRecord
{
    /// <summary>
    /// Layout read by ReadFrom: Handle, Owner, Code, Count and the packed flags, four bytes each
    /// and 20 bytes in all.
    /// </summary>
    public uint Handle;

    public uint Owner;

    public int Code;

    public uint Count;

    /// <summary>
    /// Bits 0 to 3 are single flags, and bits 4 to 31 hold a 28-bit value read through
    /// GetBitsFrom4.
    /// </summary>
    private uint flags;

    #region Public Methods

    public uint GetBit0()
    {
        return this.flags & 0x1;
    }

    public void SetBit0(uint value)
    {
        // Only the low bit of value is kept and the other flag bits are left alone, so SetBit0(3)
        // stores 1.
        this.flags = (this.flags & 0xFFFFFFFE) | (value & 0x1);
    }

    public uint GetBit1()
    {
        return (this.flags & 0x2) >> 0x01;
    }

    public void SetBit1(uint value)
    {
        // Same masking for bit 1: value is shifted into place and cut down to that one bit.
        this.flags = (this.flags & 0xFFFFFFFD) | ((value << 0x01) & 0x2);
    }

    public uint GetBit2()
    {
        return (this.flags & 0x4) >> 0x02;
    }

    public void SetBit2(uint value)
    {
        this.flags = (this.flags & 0xFFFFFFFB) | ((value << 0x02) & 0x4);
    }

    public uint GetBit3()
    {
        return (this.flags & 0x8) >> 0x03;
    }

    public void SetBit3(uint value)
    {
        this.flags = (this.flags & 0xFFFFFFF7) | ((value << 0x03) & 0x8);
    }

    public uint GetBitsFrom4()
    {
        return (this.flags & 0xFFFFFFF0) >> 0x04;
    }

    public void SetBitsFrom4(uint value)
    {
        // The low four flag bits are kept, and value loses its top four bits in the shift:
        // SetBitsFrom4(0x12345678) stores 0x2345678.
        this.flags = (this.flags & 0xF) | ((value << 0x04) & 0xFFFFFFF0);
    }

    /// <summary>
    /// Overwrites every field of this instance and returns a copy.
    /// </summary>
    public BitFieldRecord ReadFrom(System.IO.BinaryReader stream)
    {
        this.Handle = stream.ReadUInt32();
        this.Owner = stream.ReadUInt32();
        this.Code = stream.ReadInt32();
        this.Count = stream.ReadUInt32();
        this.flags = stream.ReadUInt32();

        return this;
    }

    #endregion Public Methods
}
