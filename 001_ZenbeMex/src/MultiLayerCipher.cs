/*
 * Stacks five symmetric ciphers, each an eqd wrapping a phd, keyed from one hje derivation of a
 * password and salt, and runs data through all of them in one call. TransformLayers alternates
 * direction layer by layer going forward to encrypt. To undo that, it reverses both the layer
 * order and each direction, so both ways depend on the same five keys and IVs. The static helpers
 * pack little-endian integers and round sizes to 4 bytes.
 */
using System.Security.Cryptography;

internal abstract class MultiLayerCipher
{
	/// <summary>
	/// The long salt becomes 8 bytes, lowest byte first.
	/// </summary>
	public MultiLayerCipher(byte[] password, long salt) : this(password, MultiLayerCipher.ToBytes64(salt))
	{
	}

	public MultiLayerCipher(byte[] password, byte[] salt)
	{
		hje deriveBytes = new hje(password, salt, 1);
		SymmetricAlgorithm[] array = new SymmetricAlgorithm[5];
		// Keys and IVs are drawn from deriveBytes in a fixed order, key then IV for layers 0
		// through 4. Instances meant to reverse each other must keep this order and these sizes to
		// get matching layers.
		for (int i = 0; i < 5; i++)
		{
			eqd cipher = new eqd(new SymmetricAlgorithm[]
			{
				new phd()
			});
			cipher.Key = deriveBytes.GetBytes(cipher.KeySize / 8);
			cipher.IV = deriveBytes.GetBytes(cipher.bcxc() / 8);
			array[i] = cipher;
		}
		this.algorithms = array;
	}

	protected static int AlignTo4(int d)
	{
		// Rounds up to a multiple of 4: 5 gives 8, 8 stays 8, 0 stays 0.
		return (d + 3) / 4 * 4;
	}

	public static int AlignedSize(int d)
	{
		// Reserves 4 extra bytes before rounding, so 10 becomes 14 and then 16.
		return MultiLayerCipher.AlignTo4(d + 4);
	}

	protected static byte[] ToBytes64(long d)
	{
		byte[] array = new byte[8];
		MultiLayerCipher.WriteInt64LE(d, array, 0);
		return array;
	}

	protected static void WriteInt64LE(long value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)value;
		buffer[offset + 1] = (byte)(value >> 8);
		buffer[offset + 2] = (byte)(value >> 16);
		buffer[offset + 3] = (byte)(value >> 24);
		buffer[offset + 4] = (byte)(value >> 32);
		buffer[offset + 5] = (byte)(value >> 40);
		buffer[offset + 6] = (byte)(value >> 48);
		buffer[offset + 7] = (byte)(value >> 56);
	}

	protected static int ReadInt32LE(byte[] buffer, int offset)
	{
		// The top byte lands in the sign bit, so a high byte of 0x80 or more gives a negative
		// result.
		return (int)buffer[offset] | (int)buffer[offset + 1] << 8 | (int)buffer[offset + 2] << 16 | (int)buffer[offset + 3] << 24;
	}

	protected static void WriteInt32LE(int value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)value;
		buffer[offset + 1] = (byte)(value >> 8);
		buffer[offset + 2] = (byte)(value >> 16);
		buffer[offset + 3] = (byte)(value >> 24);
	}

	protected byte[] TransformLayers(byte[] data, bool encrypt)
	{
		int num;
		// Going forward, layers 0 to 4 run as encrypt, decrypt, encrypt, decrypt, encrypt, because
		// encrypt flips after each layer.
		if (encrypt)
		{
			foreach (SymmetricAlgorithm symmetricAlgorithm in this.algorithms)
			{
				if (encrypt)
				{
					ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateEncryptor();
					try
					{
						// Each layer's whole output becomes the next layer's input, and the
						// transform is disposed in finally even if it throws.
						data = cryptoTransform.TransformFinalBlock(data, 0, data.Length);
					}
					finally
					{
						if (cryptoTransform != null)
						{
							cryptoTransform.Dispose();
						}
					}
				}
				else
				{
					ICryptoTransform cryptoTransform2 = symmetricAlgorithm.CreateDecryptor();
					try
					{
						data = cryptoTransform2.TransformFinalBlock(data, 0, data.Length);
					}
					finally
					{
						if (cryptoTransform2 != null)
						{
							cryptoTransform2.Dispose();
						}
					}
				}
				encrypt = !encrypt;
			}
		}
		else
		{
			// Going back, layers 4 down to 0 run as decrypt, encrypt, decrypt, encrypt, decrypt,
			// undoing each forward step in reverse order.
			for (num = 4; num >= 0; num--)
			{
				SymmetricAlgorithm symmetricAlgorithm2 = this.algorithms[num];
				if (encrypt)
				{
					ICryptoTransform cryptoTransform3 = symmetricAlgorithm2.CreateEncryptor();
					try
					{
						data = cryptoTransform3.TransformFinalBlock(data, 0, data.Length);
					}
					finally
					{
						if (cryptoTransform3 != null)
						{
							cryptoTransform3.Dispose();
						}
					}
				}
				else
				{
					ICryptoTransform cryptoTransform4 = symmetricAlgorithm2.CreateDecryptor();
					try
					{
						data = cryptoTransform4.TransformFinalBlock(data, 0, data.Length);
					}
					finally
					{
						if (cryptoTransform4 != null)
						{
							cryptoTransform4.Dispose();
						}
					}
				}
				encrypt = !encrypt;
			}
		}
		return data;
	}

	private readonly SymmetricAlgorithm[] algorithms;
}
