/*
 * Computes a 64-byte digest over a byte stream using a block-chaining compression function. Input
 * bytes are stored back to front in buffer, so each full block holds its bytes in reverse order.
 * Every full block goes through Compress, which mixes it into hashState keyed by counter, the
 * running bit count, while AddBlock sums it into checksum. CopyTo pads the tail, runs three final
 * compressions, writes the byte-reversed state and calls Flush, so one instance can hash message
 * after message. Transform and Encrypt, driven by the static tables, do all the mixing.
 */
using System;

internal abstract class BlockHashBase : BlockCipher, IChainable
{
	/// <summary>
	/// Per-round constants: Encrypt reads entries 0 through 11 and XORs each into the 64-byte round
	/// key.
	/// </summary>
	private static readonly byte[][] roundConstants;

	/// <summary>
	/// Used as the counter block for the two final compressions in CopyTo.
	/// </summary>
	private static readonly byte[] zeroBlock;

	/// <summary>
	/// Transform indexes tables 0 to 7 with byte values 0 to 255, one table per 8-byte row of the
	/// block.
	/// </summary>
	private static readonly ulong[][] lookupTables;

	private readonly byte[] initialState = new byte[64];

	/// <summary>
	/// Running count of hashed bits as a 512-bit big-endian number, with index 63 least
	/// significant.
	/// </summary>
	private readonly byte[] counter = new byte[64];

	/// <summary>
	/// Sum of all hashed blocks modulo 2^512, in the same byte order as counter.
	/// </summary>
	private readonly byte[] checksum = new byte[64];

	private readonly byte[] roundKey = new byte[64];

	private readonly byte[] paddedBlock = new byte[64];

	private readonly byte[] hashState = new byte[64];

	/// <summary>
	/// Shared scratch: Compress saves the old state here, WriteBytes stages input here and CopyTo
	/// stages output here, so each use must finish before the next Compress.
	/// </summary>
	private readonly byte[] tempBlock = new byte[64];

	private readonly byte[] buffer = new byte[64];

	/// <summary>
	/// Index of the last stored byte. It counts down from 64 (empty) to 0 (full), so 64 -
	/// bufferOffset bytes are buffered.
	/// </summary>
	private int bufferOffset = 64;

	/// <summary>
	/// iv must hold at least 64 bytes. It is kept twice: in initialState so Flush can restore it,
	/// and as the live hashState.
	/// </summary>
	protected BlockHashBase(byte[] iv)
	{
		Array.Copy(iv, initialState, 64);
		Array.Copy(iv, hashState, 64);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public abstract string Description();

	public abstract IChainable GetNext();

	public abstract int Length();

	/// <summary>
	/// Writes the finished digest to output[offset] through output[offset + 63] and returns 64, so
	/// output needs 64 bytes of room from offset.
	/// </summary>
	public virtual int CopyTo(byte[] output, int offset)
	{
		// Example: with 3 bytes buffered, bufferOffset is 61 and length is 3. Indices 0 to 60 are
		// cleared, index 60 then takes the 1 marker, and the data lands in 61 to 63. With nothing
		// buffered the block is all zero except a 1 at index 63.
		int length = 64 - bufferOffset;
		for (int i = 0; i != 64 - length; i++)
		{
			paddedBlock[i] = 0;
		}
		paddedBlock[63 - length] = 1;
		if (bufferOffset != 64)
		{
			Array.Copy(buffer, bufferOffset, paddedBlock, 64 - length, length);
		}
		// As in WriteByte, Compress sees the counter before this tail's bits are added, and the
		// checksum includes the whole padded block.
		Compress(hashState, counter, paddedBlock);
		AddLength(counter, length * 8);
		AddBlock(checksum, paddedBlock);
		// These two compressions use the zero block as counter, folding first the total bit count
		// and then the checksum into the state.
		Compress(hashState, zeroBlock, counter);
		Compress(hashState, zeroBlock, checksum);
		// Undoes the back-to-front byte order; tempBlock is free here because no Compress runs
		// before the copy.
		Reverse(hashState, tempBlock);
		Array.Copy(tempBlock, 0, output, offset, 64);
		// Resets all state, so a second CopyTo with no new input gives the digest of the empty
		// message, not a repeat.
		Flush();
		return 64;
	}

	/// <summary>
	/// Returns a fixed 64 no matter how many bytes are buffered.
	/// </summary>
	public int Position()
	{
		return 64;
	}

	/// <summary>
	/// Restores the state the constructor left. roundKey, paddedBlock and tempBlock are scratch and
	/// are overwritten before they are read again.
	/// </summary>
	public void Flush()
	{
		bufferOffset = 64;
		ByteUtil.Fill(counter, 0);
		ByteUtil.Fill(checksum, 0);
		Array.Copy(initialState, 0, hashState, 0, 64);
		ByteUtil.Fill(buffer, 0);
	}

	/// <summary>
	/// Copies another instance's hashing state so both can continue independently from the same
	/// point. other must be a BlockHashBase or the cast throws; tempBlock is not copied because it
	/// holds nothing between calls.
	/// </summary>
	public void SetNext(IChainable other)
	{
		BlockHashBase source = (BlockHashBase)other;
		Array.Copy(source.initialState, 0, initialState, 0, 64);
		Array.Copy(source.counter, 0, counter, 0, 64);
		Array.Copy(source.checksum, 0, checksum, 0, 64);
		Array.Copy(source.roundKey, 0, roundKey, 0, 64);
		Array.Copy(source.paddedBlock, 0, paddedBlock, 0, 64);
		Array.Copy(source.hashState, 0, hashState, 0, 64);
		Array.Copy(source.buffer, 0, buffer, 0, 64);
		bufferOffset = source.bufferOffset;
	}

	/// <summary>
	/// Stores each byte one slot below the last, so the first byte of a block sits at index 63 and
	/// the 64th at index 0.
	/// </summary>
	public void WriteByte(byte input)
	{
		int offset = bufferOffset - 1;
		bufferOffset = offset;
		buffer[offset] = input;
		if (bufferOffset != 0)
		{
			return;
		}
		// The block is compressed with the bit count of the data before it, and only then are its
		// 512 bits added to the counter.
		Compress(hashState, counter, buffer);
		AddLength(counter, 512);
		AddBlock(checksum, buffer);
		bufferOffset = 64;
	}

	/// <summary>
	/// First tops up a partly filled buffer byte by byte. Then it hashes whole 64-byte runs
	/// directly, which happens only once the buffer is empty, and finally buffers the remainder.
	/// The result matches calling WriteByte on every byte.
	/// </summary>
	public void WriteBytes(byte[] input, int offset, int length)
	{
		while (bufferOffset != 64 && length > 0)
		{
			byte value = input[offset++];
			WriteByte(value);
			length--;
		}
		for (; length >= 64; length -= 64)
		{
			Array.Copy(input, offset, tempBlock, 0, 64);
			// Reversing the run reproduces the back-to-front layout WriteByte would have built, so
			// both paths hash the same block.
			Reverse(tempBlock, buffer);
			Compress(hashState, counter, buffer);
			AddLength(counter, 512);
			AddBlock(checksum, buffer);
			offset += 64;
		}
		while (length > 0)
		{
			WriteByte(input[offset++]);
			length--;
		}
	}

	/// <summary>
	/// Mixes the block in place. Output word j combines byte j of each of the eight 8-byte rows,
	/// with row r looked up in table 7 - r, and is written back little-endian into bytes 8j to
	/// 8j+7. All eight words are computed before any byte is written, because every word reads from
	/// every row.
	/// </summary>
	private void Transform(byte[] block)
	{
		ulong value = lookupTables[0][block[56] & 0xFF] ^ lookupTables[1][block[48] & 0xFF] ^ lookupTables[2][block[40] & 0xFF] ^ lookupTables[3][block[32] & 0xFF] ^ lookupTables[4][block[24] & 0xFF] ^ lookupTables[5][block[16] & 0xFF] ^ lookupTables[6][block[8] & 0xFF] ^ lookupTables[7][block[0] & 0xFF];
		ulong[] words = new ulong[8] { value, 0uL, 0uL, 0uL, 0uL, 0uL, 0uL, 0uL };
		value = 0uL;
		value ^= lookupTables[0][block[57] & 0xFF];
		value ^= lookupTables[1][block[49] & 0xFF];
		value ^= lookupTables[2][block[41] & 0xFF];
		value ^= lookupTables[3][block[33] & 0xFF];
		value ^= lookupTables[4][block[25] & 0xFF];
		value ^= lookupTables[5][block[17] & 0xFF];
		value ^= lookupTables[6][block[9] & 0xFF];
		value ^= lookupTables[7][block[1] & 0xFF];
		words[1] = value;
		value = 0uL;
		value ^= lookupTables[0][block[58] & 0xFF];
		value ^= lookupTables[1][block[50] & 0xFF];
		value ^= lookupTables[2][block[42] & 0xFF];
		value ^= lookupTables[3][block[34] & 0xFF];
		value ^= lookupTables[4][block[26] & 0xFF];
		value ^= lookupTables[5][block[18] & 0xFF];
		value ^= lookupTables[6][block[10] & 0xFF];
		value ^= lookupTables[7][block[2] & 0xFF];
		words[2] = value;
		value = 0uL;
		value ^= lookupTables[0][block[59] & 0xFF];
		value ^= lookupTables[1][block[51] & 0xFF];
		value ^= lookupTables[2][block[43] & 0xFF];
		value ^= lookupTables[3][block[35] & 0xFF];
		value ^= lookupTables[4][block[27] & 0xFF];
		value ^= lookupTables[5][block[19] & 0xFF];
		value ^= lookupTables[6][block[11] & 0xFF];
		value ^= lookupTables[7][block[3] & 0xFF];
		words[3] = value;
		value = 0uL;
		value ^= lookupTables[0][block[60] & 0xFF];
		value ^= lookupTables[1][block[52] & 0xFF];
		value ^= lookupTables[2][block[44] & 0xFF];
		value ^= lookupTables[3][block[36] & 0xFF];
		value ^= lookupTables[4][block[28] & 0xFF];
		value ^= lookupTables[5][block[20] & 0xFF];
		value ^= lookupTables[6][block[12] & 0xFF];
		value ^= lookupTables[7][block[4] & 0xFF];
		words[4] = value;
		value = 0uL;
		value ^= lookupTables[0][block[61] & 0xFF];
		value ^= lookupTables[1][block[53] & 0xFF];
		value ^= lookupTables[2][block[45] & 0xFF];
		value ^= lookupTables[3][block[37] & 0xFF];
		value ^= lookupTables[4][block[29] & 0xFF];
		value ^= lookupTables[5][block[21] & 0xFF];
		value ^= lookupTables[6][block[13] & 0xFF];
		value ^= lookupTables[7][block[5] & 0xFF];
		words[5] = value;
		value = 0uL;
		value ^= lookupTables[0][block[62] & 0xFF];
		value ^= lookupTables[1][block[54] & 0xFF];
		value ^= lookupTables[2][block[46] & 0xFF];
		value ^= lookupTables[3][block[38] & 0xFF];
		value ^= lookupTables[4][block[30] & 0xFF];
		value ^= lookupTables[5][block[22] & 0xFF];
		value ^= lookupTables[6][block[14] & 0xFF];
		value ^= lookupTables[7][block[6] & 0xFF];
		words[6] = value;
		value = 0uL;
		value ^= lookupTables[0][block[63] & 0xFF];
		value ^= lookupTables[1][block[55] & 0xFF];
		value ^= lookupTables[2][block[47] & 0xFF];
		value ^= lookupTables[3][block[39] & 0xFF];
		value ^= lookupTables[4][block[31] & 0xFF];
		value ^= lookupTables[5][block[23] & 0xFF];
		value ^= lookupTables[6][block[15] & 0xFF];
		value ^= lookupTables[7][block[7] & 0xFF];
		words[7] = value;
		value = words[0];
		block[7] = (byte)(value >> 56);
		block[6] = (byte)(value >> 48);
		block[5] = (byte)(value >> 40);
		block[4] = (byte)(value >> 32);
		block[3] = (byte)(value >> 24);
		block[2] = (byte)(value >> 16);
		block[1] = (byte)(value >> 8);
		block[0] = (byte)value;
		value = words[1];
		block[15] = (byte)(value >> 56);
		block[14] = (byte)(value >> 48);
		block[13] = (byte)(value >> 40);
		block[12] = (byte)(value >> 32);
		block[11] = (byte)(value >> 24);
		block[10] = (byte)(value >> 16);
		block[9] = (byte)(value >> 8);
		block[8] = (byte)value;
		value = words[2];
		block[23] = (byte)(value >> 56);
		block[22] = (byte)(value >> 48);
		block[21] = (byte)(value >> 40);
		block[20] = (byte)(value >> 32);
		block[19] = (byte)(value >> 24);
		block[18] = (byte)(value >> 16);
		block[17] = (byte)(value >> 8);
		block[16] = (byte)value;
		value = words[3];
		block[31] = (byte)(value >> 56);
		block[30] = (byte)(value >> 48);
		block[29] = (byte)(value >> 40);
		block[28] = (byte)(value >> 32);
		block[27] = (byte)(value >> 24);
		block[26] = (byte)(value >> 16);
		block[25] = (byte)(value >> 8);
		block[24] = (byte)value;
		value = words[4];
		block[39] = (byte)(value >> 56);
		block[38] = (byte)(value >> 48);
		block[37] = (byte)(value >> 40);
		block[36] = (byte)(value >> 32);
		block[35] = (byte)(value >> 24);
		block[34] = (byte)(value >> 16);
		block[33] = (byte)(value >> 8);
		block[32] = (byte)value;
		value = words[5];
		block[47] = (byte)(value >> 56);
		block[46] = (byte)(value >> 48);
		block[45] = (byte)(value >> 40);
		block[44] = (byte)(value >> 32);
		block[43] = (byte)(value >> 24);
		block[42] = (byte)(value >> 16);
		block[41] = (byte)(value >> 8);
		block[40] = (byte)value;
		value = words[6];
		block[55] = (byte)(value >> 56);
		block[54] = (byte)(value >> 48);
		block[53] = (byte)(value >> 40);
		block[52] = (byte)(value >> 32);
		block[51] = (byte)(value >> 24);
		block[50] = (byte)(value >> 16);
		block[49] = (byte)(value >> 8);
		block[48] = (byte)value;
		value = words[7];
		block[63] = (byte)(value >> 56);
		block[62] = (byte)(value >> 48);
		block[61] = (byte)(value >> 40);
		block[60] = (byte)(value >> 32);
		block[59] = (byte)(value >> 24);
		block[58] = (byte)(value >> 16);
		block[57] = (byte)(value >> 8);
		block[56] = (byte)value;
	}

	private void Xor(byte[] target, byte[] source)
	{
		for (int i = 0; i < 64; i++)
		{
			target[i] ^= source[i];
		}
	}

	/// <summary>
	/// Enciphers block under key with twelve round keys and leaves the result in key, overwriting
	/// it. roundKey starts as a copy of key; each round XORs in the next constant and transforms it
	/// before XORing it into the data, so roundConstants needs at least 12 entries.
	/// </summary>
	private void Encrypt(byte[] key, byte[] block)
	{
		Array.Copy(key, 0, roundKey, 0, 64);
		Xor(key, block);
		Transform(key);
		for (int i = 0; i < 11; i++)
		{
			Xor(roundKey, roundConstants[i]);
			Transform(roundKey);
			Xor(key, roundKey);
			Transform(key);
		}
		Xor(roundKey, roundConstants[11]);
		Transform(roundKey);
		Xor(key, roundKey);
	}

	/// <summary>
	/// The new state is E(K, block) XOR old state XOR block, where K = Transform(state XOR
	/// counterBlock) and E is Encrypt.
	/// </summary>
	private void Compress(byte[] state, byte[] counterBlock, byte[] block)
	{
		// Saves the old state for the final feed-forward, which is why tempBlock cannot carry data
		// across this call.
		Array.Copy(state, 0, tempBlock, 0, 64);
		Xor(state, counterBlock);
		Transform(state);
		Encrypt(state, block);
		Xor(state, tempBlock);
		Xor(state, block);
	}

	/// <summary>
	/// Adds bits with carry to a 512-bit big-endian number, index 63 least significant. Only the
	/// low 16 bits of bits are added, which covers the 512 and at most 504 passed here. Example:
	/// adding 512 (0x0200) adds 0x00 at index 63 and 0x02 plus any carry at index 62.
	/// </summary>
	private void AddLength(byte[] target, int bits)
	{
		int sum = (target[63] & 0xFF) + (bits & 0xFF);
		target[63] = (byte)sum;
		sum = (target[62] & 0xFF) + ((bits >> 8) & 0xFF) + (sum >> 8);
		target[62] = (byte)sum;
		for (int i = 61; i >= 0; i--)
		{
			if (sum <= 0)
			{
				break;
			}
			sum = (target[i] & 0xFF) + (sum >> 8);
			target[i] = (byte)sum;
		}
	}

	/// <summary>
	/// Adds source into target as 512-bit big-endian numbers. A carry out of index 0 is dropped, so
	/// the sum wraps modulo 2^512.
	/// </summary>
	private void AddBlock(byte[] target, byte[] source)
	{
		int sum = 0;
		int i = 63;
		while (i >= 0)
		{
			sum = (target[i] & 0xFF) + (source[i] & 0xFF) + (sum >> 8);
			target[i] = (byte)sum;
			i--;
		}
	}

	/// <summary>
	/// Writes source back to front into target. The two arrays must differ, since in place the
	/// bytes would be overwritten before they are read, and target must be at least as long as
	/// source.
	/// </summary>
	private void Reverse(byte[] source, byte[] target)
	{
		int length = source.Length;
		for (int i = 0; i < length; i++)
		{
			target[length - 1 - i] = source[i];
		}
	}
}
