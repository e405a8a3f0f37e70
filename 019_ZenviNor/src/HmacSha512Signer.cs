/*
 * Computes an HMAC-SHA512 of the data under the given key and returns it base64url-encoded without
 * padding.
 */
using System;
using System.Security.Cryptography;

internal sealed class HmacSha512Signer
{
    internal static string ComputeSignature(byte[] a, byte[] b)
    {
        using HMACSHA512 hMACSHA = new HMACSHA512(a);
        byte[] data = hMACSHA.ComputeHash(b);
        return ToBase64Url(data);
    }

    private static string ToBase64Url(byte[] a)
    {
        // A 64-byte digest gives 88 base64 characters ending in two '=' signs; trimming leaves 86.
        return Convert.ToBase64String(a).Replace('+', '-').Replace('/', '_').TrimEnd('=');
    }
}
