/*
 * Holds a BytePair built from a byte buffer whose length must be exactly twice kind.eyah(). The
 * getters pass the parts to ByteArrayHelper methods instead of returning the fields directly.
 */
using System;

internal sealed class KeyPairSerializer : ReadableBase
{
	private readonly BytePair pair;

	public KeyPairSerializer(GlyphKind kind, byte[] data)
		: base(false, kind)
	{
		int length = kind.eyah();
		// Example: if kind.eyah() returns 32, data must hold exactly 64 bytes, and the two achz
		// calls receive ranges 0..32 and 32..64.
		if (data.Length != 2 * length)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077818571), StringTable2.Lookup(-2077818503));
		}
		pair = new BytePair(ByteArrayHelper.achz(data, 0, length), ByteArrayHelper.achz(data, length, 2 * length));
	}

	internal KeyPairSerializer(GlyphKind kind, BytePair pair)
		: base(false, kind)
	{
		this.pair = pair;
	}

	public byte[] GetKeyPairBytes()
	{
		return ByteArrayHelper.achx(new byte[][] { pair.bonj, pair.bonk });
	}

	public byte[] GetSecondBytes()
	{
		return ByteArrayHelper.achy(pair.bonk);
	}

	public byte[] GetFirstBytes()
	{
		return ByteArrayHelper.achy(pair.bonj);
	}
}
