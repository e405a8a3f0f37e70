/// <summary>
/// Works on bit vectors stored as ulong words, where bit i sits in word i &gt;&gt; 6 at position i
/// &amp; 63, and also sums a byte array. One method copies the low bit of each byte into the
/// vector. Another sets bits at positions drawn from 32-bit values peeked from a reader, testing
/// and setting them through two private helpers that use the same layout.
/// </summary>
internal sealed class BitSetHelpers
{
    public BitSetHelpers()
    { }

    // Calculates the sum of all bytes in an array.
    internal static int SumBytes(byte[] data)
    {
        int result = 0;
        for (int i = 0; i < data.Length; i++)
            result += data[i];
        return result;
    }

    // Extracts the bit states from the specified memory address range and inserts
    // them into a bit array.
    internal static void SetBitsFromBytes(ulong[] bitArray, byte[] data, int offset, int length)
    {
        for (int i = 0; i < length; i++)
        {
            // Only the lowest bit of each byte counts, and it is ORed in, so bits already set stay
            // set; e.g. bytes 1, 2, 3 give bits 1, 0, 1, and a clear word 0 becomes 0b101.
            ulong bit = ((ulong)data[offset + i]) & 0x1;
            bitArray[i >> 6] |= (bit << (i & 0x3F));
        }
    }

    /// <summary>
    /// Sets remainder distinct bits among positions 0 to count-1 when those bits start clear. Step
    /// i draws a position from [i, count). If that bit is already taken it uses i instead, which no
    /// earlier step can have set, because earlier steps only touch positions above i.
    /// </summary>
    internal static void FillSampledBits(ulong[] bitArray, int count, int remainder, IByteStreamReader reader)
    {
        byte[] data = new byte[4];
        for (int i = remainder - 1; i >= 0; --i)
        {
            reader.PeekChunk(data, 0, 4);
            ulong random = EndianBitConverter.ReadUInt32LittleEndianAt(data, 0);
            random *= (uint)(count - i);
            // The 32-bit value times (count - i) fits in a ulong, and its top 32 bits fall in [0,
            // count - i); e.g. count 10, i 2 and value 0x80000000 give 4, so swap_index is 6.
            uint swap_index = (uint)i + (uint)(random >> 32);
            if (BitVectorIsSet(bitArray, swap_index))
                swap_index = (uint)i;
            SetBit(bitArray, swap_index);
        }
    }

    private static bool BitVectorIsSet(ulong[] bitArray, uint index)
    {
        uint i = index >> 6;
        uint j = index & 0x3F;
        return (((bitArray[i] >> (int)j) & 1) != 0);
    }

    private static void SetBit(ulong[] bitArray, uint index)
    {
        uint i = index >> 6;
        uint j = index & 0x3F;
        bitArray[i] |= (1UL << (int)j);
    }
}
