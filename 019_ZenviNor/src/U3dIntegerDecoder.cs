/// <summary>
/// Reads integer streams. ReadIntArray picks packed-bit or symbol mode from a leading byte and
/// fills an IntView, DecodeSignedDeltas turns unsigned codes back into signed values, and
/// ReadCompressedUInt reads 7-bit groups that carry a continuation bit. Each reader stops at its
/// first failed read.
/// </summary>
internal sealed class U3dIntegerDecoder
{
    internal static bool ReadIntArray(int count, int stride, ByteReader reader, IntView output)
    {
        if (count < 0)
        {
            return NumericHelpers.AlwaysFalse();
        }
        // A zero count succeeds without reading the mode byte.
        if (count == 0)
        {
            return true;
        }
        if (!reader.Read(out byte mode))
        {
            return NumericHelpers.AlwaysFalse();
        }
        if (mode == (byte)0)
        {
            return ReadPackedBits(count, stride, reader, output);
        }
        else if (mode == (byte)1)
        {
            return ReadSymbols(count, reader, output);
        }
        // Any mode other than 0 or 1 fails.
        return NumericHelpers.AlwaysFalse();
    }
    static bool ReadPackedBits(int count, int stride, ByteReader reader, IntView output)
    {
        // Only packed mode uses stride, so a stride that is not positive fails here but not in
        // symbol mode.
        if (stride <= 0)
        {
            return NumericHelpers.AlwaysFalse();
        }
        CompressedBlockDecoder decoder = new CompressedBlockDecoder(5);
        if (!decoder.DecodeSymbols(reader))
        {
            return NumericHelpers.AlwaysFalse();
        }
        if (!decoder.SkipStoredBlock(reader))
        {
            return NumericHelpers.AlwaysFalse();
        }
        if ((count > 0) && (decoder.GetSymbolCount() == 0))
        {
            return NumericHelpers.AlwaysFalse();
        }
        long bitPosition;
        reader.BeginBits(false, out bitPosition);
        int outputIndex = 0;
        // Each group of stride values shares one bit width taken from decoder.GetChecksum(). With
        // count 5 and stride 2 there are three groups, and the last group holds one value.
        for (int index = 0; index < count; index += stride)
        {
            int bitCount = decoder.GetChecksum();
            for (int strideIndex = 0; strideIndex < stride && outputIndex < count; strideIndex++)
            {
                uint value;
                if (!reader.TryReadBits(bitCount, out value))
                {
                    return NumericHelpers.AlwaysFalse();
                }
                output[outputIndex++] = (int)value;
            }
        }
        decoder.Reset();
        // The reader is aligned to a byte boundary so that later byte reads do not start partway
        // through a byte.
        reader.AlignToByte();
        return true;
    }
    static bool ReadSymbols(int count, ByteReader reader, IntView output)
    {
        if (!reader.Read(out byte symbolBits))
        {
            return NumericHelpers.AlwaysFalse();
        }
        CompressedBlockDecoder decoder = new CompressedBlockDecoder(symbolBits);
        if (!decoder.DecodeSymbols(reader))
        {
            return NumericHelpers.AlwaysFalse();
        }
        if ((count > 0) && (decoder.GetSymbolCount() == 0))
        {
            return NumericHelpers.AlwaysFalse();
        }
        if (!decoder.SkipStoredBlock(reader))
        {
            return NumericHelpers.AlwaysFalse();
        }
        // Each value comes straight from decoder.GetChecksum(), and no bits are read here.
        for (int index = 0; index < count; index++)
        {
            int value = decoder.GetChecksum();
            output[index] = value;
        }
        decoder.Reset();
        return true;
    }
    public static void DecodeSignedDeltas(IntView source, IntView target)
    {
        // Even codes give non-negative values and odd codes negative ones, so 4 becomes 2, 5
        // becomes -3 and 1 becomes -1. Each element is decoded on its own, and target must be at
        // least as long as source.
        for (int index = 0; index < source.GetLength(); index++)
        {
            int encoded = source[index];
            bool negative = (encoded & 1) != 0;
            int value = encoded >> 1;
            if (negative)
            {
                value = -value - 1;
            }
            target[index] = value;
        }
    }
    public static bool ReadCompressedUInt(out uint result, ByteReader reader)
    {
        // The ulong overload reads the same bytes, and its low 32 bits are this value.
        bool read = U3dIntegerDecoder.ReadCompressedUInt(out ulong wide, reader);
        result = (uint)wide;
        return read;
    }
    public static bool ReadCompressedUInt(out ushort result, ByteReader reader)
    {
        // The ulong overload reads the same bytes, and its low 16 bits are this value.
        bool read = U3dIntegerDecoder.ReadCompressedUInt(out ulong wide, reader);
        result = (ushort)wide;
        return read;
    }
    /// <summary>
    /// The low 7-bit group comes first, so bytes 0x96 0x01 give 22 | (1 &lt;&lt; 7) = 150.
    /// </summary>
    public static bool ReadCompressedUInt(out ulong result, ByteReader reader)
    {
        result = (ulong)0;
        int shift = 0;
        byte value;
        do
        {
            if (!reader.Read(out value))
            {
                // A failed read resets result to 0 even after earlier bytes were read.
                result = (ulong)0;
                return NumericHelpers.AlwaysFalse();
            }
            // After ten bytes the shift reaches 70, so later continuation bytes are still read but
            // add nothing, and at shift 63 only the lowest bit of a group is kept.
            if (shift < 64)
            {
                result |= (ulong)(value & 127) << shift;
                shift += 7;
            }
        }
        while ((value & 128) == 128);
        return true;
    }
}
