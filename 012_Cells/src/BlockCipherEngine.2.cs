/*
 * Encrypts or decrypts one 16-byte block at a time with a 16-round Feistel network over two
 * big-endian 64-bit halves. Initialize stores the direction and expands a 16-byte key into 32
 * round subkeys, so it must run before TransformBlock, which otherwise throws. Each round passes
 * one half and a pair of subkeys through F, which mixes 32-bit words through G and its four lookup
 * tables; decryption runs the same rounds with the subkey pairs in reverse order. Nothing changes
 * between blocks, so Reset has nothing to clear.
 */
using System;

internal sealed class BlockCipherEngine : IStreamTransform
{
	private static readonly uint[] Table0;

	private static readonly uint[] Table1;

	private static readonly uint[] Table2;

	private static readonly uint[] Table3;

	/// <summary>
	/// Indexed by round number 0 to 15 in the key schedule, one entry per subkey pair.
	/// </summary>
	private static readonly uint[] KeyConstants;

	private const int BlockSize = 16;

	private int[] workingKey;

	private bool forEncryption;

	public void Initialize(bool A_0, CipherParameters A_1)
	{
		forEncryption = A_0;
		workingKey = CreateWorkingKey(((KeyBytes)A_1).GetKey());
	}

	public string GetText()
	{
		return StringPool.Lookup(-188297270);
	}

	public bool IsDone()
	{
		return false;
	}

	public int GetPosition()
	{
		return BlockSize;
	}

	/// <summary>
	/// Input and output may be the same array, because both halves are read before anything is
	/// written.
	/// </summary>
	public int TransformBlock(byte[] A_0, int A_1, byte[] A_2, int A_3)
	{
		if (workingKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188398184));
		}
		ArgumentGuard.CheckInputLength(A_0, A_1, BlockSize, StringPool.Lookup(-188386451));
		ArgumentGuard.CheckOutputLength(A_2, A_3, BlockSize, StringPool.Lookup(-188389629));
		long num = ReadLong(A_0, A_1);
		long num2 = ReadLong(A_0, A_1 + 8);
		if (forEncryption)
		{
			for (int i = 0; i < 16; i++)
			{
				long num3 = num2;
				num2 = num ^ F(workingKey[2 * i], workingKey[2 * i + 1], num2);
				num = num3;
			}
		}
		else
		{
			for (int num4 = 15; num4 >= 0; num4--)
			{
				long num5 = num2;
				num2 = num ^ F(workingKey[2 * num4], workingKey[2 * num4 + 1], num2);
				num = num5;
			}
		}
		// Writing the halves swapped undoes the exchange made in the last round, which is what
		// lets decryption reuse the identical round with the subkeys reversed.
		WriteLong(A_2, A_3, num2);
		WriteLong(A_2, A_3 + 8, num);
		return BlockSize;
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Reads only the first 16 bytes of the key. Subkey pair i mixes the current 32-bit words with
	/// KeyConstants[i]; after even rounds the first half rotates right by 8 bits, after odd rounds
	/// the second half rotates left by 8 bits.
	/// </summary>
	private int[] CreateWorkingKey(byte[] A_0)
	{
		int[] array = new int[32];
		long num = ReadLong(A_0, 0);
		long num2 = ReadLong(A_0, 8);
		int num3 = HighWord(num);
		int num4 = LowWord(num);
		int num5 = HighWord(num2);
		int num6 = LowWord(num2);
		for (int i = 0; i < 16; i++)
		{
			array[2 * i] = G(num3 + num5 - (int)KeyConstants[i]);
			array[2 * i + 1] = G(num4 - num6 + (int)KeyConstants[i]);
			if (i % 2 == 0)
			{
				num = RotateRight8(num);
				num3 = HighWord(num);
				num4 = LowWord(num);
			}
			else
			{
				num2 = RotateLeft8(num2);
				num5 = HighWord(num2);
				num6 = LowWord(num2);
			}
		}
		return array;
	}

	private int LowWord(long A_0)
	{
		long num = A_0;
		return (int)num;
	}

	private int HighWord(long A_0)
	{
		long num = A_0 >> 32;
		return (int)num;
	}

	private long RotateLeft8(long A_0)
	{
		// The unsigned shift keeps the sign bit from spreading: 0x0102030405060708 becomes
		// 0x0203040506070801.
		return (A_0 << 8) | (long)((ulong)A_0 >> 56);
	}

	private long RotateRight8(long A_0)
	{
		return (long)((ulong)A_0 >> 8) | (A_0 << 56);
	}

	private long ReadLong(byte[] A_0, int A_1)
	{
		long num = 0L;
		for (int i = 0; i <= 7; i++)
		{
			// Big-endian: bytes 01 02 03 04 05 06 07 08 give 0x0102030405060708.
			num = (num << 8) + (A_0[i + A_1] & 0xFF);
		}
		return num;
	}

	private void WriteLong(byte[] A_0, int A_1, long A_2)
	{
		for (int i = 0; i < 8; i++)
		{
			A_0[i + A_1] = (byte)(A_2 >> (7 - i) * 8);
		}
	}

	private int G(int A_0)
	{
		// Each of the four input bytes, lowest first, indexes its own table, and the four results
		// are XORed together.
		return (int)(Table0[A_0 & 0xFF] ^ Table1[(A_0 >> 8) & 0xFF] ^ Table2[(A_0 >> 16) & 0xFF] ^ Table3[(A_0 >> 24) & 0xFF]);
	}

	private long F(int A_0, int A_1, long A_2)
	{
		int num = (int)(A_2 >> 32);
		int num2 = (int)A_2;
		int num3 = MixSecond(num, A_0, num2, A_1);
		// The new low word is MixSecond's result and the new high word is that plus MixFirst,
		// wrapping modulo 2^32; the mask keeps the low word's sign from filling the high bits.
		return ((long)(num3 + MixFirst(num, A_0, num2, A_1)) << 32) | ((long)num3 & 0xFFFFFFFFu);
	}

	private int MixFirst(int A_0, int A_1, int A_2, int A_3)
	{
		return G(G(A_0 ^ A_1 ^ (A_2 ^ A_3)) + (A_0 ^ A_1));
	}

	private int MixSecond(int A_0, int A_1, int A_2, int A_3)
	{
		return G(MixFirst(A_0, A_1, A_2, A_3) + G(A_0 ^ A_1 ^ (A_2 ^ A_3)));
	}
}
