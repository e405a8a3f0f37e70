/*
 * Builds a new cipher setup from random bytes. Initialize must run first, because CreateCipher
 * reads the random source and context that Initialize stores. CreateCipher draws two key halves
 * and a key, then sets the key on the cipher context. It computes a verifier from the first half
 * and the key, and returns matching decryption and encryption key holders built around the same
 * key material.
 */
using System;

internal sealed class AgileEncryptor : CipherProviderBase
{
	private RandomSource mRandom;
	private CryptoContext2 mContext;

	public void Initialize(BitmapData2 parameters)
	{
		mRandom = parameters.GetRandom();
		mContext = ((CryptoSettings)parameters).GetContext();
	}

	public KeyPair3 CreateCipher()
	{
		CryptoContext cipher = mContext.GetCipherContext();
		byte[] key;
		PrimaryKeyHalves halves;
		byte[] first, second;
		if (cipher is CryptoContext.Standard)
		{
			// The Standard path draws a single block of three key lengths and splits it. With
			// 16-byte keys, bytes 0–15 become the first half, bytes 16–31 the second half, and
			// bytes from 32 (KeySize << 1) the key.
			byte[] material = NextBytes(cipher.KeySize * 3);
			first = new byte[cipher.KeySize];
			second = new byte[cipher.KeySize];
			key = new byte[cipher.KeySize];
			Array.Copy(material, 0, first, 0, cipher.KeySize);
			Array.Copy(material, cipher.KeySize, second, 0, cipher.KeySize);
			Array.Copy(material, cipher.KeySize << 1, key, 0, cipher.KeySize);
			halves = new PrimaryKeyHalves(first, second);
		}
		else
		{
			halves = new PrimaryKeyHalves(NextBytes(cipher.KeySize), NextBytes(cipher.KeySize));
			key = NextBytes(cipher.KeySize);
		}

		cipher.SetKey(key);
		KeyMaterial keyMaterial = new KeyMaterial(key, new Verifier(cipher, halves.First, key).Value);
		return new KeyPair3(new DecryptionKeys(mContext, keyMaterial), new EncryptionKeys(mContext, halves, keyMaterial));
	}

	private byte[] NextBytes(int count)
	{
		return RandomSource.GetBytes(mRandom, count);
	}
}
