/*
 * Buffers at most 64 input bytes in cmor and counts them in cmos. ComputeHash then writes a
 * 32-byte result that cmot derives from that input, while the name and size it reports are fixed
 * values.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BlockHasher2 : lao
{
	public BlockHasher2(lao source)
	{
		this.cmop = source.cmop;
	}

	public global::System.String GetName()
	{
		return "hmac-sha256";
	}

	public int GetOutputSize()
	{
		return 32;
	}

	public void WriteByte(byte value)
	{
		if (this.cmos > 63)
		{
			throw new global::System.ArgumentException("Too much input");
		}
		this.cmor[this.cmos++] = value;
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		// The call is rejected before anything is copied unless cmos + count stays within 64; with
		// 60 bytes buffered, count 4 passes and count 5 throws.
		if (this.cmos > (64 - count))
		{
			throw new global::System.ArgumentException("Too much input");
		}

		global::System.Array.Copy(sourceArray: buffer, sourceIndex: offset, destinationArray: this.cmor, destinationIndex: this.cmos, length: count);

		this.cmos += count;
	}

	public int ComputeHash(byte[] output, int offset)
	{
		byte[] temp;

		// The static calls take 8, 16 and 8 bytes from matching offsets 8, 24 and 48 of temp and
		// cmor, and fill output contiguously from offset.
		temp = new byte[64]; this.cmot(temp);
		lao.cmot(temp, 8, this.cmor, 8, output, offset, 8);
		lao.cmot(temp, 24, this.cmor, 24, output, offset + 8, 16);
		lao.cmot(temp, 48, this.cmor, 48, output, offset + 24, 8);
		this.cmot();

		return 32;
	}
}
