/*
 * Sets bit zero before calling dlew, so dlew never receives zero.
 */
using System.Runtime.CompilerServices;

internal static partial class BitOps
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int HighestBit(uint value)
    {
        return dlew(value | 1u);
    }
}
