/*
 * Checks a hash by encrypting a target with a lazily built cipher and comparing the bytes, and
 * builds checksums from values joined end to end. Initialize creates the shared _impl once, under
 * _lockObject, before Verify uses it. Verify first screens out empty targets through IsEmptyValue,
 * and wp decides whether an empty target throws or returns false.
 */
using System;

internal static partial class CipherHelper2
{
    private static BufferedCipher _impl;
    private static bool _isInitialized;
    private static readonly BigNumber Exponent = BigNumber.FromValue(65537ul);
    private static readonly byte[] Modulus = LoadModulus();
    private static readonly object _lockObject = new object();

    private static void Initialize()
    {
        // Fast path that skips the lock once the cipher exists.
        if (_isInitialized) { return; }

        lock (_lockObject)
        {
            // Checked again inside the lock so two threads that both passed the first check don't
            // each build a cipher.
            if (_isInitialized) { return; }

            // Sign 1 reads the modulus bytes as a positive magnitude, which is paired with the
            // fixed exponent 65537 in the key.
            var modulus = new BigNumber(1, Modulus);
            var key = new ConnectorEnds(false, modulus, Exponent);

            _impl = new BufferedCipher(true, key, false);
            // Set last, so _impl is already assigned when the flag reports it ready.
            _isInitialized = true;
        }
    }

    public static bool Verify(object target, byte[] hash, ulong size, int wp)
    {
        if (hash == null) { return false; }

        // wp picks the reaction to an empty target: 1 throws ArgumentNullException, 2 throws
        // NullReferenceException, 0 returns false and any other value throws
        // ArgumentOutOfRangeException.
        if (IsEmptyValue(target))
        {
            switch (wp)
            {
                case 1:
                    throw new ArgumentNullException(StringPool.Lookup(-187750068));

                case 2:
                    throw new NullReferenceException(StringPool.Lookup(-187750068));

                case 0:
                    return false;

                default:
                    throw new ArgumentOutOfRangeException(StringPool.Lookup(-187750064));
            }
        }

        Initialize();

        var expectedHash = CipherUtil.Encrypt(target, size, _impl, null);

        // Matches only when both arrays have the same length and every byte is equal.
        return IsCollecttion(hash, expectedHash);
    }

    private static bool IsCollecttion(byte[] hash, byte[] expHash)
    {
        if (hash.Length != expHash.Length)
            return false;

        for (var n = 0; n < hash.Length; n++)
        {
            if (hash[n] != expHash[n])
                return false;
        }

        return true;
    }

    public static byte[] ComputeSignature(object[] values, byte[] iv, ulong shift)
    {
        if (values == null)
            throw new ArgumentNullException(StringPool.Lookup(-187750103));

        if (iv == null)
            throw new ArgumentNullException(StringPool.Lookup(-187750094));

        byte[] bytes;

        using (var memoryStream = new System.IO.MemoryStream())
        {
            // Each value's bytes are appended in array order, so reordering the values changes the
            // input to the checksum.
            foreach (var value in values)
            {
                bytes = CipherUtil.ToBytes(value);
                memoryStream.Write(bytes, 0, bytes.Length);
            }
            bytes = memoryStream.ToArray();
        }

        var hashingAlgorithm = new ChecksumBuilder(bytes, (long)shift);

        return hashingAlgorithm.Compute(iv);
    }

    internal static bool IsEmptyValue(object value)
    {
        // Empty means null, or a non-string collection holding an empty element at any depth. For
        // example {1, null} is empty, but an empty array and "" are not, because strings are never
        // looked into.
        if (value == null)
        {
            return true;
        }

        if (!(value is string))
        {
            if (value is System.Collections.IEnumerable collection)
            {
                foreach (var obj in collection)
                {
                    if (IsEmptyValue(obj))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
