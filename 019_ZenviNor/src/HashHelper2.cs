/*
 * Hashes bytes with SHA-1 through Sha1Hasher or with SHA-256 through the platform class, which is
 * disposed after use, and any other DigestSize throws.
 */
using System;
using System.Security.Cryptography;

internal sealed class HashHelper2
{
	public static byte[] ComputeDigest(DigestSize digestSize, byte[] data)
	{
		if (digestSize == DigestSize.Sha1)
		{
			Sha1Hasher hasher = new Sha1Hasher();
			return hasher.ComputeHash(data);
		}
		if (digestSize == DigestSize.Sha256)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return sha.ComputeHash(data);
			}
		}
		throw new NotImplementedException(ResourceStrings2.GetString(-923422875) + digestSize);
	}
}
