internal sealed class KeystreamCipher
{
	internal enum CipherVariant
	{
		Eexec = 0,
		CharString = 1
	}

	private int key;

	/// <summary>
	/// Initializes a new instance of the <see cref="KeystreamCipher"/> class.
	/// </summary>
	/// <param name="variant">Selects the initial key.</param>
	public KeystreamCipher(CipherVariant variant)
	{
		switch (variant)
		{
			case CipherVariant.Eexec:
				key = 55665;
				break;
			case CipherVariant.CharString:
				key = 4330;
				break;
		}
	}

	/// <summary>
	/// Encrypts the specified byte.
	/// </summary>
	/// <param name="d">The byte.</param>
	/// <returns></returns>
	public byte Encrypt(byte d)
	{
		byte b = (byte)(key >> 8);
		byte b2 = (byte)(d ^ b);
		// The key stays within 16 bits; only its high byte is used as the mask.
		key = (d + key) * 52845 + 22719 & 0xFFFF;
		return b2;
	}

	/// <summary>
	/// Decrypts the specified byte.
	/// </summary>
	/// <param name="d">The byte.</param>
	/// <returns></returns>
	public byte Decrypt(byte d)
	{
		byte b = (byte)(key >> 8);
		byte b2 = (byte)(d ^ b);
		// The next key is derived from the decrypted byte, so bytes must be decrypted in order.
		key = (b2 + key) * 52845 + 22719 & 0xFFFF;
		return b2;
	}
}
