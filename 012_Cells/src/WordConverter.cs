/// <summary>
/// Static bit permutations on unsigned integers, with no shared state. Each step is a delta swap: t
/// = (v ^ v &gt;&gt; s) &amp; m compares every masked bit with the bit s places above, and v ^= t ^
/// t &lt;&lt; s exchanges each such pair. A delta swap is its own inverse, so running the same
/// steps in reverse order undoes a permutation: ShuffleBitsB undoes CompactBits16, SpreadBits64
/// undoes CompactBits64, and ShuffleBitsC undoes ShuffleBitsA.
/// </summary>
internal abstract class WordConverter
{
    /// <summary>
    /// Keeps the low 8 bits and moves bit i to bit 2i, leaving odd bits zero; 11 (bits 0, 1 and 3)
    /// becomes 1 + 4 + 64 = 69.
    /// </summary>
    internal static uint SpreadBytes(uint value)
    {
        value &= 255U;
        value = ((value |= value << 4) & 3855U);
        value = ((value |= value << 2) & 13107U);
        value = ((value |= value << 1) & 21845U);
        return value;
    }

    /// <summary>
    /// The same spread for the low 16 bits, putting bit i at position 2i of the 32-bit result.
    /// </summary>
    internal static uint SpreadWords(uint value)
    {
        value &= 65535U;
        value = ((value |= value << 8) & 16711935U);
        value = ((value |= value << 4) & 252645135U);
        value = ((value |= value << 2) & 858993459U);
        value = ((value |= value << 1) & 1431655765U);
        return value;
    }

    /// <summary>
    /// After a 32-bit perfect shuffle, the even bits go to the low word and the odd bits, shifted
    /// down one, to the high word. The low 16 input bits thus end up spread over the low word and
    /// the high 16 bits over the high word; 0x00010001 gives 0x0000000100000001.
    /// </summary>
    internal static ulong SplitEvenOdd(uint value)
    {
        uint mask = (value ^ value >> 8) & 65280U;
        value ^= mask ^ mask << 8;
        mask = ((value ^ value >> 4) & 15728880U);
        value ^= (mask ^ mask << 4);
        mask = ((value ^ value >> 2) & 202116108U);
        value ^= (mask ^ mask << 2);
        mask = ((value ^ value >> 1) & 572662306U);
        value ^= (mask ^ mask << 1);
        return ((ulong)(value >> 1 & 1431655765U) << 32 | (ulong)(value & 1431655765U));
    }

    /// <summary>
    /// The 64-bit counterpart: target[offset] gets the low 32 input bits at even positions and
    /// target[offset + 1] gets the high 32 bits at even positions, so offset + 1 must lie inside
    /// target.
    /// </summary>
    internal static void DeinterleaveInto(ulong value, ulong[] target, int offset)
    {
        ulong mask = (value ^ value >> 16) & 4294901760UL;
        value ^= mask ^ mask << 16;
        mask = ((value ^ value >> 8) & 280375465148160UL);
        value ^= mask ^ mask << 8;
        mask = ((value ^ value >> 4) & 67555025218437360UL);
        value ^= mask ^ mask << 4;
        mask = ((value ^ value >> 2) & 868082074056920076UL);
        value ^= (mask ^ mask << 2);
        mask = ((value ^ value >> 1) & 2459565876494606882UL);
        value ^= (mask ^ mask << 1);
        target[offset] = (value & 6148914691236517205UL);
        target[offset + 1] = (value >> 1 & 6148914691236517205UL);
    }

    /// <summary>
    /// Uses the same shuffle but keeps odd positions: target[offset] gets the high 32 input bits at
    /// odd positions and target[offset + 1] gets the low 32 bits at odd positions.
    /// </summary>
    internal static void InterleaveInto(ulong value, ulong[] target, int offset)
    {
        ulong mask = (value ^ value >> 16) & 4294901760UL;
        value ^= mask ^ mask << 16;
        mask = ((value ^ value >> 8) & 280375465148160UL);
        value ^= (mask ^ mask << 8);
        mask = ((value ^ value >> 4) & 67555025218437360UL);
        value ^= mask ^ mask << 4;
        mask = ((value ^ value >> 2) & 868082074056920076UL);
        value ^= (mask ^ mask << 2);
        mask = ((value ^ value >> 1) & 2459565876494606882UL);
        value ^= (mask ^ mask << 1);
        target[offset] = (value & 12297829382473034410UL);
        target[offset + 1] = (value << 1 & 12297829382473034410UL);
    }

    /// <summary>
    /// Perfect shuffle of a 32-bit word: bit i of the low half goes to 2i and bit i of the high
    /// half to 2i + 1, so 0x00010001 becomes 3.
    /// </summary>
    internal static uint CompactBits16(uint value)
    {
        uint mask = (value ^ value >> 8) & 65280U;
        value ^= (mask ^ mask << 8);
        mask = ((value ^ value >> 4) & 15728880U);
        value ^= (mask ^ mask << 4);
        mask = ((value ^ value >> 2) & 202116108U);
        value ^= mask ^ mask << 2;
        mask = ((value ^ value >> 1) & 572662306U);
        value ^= (mask ^ mask << 1);
        return value;
    }

    /// <summary>
    /// The 64-bit form of that shuffle, interleaving the two 32-bit halves.
    /// </summary>
    internal static ulong CompactBits64(ulong value)
    {
        ulong mask = (value ^ value >> 16) & 4294901760UL;
        value ^= mask ^ mask << 16;
        mask = ((value ^ value >> 8) & 280375465148160UL);
        value ^= (mask ^ mask << 8);
        mask = ((value ^ value >> 4) & 67555025218437360UL);
        value ^= (mask ^ mask << 4);
        mask = ((value ^ value >> 2) & 868082074056920076UL);
        value ^= (mask ^ mask << 2);
        mask = ((value ^ value >> 1) & 2459565876494606882UL);
        value ^= (mask ^ mask << 1);
        return value;
    }

    internal static uint ShuffleBitsA(uint value)
    {
        uint mask = (value ^ value >> 7) & 11141290U;
        value ^= mask ^ mask << 7;
        mask = ((value ^ value >> 14) & 52428U);
        value ^= (mask ^ mask << 14);
        mask = ((value ^ value >> 4) & 15728880U);
        value ^= (mask ^ mask << 4);
        mask = ((value ^ value >> 8) & 65280U);
        value ^= (mask ^ mask << 8);
        return value;
    }

    /// <summary>
    /// Gathers even bits into the low half and odd bits into the high half, turning 3 back into
    /// 0x00010001.
    /// </summary>
    internal static uint ShuffleBitsB(uint value)
    {
        uint mask = (value ^ value >> 1) & 572662306U;
        value ^= (mask ^ mask << 1);
        mask = ((value ^ value >> 2) & 202116108U);
        value ^= mask ^ mask << 2;
        mask = ((value ^ value >> 4) & 15728880U);
        value ^= (mask ^ mask << 4);
        mask = ((value ^ value >> 8) & 65280U);
        value ^= (mask ^ mask << 8);
        return value;
    }

    internal static ulong SpreadBits64(ulong value)
    {
        ulong mask = (value ^ value >> 1) & 2459565876494606882UL;
        value ^= (mask ^ mask << 1);
        mask = ((value ^ value >> 2) & 868082074056920076UL);
        value ^= (mask ^ mask << 2);
        mask = ((value ^ value >> 4) & 67555025218437360UL);
        value ^= (mask ^ mask << 4);
        mask = ((value ^ value >> 8) & 280375465148160UL);
        value ^= (mask ^ mask << 8);
        mask = ((value ^ value >> 16) & 4294901760UL);
        value ^= (mask ^ mask << 16);
        return value;
    }

    internal static uint ShuffleBitsC(uint value)
    {
        uint mask = (value ^ value >> 8) & 65280U;
        value ^= (mask ^ mask << 8);
        mask = ((value ^ value >> 4) & 15728880U);
        value ^= (mask ^ mask << 4);
        mask = ((value ^ value >> 14) & 52428U);
        value ^= (mask ^ mask << 14);
        mask = ((value ^ value >> 7) & 11141290U);
        value ^= (mask ^ mask << 7);
        return value;
    }
}
