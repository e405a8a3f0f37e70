/*
 * Computes an HMAC-SHA512 of the given bytes with the given key and returns it as URL-safe Base64
 * with the padding removed.
 */
using System;
using System.Security.Cryptography;

internal sealed class HmacHelper
{
    internal static string ComputeHmacSha512(byte[] cryptographyKey, byte[] encodedPath)
    {
        using (var hmac = new HMACSHA512(cryptographyKey))
        {
            return ConvertToUrlSafeString(hmac.ComputeHash(encodedPath));
        }
    }

    private static string ConvertToUrlSafeString(byte[] inputByte)
    {
        // The 64-byte hash becomes 88 Base64 characters ending in two '=', so the result is always
        // 86 characters long.
        return Convert.ToBase64String(inputByte).Replace('+', '-').Replace('/', '_').TrimEnd('=');
    }
}
