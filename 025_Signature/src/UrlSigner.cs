using System;
using System.Text;

/// <summary>
/// Encrypting algorithm
/// </summary>
sealed class UrlSigner
{
    /// <summary>
    /// Sign http string
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="privateKey">Private key</param>
    /// <returns>Signature of the URL</returns>
    public static string ComputeUrlSafeHmac(string url, string privateKey)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] privateKeyBytes = encoding.GetBytes(privateKey);
        // The URL is lower-cased before hashing, so URLs that differ only in letter case get the
        // same signature.
        byte[] encodedUrlBytes = encoding.GetBytes(url.ToLowerInvariant());

        // compute the hash
        using (var algorithm = new System.Security.Cryptography.HMACSHA1(privateKeyBytes))
        {
            // HMAC-SHA1 yields 20 bytes. Base64 turns them into 28 characters with one '=' of
            // padding, which leaves 27 URL-safe characters after trimming.
            byte[] hash = algorithm.ComputeHash(encodedUrlBytes);

            // convert the bytes to string and make url-safe by replacing '+' and '/' characters
            string signature = Convert.ToBase64String(hash).Replace('+', '-').Replace('/', '_');
            // Remove the padding character '='
            signature = signature.TrimEnd(new char[] { '=' });
            return signature;
        }
    }

    /// <summary>
    /// Gets signed URI
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="clientId">Client id</param>
    /// <param name="privateKey">Private key</param>
    /// <returns>Signed URI</returns>
    public static string BuildSignedUrl(string url, string clientId, string privateKey)
    {
        // Add the client id param before signing the url.
        char separator;
        if (url.IndexOf('?') == -1)
        {
            separator = '?';
        }
        else
        {
            separator = '&';
        }

        // The client id is appended before signing so it is covered by the signature. The
        // signature parameter goes last and is not part of the signed text.
        url = url + string.Format("{0}{1}={2}", separator, StringDecryptor.GetString(-2029198480), clientId);

        // Add the signature.
        url = url + string.Format("&{0}={1}", StringDecryptor.GetString(-2029198528), ComputeUrlSafeHmac(url, privateKey));

        return url;
    }

    /// <summary>
    /// Gets signature from inner value and secret key
    /// </summary>
    /// <param name="secret">Secret</param>
    /// <param name="value">Value</param>
    /// <returns>Signed value</returns>
    public string HmaCsHa1(string secret, string value)
    {
        // The HMAC key is the 20-byte SHA1 of the secret, not the secret's own bytes.
        using (System.Security.Cryptography.HMACSHA1 hmacsha1 = new System.Security.Cryptography.HMACSHA1(ComputeHash(secret)))
        {
            // Result is 40 uppercase hex characters without dashes.
            return BitConverter.ToString(hmacsha1.ComputeHash(Encoding.UTF8.GetBytes(value))).Replace("-", string.Empty);
        }
    }

    /// <summary>
    /// Computes hash from value using SHA1 algorithm
    /// </summary>
    /// <param name="value">Value</param>
    /// <returns>Hash</returns>
    public byte[] ComputeHash(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        using (var sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider())
        {
            return sha1.ComputeHash(bytes);
        }
    }

    /// <summary>
    /// Removes UTF-8 byte marker
    /// </summary>
    /// <param name="markerlessString">string from which byte marker should be deleted</param>
    /// <returns>string without byte marker</returns>
    private static string RemoveByteMarker(string markerlessString)
    {
        // Expects a non-empty string; only a single leading U+FEFF is removed.
        if (markerlessString[0] == '\uFEFF')
            markerlessString = markerlessString.Remove(0, 1);
        return markerlessString;
    }
}
