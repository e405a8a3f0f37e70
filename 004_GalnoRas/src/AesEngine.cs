/*
 * Encrypts or decrypts single 16-byte blocks with AES, using 128-, 192- or 256-bit keys. Init
 * expands the key once into a per-round schedule. For decryption, Init also applies
 * InverseMixColumn to the middle round keys. ProcessBlock loads the block into four column words,
 * runs the table-driven rounds for the stored direction, and writes the words back. The round
 * count, schedule and four state words are instance fields, so Init must come before ProcessBlock,
 * and one instance must not process two blocks at the same time.
 */
using System;

internal sealed class AesEngine : IBlockCipher
{
	/// <summary>
	/// A 256-entry substitution table, applied per byte by SubWord and by the last encryption
	/// round, which has no column mixing.
	/// </summary>
	private static readonly byte[] SBox;

	/// <summary>
	/// Inverse of SBox, applied per byte in the last decryption round.
	/// </summary>
	private static readonly byte[] InverseSBox;

	/// <summary>
	/// Read at index i / keyWords - 1 in the key schedule. A 128-bit key reaches index 9, so at
	/// least ten entries are read.
	/// </summary>
	private static readonly byte[] RoundConstants;

	/// <summary>
	/// Per-byte column word looked up in every middle encryption round. The other three byte
	/// positions reuse the same entry rotated by 8, 16 or 24 bits instead of keeping four tables.
	/// </summary>
	private static readonly uint[] Table0;

	/// <summary>
	/// Decryption counterpart of Table0, used the same way with rotations for the other byte
	/// positions.
	/// </summary>
	private static readonly uint[] InverseTable0;

	/// <summary>
	/// Holds 10, 12 or 14. It is set inside GenerateWorkingKey, so it always equals the schedule's
	/// row count minus one.
	/// </summary>
	private int rounds;

	/// <summary>
	/// Holds rounds + 1 rows of four words. It stays null until Init succeeds, which ProcessBlock
	/// checks.
	/// </summary>
	private uint[,] workingKey;

	/// <summary>
	/// The four state words hold the block's four 4-byte columns between UnpackBlock and PackBlock.
	/// </summary>
	private uint state0;

	private uint state1;

	private uint state2;

	private uint state3;

	/// <summary>
	/// Set at Init. The decryption schedule is different, so this flag must not change without
	/// regenerating workingKey.
	/// </summary>
	private bool forEncryption;

	/// <summary>
	/// Callers pass only 8, 16 or 24, so whole bytes move: 8 brings byte 1 into the low byte and
	/// sends byte 0 to the top.
	/// </summary>
	private uint RotateRight(uint value, int count)
	{
		return (value >> count) | (value << (32 - count));
	}

	/// <summary>
	/// Doubles all four bytes at once in GF(2^8). The low seven bits of each byte shift left, and
	/// each byte whose top bit was set gets 0x1B (27) XORed in. Example: byte 0x80 becomes 0x1B,
	/// and byte 0x57 becomes 0xAE.
	/// </summary>
	private uint MultiplyByX(uint value)
	{
		return ((value & 0x7F7F7F7Fu) << 1) ^ (((value & 0x80808080u) >> 7) * 27u);
	}

	/// <summary>
	/// Applies the inverse column mix to one word. x2, x4, x8 and x9 are the byte-wise multiples by
	/// 2, 4, 8 and 9. The result is 14 times each byte in place, plus 11, 13 and 9 times the bytes
	/// rotated by 8, 16 and 24 bits.
	/// </summary>
	private uint InverseMixColumn(uint value)
	{
		uint x2 = MultiplyByX(value);
		uint x4 = MultiplyByX(x2);
		uint x8 = MultiplyByX(x4);
		uint x9 = value ^ x8;
		return x2 ^ x4 ^ x8 ^ RotateRight(x2 ^ x9, 8) ^ RotateRight(x4 ^ x9, 16) ^ RotateRight(x9, 24);
	}

	/// <summary>
	/// Passes each of the four bytes through SBox, keeping each byte in its position.
	/// </summary>
	private uint SubWord(uint value)
	{
		return (uint)(SBox[value & 0xFF] | SBox[(value >> 8) & 0xFF] << 8 | SBox[(value >> 16) & 0xFF] << 16 | SBox[(value >> 24) & 0xFF] << 24);
	}

	/// <summary>
	/// Fills the schedule word by word: word i goes to row i &gt;&gt; 2, column i &amp; 3. Example:
	/// a 16-byte key gives keyWords 4, rounds 10, 11 rows and 44 words.
	/// </summary>
	private uint[,] GenerateWorkingKey(byte[] key, bool encrypting)
	{
		int keyWords = key.Length / 4;
		// Only 4, 6 or 8 key words pass. Any other count throws before rounds is changed.
		if (keyWords != 4)
		{
			switch (keyWords)
			{
			case 6:
				break;
			case 8:
				break;
			default:
				throw new System.ArgumentException("Key length not 128/192/256 bits.");
			}
		}
		rounds = keyWords + 6;
		uint[,] schedule = new uint[rounds + 1, 4];
		int wordIndex = 0;
		int offset = 0;
		// The raw key fills the first keyWords words.
		while (offset < key.Length)
		{
			schedule[wordIndex >> 2, wordIndex & 3] = LittleEndianConverter2.ReadUInt32(key, offset);
			offset += 4;
			wordIndex++;
		}
		int totalWords = (rounds + 1) << 2;
		// Each later word is the word keyWords positions back, XORed with a transformed copy of
		// the previous word.
		for (int i = keyWords; i < totalWords; i++)
		{
			uint temp = schedule[(i - 1) >> 2, (i - 1) & 3];
			// At the start of each key-length block, the previous word is rotated, substituted and
			// XORed with the next round constant. Example: with keyWords 6, i = 12 uses
			// RoundConstants[1].
			if (i % keyWords == 0)
			{
				temp = SubWord(RotateRight(temp, 8)) ^ RoundConstants[i / keyWords - 1];
			}
			else if (keyWords > 6 && i % keyWords == 4)
			{
				// Only 256-bit keys (keyWords 8) also substitute the word halfway through each
				// block, where i % 8 == 4.
				temp = SubWord(temp);
			}
			schedule[i >> 2, i & 3] = schedule[(i - keyWords) >> 2, (i - keyWords) & 3] ^ temp;
		}
		// Decryption applies the inverse column mix before adding each middle round key, so those
		// keys are mixed in advance here. The first and last rows stay unchanged because their
		// rounds have no column mix.
		if (!encrypting)
		{
			for (int round = 1; round < rounds; round++)
			{
				for (int column = 0; column < 4; column++)
				{
					schedule[round, column] = InverseMixColumn(schedule[round, column]);
				}
			}
		}
		return schedule;
	}

	/// <summary>
	/// Expands the key and fixes the direction; calling it again replaces both. Only ByteArrayCopy
	/// parameters are accepted.
	/// </summary>
	public void Init(bool forEncryption, ByteArrayBase parameters)
	{
		ByteArrayCopy keyParameter = parameters as ByteArrayCopy;
		if (keyParameter == null)
		{
			throw new System.ArgumentException("invalid parameter passed to AES init - " + parameters.GetType().Name);
		}
		// Key expansion runs before the direction is stored, so a rejected key length throws
		// before forEncryption changes.
		workingKey = GenerateWorkingKey(keyParameter.ToArray(), forEncryption);
		this.forEncryption = forEncryption;
	}

	public string AlgorithmName
	{
		get
		{
			return "AES";
		}
	}

	/// <summary>
	/// Blocks must always be exactly 16 bytes.
	/// </summary>
	public bool IsPartialBlockSupported
	{
		get
		{
			return false;
		}
	}

	public int GetBlockSize()
	{
		return 16;
	}

	/// <summary>
	/// Checks that a key is set and that 16 bytes fit at both offsets, then transforms one block
	/// and returns 16. Input and output can be the same array, because the whole block is read into
	/// the state words before anything is written.
	/// </summary>
	public int ProcessBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		if (workingKey == null)
		{
			throw new System.InvalidOperationException("AES engine not initialised");
		}
		if (inOffset + 16 > input.Length)
		{
			throw new DataLengthException2("input buffer too short");
		}
		if (outOffset + 16 > output.Length)
		{
			throw new DataLengthException2("output buffer too short");
		}
		UnpackBlock(input, inOffset);
		if (forEncryption)
		{
			EncryptBlock(workingKey);
		}
		else
		{
			DecryptBlock(workingKey);
		}
		PackBlock(output, outOffset);
		return 16;
	}

	/// <summary>
	/// There is nothing to clear: each block overwrites all four state words, and the key schedule
	/// stays valid.
	/// </summary>
	public void Reset()
	{
	}

	/// <summary>
	/// Reads four consecutive 32-bit words, one per column.
	/// </summary>
	private void UnpackBlock(byte[] bytes, int offset)
	{
		state0 = LittleEndianConverter2.ReadUInt32(bytes, offset);
		state1 = LittleEndianConverter2.ReadUInt32(bytes, offset + 4);
		state2 = LittleEndianConverter2.ReadUInt32(bytes, offset + 8);
		state3 = LittleEndianConverter2.ReadUInt32(bytes, offset + 12);
	}

	private void PackBlock(byte[] bytes, int offset)
	{
		LittleEndianConverter2.WriteUInt32(state0, bytes, offset);
		LittleEndianConverter2.WriteUInt32(state1, bytes, offset + 4);
		LittleEndianConverter2.WriteUInt32(state2, bytes, offset + 8);
		LittleEndianConverter2.WriteUInt32(state3, bytes, offset + 12);
	}

	/// <summary>
	/// Adds round key 0, then runs two rounds per loop pass (state into t, then t back into state).
	/// One more full round goes into t, and a final round uses S-box bytes only. Example with 10
	/// rounds: the loop covers rounds 1 to 8, the t step covers round 9, and the last step covers
	/// round 10. This pairing works only because the round count is even.
	/// </summary>
	private void EncryptBlock(uint[,] key)
	{
		state0 ^= key[0, 0];
		state1 ^= key[0, 1];
		state2 ^= key[0, 2];
		state3 ^= key[0, 3];
		int round = 1;
		uint t0;
		uint t1;
		uint t2;
		uint t3;
		while (round < rounds - 1)
		{
			// Each output column takes byte 0 of its own column, byte 1 of the next column, byte 2
			// of the one after that and byte 3 of the previous column, which performs the row
			// shift. round is incremented only in the fourth line, so all four columns use the
			// same key row.
			t0 = Table0[state0 & 0xFF] ^ RotateRight(Table0[(state1 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(state2 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(state3 >> 24) & 0xFF], 8) ^ key[round, 0];
			t1 = Table0[state1 & 0xFF] ^ RotateRight(Table0[(state2 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(state3 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(state0 >> 24) & 0xFF], 8) ^ key[round, 1];
			t2 = Table0[state2 & 0xFF] ^ RotateRight(Table0[(state3 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(state0 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(state1 >> 24) & 0xFF], 8) ^ key[round, 2];
			t3 = Table0[state3 & 0xFF] ^ RotateRight(Table0[(state0 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(state1 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(state2 >> 24) & 0xFF], 8) ^ key[round++, 3];
			state0 = Table0[t0 & 0xFF] ^ RotateRight(Table0[(t1 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(t2 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(t3 >> 24) & 0xFF], 8) ^ key[round, 0];
			state1 = Table0[t1 & 0xFF] ^ RotateRight(Table0[(t2 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(t3 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(t0 >> 24) & 0xFF], 8) ^ key[round, 1];
			state2 = Table0[t2 & 0xFF] ^ RotateRight(Table0[(t3 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(t0 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(t1 >> 24) & 0xFF], 8) ^ key[round, 2];
			state3 = Table0[t3 & 0xFF] ^ RotateRight(Table0[(t0 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(t1 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(t2 >> 24) & 0xFF], 8) ^ key[round++, 3];
		}
		t0 = Table0[state0 & 0xFF] ^ RotateRight(Table0[(state1 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(state2 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(state3 >> 24) & 0xFF], 8) ^ key[round, 0];
		t1 = Table0[state1 & 0xFF] ^ RotateRight(Table0[(state2 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(state3 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(state0 >> 24) & 0xFF], 8) ^ key[round, 1];
		t2 = Table0[state2 & 0xFF] ^ RotateRight(Table0[(state3 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(state0 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(state1 >> 24) & 0xFF], 8) ^ key[round, 2];
		t3 = Table0[state3 & 0xFF] ^ RotateRight(Table0[(state0 >> 8) & 0xFF], 24) ^ RotateRight(Table0[(state1 >> 16) & 0xFF], 16) ^ RotateRight(Table0[(state2 >> 24) & 0xFF], 8) ^ key[round++, 3];
		// Last round: there is no column mix, so the bytes come straight from SBox in the same
		// shifted positions.
		state0 = SBox[t0 & 0xFF] ^ ((uint)SBox[(t1 >> 8) & 0xFF] << 8) ^ ((uint)SBox[(t2 >> 16) & 0xFF] << 16) ^ ((uint)SBox[(t3 >> 24) & 0xFF] << 24) ^ key[round, 0];
		state1 = SBox[t1 & 0xFF] ^ ((uint)SBox[(t2 >> 8) & 0xFF] << 8) ^ ((uint)SBox[(t3 >> 16) & 0xFF] << 16) ^ ((uint)SBox[(t0 >> 24) & 0xFF] << 24) ^ key[round, 1];
		state2 = SBox[t2 & 0xFF] ^ ((uint)SBox[(t3 >> 8) & 0xFF] << 8) ^ ((uint)SBox[(t0 >> 16) & 0xFF] << 16) ^ ((uint)SBox[(t1 >> 24) & 0xFF] << 24) ^ key[round, 2];
		state3 = SBox[t3 & 0xFF] ^ ((uint)SBox[(t0 >> 8) & 0xFF] << 8) ^ ((uint)SBox[(t1 >> 16) & 0xFF] << 16) ^ ((uint)SBox[(t2 >> 24) & 0xFF] << 24) ^ key[round, 3];
	}

	/// <summary>
	/// Mirrors EncryptBlock: starts from the last round key and counts down. With 10 rounds, the
	/// loop uses rows 9 to 2, the t step uses row 1 and the final step uses row 0.
	/// </summary>
	private void DecryptBlock(uint[,] key)
	{
		state0 ^= key[rounds, 0];
		state1 ^= key[rounds, 1];
		state2 ^= key[rounds, 2];
		state3 ^= key[rounds, 3];
		int round = rounds - 1;
		uint t0;
		uint t1;
		uint t2;
		uint t3;
		while (round > 1)
		{
			// Byte 1 comes from the previous column and byte 3 from the next, which reverses the
			// encryption row shift.
			t0 = InverseTable0[state0 & 0xFF] ^ RotateRight(InverseTable0[(state3 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(state2 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(state1 >> 24) & 0xFF], 8) ^ key[round, 0];
			t1 = InverseTable0[state1 & 0xFF] ^ RotateRight(InverseTable0[(state0 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(state3 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(state2 >> 24) & 0xFF], 8) ^ key[round, 1];
			t2 = InverseTable0[state2 & 0xFF] ^ RotateRight(InverseTable0[(state1 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(state0 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(state3 >> 24) & 0xFF], 8) ^ key[round, 2];
			t3 = InverseTable0[state3 & 0xFF] ^ RotateRight(InverseTable0[(state2 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(state1 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(state0 >> 24) & 0xFF], 8) ^ key[round--, 3];
			state0 = InverseTable0[t0 & 0xFF] ^ RotateRight(InverseTable0[(t3 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(t2 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(t1 >> 24) & 0xFF], 8) ^ key[round, 0];
			state1 = InverseTable0[t1 & 0xFF] ^ RotateRight(InverseTable0[(t0 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(t3 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(t2 >> 24) & 0xFF], 8) ^ key[round, 1];
			state2 = InverseTable0[t2 & 0xFF] ^ RotateRight(InverseTable0[(t1 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(t0 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(t3 >> 24) & 0xFF], 8) ^ key[round, 2];
			state3 = InverseTable0[t3 & 0xFF] ^ RotateRight(InverseTable0[(t2 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(t1 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(t0 >> 24) & 0xFF], 8) ^ key[round--, 3];
		}
		t0 = InverseTable0[state0 & 0xFF] ^ RotateRight(InverseTable0[(state3 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(state2 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(state1 >> 24) & 0xFF], 8) ^ key[round, 0];
		t1 = InverseTable0[state1 & 0xFF] ^ RotateRight(InverseTable0[(state0 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(state3 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(state2 >> 24) & 0xFF], 8) ^ key[round, 1];
		t2 = InverseTable0[state2 & 0xFF] ^ RotateRight(InverseTable0[(state1 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(state0 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(state3 >> 24) & 0xFF], 8) ^ key[round, 2];
		t3 = InverseTable0[state3 & 0xFF] ^ RotateRight(InverseTable0[(state2 >> 8) & 0xFF], 24) ^ RotateRight(InverseTable0[(state1 >> 16) & 0xFF], 16) ^ RotateRight(InverseTable0[(state0 >> 24) & 0xFF], 8) ^ key[round, 3];
		// The final decryption round uses InverseSBox only and adds round key 0.
		state0 = InverseSBox[t0 & 0xFF] ^ ((uint)InverseSBox[(t3 >> 8) & 0xFF] << 8) ^ ((uint)InverseSBox[(t2 >> 16) & 0xFF] << 16) ^ ((uint)InverseSBox[(t1 >> 24) & 0xFF] << 24) ^ key[0, 0];
		state1 = InverseSBox[t1 & 0xFF] ^ ((uint)InverseSBox[(t0 >> 8) & 0xFF] << 8) ^ ((uint)InverseSBox[(t3 >> 16) & 0xFF] << 16) ^ ((uint)InverseSBox[(t2 >> 24) & 0xFF] << 24) ^ key[0, 1];
		state2 = InverseSBox[t2 & 0xFF] ^ ((uint)InverseSBox[(t1 >> 8) & 0xFF] << 8) ^ ((uint)InverseSBox[(t0 >> 16) & 0xFF] << 16) ^ ((uint)InverseSBox[(t3 >> 24) & 0xFF] << 24) ^ key[0, 2];
		state3 = InverseSBox[t3 & 0xFF] ^ ((uint)InverseSBox[(t2 >> 8) & 0xFF] << 8) ^ ((uint)InverseSBox[(t1 >> 16) & 0xFF] << 16) ^ ((uint)InverseSBox[(t0 >> 24) & 0xFF] << 24) ^ key[0, 3];
	}
}
