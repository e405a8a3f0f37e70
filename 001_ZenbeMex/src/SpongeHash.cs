/*
 * Hashes input using five 64-bit state words and an 8-byte block. Writes are absorbed into state0,
 * with a Permute after each full block. The first output call pads and switches to squeezing,
 * after which output comes 8 bytes per Permute. ReadBlock produces 32 bytes through FinishHash,
 * which then resets. Close restores the fixed starting state, and input is refused while
 * squeezing.
 */
using System;

internal sealed class SpongeHash : ExtendableDigest, ByteWriter3
{
	private ulong state0;

	private ulong state1;

	private ulong state2;

	private ulong state3;

	private ulong state4;

	private int bufferPosition;

	private bool squeezing;

	private readonly byte[] buffer = new byte[8];

	public SpongeHash()
	{
		Close();
	}

	public string Text()
	{
		return StringTable.GetString(1246040594);
	}

	public int Offset()
	{
		return 32;
	}

	public int Remaining()
	{
		return 8;
	}

	public void WriteByte(byte value)
	{
		if (squeezing)
		{
			throw new InvalidOperationException(StringTable.GetString(1246040850));
		}
		buffer[bufferPosition] = value;
		int position = bufferPosition + 1;
		bufferPosition = position;
		// After every eighth byte the block is XORed into state0 and permuted, so while absorbing
		// the buffer never holds a full block.
		if (position == 8)
		{
			state0 ^= ByteWordConverter.ReadUInt64(buffer, 0);
			bufferPosition = 0;
			Permute();
		}
	}

	public void Write(byte[] input, int offset, int length)
	{
		ArgumentChecker.CheckInputBuffer(input, offset, length, StringTable.GetString(1247082355));
		if (squeezing)
		{
			throw new InvalidOperationException(StringTable.GetString(1246040850));
		}
		if (length < 1)
		{
			return;
		}
		int available = 8 - bufferPosition;
		// Example: with 3 bytes buffered and 20 written, 5 bytes complete the block, one full
		// 8-byte block follows from input, and the last 7 bytes are buffered.
		if (length < available)
		{
			Array.Copy(input, offset, buffer, bufferPosition, length);
			bufferPosition += length;
			return;
		}
		int processed = 0;
		if (bufferPosition > 0)
		{
			Array.Copy(input, offset, buffer, bufferPosition, available);
			state0 ^= ByteWordConverter.ReadUInt64(buffer, 0);
			processed += available;
			Permute();
		}
		while (processed + 8 <= length)
		{
			state0 ^= ByteWordConverter.ReadUInt64(input, offset + processed);
			processed += 8;
			Permute();
		}
		int rest = length - processed;
		Array.Copy(input, offset + processed, buffer, 0, rest);
		bufferPosition = rest;
	}

	public int ReadBlock(byte[] output, int offset)
	{
		return FinishHash(output, offset, Offset());
	}

	public void Close()
	{
		state0 = 15745374255817443307uL;
		state1 = 14734905824818166121uL;
		state2 = 16667980376626976305uL;
		state3 = 1072114354614917324uL;
		state4 = 16164673763700313054uL;
		Array.Clear(buffer, 0, buffer.Length);
		bufferPosition = 0;
		squeezing = false;
	}

	public int FinishHash(byte[] output, int offset, int length)
	{
		ArgumentChecker.CheckOutputBuffer(output, offset, length, StringTable.GetString(1246040810));
		int result = ProcessFinal(output, offset, length);
		Close();
		return result;
	}

	public int ProcessFinal(byte[] output, int offset, int length)
	{
		ArgumentChecker.CheckOutputBuffer(output, offset, length, StringTable.GetString(1246040810));
		int result = length;
		// Padding happens only on the first output call. Setting bufferPosition to 8 marks the
		// squeeze buffer as empty, so the next output comes from a fresh Permute.
		if (!squeezing)
		{
			Pad();
			squeezing = true;
			bufferPosition = 8;
		}
		if (bufferPosition < 8)
		{
			int available = 8 - bufferPosition;
			if (length <= available)
			{
				Array.Copy(buffer, bufferPosition, output, offset, length);
				bufferPosition += length;
				return result;
			}
			Array.Copy(buffer, bufferPosition, output, offset, available);
			offset += available;
			length -= available;
			bufferPosition = 8;
		}
		while (length >= 8)
		{
			Permute();
			ByteWordConverter.WriteUInt64(state0, output, offset);
			offset += 8;
			length -= 8;
		}
		// A partial block keeps its unread bytes in buffer. A 12-byte request serves one full
		// block plus 4 bytes and leaves bufferPosition at 4, so a following 4-byte request is
		// answered from buffer without a Permute.
		if (length > 0)
		{
			Permute();
			ByteWordConverter.WriteUInt64(state0, buffer);
			Array.Copy(buffer, 0, output, offset, length);
			bufferPosition = length;
		}
		return result;
	}

	private void Pad()
	{
		// bits is 8 times the buffered byte count, from 0 to 56. The shifted mask keeps that many
		// low bits, and the 1 is set at bit position bits. For example, 3 buffered bytes give a
		// 24-bit mask and bit 24.
		int bits = bufferPosition << 3;
		state0 ^= (ByteWordConverter.ReadUInt64(buffer, 0) & (72057594037927935uL >> 56 - bits)) ^ (1uL << bits);
	}

	private void Permute()
	{
		// Twelve rounds, with constants falling by 15 from 240 to 75.
		Round(240uL);
		Round(225uL);
		Round(210uL);
		Round(195uL);
		Round(180uL);
		Round(165uL);
		Round(150uL);
		Round(135uL);
		Round(120uL);
		Round(105uL);
		Round(90uL);
		Round(75uL);
	}

	private void Round(ulong constant)
	{
		ulong t = state2 ^ constant;
		ulong x0 = state0 ^ state1 ^ t ^ state3 ^ (state1 & (state0 ^ t ^ state4));
		ulong x1 = state0 ^ t ^ state3 ^ state4 ^ ((state1 ^ t) & (state1 ^ state3));
		ulong x2 = state1 ^ t ^ state4 ^ (state3 & state4);
		ulong x3 = state0 ^ state1 ^ t ^ (~state0 & (state3 ^ state4));
		ulong x4 = state1 ^ state3 ^ state4 ^ ((state0 ^ state4) & state1);
		state0 = x0 ^ BitOps2.Rotate(x0, 19) ^ BitOps2.Rotate(x0, 28);
		state1 = x1 ^ BitOps2.Rotate(x1, 39) ^ BitOps2.Rotate(x1, 61);
		state2 = ~(x2 ^ BitOps2.Rotate(x2, 1) ^ BitOps2.Rotate(x2, 6));
		state3 = x3 ^ BitOps2.Rotate(x3, 10) ^ BitOps2.Rotate(x3, 17);
		state4 = x4 ^ BitOps2.Rotate(x4, 7) ^ BitOps2.Rotate(x4, 41);
	}
}
