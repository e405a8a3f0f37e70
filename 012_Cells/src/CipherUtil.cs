/*
 * Turns a value into bytes and encrypts it block by block. Encrypt converts the data with ToBytes
 * and the 64-bit key into eight big-endian bytes. EncryptBlocks then fills the last partial block
 * with bytes from PasswordDeriver, runs XxteaCipher.Encrypt over the whole buffer, and passes each
 * block through the cipher's xfw overload into an output sized by selmelor(). ToBytes and the
 * ToBigEndianBytes overloads fix the byte order of every integer, so equal inputs give equal
 * plaintext bytes.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal static class CipherUtil
{
	/// <summary>
	/// The key is written most significant byte first, so 0x0102030405060708 gives
	/// {1,2,3,4,5,6,7,8}; the data follows the ToBytes rules.
	/// </summary>
	public static byte[] Encrypt(object data, ulong key, bad cipher, RandomNumberGenerator random)
	{
		return EncryptBlocks(ToBytes(data), ToBigEndianBytes(key), cipher, random);
	}

	public static byte[] EncryptBlocks(byte[] data, byte[] key, bad cipher, RandomNumberGenerator random)
	{
		// With length zero there would be no block to encrypt, so empty input is rejected.
		if (data.Length == 0)
		{
			throw new ArgumentException();
		}
		int blockSize = cipher.xfw();
		int length = data.Length;
		int outputBlockSize = cipher.selmelor();
		int remainder = length % blockSize;
		// Rounds up: with a block size of 16 and 20 bytes of data, remainder is 4 and blockCount
		// is 2.
		int blockCount = (length + (blockSize - 1)) / blockSize;
		byte[] padded;
		if (remainder == 0)
		{
			padded = new byte[length];
			Buffer.BlockCopy(data, 0, padded, 0, length);
		}
		else
		{
			// A trailing part shorter than 8 bytes asks for 200 iterations, otherwise 1;
			// PasswordDeriver receives the data, key and count and supplies one block of bytes.
			int count = GetIterationCount(remainder);
			byte[] bytes = new PasswordDeriver(data, key, count).GetBytes(blockSize);
			// With a single block the derived array itself becomes the buffer.
			if (blockCount == 1)
			{
				padded = bytes;
			}
			else
			{
				padded = new byte[blockSize * blockCount];
				// Derived bytes fill the last block, and the data copied next overwrites its
				// front, so in the 20-byte example bytes 20 to 31 keep derived values.
				Buffer.BlockCopy(bytes, 0, padded, blockSize * (blockCount - 1), blockSize);
			}
			// The caller's array is only read here, never written.
			Buffer.BlockCopy(data, 0, padded, 0, data.Length);
		}
		// Only whole 4-byte words are passed, so a 6-byte buffer would pass 4.
		XxteaCipher.Encrypt(padded, 0, padded.Length / 4 * 4, key);
		// Each block output is selmelor() bytes, which may differ from the input block size.
		byte[] output = new byte[cipher.selmelor() * blockCount];
		for (int i = 0; i < blockCount; i++)
		{
			cipher.xfw(padded, blockSize * i, blockSize, output, outputBlockSize * i, random);
		}
		return output;
	}

	private static int GetIterationCount(int remainder)
	{
		if (remainder < 8)
		{
			return 200;
		}
		return 1;
	}

	/// <summary>
	/// Integers become big-endian bytes through unsigned casts, so (short)-1 gives FF FF; a byte[]
	/// comes back as the same array, and strings use UTF-16 little-endian.
	/// </summary>
	public static byte[] ToBytes(object value)
	{
		if (value is sbyte)
		{
			return new byte[1] { (byte)(sbyte)value };
		}
		if (value is byte)
		{
			return new byte[1] { (byte)value };
		}
		if (value is short)
		{
			return ToBigEndianBytes((short)value);
		}
		if (value is ushort)
		{
			return ToBigEndianBytes((ushort)value);
		}
		if (value is int)
		{
			return ToBigEndianBytes((int)value);
		}
		if (value is uint)
		{
			return ToBigEndianBytes((uint)value);
		}
		if (value is long)
		{
			return ToBigEndianBytes((long)value);
		}
		if (value is ulong)
		{
			return ToBigEndianBytes((ulong)value);
		}
		byte[] bytes = value as byte[];
		if (bytes != null)
		{
			return bytes;
		}
		// Strings are checked before IEnumerable; otherwise a string would be enumerated as chars,
		// which no branch accepts.
		string text = value as string;
		if (text != null)
		{
			return Encoding.Unicode.GetBytes(text);
		}
		IEnumerable enumerable = value as IEnumerable;
		if (enumerable != null)
		{
			// Elements are converted recursively and appended in order, so nested collections
			// flatten; any unsupported element, null included, throws.
			MemoryStream memoryStream = new MemoryStream();
			foreach (object item in enumerable)
			{
				byte[] buffer = ToBytes(item);
				memoryStream.Write(buffer, 0, buffer.Length);
			}
			return memoryStream.ToArray();
		}
		// Reached for null and for types such as bool, char, float or double.
		throw new ArgumentOutOfRangeException(StringPool.Lookup(-187751555));
	}

	private static byte[] ToBigEndianBytes(short value)
	{
		return ToBigEndianBytes((ushort)value);
	}

	private static byte[] ToBigEndianBytes(ushort value)
	{
		return new byte[2]
		{
			(byte)(value >> 8),
			(byte)value
		};
	}

	private static byte[] ToBigEndianBytes(int value)
	{
		return ToBigEndianBytes((uint)value);
	}

	private static byte[] ToBigEndianBytes(uint value)
	{
		return new byte[4]
		{
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}

	private static byte[] ToBigEndianBytes(long value)
	{
		return ToBigEndianBytes((ulong)value);
	}

	private static byte[] ToBigEndianBytes(ulong value)
	{
		return new byte[8]
		{
			(byte)(value >> 56),
			(byte)(value >> 48),
			(byte)(value >> 40),
			(byte)(value >> 32),
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}
}
