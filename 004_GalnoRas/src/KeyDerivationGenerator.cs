using System;

/// <summary>
/// Derives key, IV and MAC-key bytes from the password, salt and iterationCount held by the base
/// class.
/// </summary>
internal sealed class KeyDerivationGenerator : PasswordKeyDerivation
{
	private readonly IByteStream digest;

	private readonly int digestSize;
	private readonly int digestBlockSize;

	public KeyDerivationGenerator(IByteStream digest)
	{
		this.digest = digest;
        digestSize = digest.GetPosition();
		digestBlockSize = digest.GetLength();
	}

	/// <summary>
	/// Despite its name, this adds b plus one to the big-endian number at input[inOff], carrying
	/// leftwards and dropping overflow. For example, 0x0001 + 0x00FF + 1 gives 0x0101.
	/// </summary>
	private void xorWith(byte[] input, int inOff, byte[] b)
	{
		int xor = (b[b.Length - 1] & 0xff) + (input[inOff + b.Length - 1] & 0xff) + 1;
		input[inOff + b.Length - 1] = (byte)xor;
		xor >>= 8;

		for (int i = b.Length - 2; i >= 0; i--)
		{
			xor += ((b[i] & 0xff) + (input[inOff + i] & 0xff));
			input[inOff + i] = (byte)xor;
			xor >>= 8;
		}
	}

	/// <summary>
	/// The callers below pass purpose 1 for keys, 2 for IVs and 3 for MAC keys, so each gets
	/// distinct bytes from the same password.
	/// </summary>
	private byte[] GenerateDerivedKey(int purpose, int bytesNeeded)
	{
		int i;
		byte[] block1 = new byte[digestBlockSize];
		byte[] digestBytes = new byte[bytesNeeded];
		for (i = 0; i != block1.Length; i++)
		{
			block1[i] = (byte)purpose;
		}

        byte[] saltBlock;  
        if (salt != null && salt.Length != 0) 
		{
			// Salt is repeated to fill whole blocks, so 8 salt bytes with a 64-byte block give 64.
			// A null or empty salt contributes no bytes.
			saltBlock = new byte[digestBlockSize * ((salt.Length + digestBlockSize - 1) / digestBlockSize)];
			for (i = 0; i != saltBlock.Length; i++)
			{
		        saltBlock[i] = salt[i % salt.Length];
			}
		} 
		else 
		{
	        saltBlock = new byte[0];
		}

        byte[] pw;  
        if (password != null && password.Length != 0) 
		{
			pw = new byte[digestBlockSize * ((password.Length + digestBlockSize - 1) / digestBlockSize)];
			for (i = 0; i != pw.Length; i++)
			{
		        pw[i] = password[i % password.Length];
			}
		} 
		else 
		{
	        pw = new byte[0];
		}

        byte[] start = new byte[saltBlock.Length + pw.Length];
        Array.Copy(saltBlock, 0, start, 0, saltBlock.Length);
        Array.Copy(pw, 0, start, saltBlock.Length, pw.Length);

		byte[] mixin = new byte[digestBlockSize];

        // This is the number of digest outputs needed, rounded up: 24 bytes from a 20-byte digest
        // need 2.
        int required = (bytesNeeded + digestSize - 1) / digestSize;

		for (int iter = 1; iter <= required; iter++) 
		{
            byte[] state = new byte[digestSize];
	        digest.WriteBytes(block1, 0, block1.Length);
	        digest.WriteBytes(start, 0, start.Length);
	        digest.ReadBytes(state, 0);

	        for (int i2 = 1; i2 != iterationCount; i2++)
	        {
		        digest.WriteBytes(state, 0, state.Length);
		        digest.ReadBytes(state, 0);
	        }

			for (int i3 = 0; i3 != mixin.Length; i3++)
	        {
				mixin[i3] = state[i3 % state.Length];
	        }

			// Adding mixin plus one to every block changes start, so each pass yields different
			// output.
			for (int i3 = 0; i3 != start.Length / digestBlockSize; i3++)
			{
				xorWith(start, i3 * digestBlockSize, mixin);
			}

			// The last pass copies only the remainder, which is 4 bytes in the example above.
			if (iter == required)
			{
				Array.Copy(state, 0, digestBytes, (iter - 1) * digestSize, digestBytes.Length - (iter - 1) * digestSize);
			}
			else
			{
				Array.Copy(state, 0, digestBytes, (iter - 1) * digestSize, state.Length);
			}
		}
        return digestBytes; 
	}

	/**
	 * Generate derived parameters for a key of length keySize.
	 *
	 * @param keySize the length, in bits, of the key required.
	 * @return a parameters object representing a key.
	 */
	[Obsolete("Use version with 'algorithm' parameter")]
	public override ICipherParameters CreateKey(int keySize)
	{
		// Converts bits to bytes, rounding down, so 129 gives 16.
		keySize = keySize / 8;
		byte[] dKey = GenerateDerivedKey(1, keySize);

		return new KeyParameter(dKey, 0, keySize);
	}

	public override ICipherParameters CreateKey(string algorithm, int keySize)
	{
		keySize = keySize / 8;

		byte[] dKey = GenerateDerivedKey(1, keySize);
		return KeyHelper.anyy(algorithm, dKey, 0, keySize);
	}

	/**
	 * Generate derived parameters for a key of length keySize, and an initialisation
	 * vector (IV) of length ivSize.
	 *
	 * @param keySize the length, in bits, of the key required.
	 * @param ivSize the length, in bits, of the iv required.
	 * @return a parameters object representing a key and an IV.
	 */
	[Obsolete("Use version with 'algorithm' parameter")]
	public override ICipherParameters CreateKey(int keySize, int ivSize)
	{
		keySize = keySize / 8;
		ivSize = ivSize / 8;

		byte[] dKey = GenerateDerivedKey(1, keySize);
		// The IV uses purpose 2, so it is not a continuation of the key bytes.
		byte[] iv = GenerateDerivedKey(2, ivSize);

		return new ParametersWithIv(new KeyParameter(dKey, 0, keySize), iv, 0, ivSize);
    }

	public override ICipherParameters CreateKey(string algorithm, int keySize, int ivSize)
	{
		keySize = keySize / 8;
		ivSize = ivSize / 8;

		byte[] dKey = GenerateDerivedKey(1, keySize);
		KeyParameter key = KeyHelper.anyy(algorithm, dKey, 0, keySize);
		byte[] iv = GenerateDerivedKey(2, ivSize);

        return new ParametersWithIv(key, iv, 0, ivSize);
	}

	/**
	 * Generate a key parameter for use with a MAC, generating keySize bytes of
	 * key.
	 *
	 * @param keySize the length, in bits, of the key required.
	 * @return a parameters object representing a key.
	 */
	public override ICipherParameters CreateCipher(int keySize)
    {
		keySize = keySize / 8;
		byte[] dKey = GenerateDerivedKey(3, keySize);

		return new KeyParameter(dKey, 0, keySize);
	}
}
