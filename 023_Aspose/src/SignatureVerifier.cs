/*
 * Compares a byte signature with an object by encrypting the object with a shared RsaCipher and
 * checking the bytes match. It also hashes the concatenated bytes of several objects. The cipher
 * is built lazily, once, under a lock, and every later call reuses it.
 */
using System;
using System.Collections;
using System.IO;

internal static class SignatureVerifier
{
	private static RsaCipher cipher;

	private static bool initialized;

	private static readonly RsaKey exponent = RsaKey.FromValue(0x10001);

	private static readonly byte[] modulus = GetModulus();

	private static readonly object syncRoot = new object();

	private static void EnsureInitialized()
	{
		// This check skips the lock once setup is done; the second check inside stops two threads
		// from both building the cipher.
		if (initialized)
		{
			return;
		}
		lock (syncRoot)
		{
			if (initialized)
			{
				return;
			}
			RsaKey key = new RsaKey(1, modulus);
			RsaCryptoBlock block = new RsaCryptoBlock(false, key, exponent);
			cipher = new RsaCipher(true, block, false);
			// The flag is set only after cipher is assigned, so a thread that sees it set finds
			// the cipher ready.
			initialized = true;
		}
	}

	private static byte[] GetModulus()
	{
		return null;
	}

	public static bool MatchesSignature(object d, byte[] v, ulong c, int t)
	{
		if (v == null)
		{
			return false;
		}

		// An empty value is handled by t: 0 returns false, 1 throws ArgumentNullException, 2
		// throws NullReferenceException, and anything else throws ArgumentOutOfRangeException.
		if (IsEmptyValue(d))
		{
			switch (t)
			{
				case 0x1:
					throw new ArgumentNullException(ResourceCache.Lookup(0x2390D6ED));
				case 0x2:
					throw new NullReferenceException(ResourceCache.Lookup(0x2390D6ED));
				case 0x0:
					return false;
				default:
					throw new ArgumentOutOfRangeException(ResourceCache.Lookup(0x2390D6D1));
			}
		}
		EnsureInitialized();

		byte[] bytes = ByteConverter2.EncryptObject(d, c, cipher, null);
		return BytesEqual(v, bytes);
	}

	private static bool BytesEqual(byte[] d, byte[] v)
	{
		// Differing lengths fail at once; otherwise it stops at the first differing byte.
		if (d.Length != v.Length)
		{
			return false;
		}
		for (int i = 0; i < d.Length; i++)
		{
			if (d[i] != v[i])
			{
				return false;
			}
		}
		return true;
	}

	public static byte[] EncryptObjects(object[] d, byte[] v, ulong c)
	{
		if (d == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(0x2390D6C8));
		}
		if (v == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(0x2390D63F));
		}
		byte[] output;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			// Objects are serialized in order into one stream, then hashed by a HashProvider built
			// with c and given v.
			foreach (object obj in d)
			{
				byte[] bytes = ByteConverter2.ToBytes(obj);
				memoryStream.Write(bytes, 0, bytes.Length);
			}

			output = memoryStream.ToArray();
		}

		HashProvider hashProvider = new HashProvider(output, (long)c);
		return hashProvider.Compute(v);
	}

	internal static bool IsEmptyValue(object data)
	{
		if (data == null)
		{
			return true;
		}
		// Strings are excluded because they enumerate as chars. Nested collections are checked
		// recursively, so {1, null} counts as empty but {"", 2} does not.
		if (data is string)
		{
			return false;
		}

		if (data is IEnumerable oEn)
		{
			foreach (object item in oEn)
			{
				if (IsEmptyValue(item))
				{
					return true;
				}
			}
		}
		return false;
	}
}
