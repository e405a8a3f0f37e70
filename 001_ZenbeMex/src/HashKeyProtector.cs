/*
 * Derives and checks a document key with MD5 and a HashEncoder transform. ComputeDigest hashes the
 * input 51 times, truncates the hash to the header's byte count, and transforms the header key 20
 * times with XOR-modified keys. CheckBytes hashes the shared seed plus the key bytes and runs the
 * same 20-key chain in the opposite order. It succeeds only when the result equals the first 16
 * bytes of the header IV. HashMd5 extends the base hash with 50 more truncated rounds.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

internal class HashKeyProtector : DigestAuthenticator
{
    internal
    HashKeyProtector(EncryptionSettings settings, CultureOption option, string password) : base(settings, option, password)
    {
    }

    protected override byte[] ComputeDigest(byte[] kek)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] h = md5.ComputeHash(kek);

            // One initial hash plus 50 repeats, so 51 MD5 rounds in total.
            for (int i = 0; i < 50; i++)
            {
                h = md5.ComputeHash(h);
            }

            byte[] key = h.Take(GetHeader().GetByteCount()).ToArray();
            byte[] finalKey = GetHeader().GetKey();

            // Key variants are applied from i = 19 down to i = 0, where i = 0 is the unmodified
            // key. CheckBytes applies them upward from 0 to 19.
            for (int i = 19; i >= 0; i--)
            {
                HashEncoder x = new HashEncoder(XorKey(key, (byte)i));
                finalKey = x.Transform(finalKey);
            }

            return finalKey;
        }
    }

    protected override bool CheckBytes(byte[] key)
    {
        byte[] sssk = RecordCodecBase.Seed.Concat(GetKeyBytes()).ToArray();

        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(sssk);

            byte[] initiatorDataX = ComputeChecksum(key);

            // This first transform is the i = 0 step, done with the plain checksum key.
            HashEncoder oracX = new HashEncoder(initiatorDataX);

            byte[] result = oracX.Transform(hash);

            for (byte i = 1; i <= 19; i++)
            {
                HashEncoder orac = new HashEncoder(XorKey(initiatorDataX, i));

                result = orac.Transform(result);
            }

            // Only the first 16 IV bytes take part in the comparison.
            return result.SequenceEqual(GetHeader().GetIv().Take(16));
        }
    }

    protected override byte[] HashMd5(byte[] k)
    {
        byte[] initialKey = base.HashMd5(k).Take(GetHeader().GetByteCount()).ToArray();

        using (MD5 md5 = MD5.Create())
        {
            for (int i = 0; i < 50; i++)
            {
                // Each round hashes the previous truncated value and truncates again to the
                // header's byte count.
                initialKey = md5.ComputeHash(initialKey).Take(GetHeader().GetByteCount()).ToArray();
            }

            return initialKey;
        }
    }

    /// <summary>
    /// Returns a new array in which every byte is XORed with i. Byte XOR byte stays within 0 to
    /// 255, so Convert.ToByte cannot overflow.
    /// </summary>
    private byte[] XorKey (byte[] initialKey, byte i)
    {
        byte[] result = new byte[initialKey.Length];

        for (int j = 0; j < initialKey.Length; j++)
        {
            result[j] = Convert.ToByte(initialKey[j] ^ i);
        }

        return result;
    }
 }
