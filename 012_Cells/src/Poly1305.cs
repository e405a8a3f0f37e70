/*
 * Computes a 16-byte Poly1305 authentication tag. The key is split into a clamped multiplier r,
 * with precomputed 5·r limbs, and a final addend k. Input is buffered into 16-byte blocks, and
 * each block is added into the accumulator h, then h is multiplied by r modulo 2^130−5 using five
 * 26-bit limbs. DoFinal folds in the buffered tail, fully reduces h, adds k modulo 2^128, writes
 * the tag and clears h, while r and k persist until the next Init. When a transform is supplied, k
 * is that transform's encryption of a 16-byte nonce under the key's second half.
 */
using System;

internal sealed class Poly1305 : BlockCipher3
{
	private readonly byte[] singleByte = new byte[1];

	private readonly IStreamTransform cipher;

	private uint r0;

	private uint r1;

	private uint r2;

	private uint r3;

	private uint r4;

	private uint s1;

	private uint s2;

	private uint s3;

	private uint s4;

	private uint k0;

	private uint k1;

	private uint k2;

	private uint k3;

	private byte[] currentBlock = new byte[16];

	private int currentBlockOffset;

	private uint h0;

	private uint h1;

	private uint h2;

	private uint h3;

	private uint h4;

	public Poly1305()
	{
		this.cipher = null;
	}

	/// <summary>
	/// The supplied transform must report GetPosition() equal to 16, otherwise construction fails.
	/// </summary>
	public Poly1305(IStreamTransform cipher)
	{
		if (cipher.GetPosition() != 16)
		{
			throw new ArgumentException(StringPool.Lookup(-188394265));
		}
		this.cipher = cipher;
	}

	/// <summary>
	/// With a transform, parameters must be a CascadeStream whose IV is the nonce and whose inner
	/// parameters hold the key; without one, a bare KeyBytes is expected. Reset follows so
	/// re-keying never keeps an old accumulator.
	/// </summary>
	public void Init(CipherParameters parameters)
	{
		byte[] nonce = null;
		if (this.cipher != null)
		{
			if (!(parameters is CascadeStream))
			{
				throw new ArgumentException(StringPool.Lookup(-188394281), StringPool.Lookup(-188394358));
			}
			CascadeStream cascade = (CascadeStream)parameters;
			nonce = cascade.GetIV();
			parameters = cascade.GetParameters();
		}
		if (!(parameters is KeyBytes))
		{
			throw new ArgumentException(StringPool.Lookup(-188394337));
		}
		this.SetKey(((KeyBytes)parameters).GetKey(), nonce);
		this.Reset();
	}

	/// <summary>
	/// Rejects keys other than 32 bytes, and with a transform also demands a 16-byte nonce.
	/// </summary>
	private void SetKey(byte[] key, byte[] nonce)
	{
		if (key.Length != 32)
		{
			throw new ArgumentException(StringPool.Lookup(-188395405));
		}
		if (this.cipher != null)
		{
			if (nonce == null || nonce.Length != 16)
			{
				throw new ArgumentException(StringPool.Lookup(-188393604));
			}
		}
		uint bits = ArrayUtil.ReadUInt32LE(key, 0);
		uint bits2 = ArrayUtil.ReadUInt32LE(key, 4);
		uint bits3 = ArrayUtil.ReadUInt32LE(key, 8);
		uint bits4 = ArrayUtil.ReadUInt32LE(key, 12);
		// Splits the first 16 little-endian key bytes into the five 26-bit limbs of r, the masks
		// also clearing the clamped bits; r4 keeps only 20 bits.
		this.r0 = (bits & 67108863u);
		this.r1 = ((bits >> 26 | bits2 << 6) & 67108611u);
		this.r2 = ((bits2 >> 20 | bits3 << 12) & 67092735u);
		this.r3 = ((bits3 >> 14 | bits4 << 18) & 66076671u);
		this.r4 = ((bits4 >> 8) & 1048575u);
		// Since 2^130 ≡ 5 modulo 2^130−5, product terms that pass limb 4 wrap back multiplied by
		// 5, so s = 5·r is precomputed once per key.
		this.s1 = this.r1 * 5u;
		this.s2 = this.r2 * 5u;
		this.s3 = this.r3 * 5u;
		this.s4 = this.r4 * 5u;
		byte[] keyBlock;
		int offset;
		// Without a transform k is simply key bytes 16 to 31; with one, those bytes key the
		// transform and k is the encrypted nonce.
		if (this.cipher == null)
		{
			keyBlock = key;
			offset = 16;
		}
		else
		{
			keyBlock = new byte[16];
			offset = 0;
			this.cipher.Initialize(true, new KeyBytes(key, 16, 16));
			this.cipher.TransformBlock(nonce, 0, keyBlock, 0);
		}
		this.k0 = ArrayUtil.ReadUInt32LE(keyBlock, offset);
		this.k1 = ArrayUtil.ReadUInt32LE(keyBlock, offset + 4);
		this.k2 = ArrayUtil.ReadUInt32LE(keyBlock, offset + 8);
		this.k3 = ArrayUtil.ReadUInt32LE(keyBlock, offset + 12);
	}

	public string AlgorithmName
	{
		get
		{
			if (this.cipher == null)
			{
				return StringPool.Lookup(-188393686);
			}
			return StringPool.Lookup(-188393638) + this.cipher.GetText();
		}
	}

	public int GetMacSize()
	{
		return 16;
	}

	public void Update(byte input)
	{
		this.singleByte[0] = input;
		this.BlockUpdate(this.singleByte, 0, 1);
	}

	/// <summary>
	/// A full buffer is processed only when more input arrives, so the last block, full or partial,
	/// always waits for DoFinal. Example: 40 bytes give blocks of 16, 16 and 8; the first two are
	/// processed as the next ones start and the 8 stay buffered.
	/// </summary>
	public void BlockUpdate(byte[] input, int offset, int length)
	{
		int copied = 0;
		while (length > copied)
		{
			if (this.currentBlockOffset == 16)
			{
				this.ProcessBlock();
				this.currentBlockOffset = 0;
			}
			int count = System.Math.Min(length - copied, 16 - this.currentBlockOffset);
			System.Array.Copy(input, copied + offset, this.currentBlock, this.currentBlockOffset, count);
			copied += count;
			this.currentBlockOffset += count;
		}
	}

	private void ProcessBlock()
	{
		int i;
		// A partial block gets a 0x01 byte right after its data plus zero fill, which takes the
		// place of the 2^128 bit that full blocks receive below.
		if (this.currentBlockOffset < 16)
		{
			this.currentBlock[this.currentBlockOffset] = 1;
			for (i = this.currentBlockOffset + 1; i < 16; i++)
			{
				this.currentBlock[i] = 0;
			}
		}
		ulong bits = ArrayUtil.ReadUInt32LE(this.currentBlock, 0);
		ulong bits2 = ArrayUtil.ReadUInt32LE(this.currentBlock, 4);
		ulong bits3 = ArrayUtil.ReadUInt32LE(this.currentBlock, 8);
		ulong bits4 = ArrayUtil.ReadUInt32LE(this.currentBlock, 12);
		// Pairing adjacent words in a ulong lets each shift take bits across the 32-bit boundary
		// when cutting the block into 26-bit limbs.
		this.h0 += (uint)(bits & 67108863uL);
		this.h1 += (uint)((bits2 << 32 | bits) >> 26 & 67108863uL);
		this.h2 += (uint)((bits3 << 32 | bits2) >> 20 & 67108863uL);
		this.h3 += (uint)((bits4 << 32 | bits3) >> 14 & 67108863uL);
		this.h4 += (uint)(bits4 >> 8);
		// Full blocks add 2^128, which is 1 << 24 in limb 4 because that limb starts at bit 104.
		if (this.currentBlockOffset == 16)
		{
			this.h4 += 16777216u;
		}
		// Schoolbook product h·r, each d holding the coefficient of 2^(26i), with the wrapped
		// terms using the s limbs.
		ulong d0 = Poly1305.MultiplyWide(this.h0, this.r0) + Poly1305.MultiplyWide(this.h1, this.s4) + Poly1305.MultiplyWide(this.h2, this.s3) + Poly1305.MultiplyWide(this.h3, this.s2) + Poly1305.MultiplyWide(this.h4, this.s1);
		ulong d1 = Poly1305.MultiplyWide(this.h0, this.r1) + Poly1305.MultiplyWide(this.h1, this.r0) + Poly1305.MultiplyWide(this.h2, this.s4) + Poly1305.MultiplyWide(this.h3, this.s3) + Poly1305.MultiplyWide(this.h4, this.s2);
		ulong d2 = Poly1305.MultiplyWide(this.h0, this.r2) + Poly1305.MultiplyWide(this.h1, this.r1) + Poly1305.MultiplyWide(this.h2, this.r0) + Poly1305.MultiplyWide(this.h3, this.s4) + Poly1305.MultiplyWide(this.h4, this.s3);
		ulong d3 = Poly1305.MultiplyWide(this.h0, this.r3) + Poly1305.MultiplyWide(this.h1, this.r2) + Poly1305.MultiplyWide(this.h2, this.r1) + Poly1305.MultiplyWide(this.h3, this.r0) + Poly1305.MultiplyWide(this.h4, this.s4);
		ulong d4 = Poly1305.MultiplyWide(this.h0, this.r4) + Poly1305.MultiplyWide(this.h1, this.r3) + Poly1305.MultiplyWide(this.h2, this.r2) + Poly1305.MultiplyWide(this.h3, this.r1) + Poly1305.MultiplyWide(this.h4, this.r0);
		// The carry chain trims each limb to 26 bits, feeds limb 4's overflow back into limb 0
		// times 5, and passes one more carry into h1, leaving h only partly reduced for the next
		// block.
		this.h0 = ((uint)d0 & 67108863u);
		d1 += d0 >> 26;
		this.h1 = ((uint)d1 & 67108863u);
		d2 += d1 >> 26;
		this.h2 = ((uint)d2 & 67108863u);
		d3 += d2 >> 26;
		this.h3 = ((uint)d3 & 67108863u);
		d4 += d3 >> 26;
		this.h4 = ((uint)d4 & 67108863u);
		this.h0 += (uint)(d4 >> 26) * 5u;
		this.h1 += this.h0 >> 26;
		this.h0 &= 67108863u;
	}

	public int DoFinal(byte[] output, int outOffset)
	{
		// An empty message skips ProcessBlock, so h stays zero and the tag equals k.
		ArgumentGuard.CheckOutputLength(output, outOffset, 16, StringPool.Lookup(-188393669));
		if (this.currentBlockOffset > 0)
		{
			this.ProcessBlock();
		}
		// Completes the carry chain, including the ×5 wrap from limb 4, so h is nearly reduced
		// before the final comparison.
		this.h1 += this.h0 >> 26;
		this.h0 &= 67108863u;
		this.h2 += this.h1 >> 26;
		this.h1 &= 67108863u;
		this.h3 += this.h2 >> 26;
		this.h2 &= 67108863u;
		this.h4 += this.h3 >> 26;
		this.h3 &= 67108863u;
		this.h0 += (this.h4 >> 26) * 5u;
		this.h4 &= 67108863u;
		this.h1 += this.h0 >> 26;
		this.h0 &= 67108863u;
		// Computes g = h + 5 − 2^130; when h ≥ 2^130−5, g is non-negative and is the reduced
		// value, otherwise g4 borrows and its top bit is set.
		uint g0 = this.h0 + 5u;
		uint carry = g0 >> 26;
		g0 &= 67108863u;
		uint g1 = this.h1 + carry;
		carry = g1 >> 26;
		g1 &= 67108863u;
		uint g2 = this.h2 + carry;
		carry = g2 >> 26;
		g2 &= 67108863u;
		uint g3 = this.h3 + carry;
		carry = g3 >> 26;
		g3 &= 67108863u;
		uint g4 = this.h4 + carry - 67108864u;
		// Branch-free select: a set sign bit yields carry 0 and keeps h, a clear one yields all
		// ones and takes g.
		carry = (g4 >> 31) - 1u;
		uint mask = ~carry;
		this.h0 = (this.h0 & mask | (g0 & carry));
		this.h1 = (this.h1 & mask | (g1 & carry));
		this.h2 = (this.h2 & mask | (g2 & carry));
		this.h3 = (this.h3 & mask | (g3 & carry));
		this.h4 = (this.h4 & mask | (g4 & carry));
		// Repacks the 26-bit limbs into four 32-bit words and adds k with carries; the carry out
		// of the top word is dropped, giving the sum mod 2^128.
		ulong f0 = (ulong)(this.h0 | this.h1 << 26) + (ulong)this.k0;
		ulong f1 = (ulong)(this.h1 >> 6 | this.h2 << 20) + (ulong)this.k1;
		ulong f2 = (ulong)(this.h2 >> 12 | this.h3 << 14) + (ulong)this.k2;
		ulong f3 = (ulong)(this.h3 >> 18 | this.h4 << 8) + (ulong)this.k3;
		ArrayUtil.WriteUInt32LE((uint)f0, output, outOffset);
		f1 += f0 >> 32;
		ArrayUtil.WriteUInt32LE((uint)f1, output, outOffset + 4);
		f2 += f1 >> 32;
		ArrayUtil.WriteUInt32LE((uint)f2, output, outOffset + 8);
		ArrayUtil.WriteUInt32LE((uint)(f3 + (f2 >> 32)), output, outOffset + 12);
		this.Reset();
		return 16;
	}

	/// <summary>
	/// Only the buffer position and accumulator are cleared; r, s and k are kept.
	/// </summary>
	public void Reset()
	{
		this.currentBlockOffset = 0;
		this.h0 = ((this.h1 = (this.h2 = (this.h3 = (this.h4 = 0u)))));
	}

	private static ulong MultiplyWide(uint left, uint right)
	{
		return (ulong)left * (ulong)right;
	}
}
