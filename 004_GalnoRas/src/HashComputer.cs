/*
 * Computes a hash of a byte array: SHA-1 through Sha1Hash, or SHA-256 through the platform SHA256
 * implementation, which is disposed after use. Any other algorithm kind throws an
 * ArgumentException.
 */
using System;
using System.Security.Cryptography;

internal sealed class HashComputer {
    internal static byte[] ComputeHash2(HashAlgorithmKind2 algorithm, byte[] data) {
        if (algorithm == HashAlgorithmKind2.Sha1) {
            return new Sha1Hash().ComputeHash(data);
        }

        if (algorithm == HashAlgorithmKind2.Sha256) {
            using (global::System.Security.Cryptography.SHA256 sha256 = global::System.Security.Cryptography.SHA256.Create()) {
                return sha256.ComputeHash(data);
            }
        }

        throw new global::System.ArgumentException("Unsupported algorithm");
    }
}
