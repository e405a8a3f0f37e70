using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Implementation of the SHA-256 message digest.
/// </summary>
internal sealed class Sha256Digest : BlockDigestBase
{
	private uint h1;
	private uint h2;
	private uint h3;
	private uint h4;
	private uint h5;
	private uint h6;
	private uint h7;
	private uint h8;
	/// <summary>
	/// Count of 32-bit words already placed in the current 64-byte block, from 0 to 15.
	/// </summary>
	private int wordOffset;
	private static readonly uint[] K = new uint[]
	{
		0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
		0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
		0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
		0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
		0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
		0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
		0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
		0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2
	};
	/// <summary>
	/// Message schedule: the first 16 words come from the input and Complete extends them to 64.
	/// </summary>
	private uint[] words = new uint[64];

	/// <summary>
	/// Standard constructor
	/// </summary>
	public Sha256Digest()
	{
		InitState();
	}

	/// <summary>
	/// Copy constructor.  This will copy the state of the provided
	/// message digest.
	/// </summary>
	public Sha256Digest(Sha256Digest t) : base(t)
	{
		CopyState(t);
	}

	private void CopyState(Sha256Digest t)
	{
		base.CopyFrom(t);
		h1 = t.h1;
		h2 = t.h2;
		h3 = t.h3;
		h4 = t.h4;
		h5 = t.h5;
		h6 = t.h6;
		h7 = t.h7;
		h8 = t.h8;

		// Copies the whole schedule so a partly filled block resumes correctly.
		System.Array.Copy(t.words, 0, words, 0, t.words.Length);

		wordOffset = t.wordOffset;
	}

	/// <summary>
	/// Gets the algorithm name.
	/// </summary>
	/// <returns>Name of the algorithm</returns>
	[SpecialName]
	public override string Description()
	{
		return "SHA-256";
	}

	/// <summary>
	/// Gets digest bytes length.
	/// </summary>
	/// <returns>Length of the digest in bytes</returns>
	public override int Length()
	{
		return 32;
	}

	internal override void ProcessBlock(byte[] inBuf, int inOff)
	{
		// Input is read as big-endian words, as SHA-256 requires.
		words[wordOffset] = ArrayUtil.BigEndianToUInt32(inBuf, inOff);

		// Sixteen words make one 512-bit block, which is compressed at once.
		if (++wordOffset == 16)
		{
			Complete();
		}
	}

	internal override void ProcessLength(long l)
	{
		// The 64-bit bit length takes words 14 and 15; if the padding has already reached past
		// word 14, the current block is compressed first and the length goes into the next one.
		if (wordOffset > 14)
		{
			Complete();
		}

		// High half of the length goes in word 14 and low half in word 15.
		words[14] = (uint)(l >> 32);
		words[15] = (uint)(l);
	}

	/// <summary>
	/// Finalises the digest.
	/// </summary>
	/// <param name="out">Output bytes array</param>
	/// <param name="outOff">Offset to the first out byte</param>
	/// <returns>Length of the data placed into the output buffer</returns>
	public override int CopyTo(byte[] @out, int outOff)
	{
		// Padding has to finish the last block before the hash words are read out.
		PadMessage();

		ArrayUtil.UInt32ToBigEndian(h1, @out, outOff);
		ArrayUtil.UInt32ToBigEndian(h2, @out, outOff + 4);
		ArrayUtil.UInt32ToBigEndian(h3, @out, outOff + 8);
		ArrayUtil.UInt32ToBigEndian(h4, @out, outOff + 12);
		ArrayUtil.UInt32ToBigEndian(h5, @out, outOff + 16);
		ArrayUtil.UInt32ToBigEndian(h6, @out, outOff + 20);
		ArrayUtil.UInt32ToBigEndian(h7, @out, outOff + 24);
		ArrayUtil.UInt32ToBigEndian(h8, @out, outOff + 28);

		// Resets the state after output so the same instance can hash a new message.
		Flush();

		return 32;
	}

	/// <summary>
	/// reset the chaining variables to the iv values.
	/// </summary>
	public override void Flush()
	{
		base.Flush();

		InitState();

		wordOffset = 0;
		// Clears all 64 words so nothing from the last message is left behind.
		System.Array.Clear(words, 0, words.Length);
	}

	private void InitState()
	{
		this.h1 = 0x6a09e667;
		this.h2 = 0xbb67ae85;
		this.h3 = 0x3c6ef372;
		this.h4 = 0xa54ff53a;
		this.h5 = 0x510e527f;
		this.h6 = 0x9b05688c;
		this.h7 = 0x1f83d9ab;
		this.h8 = 0x5be0cd19;
	}

	internal override void Complete()
	{
		// Expands the schedule; each word depends on words 2, 7, 15 and 16 back, so the order must
		// ascend.
		for (int t = 16; t <= 63; t++)
		{
			words[t] = Theta1(words[t - 2]) + words[t - 7] + Theta0(words[t - 15]) + words[t - 16];
		}

		uint a = this.h1;
		uint b = this.h2;
		uint c = this.h3;
		uint d = this.h4;
		uint e = this.h5;
		uint f = this.h6;
		uint g = this.h7;
		uint h = this.h8;

		int t_ = 0;
		// Eight passes of eight rounds make 64; the working variables rotate by name rather than
		// being moved, so after eight rounds they are back in place.
		for (int i = 0; i < 8; ++i)
		{
			// t_ = 8 * i
			h += Sum1Ch(e, f, g) + K[t_] + words[t_];
			d += h;
			h += Sum0Maj(a, b, c);
			++t_;

			// t_ = 8 * i + 1
			g += Sum1Ch(d, e, f) + K[t_] + words[t_];
			c += g;
			g += Sum0Maj(h, a, b);
			++t_;

			// t_ = 8 * i + 2
			f += Sum1Ch(c, d, e) + K[t_] + words[t_];
			b += f;
			f += Sum0Maj(g, h, a);
			++t_;

			// t_ = 8 * i + 3
			e += Sum1Ch(b, c, d) + K[t_] + words[t_];
			a += e;
			e += Sum0Maj(f, g, h);
			++t_;

			// t_ = 8 * i + 4
			d += Sum1Ch(a, b, c) + K[t_] + words[t_];
			h += d;
			d += Sum0Maj(e, f, g);
			++t_;

			// t_ = 8 * i + 5
			c += Sum1Ch(h, a, b) + K[t_] + words[t_];
			g += c;
			c += Sum0Maj(d, e, f);
			++t_;

			// t_ = 8 * i + 6
			b += Sum1Ch(g, h, a) + K[t_] + words[t_];
			f += b;
			b += Sum0Maj(c, d, e);
			++t_;

			// t_ = 8 * i + 7
			a += Sum1Ch(f, g, h) + K[t_] + words[t_];
			e += a;
			a += Sum0Maj(b, c, d);
			++t_;
		}

		// Adds the compressed block into the running state, with 32-bit wraparound.
		this.h1 += a;
		this.h2 += b;
		this.h3 += c;
		this.h4 += d;
		this.h5 += e;
		this.h6 += f;
		this.h7 += g;
		this.h8 += h;

		//
		// reset the offset and clean out the word buffer.
		//
		wordOffset = 0;

		// Only the first 16 words hold input; words 16 to 63 are written again on the next call.
		System.Array.Clear(words, 0, 16);
	}

	private static uint Sum1Ch(uint x, uint y, uint z)
	{
		// Sigma1 rotations of 6, 11 and 25 plus the choose function.
		return (((x >> 6) | (x << 26)) ^ ((x >> 11) | (x << 21)) ^ ((x >> 25) | (x << 7))) + (z ^ (x & (y ^ z)));
	}

	private static uint Sum0Maj(uint x, uint y, uint z)
	{
		// Sigma0 rotations of 2, 13 and 22 plus the majority function.
		return (((x >> 2) | (x << 30)) ^ ((x >> 13) | (x << 19)) ^ ((x >> 22) | (x << 10))) + ((x & y) | (z & (x ^ y)));
	}

	private static uint Theta0(uint x)
	{
		// Small sigma0: rotations of 7 and 18 and a shift of 3.
		return ((x >> 7) | (x << 25)) ^ ((x >> 18) | (x << 14)) ^ (x >> 3);
	}

	private static uint Theta1(uint x)
	{
		// Small sigma1: rotations of 17 and 19 and a shift of 10.
		return ((x >> 17) | (x << 15)) ^ ((x >> 19) | (x << 13)) ^ (x >> 10);
	}

	public override IChainable GetNext()
	{
		return new Sha256Digest(this);
	}

	public override void SetNext(IChainable other)
	{
		// Throws InvalidCastException when other is not a Sha256Digest.
		Sha256Digest t = (Sha256Digest)other;

		CopyState(t);
	}
}
