/*
 * Maps cipher names to key sizes through a fixed table built once in the static constructor, and
 * derives a bit-length mask from a block function. Looking up a name that is not in the table
 * unboxes a null and throws.
 */
using System;
using System.Collections;

internal sealed class CipherKeySizes
{
	private static readonly IDictionary keySizes;

	static CipherKeySizes()
	{
		CipherKeySizes.keySizes = StreamUtil.CreateInsensitiveHashTable();
		CipherKeySizes.keySizes.Add("RC4", 128);
		CipherKeySizes.keySizes.Add("AES128", 192);
		CipherKeySizes.keySizes.Add("AES", 256);
		CipherKeySizes.keySizes.Add("RSA-AES128", 256);
		CipherKeySizes.keySizes.Add("RSA-AES", 256);
		CipherKeySizes.keySizes.Add("RC4-40", 192);
		CipherKeySizes.keySizes.Add("RSA-RC4_40", 256);
	}

	internal static int GetKeySize(BlockCipher cipher)
	{
		return (int)CipherKeySizes.keySizes[cipher.Description()];
	}

	internal static int GetKeySizeByName(BlockCipher3 cipher)
	{
		string text = cipher.GetAlgorithmName();
		return (int)CipherKeySizes.keySizes[text.Substring(0, text.IndexOf("Copy "))];
	}

	/// <summary>
	/// Each round feeds the function a counter byte, the size as four big-endian bytes and the
	/// seed, then copies the output into the next block. For size 20 bits and a 16-byte output, the
	/// array is 3 bytes, one round copies 3 bytes, and then each byte is shifted right 4 bits,
	/// taking in the low 4 bits of the byte before it.
	/// </summary>
	internal static byte[] GenerateMask(BlockCipher cipher, byte[] seed, int size)
	{
		byte[] array = new byte[(size + 7) / 8];
		int num = array.Length / cipher.Length();
		int num2 = 1;
		byte[] array2 = new byte[cipher.Length()];
		for (int i = 0; i <= num; i++)
		{
			cipher.WriteByte((byte)num2);
			cipher.WriteByte((byte)((uint)size >> 24));
			cipher.WriteByte((byte)((uint)size >> 16));
			cipher.WriteByte((byte)((uint)size >> 8));
			cipher.WriteByte((byte)size);
			cipher.WriteBytes(seed, 0, seed.Length);
			cipher.CopyTo(array2, 0);
			int num3 = (array.Length - i * array2.Length > array2.Length) ? array2.Length : (array.Length - i * array2.Length);
			System.Array.Copy(array2, 0, array, i * array2.Length, num3);
			num2++;
		}
		if (size % 8 != 0)
		{
			int num4 = 8 - size % 8;
			uint num5 = 0u;
			for (int j = 0; j != array.Length; j++)
			{
				uint num6 = (uint)array[j];
				array[j] = (byte)(num6 >> num4 | num5 << 8 - num4);
				num5 = num6;
			}
		}
		return array;
	}

	internal static bool IsLongerThan(byte[] data, int length)
	{
		if (data == null)
		{
			return false;
		}
		return data.Length > length;
	}
}
