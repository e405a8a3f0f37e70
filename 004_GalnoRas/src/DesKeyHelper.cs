/*
 * Static helpers for 8-byte DES key material: one checks a key against a table of sixteen 8-byte
 * entries, and one rewrites each byte's low bit to give it odd parity.
 */
using System;

internal class DesKeyHelper : KeyParameter
{
    private static readonly byte[] weakKeys;

    /// <summary>
    /// Returns true only when all 8 bytes starting at offset b equal one 8-byte table entry; flag
    /// marks a mismatch so the scan moves on to the next entry.
    /// </summary>
    public static bool IsWeakKey(byte[] a, int b)
    {
        if (a.Length - b < 8)
        {
            throw new ArgumentException("key material too short.");
        }
        for (int i = 0; i < 16; i++)
        {
            bool flag = false;
            for (int j = 0; j < 8; j++)
            {
                if (a[j + b] != weakKeys[i * 8 + j])
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsWeakKeyAtStart(byte[] a)
    {
        return IsWeakKey(a, 0);
    }

    public static void SetOddParity(byte[] a)
    {
        for (int i = 0; i < a.Length; i++)
        {
            int num = a[i];
            // The low bit becomes the inverse XOR of bits 1 to 7, so each byte ends with an odd
            // count of set bits: 0x00 becomes 0x01, 0x03 becomes 0x02.
            a[i] = (byte)((num & 0xFE) | ((num >> 1) ^ (num >> 2) ^ (num >> 3) ^ (num >> 4) ^ (num >> 5) ^ (num >> 6) ^ (num >> 7) ^ 1) & 1);
        }
    }
}
