/*
 * Hashes a string's UTF-8 bytes with SHA-256 after a minimum-length check. It also scores the
 * share of byte positions that two equal-length arrays have in common, as a whole percentage.
 */
using System.Security.Cryptography;
using System.Text;
using SelneNo.CoreExceptions;

internal static class HashUtility
{
    internal static readonly int DefaultMinLength = 32;
    /// <summary>
    /// 32 × 8 = 256 bits.
    /// </summary>
    internal static readonly int DefaultHashBits = DefaultMinLength * 8;
    private static readonly int MIN_PIN_LENGTH = 4;

    internal static byte[] ComputeSha256(string value)
    {
        ValidateLength(value, 0);
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        using (SHA256 sha = SHA256.Create())
        {
            return sha.ComputeHash(bytes);
        }
    }

    internal static void ValidateLength(string value, int minLength)
    {
        // A minimum of 0 means MIN_PIN_LENGTH, so ComputeSha256 rejects strings shorter than 4
        // characters.
        if (minLength == 0)
        {
            minLength = MIN_PIN_LENGTH;
        }
        if (value.Length < minLength)
        {
            throw new DigitalSignatureException(string.Format(StringTable.GetString(1522772793), minLength));
        }
    }

    internal static int ComparePercent(byte[] first, byte[] second)
    {
        if (first.Length != second.Length)
        {
            throw new DigitalSignatureException(StringTable.GetString(1522772980));
        }
        int matches = 0;
        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] == second[i])
            {
                matches++;
            }
        }
        // Truncated percentage of equal positions: 24 matching bytes out of 32 gives 75.
        return (int)((double)matches / first.Length * 100d);
    }
}
