/*
 * Runs the SHA-512 compression core over streamed bytes. Bytes gather eight at a time into 64-bit
 * words, sixteen words fill a block, and ProcessBlock mixes each block into HashWord0 to
 * HashWord7. Finish appends a 0x80 byte, zeros and the bit length, then processes the last block.
 * byteCount1 and byteCount2 hold the length so that it can become a 128-bit bit count without
 * overflow. Digest output is left to the abstract CopyTo, and the hash words get no starting
 * values here.
 */
using System;
using Aspose.Cells.GridDesktop;

#region Sha512Digest

internal abstract class Sha512Digest : BlockCipher, IChainable
{
	/// <summary>
	/// Block size in bytes, sixteen words of eight, returned by Position.
	/// </summary>
	private int blockSize = 128;
	private byte[] wordBuffer;
	private int wordOffset;
	/// <summary>
	/// Counts bytes seen. Its bits above 2^61 - 1 later move into byteCount2, which becomes the
	/// high word of the bit length.
	/// </summary>
	private long byteCount1;
	private long byteCount2;
	internal ulong HashWord0;
	internal ulong HashWord1;
	internal ulong HashWord2;
	internal ulong HashWord3;
	internal ulong HashWord4;
	internal ulong HashWord5;
	internal ulong HashWord6;
	internal ulong HashWord7;
	private ulong[] words = new ulong[80];
	private int wordIndex;
	internal static readonly ulong[] RoundConstants;

	[System.Runtime.CompilerServices.SpecialName]
	public abstract string Description();
	public abstract int Length();
	public abstract int CopyTo(byte[] output, int offset);
	public abstract IChainable GetNext();
	public abstract void SetNext(IChainable next);

	internal Sha512Digest()
	{
		this.wordBuffer = new byte[8];
		// Flush is virtual, so an override runs here, before the derived constructor's body.
		this.Flush();
	}

	internal Sha512Digest(Sha512Digest other)
	{
		this.wordBuffer = new byte[other.wordBuffer.Length];
		this.CopyState(other);
	}

	protected void CopyState(Sha512Digest other)
	{
		// Copies all running state except blockSize, so the clone continues the same message on
		// its own.
		Array.Copy(other.wordBuffer, 0, this.wordBuffer, 0, other.wordBuffer.Length);
		this.wordOffset = other.wordOffset;
		this.byteCount1 = other.byteCount1;
		this.byteCount2 = other.byteCount2;
		this.HashWord0 = other.HashWord0;
		this.HashWord1 = other.HashWord1;
		this.HashWord2 = other.HashWord2;
		this.HashWord3 = other.HashWord3;
		this.HashWord4 = other.HashWord4;
		this.HashWord5 = other.HashWord5;
		this.HashWord6 = other.HashWord6;
		this.HashWord7 = other.HashWord7;
		Array.Copy(other.words, 0, this.words, 0, other.words.Length);
		this.wordIndex = other.wordIndex;
	}

	public void WriteByte(byte input)
	{
		byte[] array = this.wordBuffer;
		int num = this.wordOffset;
		this.wordOffset = num + 1;
		array[num] = input;
		if (this.wordOffset == this.wordBuffer.Length)
		{
			this.ProcessWord(this.wordBuffer, 0);
			this.wordOffset = 0;
		}
		this.byteCount1 += 1L;
	}

	public void WriteBytes(byte[] input, int offset, int length)
	{
		// Finishes a partly filled word byte by byte, then hashes whole words straight from input,
		// then buffers the tail. The middle loop needs more than eight bytes left, so an exact
		// final word goes through WriteByte.
		while (this.wordOffset != 0 && length > 0)
		{
			this.WriteByte(input[offset]);
			offset++;
			length--;
		}
		while (length > this.wordBuffer.Length)
		{
			this.ProcessWord(input, offset);
			offset += this.wordBuffer.Length;
			length -= this.wordBuffer.Length;
			this.byteCount1 += this.wordBuffer.Length;
		}
		while (length > 0)
		{
			this.WriteByte(input[offset]);
			offset++;
			length--;
		}
	}

	public void Finish()
	{
		this.AdjustByteCounts();
		// The length is captured before padding so padding bytes are not counted; shifting left by
		// 3 turns bytes into bits.
		long num = this.byteCount1 << 3;
		long num2 = this.byteCount2;
		this.WriteByte(128);
		// Zeros fill only to the next word boundary, and the already-cleared words cover the rest
		// of the block.
		while (this.wordOffset != 0)
		{
			this.WriteByte(0);
		}
		this.WriteLength(num, num2);
		this.ProcessBlock();
	}

	public virtual void Flush()
	{
		this.byteCount1 = 0L;
		this.byteCount2 = 0L;
		this.wordOffset = 0;
		for (int num = 0; num < this.wordBuffer.Length; num++)
		{
			this.wordBuffer[num] = 0;
		}
		this.wordIndex = 0;
		Array.Clear(this.words, 0, this.words.Length);
	}

	internal void ProcessWord(byte[] input, int offset)
	{
		int num;
		this.words[this.wordIndex] = ArrayUtil.bgra(input, offset);
		int num2;
		num = (num2 = this.wordIndex + 1);
		this.wordIndex = num2;
		// The sixteenth word completes a block.
		if (num != 16)
		{
			return;
		}
		this.ProcessBlock();
	}

	private void AdjustByteCounts()
	{
		// 2305843009213693951 is 2^61 - 1. For example, byteCount1 = 2^61 + 5 becomes 5 and
		// byteCount2 rises by 1, which stands for 2^64 bits.
		if (this.byteCount1 <= 2305843009213693951L)
		{
			return;
		}
		this.byteCount2 += this.byteCount1 >> 61;
		this.byteCount1 &= 2305843009213693951L;
	}

	internal void WriteLength(long lowBits, long highBits)
	{
		// If fewer than two word slots are free, the current block is processed first, and the
		// length goes into the zeroed words of a new block.
		if (this.wordIndex > 14)
		{
			this.ProcessBlock();
		}
		this.words[14] = (ulong)highBits;
		this.words[15] = (ulong)lowBits;
	}

	internal void ProcessBlock()
	{
		this.AdjustByteCounts();
		// Expands the 16 message words into the 80-word schedule.
		for (int i = 16; i <= 79; i++)
		{
			this.words[i] = Sigma1(this.words[i - 2]) + this.words[i - 7] + Sigma0(this.words[i - 15]) + this.words[i - 16];
		}
		ulong num = this.HashWord0;
		ulong num2 = this.HashWord1;
		ulong num3 = this.HashWord2;
		ulong num4 = this.HashWord3;
		ulong num5 = this.HashWord4;
		ulong num6 = this.HashWord5;
		ulong num7 = this.HashWord6;
		ulong num8 = this.HashWord7;
		int num9 = 0;
		// Ten passes of eight rounds give 80 rounds. Rotating the roles of num through num8 avoids
		// shuffling eight variables every round.
		for (int num10 = 0; num10 < 10; num10++)
		{
			num8 += Sum1(num5) + Ch(num5, num6, num7) + RoundConstants[num9] + this.words[num9++];
			num4 += num8;
			num8 += Sum0(num) + Maj(num, num2, num3);
			num7 += Sum1(num4) + Ch(num4, num5, num6) + RoundConstants[num9] + this.words[num9++];
			num3 += num7;
			num7 += Sum0(num8) + Maj(num8, num, num2);
			num6 += Sum1(num3) + Ch(num3, num4, num5) + RoundConstants[num9] + this.words[num9++];
			num2 += num6;
			num6 += Sum0(num7) + Maj(num7, num8, num);
			num5 += Sum1(num2) + Ch(num2, num3, num4) + RoundConstants[num9] + this.words[num9++];
			num += num5;
			num5 += Sum0(num6) + Maj(num6, num7, num8);
			num4 += Sum1(num) + Ch(num, num2, num3) + RoundConstants[num9] + this.words[num9++];
			num8 += num4;
			num4 += Sum0(num5) + Maj(num5, num6, num7);
			num3 += Sum1(num8) + Ch(num8, num, num2) + RoundConstants[num9] + this.words[num9++];
			num7 += num3;
			num3 += Sum0(num4) + Maj(num4, num5, num6);
			num2 += Sum1(num7) + Ch(num7, num8, num) + RoundConstants[num9] + this.words[num9++];
			num6 += num2;
			num2 += Sum0(num3) + Maj(num3, num4, num5);
			num += Sum1(num6) + Ch(num6, num7, num8) + RoundConstants[num9] + this.words[num9++];
			num5 += num;
			num += Sum0(num2) + Maj(num2, num3, num4);
		}
		this.HashWord0 += num;
		this.HashWord1 += num2;
		this.HashWord2 += num3;
		this.HashWord3 += num4;
		this.HashWord4 += num5;
		this.HashWord5 += num6;
		this.HashWord6 += num7;
		this.HashWord7 += num8;
		this.wordIndex = 0;
		// Clearing leaves the next block's unused slots at zero, which Finish's padding relies on.
		Array.Clear(this.words, 0, 16);
	}

	private static ulong Ch(ulong x, ulong y, ulong z)
	{
		// Takes each bit from y where x is 1 and from z where x is 0.
		return (x & y) ^ (~x & z);
	}

	private static ulong Maj(ulong x, ulong y, ulong z)
	{
		// Returns the majority bit of the three inputs at each position.
		return (x & y) ^ (x & z) ^ (y & z);
	}

	private static ulong Sum0(ulong x)
	{
		// Each pair of opposite shifts is a 64-bit rotate right, here by 28, 34 and 39.
		return ((x << 36) ^ (x >> 28)) ^ ((x << 30) ^ (x >> 34)) ^ ((x << 25) ^ (x >> 39));
	}

	private static ulong Sum1(ulong x)
	{
		// Rotates right by 14, 18 and 41.
		return ((x << 50) ^ (x >> 14)) ^ ((x << 46) ^ (x >> 18)) ^ ((x << 23) ^ (x >> 41));
	}

	private static ulong Sigma0(ulong x)
	{
		// Rotates right by 1 and 8 and adds a plain shift right by 7.
		return ((x << 63) ^ (x >> 1)) ^ ((x << 56) ^ (x >> 8)) ^ (x >> 7);
	}

	private static ulong Sigma1(ulong x)
	{
		// Rotates right by 19 and 61 and adds a plain shift right by 6.
		return ((x << 45) ^ (x >> 19)) ^ ((x << 3) ^ (x >> 61)) ^ (x >> 6);
	}

	public int Position()
	{
		return this.blockSize;
	}
}

#endregion
