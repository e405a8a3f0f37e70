/*
 * Wraps a 16-bit value and tests its five lowest bits one at a time, using masks 1, 2, 4, 8 and
 * 0x10.
 */
using SelneNo;

internal sealed class PackedFlags
{
    private ushort value;

    public PackedFlags(ushort value)
    {
        this.value = value;
    }

    public ushort GetValue()
    {
        return value;
    }

    public bool HasBitOne()
    {
        return (value & 1) != 0;
    }

    public bool HasBitTwo()
    {
        return (value & 2) != 0;
    }

    public bool HasBitFour()
    {
        return (value & 4) != 0;
    }

    public bool HasBitEight()
    {
        return (value & 8) != 0;
    }

    public bool HasBitSixteen()
    {
        return (value & 0x10) != 0;
    }

    /// <summary>
    /// Shifts out the low byte, so 0x1234 gives 0x12.
    /// </summary>
    public byte GetHighByte()
    {
        return (byte)(value >> 8);
    }
}
