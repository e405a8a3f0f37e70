/*
 * Stores a salted password digest as a 29-byte blob and checks passwords against it. Built from a
 * password, it draws a 4-byte random salt and digests the password bytes plus the salt. It then
 * hides zero bytes and packs one marker byte, three mask bytes, 4 salt bytes, 20 digest bytes and
 * a closing zero. Built from existing bytes, it parses them lazily on the first digest
 * computation, and MatchesDigest then recomputes and compares.
 */
using System;
using System.Text;

internal sealed class KeyBlob2 : ICloneable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] payload;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Encoding encoding;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool parsed;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string saltMask;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string digestMask;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] encodedSalt;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] encodedDigest;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] salt;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] digest;

	internal KeyBlob2(byte[] data, Encoding encoding)
	{
		payload = data;
		this.encoding = encoding;
	}

	internal KeyBlob2(string password, Encoding encoding)
	{
		this.encoding = encoding;
		salt = CreateSalt();
		// Set before ComputeDigest so that call skips Parse; the payload is still null at this
		// point.
		parsed = true;
		digest = ComputeDigest(password);
		encodedSalt = EncodeZeros(salt, out saltMask);
		encodedDigest = EncodeZeros(digest, out digestMask);
		payload = new byte[29];
		int num = 0;
		payload[num++] = 255;
		// The masks must total 24 characters, so this assumes a 4-byte salt and a 20-byte digest;
		// the salt bits go first, high bit first in each byte.
		string s = saltMask + digestMask;
		payload[num++] = FromBits(s.Substring(0, 8));
		payload[num++] = FromBits(s.Substring(8, 8));
		payload[num++] = FromBits(s.Substring(16, 8));
		Array.Copy(encodedSalt, 0, payload, num, encodedSalt.Length);
		num += encodedSalt.Length;
		Array.Copy(encodedDigest, 0, payload, num, encodedDigest.Length);
		num += encodedDigest.Length;
		payload[num] = 0;
	}

	internal byte[] GetPayload()
	{
		return payload;
	}

	/// <summary>
	/// Compares every byte of a fresh digest with the stored one; a length mismatch fails at once.
	/// </summary>
	internal bool MatchesDigest(string password)
	{
		byte[] array = ComputeDigest(password);
		if (array.Length != this.digest.Length)
		{
			return false;
		}
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] != this.digest[i])
			{
				return false;
			}
		}
		return true;
	}

	private void Parse()
	{
		// Only the length is checked; the first byte is skipped without being tested.
		if (payload.Length != 29)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188240005));
		}
		int num = 0;
		num++;
		// The 24 mask bits split as 4 for the salt and 20 for the digest, matching the encoded
		// arrays.
		string text = ToBits(payload[num++]) + ToBits(payload[num++]) + ToBits(payload[num++]);
		saltMask = text.Substring(0, 4);
		digestMask = text.Substring(4, 20);
		encodedSalt = new byte[4];
		Array.Copy(payload, num, encodedSalt, 0, 4);
		num += 4;
		encodedDigest = new byte[20];
		Array.Copy(payload, num, encodedDigest, 0, 20);
		num += 20;
		salt = DecodeZeros(encodedSalt, saltMask);
		digest = DecodeZeros(encodedDigest, digestMask);
	}

	private static string ToBits(byte data)
	{
		byte value = data;
		return Convert.ToString(value, 2).PadLeft(8, '0');
	}

	private static byte FromBits(string bits)
	{
		string value = bits;
		return (byte)Convert.ToInt32(value, 2);
	}

	/// <summary>
	/// Each zero byte becomes 1 and records '0' in the mask, while other bytes record '1'; {0x00,
	/// 0x5A} gives {0x01, 0x5A} and mask "01". DecodeZeros reverses this.
	/// </summary>
	private static byte[] EncodeZeros(byte[] data, out string mask)
	{
		StringBuilder stringBuilder = new StringBuilder(data.Length);
		byte[] array = new byte[data.Length];
		for (int i = 0; i < data.Length; i++)
		{
			byte b = data[i];
			if (b == 0)
			{
				array[i] = 1;
				stringBuilder.Append('0');
			}
			else
			{
				array[i] = b;
				stringBuilder.Append('1');
			}
		}
		mask = stringBuilder.ToString();
		return array;
	}

	private static byte[] DecodeZeros(byte[] data, string mask)
	{
		// Output length follows the mask, and positions marked '0' become zero whatever the stored
		// byte is.
		byte[] array = new byte[mask.Length];
		for (int i = 0; i < mask.Length; i++)
		{
			if (mask[i] == '0')
			{
				array[i] = 0;
			}
			else
			{
				array[i] = data[i];
			}
		}
		return array;
	}

	private byte[] ComputeDigest(string password)
	{
		if (!parsed)
		{
			Parse();
			parsed = true;
		}
		byte[] bytes = encoding.GetBytes(password);
		byte[] array = new byte[bytes.Length + salt.Length];
		Array.Copy(bytes, 0, array, 0, bytes.Length);
		// The salt goes after the password bytes at an offset taken from the encoded byte count.
		Array.Copy(salt, 0, array, bytes.Length, salt.Length);
		// Any exception from the transform yields null instead of propagating.
		try
		{
			CipherAdapter cipher = new CipherAdapter(StringPool.Lookup(-187695750));
			return cipher.Transform(array);
		}
		catch
		{
			return null;
		}
	}

	private static byte[] CreateSalt()
	{
		RandomSource2 random = new RandomSource2();
		return new byte[4]
		{
			(byte)random.abvn(0, 255),
			(byte)random.abvn(0, 255),
			(byte)random.abvn(0, 255),
			(byte)random.abvn(0, 255)
		};
	}

	/// <summary>
	/// The clone owns a copy of the payload and a fresh encoding with the same code page, and
	/// starts unparsed, so it parses that copy on its first check.
	/// </summary>
	public object Clone()
	{
		byte[] array = new byte[payload.Length];
		Array.Copy(payload, 0, array, 0, payload.Length);
		return new KeyBlob2(array, Encoding.GetEncoding(this.encoding.CodePage));
	}
}
