/*
 * Computes a SHA-224 digest over BlockDigestBase: ProcessBlock takes one 32-bit word per call into
 * a 16-word schedule and runs Complete when it fills, ProcessLength puts the 64-bit bit count into
 * words 14 and 15, and CopyTo pads via PadMessage, writes 28 bytes and resets. Complete expands
 * the schedule, runs 64 rounds and adds the result into the eight state words. The copy
 * constructor, GetNext and SetNext clone all state, a half-filled block included, so a running
 * digest can be forked.
 */
using System;

internal sealed class Sha224Digest : BlockDigestBase
{
	private uint state0;

	private uint state1;

	private uint state2;

	private uint state3;

	private uint state4;

	private uint state5;

	private uint state6;

	private uint state7;

	/// <summary>
	/// Count of block words filled so far; reaching 16 triggers Complete.
	/// </summary>
	private int wordOffset;

	/// <summary>
	/// Words 0 to 15 hold the block; Complete expands 16 to 63 from them.
	/// </summary>
	private uint[] schedule = new uint[64];

	internal static readonly uint[] RoundConstants;

	public Sha224Digest()
	{
		Flush();
	}

	public Sha224Digest(Sha224Digest other) : base(other)
	{
		this.CopyState(other);
	}

	private void CopyState(Sha224Digest other)
	{
		CopyFrom(other);
		this.state0 = other.state0;
		this.state1 = other.state1;
		this.state2 = other.state2;
		this.state3 = other.state3;
		this.state4 = other.state4;
		this.state5 = other.state5;
		this.state6 = other.state6;
		this.state7 = other.state7;
		global::System.Array.Copy(other.schedule, 0, this.schedule, 0, other.schedule.Length);
		this.wordOffset = other.wordOffset;
	}

	public override string Description()
	{
		return StringPool.Lookup(-188288879);
	}

	public override int Length()
	{
		return 28;
	}

	internal override void ProcessBlock(byte[] input, int inOffset)
	{
		this.schedule[this.wordOffset++] = (uint)ArrayUtil.bgqz(input, inOffset);
		if (this.wordOffset == 16)
		{
			Complete();
		}
	}

	internal override void ProcessLength(long bitLength)
	{
		// With 15 words filled, word 14 is already taken, so this block is compressed first and
		// the length goes into the next, cleared one.
		if (this.wordOffset > 14)
		{
			Complete();
		}
		this.schedule[14] = (uint)((ulong)bitLength >> 32);
		this.schedule[15] = (uint)bitLength;
	}

	public override int CopyTo(byte[] output, int outOffset)
	{
		this.PadMessage();
		// Only state0 to state6 are written, four bytes apiece; state7 is dropped, truncating the
		// state to 224 bits.
		ArrayUtil.bgqy(this.state0, output, outOffset);
		ArrayUtil.bgqy(this.state1, output, outOffset + 4);
		ArrayUtil.bgqy(this.state2, output, outOffset + 8);
		ArrayUtil.bgqy(this.state3, output, outOffset + 12);
		ArrayUtil.bgqy(this.state4, output, outOffset + 16);
		ArrayUtil.bgqy(this.state5, output, outOffset + 20);
		ArrayUtil.bgqy(this.state6, output, outOffset + 24);
		// Resetting after output leaves the instance ready for a new message.
		this.Flush();
		return 28;
	}

	public override void Flush()
	{
		base.Flush();
		this.state0 = 3238371032u;
		this.state1 = 914150663u;
		this.state2 = 812702999u;
		this.state3 = 4144912697u;
		this.state4 = 4290775857u;
		this.state5 = 1750603025u;
		this.state6 = 1694076839u;
		this.state7 = 3204075428u;
		this.wordOffset = 0;
		global::System.Array.Clear(this.schedule, 0, this.schedule.Length);
	}

	internal override void Complete()
	{
		int index;
		for (index = 16; index <= 63; index++)
		{
			// Each expanded word is SmallSigma1(W[t-2]) + W[t-7] + SmallSigma0(W[t-15]) + W[t-16],
			// wrapping modulo 2^32 as uint addition.
			this.schedule[index] = SmallSigma1(this.schedule[index - 2]) + this.schedule[index - 7] + SmallSigma0(this.schedule[index - 15]) + this.schedule[index - 16];
		}
		uint workA = this.state0;
		uint workB = this.state1;
		uint workC = this.state2;
		uint workD = this.state3;
		uint workE = this.state4;
		uint workF = this.state5;
		uint workG = this.state6;
		uint workH = this.state7;
		index = 0;
		// Eight passes of eight unrolled rounds give 64; instead of shifting eight variables each
		// round, the roles rotate through the names, so after eight rounds each is back in its
		// starting role.
		for (int i = 0; i < 8; i++)
		{
			workH += Sigma1(workE) + Ch(workE, workF, workG) + RoundConstants[index] + this.schedule[index];
			workD += workH;
			workH += Sigma0(workA) + Maj(workA, workB, workC);
			index++;
			workG += Sigma1(workD) + Ch(workD, workE, workF) + RoundConstants[index] + this.schedule[index];
			workC += workG;
			workG += Sigma0(workH) + Maj(workH, workA, workB);
			index++;
			workF += Sigma1(workC) + Ch(workC, workD, workE) + RoundConstants[index] + this.schedule[index];
			workB += workF;
			workF += Sigma0(workG) + Maj(workG, workH, workA);
			index++;
			workE += Sigma1(workB) + Ch(workB, workC, workD) + RoundConstants[index] + this.schedule[index];
			workA += workE;
			workE += Sigma0(workF) + Maj(workF, workG, workH);
			index++;
			workD += Sigma1(workA) + Ch(workA, workB, workC) + RoundConstants[index] + this.schedule[index];
			workH += workD;
			workD += Sigma0(workE) + Maj(workE, workF, workG);
			index++;
			workC += Sigma1(workH) + Ch(workH, workA, workB) + RoundConstants[index] + this.schedule[index];
			workG += workC;
			workC += Sigma0(workD) + Maj(workD, workE, workF);
			index++;
			workB += Sigma1(workG) + Ch(workG, workH, workA) + RoundConstants[index] + this.schedule[index];
			workF += workB;
			workB += Sigma0(workC) + Maj(workC, workD, workE);
			index++;
			workA += Sigma1(workF) + Ch(workF, workG, workH) + RoundConstants[index] + this.schedule[index];
			workE += workA;
			workA += Sigma0(workB) + Maj(workB, workC, workD);
			index++;
		}
		this.state0 += workA;
		this.state1 += workB;
		this.state2 += workC;
		this.state3 += workD;
		this.state4 += workE;
		this.state5 += workF;
		this.state6 += workG;
		this.state7 += workH;
		this.wordOffset = 0;
		// Only words 0 to 15 need clearing, since 16 to 63 are recomputed from them; words of the
		// next block left unfilled, such as those before the length from ProcessLength, then read
		// as zero.
		global::System.Array.Clear(this.schedule, 0, 16);
	}

	private static uint Ch(uint x, uint y, uint z)
	{
		// Takes each bit from y where x is set and from z where it is clear.
		return (x & y) ^ (~x & z);
	}

	private static uint Maj(uint x, uint y, uint z)
	{
		// Each result bit is the majority of the three input bits.
		return (x & y) ^ (x & z) ^ (y & z);
	}

	private static uint Sigma0(uint x)
	{
		// Each shift pair, summing to 32, is a right rotation, here by 2, 13 and 22.
		return (x >> 2 | x << 30) ^ (x >> 13 | x << 19) ^ (x >> 22 | x << 10);
	}

	private static uint Sigma1(uint x)
	{
		return (x >> 6 | x << 26) ^ (x >> 11 | x << 21) ^ (x >> 25 | x << 7);
	}

	private static uint SmallSigma0(uint x)
	{
		// The last term is a plain shift, not a rotation, as in SmallSigma1.
		return (x >> 7 | x << 25) ^ (x >> 18 | x << 14) ^ x >> 3;
	}

	private static uint SmallSigma1(uint x)
	{
		return (x >> 17 | x << 15) ^ (x >> 19 | x << 13) ^ x >> 10;
	}

	public override IChainable GetNext()
	{
		return new Sha224Digest(this);
	}

	public override void SetNext(IChainable other)
	{
		// The cast throws InvalidCastException unless other is a Sha224Digest.
		Sha224Digest source = (Sha224Digest)other;
		this.CopyState(source);
	}
}
