/*
 * Computes a keyed digest over a bsv state. Attach builds a padded inner key and an outer key (the
 * raw key XORed with 255), then absorbs the padded key. WriteBytes and WriteByte feed data and
 * count the bytes. ReadBytes appends length padding and the outer key, then finishes through
 * digest.yra(d, e). Attach must come before writing or reading, and Flush resets the digest and
 * re-absorbs the padded key for reuse.
 */
using System;

internal sealed class KeyedHashStream : ITextStream
{
	public KeyedHashStream(int d)
	{
		this.digest = new bsv(d);
		this.macSize = d / 8;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string ReadText()
	{
		return StringTable2.Lookup(-2077769641);
	}

	public void Attach(ICipherParameters d)
	{
		if (d is KeyParameter)
		{
			byte[] array = ((KeyParameter)d).crcf();
			this.outerKey = new byte[array.Length];
			this.paddedKey = this.PadKey(array);
			// The XOR covers only the raw key's length, so outerKey carries no padding.
			for (int i = 0; i < this.outerKey.Length; i++)
			{
				this.outerKey[i] = (byte)(array[i] ^ byte.MaxValue);
			}
		}
		else
		{
			// Any parameter other than KeyParameter is rejected.
			throw new ArgumentException(StringTable2.Lookup(-2077769659));
		}
		this.digest.yra(this.paddedKey, 0, this.paddedKey.Length);
	}

	public int GetPosition()
	{
		return this.macSize;
	}

	public void WriteBytes(byte[] d, int e, int x)
	{
		ArgumentChecks.daag(d, e, x, StringTable2.Lookup(-2076846701));
		if (this.paddedKey == null)
		{
			throw new InvalidOperationException(this.ReadText() + StringTable2.Lookup(-2078004800));
		}
		this.digest.yra(d, e, x);
		this.byteCount += (ulong)x;
	}

	public void WriteByte(byte d)
	{
		this.digest.yra(d);
		this.byteCount += 1UL;
	}

	public int ReadBytes(byte[] d, int e)
	{
		if (this.paddedKey == null)
		{
			throw new InvalidOperationException(this.ReadText() + StringTable2.Lookup(-2078004800));
		}
		ArgumentChecks.daah(d, e, this.macSize, StringTable2.Lookup(-2076847580));
		this.AppendPadding();
		this.digest.yra(this.outerKey, 0, this.outerKey.Length);
		// The count restarts here, so the next message is counted from zero.
		this.byteCount = 0UL;
		return this.digest.yra(d, e);
	}

	public void Flush()
	{
		this.byteCount = 0UL;
		this.digest.yrd();
		if (this.paddedKey != null)
		{
			this.digest.yra(this.paddedKey, 0, this.paddedKey.Length);
		}
	}

	private void AppendPadding()
	{
		// Pads to the next yrc() boundary with a leading 128 byte, adding a whole extra yrc() when
		// fewer than 13 bytes would remain. For example, with yrc() = 64 and 60 bytes written, 4
		// remain, so 68 bytes are added and the total reaches 128. The padded key is itself a
		// whole number of yrc() units, so byteCount alone fixes the alignment.
		int num = this.digest.yrc() - (int)(this.byteCount % (ulong)((long)this.digest.yrc()));
		if (num < 13)
		{
			num += this.digest.yrc();
		}
		byte[] array = new byte[num];
		array[0] = 128;
		// The bit count fills the 8 bytes starting 12 from the end, leaving the last four bytes
		// zero.
		EndianBitConverter.WriteUInt64LittleEndianAt(this.byteCount * 8UL, array, array.Length - 12);
		this.digest.yra(array, 0, array.Length);
	}

	private byte[] PadKey(byte[] d)
	{
		// Rounds the key and its 0x80 byte up to whole blocks, adding one more block if fewer than
		// 13 bytes would be left. For example, a 60-byte key in 64-byte blocks becomes 128 bytes.
		int num = (d.Length / this.digest.yrc() + 1) * this.digest.yrc();
		if (this.digest.yrc() - d.Length % this.digest.yrc() < 13)
		{
			num += this.digest.yrc();
		}
		byte[] array = new byte[num];
		Array.Copy(d, 0, array, 0, d.Length);
		array[d.Length] = 128;
		// Only the key's bit count, as 32 bits, is stored 12 bytes from the end.
		EndianBitConverter.WriteUInt32LittleEndianAt((uint)(d.Length * 8), array, array.Length - 12);
		return array;
	}

	private bsv digest;

	private int macSize;

	private ulong byteCount;

	private byte[] paddedKey;

	private byte[] outerKey;
}
