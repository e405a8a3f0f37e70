static partial class BitOperations2
{
	/// <summary>
	/// Each mask picks one byte and the shift moves it to the mirror position, so
	/// 0x0102030405060708 becomes 0x0807060504030201. The top byte is shifted before it is masked
	/// with 255, because &gt;&gt; on long is arithmetic and would copy the sign bit.
	/// </summary>
	public static long ReverseBytes(long value) {
		return (value & 255L) << 56 | (value & 65280L) << 40 | (value & 16711680L) << 24 | (value & 4278190080L) << 8 | (value & 1095216660480L) >> 8 | (value & 280375465082880L) >> 24 | (value & 71776119061217280L) >> 40 | value >> 56 & 255L;
	}
	/// <summary>
	/// Goes through the uint overload so the right shifts are logical; the cast back keeps the bit
	/// pattern, so 0x11223344 gives 0x44332211.
	/// </summary>
	public static int ReverseBytes(int value) {
		return(int) BitOperations2.ReverseBytes((uint) value);
	}
	public static uint ReverseBytes(uint value) {
		return (value & 255u) << 24 | (value & 65280u) << 8 | (value & 16711680u) >> 8 | (value & 4278190080u) >> 24;
	}
	public static short ReverseBytes(short value) {
		return (short) BitOperations2.ReverseBytes((ushort) value);
	}
	public static ushort ReverseBytes(ushort value) {
		return (ushort) ((value & 255) << 8 | (value & 65280) >> 8);
	}
	public static int SetOrClearBits(int value, int mask, bool set) {
		if (set) {
			return value | mask;
		}
		return value & ~mask;
	}
	public static bool AnyBitSet(int value, int mask) {
		return (value & mask) != 0;
	}
	public static bool AnyBitSet(uint value, uint mask) {
		return (value & mask) != 0u;
	}
	public static bool AnyBitSet(ushort value, ushort mask) {
		return (value & mask) != 0;
	}
	public static bool AnyBitSet(byte value, byte mask) {
		return (value & mask) != 0;
	}
	public static int ExclusiveOr(int left, int right) {
		return left ^ right;
	}
	/// <summary>
	/// Adds bits in parallel in fields that double in width (2, 4, 8, 16, 32). For example, 11
	/// (binary 1011) becomes 6 after the first step (pair counts 1 and 2) and 3 after the second.
	/// Each mask has bit 31 clear, so an arithmetic shift of a negative value adds nothing, and -1
	/// gives 32.
	/// </summary>
	public static int CountSetBits(int value) {
		value = (value & 1431655765) + (value >> 1 & 1431655765);
		value = (value & 858993459) + (value >> 2 & 858993459);
		value = (value & 252645135) + (value >> 4 & 252645135);
		value = (value & 16711935) + (value >> 8 & 16711935);
		value = (value & 65535) + (value >> 16 & 65535);
		return value;
	}
	public static int CountSetBits(long value) {
		value = (value & 6148914691236517205L) + (value >> 1 & 6148914691236517205L);
		value = (value & 3689348814741910323L) + (value >> 2 & 3689348814741910323L);
		value = (value & 1085102592571150095L) + (value >> 4 & 1085102592571150095L);
		value = (value & 71777214294589695L) + (value >> 8 & 71777214294589695L);
		value = (value & 281470681808895L) + (value >> 16 & 281470681808895L);
		value = (value & 4294967295L) + (value >> 32 & 4294967295L);
		return(int) value;
	}
	/// <summary>
	/// Two multiplies spread copies of the byte, the masks keep bits in reversed order, and the
	/// third multiply and shift gather them, all in 64 bits; for example, 1 gives 128.
	/// </summary>
	public static byte ReverseBits(byte value) {
		return(byte) ((value * 2050ul & 139536ul | value * 32800ul & 558144ul) * 65793ul >> 16);
	}
	/// <summary>
	/// Index 0 holds the least significant bit, so 5 gives true, false, true and then five false.
	/// </summary>
	public static bool[] ToBoolArray(byte value) {
		bool[] bits = new bool[8];
		for (int index = 0; index < bits.Length; index ++) {
			bits[index] = (value & 1 << index) != 0;
		}
		return bits;
	}
	public static int CountLeadingZeros(int value) {
		return BitOperations2.CountLeadingZeros((uint) value);
	}
	/// <summary>
	/// Walks a one-bit mask down from bit 31 to the first set bit, so 1 gives 31; for 0 the count
	/// limit stops the loop at 32.
	/// </summary>
	public static int CountLeadingZeros(uint value) {
		uint mask = 2147483648u;
		int count = 0;
		for (; (value & mask) == 0u && count < 32; mask >>= 1, count++) {
		}
		return count;
	}
	/// <summary>
	/// Keeps only the low count bits, so 0xFF with count 4 gives 0xF.
	/// </summary>
	public static int GetLowBits(int value, int count) {
		return value & (1 << count) - 1;
	}
}
