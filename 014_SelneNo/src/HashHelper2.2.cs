/*
 * Hashes a byte array through Sha1Digest for Sha12 or the platform SHA256 class for Sha2562, as
 * chosen by the HashAlgorithm value; any other value throws NotImplementedException naming that
 * value.
 */
using System.Security.Cryptography;
using System;
internal sealed class HashHelper2
{
	public HashHelper2()
	{
	}

	public static byte[] ComputeHash(HashAlgorithm algorithm, byte[] data)
	{
		byte[] array = null;
		switch (algorithm)
		{
			case HashAlgorithm.Sha12:
			{
				Sha1Digest digest = new Sha1Digest();
				array = digest.ComputeHash(data);
				break;
			}
			case HashAlgorithm.Sha2562:
			{
				using (SHA256 sha = SHA256.Create())
				{
				    array = sha.ComputeHash(data);
				}
				break;
			}
			default:
			{
				throw new NotImplementedException(StringTable.GetString(1522774508) + algorithm.ToString());
			}
		}
		return array;
	}
}
