/*
 * Builds a five-layer cipher cascade from a password and salt, and runs byte arrays through it in
 * either direction. It also holds little-endian integer and 4-byte alignment helpers for derived
 * classes. The constructor sets each layer's key and IV once, and Transform feeds each layer's
 * output into the next.
 */
using System.Security.Cryptography;
abstract class CipherStack
{
	private readonly SymmetricAlgorithm[] algorithms;
	/// <summary>
	/// All five layers take their key and IV from successive GetBytes calls on one deriver, key
	/// before IV for each layer. Changing the order of these calls gives different keys, and
	/// existing output would no longer decrypt.
	/// </summary>
	public CipherStack(byte[] password, byte[] salt)
	{
		PasswordDeriver deriver = new PasswordDeriver(password, salt, 1);
		SymmetricAlgorithm[] stack = new SymmetricAlgorithm[5];
		for (int i = 0; i < 5; i++)
		{
			CascadeCipher cipher = new CascadeCipher(new SymmetricAlgorithm[]
			{
				new CompactCipher()
			});
			cipher.Key = deriver.GetBytes(cipher.KeySize / 8);
			cipher.IV = deriver.GetBytes(cipher.CascadeBlockSize() / 8);
			stack[i] = cipher;
		}
		this.algorithms = stack;
	}
	/// <summary>
	/// Rounds up to a multiple of 4: 5 gives 8, and 8 stays 8.
	/// </summary>
	protected static int Align4(int value)
	{
		return (value + 3) / 4 * 4;
	}
	/// <summary>
	/// Reserves 4 extra bytes before rounding, so 5 becomes 9 and then 12.
	/// </summary>
	public static int Align4WithHeader(int value)
	{
		return CipherStack.Align4(value + 4);
	}
	protected static byte[] GetBytes(long value)
	{
		byte[] buffer = new byte[8];
		CipherStack.WriteInt64(value, buffer, 0);
		return buffer;
	}
	protected static void WriteInt64(long value, byte[] buffer, int offset)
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
	protected static int ReadInt32(byte[] buffer, int offset)
	{
		return buffer[offset] | buffer[offset + 1] << 8 | buffer[offset + 2] << 16 | buffer[offset + 3] << 24;
	}
	protected static void WriteInt32(int value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)value;
		buffer[offset + 1] = (byte)(value >> 8);
		buffer[offset + 2] = (byte)(value >> 16);
		buffer[offset + 3] = (byte)(value >> 24);
	}
	/// <summary>
	/// Encrypting goes over layers 0 to 4 and alternates encrypt and decrypt (E, D, E, D, E).
	/// Decrypting walks from 4 down to 0 with the opposite operation (D, E, D, E, D), so each step
	/// undoes its counterpart.
	/// </summary>
	protected byte[] Transform(byte[] data, bool encrypt)
	{
		if (encrypt)
		{
			foreach (SymmetricAlgorithm algorithm in this.algorithms)
			{
				using (ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor() : algorithm.CreateDecryptor())
				{
					data = transform.TransformFinalBlock(data, 0, data.Length);
				}
				encrypt = !encrypt;
			}
		}
		else
		{
			for (int i = 4; i >= 0; i--)
			{
				SymmetricAlgorithm algorithm = this.algorithms[i];
				using (ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor() : algorithm.CreateDecryptor())
				{
					data = transform.TransformFinalBlock(data, 0, data.Length);
				}
				encrypt = !encrypt;
			}
		}
		return data;
	}
}
