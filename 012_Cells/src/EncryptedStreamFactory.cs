/*
 * Wraps an input stream in a decrypting reader. Its key modulus is keyPrefix followed by the
 * Base64-decoded encodedKey, paired with the shared Exponent. Cache is static, so every returned
 * stream shares it.
 */
using System;
using System.IO;

internal static class EncryptedStreamFactory
{
	private static readonly gxg Exponent = gxg.bhwr(65537uL);

	private static readonly EntryCache Cache = new EntryCache();

	public static Stream DecryptStream(Stream input, byte[] keyPrefix, string encodedKey)
	{
		// Invalid Base64 throws FormatException before any stream is built.
		byte[] keySuffix = Convert.FromBase64String(encodedKey);
		byte[] modulusBytes = new byte[keyPrefix.Length + keySuffix.Length];
		Buffer.BlockCopy(keyPrefix, 0, modulusBytes, 0, keyPrefix.Length);
		Buffer.BlockCopy(keySuffix, 0, modulusBytes, keyPrefix.Length, keySuffix.Length);
		// Sign 1 makes the concatenated bytes a positive magnitude, with keyPrefix as the leading
		// bytes.
		gxg modulus = new gxg(1, modulusBytes);
		ConnectorEnds keyParameters = new ConnectorEnds(false, modulus, Exponent);
		fkf transformation = new fkf(new BufferedCipher(false, keyParameters, false));
		// The key is filled from the transformation's selmelor result and handed, with Cache, to
		// the returned stream.
		CacheKey key = new CacheKey();
		key.amfs(transformation.selmelor());
		return new eun(new gbf(input, transformation), key, Cache, false);
	}
}
