using System.Text;

/// <summary>
/// Keyed signature generator for text and request URLs.
/// </summary>
internal sealed class UrlSigner
{
    public UrlSigner()
    {
    }

    /// <summary>
    /// Signs the lower-cased text with the given key.
    /// </summary>
    /// <param name="text">The text to sign.</param>
    /// <param name="key">The signing key.</param>
    /// <returns>The signature.</returns>
    public static string SignText(string text, string key)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] keyBytes = encoding.GetBytes(key);
        // The text is lower-cased before hashing, so two texts differing only in case give the
        // same signature.
        byte[] textBytes = encoding.GetBytes(text.ToLower());

        return HmacSha512Encoder.ComputeSignature(keyBytes, textBytes);
    }

    /// <summary>
    /// Signs raw bytes with the given key.
    /// </summary>
    /// <param name="data">The raw bytes to sign.</param>
    /// <param name="key">The signing key.</param>
    /// <returns>The signature.</returns>
    public static string SignBytes(byte[] data, string key)
    {
        byte[] keyBytes = new UTF8Encoding().GetBytes(key);
        // Unlike SignText, the bytes are hashed as given, with no case folding.
        byte[] dataBytes = data;

        return HmacSha512Encoder.ComputeSignature(keyBytes, dataBytes);
    }

    /// <summary>
    /// Appends the client id to the URL and then appends the signature of the resulting URL.
    /// </summary>
    /// <param name="url">The request URL.</param>
    /// <param name="clientId">The client id added as a query parameter.</param>
    /// <param name="secret">The signing key.</param>
    /// <returns>The signed URL.</returns>
    public static string SignUrl(string url, string clientId, string secret)
    {
        char separator;
        // A URL that already has a query string gets the client id appended with an ampersand
        // rather than a second question mark.
        if (url.IndexOf('?') == -1)
        {
            separator = '?';
        }
        else
        {
            separator = '&';
        }

        // The client id is appended first, so the signature below covers the URL including the
        // client id.
        url += string.Format(ResourceStrings.GetString(-1405786040), separator, ResourceStrings.GetString(-1405784546), clientId);
        // The signature is computed over the lower-cased URL, so a verifier has to lower-case the
        // same text before hashing.
        return url + string.Format(ResourceStrings.GetString(-1405786023), ResourceStrings.GetString(-1405784562), UrlSigner.SignText(url, secret));
    }
}
