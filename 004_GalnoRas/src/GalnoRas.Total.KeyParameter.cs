/*
 * Holds its own copy of a key byte array, taken from a whole array or from a checked slice, and
 * hands out fresh copies, so the stored array is never shared.
 */
using System;

internal class KeyParameter : ICipherParameters
{
	public KeyParameter(byte[] key)
	{
		if (key == null)
		{
			throw new ArgumentNullException("key");
		}
		this.key = (byte[])key.Clone();
	}

	public KeyParameter(byte[] key, int keyOff, int keyLen)
	{
		if (key == null)
		{
			throw new ArgumentNullException("key");
		}
		if (keyOff < 0 || keyOff > key.Length)
		{
			throw new ArgumentOutOfRangeException("keyOff");
		}
		// E.g. for a 16-byte key, keyOff 12 with keyLen 8 reaches 20 > 16 and throws, while keyOff
		// 16 with keyLen 0 gives an empty key.
		if (keyLen < 0 || keyOff + keyLen > key.Length)
		{
			throw new ArgumentOutOfRangeException("keyLen");
		}
		this.key = new byte[keyLen];
		Array.Copy(key, keyOff, this.key, 0, keyLen);
	}

	public byte[] GetKeyCopy()
	{
		return (byte[])this.key.Clone();
	}

	private readonly byte[] key;
}
