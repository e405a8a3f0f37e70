/*
 * Produces and checks bcrypt-style password hash strings laid out as $version$cost$, then a
 * 22-character salt, then a 31-character hash, 60 characters in all. HashPassword and ComputeHash
 * validate their inputs and turn the password characters into a key of at most 72 bytes. They pass
 * that key to FormatHash, which calls aiq.BCryptRaw and joins the fields. Verify reads the
 * version, cost and salt from fixed positions in a stored string, recomputes the hash with them
 * and compares the two strings. EncodeBase64 and DecodeBase64 convert the salt and hash bytes
 * through EncodeTable and DecodeTable.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BCryptHasher
{
	private static readonly byte[] EncodeTable;

	private static readonly byte[] DecodeTable;

	private static readonly string DefaultVersion;

	/// <summary>
	/// A version string is rejected wherever Versions.ozo returns false for it; FormatHash,
	/// ComputeHash and Verify each make this check.
	/// </summary>
	private static readonly ErrorList Versions;

	private static string FormatHash(string version, byte[] passwordBytes, byte[] salt, int cost)
	{
		if (!Versions.ozo((object)version))
		{
			throw new ArgumentException(StringPool.Lookup(-188391643) + version + StringPool.Lookup(-188391638), StringPool.Lookup(-188391653));
		}
		StringBuilder stringBuilder = new StringBuilder(60);
		stringBuilder.Append('$');
		stringBuilder.Append(version);
		stringBuilder.Append('$');
		// Values below 10 get a pooled prefix before the digit; Verify reads the cost only from
		// the two characters at indexes 4 and 5.
		stringBuilder.Append((cost < 10) ? (StringPool.Lookup(-187721598) + cost) : cost.ToString());
		stringBuilder.Append('$');
		// The 16-byte salt becomes 22 characters and the 24-byte raw hash becomes 31, so the two
		// run together with no separator.
		stringBuilder.Append(EncodeBase64(salt));
		byte[] hash = aiq.BCryptRaw(passwordBytes, salt, cost);
		stringBuilder.Append(EncodeBase64(hash));
		return stringBuilder.ToString();
	}

	public static string HashPassword(char[] password, byte[] salt, int cost)
	{
		return ComputeHash(DefaultVersion, password, salt, cost);
	}

	public static string ComputeHash(string version, char[] password, byte[] salt, int cost)
	{
		if (!Versions.ozo((object)version))
		{
			throw new ArgumentException(StringPool.Lookup(-188391643) + version + StringPool.Lookup(-188391638), StringPool.Lookup(-188391444));
		}
		if (password == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188391439));
		}
		if (salt == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188391430));
		}
		// Exactly 16 salt bytes are needed, because EncodeBase64 turns only a 16-byte input into
		// the 22-character salt field.
		if (salt.Length != 16)
		{
			throw new CipherException2(StringPool.Lookup(-188391473) + salt.Length);
		}
		if (cost < 4 || cost > 31)
		{
			throw new ArgumentException(StringPool.Lookup(-188391507), StringPool.Lookup(-188391546));
		}
		byte[] passwordBytes = Base64Codec.aeer(password);
		// The key is the password bytes plus one zero byte, capped at 72. For example, 5 bytes
		// give a 6-byte key ending in 0, while 100 bytes are cut to their first 72 with no
		// trailing zero.
		byte[] array = new byte[(passwordBytes.Length >= 72) ? 72 : (passwordBytes.Length + 1)];
		byte[] array2 = array;
		int length = Math.Min(passwordBytes.Length, array2.Length);
		Array.Copy(passwordBytes, 0, array2, 0, length);
		// Both byte copies of the password are zeroed; the key copy is zeroed only after
		// FormatHash has built the string.
		Array.Clear(passwordBytes, 0, passwordBytes.Length);
		string result = FormatHash(version, array2, salt, cost);
		Array.Clear(array2, 0, array2.Length);
		return result;
	}

	public static bool Verify(string hash, char[] password)
	{
		// A malformed stored hash throws rather than returning false; false comes only from a
		// well-formed string whose recomputed value differs.
		if (hash.Length != 60)
		{
			throw new CipherException2(StringPool.Lookup(-188391541) + hash.Length + StringPool.Lookup(-188391826));
		}
		if (hash[0] != '$' || hash[3] != '$' || hash[6] != '$')
		{
			throw new ArgumentException(StringPool.Lookup(-188391867), StringPool.Lookup(-188391903));
		}
		string version = hash.Substring(1, 2);
		if (!Versions.ozo((object)version))
		{
			throw new ArgumentException(StringPool.Lookup(-188391894) + version + StringPool.Lookup(-188391933), StringPool.Lookup(-188391693));
		}
		int cost;
		try
		{
			cost = int.Parse(hash.Substring(4, 2));
		}
		catch (Exception inner)
		{
			throw new ArgumentException(StringPool.Lookup(-188391740) + hash.Substring(4, 2), StringPool.Lookup(-188391720), inner);
		}
		if (cost < 4 || cost > 31)
		{
			throw new ArgumentException(StringPool.Lookup(-188391740) + cost + StringPool.Lookup(-188391763));
		}
		if (password == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188391795));
		}
		// In the 60-character layout start is 7, just after the third '$', and end is 60 - 31 =
		// 29, so characters 7 to 28 are the 22-character salt.
		int start = hash.LastIndexOf('$') + 1;
		int end = hash.Length - 31;
		byte[] salt = DecodeBase64(hash.Substring(start, end - start));
		string text = ComputeHash(version, password, salt, cost);
		// Recomputing with the stored version, cost and salt rebuilds the whole string, so one
		// ordinal string comparison decides the match.
		return hash.Equals(text);
	}

	private static string EncodeBase64(byte[] data)
	{
		// The salt is padded to 18 bytes, six 3-byte groups giving 24 characters, and cut to 22.
		// The hash has its last byte zeroed in the caller's array and gives 32 characters, cut to
		// 31.
		if (data.Length != 24 && data.Length != 16)
		{
			throw new CipherException2(StringPool.Lookup(-188395163) + data.Length + StringPool.Lookup(-188395150));
		}
		bool isSalt = false;
		int i;
		if (data.Length == 16)
		{
			isSalt = true;
			byte[] array = new byte[18];
			Array.Copy(data, 0, array, 0, data.Length);
			data = array;
		}
		else
		{
			data[data.Length - 1] = 0;
		}
		MemoryStream memoryStream = new MemoryStream();
		int length = data.Length;
		for (i = 0; i < length; i += 3)
		{
			uint b1 = data[i];
			uint b2 = data[i + 1];
			uint b3 = data[i + 2];
			// Each 3-byte group yields four 6-bit indexes into EncodeTable, taken from the high
			// bits first.
			memoryStream.WriteByte(EncodeTable[(b1 >> 2) & 0x3F]);
			memoryStream.WriteByte(EncodeTable[((b1 << 4) | (b2 >> 4)) & 0x3F]);
			memoryStream.WriteByte(EncodeTable[((b2 << 2) | (b3 >> 6)) & 0x3F]);
			memoryStream.WriteByte(EncodeTable[b3 & 0x3F]);
		}
		string text = Base64Codec.aeep(memoryStream.ToArray());
		int resultLength = (isSalt ? 22 : (text.Length - 1));
		return text.Substring(0, resultLength);
	}

	private static byte[] DecodeBase64(string text)
	{
		int i;
		char[] array = text.ToCharArray();
		// Salt text must be exactly 22 characters, each with a code in 46–57 or 65–122.
		if (array.Length != 22)
		{
			throw new CipherException2(StringPool.Lookup(-188395225) + array.Length + StringPool.Lookup(-188395264));
		}
		for (int j = 0; j < array.Length; j++)
		{
			int code = array[j];
			if (code > 122 || code < 46 || (code > 57 && code < 65))
			{
				throw new ArgumentException(StringPool.Lookup(-188395234) + code, StringPool.Lookup(-188395057));
			}
		}
		// Padding to 24 characters makes six 4-character groups and 18 bytes, of which the first
		// 16 are returned. The two added characters are '\0' and index DecodeTable at 0.
		char[] array2 = new char[24];
		Array.Copy(array, 0, array2, 0, array.Length);
		array = array2;
		MemoryStream memoryStream = new MemoryStream(16);
		int length = array.Length;
		for (i = 0; i < length; i += 4)
		{
			byte b = DecodeTable[(int)array[i]];
			byte b2 = DecodeTable[(int)array[i + 1]];
			byte b3 = DecodeTable[(int)array[i + 2]];
			byte b4 = DecodeTable[(int)array[i + 3]];
			memoryStream.WriteByte((byte)((b << 2) | (b2 >> 4)));
			memoryStream.WriteByte((byte)((b2 << 4) | (b3 >> 2)));
			memoryStream.WriteByte((byte)((b3 << 6) | b4));
		}
		byte[] array3 = memoryStream.ToArray();
		byte[] array4 = new byte[16];
		Array.Copy(array3, 0, array4, 0, array4.Length);
		return array4;
	}
}
