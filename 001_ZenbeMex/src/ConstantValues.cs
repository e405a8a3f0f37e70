/*
 * Returns all-ones bit patterns for each primitive numeric type: unsigned integers come out as
 * their maximum, signed integers as minus one, and the float and double helpers reinterpret an
 * all-ones integer in place. Each method is static, stateless and marked for aggressive inlining.
 */
using System.Runtime.CompilerServices;

internal sealed class ConstantValues
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe byte MaxByteValue()
    {
        // The unchecked cast wraps -1 to 255 instead of raising an overflow error, and the other
        // integer helpers work the same way.
        return unchecked((byte)(-1));
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe sbyte MinusOneSByte()
    {
        return unchecked((sbyte)(-1));
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe ushort MaxUShortValue()
    {
        return unchecked((ushort)(-1));
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe short MinusOneShort()
    {
        return unchecked((short)(-1));
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe uint MaxUIntValue()
    {
        return unchecked((uint)(-1));
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe int MinusOneInt()
    {
        return -1;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe ulong MaxULongValue()
    {
        return unchecked((ulong)(-1));
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe long MinusOneLong()
    {
        return unchecked((long)(-1));
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe float AllBitsFloat()
    {
        float result = 0.0f;
        *(int*)&result = -1;
        return result;
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static unsafe double AllBitsDouble()
    {
        double result = 0.0;
        *(long*)&result = -1L;
        return result;
    }
}
