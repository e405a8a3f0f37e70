/*
 * Checks values against expected byte sequences and builds byte sequences from lists of values.
 * VerifyHash first settles null and empty input, then encrypts the value with the seed through a
 * shared transform and compares the result byte for byte with the expected bytes. ComputeHash
 * concatenates the byte form of each value and extracts a payload from it with the key, using a
 * CompressedBlockReader seeded with the seed. The transform is built once, on the first
 * verification, from a fixed modulus blob and exponent 65537, under a lock.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

internal static class SignatureVerifier2
{
    public static bool VerifyHash(object value, byte[] expectedHash, ulong seed, int emptyValueHandling)
    {
        if (expectedHash == null)
        {
            return false;
        }
        if (SignatureVerifier2.IsEmptyValue(value))
        {
            // Mode 0 reports a mismatch, 1 throws ArgumentNullException and 2 throws
            // NullReferenceException; any other mode throws ArgumentOutOfRangeException.
            switch (emptyValueHandling)
            {
                case 1:
                    throw new ArgumentNullException(StringTable.DecodeString(2109497878));
                case 2:
                    throw new NullReferenceException(StringTable.DecodeString(2109497878));
                case 0:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109497858));
            }
        }
        else
        {
            SignatureVerifier2.EnsureInitialized();
            return SignatureVerifier2.AreEqual(expectedHash, CipherEncoder.Encrypt(value, seed, SignatureVerifier2.transform, null));
        }
    }

    public static byte[] ComputeHash(object[] values, byte[] key, ulong seed)
    {
        if (values == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109497909));
        }
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109497888));
        }
        byte[] buffer;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            foreach (object obj in values)
            {
                byte[] array = CipherEncoder.ToBytes(obj);
                memoryStream.Write(array, 0, array.Length);
            }
            buffer = memoryStream.ToArray();
        }
        CompressedBlockReader blockReader = new CompressedBlockReader(buffer, (long)seed);
        return blockReader.ExtractPayload(key);
    }

    /// <summary>
    /// Unequal lengths fail at once; otherwise the scan stops at the first byte that differs.
    /// </summary>
    private static bool AreEqual(byte[] first, byte[] second)
    {
        if (first.Length != second.Length)
        {
            return false;
        }
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Null counts as empty, and a string never does. Any other enumerable counts as empty when any
    /// of its elements, checked recursively, is empty. So { 1, null } is empty, while a collection
    /// with no elements is not.
    /// </summary>
    internal static bool IsEmptyValue(object value)
    {
        if (value == null)
        {
            return true;
        }
        if (!(value is string))
        {
            IEnumerable items = value as IEnumerable;
            if (items != null)
            {
                foreach (object item in items)
                {
                    if (SignatureVerifier2.IsEmptyValue(item))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private static void EnsureInitialized()
    {
        if (SignatureVerifier2.initialized)
        {
            return;
        }
        // The flag is checked again inside the lock, so two racing threads build the transform
        // only once. The flag is set only after the transform has been assigned.
        lock (SignatureVerifier2.syncRoot)
        {
            if (!SignatureVerifier2.initialized)
            {
                RowBuffer publicKeyBlob = new RowBuffer(1, SignatureVerifier2.publicKeyModulus);
                BufferPair algorithm = new BufferPair(false, publicKeyBlob, SignatureVerifier2.publicExponent);
                SignatureVerifier2.transform = new LazyCipherTransform(true, algorithm, false);
                SignatureVerifier2.initialized = true;
            }
        }
    }

    private static byte[] GetPublicKeyModulus()
    {
        return Encoding.ASCII.GetBytes("PUBLIC_KEY_MODULUS_PLACEHOLDER");
    }

    private static LazyCipherTransform transform;

    private static bool initialized;

    private static readonly RowBuffer publicExponent = RowBuffer.stv(65537uL);

    private static readonly byte[] publicKeyModulus = SignatureVerifier2.GetPublicKeyModulus();

    private static readonly object syncRoot = new object();
}
