/*
 * Encrypts or decrypts one 8-byte block at a time with a key of four 32-bit words. Initialize must
 * run first: it reads the key from a ByteBuffer6, sets the direction and marks the cipher ready.
 * Transform then checks both ranges and calls the matching block routine, which mixes two 32-bit
 * halves over 32 rounds.
 */
using System;

internal sealed class XteaCipher : BlockCipher
{
	private uint key0;

	private uint key1;

	private uint key2;

	private uint key3;

	private bool initialized;

	private bool encrypting;

	public XteaCipher()
	{
		initialized = false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Name()
	{
		return StringTable.Get(1246164103);
	}

	public int BlockSize()
	{
		return 8;
	}

	public void Initialize(bool forEncryption, BinaryItemBase parameters)
	{
		ByteBuffer6 keyBuffer = parameters as ByteBuffer6;
		if (keyBuffer == null)
		{
			throw new ArgumentException(StringTable.Get(1246164093) + TypeNamer.GetName(parameters));
		}
		encrypting = forEncryption;
		initialized = true;
		SetKey(keyBuffer.ToArray());
	}

	public int Transform(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		if (!initialized)
		{
			throw new InvalidOperationException(Name() + StringTable.Get(1246036669));
		}
		ValidationHelper.ThrowIfCorruptRange(input, inputOffset, 8, StringTable.Get(1247082355));
		ValidationHelper.ThrowIfUnsupportedRange(output, outputOffset, 8, StringTable.Get(1247080644));
		if (!encrypting)
		{
			return DecryptBlock(input, inputOffset, output, outputOffset);
		}
		return EncryptBlock(input, inputOffset, output, outputOffset);
	}

	private void SetKey(byte[] key)
	{
		// The key must supply at least 16 bytes; consecutive 4-byte groups become the four words.
		key0 = ByteConverter.ReadUInt32(key, 0);
		key1 = ByteConverter.ReadUInt32(key, 4);
		key2 = ByteConverter.ReadUInt32(key, 8);
		key3 = ByteConverter.ReadUInt32(key, 12);
	}

	private int EncryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		uint left = ByteConverter.ReadUInt32(input, inputOffset);
		uint right = ByteConverter.ReadUInt32(input, inputOffset + 4);
		uint sum = 0u;
		for (int i = 0; i != 32; i++)
		{
			sum += 2654435769u;
			// Addition binds tighter than XOR, so the term is ((right << 4) + key0) ^ (right +
			// sum) ^ ((right >> 5) + key1); the right update then uses the new left.
			left += (right << 4) + key0 ^ (right + sum) ^ ((right >> 5) + key1);
			right += (left << 4) + key2 ^ (left + sum) ^ ((left >> 5) + key3);
		}
		ByteConverter.WriteUInt32(left, output, outputOffset);
		ByteConverter.WriteUInt32(right, output, outputOffset + 4);
		return 8;
	}

	private int DecryptBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		uint left = ByteConverter.ReadUInt32(input, inputOffset);
		uint right = ByteConverter.ReadUInt32(input, inputOffset + 4);
		// The start value equals encryption's final sum: 32 x 2654435769 = 84941944608, which is
		// 3337565984 modulo 2^32.
		uint sum = 3337565984u;
		for (int i = 0; i != 32; i++)
		{
			// The steps undo encryption in reverse. right goes first because it was updated last,
			// and sum drops only after each round.
			right -= (left << 4) + key2 ^ (left + sum) ^ ((left >> 5) + key3);
			left -= (right << 4) + key0 ^ (right + sum) ^ ((right >> 5) + key1);
			sum -= 2654435769u;
		}
		ByteConverter.WriteUInt32(left, output, outputOffset);
		ByteConverter.WriteUInt32(right, output, outputOffset + 4);
		return 8;
	}
}
