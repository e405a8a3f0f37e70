/*
 * Computes a 16-byte Poly1305 tag over a byte stream. Attach checks the parameters and calls
 * SetKey, which derives the multiplier limbs r and the final addend k, then calls Flush to clear
 * the message state. WriteByte and WriteBytes buffer input in byte1 and pass each complete 16-byte
 * block to ProcessBlock, which folds the block into the accumulator H modulo 2^130-5. ReadBytes
 * pads and processes any partial block, reduces the accumulator, adds k, writes the tag and resets
 * for the next message under the same key.
 */
using System;


internal sealed class AesBlockCipher : ITextStream
{
	#region fields

	/// <summary>
	/// Tag length, and also the block size the optional cipher must report, since it transforms the
	/// 16-byte nonce into the 16-byte addend.
	/// </summary>
	private const int TagSize = 16;

	private readonly IHashSource cipher;

	/// <summary>
	/// The first 16 key bytes after clamping, held as five 26-bit limbs.
	/// </summary>
	private uint r0;
	private uint r1;
	private uint r2;
	private uint r3;
	private uint r4;

	/// <summary>
	/// Each r limb times 5. Because 2^130 is congruent to 5 modulo 2^130-5, partial products that
	/// pass 2^130 fold back multiplied by 5.
	/// </summary>
	private uint s1;
	private uint s2;
	private uint s3;
	private uint s4;

	/// <summary>
	/// 128-bit value added to the accumulator at the end. It is key bytes 16-31 when there is no
	/// cipher, otherwise the cipher's output for the nonce.
	/// </summary>
	private uint k0;
	private uint k1;
	private uint k2;
	private uint k3;

	/// <summary>
	/// Number of bytes buffered in byte1. It is between 0 and 15 between calls, because a full
	/// buffer is processed at once.
	/// </summary>
	private int byte1idx;

	/// <summary>
	/// Accumulator as five 26-bit limbs. After ProcessBlock, H1 can hold a few bits more than 26
	/// until the next carry pass.
	/// </summary>
	private uint H0;
	private uint H1;
	private uint H2;
	private uint H3;
	private uint H4;

	private byte[] byte1 = new byte[16];

	#endregion

	#region static

	public AesBlockCipher()
	{
		cipher = null;
	}

	public AesBlockCipher(IHashSource cipher)
	{
		// The cipher's block size must be 16, or the nonce and the derived addend would not fit
		// one block.
		if (cipher.GetHashSize() != TagSize)
			throw new ArgumentException(StringTable2.Lookup(-2077769129));

		this.cipher = cipher;
	}

	#endregion

	#region initialization

	public void Attach(ICipherParameters parameters)
	{
		byte[] nonce = null;
		if (cipher != null)
		{
			// With a cipher, the parameters must wrap a nonce around the inner key parameter.
			if (!(parameters is ByteWrapper2 wrapper))
				throw new ArgumentException(StringTable2.Lookup(-2077769113), nameof(parameters));

			nonce = wrapper.ToArray();
			parameters = wrapper.GetInner();
		}

		if (!(parameters is KeyParameter keyParameter))
			throw new ArgumentException(StringTable2.Lookup(-2077768993));

		SetKey(keyParameter, nonce);
		// Clears any accumulator state left over from a previous key.
		Flush();
	}

	private void SetKey(KeyParameter keyParameter, byte[] nonce)
	{
		byte[] key = keyParameter.GetBytes();
		if (key.Length != 32)
			throw new ArgumentException(StringTable2.Lookup(-2077766324));

		if (cipher != null)
		{
			if (nonce == null || nonce.Length != 16)
				throw new ArgumentException(StringTable2.Lookup(-2077768968));
		}

		uint t0 = EndianBitConverter.ReadUInt32LittleEndianAt(key, 0);
		uint t1 = EndianBitConverter.ReadUInt32LittleEndianAt(key, 4);
		uint t2 = EndianBitConverter.ReadUInt32LittleEndianAt(key, 8);
		uint t3 = EndianBitConverter.ReadUInt32LittleEndianAt(key, 12);

		// The shifts cut the 128-bit value at bits 0, 26, 52, 78 and 104, and the masks also apply
		// the Poly1305 clamp. For example, 0x03ffff03 keeps limb bits 0-1 and clears bits 2-7,
		// which are bits 28-33 of r. r4 keeps 20 bits, so bits 124-127 are dropped.
		r0 = t0 & 0x03ffffff;
		r1 = ((t0 >> 26) | (t1 << 6)) & 0x03ffff03;
		r2 = ((t1 >> 20) | (t2 << 12)) & 0x03ffc0ff;
		r3 = ((t2 >> 14) | (t3 << 18)) & 0x03f03fff;
		r4 = (t3 >> 8) & 0x000fffff;

		s1 = r1 * 5;
		s2 = r2 * 5;
		s3 = r3 * 5;
		s4 = r4 * 5;

		if (cipher == null)
		{
			k0 = EndianBitConverter.ReadUInt32LittleEndianAt(key, 16);
			k1 = EndianBitConverter.ReadUInt32LittleEndianAt(key, 20);
			k2 = EndianBitConverter.ReadUInt32LittleEndianAt(key, 24);
			k3 = EndianBitConverter.ReadUInt32LittleEndianAt(key, 28);
		}
		else
		{
			// The cipher is keyed with bytes 16-31 and transforms the 16-byte nonce; the result
			// becomes k.
			byte[] fixedKey = new byte[16];
			cipher.Initialize(true, new KeyParameter(key, 16, 16));
			cipher.Transform(nonce, 0, fixedKey, 0);
			k0 = EndianBitConverter.ReadUInt32LittleEndianAt(fixedKey, 0);
			k1 = EndianBitConverter.ReadUInt32LittleEndianAt(fixedKey, 4);
			k2 = EndianBitConverter.ReadUInt32LittleEndianAt(fixedKey, 8);
			k3 = EndianBitConverter.ReadUInt32LittleEndianAt(fixedKey, 12);
		}
	}

	public string ReadText()
	{
		return cipher != null ? "Poly1305-" + cipher.GetAlgorithmName() : "Poly1305";
	}

	#endregion

	#region Mac

	public int GetPosition()
	{
		return TagSize;
	}

	public void WriteByte(byte input)
	{
		byte1[byte1idx++] = input;
		if (byte1idx == 16)
		{
			ProcessBlock(byte1, 0);
			byte1idx = 0;
		}
	}

	public void WriteBytes(byte[] input, int inOff, int len)
	{
		ArgumentChecks.CheckInput(input, inOff, len, StringTable2.Lookup(-2076846701));

		// Free space left in byte1. For example, with byte1idx 10 and len 20, 6 bytes complete the
		// buffered block, no further full block remains (14 < 16), and 14 bytes are buffered.
		int copied = 16 - byte1idx;

		// Input that does not fill the buffer is only appended. When len equals the free space,
		// the block is completed and processed below.
		if (len < copied)
		{
			Array.Copy(input, inOff, byte1, byte1idx, len);
			byte1idx += len;
			return;
		}

		int position = 0;
		if (byte1idx > 0)
		{
			Array.Copy(input, inOff, byte1, byte1idx, copied);
			position = copied;
			ProcessBlock(byte1, 0);
		}

		// Complete blocks are read straight from the input without copying.
		while ((len - position) >= 16)
		{
			ProcessBlock(input, inOff + position);
			position += 16;
		}

		int remaining = len - position;
		Array.Copy(input, inOff + position, byte1, 0, remaining);
		byte1idx = remaining;
	}

	private void ProcessBlock(byte[] block, int offset)
	{
		uint t0 = EndianBitConverter.ReadUInt32LittleEndianAt(block, offset + 0);
		uint t1 = EndianBitConverter.ReadUInt32LittleEndianAt(block, offset + 4);
		uint t2 = EndianBitConverter.ReadUInt32LittleEndianAt(block, offset + 8);
		uint t3 = EndianBitConverter.ReadUInt32LittleEndianAt(block, offset + 12);

		// Adds the block as a 130-bit number. The 0x01000000 in limb 4 is bit 128, the high bit
		// appended to every full block.
		H0 += t0 & 0x3ffffff;
		H1 += ((t1 << 6) | (t0 >> 26)) & 0x3ffffff;
		H2 += ((t2 << 12) | (t1 >> 20)) & 0x3ffffff;
		H3 += ((t3 << 18) | (t2 >> 14)) & 0x3ffffff;
		H4 += 0x01000000u | (t3 >> 8);


		// Multiplies H by r modulo 2^130-5 using the schoolbook method. Each term is below 2^58
		// and there are five terms, so each sum fits in a ulong.
		ulong tp0 = (ulong) H0 * (ulong) r0 + (ulong) H1 * (ulong) s4 + (ulong) H2 * (ulong) s3 + (ulong) H3 * (ulong) s2 + (ulong) H4 * (ulong) s1;
		ulong tp1 = (ulong) H0 * (ulong) r1 + (ulong) H1 * (ulong) r0 + (ulong) H2 * (ulong) s4 + (ulong) H3 * (ulong) s3 + (ulong) H4 * (ulong) s2;
		ulong tp2 = (ulong) H0 * (ulong) r2 + (ulong) H1 * (ulong) r1 + (ulong) H2 * (ulong) r0 + (ulong) H3 * (ulong) s4 + (ulong) H4 * (ulong) s3;
		ulong tp3 = (ulong) H0 * (ulong) r3 + (ulong) H1 * (ulong) r2 + (ulong) H2 * (ulong) r1 + (ulong) H3 * (ulong) r0 + (ulong) H4 * (ulong) s4;
		ulong tp4 = (ulong) H0 * (ulong) r4 + (ulong) H1 * (ulong) r3 + (ulong) H2 * (ulong) r2 + (ulong) H3 * (ulong) r1 + (ulong) H4 * (ulong) r0;

		// Carry pass. The carry out of limb 4 is multiplied by 5 and added into H0, and a single
		// carry from H0 moves into H1.
		H0 = (uint) tp0 & 0x3ffffff;
		tp1 += tp0 >> 26;
		H1 = (uint) tp1 & 0x3ffffff;
		tp2 += tp1 >> 26;
		H2 = (uint) tp2 & 0x3ffffff;
		tp3 += tp2 >> 26;
		H3 = (uint) tp3 & 0x3ffffff;
		tp4 += tp3 >> 26;
		H4 = (uint) tp4 & 0x3ffffff;
		H0 += ((uint) (tp4 >> 26)) * 5;
		H1 += H0 >> 26;
		H0 &= 0x3ffffff;
	}

	public int ReadBytes(byte[] output, int outOff)
	{
		ArgumentChecks.CheckOutput(output, outOff, TagSize, StringTable2.Lookup(-2076847580));

		// A short final block is padded with 0x01 and then zeros. The bit 128 that ProcessBlock
		// adds is cancelled beforehand, because the 0x01 byte marks the end instead.
		if (byte1idx > 0)
		{
			if (byte1idx < 16)
			{
				byte1[byte1idx++] = 1;
				while (byte1idx < 16)
				{
					byte1[byte1idx++] = 0;
				}
				H4 -= 0x01000000u;
			}
			ProcessBlock(byte1, 0);
		}

		// Adds 5 and carries. If bit 26 of H4 is then set, h was at least 2^130-5, and the value
		// keeps h+5 mod 2^130, which equals h-p. Otherwise ((0-1)*5) cast to int is -5, which
		// removes the 5 again.
		H0 += 5;
		H1 += H0 >> 26;
		H0 &= 0x3ffffff;
		H2 += H1 >> 26;
		H1 &= 0x3ffffff;
		H3 += H2 >> 26;
		H2 &= 0x3ffffff;
		H4 += H3 >> 26;
		H3 &= 0x3ffffff;
		// Limbs are packed into 32-bit words, k is added word by word with carries, and the final
		// carry drops out, so the tag is (h + k) mod 2^128.
		long g0 = (int) (((H4 >> 26) - 1) * 5) + ((long)k0 + (H0 | (H1 << 26)));
		EndianBitConverter.WriteUInt32LittleEndianAt((uint) g0, output, outOff + 0);
		long g1 = (g0 >> 32) + ((long)k1 + ((H1 >> 6) | (H2 << 20)));
		EndianBitConverter.WriteUInt32LittleEndianAt((uint) g1, output, outOff + 4);
		long g2 = (g1 >> 32) + ((long)k2 + ((H2 >> 12) | (H3 << 14)));
		EndianBitConverter.WriteUInt32LittleEndianAt((uint) g2, output, outOff + 8);
		EndianBitConverter.WriteUInt32LittleEndianAt((uint) ((g2 >> 32) + ((long)k3 + ((H3 >> 18) | (H4 << 8)))), output, outOff + 12);
		Flush();
		return TagSize;
	}

	/// <summary>
	/// Resets only the message state; r, s and k stay, so the same key can produce further tags.
	/// </summary>
	public void Flush()
	{
		byte1idx = 0;
		H0 = H1 = H2 = H3 = H4 = 0;
	}

	#endregion
}
