/*
 * Packs four one-bit flags into bits 0 to 3 and a twelve-bit payload into bits 4 to 15 of one
 * ushort. Each getter masks its field and shifts it down. Each setter clears its field and ORs in
 * the shifted, masked value, leaving the other fields unchanged.
 */
using System.IO;

#pragma warning disable CA1706, CA1711, CA1720, CA1724, CA1819, CA1821, CA1002, CA1031, CA2201
#pragma warning disable RCS1123, RCS1234, RCS1118, RCS1151, RCS1207, RCS1247, IDE0040, SA1400, SA1633, SA1649
#pragma warning disable SA1623, SA1629, SA1116, CS1591, CS1572, CS0419, CS0618, CS1587, MA0048, MA0055, MA0009
#pragma warning disable MA0032, MA0134, MA0160, MA0009

/// <summary>
/// Bitfield holding four single-bit flags and a 12-bit payload in one 16-bit word.
/// This helper should not be referenced except internally
/// </summary>
internal struct PackedFlags33
{
    #region Fields

    private ushort _fields;

    #endregion

    #region Methods

    public ushort GetFlag0()
    {
        return (ushort)(_fields & 1);
    }

    public void SetFlag0(ushort value)
    {
        // Only the lowest bit of value is kept: passing 2 stores 0 and passing 3 stores 1.
        _fields = (ushort)((_fields & ~1) | (value & 1));
    }

    public ushort GetFlag1()
    {
        return (ushort)((_fields & 2) >> 1);
    }

    public void SetFlag1(ushort value)
    {
        _fields = (ushort)((_fields & ~2) | ((value << 1) & 2));
    }

    public ushort GetFlag2()
    {
        return (ushort)((_fields & 4) >> 2);
    }

    public void SetFlag2(ushort value)
    {
        _fields = (ushort)((_fields & ~4) | ((value << 2) & 4));
    }

    public ushort GetFlag3()
    {
        return (ushort)((_fields & 8) >> 3);
    }

    public void SetFlag3(ushort value)
    {
        _fields = (ushort)((_fields & ~8) | ((value << 3) & 8));
    }

    public ushort GetPayload()
    {
        return (ushort)((_fields & 0xFFF0) >> 4);
    }

    public void SetPayload(ushort value)
    {
        // Bits above the twelfth are dropped, so SetPayload(0x1234) stores 0x234.
        _fields = (ushort)((_fields & ~0xFFF0) | ((value << 4) & 0xFFF0));
    }

    /// <summary>
    /// Replaces all sixteen bits with the next little-endian ushort. Since this is a struct, it
    /// returns a copy of the updated value.
    /// </summary>
    public PackedFlags33 ReadFrom(BinaryReader reader)
    {
        _fields = reader.ReadUInt16();
        return this;
    }

    #endregion
}
