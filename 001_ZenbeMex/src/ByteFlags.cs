/// <summary>
/// Wraps one byte of bit flags as a ScalarValue of kind ByteFlags and tests bits in it against a
/// mask.
/// </summary>
internal sealed class ByteFlags : ScalarValue
{
    public static readonly byte FlagBit1 = 1;
    public static readonly byte FlagBit2 = 2;
    public static readonly byte FlagBit4 = 4;

    public ByteFlags(bool isExplicit, bool isConstructed, byte[] contents)
        : base(ValueKind.ByteFlags, isExplicit, isConstructed, contents)
    {
    }

    public ByteFlags(bool isExplicit, byte value)
        : this(isExplicit, false, ToArray(value))
    {
    }

    /// <summary>
    /// The cast keeps only the low eight bits, so 258 is stored as 2.
    /// </summary>
    public ByteFlags(bool isExplicit, int value)
        : this(isExplicit, false, ToArray((byte)value))
    {
    }

    private static byte[] ToArray(byte value)
    {
        return new byte[] { value };
    }

    public bool HasFlagBit1()
    {
        return HasFlag(FlagBit1);
    }

    public bool HasFlag(byte flag)
    {
        // Only the first content byte is read, and a mask of several bits is true if any one of
        // them is set.
        return (contents[0] & flag) != 0;
    }
}
