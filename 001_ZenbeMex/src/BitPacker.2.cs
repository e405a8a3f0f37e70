internal static class BitPacker
{
    /**
     * Write a 16 bit integer to the buffer as little endian.
     * @param data
     *            byte[] to write to
     * @param offset
     *            offset to write to
     * @param value
     *            to write
     */
    internal static void WriteUInt16(byte[] data, int offset, ushort value)
    {
        EndianBitConverter.WriteUInt16LittleEndianAt(value, data, offset);
    }

    /**
     * Read a 16 bit unsigned integer from the array starting at the given
     * offset and apply the given mask to it.
     *
     * @param data the array to read from.
     * @param offset the offset into the array to start reading.
     * @param mask the mask applied to the value read.
     * @return the integer (a positive value between 0 and 65535).
     */
    internal static ushort ReadUInt16Masked(byte[] data, int offset, int mask)
    {
        // The mask is applied after the little-endian read; for example, 0x1234 & 0x00FF gives
        // 0x34.
        return (ushort)(EndianBitConverter.ReadUInt16LittleEndianAt(data, offset) & mask);
    }

    /**
     * Read an unsigned integer from the array starting at the given offset.
     *
     * @param data the array to read from.
     * @param offset the offset into the array to start reading.
     * @return the value (a number between 0 and 2^32-1).
     */
    internal static uint ReadUInt32(byte[] data, int offset)
    {
        return EndianBitConverter.ReadUInt32LittleEndianAt(data, offset);
    }

    /**
     * Write a 64-bit integer to a buffer in little endian form
     * @param data the buffer to write to
     * @param offset the offset into the buffer to write to
     * @param value the 64 bit value to write
     */
    internal static void WriteUInt64(byte[] data, int offset, ulong value)
    {
        EndianBitConverter.WriteUInt64LittleEndianAt(value, data, offset);
    }

    /// <summary>
    /// Writes count values starting at values[start] as consecutive 8-byte little-endian words. It
    /// fills count * 8 bytes from offset.
    /// </summary>
    internal static void WriteUInt64Array(byte[] data, int offset, ulong[] values, int start, int count)
    {
        EndianBitConverter.WriteUInt64RangeLittleEndian(values, start, count, data, offset);
    }

    /**
     * Read a 64-bit little endian integer from the supplied data (starting at the given offset)
     * @param data the input data
     * @param offset the offset within the input data to start reading from
     * @return the value from the input data; the least significant byte comes first.
     */
    internal static ulong ReadUInt64(byte[] data, int offset)
    {
        return EndianBitConverter.ReadUInt64LittleEndianAt(data, offset);
    }

    /**
     * Fills <c>values</c> with consecutive 64-bit little endian integers
     * read from <c>data</c> starting at <c>offset</c>.
     */
    internal static void ReadUInt64Array(byte[] data, int offset, ulong[] values, int start, int count)
    {
        // Reads count * 8 bytes from offset into values[start] onward.
        EndianBitConverter.ReadUInt64RangeLittleEndian(data, offset, values, start, count);
    }

    /// <summary>
    /// Reversing within 32 bits and then shifting right by 32 - bitCount leaves the low bitCount
    /// bits reversed. For example, 0b011 with bitCount 3 gives 0b110. bitCount must be between 1
    /// and 16.
    /// </summary>
    internal static ushort ShiftReversed16(ushort value, int bitCount)
    {
        return (ushort)(BitOperations.ReverseBits(value) >> (32 - bitCount));
    }
}
