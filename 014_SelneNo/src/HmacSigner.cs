using System;
using System.Security.Cryptography;
using OldFashionedEncoder = System.Convert;

/// <summary>
/// Computes keyed hashes.
/// </summary>
internal sealed class HmacSigner
{
    /// <summary>
    /// Calculates HMAC-SHA512 and returns it in Base64 (http://tools.ietf.org/html/rfc4648#section-5). Uses the URL and filename safe alphabet (http://tools.ietf.org/html/rfc4648#section-5) without padding.
    /// </summary>
    /// <param name="secret"> The shared secret data. </param>
    /// <param name="data"> Input data. </param>
    internal static String ComputeHmacBase64Url(Byte[] secret, Byte[] data)
    {
        // The HMAC object is disposed once the hash is computed.
        using (HMACSHA512 hmac = new HMACSHA512(secret))
        {
            return GetAlphanumString(hmac.ComputeHash(data));
        }
    }
    
    private static String GetAlphanumString(Byte[] data)
    {
        // Maps Base64 to the URL and filename safe alphabet and drops padding; a 64-byte
        // HMAC-SHA512 gives 88 characters, 86 after trimming the two '=' signs.
        return OldFashionedEncoder.ToBase64String(data).Replace('+', '-').Replace('/', '_').TrimEnd('=');
    }
}
