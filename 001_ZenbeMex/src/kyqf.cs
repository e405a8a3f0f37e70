/*
 * Provides bit and byte helpers and a 32-byte digest. BitUtils holds stateless byte-order
 * reversal, bit counting, masking and rotation. BlockDigest2 collects input into 16-byte blocks
 * and XORs each one into the front of a 48-byte state, with a one-bit pad right after it. It then
 * scrambles the state with a 12-round permutation. ReadBlock pads any tail and emits two 16-byte
 * outputs separated by another permutation. It then resets through Close, so the instance can hash
 * a new message.
 */
using System;
using System.Runtime.CompilerServices;

internal static class BitUtils
{
	/// <summary>
	/// Swaps the eight bytes, so 0x0102030405060708 becomes 0x0807060504030201; the top byte is
	/// masked after the arithmetic shift so the sign bit is not copied down.
	/// </summary>
	public static long ReverseBytes(long value)
	{
		return ((value & 0xFF) << 56) | (((value & 0xFF00) << 40) | (((value & 0xFF0000) << 24) | (((value & 0xFF000000u) << 8) | (((value & 0xFF00000000L) | 0) >> 8) | (((value & 0xFF0000000000L) | 0) >> 24) | (((value & 0xFF000000000000L) | 0) >> 40) | (((value >> 56) & 0xFF) | 0))));
	}
	public static int ReverseBytes(int value)
	{
		return (int)ReverseBytes((uint)value);
	}
	public static uint ReverseBytes(uint value)
	{
		return ((value & 0xFF) << 24) | (((value & 0xFF00) << 8) | (((value & 0xFF0000) >> 8) | ((value & 0xFF000000u) >> 24)));
	}
	public static short ReverseBytes(short value)
	{
		return (short)ReverseBytes((ushort)value);
	}
	public static ushort ReverseBytes(ushort value)
	{
		return (ushort)(((value & 0xFF) << 8) | ((value & 0xFF00) >> 8));
	}
	public static int SetOrClearBits(int value, int mask, bool set)
	{
		return set ? (value | mask) : (value & ~mask);
	}
	public static bool AnyBitSet(int value, int mask)
	{
		return (value & mask) != 0;
	}
	public static bool AnyBitSet(uint value, uint mask)
	{
		return (value & mask) != 0;
	}
	public static bool AnyBitSet(ushort value, ushort mask)
	{
		return (value & mask) != 0;
	}
	public static bool AnyBitSet(byte value, byte mask)
	{
		return (value & mask) != 0;
	}
	public static int Xor(int left, int right)
	{
		return left ^ right;
	}
	/// <summary>
	/// Counts set bits by adding neighbouring 1-, 2-, 4-, 8- and 16-bit fields in parallel. The
	/// masks applied after each shift drop sign-extended bits, so -1 gives 32 and 0xF0 gives 4.
	/// </summary>
	public static int CountOnes(int value)
	{
		value = (value & 0x55555555) + ((value >> 1) & 0x55555555);
		value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
		value = (value & 0xF0F0F0F) + ((value >> 4) & 0xF0F0F0F);
		value = (value & 0xFF00FF) + ((value >> 8) & 0xFF00FF);
		value = (value & 0xFFFF) + ((value >> 16) & 0xFFFF);
		return value;
	}
	public static int CountOnes(long value)
	{
		value = (value & 0x5555555555555555L) + ((value >> 1) & 0x5555555555555555L);
		value = (value & 0x3333333333333333L) + ((value >> 2) & 0x3333333333333333L);
		value = (value & 0xF0F0F0F0F0F0F0FL) + ((value >> 4) & 0xF0F0F0F0F0F0F0FL);
		value = (value & 0xFF00FF00FF00FFL) + ((value >> 8) & 0xFF00FF00FF00FFL);
		value = (value & 0xFFFF0000FFFFL) + ((value >> 16) & 0xFFFF0000FFFFL);
		value = (value & 0xFFFFFFFFL) + (value >> 32);
		return (int)value;
	}
	/// <summary>
	/// Reverses the bit order with a multiply-and-mask trick that spreads the bits apart and
	/// gathers them back in reverse, so 0x01 becomes 0x80 and 0x03 becomes 0xC0.
	/// </summary>
	public static byte ReverseBits(byte value)
	{
		return (byte)((((value * 0x802UL) & 0x22110UL) | ((value * 0x8020UL) & 0x88440UL)) * 0x10101UL >> 16);
	}
	public static bool[] ToBitArray(byte value)
	{
		int i = 8;
		bool[] array = new bool[i];
		for (int j = 0; j < array.Length; j++)
		{
			// Element j holds bit j, least significant first, so 5 gives true, false, true and
			// then five falses.
			array[j] = (value & (1 << j)) != 0;
		}
		return array;
	}
	public static int CountLeadingZeros(int value)
	{
		return CountLeadingZeros((uint)value);
	}
	/// <summary>
	/// Counts the zero bits above the highest set bit. For example, 0x10 gives 27, 0x80000000
	/// gives 0, and 0 gives 32.
	/// </summary>
	public static int CountLeadingZeros(uint value)
	{
		uint mask = 2147483648u;
		int count = 0;
		while ((value & mask) == 0 && count < 32)
		{
			mask >>= 1;
			count++;
		}
		return count;
	}
	public static int ExtractLowBits(int value, int bitCount)
	{
		// Keeps the low bitCount bits, so (0xAB, 4) gives 0xB; C# masks int shift counts to five
		// bits, so bitCount must stay below 32.
		return value & ((1 << bitCount) - 1);
	}
	public static ulong RotateRight(ulong value, int shift)
	{
		return (value >> shift) | (value << 64 - shift);
	}
}
internal sealed class BlockDigest2 : ByteWriter3
{
	private int bufferLength;
	private bool hasAbsorbed;
	/// <summary>
	/// Twelve 32-bit words, read as three rows of four; input is XORed into the first 16 bytes and
	/// output is copied from them.
	/// </summary>
	private readonly byte[] state = new byte[48];
	private readonly byte[] buffer = new byte[16];
	private static readonly uint[] RoundConstants = new uint[12]
	{
		88u, 56u, 960u, 208u, 288u, 20u, 96u, 44u, 896u, 240u,
		416u, 18u
	};
	public BlockDigest2()
	{
		Close();
	}
	[SpecialName]
	public string Text()
	{
		return StringTable.cgza(1246038104);
	}
	public int Offset()
	{
		return 32;
	}
	public int Remaining()
	{
		return 16;
	}
	public void WriteByte(byte value)
	{
		// The buffer never rests at 16 bytes: a full block is absorbed and permuted at once, and
		// the count is reset.
		buffer[bufferLength] = value;
		int length = bufferLength + 1;
		bufferLength = length;
		if (length == 16)
		{
			AbsorbBlock(buffer, 0, 16);
			Permute();
			hasAbsorbed = true;
			bufferLength = 0;
		}
	}
	public void Write(byte[] data, int offset, int count)
	{
		ArgumentChecker.efme(data, offset, count, StringTable.cgza(1247082355));
		if (count < 1)
		{
			return;
		}
		// Example: with 10 bytes buffered and count 30, the buffer takes 6 bytes and is absorbed,
		// one 16-byte block is absorbed straight from data, and the last 8 bytes wait in the
		// buffer.
		int free = 16 - bufferLength;
		if (count < free)
		{
			Array.Copy(data, offset, buffer, bufferLength, count);
			bufferLength += count;
			return;
		}
		int consumed = 0;
		if (bufferLength > 0)
		{
			Array.Copy(data, offset, buffer, bufferLength, free);
			consumed += free;
			AbsorbBlock(buffer, 0, 16);
			Permute();
			hasAbsorbed = true;
		}
		while (true)
		{
			int left = count - consumed;
			if (left >= 16)
			{
				AbsorbBlock(data, offset + consumed, 16);
				Permute();
				hasAbsorbed = true;
				consumed += 16;
				continue;
			}
			Array.Copy(data, offset + consumed, buffer, 0, left);
			bufferLength = left;
			break;
		}
	}
	public int ReadBlock(byte[] output, int offset)
	{
		ArgumentChecker.efmf(output, offset, 32, StringTable.cgza(1247080644));
		// A tail, or an empty message, gets a final absorb, which for zero bytes only XORs the pad
		// bit into state[0]. After exactly 16 bytes, that block was already absorbed with its pad,
		// so no extra block is added.
		if (bufferLength > 0 || !hasAbsorbed)
		{
			AbsorbBlock(buffer, 0, bufferLength);
			Permute();
		}
		Array.Copy(state, 0, output, offset, 16);
		// Flipping the low bit of state[0] before the second permutation separates the two output
		// halves.
		state[0] ^= 1;
		Permute();
		Array.Copy(state, 0, output, offset + 16, 16);
		Close();
		return 32;
	}
	public void Close()
	{
		ByteUtil.bxfv(state, 0);
		ByteUtil.bxfv(buffer, 0);
		bufferLength = 0;
		hasAbsorbed = false;
		// Toggling the last state byte sets the starting state. The constructor and ReadBlock both
		// end here, so the instance is ready for a new message.
		state[47] ^= 1;
	}
	private void Permute()
	{
		uint b0, b1, b2, b3;
		uint a0 = ByteWordConverter.bxnm(state, 0);
		uint a1 = ByteWordConverter.bxnm(state, 4);
		uint a2 = ByteWordConverter.bxnm(state, 8);
		uint a3 = ByteWordConverter.bxnm(state, 12);
		b0 = ByteWordConverter.bxnm(state, 16);
		b1 = ByteWordConverter.bxnm(state, 20);
		b2 = ByteWordConverter.bxnm(state, 24);
		b3 = ByteWordConverter.bxnm(state, 28);
		uint c0 = ByteWordConverter.bxnm(state, 32);
		uint c1 = ByteWordConverter.bxnm(state, 36);
		uint c2 = ByteWordConverter.bxnm(state, 40);
		uint c3 = ByteWordConverter.bxnm(state, 44);
		uint round = 0u;
		// Each round XORs every column's parity, rotated by 5 and 14 from the neighbouring column,
		// into all three rows. It then shifts row b by one word, rotates row c by 11 bits and adds
		// a round constant to a0. Next comes the ~y & z step across the rows, and finally row b is
		// rotated 1 bit and row c 8 bits with its word pairs swapped.
		while (round < 12)
		{
			uint p0 = a0 ^ b0 ^ c0;
			uint p1 = a1 ^ b1 ^ c1;
			uint p2 = a2 ^ b2 ^ c2;
			uint p3 = a3 ^ b3 ^ c3;
			uint e0 = BitOperations.RotateLeft(p3, 5) ^ BitOperations.RotateLeft(p3, 14);
			uint e1 = BitOperations.RotateLeft(p0, 5) ^ BitOperations.RotateLeft(p0, 14);
			uint e2 = BitOperations.RotateLeft(p1, 5) ^ BitOperations.RotateLeft(p1, 14);
			uint e3 = BitOperations.RotateLeft(p2, 5) ^ BitOperations.RotateLeft(p2, 14);
			a0 ^= e0;
			b0 ^= e0;
			c0 ^= e0;
			a1 ^= e1;
			b1 ^= e1;
			c1 ^= e1;
			a2 ^= e2;
			b2 ^= e2;
			c2 ^= e2;
			a3 ^= e3;
			b3 ^= e3;
			c3 ^= e3;
			uint x0 = a0;
			uint x1 = a1;
			uint x2 = a2;
			uint x3 = a3;
			uint y0 = b3;
			uint y1 = b0;
			uint y2 = b1;
			uint y3 = b2;
			uint z0 = BitOperations.RotateLeft(c0, 11);
			uint z1 = BitOperations.RotateLeft(c1, 11);
			uint z2 = BitOperations.RotateLeft(c2, 11);
			uint z3 = BitOperations.RotateLeft(c3, 11);
			x0 ^= RoundConstants[round];
			a0 = x0 ^ ((~y0) & z0);
			a1 = x1 ^ ((~y1) & z1);
			a2 = x2 ^ ((~y2) & z2);
			a3 = x3 ^ ((~y3) & z3);
			b0 = y0 ^ ((~z0) & x0);
			b1 = y1 ^ ((~z1) & x1);
			b2 = y2 ^ ((~z2) & x2);
			b3 = y3 ^ ((~z3) & x3);
			z0 ^= ~x0 & y0;
			z1 ^= ~x1 & y1;
			z2 ^= ~x2 & y2;
			z3 ^= ~x3 & y3;
			b0 = BitOperations.RotateLeft(b0, 1);
			b1 = BitOperations.RotateLeft(b1, 1);
			b2 = BitOperations.RotateLeft(b2, 1);
			b3 = BitOperations.RotateLeft(b3, 1);
			c0 = BitOperations.RotateLeft(z2, 8);
			c1 = BitOperations.RotateLeft(z3, 8);
			c2 = BitOperations.RotateLeft(z0, 8);
			c3 = BitOperations.RotateLeft(z1, 8);
			round++;
		}
		ByteWordConverter.bxni(a0, state, 0);
		ByteWordConverter.bxni(a1, state, 4);
		ByteWordConverter.bxni(a2, state, 8);
		ByteWordConverter.bxni(a3, state, 12);
		ByteWordConverter.bxni(b0, state, 16);
		ByteWordConverter.bxni(b1, state, 20);
		ByteWordConverter.bxni(b2, state, 24);
		ByteWordConverter.bxni(b3, state, 28);
		ByteWordConverter.bxni(c0, state, 32);
		ByteWordConverter.bxni(c1, state, 36);
		ByteWordConverter.bxni(c2, state, 40);
		ByteWordConverter.bxni(c3, state, 44);
	}
	private void AbsorbBlock(byte[] data, int offset, int count)
	{
		for (int i = 0; i < count; i++)
		{
			state[i] ^= data[offset++];
		}
		// count is at most 16, so the pad bit lands just after the absorbed bytes, somewhere in
		// state[0..16].
		state[count] ^= 1;
	}
}
