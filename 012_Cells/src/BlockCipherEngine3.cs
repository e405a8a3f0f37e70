/*
 * Encrypts or decrypts one block at a time with a Rijndael-style cipher whose block is 128, 160,
 * 192, 224 or 256 bits, held as four row words of blockBits bits each. The constructor fixes the
 * row width, mask and rotation offsets. Initialize must run before any block: it builds the
 * round-key schedule and sets the round count. TransformBlock unpacks the input bytes into the
 * shared row fields, runs EncryptBlock or DecryptBlock on them, and packs the rows back into the
 * output. The static lookup tables are shared by every instance.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BlockCipherEngine3 : IStreamTransform
{
	/// <summary>
	/// Sizes the schedule: GenerateWorkingKey allocates maxRounds + 1 round keys whatever round
	/// count the key actually needs.
	/// </summary>
	private static readonly int maxRounds;

	/// <summary>
	/// Column count of the key-state matrix; it must be at least 8, the column count of the longest
	/// key (256 bits) that GenerateWorkingKey accepts.
	/// </summary>
	private static readonly int maxKeyColumns;

	/// <summary>
	/// The multiply helpers find a field product as antiLogTable[log a + log b], so each product
	/// costs table lookups instead of bit arithmetic.
	/// </summary>
	private static readonly byte[] logTable;

	private static readonly byte[] antiLogTable;

	private static readonly byte[] substitutionBox;

	private static readonly byte[] inverseSubstitutionBox;

	/// <summary>
	/// Used in order, one entry per expansion pass of GenerateWorkingKey.
	/// </summary>
	private static readonly byte[] roundConstants;

	/// <summary>
	/// Indexed 0 to 4 for block sizes 128 to 256 bits; entries 1 to 3 of a row give the rotations
	/// that ShiftRows applies to rows 1 to 3.
	/// </summary>
	private static readonly byte[][] encryptShiftTable;

	private static readonly byte[][] decryptShiftTable;

	/// <summary>
	/// Width of one row word in bits, a quarter of the block size. For a 128-bit block it is 32, so
	/// each row holds four bytes, one per column, and a block is blockBits / 2 = 16 bytes.
	/// </summary>
	private int blockBits;

	/// <summary>
	/// Low blockBits bits set; it cuts rotated rows back to row width. For 256-bit blocks every bit
	/// of the long is used, hence -1.
	/// </summary>
	private long blockMask;

	/// <summary>
	/// Set by GenerateWorkingKey, not by the constructor, because it depends on both key and block
	/// length.
	/// </summary>
	private int rounds;

	private int blockSize;

	/// <summary>
	/// Holds rounds + 1 round keys of four row words each; it stays null until Initialize, which
	/// TransformBlock checks.
	/// </summary>
	private long[][] workingKey;

	/// <summary>
	/// row0 to row3 are the state of the block being processed; every round step reads and rewrites
	/// them, so calls on one instance must not overlap.
	/// </summary>
	private long row0;

	private long row1;

	private long row2;

	private long row3;

	private bool forEncryption;

	private byte[] encryptShifts;

	private byte[] decryptShifts;

	/// <summary>
	/// Maps the block size to a row width, mask and rotation offsets; any size other than the five
	/// listed throws.
	/// </summary>
	public BlockCipherEngine3(int blockSizeBits)
	{
		if (blockSizeBits == 128)
		{
			blockBits = 32;
			blockMask = 4294967295L;
			encryptShifts = encryptShiftTable[0];
			decryptShifts = decryptShiftTable[0];
		}
		else if (blockSizeBits == 160)
		{
			blockBits = 40;
			blockMask = 1099511627775L;
			encryptShifts = encryptShiftTable[1];
			decryptShifts = decryptShiftTable[1];
		}
		else if (blockSizeBits == 192)
		{
			blockBits = 48;
			blockMask = 281474976710655L;
			encryptShifts = encryptShiftTable[2];
			decryptShifts = decryptShiftTable[2];
		}
		else if (blockSizeBits == 224)
		{
			blockBits = 56;
			blockMask = 72057594037927935L;
			encryptShifts = encryptShiftTable[3];
			decryptShifts = decryptShiftTable[3];
		}
		else
		{
			if (blockSizeBits != 256)
			{
				throw new ArgumentException(StringPool.Lookup(-188399518));
			}
			blockBits = 64;
			blockMask = -1L;
			encryptShifts = encryptShiftTable[4];
			decryptShifts = decryptShiftTable[4];
		}
		blockSize = blockSizeBits;
	}

	/// <summary>
	/// Adds a fixed log offset for the multiplier to the operand's log and looks the sum up in the
	/// antilog table; zero has no logarithm, so it returns 0 before any lookup.
	/// </summary>
	private byte MultiplyBy2(int value)
	{
		if (value == 0)
		{
			return 0;
		}
		return antiLogTable[25 + (logTable[value] & 0xFF)];
	}

	private byte MultiplyBy3(int value)
	{
		if (value == 0)
		{
			return 0;
		}
		return antiLogTable[1 + (logTable[value] & 0xFF)];
	}

	/// <summary>
	/// Unlike MultiplyBy2 and MultiplyBy3, these take the operand's log already looked up, with -1
	/// standing for a zero byte, so InverseMixColumns looks each byte's log up once and reuses it
	/// for four products.
	/// </summary>
	private byte MultiplyBy9(int logValue)
	{
		if (logValue < 0)
		{
			return 0;
		}
		return antiLogTable[199 + logValue];
	}

	private byte MultiplyBy11(int logValue)
	{
		if (logValue < 0)
		{
			return 0;
		}
		return antiLogTable[104 + logValue];
	}

	private byte MultiplyBy13(int logValue)
	{
		if (logValue < 0)
		{
			return 0;
		}
		return antiLogTable[238 + logValue];
	}

	private byte MultiplyBy14(int logValue)
	{
		if (logValue < 0)
		{
			return 0;
		}
		return antiLogTable[223 + logValue];
	}

	/// <summary>
	/// XOR is its own inverse, so the same step serves both directions.
	/// </summary>
	private void AddRoundKey(long[] roundKey)
	{
		row0 ^= roundKey[0];
		row1 ^= roundKey[1];
		row2 ^= roundKey[2];
		row3 ^= roundKey[3];
	}

	/// <summary>
	/// Rotates right by shift bits inside a blockBits-wide row; bits moved out at the bottom come
	/// back at the top through the left shift, and the mask drops anything above the row. Example
	/// with a 32-bit row and shift 8: 0x44332211 becomes 0x11443322, moving the byte in column 1 to
	/// column 0.
	/// </summary>
	private long Shift(long value, int shift)
	{
		ulong shifted = (ulong)value >> shift;
		if (shift > 31)
		{
			shifted &= 0xFFFFFFFFu;
		}
		return (long)(shifted | (ulong)(value << (blockBits - shift))) & blockMask;
	}

	/// <summary>
	/// Row 0 is never rotated, so shifts[0] is not read.
	/// </summary>
	private void ShiftRows(byte[] shifts)
	{
		row1 = Shift(row1, shifts[1]);
		row2 = Shift(row2, shifts[2]);
		row3 = Shift(row3, shifts[3]);
	}

	/// <summary>
	/// Replaces each of the blockBits / 8 bytes through the box, rebuilding the word from zero so
	/// bits above the row width stay clear.
	/// </summary>
	private long ApplySubstitution(long value, byte[] box)
	{
		long result = 0L;
		for (int shift = 0; shift < blockBits; shift += 8)
		{
			result |= (long)((long)box[(int)((value >> shift) & 0xFF)] & 0xFF) << shift;
		}
		return result;
	}

	private void Substitute(byte[] box)
	{
		row0 = ApplySubstitution(row0, box);
		row1 = ApplySubstitution(row1, box);
		row2 = ApplySubstitution(row2, box);
		row3 = ApplySubstitution(row3, box);
	}

	/// <summary>
	/// Each byte position across the four rows is one column; each output row combines all four
	/// input bytes with coefficients 2, 3, 1, 1 rotated by row. Results collect in temporaries
	/// because writing a row early would feed its new value into the later rows' sums.
	/// </summary>
	private void MixColumns()
	{
		long mixed3 = 0L;
		long mixed2 = 0L;
		long mixed1 = 0L;
		long mixed0 = 0L;
		for (int shift = 0; shift < blockBits; shift += 8)
		{
			int b0 = (int)((row0 >> shift) & 0xFFu);
			int b1 = (int)((row1 >> shift) & 0xFFu);
			int b2 = (int)((row2 >> shift) & 0xFFu);
			int b3 = (int)((row3 >> shift) & 0xFFu);
			mixed0 |= (long)((MultiplyBy2(b0) ^ MultiplyBy3(b1) ^ b2 ^ b3) & 0xFF) << shift;
			mixed1 |= (long)((MultiplyBy2(b1) ^ MultiplyBy3(b2) ^ b3 ^ b0) & 0xFF) << shift;
			mixed2 |= (long)((MultiplyBy2(b2) ^ MultiplyBy3(b3) ^ b0 ^ b1) & 0xFF) << shift;
			mixed3 |= (long)((MultiplyBy2(b3) ^ MultiplyBy3(b0) ^ b1 ^ b2) & 0xFF) << shift;
		}
		row0 = mixed0;
		row1 = mixed1;
		row2 = mixed2;
		row3 = mixed3;
	}

	/// <summary>
	/// Coefficients 14, 11, 13, 9 undo MixColumns; each byte is turned into its log (or -1 for
	/// zero) once before the four products.
	/// </summary>
	private void InverseMixColumns()
	{
		long mixed3 = 0L;
		long mixed2 = 0L;
		long mixed1 = 0L;
		long mixed0 = 0L;
		for (int shift = 0; shift < blockBits; shift += 8)
		{
			int b0 = (int)((row0 >> shift) & 0xFFu);
			int b1 = (int)((row1 >> shift) & 0xFFu);
			int b2 = (int)((row2 >> shift) & 0xFFu);
			int b3 = (int)((row3 >> shift) & 0xFFu);
			b0 = ((b0 == 0) ? (-1) : (logTable[b0] & 0xFF));
			b1 = ((b1 == 0) ? (-1) : (logTable[b1] & 0xFF));
			b2 = ((b2 == 0) ? (-1) : (logTable[b2] & 0xFF));
			b3 = ((b3 == 0) ? (-1) : (logTable[b3] & 0xFF));
			mixed0 |= (long)((MultiplyBy14(b0) ^ MultiplyBy11(b1) ^ MultiplyBy13(b2) ^ MultiplyBy9(b3)) & 0xFF) << shift;
			mixed1 |= (long)((MultiplyBy14(b1) ^ MultiplyBy11(b2) ^ MultiplyBy13(b3) ^ MultiplyBy9(b0)) & 0xFF) << shift;
			mixed2 |= (long)((MultiplyBy14(b2) ^ MultiplyBy11(b3) ^ MultiplyBy13(b0) ^ MultiplyBy9(b1)) & 0xFF) << shift;
			mixed3 |= (long)((MultiplyBy14(b3) ^ MultiplyBy11(b0) ^ MultiplyBy13(b1) ^ MultiplyBy9(b2)) & 0xFF) << shift;
		}
		row0 = mixed0;
		row1 = mixed1;
		row2 = mixed2;
		row3 = mixed3;
	}

	/// <summary>
	/// Accepts keys of 16 to 32 bytes in 4-byte steps and sets rounds from the longer of key and
	/// block: a 128-bit key with a 256-bit block gives 64 / 8 + 6 = 14 rounds, as does a 256-bit
	/// key with a 128-bit block (8 + 6).
	/// </summary>
	private long[][] GenerateWorkingKey(byte[] key)
	{
		int keyBits = key.Length * 8;
		byte[,] keyState = new byte[4, maxKeyColumns];
		long[][] schedule = new long[maxRounds + 1][];
		for (int i = 0; i < maxRounds + 1; i++)
		{
			schedule[i] = new long[4];
		}
		int keyColumns = 0;
		switch (keyBits)
		{
		case 128:
			keyColumns = 4;
			break;
		case 160:
			keyColumns = 5;
			break;
		case 192:
			keyColumns = 6;
			break;
		case 224:
			keyColumns = 7;
			break;
		case 256:
			keyColumns = 8;
			break;
		default:
			throw new ArgumentException(StringPool.Lookup(-188399538));
		}
		if (keyBits >= blockSize)
		{
			rounds = keyColumns + 6;
		}
		else
		{
			rounds = blockBits / 8 + 6;
		}
		// Key bytes fill the state column by column: byte j goes to row j % 4, column j / 4.
		int source = 0;
		for (int j = 0; j < key.Length; j++)
		{
			keyState[j % 4, j / 4] = key[source++];
		}
		// word counts schedule columns: column w goes to round key w / (blockBits / 8) at byte
		// position w mod (blockBits / 8). With a 128-bit block, word 5 lands in round key 1 at
		// bits 8 to 15 of each row.
		int word = 0;
		for (int i = 0; i < keyColumns && word < (rounds + 1) * (blockBits / 8); i++, word++)
		{
			for (int k = 0; k < 4; k++)
			{
				schedule[word / (blockBits / 8)][k] |= (long)(keyState[k, i] & 0xFF) << word * 8 % blockBits;
			}
		}
		int constantIndex = 0;
		// Each pass transforms the whole key state in place and appends up to keyColumns further
		// columns to the schedule.
		while (word < (rounds + 1) * (blockBits / 8))
		{
			for (int k = 0; k < 4; k++)
			{
				// Column 0 takes the S-box of the last column with rows rotated by one (row k
				// reads row k + 1); the round constant then goes into row 0 only.
				keyState[k, 0] ^= substitutionBox[keyState[(k + 1) % 4, keyColumns - 1] & 0xFF];
			}
			keyState[0, 0] ^= roundConstants[constantIndex++];
			// Up to six columns, every later column is XORed with its freshly updated left
			// neighbour.
			if (keyColumns <= 6)
			{
				for (int j = 1; j < keyColumns; j++)
				{
					for (int i = 0; i < 4; i++)
					{
						keyState[i, j] ^= keyState[i, j - 1];
					}
				}
			}
			else
			{
				// Above six columns, columns 1 to 3 chain as usual, column 4 takes the S-box of
				// column 3 instead of column 3 itself, and columns 5 onward chain again.
				for (int j = 1; j < 4; j++)
				{
					for (int i = 0; i < 4; i++)
					{
						keyState[i, j] ^= keyState[i, j - 1];
					}
				}
				for (int j = 0; j < 4; j++)
				{
					keyState[j, 4] ^= substitutionBox[keyState[j, 3] & 0xFF];
				}
				for (int j = 5; j < keyColumns; j++)
				{
					for (int i = 0; i < 4; i++)
					{
						keyState[i, j] ^= keyState[i, j - 1];
					}
				}
			}
			for (int i = 0; i < keyColumns; i++, word++)
			{
				// Stops once the schedule is full, so a pass that ends mid-round-key does not
				// write past the last round key.
				if (word >= (rounds + 1) * (blockBits / 8))
				{
					break;
				}
				for (int k = 0; k < 4; k++)
				{
					schedule[word / (blockBits / 8)][k] |= (long)(keyState[k, i] & 0xFF) << word * 8 % blockBits;
				}
			}
		}
		return schedule;
	}

	/// <summary>
	/// Anything other than KeyBytes is rejected with its type name in the message. Building the
	/// schedule also fixes rounds, so a new key redoes both.
	/// </summary>
	public void Initialize(bool encrypting, CipherParameters parameters)
	{
		if (!(parameters is KeyBytes))
		{
			throw new ArgumentException(StringPool.Lookup(-188399553) + StreamUtil.GetTypeName(parameters));
		}
		workingKey = GenerateWorkingKey(((KeyBytes)parameters).GetKey());
		forEncryption = encrypting;
	}

	[SpecialName]
	public string GetText()
	{
		return StringPool.Lookup(-188399384);
	}

	[SpecialName]
	public bool IsDone()
	{
		return false;
	}

	/// <summary>
	/// Returns the block length in bytes.
	/// </summary>
	public int GetPosition()
	{
		return blockBits / 2;
	}

	/// <summary>
	/// Both buffers must hold a full block at their offsets; the return value is the byte count
	/// written.
	/// </summary>
	public int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		if (workingKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188399367));
		}
		ArgumentGuard.CheckInputLength(input, inputOffset, blockBits / 2, StringPool.Lookup(-188386451));
		ArgumentGuard.CheckOutputLength(output, outputOffset, blockBits / 2, StringPool.Lookup(-188389629));
		UnpackBlock(input, inputOffset);
		if (forEncryption)
		{
			EncryptBlock(workingKey);
		}
		else
		{
			DecryptBlock(workingKey);
		}
		PackBlock(output, outputOffset);
		return blockBits / 2;
	}

	/// <summary>
	/// Nothing to clear: key and direction stay, and each block overwrites the row state.
	/// </summary>
	public void Reset()
	{
	}

	/// <summary>
	/// Byte i goes to row i % 4 at bits 8 * (i / 4). The first four bytes assign rather than OR,
	/// which clears the previous block; the loop ends when shift reaches blockBits exactly.
	/// </summary>
	private void UnpackBlock(byte[] bytes, int offset)
	{
		int index = offset;
		row0 = bytes[index++] & 0xFF;
		row1 = bytes[index++] & 0xFF;
		row2 = bytes[index++] & 0xFF;
		row3 = bytes[index++] & 0xFF;
		for (int shift = 8; shift != blockBits; shift += 8)
		{
			row0 |= (long)(bytes[index++] & 0xFF) << shift;
			row1 |= (long)(bytes[index++] & 0xFF) << shift;
			row2 |= (long)(bytes[index++] & 0xFF) << shift;
			row3 |= (long)(bytes[index++] & 0xFF) << shift;
		}
	}

	/// <summary>
	/// Reverses UnpackBlock's layout; the byte cast keeps only the low 8 bits of each shifted row.
	/// </summary>
	private void PackBlock(byte[] bytes, int offset)
	{
		int index = offset;
		for (int shift = 0; shift != blockBits; shift += 8)
		{
			bytes[index++] = (byte)(row0 >> shift);
			bytes[index++] = (byte)(row1 >> shift);
			bytes[index++] = (byte)(row2 >> shift);
			bytes[index++] = (byte)(row3 >> shift);
		}
	}

	/// <summary>
	/// Initial key addition, rounds - 1 full rounds, then a final round without MixColumns that
	/// uses key[rounds].
	/// </summary>
	private void EncryptBlock(long[][] key)
	{
		AddRoundKey(key[0]);
		for (int round = 1; round < rounds; round++)
		{
			Substitute(substitutionBox);
			ShiftRows(encryptShifts);
			MixColumns();
			AddRoundKey(key[round]);
		}
		Substitute(substitutionBox);
		ShiftRows(encryptShifts);
		AddRoundKey(key[rounds]);
	}

	/// <summary>
	/// Undoes EncryptBlock step by step with the same schedule, read from last to first. Each round
	/// key is removed before InverseMixColumns because it was the last step added. Substitution and
	/// rotation may run in either order, since one acts on byte values and the other only on
	/// positions.
	/// </summary>
	private void DecryptBlock(long[][] key)
	{
		AddRoundKey(key[rounds]);
		Substitute(inverseSubstitutionBox);
		ShiftRows(decryptShifts);
		for (int round = rounds - 1; round > 0; round--)
		{
			AddRoundKey(key[round]);
			InverseMixColumns();
			Substitute(inverseSubstitutionBox);
			ShiftRows(decryptShifts);
		}
		AddRoundKey(key[0]);
	}
}
