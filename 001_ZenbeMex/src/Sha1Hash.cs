/*
 * Computes SHA-1 digests. ProcessBlock takes one 32-bit word from buff per call and compresses
 * once 16 are buffered. ProcessLength puts the 64-bit length in words 14 and 15, and ReadBlock
 * pads, writes the five state words as 20 bytes, then resets. Clone and CopyFrom copy the full
 * state, so a partial hash can be forked.
 */
using System;

internal sealed class Sha1Hash : BlockHasher
{
	private uint h1;

	private uint h2;

	private uint h3;

	private uint h4;

	private uint h5;

	/// <summary>
	/// Message schedule: slots 0-15 hold input words, and slots 16-79 are expanded from them during
	/// compression.
	/// </summary>
	private uint[] words = new uint[80];

	/// <summary>
	/// Number of input words buffered in words; it stays between 0 and 15 between calls.
	/// </summary>
	private int wordOffset;

	public Sha1Hash()
	{
		// Close loads the standard SHA-1 initial state, so a new instance is ready to hash.
		Close();
	}

	public Sha1Hash(Sha1Hash commonContext)
		: base(commonContext)
	{
		this.CopyState(commonContext);
	}

	private void CopyState(Sha1Hash mDContext)
	{
		CopyStateFrom(mDContext);
		h1 = mDContext.h1;
		h2 = mDContext.h2;
		h3 = mDContext.h3;
		h4 = mDContext.h4;
		h5 = mDContext.h5;
		Array.Copy(mDContext.words, 0, words, 0, mDContext.words.Length);
		wordOffset = mDContext.wordOffset;
	}

	public override string Text()
	{
		return StringTable.cgza(1247363162);
	}

	public override int Offset()
	{
		return 20;
	}

	internal override void ProcessBlock(byte[] buff, int offset)
	{
		words[wordOffset] = ByteWordConverter.bxnk(buff, offset);
		int num = this.wordOffset + 1;
		wordOffset = num;
		if (num == 16)
		{
			this.ProcessFinalBlock();
		}
	}

	internal override void ProcessLength(long msgLength)
	{
		// Words 14 and 15 must hold the length, so with 15 words buffered the block is compressed
		// first and the length goes into the cleared next block.
		if (wordOffset > 14)
		{
			this.ProcessFinalBlock();
		}
		// The high 32 bits go in word 14 and the low 32 in word 15; for example, a length of 448
		// gives 0 and 448.
		words[14] = (uint)(msgLength >> 32);
		words[15] = (uint)msgLength;
	}

	public override int ReadBlock(byte[] buf, int len)
	{
		// len is the byte offset into buf; the 20 bytes from there are overwritten.
		Pad();
		ByteWordConverter.bxnj(h1, buf, len);
		ByteWordConverter.bxnj(h2, buf, len + 4);
		ByteWordConverter.bxnj(h3, buf, len + 8);
		ByteWordConverter.bxnj(h4, buf, len + 12);
		ByteWordConverter.bxnj(h5, buf, len + 16);
		this.Close();
		return 20;
	}

	public override void Close()
	{
		base.Close();
		h1 = 1732584193u;
		h2 = 4023233417u;
		h3 = 2562383102u;
		h4 = 271733878u;
		h5 = 3285377520u;
		wordOffset = 0;
		Array.Clear(words, 0, words.Length);
	}

	private static uint Choose(uint bcdA, uint bcdB, uint bcdC)
	{
		// Takes each bit from bcdB where bcdA has a 1 and from bcdC where it has a 0.
		return (bcdA & bcdB) | (~bcdA & bcdC);
	}

	private static uint Parity(uint bcdA, uint bcdB, uint bcdC)
	{
		return bcdA ^ bcdB ^ bcdC;
	}

	private static uint Majority(uint bcdA, uint bcdB, uint bcdC)
	{
		// A result bit is 1 when at least two of the three input bits are 1.
		return (bcdA & bcdB) | (bcdA & bcdC) | (bcdB & bcdC);
	}

	internal override void ProcessFinalBlock()
	{
		// Expands 16 input words to 80, each the XOR of four earlier words rotated left by 1.
		for (int i = 16; i < 80; i++)
		{
			uint num = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
			words[i] = (num << 1) | (num >> 31);
		}
		uint num2 = h1;
		uint num3 = h2;
		uint num4 = h3;
		uint num5 = h4;
		uint num6 = h5;
		// Index into words, running from 0 to 79 across four rounds of 20 steps each.
		int num7 = 0;
		// Each pass runs five steps that rotate the roles of num2..num6 instead of moving values,
		// so the unrolled pattern must stay exactly as written.
		for (int j = 0; j < 4; j++)
		{
			num6 += ((num2 << 5) | (num2 >> 27)) + Sha1Hash.Choose(num3, num4, num5) + words[num7++] + 1518500249;
			num3 = (num3 << 30) | (num3 >> 2);
			num5 += ((num6 << 5) | (num6 >> 27)) + Sha1Hash.Choose(num2, num3, num4) + words[num7++] + 1518500249;
			num2 = (num2 << 30) | (num2 >> 2);
			num4 += ((num5 << 5) | (num5 >> 27)) + Sha1Hash.Choose(num6, num2, num3) + words[num7++] + 1518500249;
			num6 = (num6 << 30) | (num6 >> 2);
			num3 += ((num4 << 5) | (num4 >> 27)) + Sha1Hash.Choose(num5, num6, num2) + words[num7++] + 1518500249;
			num5 = (num5 << 30) | (num5 >> 2);
			num2 += ((num3 << 5) | (num3 >> 27)) + Sha1Hash.Choose(num4, num5, num6) + words[num7++] + 1518500249;
			num4 = (num4 << 30) | (num4 >> 2);
		}
		for (int k = 0; k < 4; k++)
		{
			num6 += ((num2 << 5) | (num2 >> 27)) + Sha1Hash.Parity(num3, num4, num5) + words[num7++] + 1859775393;
			num3 = (num3 << 30) | (num3 >> 2);
			num5 += ((num6 << 5) | (num6 >> 27)) + Sha1Hash.Parity(num2, num3, num4) + words[num7++] + 1859775393;
			num2 = (num2 << 30) | (num2 >> 2);
			num4 += ((num5 << 5) | (num5 >> 27)) + Sha1Hash.Parity(num6, num2, num3) + words[num7++] + 1859775393;
			num6 = (num6 << 30) | (num6 >> 2);
			num3 += ((num4 << 5) | (num4 >> 27)) + Sha1Hash.Parity(num5, num6, num2) + words[num7++] + 1859775393;
			num5 = (num5 << 30) | (num5 >> 2);
			num2 += ((num3 << 5) | (num3 >> 27)) + Sha1Hash.Parity(num4, num5, num6) + words[num7++] + 1859775393;
			num4 = (num4 << 30) | (num4 >> 2);
		}
		for (int l = 0; l < 4; l++)
		{
			num6 += ((num2 << 5) | (num2 >> 27)) + Sha1Hash.Majority(num3, num4, num5) + words[num7++] + 2400959708u;
			num3 = (num3 << 30) | (num3 >> 2);
			num5 += ((num6 << 5) | (num6 >> 27)) + Sha1Hash.Majority(num2, num3, num4) + words[num7++] + 2400959708u;
			num2 = (num2 << 30) | (num2 >> 2);
			num4 += ((num5 << 5) | (num5 >> 27)) + Sha1Hash.Majority(num6, num2, num3) + words[num7++] + 2400959708u;
			num6 = (num6 << 30) | (num6 >> 2);
			num3 += ((num4 << 5) | (num4 >> 27)) + Sha1Hash.Majority(num5, num6, num2) + words[num7++] + 2400959708u;
			num5 = (num5 << 30) | (num5 >> 2);
			num2 += ((num3 << 5) | (num3 >> 27)) + Sha1Hash.Majority(num4, num5, num6) + words[num7++] + 2400959708u;
			num4 = (num4 << 30) | (num4 >> 2);
		}
		for (int m = 0; m < 4; m++)
		{
			num6 += ((num2 << 5) | (num2 >> 27)) + Sha1Hash.Parity(num3, num4, num5) + words[num7++] + 3395469782u;
			num3 = (num3 << 30) | (num3 >> 2);
			num5 += ((num6 << 5) | (num6 >> 27)) + Sha1Hash.Parity(num2, num3, num4) + words[num7++] + 3395469782u;
			num2 = (num2 << 30) | (num2 >> 2);
			num4 += ((num5 << 5) | (num5 >> 27)) + Sha1Hash.Parity(num6, num2, num3) + words[num7++] + 3395469782u;
			num6 = (num6 << 30) | (num6 >> 2);
			num3 += ((num4 << 5) | (num4 >> 27)) + Sha1Hash.Parity(num5, num6, num2) + words[num7++] + 3395469782u;
			num5 = (num5 << 30) | (num5 >> 2);
			num2 += ((num3 << 5) | (num3 >> 27)) + Sha1Hash.Parity(num4, num5, num6) + words[num7++] + 3395469782u;
			num4 = (num4 << 30) | (num4 >> 2);
		}
		// Adds this block's result into the running state, modulo 2^32 by uint wraparound.
		h1 += num2;
		h2 += num3;
		h3 += num4;
		h4 += num5;
		h5 += num6;
		wordOffset = 0;
		// Only the input slots are cleared; slots 16-79 are rebuilt on the next compression.
		Array.Clear(words, 0, 16);
	}

	public override IChainable Clone()
	{
		return new Sha1Hash(this);
	}

	public override void CopyFrom(IChainable state)
	{
		Sha1Hash d = (Sha1Hash)state;
		this.CopyState(d);
	}
}
