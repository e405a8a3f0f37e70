using System.Runtime.CompilerServices;

/// <summary>
/// Each method reinterprets -1 in a given type, giving all bits set.
/// </summary>
internal sealed class ConstantValues
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe byte MaxByteValue()
    {
        byte result = 0;
        // Gives 255.
        result = unchecked((byte)(-1));
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe sbyte MinusOneSByte()
    {
        sbyte result = 0;
        result = unchecked((sbyte)(-1));
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe ushort MaxUShortValue()
    {
        ushort result = 0;
        // Gives 65535.
        result = unchecked((ushort)(-1));
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe short MinusOneShort()
    {
        short result = 0;
        result = unchecked((short)(-1));
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe uint MaxUIntValue()
    {
        uint result = 0;
        // Gives 4294967295.
        result = unchecked((uint)(-1));
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe int MinusOneInt()
    {
        int result = 0;
        result = unchecked((int)(-1));
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe ulong MaxULongValue()
    {
        ulong result = 0;
        // Gives 18446744073709551615.
        result = unchecked((ulong)(-1));
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe long MinusOneLong()
    {
        long result = 0;
        result = unchecked((long)(-1));
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe float AllBitsFloat()
    {
        // All 32 bits set. IEEE 754 reads this as a NaN, which never equals itself, so compare bit
        // patterns rather than using ==.
        float result = 0.0f;
        *(int*)&result = -1;
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe double AllBitsDouble()
    {
        // All 64 bits set, also a NaN pattern.
        double result = 0.0;
        *(long*)&result = -1L;
        return result;
    }
}
