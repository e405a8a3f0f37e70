/// <summary>
/// Implements the IDEA block cipher on 8-byte blocks of four big-endian 16-bit words. Initialize
/// must come first: it expands the key into 52 subkeys and, for decryption, inverts and reorders
/// them. Transform checks the buffers and runs the same ProcessBlock in both directions, because
/// only the working key differs. Calling Transform before Initialize throws
/// InvalidOperationException.
/// </summary>
internal sealed class IdeaCipher : IHashSource
{
	public IdeaCipher()
	{
	}
	public void Initialize(bool forEncryption, ICipherParameters parameters)
	{
		if (!(parameters is KeyParameter))
		{
			// Any other parameter type is rejected, and its type name is appended to the message.
			throw new System.ArgumentException(StringTable2.Lookup(-2078006760) + TypeNameFormatter2.GetTypeName(parameters));
		}
		this.workingKey = this.GenerateWorkingKey(forEncryption, ((KeyParameter)parameters).GetKey());
	}
	[System.Runtime.CompilerServices.SpecialName]
	public string GetAlgorithmName()
	{
		return StringTable2.Lookup(-2077968387);
	}
	public int GetHashSize()
	{
		// The block size is 8 bytes.
		return 8;
	}
	public int Transform(byte[] input, int inOff, byte[] output, int outOff)
	{
		if (this.workingKey == null)
		{
			throw new System.InvalidOperationException(StringTable2.Lookup(-2078006743));
		}
		ArgumentChecks.CheckInputBuffer(input, inOff, 8, StringTable2.Lookup(-2076846701));
		ArgumentChecks.CheckOutputBuffer(output, outOff, 8, StringTable2.Lookup(-2076847580));
		this.ProcessBlock(this.workingKey, input, inOff, output, outOff);
		return 8;
	}
	private int BytesToWord(byte[] input, int offset)
	{
		// Reads a big-endian word, so bytes 0x12 and 0x34 give 0x1234.
		return (int)input[offset] << 8 & 65280 | (int)(input[offset + 1] & byte.MaxValue);
	}
	private void WordToBytes(int word, byte[] output, int offset)
	{
		// Only the low 16 bits are written, so callers may pass sums that are not masked.
		output[offset] = (byte)(word >> 8);
		output[offset + 1] = (byte)word;
	}
	private int Multiply(int x, int y)
	{
		// Multiplication modulo 65537, with 0 standing for 65536. Since 65536 ≡ -1, a zero operand
		// gives 65537 minus the other operand.
		if (x == 0)
		{
			x = IdeaCipher.Modulus - y;
		}
		else if (y == 0)
		{
			x = IdeaCipher.Modulus - x;
		}
		else
		{
			// The product can exceed int, so the unsigned shift takes the top 16 bits. Because
			// 2^16 ≡ -1, the result is low - high, plus 1 on borrow. For 256×256 = 65536: low is 0
			// and high is 1, so the result is 0, meaning 65536.
			int product = x * y;
			y = (product & IdeaCipher.Mask);
			x = (int)((uint)product >> 16);
			x = y - x + ((y < x) ? 1 : 0);
		}
		return x & IdeaCipher.Mask;
	}
	private void ProcessBlock(int[] key, byte[] input, int inOff, byte[] output, int outOff)
	{
		int x1 = this.BytesToWord(input, inOff);
		int x2 = this.BytesToWord(input, inOff + 2);
		int x3 = this.BytesToWord(input, inOff + 4);
		int x4 = this.BytesToWord(input, inOff + 6);
		int keyIndex = 0;
		// Each of the 8 rounds uses 6 subkeys; the 4 left over serve the final output step, for 52
		// in all.
		for (int round = 0; round < 8; round++)
		{
			x1 = this.Multiply(x1, key[keyIndex++]);
			x2 += key[keyIndex++];
			x2 &= IdeaCipher.Mask;
			x3 += key[keyIndex++];
			x3 &= IdeaCipher.Mask;
			x4 = this.Multiply(x4, key[keyIndex++]);
			// The values from before the mixing are kept so the final XORs swap the middle words
			// between rounds.
			int savedX2 = x2;
			int savedX3 = x3;
			x3 ^= x1;
			x2 ^= x4;
			x3 = this.Multiply(x3, key[keyIndex++]);
			x2 += x3;
			x2 &= IdeaCipher.Mask;
			x2 = this.Multiply(x2, key[keyIndex++]);
			x3 += x2;
			x3 &= IdeaCipher.Mask;
			x1 ^= x2;
			x4 ^= x3;
			x2 ^= savedX3;
			x3 ^= savedX2;
		}
		this.WordToBytes(this.Multiply(x1, key[keyIndex++]), output, outOff);
		// x3 is written before x2, which undoes the swap of the last round.
		this.WordToBytes(x3 + key[keyIndex++], output, outOff + 2);
		this.WordToBytes(x2 + key[keyIndex++], output, outOff + 4);
		this.WordToBytes(this.Multiply(x4, key[keyIndex]), output, outOff + 6);
	}
	private int[] ExpandKey(byte[] userKey)
	{
		int[] array = new int[52];
		// Keys shorter than 16 bytes are padded with leading zeros; only the first 16 bytes of
		// longer keys are read.
		if (userKey.Length < 16)
		{
			byte[] padded = new byte[16];
			System.Array.Copy(userKey, 0, padded, padded.Length - userKey.Length, userKey.Length);
			userKey = padded;
		}
		for (int i = 0; i < 8; i++)
		{
			array[i] = this.BytesToWord(userKey, i * 2);
		}
		for (int j = 8; j < 52; j++)
		{
			// Each later subkey joins the low 7 bits of one earlier word with the high 9 bits of
			// the next. The offsets -14 and -15 wrap that neighbour back within the previous group
			// of eight.
			if ((j & 7) < 6)
			{
				array[j] = ((array[j - 7] & 127) << 9 | array[j - 6] >> 7 & IdeaCipher.Mask);
			}
			else if ((j & 7) == 6)
			{
				array[j] = ((array[j - 7] & 127) << 9 | array[j - 14] >> 7 & IdeaCipher.Mask);
			}
			else
			{
				array[j] = ((array[j - 15] & 127) << 9 | array[j - 14] >> 7 & IdeaCipher.Mask);
			}
		}
		return array;
	}
	private int MultiplicativeInverse(int x)
	{
		// 0, which stands for 65536 ≡ -1, and 1 are their own inverses.
		if (x < 2)
		{
			return x;
		}
		int t0 = 1;
		// Extended Euclid on 65537 and x, returning when a remainder reaches 1. For x = 2 the loop
		// is skipped: (1 - 32768) & 65535 = 32769, and 2×32769 = 65538 ≡ 1.
		int t1 = IdeaCipher.Modulus / x;
		int y = IdeaCipher.Modulus % x;
		while (y != 1)
		{
			int quotient = x / y;
			x %= y;
			t0 = (t0 + t1 * quotient & IdeaCipher.Mask);
			if (x == 1)
			{
				return t0;
			}
			quotient = y / x;
			y %= x;
			t1 = (t1 + t0 * quotient & IdeaCipher.Mask);
		}
		return 1 - t1 & IdeaCipher.Mask;
	}
	private int AdditiveInverse(int x)
	{
		// Negation modulo 65536, so 1 becomes 65535.
		return 0 - x & IdeaCipher.Mask;
	}
	private int[] InvertKey(int[] inKey)
	{
		// The key is filled from the end, so decryption takes the subkeys in reverse round order.
		// Multiplicative subkeys are inverted, additive ones negated, and the two mixing subkeys
		// copied unchanged.
		int position = 52;
		int[] array = new int[52];
		int index = 0;
		int value = this.MultiplicativeInverse(inKey[index++]);
		int value2 = this.AdditiveInverse(inKey[index++]);
		int value3 = this.AdditiveInverse(inKey[index++]);
		int value4 = this.MultiplicativeInverse(inKey[index++]);
		array[--position] = value4;
		array[--position] = value3;
		array[--position] = value2;
		array[--position] = value;
		for (int i = 1; i < 8; i++)
		{
			value = inKey[index++];
			value2 = inKey[index++];
			array[--position] = value2;
			array[--position] = value;
			value = this.MultiplicativeInverse(inKey[index++]);
			value2 = this.AdditiveInverse(inKey[index++]);
			value3 = this.AdditiveInverse(inKey[index++]);
			value4 = this.MultiplicativeInverse(inKey[index++]);
			array[--position] = value4;
			// For the inner rounds the two additive inverses trade places to match the word swap;
			// the first and last groups keep their order.
			array[--position] = value2;
			array[--position] = value3;
			array[--position] = value;
		}
		value = inKey[index++];
		value2 = inKey[index++];
		array[--position] = value2;
		array[--position] = value;
		value = this.MultiplicativeInverse(inKey[index++]);
		value2 = this.AdditiveInverse(inKey[index++]);
		value3 = this.AdditiveInverse(inKey[index++]);
		value4 = this.MultiplicativeInverse(inKey[index]);
		array[--position] = value4;
		array[--position] = value3;
		array[--position] = value2;
		array[--position] = value;
		return array;
	}
	private int[] GenerateWorkingKey(bool forEncryption, byte[] userKey)
	{
		if (forEncryption)
		{
			return this.ExpandKey(userKey);
		}
		return this.InvertKey(this.ExpandKey(userKey));
	}
	private const int Mask = 65535;
	private static readonly int Modulus = IdeaCipher.Mask + 2;
	private int[] workingKey;
}
