/*
 * Checks and computes keyed hashes over objects. VerifyHash rejects a null hash, handles empty
 * data according to exceptionType, then builds one shared RsaCipher on first use and compares
 * ObjectHasher's hash of the data with the given hash byte by byte. ComputeKeyedHash serializes
 * each object, concatenates the bytes and hands them with the key to KeyedHashCalculator.
 */
using System;
using System.Collections;
using System.IO;

internal static class SecureHashHelper
{
    /// <summary>
    /// Built once by EnsureInitialized and shared by every VerifyHash call.
    /// </summary>
    private static RsaCipher cipher;
    private static bool initialized;
    private static readonly RsaPublicKey exponent = RsaPublicKey.FromValue(65537ul);
    private static readonly byte[] modulus = GetModulus();
    private static readonly object syncRoot = new object();

    /// <summary>
    /// The outer test skips locking once set up; the inner one stops a thread that waited on the
    /// lock from building a second cipher.
    /// </summary>
    private static void EnsureInitialized()
    {
        if (initialized)
        {
            return;
        }
        lock (syncRoot)
        {
            if (initialized)
            {
                return;
            }
            RsaPublicKey key = new RsaPublicKey(1, modulus);
            RsaEngine engine = new RsaEngine(false, key, exponent);
            cipher = new RsaCipher(true, engine, false);
            initialized = true;
        }
    }

    private static byte[] GetModulus()
    {
        return null;
    }

    public static bool VerifyHash(object data, byte[] hash, ulong key, int exceptionType)
    {
        // A null hash fails before data is examined, so exceptionType never applies to it.
        if (hash == null)
        {
            return false;
        }

        if (IsEmptyValue(data))
        {
            // Empty data: 1 throws ArgumentNullException, 2 NullReferenceException, 0 returns
            // false, anything else ArgumentOutOfRangeException.
            switch (exceptionType)
            {
                case 1:
                    throw new ArgumentNullException(StringTable.GetString(2013327090));
                case 2:
                    throw new NullReferenceException(StringTable.GetString(2013327090));
                case 0:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(StringTable.GetString(2013327078));
            }
        }

        EnsureInitialized();
        // Hashes the data with the shared cipher and the caller's key, then compares the result.
        var origenalDataHash = ObjectHasher.ComputeHash(data, key, cipher, null);
        return VerifyData(hash, origenalDataHash);
    }

    /// <summary>
    /// Different lengths fail at once; otherwise the loop stops at the first mismatching byte.
    /// </summary>
    private static bool VerifyData(byte[] inputHash, byte[] origenalDataHash)
    {
        if (inputHash.Length != origenalDataHash.Length)
        {
            return false;
        }

        for (var i = 0; i < inputHash.Length; i++)
        {
            if (inputHash[i] != origenalDataHash[i])
            {
                return false;
            }
        }

        return true;
    }
    public static byte[] ComputeKeyedHash(object[] data, byte[] hash, ulong key)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(2013327057));
        }
        if (hash == null)
        {
            throw new ArgumentNullException(StringTable.GetString(2013327044));
        }
        byte[] stream;
        using (var ms = new MemoryStream())
        {
            // Objects are serialized in array order, so reordering them changes the hash input.
            foreach (var o in data)
            {
                var bytes = ObjectHasher.Serialize(o);
                ms.Write(bytes, 0, bytes.Length);
            }
            stream = ms.ToArray();
        }
        var calculator = new KeyedHashCalculator(stream, (long)key);
        return calculator.Compute(hash);
    }
    /// <summary>
    /// Null is empty; a string, even "", is not, since it is tested before the IEnumerable branch;
    /// a collection is empty if any element at any depth is, so {1, null} is empty while an empty
    /// list is not.
    /// </summary>
    internal static bool IsEmptyValue(object value)
    {
        if (value is null)
        {
            return true;
        }
        if (value is string)
        {
            return false;
        }
        if (value is IEnumerable e)
            foreach (var o in e)
            {
                if (IsEmptyValue(o))
                {
                    return true;
                }
            }

        return false;
    }
}
