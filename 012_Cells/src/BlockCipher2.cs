/*
 * Encrypts or decrypts 8-byte blocks with a keyed cipher over 32-bit words that uses addition, XOR
 * and data-dependent rotation. Initialize must run first: it takes the round count (12 unless a
 * TaggedBlob supplies one) and the key, expands the key into keyTable, and fixes the direction.
 * TransformBlock then sends each block to EncryptBlock or DecryptBlock, which share that table and
 * the little-endian word helpers.
 */
using System;

internal sealed class BlockCipher2 : IStreamTransform
{
	private int rounds;

	private int[] keyTable;

	private bool forEncryption;

	private static readonly int magicP = -1209970333;

	private static readonly int magicQ = -1640531527;

	public BlockCipher2()
	{
		rounds = 12;
	}

	public string GetText()
	{
		return StringPool.Lookup(-188395640);
	}

	public bool IsDone()
	{
		return false;
	}

	public int GetPosition()
	{
		return 8;
	}

	/// <summary>
	/// rounds is set before SetKey because the table size, 2 * (rounds + 1), depends on it. An
	/// unsupported parameter type throws before forEncryption changes.
	/// </summary>
	public void Initialize(bool forEnc, CipherParameters parameters)
	{
		if (typeof(TaggedBlob).IsInstanceOfType(parameters))
		{
			TaggedBlob obj = (TaggedBlob)parameters;
			rounds = obj.GetTag();
			SetKey(obj.GetKey());
		}
		else
		{
			if (!typeof(KeyBytes).IsInstanceOfType(parameters))
			{
				throw new ArgumentException(StringPool.Lookup(-188395617) + StreamUtil.GetTypeName(parameters));
			}
			KeyBytes obj2 = (KeyBytes)parameters;
			SetKey(obj2.GetKey());
		}
		forEncryption = forEnc;
	}

	public int TransformBlock(byte[] inBytes, int inOff, byte[] outBytes, int outOff)
	{
		if (!forEncryption)
		{
			return DecryptBlock(inBytes, inOff, outBytes, outOff);
		}
		return EncryptBlock(inBytes, inOff, outBytes, outOff);
	}

	/// <summary>
	/// Does nothing, so the key table and the direction stay in force.
	/// </summary>
	public void Reset()
	{
	}

	private void SetKey(byte[] key)
	{
		// Packs the key little-endian, four bytes per word, so a 6-byte key gives 2 words and the
		// second holds only its low two bytes.
		int[] array = new int[(key.Length + 3) / 4];
		for (int i = 0; i != key.Length; i++)
		{
			array[i / 4] += ((key[i] & 0xFF) << 8 * (i % 4));
		}
		keyTable = new int[2 * (rounds + 1)];
		keyTable[0] = magicP;
		for (int j = 1; j < keyTable.Length; j++)
		{
			keyTable[j] = keyTable[j - 1] + magicQ;
		}
		int mixCount;
		// Mixing runs three passes over the longer array: a 16-byte key with 12 rounds gives 4
		// words against 26 table entries, so 78 steps. An empty key leaves no words, and the first
		// step's array[0] throws.
		if (array.Length > keyTable.Length)
		{
			mixCount = 3 * array.Length;
		}
		else
		{
			mixCount = 3 * keyTable.Length;
		}
		int tableValue = 0;
		int wordValue = 0;
		int tableIndex = 0;
		int wordIndex = 0;
		for (int k = 0; k < mixCount; k++)
		{
			keyTable[tableIndex] = RotateLeft(keyTable[tableIndex] + tableValue + wordValue, 3);
			tableValue = keyTable[tableIndex];
			array[wordIndex] = RotateLeft(array[wordIndex] + tableValue + wordValue, tableValue + wordValue);
			wordValue = array[wordIndex];
			tableIndex = (tableIndex + 1) % keyTable.Length;
			wordIndex = (wordIndex + 1) % array.Length;
		}
	}

	private int EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		int left = BytesToWord(input, inOff) + keyTable[0];
		int right = BytesToWord(input, inOff + 4) + keyTable[1];
		for (int i = 1; i <= rounds; i++)
		{
			left = RotateLeft(left ^ right, right) + keyTable[2 * i];
			right = RotateLeft(right ^ left, left) + keyTable[2 * i + 1];
		}
		WordToBytes(left, output, outOff);
		WordToBytes(right, output, outOff + 4);
		return 8;
	}

	/// <summary>
	/// Undoes EncryptBlock by running the rounds from last to first, each subtracting its table
	/// word, rotating right by the other half and XORing, and then subtracting the first two table
	/// words.
	/// </summary>
	private int DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		int left = BytesToWord(input, inOff);
		int right = BytesToWord(input, inOff + 4);
		for (int round = rounds; round >= 1; round--)
		{
			right = RotateRight(right - keyTable[2 * round + 1], left) ^ left;
			left = RotateRight(left - keyTable[2 * round], right) ^ right;
		}
		WordToBytes(left - keyTable[0], output, outOff);
		WordToBytes(right - keyTable[1], output, outOff + 4);
		return 8;
	}

	private int RotateLeft(int value, int shift)
	{
		// Only the low five bits of shift count. When they are 0, C# also masks the 32 to 0, so
		// value is ORed with itself and comes back unchanged.
		return (value << (shift & 0x1F)) | (int)((uint)value >> (32 - (shift & 0x1F)));
	}

	private int RotateRight(int value, int shift)
	{
		return (int)((uint)value >> (shift & 0x1F)) | (value << (32 - (shift & 0x1F)));
	}

	private int BytesToWord(byte[] source, int offset)
	{
		return (source[offset] & 0xFF) | ((source[offset + 1] & 0xFF) << 8) | ((source[offset + 2] & 0xFF) << 16) | ((source[offset + 3] & 0xFF) << 24);
	}

	private void WordToBytes(int word, byte[] target, int offset)
	{
		target[offset] = (byte)word;
		target[offset + 1] = (byte)(word >> 8);
		target[offset + 2] = (byte)(word >> 16);
		target[offset + 3] = (byte)(word >> 24);
	}
}
