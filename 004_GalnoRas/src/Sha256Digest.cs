/*
 * Computes a SHA-256 digest from 32-bit big-endian words that the DigestBase caller feeds in one
 * at a time through HashCore. Sixteen buffered words trigger ProcessBlock, which expands them to a
 * 64-word schedule and runs 64 rounds into the chaining values H0–H7. ProcessLength puts the
 * message bit length in the last two words. HashFinal finishes through the base class, writes the
 * eight values as 32 bytes and resets the instance.
 */
using System;

/// <summary>
/// Implementation of the SHA-256 hash function.
/// </summary>
internal sealed class Sha256Digest : DigestBase
{
	private uint H0;
	private uint H1;
	private uint H2;
	private uint H3;
	private uint H4;
	private uint H5;
	private uint H6;
	private uint H7;
	/// <summary>
	/// Counts the words of the current block already filled, 0 to 15 between calls; reaching 16
	/// processes the block.
	/// </summary>
	private int wordOffset;

	private static readonly uint[] roundConstants;

	/// <summary>
	/// Entries 0–15 hold the block being filled, and entries 16–63 are the message schedule written
	/// by ProcessBlock.
	/// </summary>
	private uint[] words = new uint[64];

	/// <summary>
	/// Standard constructor
	/// </summary>
	public Sha256Digest()
	{
		InitializeHashValues();
	}

	/// <summary>
	/// Copy constructor.  This will copy the state of the provided
	/// message digest.
	/// </summary>
	public Sha256Digest(Sha256Digest t)
		: base(t)
	{
		H0 = t.H0;
		H1 = t.H1;
		H2 = t.H2;
		H3 = t.H3;
		H4 = t.H4;
		H5 = t.H5;
		H6 = t.H6;
		H7 = t.H7;

		// The whole 64-word array is copied, schedule included, so the copy continues from the
		// same buffered position.
		Array.Copy(t.words, 0, words, 0, t.words.Length);
		wordOffset = t.wordOffset;
	}

	public override string AlgorithmName()
	{
		return "SHA-256";
	}

	public override int HashSize()
	{
		return 32;
	}

	internal override void HashCore(
		byte[] input,
		int inputOffset)
	{
		words[wordOffset] = ByteOrderConverter.ReadUInt32BigEndian(input, inputOffset);

		if (++wordOffset == 16)
		{
			ProcessBlock();
		}
	}

	internal override void ProcessLength(
		long bitLength)
	{
		// The length needs words 14 and 15 free. If 15 words are already buffered, the block is
		// processed first, and ProcessBlock's clearing of words 0–15 leaves zeros before the
		// length.
		if (wordOffset > 14)
		{
			ProcessBlock();
		}

		// These are the high and low 32 bits of the bit length. For example, 2^32+8 bits gives
		// words[14]=1 and words[15]=8.
		words[14] = (uint)((ulong)bitLength >> 32);
		words[15] = (uint)((ulong)bitLength >> 0);
	}

	public override int HashFinal(
		byte[] output,
		int outputOffset)
	{
		bvws();

		ByteOrderConverter.WriteUInt32BigEndian(H0, output, outputOffset);
		ByteOrderConverter.WriteUInt32BigEndian(H1, output, outputOffset + 4);
		ByteOrderConverter.WriteUInt32BigEndian(H2, output, outputOffset + 8);
		ByteOrderConverter.WriteUInt32BigEndian(H3, output, outputOffset + 12);
		ByteOrderConverter.WriteUInt32BigEndian(H4, output, outputOffset + 16);
		ByteOrderConverter.WriteUInt32BigEndian(H5, output, outputOffset + 20);
		ByteOrderConverter.WriteUInt32BigEndian(H6, output, outputOffset + 24);
		ByteOrderConverter.WriteUInt32BigEndian(H7, output, outputOffset + 28);

		Reset();

		return 32;
	}

	/// <summary>
	/// reset the chaining variables
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		InitializeHashValues();

		wordOffset = 0;
		Array.Clear(words, 0, words.Length);
	}

	//
	// initial hash values
	//
	private void InitializeHashValues()
	{
		H0 = 0x6a09e667;
		H1 = 0xbb67ae85;
		H2 = 0x3c6ef372;
		H3 = 0xa54ff53a;
		H4 = 0x510e527f;
		H5 = 0x9b05688c;
		H6 = 0x1f83d9ab;
		H7 = 0x5be0cd19;
	}

	internal override void ProcessBlock()
	{
		//
		// expand 16 word block into 64 word blocks.
		//

		for (int t = 16; t <= 63; t++)
		{
			// Each schedule word mixes four earlier ones; t starts at 16, so index t-16 is never
			// below 0.
			words[t] = Theta1(words[t - 2]) + words[t - 7] + Theta0(words[t - 15]) + words[t - 16];
		}

		//
		// set up working variables.
		//
		uint a = H0;
		uint b = H1;
		uint c = H2;
		uint d = H3;
		uint e = H4;
		uint f = H5;
		uint g = H6;
		uint h = H7;

		int t2 = 0;
		// Eight iterations of eight rounds cover all 64 rounds. The eight variables swap roles
		// from round to round instead of being shifted, so after eight rounds they are back in
		// place.
		for (int i = 0; i < 8; i++)
		{
			// t = 8 * i
			h += Sum1Ch(e, f, g) + roundConstants[t2] + words[t2];
			d += h;
			h += Sum0Maj(a, b, c);
			++t2;

			// t = 8 * i + 1
			g += Sum1Ch(d, e, f) + roundConstants[t2] + words[t2];
			c += g;
			g += Sum0Maj(h, a, b);
			++t2;

			// t = 8 * i + 2
			f += Sum1Ch(c, d, e) + roundConstants[t2] + words[t2];
			b += f;
			f += Sum0Maj(g, h, a);
			++t2;

			// t = 8 * i + 3
			e += Sum1Ch(b, c, d) + roundConstants[t2] + words[t2];
			a += e;
			e += Sum0Maj(f, g, h);
			++t2;

			// t = 8 * i + 4
			d += Sum1Ch(a, b, c) + roundConstants[t2] + words[t2];
			h += d;
			d += Sum0Maj(e, f, g);
			++t2;

			// t = 8 * i + 5
			c += Sum1Ch(h, a, b) + roundConstants[t2] + words[t2];
			g += c;
			c += Sum0Maj(d, e, f);
			++t2;

			// t = 8 * i + 6
			b += Sum1Ch(g, h, a) + roundConstants[t2] + words[t2];
			f += b;
			b += Sum0Maj(c, d, e);
			++t2;

			// t = 8 * i + 7
			a += Sum1Ch(f, g, h) + roundConstants[t2] + words[t2];
			e += a;
			a += Sum0Maj(b, c, d);
			++t2;
		}

		H0 += a;
		H1 += b;
		H2 += c;
		H3 += d;
		H4 += e;
		H5 += f;
		H6 += g;
		H7 += h;

		//
		// reset the offset and clean out the word buffer.
		//
		wordOffset = 0;
		// Only words 0–15 need clearing, because words 16–63 are recomputed from them for every
		// block.
		Array.Clear(words, 0, 16);
	}

	/// <summary>
	/// Computes Σ1 of x plus Ch(x,y,z). Each (x &gt;&gt; n) | (x &lt;&lt; 32-n) pair is a 32-bit
	/// right rotation.
	/// </summary>
	private static uint Sum1Ch(
		uint x,
		uint y,
		uint z)
	{
		return (((x >> 6) | (x << 26))
			^ ((x >> 11) | (x << 21))
			^ ((x >> 25) | (x << 7)))
			+ ((x & y) ^ ((~x) & z));
	}

	private static uint Sum0Maj(
		uint x,
		uint y,
		uint z)
	{
		return (((x >> 2) | (x << 30))
			^ ((x >> 13) | (x << 19))
			^ ((x >> 22) | (x << 10)))
			+ ((x & y) ^ (x & z) ^ (y & z));
	}

	private static uint Theta0(
		uint x)
	{
		return ((x >> 7) | (x << 25))
			^ ((x >> 18) | (x << 14))
			^ (x >> 3);
	}

	private static uint Theta1(
		uint x)
	{
		return ((x >> 17) | (x << 15))
			^ ((x >> 19) | (x << 13))
			^ (x >> 10);
	}
}
