/// <summary>
/// Converts unsigned integers to and from big-endian and little-endian byte arrays
/// </summary>
internal sealed class ByteOrderConverter
{
	/// <summary> 
	/// Gets string of bytes from uint32
	/// </summary>
	/// <param name="val"> A 32-bit unsigned integer </param>
	/// <param name="bytes"> An array of 4 bytes </param>
    internal static void WriteUInt32BigEndian(uint val, byte[] bytes)
    {
        // Big-endian order puts the most significant byte first, so 0x12345678 is written as 12 34
        // 56 78. bytes must have at least 4 entries, or an IndexOutOfRangeException is thrown.
        bytes[0] = (byte)(val >> 24);
        bytes[1] = (byte)(val >> 16);
        bytes[2] = (byte)(val >> 8);
        bytes[3] = (byte)val;
    }

	/// <summary> 
	/// Gets string of bytes from uint32 with shifting
	/// </summary>
	/// <param name="val"> A 32-bit unsigned integer </param>
	/// <param name="bytes"> An array of 4 bytes </param>
	/// <param name="shift"> an amount to shift by </param>
	internal static void WriteUInt32BigEndian(uint val, byte[] bytes, int shift)
    {
        // shift is a local copy, so the caller's offset is not advanced. The method writes
        // bytes[shift] through bytes[shift + 3].
        bytes[shift++] = (byte)(val >> 24);
        bytes[shift++] = (byte)(val >> 16);
        bytes[shift++] = (byte)(val >> 8);
        bytes[shift++] = (byte)val;
    }

	/// <summary> 
	/// Gets uint32 from bytes
	/// </summary>
	/// <param name="bytes"> An array of bytes </param>
	/// <returns> 
	/// value
	/// </returns>
	internal static uint ReadUInt32BigEndian(byte[] bytes)
    {
        uint val;
        // The cast to uint keeps the shift unsigned, so a top byte of 0x80 or more does not
        // produce a negative int.
        val  = ((uint)bytes[0]) << 24;
        val |= ((uint)bytes[1]) << 16;
        val |= ((uint)bytes[2]) << 8;
        val |= bytes[3];

        return val;
    }

	/// <summary> 
	/// Gets uint32 from bytes  with shifting
	/// </summary>
	/// <param name="bytes"> An array of bytes </param>
	/// <param name="shift"> The shift amount </param>
	/// <returns> 
	/// value
	/// </returns>
	internal static uint ReadUInt32BigEndian(byte[] bytes, int shift)
    {
        uint val;

        // The first read uses shift unchanged and each later read pre-increments it, covering
        // bytes[shift] through bytes[shift + 3].
        val  =  ((uint)bytes[shift]) << 24;
        val |=  ((uint)bytes[++shift]) << 16;
        val |=  ((uint)bytes[++shift]) << 8;
        val |= bytes[++shift];

        return val;
    }

	/// <summary> 
	/// Gets uint64 from bytes
	/// </summary>
	/// <param name="bytes"> An array of bytes </param>
	/// <returns> 
	/// value
	/// </returns>
	internal static ulong ReadUInt64BigEndian(byte[] bytes)
    {
        uint high = ByteOrderConverter.ReadUInt32BigEndian(bytes);
        uint low = ByteOrderConverter.ReadUInt32BigEndian(bytes, 4);

        // high must be widened to ulong before the shift, because shifting a uint by 32 is masked
        // to a shift of 0. For example, 00 00 00 01 00 00 00 02 gives 0x0000000100000002.
        ulong value = (((ulong) high) << 32) | low;

        return value;
    }

	/// <summary> 
	/// Gets uint64 from bytes with shifting
	/// </summary>
	/// <param name="bytes"> An array of bytes </param>
	/// <param name="shift"> The shift amount </param>
	/// <returns> 
	/// value
	/// </returns>
	internal static ulong ReadUInt64BigEndian(byte[] bytes, int shift)
    {
        uint high = ByteOrderConverter.ReadUInt32BigEndian(bytes, shift);
        uint low = ByteOrderConverter.ReadUInt32BigEndian(bytes, shift + 4);

        ulong value = (((ulong)high) << 32) | low;

        return value;
    }

	/// <summary> 
	/// Gets string of bytes from uint64
	/// </summary>
	/// <param name="val"> A 64-bit unsigned integer </param>
	/// <param name="bytes"> An array of 8 bytes </param>
    internal static void WriteUInt64BigEndian(ulong val, byte[] bytes)
    {
        // The high half goes into bytes 0-3 and the low half into bytes 4-7, so the array needs 8
        // entries.
        ByteOrderConverter.WriteUInt32BigEndian( (uint ) (val >> 32), bytes );
        ByteOrderConverter.WriteUInt32BigEndian( (uint) val, bytes, 4 );
    }

	/// <summary> 
	/// Gets string of bytes from uint64 with shifting
	/// </summary>
	/// <param name="val"> A 64-bit unsigned integer </param>
	/// <param name="bytes"> An array of 8 bytes </param>
	/// <param name="shift"> The shift amount </param>
	internal static void WriteUInt64BigEndian(ulong val, byte[] bytes, int shift)
    {
        ByteOrderConverter.WriteUInt32BigEndian( (uint ) (val >> 32), bytes, shift);
        ByteOrderConverter.WriteUInt32BigEndian( (uint) val, bytes, shift + 4 );
    }

	/// <summary> 
	/// Gets string of bytes from uint32 
	/// </summary>
	/// <param name="val"> A 32-bit unsigned integer </param>
	/// <param name="bytes"> An array of 4 bytes </param>
    internal static void WriteUInt32LittleEndian(uint val, byte[] bytes)
    {
        // Little-endian order puts the least significant byte first, so 0x12345678 is written as
        // 78 56 34 12.
        bytes[0] = (byte)val;
        bytes[1] = (byte)(val >> 8);
        bytes[2] = (byte)(val >> 16);
        bytes[3] = (byte)(val >> 24);
    }

	/// <summary> 
	/// Gets string of bytes from uint32 with shifting
	/// </summary>
	/// <param name="val"> A 32-bit unsigned integer </param>
	/// <param name="bytes"> An array of 4 bytes </param>
	/// <param name="shift"> The shift amount </param>
	internal static void WriteUInt32LittleEndian(uint val, byte[] bytes, int shift)
    {
        bytes[shift++] = (byte)val;
        bytes[shift++] = (byte)(val >> 8);
        bytes[shift++] = (byte)(val >> 16);
        bytes[shift++] = (byte)(val >> 24);
    }

	/// <summary> 
	/// Gets uint32 from bytes
	/// </summary>
	/// <param name="bytes"> An array of bytes </param>
	/// <returns> 
	/// value
	/// </returns>
	internal static uint ReadUInt32LittleEndian(byte[] bytes)
    {
        uint val;
        val = bytes[0];
        val |= ((uint)bytes[1]) << 8;
        val |= ((uint)bytes[2]) << 16;
        val |= ((uint)bytes[3]) << 24;

        return val;
    }

	/// <summary> 
	/// Gets uint32 from bytes with shifting
	/// </summary>
	/// <param name="bytes"> An array of bytes </param>
	/// <param name="shift"> The shift amount </param>
	/// <returns> 
	/// value
	/// </returns>
	internal static uint ReadUInt32LittleEndian(byte[] bytes, int shift)
    {
        uint val;

        val  =  bytes[shift];
        val |=  ((uint) bytes[++shift]) << 8;
        val |=  ((uint) bytes[++shift]) << 16;
        val |=  ((uint) bytes[++shift]) << 24;

        return val;
    }

	/// <summary> 
	/// Gets uint64 from bytes
	/// </summary>
	/// <param name="bytes"> An array of bytes </param>
	/// <returns> 
	/// value
	/// </returns>
	internal static ulong ReadUInt64LittleEndian(byte[] bytes)
    {
        // In little-endian order the first four bytes form the low-order half and the next four
        // form the high-order half. That is why the second read is shifted up by 32. For example,
        // 02 00 00 00 01 00 00 00 gives 0x0000000100000002.
        uint high = ByteOrderConverter.ReadUInt32LittleEndian(bytes);
        uint low = ByteOrderConverter.ReadUInt32LittleEndian(bytes, 4);

        ulong value = (((ulong) low) << 32) | high;

        return value;
    }

	/// <summary> 
	/// Gets uint64 from bytes with shifting
	/// </summary>
	/// <param name="bytes"> An array of bytes </param>
	/// <param name="shift"> The shift amount </param>
	/// <returns> 
	/// value
	/// </returns>
	internal static ulong ReadUInt64LittleEndian(byte[] bytes, int shift)
    {
        uint high = ByteOrderConverter.ReadUInt32LittleEndian(bytes, shift);
        uint low = ByteOrderConverter.ReadUInt32LittleEndian(bytes, shift + 4);

        ulong value = (((ulong)low) << 32) | high;

        return value;
    }

	/// <summary> 
	/// Gets string of bytes from uint64
	/// </summary>
	/// <param name="val"> A 64-bit unsigned integer </param>
	/// <param name="bytes"> An array of 8 bytes </param>
    internal static void WriteUInt64LittleEndian(ulong val, byte[] bytes)
    {
        // The low half goes into bytes 0-3 and the high half into bytes 4-7, which mirrors the
        // read order above.
        ByteOrderConverter.WriteUInt32LittleEndian((uint)val, bytes);
        ByteOrderConverter.WriteUInt32LittleEndian((uint)(val >> 32), bytes, 4);
    }

	/// <summary> 
	/// Gets string of bytes from uint64 with shifting
	/// </summary>
	/// <param name="val"> A 64-bit unsigned integer </param>
	/// <param name="bytes"> An array of 8 bytes </param>
	/// <param name="shift"> The shift amount </param>
	internal static void WriteUInt64LittleEndian(ulong val, byte[] bytes, int shift)
    {
        ByteOrderConverter.WriteUInt32LittleEndian((uint)val, bytes, shift);
        ByteOrderConverter.WriteUInt32LittleEndian((uint)(val >> 32), bytes, shift + 4);
    }
}
