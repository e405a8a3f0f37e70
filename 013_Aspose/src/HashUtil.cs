/*
 * Hashes UTF-8 strings with SHA-256 after a minimum-length check. It also scores how alike two
 * byte arrays are by comparing them position by position.
 */
using System;
using System.Security.Cryptography;
using System.Text;

internal static class HashUtil
{
    internal static readonly int WordBits = 32;
    /// <summary>
    /// 32 × 8 = 256, the bit length of a SHA-256 digest.
    /// </summary>
    internal static readonly int DigestBits = HashUtil.WordBits * 8;
    private static readonly int DefaultMinLength = 4;
    internal static byte[] ComputeSha256(string x)
    {
        // Passing 0 selects the default of 4, so "abc" throws.
        HashUtil.RequireMinLength(x, 0);

        byte[] bytes = Encoding.UTF8.GetBytes(x);
        using (SHA256 mySHA256 = SHA256.Create())
        {
            return mySHA256.ComputeHash(bytes);
        }
    }
    internal static void RequireMinLength(string key, int minKeyLength)
    {
        if (minKeyLength == 0)
        {
            minKeyLength = HashUtil.DefaultMinLength;
        }

        if (key.Length < minKeyLength)
        {
            // The message is formatted with the required length that was actually applied.
            throw new BitmapException(String.Format(StringTable.d(2013416521), minKeyLength));
        }
    }
    internal static int MatchPercent(byte[] a, byte[] b)
    {
        if (a.Length != b.Length)
        {
            throw new BitmapException(StringTable.d(2013416450));
        }

        int matches = 0;
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] == b[i])
            {
                matches++;
            }
        }

        // The percentage is truncated, so 2 matching bytes out of 3 gives 66.
        return (int)(((double)matches / (double)a.Length) * 100);
    }
}
