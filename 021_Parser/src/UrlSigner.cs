using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// String signer.
/// </summary>
internal sealed class UrlSigner
{
    /// <summary>
    /// Signs the url.
    /// </summary>
    /// <param name="url">
    /// The url.
    /// </param>
    /// <param name="clientSecretKey">
    /// The client secret key.
    /// </param>
    /// <returns>
    /// The url signature.
    /// </returns>
    public static string ComputeKeyHash(string url, string clientSecretKey)
    {
        byte[] key = new UTF8Encoding().GetBytes(clientSecretKey);
        // The URL is lower-cased with the invariant culture before hashing. Callers that verify must
        // hash the same lowered form.
        byte[] bytes = new UTF8Encoding().GetBytes(url.ToLowerInvariant());
        using (var hMACSHA = new HMACSHA512(key))
        {
            // HMAC-SHA512 gives 64 bytes, which is 88 Base64 characters. With '+' and '/' replaced
            // and the two '=' padding characters trimmed, the URL-safe result is 86 characters.
            return Convert.ToBase64String(hMACSHA.ComputeHash(bytes)).Replace('+', '-').Replace('/', '_')
                .TrimEnd('=');
        }
    }

    /// <summary>
    /// Signs the data.
    /// </summary>
    /// <param name="url">
    /// The data.
    /// </param>
    /// <param name="clientSecretKey">
    /// The client secret key.
    /// </param>
    /// <returns>
    /// The data signature.
    /// </returns>
    public static string ComputeHmacBase64(byte[] url, string clientSecretKey)
    {
        byte[] key = new UTF8Encoding().GetBytes(clientSecretKey);
        using (var hMACSHA = new HMACSHA512(key))
        {
            return Convert.ToBase64String(hMACSHA.ComputeHash(url)).Replace('+', '-').Replace('/', '_')
                .TrimEnd('=');
        }
    }

    /// <summary>
    /// Signs the url.
    /// </summary>
    /// <param name="url">
    /// The url.
    /// </param>
    /// <param name="clientID">
    /// The client ID.
    /// </param>
    /// <param name="clientSecretKey">
    /// The client secret key.
    /// </param>
    /// <returns>
    /// The signed url.
    /// </returns>
    public static string BuildSignedUrl(string url, string clientID, string clientSecretKey)
    {
        // '?' starts a query when there is none yet; '&' appends to an existing one.
        char c = ((url.IndexOf('?') == -1) ? '?' : '&');
        url += string.Format(ResourceStrings.GetString(844095434), c, ResourceStrings.GetString(844093699), clientID);
        // The signature covers the URL after the client ID has been added, so the ID is part of
        // what is signed.
        return url + string.Format(ResourceStrings.GetString(844095461), (object)ResourceStrings.GetString(844093715), ComputeKeyHash(url, clientSecretKey));
    }
}
