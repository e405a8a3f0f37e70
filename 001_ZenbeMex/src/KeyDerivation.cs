using System;

internal static class KeyDerivation {
    /// <summary>
    /// Derives a key of the requested size from a password and salt.
    /// </summary>
    /// <param name="password">A password string for the current block</param>
    /// <param name="salt">salt data for the current block</param>
    /// <param name="spinCount">spinCount value for the current block</param>
    /// <param name="keySize">key size for the current block</param>
    /// <returns>The derived key.</returns>
    public static byte[] DeriveKey(byte[] password, byte[] salt, int spinCount, int keySize) {
        return DeriveKey(CryptoFactory2.CreateHasher(CipherId.Sha1, password), salt, spinCount, keySize);
    }

    /// <summary>
    /// This routine produces a byte stream derived from a block key (vital for data encryption).
    /// </summary>
    /// <param name="hasher">A hash algorithm already initialized with the password</param>
    /// <param name="salt">salt data for the current block</param>
    /// <param name="spinCount">spinCount value for the current block</param>
    /// <param name="keySize">key size for the current block</param>
    /// <returns>The byte stream</returns>
    private static byte[] DeriveKey(IBufferWriter hasher, byte[] salt, int spinCount, int keySize) {
        var hashSize = hasher.GetWrittenCount();

        int block;
        // The number of hash-sized blocks is rounded up; for example, keySize 32 with a 20-byte
        // hash gives 2 blocks and a 40-byte buffer cut to 32.
        var blocks = (int)Math.Ceiling((double)keySize / hashSize);
        var lastBlockLength = keySize - (blocks - 1) * hashSize;
        var key = new byte[blocks * hashSize];
        for (block = 1; block <= blocks; block++) {
            var hash = DeriveBlock(hasher, salt, spinCount, block);

            var start = (block - 1) * hashSize;
            Array.Copy(hash, 0, key, start, hash.Length);
        }

        if (lastBlockLength < hashSize) {
            var res = new byte[keySize];
            Array.Copy(key, 0, res, 0, keySize);
            return res;
        }

        return key;
    }

    /// <summary>
    /// Block i starts from the salt followed by the big-endian block number, and then each of the
    /// spinCount chained hashes is XORed into the result. A spinCount of 0 gives all zeros.
    /// </summary>
    private static byte[] DeriveBlock(IBufferWriter hasher, byte[] salt, int spinCount, int block) {
        var result = new byte[hasher.GetWrittenCount()];
        var data = new byte[salt.Length + 4];
        Array.Copy(salt, 0, data, 0, salt.Length);

        var intBytes = GetBigEndianBytes(block);
        Array.Copy(intBytes, 0, data, salt.Length, intBytes.Length);

        for (var i = 0; i < spinCount; i++) {
            data = hasher.Transform(data);
            XorInto(result, data);
        }

        return result;
    }

    private static void XorInto(byte[] a, byte[] b) {
        for (var i = 0; i < a.Length; i++) {
            a[i] ^= b[i];
        }
    }

    private static byte[] GetBigEndianBytes(int n) {
        // The division by a power of 256 leaves the wanted byte in the low 8 bits after the cast;
        // for example, 1 gives 00 00 00 01.
        return new[] { (byte)(n / 0x00000001000000), (byte)(n / 0x0000010000), (byte)(n / 0x000100), (byte)n };
    }
}
