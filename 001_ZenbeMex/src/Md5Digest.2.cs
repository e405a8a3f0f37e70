/*
 * Computes a 16-byte digest over 32-bit little-endian words. UpdateWord collects words into a
 * 16-word block, and ProcessBlock mixes each full block into four state words through three rounds
 * of sixteen steps. AppendLength places the 64-bit bit length in the last two words of the block.
 * UpdateWord, AppendLength and ProcessBlock override hooks of BlockDigestBase. DoFinal calls
 * Finish, writes the state words in little-endian order and resets for reuse. Clone and
 * RestoreState copy the whole state, including a partly filled block, so a running digest can be
 * forked or rewound.
 */
using System;

/// <summary>
/// Message digest working on 64-byte blocks and producing a 16-byte result.
/// </summary>
internal sealed class Md5Digest : BlockDigestBase
{
	private const int DigestSize = 16;

	/// <summary>
	/// Third-round start indices. Each index i visits words i, i+8, i+4, i+12, so the order 0,2,1,3
	/// visits 0,8,4,12,2,10,6,14,1,9,5,13,3,11,7,15.
	/// </summary>
	private static readonly int[] gThirdRoundOrder = { 0, 2, 1, 3 };

	/// <summary>
	/// The four chaining words that form the 16-byte result after DoFinal.
	/// </summary>
	private int mA;
	private int mB;
	private int mC;
	private int mD;
	/// <summary>
	/// Number of words already stored in mBuffer, from 0 to 16; it returns to 0 after each
	/// processed block.
	/// </summary>
	private int mBufferOffset;
	private int[] mBuffer = new int[16];

	public Md5Digest()
	{
		Reset();
	}

	public Md5Digest(Md5Digest source) : base(source)
	{
		CopyState(source);
	}

	/// <summary>
	/// Shared by the copy constructor and RestoreState. The base state is copied first, then the
	/// chaining words, the partial block and its fill count.
	/// </summary>
	private void CopyState(Md5Digest source)
	{
		CopyFrom(source);
		mA = source.mA;
		mB = source.mB;
		mC = source.mC;
		mD = source.mD;
		Array.Copy(source.mBuffer, 0, mBuffer, 0, source.mBuffer.Length);
		mBufferOffset = source.mBufferOffset;
	}

	public override string AlgorithmName => StringTable2.Lookup(-2076676784);

	public override int DigestLength()
	{
		return DigestSize;
	}

	internal override void UpdateWord(byte[] input, int offset)
	{
		// Four input bytes form one word, read little-endian from offset; the caller supplies byte
		// positions in steps of four.
		mBuffer[mBufferOffset++] = (int)EndianBitConverter.ReadUInt32LittleEndianAt(input, offset);
		if (mBufferOffset == 16)
			ProcessBlock();
	}

	internal override void AppendLength(long bitLength)
	{
		// The length needs words 14 and 15 free. With 15 or 16 words already stored, the current
		// block is processed first and the length goes into a fresh zeroed block.
		if (mBufferOffset > 14)
			ProcessBlock();

		// The low 32 bits go into word 14 and the high 32 bits into word 15.
		mBuffer[14] = (int)(bitLength & 0xffffffffL);
		mBuffer[15] = (int)(bitLength >> 32);
	}

	public override int DoFinal(byte[] output, int offset)
	{
		Finish();

		// The output must have 16 bytes from offset; state words A, B, C and D fill bytes 0–3,
		// 4–7, 8–11 and 12–15.
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)mA, output, offset);
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)mB, output, offset + 4);
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)mC, output, offset + 8);
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)mD, output, offset + 12);

		// Resetting after output lets the same instance start a new digest without further calls.
		Reset();
		return DigestSize;
	}

	public override void Reset()
	{
		base.Reset();

		mA = 0x67452301;
		// The unchecked casts are needed because these starting values exceed int.MaxValue.
		mB = unchecked((int)0xEFCDAB89);
		mC = unchecked((int)0x98BADCFE);
		mD = 0x10325476;

		mBufferOffset = 0;
		for (int i = 0; i != mBuffer.Length; i++)
			mBuffer[i] = 0;
	}

	private int Select(int x, int y, int z)
	{
		return x & y | ~x & z;
	}

	private int Majority(int x, int y, int z)
	{
		return x & y | x & z | y & z;
	}

	private int Parity(int x, int y, int z)
	{
		return x ^ y ^ z;
	}

	/// <summary>
	/// Works on local copies of the state and adds them back at the end. All additions rely on int
	/// arithmetic wrapping modulo 2^32, as in C#'s default unchecked context.
	/// </summary>
	internal override void ProcessBlock()
	{
		int a = mA;
		int b = mB;
		int c = mC;
		int d = mD;

		// Round 1: words in order.
		for (int i = 0; i < 16; i += 4)
		{
			// Each pass takes four consecutive words, and the four state words are updated in the
			// order a, d, c, b with rotations 3, 7, 11 and 19.
			a = BitOperations.RotateLeft(a + Select(b, c, d) + mBuffer[i], 3);
			d = BitOperations.RotateLeft(d + Select(a, b, c) + mBuffer[i + 1], 7);
			c = BitOperations.RotateLeft(c + Select(d, a, b) + mBuffer[i + 2], 11);
			b = BitOperations.RotateLeft(b + Select(c, d, a) + mBuffer[i + 3], 19);
		}

		// Round 2: words by columns.
		for (int i = 0; i < 4; i++)
		{
			// Pass i takes words i, i+4, i+8 and i+12, so pass 0 uses 0, 4, 8 and 12.
			a = BitOperations.RotateLeft(a + Majority(b, c, d) + mBuffer[i] + 0x5A827999, 3);
			d = BitOperations.RotateLeft(d + Majority(a, b, c) + mBuffer[i + 4] + 0x5A827999, 5);
			c = BitOperations.RotateLeft(c + Majority(d, a, b) + mBuffer[i + 8] + 0x5A827999, 9);
			b = BitOperations.RotateLeft(b + Majority(c, d, a) + mBuffer[i + 12] + 0x5A827999, 13);
		}

		// Round 3.
		foreach (int i in gThirdRoundOrder)
		{
			a = BitOperations.RotateLeft(a + Parity(b, c, d) + mBuffer[i] + 0x6ED9EBA1, 3);
			d = BitOperations.RotateLeft(d + Parity(a, b, c) + mBuffer[i + 8] + 0x6ED9EBA1, 9);
			c = BitOperations.RotateLeft(c + Parity(d, a, b) + mBuffer[i + 4] + 0x6ED9EBA1, 11);
			b = BitOperations.RotateLeft(b + Parity(c, d, a) + mBuffer[i + 12] + 0x6ED9EBA1, 15);
		}

		// The round results are added to the chaining words instead of replacing them.
		mA += a;
		mB += b;
		mC += c;
		mD += d;

		// The block is cleared so the next block starts with zeros in any word that is not
		// written.
		mBufferOffset = 0;
		for (int i = 0; i != mBuffer.Length; i++)
			mBuffer[i] = 0;
	}

	public override INodeCloner Clone()
	{
		return new Md5Digest(this);
	}

	public override void RestoreState(INodeCloner other)
	{
		CopyState((Md5Digest)other);
	}
}
