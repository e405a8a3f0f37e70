/*
 * Computes a digest of a byte array: SHA-1 through Sha1Hasher, or SHA-256 through the platform
 * implementation, which is disposed right after hashing.
 */
using System;
using System.Security.Cryptography;

internal sealed class DigestComputer
{
    public DigestComputer()
    {
    }

    internal static byte[] ComputeDigest(HashAlgorithmKind kind, byte[] data)
    {
        switch (kind)
        {
            case HashAlgorithmKind.Sha1:
                return new Sha1Hasher().ComputeHash(data);
            case HashAlgorithmKind.Sha256:
                using (SHA256 sha256 = SHA256.Create())
                {
                    return sha256.ComputeHash(data);
                }
            default:
                // Any other algorithm kind throws ArgumentException.
                throw new ArgumentException(StringTable.Get(678449259));
        }
    }
}
