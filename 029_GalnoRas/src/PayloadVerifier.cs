/*
 * Compares a value against an expected byte array. It encrypts the value with a cipher that is
 * built once from a stored modulus and the public exponent 65537. The cipher is created lazily
 * under a lock with double-checked initialization, so concurrent first calls build it only once.
 * ComputeHash goes the other way: it joins the byte forms of several objects into a key and
 * unwraps a supplied buffer with it.
 */
using System;
using System.Collections;
using System.IO;

internal static class PayloadVerifier
{
    private static FailoverStream cipher;

    /// <summary>
    /// Set only after cipher is assigned inside the lock, so a reader that sees true outside the
    /// lock finds the cipher ready.
    /// </summary>
    private static bool initialized;

    private static readonly BitBuffer exponent = BitBuffer.FromUInt64(65537ul);

    private static readonly byte[] modulus = CreateModulus();

    private static readonly object syncRoot = new object();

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

            BitBuffer key = new BitBuffer(1, modulus);
            SourcePair pair = new SourcePair(false, key, exponent);
            cipher = new FailoverStream(true, pair, false);
            initialized = true;
        }
    }

    private static byte[] CreateModulus()
    {
        return new byte[256];
    }

    /// <summary>
    /// A null expected array gives false. An empty key, meaning null or an enumerable that contains
    /// an empty item, is handled by verifything: 0 returns false, 1 and 2 throw different exception
    /// types, and any other value throws ArgumentOutOfRangeException.
    /// </summary>
    public static bool MatchesHash(object key, byte[] valid, ulong nonce, int verifything)
    {
        if (valid == null)
        {
            return false;
        }

        if (IsEmptyValue(key))
        {
            return verifything switch
            {
                1 => throw new ArgumentNullException(StringTable.Lookup(678437576)),
                2 => throw new NullReferenceException(StringTable.Lookup(678437576)),
                0 => false,
                _ => throw new ArgumentOutOfRangeException(StringTable.Lookup(678437572)),
            };
        }

        EnsureInitialized();

        byte[] array = ByteConverter.Encrypt(key, nonce, (IEntropySource)cipher, null);
        // The result depends on both the key and the nonce, so the same nonce must be used when
        // the expected bytes are produced.
        return BytesEqual(valid, array);
    }

    /// <summary>
    /// Stops at the first differing byte, and arrays of different lengths never match.
    /// </summary>
    private static bool BytesEqual(byte[] left, byte[] right)
    {
        if (left.Length != right.Length)
        {
            return false;
        }

        for (int i = 0; i < left.Length; i++)
        {
            if (left[i] != right[i])
            {
                return false;
            }
        }

        return true;
    }

    public static byte[] ComputeHash(object[] left, byte[] other, ulong nonce)
    {
        if (left == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678437421));
        }

        if (other == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678437434));
        }

        byte[] array;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            // Keys are concatenated in array order without separators, so reordering the keys
            // changes the derived input.
            foreach (object keyObj in left)
            {
                byte[] array2 = ByteConverter.ToBytes(keyObj);
                memoryStream.Write(array2, 0, array2.Length);
            }

            array = memoryStream.ToArray();
        }

        PrefixedBlockReader cipherInput = new PrefixedBlockReader(array, (long)nonce);
        return cipherInput.Unwrap(other);
    }

    /// <summary>
    /// Recurses into nested enumerables, so any null anywhere inside makes the whole value empty.
    /// Strings are treated as leaves, so an empty string does not count as empty.
    /// </summary>
    internal static bool IsEmptyValue(object key)
    {
        if (key == null)
        {
            return true;
        }

        if (key is string)
        {
            return false;
        }

        if (!(key is IEnumerable enumerable))
        {
            return false;
        }

        foreach (object item in enumerable)
        {
            if (IsEmptyValue(item))
            {
                return true;
            }
        }

        return false;
    }
}
