/*
 * Implements a Keccak sponge over a state of 25 lanes of 64-bit words. Init picks the rate from
 * the output size. AbsorbBytes and AbsorbBits feed input into the state one rate-sized block at a
 * time through Buffer. The first SqueezeBytes call pads, permutes and switches to output, after
 * which no more input is accepted. CopyTo and FinishWithSuffix squeeze the digest and then reset
 * for reuse, while GetNext and SetNext copy the whole sponge so a partial hash can be forked or
 * restored.
 */
using System;

internal class KeccakSponge : BlockCipher, IChainable
{
	private static readonly ulong[] RoundConstants;

	/// <summary>
	/// The rate in bits is a multiple of 64, so the first RateBits/64 lanes take input and give
	/// output.
	/// </summary>
	protected int RateBits;

	/// <summary>
	/// Counts buffered input bits while absorbing, and unread output bits in Buffer while
	/// squeezing.
	/// </summary>
	protected int QueuedBits;

	protected int OutputLength;

	protected bool Squeezing;

	private ulong[] state = new ulong[25];

	/// <summary>
	/// 192 bytes covers the largest rate: 1344 bits, or 168 bytes, for a 128-bit output.
	/// </summary>
	protected byte[] Buffer = new byte[192];

	public KeccakSponge(int bitLength)
	{
		Init(bitLength);
	}

	public KeccakSponge(KeccakSponge source)
	{
		CopyState(source);
	}

	private void CopyState(KeccakSponge source)
	{
		Array.Copy(source.state, 0, state, 0, source.state.Length);
		Array.Copy(source.Buffer, 0, Buffer, 0, source.Buffer.Length);
		RateBits = source.RateBits;
		QueuedBits = source.QueuedBits;
		OutputLength = source.OutputLength;
		Squeezing = source.Squeezing;
	}

	public virtual string Description()
	{
		return StringPool.Lookup(-188384654) + OutputLength;
	}

	public virtual int Length()
	{
		return OutputLength >> 3;
	}

	public virtual void WriteByte(byte input)
	{
		AbsorbBytes(new byte[1] { input }, 0, 1);
	}

	public virtual void WriteBytes(byte[] input, int offset, int length)
	{
		AbsorbBytes(input, offset, length);
	}

	/// <summary>
	/// Squeezes OutputLength bits, resets to a fresh state of the same size, and returns the digest
	/// length in bytes, e.g. 32 for 256.
	/// </summary>
	public virtual int CopyTo(byte[] output, int offset)
	{
		SqueezeBytes(output, offset, (long)OutputLength);
		Flush();
		return Length();
	}

	protected virtual int FinishWithSuffix(byte[] output, int offset, byte partialByte, int partialBits)
	{
		if (partialBits > 0)
		{
			AbsorbBits(partialByte, partialBits);
		}
		SqueezeBytes(output, offset, (long)OutputLength);
		Flush();
		return Length();
	}

	public virtual void Flush()
	{
		Init(OutputLength);
	}

	public virtual int Position()
	{
		return RateBits >> 3;
	}

	/// <summary>
	/// Capacity is twice the output size, so a 256-bit output gives a rate of 1600 - 512 = 1088
	/// bits (17 lanes, 136 bytes). Any other size throws ArgumentException.
	/// </summary>
	private void Init(int bitLength)
	{
		switch (bitLength)
		{
		case 128:
		case 224:
		case 256:
		case 288:
		case 384:
		case 512:
			InitRate(1600 - (bitLength << 1));
			break;
		default:
			throw new ArgumentException(StringPool.Lookup(-188384704), StringPool.Lookup(-188384706));
		}
	}

	/// <summary>
	/// Rejects rates that are not positive multiples of 64 below 1600, clears state and Buffer, and
	/// recomputes OutputLength as half the capacity: (1600 - 1088) &gt;&gt; 1 = 256.
	/// </summary>
	private void InitRate(int rate)
	{
		if (rate <= 0 || rate >= 1600 || (rate & 0x3F) != 0)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188384765));
		}
		RateBits = rate;
		Array.Clear(state, 0, state.Length);
		ByteUtil.mhb(Buffer, (byte)0);
		QueuedBits = 0;
		Squeezing = false;
		OutputLength = 1600 - rate >> 1;
	}

	/// <summary>
	/// With an empty queue, whole blocks are absorbed straight from input; otherwise bytes fill
	/// Buffer, which is absorbed once full. Example at rate 136 with 100 bytes queued and 50 given:
	/// 36 complete the block, then 14 are queued. Throws once a partial byte is queued or squeezing
	/// has begun.
	/// </summary>
	protected void AbsorbBytes(byte[] input, int offset, int length)
	{
		if ((QueuedBits & 7) != 0)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188384742));
		}
		if (Squeezing)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188384568));
		}
		int bytesInQueue = QueuedBits >> 3;
		int rateBytes = RateBits >> 3;
		int count = 0;
		while (count < length)
		{
			if (bytesInQueue == 0 && count <= length - rateBytes)
			{
				do
				{
					AbsorbBlock(input, offset + count);
					count += rateBytes;
				}
				while (count <= length - rateBytes);
			}
			else
			{
				int partLength = Math.Min(rateBytes - bytesInQueue, length - count);
				Array.Copy(input, offset + count, Buffer, bytesInQueue, partLength);
				bytesInQueue += partLength;
				count += partLength;
				if (bytesInQueue == rateBytes)
				{
					AbsorbBlock(Buffer, 0);
					bytesInQueue = 0;
				}
			}
		}
		QueuedBits = bytesInQueue << 3;
	}

	/// <summary>
	/// Writes the low bits of data into the next buffer byte. The queue then ends mid-byte, so any
	/// later absorb call throws and only squeezing can follow.
	/// </summary>
	protected void AbsorbBits(int data, int bits)
	{
		if (bits < 1 || bits > 7)
		{
			throw new ArgumentException(StringPool.Lookup(-188384592), StringPool.Lookup(-188384622));
		}
		if ((QueuedBits & 7) != 0)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188384742));
		}
		if (Squeezing)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188384568));
		}
		int mask = (1 << bits) - 1;
		Buffer[QueuedBits >> 3] = (byte)(data & mask);
		QueuedBits += bits;
	}

	/// <summary>
	/// Sets a 1 bit right after the queued input and the top bit of the last rate lane; if the
	/// first bit completes a block, that block is absorbed first. Queued lanes are XORed in, with
	/// the partial lane masked so stale buffer bytes add nothing. One permutation then fills Buffer
	/// with output.
	/// </summary>
	private void PadAndSwitchToSqueezing()
	{
		Buffer[QueuedBits >> 3] |= (byte)(1 << (QueuedBits & 7));
		int next = QueuedBits + 1;
		QueuedBits = next;
		if (next == RateBits)
		{
			AbsorbBlock(Buffer, 0);
			QueuedBits = 0;
		}
		int fullLanes = QueuedBits >> 6;
		int partialBits = QueuedBits & 0x3F;
		int position = 0;
		for (int i = 0; i < fullLanes; i++)
		{
			state[i] ^= ArrayUtil.bgrd(Buffer, position);
			position += 8;
		}
		if (partialBits > 0)
		{
			ulong mask = (1uL << partialBits) - 1;
			state[fullLanes] ^= ArrayUtil.bgrd(Buffer, position) & mask;
		}
		state[RateBits - 1 >> 6] ^= 0x8000000000000000uL;
		Permute();
		ExtractBlock();
		QueuedBits = RateBits;
		Squeezing = true;
	}

	/// <summary>
	/// outputBits must be a multiple of 8. Bytes come from Buffer at (RateBits - QueuedBits) / 8,
	/// and a new permutation runs whenever the block is used up. For example, 256 bits at rate 1088
	/// leaves QueuedBits at 832.
	/// </summary>
	protected void SqueezeBytes(byte[] output, int offset, long outputBits)
	{
		if (!Squeezing)
		{
			PadAndSwitchToSqueezing();
		}
		if ((outputBits & 7) != 0)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188383897));
		}
		long produced = 0L;
		while (produced < outputBits)
		{
			if (QueuedBits == 0)
			{
				Permute();
				ExtractBlock();
				QueuedBits = RateBits;
			}
			int partialBits = (int)Math.Min(QueuedBits, outputBits - produced);
			Array.Copy(Buffer, RateBits - QueuedBits >> 3, output, offset + (int)(produced >> 3), partialBits >> 3);
			QueuedBits -= partialBits;
			produced += partialBits;
		}
	}

	/// <summary>
	/// XORs RateBits/64 lanes read from data at offset into the state, then permutes, so data must
	/// hold RateBits/8 bytes from offset.
	/// </summary>
	private void AbsorbBlock(byte[] data, int offset)
	{
		int count = RateBits >> 6;
		for (int i = 0; i < count; i++)
		{
			state[i] ^= ArrayUtil.bgrd(data, offset);
			offset += 8;
		}
		Permute();
	}

	private void ExtractBlock()
	{
		ArrayUtil.bgqy(state, 0, RateBits >> 6, Buffer, 0);
	}

	/// <summary>
	/// Runs 24 rounds of the Keccak-f[1600] steps on local copies of the lanes, with lane index x +
	/// 5y, and stores them back at the end.
	/// </summary>
	private void Permute()
	{
		ulong[] lanes = state;
		ulong a00 = lanes[0];
		ulong a01 = lanes[1];
		ulong a02 = lanes[2];
		ulong a03 = lanes[3];
		ulong a04 = lanes[4];
		ulong a05 = lanes[5];
		ulong a06 = lanes[6];
		ulong a07 = lanes[7];
		ulong a08 = lanes[8];
		ulong a09 = lanes[9];
		ulong a10 = lanes[10];
		ulong a11 = lanes[11];
		ulong a12 = lanes[12];
		ulong a13 = lanes[13];
		ulong a14 = lanes[14];
		ulong a15 = lanes[15];
		ulong a16 = lanes[16];
		ulong a17 = lanes[17];
		ulong a18 = lanes[18];
		ulong a19 = lanes[19];
		ulong a20 = lanes[20];
		ulong a21 = lanes[21];
		ulong a22 = lanes[22];
		ulong a23 = lanes[23];
		ulong a24 = lanes[24];
		for (int round = 0; round < 24; round++)
		{
			// Theta: each lane is XORed with the parity of the column to its left and the
			// 1-bit-rotated parity of the column to its right.
			ulong c0 = a00 ^ a05 ^ a10 ^ a15 ^ a20;
			ulong c1 = a01 ^ a06 ^ a11 ^ a16 ^ a21;
			ulong c2 = a02 ^ a07 ^ a12 ^ a17 ^ a22;
			ulong c3 = a03 ^ a08 ^ a13 ^ a18 ^ a23;
			ulong c4 = a04 ^ a09 ^ a14 ^ a19 ^ a24;
			ulong d0 = ((c1 << 1) | (c1 >> 63)) ^ c4;
			ulong d1 = ((c2 << 1) | (c2 >> 63)) ^ c0;
			ulong d2 = ((c3 << 1) | (c3 >> 63)) ^ c1;
			ulong d3 = ((c4 << 1) | (c4 >> 63)) ^ c2;
			ulong d4 = ((c0 << 1) | (c0 >> 63)) ^ c3;
			a00 ^= d0;
			a05 ^= d0;
			a10 ^= d0;
			a15 ^= d0;
			a20 ^= d0;
			a01 ^= d1;
			a06 ^= d1;
			a11 ^= d1;
			a16 ^= d1;
			a21 ^= d1;
			a02 ^= d2;
			a07 ^= d2;
			a12 ^= d2;
			a17 ^= d2;
			a22 ^= d2;
			a03 ^= d3;
			a08 ^= d3;
			a13 ^= d3;
			a18 ^= d3;
			a23 ^= d3;
			a04 ^= d4;
			a09 ^= d4;
			a14 ^= d4;
			a19 ^= d4;
			a24 ^= d4;
			// Rho and pi run in one chain: each lane is rotated and moved to its new place. t1
			// holds the first value until a10 has been read.
			ulong t1 = ((a01 << 1) | (a01 >> 63));
			a01 = ((a06 << 44) | (a06 >> 20));
			a06 = ((a09 << 20) | (a09 >> 44));
			a09 = ((a22 << 61) | (a22 >> 3));
			a22 = ((a14 << 39) | (a14 >> 25));
			a14 = ((a20 << 18) | (a20 >> 46));
			a20 = ((a02 << 62) | (a02 >> 2));
			a02 = ((a12 << 43) | (a12 >> 21));
			a12 = ((a13 << 25) | (a13 >> 39));
			a13 = ((a19 << 8) | (a19 >> 56));
			a19 = ((a23 << 56) | (a23 >> 8));
			a23 = ((a15 << 41) | (a15 >> 23));
			a15 = ((a04 << 27) | (a04 >> 37));
			a04 = ((a24 << 14) | (a24 >> 50));
			a24 = ((a21 << 2) | (a21 >> 62));
			a21 = ((a08 << 55) | (a08 >> 9));
			a08 = ((a16 << 45) | (a16 >> 19));
			a16 = ((a05 << 36) | (a05 >> 28));
			a05 = ((a03 << 28) | (a03 >> 36));
			a03 = ((a18 << 21) | (a18 >> 43));
			a18 = ((a17 << 15) | (a17 >> 49));
			a17 = ((a11 << 10) | (a11 >> 54));
			a11 = ((a07 << 6) | (a07 >> 58));
			a07 = ((a10 << 3) | (a10 >> 61));
			a10 = t1;
			// Chi on each row of five: the new values of the first two lanes wait in t0 and t1
			// because the last three lanes still need their old values.
			ulong t0 = a00 ^ (~a01 & a02);
			t1 = a01 ^ (~a02 & a03);
			a02 ^= ~a03 & a04;
			a03 ^= ~a04 & a00;
			a04 ^= ~a00 & a01;
			a00 = t0;
			a01 = t1;
			t0 = a05 ^ (~a06 & a07);
			t1 = a06 ^ (~a07 & a08);
			a07 ^= ~a08 & a09;
			a08 ^= ~a09 & a05;
			a09 ^= ~a05 & a06;
			a05 = t0;
			a06 = t1;
			t0 = a10 ^ (~a11 & a12);
			t1 = a11 ^ (~a12 & a13);
			a12 ^= ~a13 & a14;
			a13 ^= ~a14 & a10;
			a14 ^= ~a10 & a11;
			a10 = t0;
			a11 = t1;
			t0 = a15 ^ (~a16 & a17);
			t1 = a16 ^ (~a17 & a18);
			a17 ^= ~a18 & a19;
			a18 ^= ~a19 & a15;
			a19 ^= ~a15 & a16;
			a15 = t0;
			a16 = t1;
			t0 = a20 ^ (~a21 & a22);
			t1 = a21 ^ (~a22 & a23);
			a22 ^= ~a23 & a24;
			a23 ^= ~a24 & a20;
			a24 ^= ~a20 & a21;
			a20 = t0;
			a21 = t1;
			// Iota: the round constant goes into lane 0 only.
			a00 ^= RoundConstants[round];
		}
		lanes[0] = a00;
		lanes[1] = a01;
		lanes[2] = a02;
		lanes[3] = a03;
		lanes[4] = a04;
		lanes[5] = a05;
		lanes[6] = a06;
		lanes[7] = a07;
		lanes[8] = a08;
		lanes[9] = a09;
		lanes[10] = a10;
		lanes[11] = a11;
		lanes[12] = a12;
		lanes[13] = a13;
		lanes[14] = a14;
		lanes[15] = a15;
		lanes[16] = a16;
		lanes[17] = a17;
		lanes[18] = a18;
		lanes[19] = a19;
		lanes[20] = a20;
		lanes[21] = a21;
		lanes[22] = a22;
		lanes[23] = a23;
		lanes[24] = a24;
	}

	/// <summary>
	/// Returns an independent copy, so two sponges can go on hashing from the same prefix.
	/// </summary>
	public virtual IChainable GetNext()
	{
		return new KeccakSponge(this);
	}

	public virtual void SetNext(IChainable source)
	{
		CopyState((KeccakSponge)source);
	}

	static KeccakSponge()
	{
		RoundConstants = new ulong[24]
		{
			0x0000000000000001uL, 0x0000000000008082uL, 0x800000000000808AuL, 0x8000000080008000uL, 0x000000000000808BuL, 0x0000000080000001uL, 0x8000000080008081uL, 0x8000000000008009uL, 0x000000000000008AuL, 0x0000000000000088uL,
			0x0000000080008009uL, 0x000000008000000AuL, 0x000000008000808BuL, 0x800000000000008BuL, 0x8000000000008089uL, 0x8000000000008003uL, 0x8000000000008002uL, 0x8000000000000080uL, 0x000000000000800AuL, 0x800000008000000AuL,
			0x8000000080008081uL, 0x8000000000008080uL, 0x0000000080000001uL, 0x8000000080008008uL
		};
	}
}
