/*
 * Computes a digest of a byte array with the method chosen by macType.
 */
using System;

internal sealed class HashHelper3
{
    /// <summary>
    /// Calculates hash according to specified hash method
    /// </summary>
    /// <param name="macType">Hash method</param>
    /// <param name="data">Source data</param>
    /// <returns>Hash</returns>
    internal static byte[] ComputeDigest(HashAlgorithmKind macType, byte[] data)
    {
        if (macType == HashAlgorithmKind.HMAC_SHA1_160)
        {
            CustomHasher hmac = new CustomHasher();
            // HMAC_SHA1_160 is passed to CustomHasher with the data as its only input.
            return hmac.aqrw(data);
        }
        else if (macType == HashAlgorithmKind.HMAC_SHA256)
        {
            // HMAC_SHA256 returns the 32-byte SHA-256 hash of the data, and the hasher is disposed
            // after use.
            using (System.Security.Cryptography.SHA256 sha256Managed = System.Security.Cryptography.SHA256.Create())
            {
                return sha256Managed.ComputeHash(data);
            }
        }
        else
        {
            // Any other kind throws ArgumentException.
            throw new ArgumentException(StringDecoder.DecodeString(312503388));
        }
    }
}
