/*
 * Computes SHA-512 over bytes written to it. Input is gathered into 8-byte big-endian words, and
 * each 16 words form one 128-byte block that runs the 80 rounds and is added into StateA–StateH.
 * CompleteHash pads the data, appends the bit length and processes the final block. Subclasses
 * provide the output methods, and the initial StateA–StateH values are not set in this class.
 */
using System;


internal abstract class Sha512Digest : IByteStream
{
	/// <summary>
	/// Holds the bytes of one partial word only (8 bytes), not a whole block.
	/// </summary>
	private byte[] buffer;

	private int bufferOffset;

	/// <summary>
	/// byteCount1 counts bytes written, and byteCount2 takes the bits above 64 of the bit length,
	/// carried over by AdjustByteCounts.
	/// </summary>
	private long byteCount1;

	private long byteCount2;

	internal ulong StateA;

	internal ulong StateB;

	internal ulong StateC;

	internal ulong StateD;

	internal ulong StateE;

	internal ulong StateF;

	internal ulong StateG;

	internal ulong StateH;

	private int wordOffset;

	internal static readonly ulong[] RoundConstants;

	private int blockLength = 128;

	/// <summary>
	/// Slots 0–15 take the block's words, and 16–79 hold the expanded message schedule.
	/// </summary>
	private ulong[] words = new ulong[80];

	public abstract string ReadString();

	public abstract int GetPosition();

	public abstract int ReadBytes(byte[] output, int offset);

	internal Sha512Digest()
	{
		buffer = new byte[8];
		// Flush is virtual, so an override runs from here before the derived constructor body.
		Flush();
	}

	internal Sha512Digest(Sha512Digest other)
	{
		buffer = new byte[other.buffer.Length];
		Array.Copy(other.buffer, 0, buffer, 0, other.buffer.Length);
		bufferOffset = other.bufferOffset;
		byteCount1 = other.byteCount1;
		byteCount2 = other.byteCount2;
		StateA = other.StateA;
		StateB = other.StateB;
		StateC = other.StateC;
		StateD = other.StateD;
		StateE = other.StateE;
		StateF = other.StateF;
		StateG = other.StateG;
		StateH = other.StateH;
		Array.Copy(other.words, 0, words, 0, other.words.Length);
		wordOffset = other.wordOffset;
	}

	public void WriteByte(byte input)
	{
		buffer[bufferOffset++] = input;
		if (bufferOffset == buffer.Length)
		{
			ProcessWord(buffer, 0);
			bufferOffset = 0;
		}
		byteCount1++;
	}

	public void WriteBytes(byte[] input, int offset, int length)
	{
		// Completes any partial word byte by byte, so the fast path below starts on a word
		// boundary.
		while (bufferOffset != 0 && length > 0)
		{
			WriteByte(input[offset]);
			offset++;
			length--;
		}
		// Whole words go straight from input. The test is strictly greater, so a final
		// exactly-8-byte tail still goes through WriteByte.
		while (length > buffer.Length)
		{
			ProcessWord(input, offset);
			offset += buffer.Length;
			length -= buffer.Length;
			byteCount1 += buffer.Length;
		}
		for (; length > 0; length--)
		{
			WriteByte(input[offset]);
			offset++;
		}
	}

	public void CompleteHash()
	{
		AdjustByteCounts();
		// byteCount1 has at most 61 bits here, so shifting by 3 cannot overflow. For 3 bytes the
		// bit length is 24.
		long lowBits = byteCount1 << 3;
		long highBits = byteCount2;
		// Standard padding: one 0x80 byte, then zeros until the current word is complete.
		WriteByte(128);
		while (bufferOffset != 0)
		{
			WriteByte(0);
		}
		AppendLength(lowBits, highBits);
		ProcessBlock();
	}

	public virtual void Flush()
	{
		byteCount1 = 0L;
		byteCount2 = 0L;
		bufferOffset = 0;
		for (int i = 0; i < buffer.Length; i++)
		{
			buffer[i] = 0;
		}
		wordOffset = 0;
		Array.Clear(words, 0, words.Length);
	}

	internal void ProcessWord(byte[] input, int offset)
	{
		words[wordOffset++] = ByteOrderConverter.ReadUInt64BigEndian(input, offset);
		if (wordOffset == 16)
		{
			ProcessBlock();
		}
	}

	private void AdjustByteCounts()
	{
		// 2305843009213693951 is 2^61−1. Bytes past it would overflow after the bit shift, so they
		// are moved into byteCount2 as whole 2^64-bit units.
		if (byteCount1 > 2305843009213693951L)
		{
			byteCount2 += byteCount1 >> 61;
			byteCount1 &= 2305843009213693951L;
		}
	}

	internal void AppendLength(long lowBits, long highBits)
	{
		// If words 14 and 15 are already used, that block is processed first and the length goes
		// into a fresh, zeroed block.
		if (wordOffset > 14)
		{
			ProcessBlock();
		}
		words[14] = (ulong)highBits;
		words[15] = (ulong)lowBits;
	}

	internal void ProcessBlock()
	{
		AdjustByteCounts();
		for (int i = 16; i <= 79; i++)
		{
			words[i] = Sigma1(words[i - 2]) + words[i - 7] + Sigma0(words[i - 15]) + words[i - 16];
		}
		ulong a = StateA;
		ulong b = StateB;
		ulong c = StateC;
		ulong d = StateD;
		ulong e = StateE;
		ulong f = StateF;
		ulong g = StateG;
		ulong h = StateH;
		int t = 0;
		// Ten passes of eight unrolled rounds give the 80 rounds. The working variables change
		// roles each step in place of shifting them.
		for (int j = 0; j < 10; j++)
		{
			h += Sum1(e) + Ch(e, f, g) + RoundConstants[t] + words[t++];
			d += h;
			h += Sum0(a) + Maj(a, b, c);
			g += Sum1(d) + Ch(d, e, f) + RoundConstants[t] + words[t++];
			c += g;
			g += Sum0(h) + Maj(h, a, b);
			f += Sum1(c) + Ch(c, d, e) + RoundConstants[t] + words[t++];
			b += f;
			f += Sum0(g) + Maj(g, h, a);
			e += Sum1(b) + Ch(b, c, d) + RoundConstants[t] + words[t++];
			a += e;
			e += Sum0(f) + Maj(f, g, h);
			d += Sum1(a) + Ch(a, b, c) + RoundConstants[t] + words[t++];
			h += d;
			d += Sum0(e) + Maj(e, f, g);
			c += Sum1(h) + Ch(h, a, b) + RoundConstants[t] + words[t++];
			g += c;
			c += Sum0(d) + Maj(d, e, f);
			b += Sum1(g) + Ch(g, h, a) + RoundConstants[t] + words[t++];
			f += b;
			b += Sum0(c) + Maj(c, d, e);
			a += Sum1(f) + Ch(f, g, h) + RoundConstants[t] + words[t++];
			e += a;
			a += Sum0(b) + Maj(b, c, d);
		}
		StateA += a;
		StateB += b;
		StateC += c;
		StateD += d;
		StateE += e;
		StateF += f;
		StateG += g;
		StateH += h;
		wordOffset = 0;
		// Only words 0–15 need clearing, because the next block rewrites 16–79 before reading
		// them.
		Array.Clear(words, 0, 16);
	}

	private static ulong Ch(ulong x, ulong y, ulong z)
	{
		return (x & y) ^ (~x & z);
	}

	private static ulong Maj(ulong x, ulong y, ulong z)
	{
		return (x & y) ^ (x & z) ^ (y & z);
	}

	private static ulong Sum0(ulong x)
	{
		// Rotations right by 28, 34 and 39 bits (Σ0 of SHA-512).
		return ((x << 36) | (x >> 28)) ^ ((x << 30) | (x >> 34)) ^ ((x << 25) | (x >> 39));
	}

	private static ulong Sum1(ulong x)
	{
		// Rotations right by 14, 18 and 41 bits (Σ1).
		return ((x << 50) | (x >> 14)) ^ ((x << 46) | (x >> 18)) ^ ((x << 23) | (x >> 41));
	}

	private static ulong Sigma0(ulong x)
	{
		// Rotations right by 1 and 8 plus a shift right by 7 (σ0).
		return ((x << 63) | (x >> 1)) ^ ((x << 56) | (x >> 8)) ^ (x >> 7);
	}

	private static ulong Sigma1(ulong x)
	{
		// Rotations right by 19 and 61 plus a shift right by 6 (σ1).
		return ((x << 45) | (x >> 19)) ^ ((x << 3) | (x >> 61)) ^ (x >> 6);
	}

	/// <summary>
	/// Returns 128, the SHA-512 block size in bytes.
	/// </summary>
	public int GetLength()
	{
		return blockLength;
	}
}
