/// <summary>
/// Bit spreading and compaction for interleaved binary encodings, such as Morton-style ordering.
/// </summary>
internal static class BitInterleaver
{
    /// <summary>
    /// Puts bit i of the byte at bit 2i, leaving the odd bits zero. Masks 0x0F0F, 0x3333 and 0x5555
    /// halve the gap at each step. Example: 0b11 -&gt; 0b0101 = 5.
    /// </summary>
    internal static uint Spread8(byte value)
    {
        int spread4 = ((int)value | (int)value << 4) & 3855;
        int spread2 = (spread4 | spread4 << 2) & 13107;
        return (uint)((spread2 | spread2 << 1) & 21845);
    }

    /// <summary>
    /// Same scheme over 16 bits, with masks 0x00FF00FF, 0x0F0F0F0F, 0x33333333 and 0x55555555. The
    /// result always fits in 32 bits.
    /// </summary>
    internal static uint Spread16(ushort value)
    {
        int spread8 = ((int)value | (int)value << 8) & 16711935;
        int spread4 = (spread8 | spread8 << 4) & 252645135;
        int spread2 = (spread4 | spread4 << 2) & 858993459;
        return (uint)((spread2 | spread2 << 1) & 1431655765);
    }

    /// <summary>
    /// After the four mix steps, odd source bits go to the high word and even bits to the low word.
    /// Both are masked with 0x55555555, so each sits on even positions.
    /// </summary>
    internal static ulong Spread32(uint value)
    {
        value = BitPermutation.MaskedShiftMix(value, 65280U, 8);
        value = BitPermutation.MaskedShiftMix(value, 15728880U, 4);
        value = BitPermutation.MaskedShiftMix(value, 202116108U, 2);
        value = BitPermutation.MaskedShiftMix(value, 572662306U, 1);
        return (ulong)(value >> 1 & 1431655765U) << 32 | (value & 1431655765U);
    }

    /// <summary>
    /// Writes two words: even-position bits at output[offset], odd-position bits at output[offset +
    /// 1]. The array needs room for two slots from offset.
    /// </summary>
    internal static void SpreadToPair(ulong value, ulong[] output, int offset)
    {
        value = BitPermutation.MaskedShiftMix(value, 4294901760UL, 16);
        value = BitPermutation.MaskedShiftMix(value, 280375465148160UL, 8);
        value = BitPermutation.MaskedShiftMix(value, 67555025218437360UL, 4);
        value = BitPermutation.MaskedShiftMix(value, 868082074056920076UL, 2);
        value = BitPermutation.MaskedShiftMix(value, 2459565876494606882UL, 1);
        output[offset] = (value & 6148914691236517205UL);
        output[offset + 1] = (value >> 1 & 6148914691236517205UL);
    }

    /// <summary>
    /// Each source word yields two output words. The loop runs from the last word back, so output
    /// may share the array with source at an offset at or past sourceOffset without overwriting
    /// unread words.
    /// </summary>
    internal static void SpreadArray(ulong[] source, int sourceOffset, int count, ulong[] output, int outputOffset)
    {
        int remaining = count;
        // Starts one pair past the end. Example: count 3 and outputOffset 0 start at 6, so the
        // first pair written is 4..5.
        int index = outputOffset + (count << 1);
        while ((remaining = remaining - 1) >= 0)
        {
            index -= 2;
            BitInterleaver.SpreadToPair(source[sourceOffset + remaining], output, index);
        }
    }

    /// <summary>
    /// Masks 0xAAAA... keep the odd-position bits. The returned part moves the even bits up by one
    /// so both halves use the same positions.
    /// </summary>
    internal static ulong SplitBits(ulong value, out ulong odd)
    {
        value = BitPermutation.MaskedShiftMix(value, 4294901760UL, 16);
        value = BitPermutation.MaskedShiftMix(value, 280375465148160UL, 8);
        value = BitPermutation.MaskedShiftMix(value, 67555025218437360UL, 4);
        value = BitPermutation.MaskedShiftMix(value, 868082074056920076UL, 2);
        value = BitPermutation.MaskedShiftMix(value, 2459565876494606882UL, 1);
        odd = (value & 12297829382473034410UL);
        return value << 1 & 12297829382473034410UL;
    }

    internal static uint Compact32(uint value)
    {
        value = BitPermutation.MaskedShiftMix(value, 65280U, 8);
        value = BitPermutation.MaskedShiftMix(value, 15728880U, 4);
        value = BitPermutation.MaskedShiftMix(value, 202116108U, 2);
        value = BitPermutation.MaskedShiftMix(value, 572662306U, 1);
        return value;
    }

    internal static ulong Compact64(ulong value)
    {
        value = BitPermutation.MaskedShiftMix(value, 4294901760UL, 16);
        value = BitPermutation.MaskedShiftMix(value, 280375465148160UL, 8);
        value = BitPermutation.MaskedShiftMix(value, 67555025218437360UL, 4);
        value = BitPermutation.MaskedShiftMix(value, 868082074056920076UL, 2);
        value = BitPermutation.MaskedShiftMix(value, 2459565876494606882UL, 1);
        return value;
    }

    internal static uint MixNibbles32(uint value)
    {
        value = BitPermutation.MaskedShiftMix(value, 61680U, 12);
        value = BitPermutation.MaskedShiftMix(value, 13369548U, 6);
        value = BitPermutation.MaskedShiftMix(value, 572662306U, 1);
        value = BitPermutation.MaskedShiftMix(value, 202116108U, 2);
        return value;
    }

    internal static ulong SwapByteBlocks64(ulong value)
    {
        value = BitPermutation.MaskedShiftMix(value, 4278255360UL, 24);
        value = BitPermutation.MaskedShiftMix(value, 264913582878960UL, 12);
        value = BitPermutation.MaskedShiftMix(value, 57421771435671756UL, 6);
        value = BitPermutation.MaskedShiftMix(value, 723401728380766730UL, 3);
        return value;
    }

    /// <summary>
    /// Uses the Compact32 masks in reverse order (1, 2, 4, 8). Keep both lists in step if one
    /// changes.
    /// </summary>
    internal static uint Unshuffle32(uint value)
    {
        value = BitPermutation.MaskedShiftMix(value, 572662306U, 1);
        value = BitPermutation.MaskedShiftMix(value, 202116108U, 2);
        value = BitPermutation.MaskedShiftMix(value, 15728880U, 4);
        value = BitPermutation.MaskedShiftMix(value, 65280U, 8);
        return value;
    }

    /// <summary>
    /// Reverse order of the Compact64 steps. The mask list must stay in step with it.
    /// </summary>
    internal static ulong Unshuffle64(ulong value)
    {
        value = BitPermutation.MaskedShiftMix(value, 2459565876494606882UL, 1);
        value = BitPermutation.MaskedShiftMix(value, 868082074056920076UL, 2);
        value = BitPermutation.MaskedShiftMix(value, 67555025218437360UL, 4);
        value = BitPermutation.MaskedShiftMix(value, 280375465148160UL, 8);
        value = BitPermutation.MaskedShiftMix(value, 4294901760UL, 16);
        return value;
    }

    /// <summary>
    /// Returns the upper 32 bits of the unshuffled value and puts the lower 32 in low.
    /// </summary>
    internal static ulong SplitHalves(ulong value, out ulong low)
    {
        ulong unshuffled = BitInterleaver.Unshuffle64(value);
        low = (unshuffled & 4294967295UL);
        return unshuffled >> 32;
    }

    /// <summary>
    /// Low takes the low half of first and, above it, the low half of second. The returned word
    /// holds first's high half in its low 32 bits and second's high half in its upper 32 bits.
    /// </summary>
    internal static ulong InterleavePair64(ulong first, ulong second, out ulong low)
    {
        ulong firstUnshuffled = BitInterleaver.Unshuffle64(first);
        ulong secondUnshuffled = BitInterleaver.Unshuffle64(second);
        low = (secondUnshuffled << 32 | (firstUnshuffled & 4294967295UL));
        return firstUnshuffled >> 32 | (secondUnshuffled & 18446744069414584320UL);
    }

    internal static uint ShuffleWide32(uint value)
    {
        value = BitPermutation.MaskedShiftMix(value, 202116108U, 2);
        value = BitPermutation.MaskedShiftMix(value, 572662306U, 1);
        value = BitPermutation.MaskedShiftMix(value, 61680U, 12);
        value = BitPermutation.MaskedShiftMix(value, 13369548U, 6);
        return value;
    }

    internal static ulong ShuffleBlocks64(ulong value)
    {
        value = BitPermutation.MaskedShiftMix(value, 57421771435671756UL, 6);
        value = BitPermutation.MaskedShiftMix(value, 723401728380766730UL, 3);
        value = BitPermutation.MaskedShiftMix(value, 4278255360UL, 24);
        value = BitPermutation.MaskedShiftMix(value, 264913582878960UL, 12);
        return value;
    }

    internal static ulong ShuffleWideSteps64(ulong value)
    {
        value = BitPermutation.MaskedShiftMix(value, 4042322160UL, 28);
        value = BitPermutation.MaskedShiftMix(value, 225176545447116UL, 14);
        value = BitPermutation.MaskedShiftMix(value, 47851476196393130UL, 7);
        return value;
    }
}
