/*
 * Hashes text with SHA-256 after checking that it is long enough, and rates how closely two hashes
 * agree as the percentage of byte positions that hold equal bytes.
 */
using SelneNo.CoreExceptions;
using System.Security.Cryptography;
using System.Text;
using System.Text.Unicode;

internal static class SignatureHelper2
{
    /// <summary>
    /// Thirty-two bytes is the length of a SHA-256 hash.
    /// </summary>
    internal static readonly int KeySize = 32; //bytes
    internal static readonly int KeySizeBits = SignatureHelper2.KeySize * 8; // bits
    private static readonly int _watermarkTextMinLength = 4;
    internal static byte[] ComputeSha256(string source)
    {
        ValidateKeyLength(source);

        byte[] sourceArray = System.Text.Encoding.UTF8.GetBytes(source);

        using (var sha256 = System.Security.Cryptography.SHA256.Create())
        {
            return sha256.ComputeHash(sourceArray);
        }
    }

    internal static void ValidateKeyLength(string text, int minLenght = 0)
    {
        // Zero, the default, stands for the minimum length of 4.
        if (minLenght == 0) minLenght = _watermarkTextMinLength;
        if (text.Length < minLenght)
        {
            throw new DigitalSignatureException($"Text length should be greater or equal {minLenght}");
        }
    }

    /// <summary>
    /// Hashes of different lengths are rejected. For example, 24 of 32 bytes equal gives (int)(24 /
    /// 32.0 * 100) = 75.
    /// </summary>
    internal static int ComputeMatchPercent(byte[] sourceHash, byte[] destinationHash)
    {
        if (sourceHash.Length != destinationHash.Length)
            throw new DigitalSignatureException("SHA256 integrity error");

        int diff = 0;
        for (int i = 0; i < sourceHash.Length; i++)
        {
            if (sourceHash[i] == destinationHash[i])
                diff++;
        }
        return (int)((double)diff / sourceHash.Length * 100);
    }
}
