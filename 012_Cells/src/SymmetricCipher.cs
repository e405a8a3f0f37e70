/*
 * Holds key, IV, nonce, key size and a padding flag, passing every array through ByteUtil.Clone on
 * the way in and out. A null key throws, while a null IV or nonce becomes an empty array. Create
 * accepts only key sizes of 8, 16, 24 or 32 and sets the flag. CreateDefault uses -1 as the key
 * size and leaves the flag off.
 */
using System;

internal sealed class SymmetricCipher : BinaryBase
{
	private readonly byte[] key;
	private readonly byte[] iv;
	private readonly bool usesPadding;
	private readonly int keySize;
	private readonly byte[] nonce;

	private SymmetricCipher(byte[] key, byte[] iv, byte[] nonce, int keySize, bool usesPadding)
	{
		if (key == null)
		{
			throw new ArgumentException("Invalid key.");
		}
		this.key = ByteUtil.Clone(key);

		if (nonce == null)
		{
			this.nonce = new byte[0];
		}
		else
		{
			this.nonce = ByteUtil.Clone(nonce);
		}

		this.keySize = keySize;

		if (iv == null)
		{
			this.iv = new byte[0];
		}
		else
		{
			this.iv = ByteUtil.Clone(iv);
		}

		this.usesPadding = usesPadding;
	}

	private const int DefaultKeySize = -1;

	public static SymmetricCipher Create(byte[] key, byte[] iv, byte[] nonce, int keySize)
	{
		if (keySize != 8 && keySize != 16 && keySize != 24 && keySize != 32)
		{
			throw new ArgumentException("Invalid TagLength, must be 8,16,24 or 32 bytes.");
		}

		return new SymmetricCipher(key, iv, nonce, keySize, true);
	}

	public static SymmetricCipher CreateDefault(byte[] key, byte[] iv, byte[] nonce)
	{
		return new SymmetricCipher(key, iv, nonce, DefaultKeySize, false);
	}

	public byte[] GetKey()
	{
		return ByteUtil.Clone(this.key);
	}

	public byte[] GetIv()
	{
		return ByteUtil.Clone(this.iv);
	}

	public bool UsesPadding()
	{
		return this.usesPadding;
	}

	public int GetKeySize()
	{
		return this.keySize;
	}

	public byte[] GetNonce()
	{
		return ByteUtil.Clone(this.nonce);
	}
}
