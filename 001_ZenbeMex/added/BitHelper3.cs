/// <summary>
/// Bit-permutation steps: swaps and exchanges of the bit groups that a mask selects.
/// </summary>
internal static class BitHelper3
{
    /// <summary>
    /// Exchanges the bits that mask selects with the bits shift places above them (a delta swap).
    /// </summary>
    internal static uint DeltaSwap(uint value, uint mask, int shift)
    {
        uint t = ((value >> shift) ^ value) & mask;
        return value ^ t ^ (t << shift);
    }

    internal static ulong DeltaSwap(ulong value, ulong mask, int shift)
    {
        ulong t = ((value >> shift) ^ value) & mask;
        return value ^ t ^ (t << shift);
    }

    /// <summary>
    /// Swaps each group of bits that mask selects with the group shift places above it.
    /// </summary>
    internal static uint SwapBitGroups(uint value, uint mask, int shift)
    {
        return ((value >> shift) & mask) | ((value & mask) << shift);
    }
}

/// <summary>
/// Bit-permutation steps (through BitHelper3).
/// </summary>
internal static class BitPermutation
{
    internal static uint MaskedShiftMix(uint value, uint mask, int shift)
    {
        return BitHelper3.DeltaSwap(value, mask, shift);
    }

    internal static ulong MaskedShiftMix(ulong value, ulong mask, int shift)
    {
        return BitHelper3.DeltaSwap(value, mask, shift);
    }

    internal static uint MaskedRotate(uint value, uint mask, int shift)
    {
        return BitHelper3.SwapBitGroups(value, mask, shift);
    }
}
