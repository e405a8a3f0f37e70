/*
 * Computes a 16-byte digest over 16-byte blocks. Input collects in buffer; each full block updates
 * a running checksum and is mixed into a 48-byte state through the substitution table. CopyTo pads
 * the data, folds in the checksum, outputs 16 state bytes and resets. The copy constructor and
 * GetNext/SetNext copy the whole state, so a partial digest can be forked or restored.
 */
using System;

internal sealed class PaddedBlockHash : BlockCipher, IChainable
{
	private int stateOffset;

	private byte[] state = new byte[48];

	private int bufferOffset;

	private byte[] buffer = new byte[16];

	private byte[] checksum = new byte[16];

	private int checksumOffset;

	private static readonly byte[] substitution;

	public string Description()
	{
		return StringPool.Lookup(-188312236);
	}

	public int Length()
	{
		return 16;
	}

	public int Position()
	{
		return 16;
	}

	public PaddedBlockHash()
	{
		Flush();
	}

	public PaddedBlockHash(PaddedBlockHash origin)
	{
		CopyState(origin);
	}

	private void CopyState(PaddedBlockHash origin)
	{
		Array.Copy(origin.state, 0, state, 0, origin.state.Length);
		stateOffset = origin.stateOffset;
		Array.Copy(origin.buffer, 0, buffer, 0, origin.buffer.Length);
		bufferOffset = origin.bufferOffset;
		Array.Copy(origin.checksum, 0, checksum, 0, origin.checksum.Length);
		checksumOffset = origin.checksumOffset;
	}

	public int CopyTo(byte[] output, int outputOffset)
	{
		// Padding fills the rest of the block with its own count: with 5 bytes buffered, 11 bytes
		// of value 11 are added. An empty buffer gets a full block of 16s.
		byte b = (byte)(buffer.Length - bufferOffset);
		for (int i = bufferOffset; i < buffer.Length; i++)
		{
			buffer[i] = b;
		}
		UpdateChecksum(buffer);
		ProcessBlock(buffer);
		// The checksum is hashed as one last block, after the padded data block has already been
		// folded into it.
		ProcessBlock(checksum);
		Array.Copy(state, stateOffset, output, outputOffset, 16);
		Flush();
		return 16;
	}

	public void Flush()
	{
		stateOffset = 0;
		for (int i = 0; i != state.Length; i++)
		{
			state[i] = 0;
		}
		bufferOffset = 0;
		for (int j = 0; j != buffer.Length; j++)
		{
			buffer[j] = 0;
		}
		checksumOffset = 0;
		for (int k = 0; k != checksum.Length; k++)
		{
			checksum[k] = 0;
		}
	}

	public void WriteByte(byte value)
	{
		buffer[bufferOffset++] = value;
		if (bufferOffset != 16)
		{
			return;
		}
		UpdateChecksum(buffer);
		ProcessBlock(buffer);
		bufferOffset = 0;
	}

	public void WriteBytes(byte[] input, int offset, int count)
	{
		while (bufferOffset != 0 && count > 0)
		{
			WriteByte(input[offset]);
			offset++;
			count--;
		}
		// Only counts above 16 take this bulk path; an exact final 16 bytes goes through
		// WriteByte, which processes the block once it is full.
		while (count > 16)
		{
			Array.Copy(input, offset, buffer, 0, 16);
			UpdateChecksum(buffer);
			ProcessBlock(buffer);
			count -= 16;
			offset += 16;
		}
		for (; count > 0; count--)
		{
			WriteByte(input[offset]);
			offset++;
		}
	}

	internal void UpdateChecksum(byte[] block)
	{
		int num = checksum[15];
		for (int i = 0; i < 16; i++)
		{
			// Each checksum byte is XORed with the table entry at input byte XOR previous checksum
			// byte, chained from checksum[15] at the start.
			num = (checksum[i] = (byte)(checksum[i] ^ substitution[(block[i] ^ num) & 0xFF]));
		}
	}

	internal void ProcessBlock(byte[] block)
	{
		int num3;
		for (num3 = 0; num3 < 16; num3++)
		{
			// Before mixing, the middle third of the state holds the block and the last third
			// holds the block XOR the first third.
			state[num3 + 16] = block[num3];
			state[num3 + 32] = (byte)(block[num3] ^ state[num3]);
		}
		int num = 0;
		int num2 = 0;
		while (num2 < 18)
		{
			for (num3 = 0; num3 < 48; num3++)
			{
				num = state[num3] = (byte)(state[num3] ^ substitution[num]);
				num &= 0xFF;
			}
			// Between the 18 rounds, the running value is advanced by the round number, mod 256.
			num = (num + num2) % 256;
			num2++;
		}
	}

	public IChainable GetNext()
	{
		return new PaddedBlockHash(this);
	}

	public void SetNext(IChainable other)
	{
		PaddedBlockHash origin = (PaddedBlockHash)other;
		CopyState(origin);
	}
}
