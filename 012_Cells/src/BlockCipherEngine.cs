/*
 * Encrypts or decrypts one 16-byte block at a time with a 16-round Feistel network over two
 * big-endian 64-bit halves. Initialize records the direction and expands a 16-byte key into 32
 * round-key words, two per round. ProcessBlock then runs the rounds forward or in reverse order
 * through the same Round function, which mixes its input with four static lookup tables through
 * Substitute. The only state is the round keys and the direction, so Reset has nothing to clear.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class BlockCipherEngine : Cipher
{
	private static readonly uint[] sbox0;

	private static readonly uint[] sbox1;

	private static readonly uint[] sbox2;

	private static readonly uint[] sbox3;

	private static readonly uint[] keyConstants;

	/// <summary>
	/// Stays null until Initialize runs, and ProcessBlock throws while it is null.
	/// </summary>
	private int[] roundKeys;

	private bool encrypting;

	public void Initialize(bool forEncryption, IEquatable parameters)
	{
		encrypting = forEncryption;
		// Only the first 16 key bytes are read.
		roundKeys = ExpandKey(((HashResult)parameters).bvea());
	}

	[SpecialName]
	public string AlgorithmName()
	{
		return StringTable.buhs(-1669916973);
	}

	[SpecialName]
	public bool SupportsPadding()
	{
		return false;
	}

	public int BlockSize()
	{
		return 16;
	}

	public int ProcessBlock(byte[] input, int inOffset, byte[] output, int outOffset)
	{
		if (roundKeys == null)
		{
			throw new InvalidOperationException(StringTable.buhs(-1669879775));
		}
		ArgumentGuard.CheckInputLength(input, inOffset, 16, StringTable.buhs(-1669888726));
		ArgumentGuard.CheckOutputLength(output, outOffset, 16, StringTable.buhs(-1669886328));
		long left = ReadHalf(input, inOffset);
		long right = ReadHalf(input, inOffset + 8);
		if (encrypting)
		{
			// Each round sets right to left XOR F(right) and left to the old right.
			for (int i = 0; i < 16; i++)
			{
				long previous = right;
				right = left ^ Round(roundKeys[2 * i], roundKeys[2 * i + 1], right);
				left = previous;
			}
		}
		else
		{
			// Decryption applies the same round with the key pairs in reverse order, which undoes
			// encryption.
			for (int round = 15; round >= 0; round--)
			{
				long previous = right;
				right = left ^ Round(roundKeys[2 * round], roundKeys[2 * round + 1], right);
				left = previous;
			}
		}
		// Halves are written swapped, which cancels the swap of the last round.
		WriteHalf(output, outOffset, right);
		WriteHalf(output, outOffset + 8, left);
		return 16;
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Each round's key pair is Substitute(a + c - K[i]) and Substitute(b - d + K[i]), with int
	/// wraparound. Even rounds then rotate the first key word right 8 bits and odd rounds rotate
	/// the second left 8 bits; for example, 0x0011223344556677 rotated right becomes
	/// 0x7700112233445566, so a is 0x77001122.
	/// </summary>
	private int[] ExpandKey(byte[] key)
	{
		long first = ReadHalf(key, 0);
		long second = ReadHalf(key, 8);
		int a = HighHalf(first);
		int b = LowHalf(first);
		int c = HighHalf(second);
		int d = LowHalf(second);
		int[] keys = new int[32];
		for (int i = 0; i < 16; i++)
		{
			keys[2 * i] = Substitute(a + c - (int)keyConstants[i]);
			keys[2 * i + 1] = Substitute(b - d + (int)keyConstants[i]);
			if (i % 2 == 0)
			{
				long rotated = RotateRight8(first);
				first = rotated;
				a = HighHalf(rotated);
				b = LowHalf(first);
			}
			else
			{
				long rotated = RotateLeft8(second);
				second = rotated;
				c = HighHalf(rotated);
				d = LowHalf(second);
			}
		}
		return keys;
	}

	private int LowHalf(long value)
	{
		return (int)value;
	}

	private int HighHalf(long value)
	{
		return (int)(value >> 32);
	}

	private long RotateLeft8(long value)
	{
		// The ulong cast makes the shift logical, so sign bits do not fill the vacated bits.
		return (value << 8) | (long)((ulong)value >> 56);
	}

	private long RotateRight8(long value)
	{
		return (long)((ulong)value >> 8) | (value << 56);
	}

	private long ReadHalf(byte[] buffer, int offset)
	{
		long value = 0L;
		int i = 0;
		while (i <= 7)
		{
			// Big-endian: bytes 01 02 … 08 give 0x0102030405060708.
			value = (value << 8) + (buffer[i + offset] & 0xFF);
			i++;
		}
		return value;
	}

	private void WriteHalf(byte[] buffer, int offset, long value)
	{
		for (int i = 0; i < 8; i++)
		{
			// Multiplication binds tighter than the shift, so byte 0 gets the top 8 bits.
			buffer[i + offset] = (byte)(value >> (7 - i) * 8);
		}
	}

	private int Substitute(int value)
	{
		// Each byte of the value indexes its own table, and the four results are XORed.
		return (int)(sbox0[value & 0xFF] ^ sbox1[(value >> 8) & 0xFF] ^ sbox2[(value >> 16) & 0xFF] ^ sbox3[(value >> 24) & 0xFF]);
	}

	private long Round(int key0, int key1, long value)
	{
		int high = (int)(value >> 32);
		int low = (int)value;
		int mixed = OuterMix(high, key0, low, key1);
		// The uint mask stops sign extension of the low word from overwriting the high word.
		return ((long)(mixed + InnerMix(high, key0, low, key1)) << 32) | ((uint)mixed & 0xFFFFFFFFu);
	}

	private int InnerMix(int high, int key0, int low, int key1)
	{
		int value = high;
		return Substitute(Substitute(value ^ key0 ^ (low ^ key1)) + (high ^ key0));
	}

	private int OuterMix(int high, int key0, int low, int key1)
	{
		int value = high;
		return Substitute(InnerMix(value, key0, low, key1) + Substitute(high ^ key0 ^ (low ^ key1)));
	}
}
