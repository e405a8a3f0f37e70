/*
 * Computes a 16-byte digest over 64-byte blocks. Input arrives as little-endian 32-bit words, and
 * every 16 words go through ProcessBlock, which mixes them in two independent lines of four
 * 16-step rounds and folds both results into the chaining state h0–h3. ProcessLength puts the
 * 64-bit bit count into the last two words of the final block. DoFinal calls dmlm(), writes h0–h3
 * little-endian and then resets, so the instance can be reused. Clone and CopyFrom copy the whole
 * state, including a partly filled block.
 */
using System;

internal sealed class BlockDigest : BlockDigestBase
{
	/// <summary>
	/// Chaining word, carried from one block to the next; Reset sets it back to its initial value.
	/// </summary>
	private int h0;

	private int h1;

	private int h2;

	private int h3;

	/// <summary>
	/// Index of the next free slot in words, 0 to 15 between calls; reaching 16 triggers
	/// ProcessBlock, which sets it back to 0.
	/// </summary>
	private int wordOffset;

	/// <summary>
	/// The block being filled. It is zeroed after each block, so slots not yet written read as
	/// zero.
	/// </summary>
	private int[] words = new int[16];

	public BlockDigest()
	{
		Reset();
	}

	/// <summary>
	/// base(other) copies the base-class state, then CopyState copies the fields of this class.
	/// </summary>
	public BlockDigest(BlockDigest other)
		: base(other)
	{
		CopyState(other);
	}

	/// <summary>
	/// Copies the chaining words, the buffered words and the offset, so the copy continues from the
	/// same point in the message. Array.Copy fills this instance's own buffer instead of sharing
	/// the other one's array.
	/// </summary>
	private void CopyState(BlockDigest other)
	{
		dmlm(other);
		h0 = other.h0;
		h1 = other.h1;
		h2 = other.h2;
		h3 = other.h3;
		Array.Copy(other.words, 0, words, 0, other.words.Length);
		wordOffset = other.wordOffset;
	}

	public override string GetAlgorithmName()
	{
		return StringTable2.Lookup(-2077972720);
	}

	public override int GetDigestSize()
	{
		return 16;
	}

	internal override void ProcessWord(byte[] input, int offset)
	{
		// Reads four bytes at offset, least significant first: bytes 01 02 03 04 give 0x04030201.
		// Storing the 16th word completes a block.
		words[wordOffset++] = (int)EndianBitConverter.ReadUInt32LittleEndianAt(input, offset);
		if (wordOffset == 16)
		{
			ProcessBlock();
		}
	}

	internal override void ProcessLength(long bitLength)
	{
		// Slots 14 and 15 must be free for the length. If more than 14 words are already buffered,
		// that block is processed first, and the length goes into a new, zeroed block.
		if (wordOffset > 14)
		{
			ProcessBlock();
		}
		// The low 32 bits go into word 14 and the high 32 bits into word 15. For example, a
		// bitLength of 512 gives words[14] = 512 and words[15] = 0.
		words[14] = (int)(bitLength & 0xFFFFFFFFu);
		words[15] = (int)(bitLength >> 32);
	}

	/// <summary>
	/// Writes h0..h3 as four little-endian bytes each into output[offset] through output[offset +
	/// 15], so the caller must leave 16 bytes of room. Returns 16, the number of bytes written.
	/// </summary>
	public override int DoFinal(byte[] output, int offset)
	{
		dmlm();
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)h0, output, offset);
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)h1, output, offset + 4);
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)h2, output, offset + 8);
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)h3, output, offset + 12);
		// Resetting after output means the next message starts from the initial state, not from
		// this digest.
		Reset();
		return 16;
	}

	public override void Reset()
	{
		base.Reset();
		h0 = 1732584193;
		h1 = -271733879;
		h2 = -1732584194;
		h3 = 271733878;
		wordOffset = 0;
		for (int i = 0; i != words.Length; i++)
		{
			words[i] = 0;
		}
	}

	/// <summary>
	/// The unsigned shift lets the high bits wrap into the low end. The shift counts passed here
	/// are 5 to 15.
	/// </summary>
	private int RotateLeft(int value, int bits)
	{
		return (value << bits) | (int)((uint)value >> (32 - bits));
	}

	private int F1(int x, int y, int z)
	{
		return x ^ y ^ z;
	}

	/// <summary>
	/// Picks bits of y where x is 1 and bits of z where x is 0.
	/// </summary>
	private int F2(int x, int y, int z)
	{
		return (x & y) | (~x & z);
	}

	private int F3(int x, int y, int z)
	{
		return (x | ~y) ^ z;
	}

	private int F4(int x, int y, int z)
	{
		// Picks bits of x where z is 1 and bits of y where z is 0. For example, x = 1100, y =
		// 1010, z = 0110 gives 0100 | 1000 = 1100.
		return (x & z) | (y & ~z);
	}

	/// <summary>
	/// Each step adds the round function, one message word and the round's constant to a, then
	/// rotates. It relies on int addition wrapping modulo 2^32, as it does in an unchecked context.
	/// </summary>
	private int LeftRound1(int a, int b, int c, int d, int x, int s)
	{
		return RotateLeft(a + F1(b, c, d) + x, s);
	}

	private int LeftRound2(int a, int b, int c, int d, int x, int s)
	{
		return RotateLeft(a + F2(b, c, d) + x + 1518500249, s);
	}

	private int LeftRound3(int a, int b, int c, int d, int x, int s)
	{
		return RotateLeft(a + F3(b, c, d) + x + 1859775393, s);
	}

	private int LeftRound4(int a, int b, int c, int d, int x, int s)
	{
		return RotateLeft(a + F4(b, c, d) + x + -1894007588, s);
	}

	/// <summary>
	/// The right line uses the round functions in reverse order: RightRound4 uses F1 and
	/// RightRound1 uses F4, each with its own constant.
	/// </summary>
	private int RightRound4(int a, int b, int c, int d, int x, int s)
	{
		return RotateLeft(a + F1(b, c, d) + x, s);
	}

	private int RightRound3(int a, int b, int c, int d, int x, int s)
	{
		return RotateLeft(a + F2(b, c, d) + x + 1836072691, s);
	}

	private int RightRound2(int a, int b, int c, int d, int x, int s)
	{
		return RotateLeft(a + F3(b, c, d) + x + 1548603684, s);
	}

	private int RightRound1(int a, int b, int c, int d, int x, int s)
	{
		return RotateLeft(a + F4(b, c, d) + x + 1352829926, s);
	}

	/// <summary>
	/// Both lines start from the same four chaining words but read the message words in different
	/// orders and with different shifts. Only the sums at the end join them.
	/// </summary>
	internal override void ProcessBlock()
	{
		int a1 = h0;
		int a2 = a1;
		int b1 = h1;
		int b2 = b1;
		int c1 = h2;
		int c2 = c1;
		int d1 = h3;
		int d2 = d1;
		a1 = LeftRound1(a1, b1, c1, d1, words[0], 11);
		d1 = LeftRound1(d1, a1, b1, c1, words[1], 14);
		c1 = LeftRound1(c1, d1, a1, b1, words[2], 15);
		b1 = LeftRound1(b1, c1, d1, a1, words[3], 12);
		a1 = LeftRound1(a1, b1, c1, d1, words[4], 5);
		d1 = LeftRound1(d1, a1, b1, c1, words[5], 8);
		c1 = LeftRound1(c1, d1, a1, b1, words[6], 7);
		b1 = LeftRound1(b1, c1, d1, a1, words[7], 9);
		a1 = LeftRound1(a1, b1, c1, d1, words[8], 11);
		d1 = LeftRound1(d1, a1, b1, c1, words[9], 13);
		c1 = LeftRound1(c1, d1, a1, b1, words[10], 14);
		b1 = LeftRound1(b1, c1, d1, a1, words[11], 15);
		a1 = LeftRound1(a1, b1, c1, d1, words[12], 6);
		d1 = LeftRound1(d1, a1, b1, c1, words[13], 7);
		c1 = LeftRound1(c1, d1, a1, b1, words[14], 9);
		b1 = LeftRound1(b1, c1, d1, a1, words[15], 8);
		a1 = LeftRound2(a1, b1, c1, d1, words[7], 7);
		d1 = LeftRound2(d1, a1, b1, c1, words[4], 6);
		c1 = LeftRound2(c1, d1, a1, b1, words[13], 8);
		b1 = LeftRound2(b1, c1, d1, a1, words[1], 13);
		a1 = LeftRound2(a1, b1, c1, d1, words[10], 11);
		d1 = LeftRound2(d1, a1, b1, c1, words[6], 9);
		c1 = LeftRound2(c1, d1, a1, b1, words[15], 7);
		b1 = LeftRound2(b1, c1, d1, a1, words[3], 15);
		a1 = LeftRound2(a1, b1, c1, d1, words[12], 7);
		d1 = LeftRound2(d1, a1, b1, c1, words[0], 12);
		c1 = LeftRound2(c1, d1, a1, b1, words[9], 15);
		b1 = LeftRound2(b1, c1, d1, a1, words[5], 9);
		a1 = LeftRound2(a1, b1, c1, d1, words[2], 11);
		d1 = LeftRound2(d1, a1, b1, c1, words[14], 7);
		c1 = LeftRound2(c1, d1, a1, b1, words[11], 13);
		b1 = LeftRound2(b1, c1, d1, a1, words[8], 12);
		a1 = LeftRound3(a1, b1, c1, d1, words[3], 11);
		d1 = LeftRound3(d1, a1, b1, c1, words[10], 13);
		c1 = LeftRound3(c1, d1, a1, b1, words[14], 6);
		b1 = LeftRound3(b1, c1, d1, a1, words[4], 7);
		a1 = LeftRound3(a1, b1, c1, d1, words[9], 14);
		d1 = LeftRound3(d1, a1, b1, c1, words[15], 9);
		c1 = LeftRound3(c1, d1, a1, b1, words[8], 13);
		b1 = LeftRound3(b1, c1, d1, a1, words[1], 15);
		a1 = LeftRound3(a1, b1, c1, d1, words[2], 14);
		d1 = LeftRound3(d1, a1, b1, c1, words[7], 8);
		c1 = LeftRound3(c1, d1, a1, b1, words[0], 13);
		b1 = LeftRound3(b1, c1, d1, a1, words[6], 6);
		a1 = LeftRound3(a1, b1, c1, d1, words[13], 5);
		d1 = LeftRound3(d1, a1, b1, c1, words[11], 12);
		c1 = LeftRound3(c1, d1, a1, b1, words[5], 7);
		b1 = LeftRound3(b1, c1, d1, a1, words[12], 5);
		a1 = LeftRound4(a1, b1, c1, d1, words[1], 11);
		d1 = LeftRound4(d1, a1, b1, c1, words[9], 12);
		c1 = LeftRound4(c1, d1, a1, b1, words[11], 14);
		b1 = LeftRound4(b1, c1, d1, a1, words[10], 15);
		a1 = LeftRound4(a1, b1, c1, d1, words[0], 14);
		d1 = LeftRound4(d1, a1, b1, c1, words[8], 15);
		c1 = LeftRound4(c1, d1, a1, b1, words[12], 9);
		b1 = LeftRound4(b1, c1, d1, a1, words[4], 8);
		a1 = LeftRound4(a1, b1, c1, d1, words[13], 9);
		d1 = LeftRound4(d1, a1, b1, c1, words[3], 14);
		c1 = LeftRound4(c1, d1, a1, b1, words[7], 5);
		b1 = LeftRound4(b1, c1, d1, a1, words[15], 6);
		a1 = LeftRound4(a1, b1, c1, d1, words[14], 8);
		d1 = LeftRound4(d1, a1, b1, c1, words[5], 6);
		c1 = LeftRound4(c1, d1, a1, b1, words[6], 5);
		b1 = LeftRound4(b1, c1, d1, a1, words[2], 12);
		a2 = RightRound1(a2, b2, c2, d2, words[5], 8);
		d2 = RightRound1(d2, a2, b2, c2, words[14], 9);
		c2 = RightRound1(c2, d2, a2, b2, words[7], 9);
		b2 = RightRound1(b2, c2, d2, a2, words[0], 11);
		a2 = RightRound1(a2, b2, c2, d2, words[9], 13);
		d2 = RightRound1(d2, a2, b2, c2, words[2], 15);
		c2 = RightRound1(c2, d2, a2, b2, words[11], 15);
		b2 = RightRound1(b2, c2, d2, a2, words[4], 5);
		a2 = RightRound1(a2, b2, c2, d2, words[13], 7);
		d2 = RightRound1(d2, a2, b2, c2, words[6], 7);
		c2 = RightRound1(c2, d2, a2, b2, words[15], 8);
		b2 = RightRound1(b2, c2, d2, a2, words[8], 11);
		a2 = RightRound1(a2, b2, c2, d2, words[1], 14);
		d2 = RightRound1(d2, a2, b2, c2, words[10], 14);
		c2 = RightRound1(c2, d2, a2, b2, words[3], 12);
		b2 = RightRound1(b2, c2, d2, a2, words[12], 6);
		a2 = RightRound2(a2, b2, c2, d2, words[6], 9);
		d2 = RightRound2(d2, a2, b2, c2, words[11], 13);
		c2 = RightRound2(c2, d2, a2, b2, words[3], 15);
		b2 = RightRound2(b2, c2, d2, a2, words[7], 7);
		a2 = RightRound2(a2, b2, c2, d2, words[0], 12);
		d2 = RightRound2(d2, a2, b2, c2, words[13], 8);
		c2 = RightRound2(c2, d2, a2, b2, words[5], 9);
		b2 = RightRound2(b2, c2, d2, a2, words[10], 11);
		a2 = RightRound2(a2, b2, c2, d2, words[14], 7);
		d2 = RightRound2(d2, a2, b2, c2, words[15], 7);
		c2 = RightRound2(c2, d2, a2, b2, words[8], 12);
		b2 = RightRound2(b2, c2, d2, a2, words[12], 7);
		a2 = RightRound2(a2, b2, c2, d2, words[4], 6);
		d2 = RightRound2(d2, a2, b2, c2, words[9], 15);
		c2 = RightRound2(c2, d2, a2, b2, words[1], 13);
		b2 = RightRound2(b2, c2, d2, a2, words[2], 11);
		a2 = RightRound3(a2, b2, c2, d2, words[15], 9);
		d2 = RightRound3(d2, a2, b2, c2, words[5], 7);
		c2 = RightRound3(c2, d2, a2, b2, words[1], 15);
		b2 = RightRound3(b2, c2, d2, a2, words[3], 11);
		a2 = RightRound3(a2, b2, c2, d2, words[7], 8);
		d2 = RightRound3(d2, a2, b2, c2, words[14], 6);
		c2 = RightRound3(c2, d2, a2, b2, words[6], 6);
		b2 = RightRound3(b2, c2, d2, a2, words[9], 14);
		a2 = RightRound3(a2, b2, c2, d2, words[11], 12);
		d2 = RightRound3(d2, a2, b2, c2, words[8], 13);
		c2 = RightRound3(c2, d2, a2, b2, words[12], 5);
		b2 = RightRound3(b2, c2, d2, a2, words[2], 14);
		a2 = RightRound3(a2, b2, c2, d2, words[10], 13);
		d2 = RightRound3(d2, a2, b2, c2, words[0], 13);
		c2 = RightRound3(c2, d2, a2, b2, words[4], 7);
		b2 = RightRound3(b2, c2, d2, a2, words[13], 5);
		a2 = RightRound4(a2, b2, c2, d2, words[8], 15);
		d2 = RightRound4(d2, a2, b2, c2, words[6], 5);
		c2 = RightRound4(c2, d2, a2, b2, words[4], 8);
		b2 = RightRound4(b2, c2, d2, a2, words[1], 11);
		a2 = RightRound4(a2, b2, c2, d2, words[3], 14);
		d2 = RightRound4(d2, a2, b2, c2, words[11], 14);
		c2 = RightRound4(c2, d2, a2, b2, words[15], 6);
		b2 = RightRound4(b2, c2, d2, a2, words[0], 14);
		a2 = RightRound4(a2, b2, c2, d2, words[5], 6);
		d2 = RightRound4(d2, a2, b2, c2, words[12], 9);
		c2 = RightRound4(c2, d2, a2, b2, words[2], 12);
		b2 = RightRound4(b2, c2, d2, a2, words[13], 9);
		a2 = RightRound4(a2, b2, c2, d2, words[9], 12);
		d2 = RightRound4(d2, a2, b2, c2, words[7], 5);
		c2 = RightRound4(c2, d2, a2, b2, words[10], 15);
		b2 = RightRound4(b2, c2, d2, a2, words[14], 8);
		d2 += c1 + h1;
		h1 = h2 + d1 + a2;
		h2 = h3 + a1 + b2;
		h3 = h0 + b1 + c2;
		h0 = d2;
		// Clears the buffer so the next block, including one that ProcessLength fills only partly,
		// starts from zeros.
		wordOffset = 0;
		for (int i = 0; i != words.Length; i++)
		{
			words[i] = 0;
		}
	}

	public override INodeCloner Clone()
	{
		return new BlockDigest(this);
	}

	public override void CopyFrom(INodeCloner other)
	{
		// The cast throws InvalidCastException if other is not a BlockDigest.
		BlockDigest source = (BlockDigest)(object)other;
		CopyState(source);
	}
}
