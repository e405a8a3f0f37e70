/*
 * Computes a sponge-style hash over an 8-byte rate. Input bytes are gathered in buffer; each time
 * eight are present they are XORed little-endian into x0, and then the twelve-round Permute runs
 * over all five state words. The first PeekChunk or ReadChunk pads the partial block and switches
 * to squeezing, and from then until Flush both write methods throw. Output is taken from x0 eight
 * bytes per Permute, and bytes not yet handed out stay in buffer for the next read. ReadChunk and
 * Flush reset the state so the instance can hash again.
 */
using System;

internal sealed class AsconHash : IByteStreamReader, IByteStream
{
	private ulong x0;
	private ulong x1;
	private ulong x2;
	private ulong x3;
	private ulong x4;
	private int bufferPosition;
	private bool squeezing;
	private readonly byte[] buffer = new byte[8];

	public AsconHash()
	{
		Flush();
	}

	public string GetText()
	{
		return StringTable2.Lookup(-2078001051);
	}

	public int GetPosition()
	{
		// ReadInto passes this value as the number of output bytes, so it always produces 32
		// bytes.
		return 32;
	}

	public int GetCapacity()
	{
		return 8;
	}

	public void WriteByte(byte input)
	{
		if (squeezing)
			throw new InvalidOperationException(StringTable2.Lookup(-2078000795));
		buffer[bufferPosition] = input;
		if (++bufferPosition == 8)
		{
			x0 ^= EndianBitConverter.ReadUInt64LittleEndianAt(buffer, 0);
			bufferPosition = 0;
			Permute();
		}
	}

	public void WriteChunk(byte[] data, int offset, int length)
	{
		ArgumentChecks.daag(data, offset, length, StringTable2.Lookup(-2076846701));
		if (squeezing)
			throw new InvalidOperationException(StringTable2.Lookup(-2078000795));
		if (length < 1)
			return;
		// Bytes needed to complete the partial block. E.g. with bufferPosition 5 and length 20, 3
		// bytes complete it, two full blocks are absorbed straight from data, and the last byte
		// stays in buffer with bufferPosition 1.
		int blockRemainder = 8 - bufferPosition;
		if (length < blockRemainder)
		{
			Array.Copy(data, offset, buffer, bufferPosition, length);
			bufferPosition += length;
			return;
		}
		int dataFilled = 0;
		if (bufferPosition > 0)
		{
			Array.Copy(data, offset, buffer, bufferPosition, blockRemainder);
			x0 ^= EndianBitConverter.ReadUInt64LittleEndianAt(buffer, 0);
			dataFilled = blockRemainder;
			Permute();
		}
		while ((length - dataFilled) >= 8)
		{
			x0 ^= EndianBitConverter.ReadUInt64LittleEndianAt(data, offset + dataFilled);
			dataFilled += 8;
			Permute();
		}
		int remainderLength = length - dataFilled;
		Array.Copy(data, offset + dataFilled, buffer, 0, remainderLength);
		bufferPosition = remainderLength;
	}

	public int ReadInto(byte[] output, int outOff)
	{
		return ReadChunk(output, outOff, GetPosition());
	}

	public void Flush()
	{
		x0 = 15745374255817443307UL;
		x1 = 14734905824818166121UL;
		x2 = 16667980376626976305UL;
		x3 = 1072114354614917324UL;
		x4 = 16164673763700313054UL;
		Array.Clear(buffer, 0, buffer.Length);
		bufferPosition = 0;
		squeezing = false;
	}

	public int ReadChunk(byte[] data, int offset, int length)
	{
		ArgumentChecks.daah(data, offset, length, StringTable2.Lookup(-2078000707));
		int result = PeekChunk(data, offset, length);
		Flush();
		return result;
	}

	public int PeekChunk(byte[] data, int offset, int length)
	{
		ArgumentChecks.daah(data, offset, length, StringTable2.Lookup(-2078000707));
		int result = length;
		if (!squeezing)
		{
			FinishAbsorbing();
			squeezing = true;
			// A position of 8 marks buffer as holding no unread output, so the next bytes come
			// from a fresh Permute.
			bufferPosition = 8;
		}
		if (bufferPosition < 8)
		{
			int missing = 8 - bufferPosition;
			if (length <= missing)
			{
				Array.Copy(buffer, bufferPosition, data, offset, length);
				bufferPosition += length;
				return result;
			}
			Array.Copy(buffer, bufferPosition, data, offset, missing);
			offset += missing;
			length -= missing;
			bufferPosition = 8;
		}
		while (length >= 8)
		{
			Permute();
			EndianBitConverter.WriteUInt64LittleEndianAt(x0, data, offset);
			offset += 8;
			length -= 8;
		}
		if (length > 0)
		{
			Permute();
			EndianBitConverter.WriteUInt64LittleEndian(x0, buffer);
			Array.Copy(buffer, 0, data, offset, length);
			bufferPosition = length;
		}
		return result;
	}

	private void FinishAbsorbing()
	{
		int cpos = bufferPosition << 3;
		// cpos counts the valid bits, and the mask keeps only those low bytes of buffer. E.g.
		// bufferPosition 3 gives cpos 24 and mask 0xFFFFFF, and the next line sets one padding bit
		// just above them; with an empty buffer the mask is zero and only bit 0 is set.
		x0 ^= EndianBitConverter.ReadUInt64LittleEndianAt(buffer, 0) & (0x00FFFFFFFFFFFFFFUL >> (56 - cpos));
		x0 ^= 1UL << cpos;
	}

	private void Permute()
	{
		Round(0x00000000000000F0);
		Round(0x00000000000000E1);
		Round(0x00000000000000D2);
		Round(0x00000000000000C3);
		Round(0x00000000000000B4);
		Round(0x00000000000000A5);
		Round(0x0000000000000096);
		Round(0x0000000000000087);
		Round(0x0000000000000078);
		Round(0x0000000000000069);
		Round(0x000000000000005A);
		Round(0x000000000000004B);
	}

	private void Round(ulong rc)
	{
		ulong e = x2 ^ rc;
		// All five results are computed from the old words before any word is overwritten, because
		// each result uses several of them; the round constant enters only through e.
		ulong a00 = x0 ^ x1 ^ e ^ x3 ^ (x1 & (x0 ^ e ^ x4));
		ulong a01 = x0 ^ e ^ x3 ^ x4 ^ ((x1 ^ e) & (x1 ^ x3));
		ulong a02 = x1 ^ e ^ x4 ^ (x3 & x4);
		ulong a03 = x0 ^ x1 ^ e ^ (~x0 & (x3 ^ x4));
		ulong a04 = x1 ^ x3 ^ x4 ^ ((x0 ^ x4) & x1);
		x0 = a00 ^ LongByteSwapper.cpxy(a00, 19) ^ LongByteSwapper.cpxy(a00, 28);
		x1 = a01 ^ LongByteSwapper.cpxy(a01, 39) ^ LongByteSwapper.cpxy(a01, 61);
		x2 = ~(a02 ^ LongByteSwapper.cpxy(a02, 1) ^ LongByteSwapper.cpxy(a02, 6));
		x3 = a03 ^ LongByteSwapper.cpxy(a03, 10) ^ LongByteSwapper.cpxy(a03, 17);
		x4 = a04 ^ LongByteSwapper.cpxy(a04, 7) ^ LongByteSwapper.cpxy(a04, 41);
	}
}
