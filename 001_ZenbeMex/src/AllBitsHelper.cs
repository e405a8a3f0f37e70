/*
 * Produces, for each integral and floating-point primitive, a value with every bit set: it starts
 * from zero and subtracts one through a pointer to the variable. For the integer types this wraps
 * to the maximum unsigned value, or to -1 for the signed ones. For float and double the
 * subtraction acts on the same bits viewed as int or long, so the result is the all-ones pattern,
 * which IEEE 754 reads as a NaN.
 */
using System.Runtime.CompilerServices;

internal sealed class AllBitsHelper
{
    public AllBitsHelper()
    {

    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe byte ByteAllBits()
    {
        byte temp = 0;
        *&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe sbyte SByteAllBits()
    {
        sbyte temp = 0;
        *&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe ushort UShortAllBits()
    {
        ushort temp = 0;
        *&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe short ShortAllBits()
    {
        short temp = 0;
        *&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe uint UIntAllBits()
    {
        uint temp = 0;
        *&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe int IntAllBits()
    {
        int temp = 0;
        *&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe ulong ULongAllBits()
    {
        ulong temp = 0;
        *&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe long LongAllBits()
    {
        long temp = 0;
        *&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe float FloatAllBits()
    {
        float temp = 0;
        *(int*)&temp -= 1;
        return temp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe double DoubleAllBits()
    {
        double temp = 0;
        *(long*)&temp -= 1;
        return temp;
    }
}
