/*
 * Runs a cipher over byte ranges using a byte source and a key that is checked once at
 * construction. Each Transform call builds a fresh engine, initializes it with the key and the
 * source's aifn() value, and processes the requested range.
 */
using System;
internal sealed class CipherAdapter2 : IByteTransform2
{
	private readonly ByteSource3 source;

	private readonly KeyParameters2 key;

	internal CipherAdapter2(ByteSource3 source, KeyParameters2 key)
	{
		this.source = source;
		this.key = CheckKey(key);
	}

	private static KeyParameters2 CheckKey(KeyParameters2 key)
	{
		// Rejects a null key or one for which dozt() is true, so a stored key has always passed
		// this check.
		if (key == null || key.dozt())
		{
			throw new System.ArgumentException(StringTable2.Lookup(-2077821906), StringTable2.Lookup(-2077821875));
		}
		return key;
	}

	public byte[] Transform(byte[] data, int offset, int count)
	{
		try
		{
			CipherEngine engine = new CipherEngine(new CipherFilter());
			engine.aate(true, new CipherParameters2(key, source.aifn()));
			return engine.aate(data, offset, count);
		}
		catch (CipherException2 ex)
		{
			// Cipher failures surface as CodecException2 with code 80, carrying the original
			// exception.
			throw new CodecException2(80, ex);
		}
	}
}
