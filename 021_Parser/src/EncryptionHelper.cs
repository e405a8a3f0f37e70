/*
 * Checks and computes byte signatures over values. VerifyMac first handles null input according to
 * a mode code. It then builds a shared BoundedCodec once, turns the value and nonce into bytes
 * through ByteHelper with that codec, and compares the result with the expected array. SealObjects
 * joins the byte forms of several values and computes a MacKey result over them with a caller's
 * key. The codec is created lazily from a fixed modulus and exponent and is shared by all callers.
 */
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Computes and checks signatures of values
/// </summary>
internal static partial class EncryptionHelper
{
    /// <summary>
    /// Built once by EnsureInitialized and read without locking after that; null until the first
    /// VerifyMac call that gets past its null checks.
    /// </summary>
    private static BoundedCodec _codec;
    private static bool _initialized;
    private static readonly BigNumber _exponent = BigNumber.FromValue(65537UL);
    private static readonly byte[] _modulus = GetModulus();
    private static readonly object _sync = new object();

    private static void EnsureInitialized()
    {
        // Checked once without the lock and again inside it, so only the first thread to get the
        // lock builds the codec.
        if (_initialized)
        {
            return;
        }

        lock (_sync)
        {
            if (_initialized)
            {
                return;
            }

            var modulus = new BigNumber(1, _modulus);
            var key = new SourcePair(false, modulus, _exponent);
            _codec = new BoundedCodec(true, key, false);
            // Set only after _codec is assigned, so if construction throws, the flag stays false
            // and the next call tries again.
            _initialized = true;
        }
    }

    public static bool VerifyMac(object value, byte[] expected, ulong nonce, int nullHandling)
    {
        // A null expected array returns false at once. For a null anywhere in value, nullHandling
        // picks the result: 0 returns false, 1 throws ArgumentNullException, 2 throws
        // NullReferenceException, and any other value throws ArgumentOutOfRangeException.
        if (expected == null)
        {
            return false;
        }

        if (ContainsNull(value))
        {
            switch (nullHandling)
            {
                case 1:
                    throw new ArgumentNullException(ResourceStrings.GetString(844094006));
                case 2:
                    throw new NullReferenceException(ResourceStrings.GetString(844094006));
                case 0:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844094010));
            }
        }

        EnsureInitialized();
        var actual = ByteHelper.EncryptValue(value, nonce, _codec, null);
        return AreEqual(expected, actual);
    }

    private static bool AreEqual(byte[] first, byte[] second)
    {
        // Arrays of different lengths return false without comparing bytes; otherwise the loop
        // stops at the first byte that differs.
        if (first.Length != second.Length)
        {
            return false;
        }

        for (var i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }

    public static byte[] SealObjects(object[] values, byte[] key, ulong nonce)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844094163));
        }

        if (key == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844094148));
        }

        byte[] data;
        using (var stream = new MemoryStream())
        {
            // Bytes are written in array order with no separator or length prefix. For example,
            // values giving {1} and {2,3} produce the same data as values giving {1,2} and {3}.
            for (var i = 0; i < values.Length; i++)
            {
                var bytes = ByteHelper.ToBytes(values[i]);
                stream.Write(bytes, 0, bytes.Length);
            }

            data = stream.ToArray();
        }

        var mac = new MacKey(data, (long)nonce);
        return mac.Compute(key);
    }

    internal static bool ContainsNull(object value)
    {
        if (value == null)
        {
            return true;
        }

        // Strings are IEnumerable of chars and are not walked. Other enumerables are searched
        // recursively, so a null inside a nested list also counts.
        if (!(value is string))
        {
            var items = value as IEnumerable;
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (ContainsNull(item))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
