internal static partial class BitOperations2
{
    internal static void FillWords(uint[] words, int start, int end, uint value)
    {
        for (int i = start; i < end; i++)
        {
            words[i] = value;
        }
    }

    /// <summary>
    /// Rounds up to whole bytes, because + binds tighter than &gt;&gt;; for example, 9 bits give 16
    /// &gt;&gt; 3 = 2.
    /// </summary>
    internal static int ToByteCount(int bitCount)
    {
        return bitCount + 7 >> 3;
    }

    /// <summary>
    /// Gives the number of bits needed for value - 1: 8 gives 32 - 29 = 3, 9 gives 4 and 1 gives 0,
    /// while 0 takes the separate branch.
    /// </summary>
    internal static uint BitWidth(uint value)
    {
        if (value != 0u)
            return (uint)(32 - BitOperations.LeadingZeroCount((int)value - 1));

        return 0u;
    }

    /// <summary>
    /// XORing the bytes together first keeps the parity of all their set bits; bytes[0] is read
    /// even when count is 0.
    /// </summary>
    internal static int ParityOfBytes(byte[] bytes, int count)
    {
        byte result = bytes[0];
        for (int i = 1; i < count; i++)
        {
            result ^= bytes[i];
        }

        return BitOperations.PopCount((int)result) & 1;
    }

    internal static uint ParityOf16Bits(uint value)
    {
        return (uint)(BitOperations.PopCount(value & 65535u) & 1);
    }

    internal static uint ParityOf32Bits(uint value)
    {
        return (uint)(BitOperations.PopCount(value) & 1);
    }

    internal static void WriteArrayBit(uint[] words, int index, uint bit)
    {
        WriteBitToWords(words, index, bit);
    }

    internal static uint ReadArrayBit(uint[] words, int index)
    {
        return ReadBitFromWords(words, index);
    }

    internal static byte ReadByteBit(byte[] bytes, int index)
    {
        int byteIndex = index >> 3;
        // Bits are numbered from the top of each byte: index 0 reads bit 7, and index 10 reads bit
        // 5 of byte 1.
        int shift = index & 7 ^ 7;
        return (byte)(bytes[byteIndex] >> shift & 1);
    }

    internal static byte ReadTwoBits(byte[] bytes, int index)
    {
        int byteIndex = index >> 2;
        // Each byte holds four two-bit fields, the first in its top bits, and the pair is then
        // swapped; so 0b1000_0000 at index 0 yields 1.
        int shift = index << 1 & 6 ^ 6;
        uint bits = (uint)bytes[byteIndex] >> shift;
        return (byte)((bits & 1u) << 1 | (bits & 2u) >> 1);
    }

    internal static uint ReadWordBit(uint word, int index)
    {
        // XOR with 7 reverses the bit order inside each byte while the bytes stay in order from
        // the low end, so index 0 is bit 7 and index 8 is bit 15.
        int shift = index ^ 7;
        return word >> shift & 1u;
    }

    internal static uint ReadBitFromWords(uint[] words, int index)
    {
        int wordIndex = index >> 5;
        int shift = index & 31 ^ 7;
        return words[wordIndex] >> shift & 1u;
    }

    internal static void WriteByteBit(byte[] bytes, int index, byte bit)
    {
        int byteIndex = index >> 3;
        int shift = index & 7 ^ 7;
        uint value = bytes[byteIndex];
        value &= ~(1u << shift);
        value |= (uint)bit << shift;
        bytes[byteIndex] = (byte)value;
    }

    internal static uint WriteWordBit(uint word, int index, uint bit)
    {
        int shift = index ^ 7;
        word &= ~(1u << shift);
        word |= bit << shift;
        return word;
    }

    internal static void WriteBitToWords(uint[] words, int index, uint bit)
    {
        int wordIndex = index >> 5;
        int shift = index & 31 ^ 7;
        uint value = words[wordIndex];
        value &= ~(1u << shift);
        value |= bit << shift;
        words[wordIndex] = value;
    }

    internal static void ClearTrailingBits(uint[] words, int bitCount)
    {
        if ((bitCount & 31) != 0)
            words[bitCount >> 5] &= TrailingMask(bitCount);
    }

    internal static uint TrailingMask(int bitCount)
    {
        // Keeps the bits that come before bitCount in its word, in the numbering above: 13 gives
        // 0xFF plus 0xF8 << 8, which is 0xF8FF. C# takes shift counts modulo 32, so with 37 a
        // wholeBytes of 32 shifts by 0 and the result is 0xF8.
        int wholeBytes = bitCount & -8;
        uint mask = ~(uint.MaxValue << wholeBytes);
        int remainder = bitCount & 7;
        if (remainder != 0)
            mask ^= (65280u >> remainder & 255u) << wholeBytes;

        return mask;
    }
}
