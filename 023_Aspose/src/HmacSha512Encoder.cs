/*
 * Computes an HMAC-SHA512 of data under key and returns it as unpadded base64url text.
 */
using System;
using System.Security.Cryptography;

internal sealed class HmacSha512Encoder
{
    public HmacSha512Encoder()
    {
    }

    internal static string ComputeSignature(byte[] key, byte[] data)
    {
        HMACSHA512 hmac = new global::System.Security.Cryptography.HMACSHA512(key);
        try
        {
            return HmacSha512Encoder.ToBase64Url(hmac.ComputeHash(data));
        }
        finally
        {
            // Done in finally, so the HMAC instance is released even if hashing throws.
            hmac.Dispose();
        }
    }

    private static string ToBase64Url(byte[] bytes)
    {
        // The 64-byte hash gives 88 base64 characters ending in "=="; after mapping '+' to '-' and
        // '/' to '_' and trimming, 86 URL-safe characters remain.
        return Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_').TrimEnd('=');
    }
}
