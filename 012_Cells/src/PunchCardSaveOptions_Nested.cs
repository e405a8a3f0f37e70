/*
 * Holds two separate helpers. ResourceHeader packs a Polyline into an 8-byte record payload of
 * kind 246. TextCrypto turns text into bytes and back through TextCodec, and it uses a block
 * cipher in CBC mode with padding for SealText and DecryptText. EncryptText does no encryption: it
 * returns a key derived from the password and salt with a digest-based deriver over 2048
 * iterations.
 */
using System;
using System.Text;

internal sealed class ResourceHeader : PayloadRecord
{
	internal ResourceHeader(Polyline a)
	{
		SetKind((short)246);
		SetSize((short)8);
		payload = new byte[GetSize()];
		Array.Copy(BitConverter.GetBytes(a.SpecifiedFlag), 0, payload, 0, 2);
		Array.Copy(BitConverter.GetBytes(a.Instance), 0, payload, 2, 2);
		Array.Copy(BitConverter.GetBytes(a.Group), 0, payload, 4, 2);
		// With no entries list, bytes 6–7 keep the zeros from the array allocation. The count is
		// cast to ushort, so a count above 65535 keeps only its low 16 bits.
		if (a.GetEntries() != null)
		{
			Array.Copy(BitConverter.GetBytes((ushort)a.EnsureEntries().Count), 0, payload, 6, 2);
		}
	}
}

internal sealed class TextCrypto
{
	public static string EncryptText(string password, string salt)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(password);
		DigestEngine digest = new DigestEngine();
		KeyDeriver deriver = new KeyDeriver(digest);
		deriver.Initialize(bytes, TextCodec.Convert(salt), 2048);
		// The requested key size in bits is the digest's Length() times 8, so the key is as long
		// as one digest output.
		return TextCodec.Convert(((KeyBytes)deriver.CreateKey(digest.Length() * 8)).GetKey());
	}

	public static string DecryptText(string target, string key, string iv)
	{
		byte[] bytes = CreateCipher(false, key, iv).Process(TextCodec.Convert(target));
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}

	public static string SealText(string target, string key, string iv)
	{
		BlockCipher4 cipher = CreateCipher(true, key, iv);
		return TextCodec.Convert(cipher.Process(Encoding.UTF8.GetBytes(target)));
	}

	public static string GenerateRandomText(int length)
	{
		byte[] array = new byte[length];
		RandomSource3.GetInstance(StringPool.Lookup(-188452353), true).NextBytes(array);
		return TextCodec.Convert(array);
	}

	private static BlockCipher4 CreateCipher(bool forEncryption, string key, string iv)
	{
		BlockCipher4 cipher = new PaddedBufferedCipher(new CbcModeCipher(new BlockEngine()), new RandomPadding());
		KeyBytes keyBytes = new KeyBytes(TextCodec.Convert(key));
		CipherParameters parameters;
		// A null or empty iv makes the key alone the cipher parameters. Otherwise the key and IV
		// are wrapped together.
		if (iv != null && iv.Length >= 1)
		{
			parameters = new CascadeStream(keyBytes, TextCodec.Convert(iv));
		}
		else
		{
			parameters = keyBytes;
		}
		cipher.Init(forEncryption, parameters);
		return cipher;
	}
}
