/*
 * Keyed digest over the 32-byte buffer cmor. The constructor absorbs the key and squeezes 640
 * bytes into ten entries each of cmoq and cmop. Update XORs input into cmor and runs cmot on each
 * full block, and FinishInto pads and squeezes output.
 */
using System;

internal sealed class BlockDigest : lao
{
	public BlockDigest(byte[] key)
	{
		byte[] derived = new byte[640];
		Update(key, 0, key.Length);
		FinishInto(derived, 0, derived.Length);
		cmop = new ulong[10][];
		cmoq = new uint[10][];
		for (int i = 0; i < 10; i++)
		{
			cmop[i] = new ulong[8];
			cmoq[i] = new uint[8];
			// cmoq[i] starts at byte i*32 and cmop[i] at i*64; for i = 9 that is 288 and 576.
			lao.cmot(cmoq[i], derived, i << 5);
			lao.cmot(cmop[i], derived, i << 6);
		}
	}

	public string GetName()
	{
		return StringTable.cgza(1246111619);
	}

	public void UpdateByte(byte input)
	{
		cmor[this.cmos++] ^= input;
		if (this.cmos == 32)
		{
			this.cmot(cmor);
			this.cmos = 0;
		}
	}

	public void Update(byte[] input, int offset, int length)
	{
		int i = offset;
		// With cmos = 20 and length = 50, (70 >> 5) = 2 blocks absorb 12 then 32 bytes, leaving 6
		// buffered.
		for (int blocks = (length + this.cmos) >> 5; blocks > 0; blocks--)
		{
			while (this.cmos < 32)
			{
				cmor[this.cmos++] ^= input[i++];
			}
			this.cmot(cmor);
			this.cmos = 0;
		}
		while (i < offset + length)
		{
			cmor[this.cmos++] ^= input[i++];
		}
	}

	public int FinishInto(byte[] output, int offset, int length)
	{
		int result = length;
		cmor[this.cmos] ^= 31;
		cmor[31] ^= 128;
		while (length >= 32)
		{
			this.cmot(cmor);
			Array.Copy(cmor, 0, output, offset, 32);
			offset += 32;
			length -= 32;
		}
		if (length > 0)
		{
			this.cmot(cmor);
			Array.Copy(cmor, 0, output, offset, length);
		}
		this.cmot();
		return result;
	}
}
