/*
 * Hashes a byte array with the algorithm chosen by a dlw value: SHA-1 through Sha1Hasher2 and
 * SHA-256 through the .NET SHA256 class. Any other value throws NotImplementedException.
 */
using System;
using System.Security.Cryptography;

internal sealed class HashHelper2
{
    public HashHelper2()
    {

    }

    public static byte[] ComputeDigest(dlw algorithm, byte[] data)
    {
        byte[] result = null;
        switch (algorithm)
        {
            case dlw.Sha1:
                Sha1Hasher2 sha1HashAlgorithm = new Sha1Hasher2();
                result = sha1HashAlgorithm.ComputeHash(data);
                break;
            case dlw.Sha256:
                // The SHA256 instance is disposed right after its single use.
                using (SHA256 sha256 = SHA256.Create())
                {
                    result = sha256.ComputeHash(data);
                }
                break;
            default:
                throw new NotImplementedException("There is hash no exists for value: " + algorithm);
        }
        return result;
    }
}
