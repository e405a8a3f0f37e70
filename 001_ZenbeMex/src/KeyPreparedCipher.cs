/*
 * Holds a key checked against a pixel format. The constructor rejects a null format, a null key,
 * and a key whose length differs from the format's block width, and stores a private copy of the
 * key.
 */
using System;

internal sealed class KeyPreparedCipher : KeyedBlob
{
	private readonly byte[] keyBytes;

	[Obsolete("Use 'FromEncoding' instead")]
	public KeyPreparedCipher(PixelFormat3 format, byte[] key)
		: base(true, format)
	{
		if (format == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077811583));
		}
		if (key == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077811522));
		}
		if (key.Length != format.GetBlockWidth())
		{
			throw new ArgumentException(StringTable2.Lookup(-2077779549), StringTable2.Lookup(-2077811541));
		}
		keyBytes = (byte[])key.Clone();
	}

	public static KeyPreparedCipher Create(PixelFormat3 format, byte[] key)
	{
		return new KeyPreparedCipher(format, key);
	}

	public override byte[] GetBytes()
	{
		// Hands out a fresh copy each time, so callers cannot alter the stored key.
		return (byte[])keyBytes.Clone();
	}

	public byte[] GetKeyCopy()
	{
		return GetBytes();
	}
}
