/// <summary>
/// Produces HMAC-SHA512 signatures encoded as URL-safe Base64 without padding, and appends a client
/// key and a signature to URLs.
/// </summary>
internal sealed class SignatureHelper2
{
    public static string ComputeSignature(string data, string key)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        byte[] keyBytes = encoding.GetBytes(key);
        // Data is lower-cased before hashing, so inputs differing only in case get the same
        // signature.
        byte[] dataBytes = encoding.GetBytes(data.ToLower());
        using (System.Security.Cryptography.HMACSHA512 hmac = new System.Security.Cryptography.HMACSHA512(keyBytes))
        {
            // Replacing + with - and / with _ and trimming = gives the URL-safe Base64 alphabet
            // with no padding.
            return System.Convert.ToBase64String(hmac.ComputeHash(dataBytes)).Replace('+', '-').Replace('/', '_').TrimEnd(new char[]
            {
                '='
            });
        }
    }

    public static string ComputeSignatureFromBytes(byte[] data, string key)
    {
        byte[] keyBytes = new System.Text.UTF8Encoding().GetBytes(key);
        using (System.Security.Cryptography.HMACSHA512 hmac = new System.Security.Cryptography.HMACSHA512(keyBytes))
        {
            return System.Convert.ToBase64String(hmac.ComputeHash(data)).Replace('+', '-').Replace('/', '_').TrimEnd(new char[]
            {
                '='
            });
        }
    }

    public static string BuildSignedUrl(string url, string clientKey, string privateKey)
    {
        char separator;
        if (url.IndexOf('?') == -1)
        {
            separator = '?';
        }
        else
        {
            separator = '&';
        }
        url += string.Format("{0}{1}={2}", separator, "clientkey", clientKey);
        // The signature covers the URL including the clientkey parameter just added, so a verifier
        // must hash the same string with the signature parameter removed.
        return url + string.Format("&{0}={1}", "signature", ComputeSignature(url, privateKey));
    }
}
