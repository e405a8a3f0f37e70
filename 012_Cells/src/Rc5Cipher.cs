/*
 * Implements the RC5 block cipher with 64-bit words, so each block is 16 bytes as two
 * little-endian words. Initialize takes the round count and key from a TaggedBlob and expands the
 * key into the round schedule. TransformBlock then encrypts or decrypts one block at a time with
 * no state carried between blocks. Initialize must be called before any block is transformed.
 */
using System;

internal sealed class Rc5Cipher : IStreamTransform
{
	private int rounds;

	private long[] schedule;

	private static readonly int WordSize;

	private static readonly int BytesPerWord;

	private static readonly long MagicP;

	private static readonly long MagicQ;

	private bool forEncryption;

	[System.Runtime.CompilerServices.SpecialName]
	public string GetText()
	{
		return StringPool.Lookup(-188395953);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsDone()
	{
		return false;
	}

	/// <summary>
	/// Returns the block size: two 8-byte words, 16 bytes.
	/// </summary>
	public int GetPosition()
	{
		return 2 * BytesPerWord;
	}

	static Rc5Cipher()
	{
		WordSize = 64;
		BytesPerWord = WordSize / 8;
		// The schedule starts at MagicP and grows by MagicQ at each step.
		MagicP = -5196783011329398165L;
		MagicQ = -7046029254386353131L;
	}

	public Rc5Cipher()
	{
		rounds = 12;
	}

	public void Initialize(bool encrypting, CipherParameters parameters)
	{
		if (!typeof(TaggedBlob).IsInstanceOfType(parameters))
		{
			throw new ArgumentException(StringPool.Lookup(-188395950) + StreamUtil.GetTypeName(parameters));
		}
		TaggedBlob blob = (TaggedBlob)parameters;
		forEncryption = encrypting;
		// The tag replaces the default of 12 rounds and must be set before SetKey, because the
		// schedule length depends on it.
		rounds = blob.GetTag();
		SetKey(blob.GetKey());
	}

	public int TransformBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		if (forEncryption)
		{
			return EncryptBlock(input, inOffset, output, outOffset);
		}
		return DecryptBlock(input, inOffset, output, outOffset);
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Packs the key bytes little-endian into 64-bit words and fills a schedule of 2*(rounds+1)
	/// words. It then mixes the two arrays for three times the longer length. For example a 10-byte
	/// key with 12 rounds gives 2 words, 26 schedule words and 78 mixing steps.
	/// </summary>
	private void SetKey(byte[] key)
	{
		// The division rounds up, so a partial last word is zero-filled. An empty key gives a
		// zero-length array, and the first mixing step then indexes past it and throws.
		long[] array = new long[(key.Length + BytesPerWord - 1) / BytesPerWord];
		int i;
		for (i = 0; i != key.Length; i++)
		{
			array[i / BytesPerWord] += (long)(key[i] & 0xFF) << 8 * (i % BytesPerWord);
		}
		schedule = new long[2 * (rounds + 1)];
		schedule[0] = MagicP;
		for (i = 1; i < schedule.Length; i++)
		{
			schedule[i] = schedule[i - 1] + MagicQ;
		}
		int iterations = ((array.Length <= schedule.Length) ? (3 * schedule.Length) : (3 * array.Length));
		long a = 0L;
		long b = 0L;
		int scheduleIndex = 0;
		int keyIndex = 0;
		for (int j = 0; j < iterations; j++)
		{
			schedule[scheduleIndex] = (a = RotateLeft(schedule[scheduleIndex] + a + b, 3L));
			array[keyIndex] = (b = RotateLeft(array[keyIndex] + a + b, a + b));
			scheduleIndex = (scheduleIndex + 1) % schedule.Length;
			keyIndex = (keyIndex + 1) % array.Length;
		}
	}

	private int EncryptBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		long a = BytesToWord(input, inOffset) + schedule[0];
		long b = BytesToWord(input, inOffset + BytesPerWord) + schedule[1];
		for (int i = 1; i <= rounds; i++)
		{
			// Each half is XORed with the other, rotated by the other's low six bits, and then has
			// a schedule word added. Decryption undoes these steps in reverse round order.
			a = RotateLeft(a ^ b, b) + schedule[2 * i];
			b = RotateLeft(b ^ a, a) + schedule[2 * i + 1];
		}
		WordToBytes(a, output, outOffset);
		WordToBytes(b, output, outOffset + BytesPerWord);
		return 2 * BytesPerWord;
	}

	private int DecryptBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		long a = BytesToWord(input, inOffset);
		long b = BytesToWord(input, inOffset + BytesPerWord);
		for (int i = rounds; i >= 1; i--)
		{
			b = RotateRight(b - schedule[2 * i + 1], a) ^ a;
			a = RotateRight(a - schedule[2 * i], b) ^ b;
		}
		WordToBytes(a - schedule[0], output, outOffset);
		WordToBytes(b - schedule[1], output, outOffset + BytesPerWord);
		return 2 * BytesPerWord;
	}

	/// <summary>
	/// Only the low six bits of shift count. A zero shift makes the right shift 64, which C# masks
	/// to 0, so the result is value OR value, which is value unchanged.
	/// </summary>
	private long RotateLeft(long value, long shift)
	{
		return (value << (int)(shift & (WordSize - 1))) | (long)((ulong)value >> (int)(WordSize - (shift & (WordSize - 1))));
	}

	private long RotateRight(long value, long shift)
	{
		return (long)((ulong)value >> (int)(shift & (WordSize - 1))) | (value << (int)(WordSize - (shift & (WordSize - 1))));
	}

	/// <summary>
	/// Reads bytes from the last to the first, so the byte at offset is the least significant.
	/// </summary>
	private long BytesToWord(byte[] source, int offset)
	{
		long word = 0L;
		for (int i = BytesPerWord - 1; i >= 0; i--)
		{
			word = (word << 8) + (source[i + offset] & 0xFF);
		}
		return word;
	}

	private void WordToBytes(long word, byte[] destination, int offset)
	{
		for (int i = 0; i < BytesPerWord; i++)
		{
			destination[i + offset] = (byte)word;
			word = (long)((ulong)word >> 8);
		}
	}
}
