using System;

internal sealed class Pbkdf2KeyDerivation
	: PasswordKeyDerivation
{
	private readonly IByteStream hMac;

	public Pbkdf2KeyDerivation(IByteStream mac)
	{
		hMac = mac;
	}

	private byte[] GenerateDerivedKey()
	{
		// The derived buffer is as long as hMac.GetPosition(), which is why every
		// CreateKey/CreateCipher caps the requested size at that length.
		byte[] state = new byte[hMac.GetPosition()];

		// The first pass hashes the password followed by the salt. Every later pass hashes only
		// the previous output.
		hMac.WriteBytes(password, 0, password.Length);
		hMac.WriteBytes(salt, 0, salt.Length);
		hMac.ReadBytes(state, 0);

		// An iterationCount of 1 or less gives a single pass.
		for (int i = 1; i < iterationCount; i++)
		{
			hMac.WriteBytes(state, 0, state.Length);
			hMac.ReadBytes(state, 0);
		}

		return state;
	}

	/**
	* generate a key parameter derived from the password, salt, and iteration
	* count we are currently initialised with.
	*
	* @param keySize the size of the key we want (in bits)
	* @return a KeyParameter object.
	* @exception ArgumentException if the key length larger than the base hash size.
	*/
	[Obsolete("Use version with 'algorithm' parameter")]
	public override ICipherParameters CreateKey(
		int keySize)
	{
		return CreateCipher(keySize);
	}

	public override ICipherParameters CreateKey(
		string algorithm,
		int	keySize)
	{
		// Sizes arrive in bits and are truncated to whole bytes, for example 129 bits gives 16
		// bytes.
		keySize /= 8;

		if (keySize > hMac.GetPosition())
		{
			throw new ArgumentException("Can't Generate a derived key " + keySize + " bytes long.");
		}

		byte[] dKey = GenerateDerivedKey();

		return KeyHelper.CreateKeyParameter(algorithm, dKey, 0, keySize);
	}


	/**
	* generate a parameters object derived from the password, salt, and iteration
	* count we are currently initialised with.
	*
	* @param keySize the size of the key we want (in bits)
	* @param ivSize the size of the iv we want (in bits)
	* @return a ParametersWithIV object.
	* @exception ArgumentException if keySize + ivSize is larger than the base hash size.
	*/
	[Obsolete("Use version with 'algorithm' parameter")]
	public override ICipherParameters CreateKey(
		int keySize,
		int ivSize)
	{
		keySize /= 8;
		ivSize /= 8;

		// The key and the IV are both cut from one derived buffer, so together they must fit in
		// it.
		if ((keySize + ivSize) > hMac.GetPosition())
		{
			throw new ArgumentException("Can't Generate a derived key "
				+ (keySize + ivSize) + " bytes long.");
		}

		// One derivation serves both the key and the IV.
		byte[] dKey = GenerateDerivedKey();

		return new ParametersWithIv(
			new KeyParameter(dKey, 0, keySize), dKey, keySize, ivSize);
	}

	public override ICipherParameters CreateKey(string algorithm, int keySize, int ivSize)
	{
		keySize /= 8;
		ivSize /= 8;

		if ((keySize + ivSize) > hMac.GetPosition())
		{
			throw new ArgumentException("Can't Generate a derived key " + (keySize + ivSize) + " bytes long.");
		}

		byte[] dKey = GenerateDerivedKey();

		KeyParameter key = KeyHelper.CreateKeyParameter(algorithm, dKey, 0, keySize);

		return new ParametersWithIv(key, dKey, keySize, ivSize);
	}

	public override ICipherParameters CreateCipher(int keySize)
	{
		keySize /= 8;

		if (keySize > hMac.GetPosition())
		{
			throw new ArgumentException("Can't Generate a derived key " + keySize + " bytes long.");
		}

		byte[] dKey = GenerateDerivedKey();

		return new KeyParameter(dKey, 0, keySize);
	}
}
