/*
 * Recovers plain data from a password-protected, deflate-compressed stream. The password's UTF-8
 * bytes are hashed with SHA-256, and that hash and the base64-decoded salt feed PBKDF2 for a
 * 256-bit key. The input is decrypted in CBC mode with ISO 10126 padding into a temporary file
 * stream, then inflated into a SpillableStream that is returned at position 0.
 */
#pragma warning disable
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

static class EncryptedStreams
{
	public static Stream DecryptStream(Stream input, String password, String salt, String iv, Int32 iterations)
	{
		byte[] key = Encoding.UTF8.GetBytes(password);
		key = SHA256.Create().ComputeHash(key);
		byte[] saltBytes = Convert.FromBase64String(salt);
		byte[] ivBytes = Convert.FromBase64String(iv);
		using (Stream decrypted = DecryptStream(input, key, saltBytes, ivBytes, iterations))
		{
			SpillableStream output = new SpillableStream(67108864, null);
			using (DeflateStream deflateStream = new DeflateStream(decrypted, CompressionMode.Decompress))
			{
				try
				{
					DataHelper.CopyStream(deflateStream, output);
				}
				catch
				{
					// If the copy fails, the output is disposed before rethrowing, so the caller
					// never gets a half-filled stream.
					output.Dispose();
					throw;
				}
				output.Position = 0L;
				return output;
			}
		}
	}

	private static Stream DecryptStream(Stream input, Byte[] key, Byte[] salt, Byte[] iv, Int32 iterations)
	{
		TempFileStream output = new TempFileStream();
		using (RijndaelManaged rijndaelManaged = new RijndaelManaged())
		{
			rijndaelManaged.KeySize = 256;
			rijndaelManaged.BlockSize = 128;
			rijndaelManaged.Padding = PaddingMode.ISO10126;
			Rfc2898DeriveBytes rfc2898DeriveByte = new Rfc2898DeriveBytes(key, salt, iterations);
			rijndaelManaged.Key = rfc2898DeriveByte.GetBytes(rijndaelManaged.KeySize / 8);
			rijndaelManaged.IV = iv;
			rijndaelManaged.Mode = CipherMode.CBC;
			CryptoStream cryptoStream = new CryptoStream(output, rijndaelManaged.CreateDecryptor(), CryptoStreamMode.Write);
			DataHelper.CopyStream(input, cryptoStream);
			// FlushFinalBlock writes the last block and drops its padding; without it the end of
			// the plaintext would be missing.
			cryptoStream.FlushFinalBlock();
			output.Position = 0L;
			return output;
		}
	}
}
