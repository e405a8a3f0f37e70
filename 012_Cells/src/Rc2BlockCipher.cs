/*
 * Implements the RC2 block cipher on 8-byte blocks. Initialize expands the key into 64 16-bit
 * working-key words and fixes the direction, and must run before TransformBlock, which checks both
 * buffers and calls EncryptBlock or DecryptBlock. A block is handled as four little-endian 16-bit
 * words through 16 mixing rounds, with a mashing step after rounds 5 and 11; decryption runs the
 * same steps in reverse with inverse operations. PiTable is used only by the key schedule.
 */
using System;

internal sealed class Rc2BlockCipher : IStreamTransform
{
	private static readonly byte[] PiTable;

	/// <summary>
	/// 64 key words from GenerateWorkingKey; null until Initialize succeeds.
	/// </summary>
	private int[] workingKey;

	private bool encrypting;

	/// <summary>
	/// Expands key to 128 bytes, limits its effective strength to bits, and packs the bytes into 64
	/// little-endian words.
	/// </summary>
	private int[] GenerateWorkingKey(byte[] key, int bits)
	{
		int[] buffer = new int[128];
		for (int i = 0; i != key.Length; i++)
		{
			buffer[i] = key[i] & 0xFF;
		}
		int length = key.Length;
		// Each new byte is the PiTable entry for the previous byte plus the byte key.Length
		// positions earlier, taken mod 256.
		if (length < 128)
		{
			int index = 0;
			int value = buffer[length - 1];
			do
			{
				value = PiTable[(value + buffer[index++]) & 0xFF] & 0xFF;
				buffer[length++] = value;
			}
			while (length < 128);
		}
		// Example: bits 128 gives 16 effective bytes and mask 255 >> (7 & -128) = 255; bits 63
		// gives 8 bytes and mask 255 >> 1 = 127. The byte at 128 minus that count is replaced
		// through the mask, then each earlier byte is recomputed from the one after it and the
		// byte that count positions further on.
		length = bits + 7 >> 3;
		int mixed = PiTable[buffer[128 - length] & (255 >> (7 & -bits))] & 0xFF;
		buffer[128 - length] = mixed;
		for (int position = 128 - length - 1; position >= 0; position--)
		{
			mixed = PiTable[mixed ^ buffer[position + length]] & 0xFF;
			buffer[position] = mixed;
		}
		int[] result = new int[64];
		for (int i = 0; i != result.Length; i++)
		{
			// Word i takes byte 2i as its low half and byte 2i+1 as its high half.
			result[i] = buffer[2 * i] + (buffer[2 * i + 1] << 8);
		}
		return result;
	}

	/// <summary>
	/// aab parameters give the key and its bit count through qva(); KeyBytes use the whole key, so
	/// a 16-byte key gives 128 bits. Any other parameter type throws ArgumentException with the
	/// type's name appended.
	/// </summary>
	public void Initialize(bool forEncryption, CipherParameters parameters)
	{
		encrypting = forEncryption;
		if (parameters is aab)
		{
			aab keyParameters = (aab)parameters;
			workingKey = GenerateWorkingKey(keyParameters.GetKey(), keyParameters.qva());
			return;
		}
		if (parameters is KeyBytes)
		{
			byte[] key = ((KeyBytes)parameters).GetKey();
			workingKey = GenerateWorkingKey(key, key.Length * 8);
			return;
		}
		throw new ArgumentException(StringPool.Lookup(-188395730) + StreamUtil.GetTypeName(parameters));
	}

	/// <summary>
	/// Only the key and direction are held, and neither changes per block, so there is nothing to
	/// reset.
	/// </summary>
	public void Reset()
	{
	}

	public string GetText()
	{
		return StringPool.Lookup(-188297235);
	}

	public bool IsDone()
	{
		return false;
	}

	/// <summary>
	/// Always 8, the byte count TransformBlock handles per call.
	/// </summary>
	public int GetPosition()
	{
		return 8;
	}

	/// <summary>
	/// Transforms one 8-byte block from input at inputOffset into output at outputOffset and
	/// returns 8; throws InvalidOperationException when Initialize has not set a key, and passes
	/// the 8-byte requirement for each buffer to ArgumentGuard.
	/// </summary>
	public int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		if (workingKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188395748));
		}
		ArgumentGuard.CheckInputLength(input, inputOffset, 8, StringPool.Lookup(-188386451));
		ArgumentGuard.CheckOutputLength(output, outputOffset, 8, StringPool.Lookup(-188389629));
		if (encrypting)
		{
			EncryptBlock(input, inputOffset, output, outputOffset);
		}
		else
		{
			DecryptBlock(input, inputOffset, output, outputOffset);
		}
		return 8;
	}

	/// <summary>
	/// Rotates the low 16 bits left by shift. Bits above bit 15 are left in the result, but every
	/// later use masks or truncates them, so only the low word counts: 0x8001 by 1 gives 0x10003,
	/// low word 0x0003.
	/// </summary>
	private int RotateWordLeft(int value, int shift)
	{
		value &= 0xFFFF;
		return (value << shift) | (value >> 16 - shift);
	}

	/// <summary>
	/// Each round updates the four words in turn with a key word and a bitwise choice between two
	/// other words, picked by the third, then rotates left by 1, 2, 3 and 5; each mash adds the key
	/// word picked by the low 6 bits of the preceding word.
	/// </summary>
	private void EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		// Byte 0 is the low half of word0, byte 7 the high half of word3.
		int word3 = ((input[inputOffset + 7] & 0xFF) << 8) + (input[inputOffset + 6] & 0xFF);
		int word2 = ((input[inputOffset + 5] & 0xFF) << 8) + (input[inputOffset + 4] & 0xFF);
		int word1 = ((input[inputOffset + 3] & 0xFF) << 8) + (input[inputOffset + 2] & 0xFF);
		int word0 = ((input[inputOffset + 1] & 0xFF) << 8) + (input[inputOffset] & 0xFF);
		int i;
		for (i = 0; i <= 16; i += 4)
		{
			word0 = RotateWordLeft(word0 + ((word1 & ~word3) | (word2 & word3)) + workingKey[i], 1);
			word1 = RotateWordLeft(word1 + ((word2 & ~word0) | (word3 & word0)) + workingKey[i + 1], 2);
			word2 = RotateWordLeft(word2 + ((word3 & ~word1) | (word0 & word1)) + workingKey[i + 2], 3);
			word3 = RotateWordLeft(word3 + ((word0 & ~word2) | (word1 & word2)) + workingKey[i + 3], 5);
		}
		word0 += workingKey[word3 & 0x3F];
		word1 += workingKey[word0 & 0x3F];
		word2 += workingKey[word1 & 0x3F];
		word3 += workingKey[word2 & 0x3F];
		for (i = 20; i <= 40; i += 4)
		{
			word0 = RotateWordLeft(word0 + ((word1 & ~word3) | (word2 & word3)) + workingKey[i], 1);
			word1 = RotateWordLeft(word1 + ((word2 & ~word0) | (word3 & word0)) + workingKey[i + 1], 2);
			word2 = RotateWordLeft(word2 + ((word3 & ~word1) | (word0 & word1)) + workingKey[i + 2], 3);
			word3 = RotateWordLeft(word3 + ((word0 & ~word2) | (word1 & word2)) + workingKey[i + 3], 5);
		}
		word0 += workingKey[word3 & 0x3F];
		word1 += workingKey[word0 & 0x3F];
		word2 += workingKey[word1 & 0x3F];
		word3 += workingKey[word2 & 0x3F];
		for (i = 44; i < 64; i += 4)
		{
			word0 = RotateWordLeft(word0 + ((word1 & ~word3) | (word2 & word3)) + workingKey[i], 1);
			word1 = RotateWordLeft(word1 + ((word2 & ~word0) | (word3 & word0)) + workingKey[i + 1], 2);
			word2 = RotateWordLeft(word2 + ((word3 & ~word1) | (word0 & word1)) + workingKey[i + 2], 3);
			word3 = RotateWordLeft(word3 + ((word0 & ~word2) | (word1 & word2)) + workingKey[i + 3], 5);
		}
		output[outputOffset] = (byte)word0;
		output[outputOffset + 1] = (byte)(word0 >> 8);
		output[outputOffset + 2] = (byte)word1;
		output[outputOffset + 3] = (byte)(word1 >> 8);
		output[outputOffset + 4] = (byte)word2;
		output[outputOffset + 5] = (byte)(word2 >> 8);
		output[outputOffset + 6] = (byte)word3;
		output[outputOffset + 7] = (byte)(word3 >> 8);
	}

	/// <summary>
	/// Undoes EncryptBlock from key word 63 down: a left rotation by 11, 13, 14 and 15 is a right
	/// rotation by 5, 3, 2 and 1, and the choice terms use + where EncryptBlock uses | because
	/// their bits never overlap. Subtractions may go negative, yet the mask in RotateWordLeft and
	/// the final byte casts keep the correct low 16 bits.
	/// </summary>
	private void DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		int word3 = ((input[inputOffset + 7] & 0xFF) << 8) + (input[inputOffset + 6] & 0xFF);
		int word2 = ((input[inputOffset + 5] & 0xFF) << 8) + (input[inputOffset + 4] & 0xFF);
		int word1 = ((input[inputOffset + 3] & 0xFF) << 8) + (input[inputOffset + 2] & 0xFF);
		int word0 = ((input[inputOffset + 1] & 0xFF) << 8) + (input[inputOffset] & 0xFF);
		int i;
		for (i = 60; i >= 44; i -= 4)
		{
			word3 = RotateWordLeft(word3, 11) - ((word0 & ~word2) + (word1 & word2) + workingKey[i + 3]);
			word2 = RotateWordLeft(word2, 13) - ((word3 & ~word1) + (word0 & word1) + workingKey[i + 2]);
			word1 = RotateWordLeft(word1, 14) - ((word2 & ~word0) + (word3 & word0) + workingKey[i + 1]);
			word0 = RotateWordLeft(word0, 15) - ((word1 & ~word3) + (word2 & word3) + workingKey[i]);
		}
		// Reverse mash, last word first, so each index word still holds the value the forward step
		// used.
		word3 -= workingKey[word2 & 0x3F];
		word2 -= workingKey[word1 & 0x3F];
		word1 -= workingKey[word0 & 0x3F];
		word0 -= workingKey[word3 & 0x3F];
		for (i = 40; i >= 20; i -= 4)
		{
			word3 = RotateWordLeft(word3, 11) - ((word0 & ~word2) + (word1 & word2) + workingKey[i + 3]);
			word2 = RotateWordLeft(word2, 13) - ((word3 & ~word1) + (word0 & word1) + workingKey[i + 2]);
			word1 = RotateWordLeft(word1, 14) - ((word2 & ~word0) + (word3 & word0) + workingKey[i + 1]);
			word0 = RotateWordLeft(word0, 15) - ((word1 & ~word3) + (word2 & word3) + workingKey[i]);
		}
		word3 -= workingKey[word2 & 0x3F];
		word2 -= workingKey[word1 & 0x3F];
		word1 -= workingKey[word0 & 0x3F];
		word0 -= workingKey[word3 & 0x3F];
		for (i = 16; i >= 0; i -= 4)
		{
			word3 = RotateWordLeft(word3, 11) - ((word0 & ~word2) + (word1 & word2) + workingKey[i + 3]);
			word2 = RotateWordLeft(word2, 13) - ((word3 & ~word1) + (word0 & word1) + workingKey[i + 2]);
			word1 = RotateWordLeft(word1, 14) - ((word2 & ~word0) + (word3 & word0) + workingKey[i + 1]);
			word0 = RotateWordLeft(word0, 15) - ((word1 & ~word3) + (word2 & word3) + workingKey[i]);
		}
		output[outputOffset] = (byte)word0;
		output[outputOffset + 1] = (byte)(word0 >> 8);
		output[outputOffset + 2] = (byte)word1;
		output[outputOffset + 3] = (byte)(word1 >> 8);
		output[outputOffset + 4] = (byte)word2;
		output[outputOffset + 5] = (byte)(word2 >> 8);
		output[outputOffset + 6] = (byte)word3;
		output[outputOffset + 7] = (byte)(word3 >> 8);
	}
}
