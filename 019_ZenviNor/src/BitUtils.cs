/// <summary>
/// Static bit helpers: byte-order reversal, where the signed overloads reinterpret the bits as
/// unsigned and delegate, plus mask set and clear, mask tests, XOR, and population counts that add
/// bit-field counts in parallel in a fixed number of steps.
/// </summary>
internal static class BitUtils
{
    public static int SwapInt32Bytes(int value)
    {
        return (int)SwapUInt32Bytes((uint)value);
    }

    [global::System.CLSCompliant(false)]
    public static uint SwapUInt32Bytes(uint value)
    {
        // Each byte is masked out and moved to its mirrored position, e.g. 0x11223344 becomes
        // 0x44332211.
        return ((value & 255u) << 24) | ((value & 65280u) << 8) | ((value & 16711680u) >> 8 | (value & 4278190080u) >> 24);
    }

    public static short SwapInt16Bytes(short value)
    {
        return (short)SwapUInt16Bytes((ushort)value);
    }

    [global::System.CLSCompliant(false)]
    public static ushort SwapUInt16Bytes(ushort value)
    {
        return (ushort)(((value & 255) << 8) | (value & 65280) >> 8);
    }

    public static int SelectBits(int value,int mask,bool set)
    {
        return set?value|mask:value&~mask;
    }

    public static bool HasAnyBit(int value,int mask)
    {
        return (value&mask)!=0;
    }

    public static int ExclusiveOr(int left,int right)
    {
        return left^right;
    }

    public static int CountSetBits32(int value)
    {
        // Each line adds neighbouring field counts and doubles the field width; e.g. 11 (1011)
        // gives 6 (01 10) here, then 3. The masks drop the bits that the arithmetic shift copies
        // in, so -1 yields 32.
        value=(value&1431655765)+(value>>1&1431655765);
        value=(value&858993459)+(value>>2&858993459);
        value=(value&252645135)+(value>>4&252645135);
        value=(value&16711935)+(value>>8&16711935);
        value=(value&65535)+(value>>16&65535);
        return value;
    }

    public static int CountSetBits64(long value)
    {
        value=(value&6148914691236517205L)+(value>>1&6148914691236517205L);
        value=(value&3689348814741910323L)+(value>>2&3689348814741910323L);
        value=(value&1085102592571150095L)+(value>>4&1085102592571150095L);
        value=(value&71777214294589695L)+(value>>8&71777214294589695L);
        value=(value&281470681808895L)+(value>>16&281470681808895L);
        value=(value&4294967295L)+(value>>32&4294967295L);
        return (int)value;
    }
}
