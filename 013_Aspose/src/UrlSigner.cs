/*
 * Builds signed URLs by appending a client id parameter and then a signature. The signature is
 * computed by HmacHasher.d from key and data bytes.
 */
using System.Text;

internal sealed class UrlSigner
{
    public UrlSigner()
    {
    }

    public static string ComputeSignature(string url, string key)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] keyBytes = encoding.GetBytes(key);
        // The URL is lowercased first, so URLs differing only in letter case get the same
        // signature.
        byte[] data = encoding.GetBytes(url.ToLower());
        return HmacHasher.d(keyBytes, data);
    }

    public static string ComputeSignatureBytes(byte[] data, string key)
    {
        byte[] keyBytes = new UTF8Encoding().GetBytes(key);
        byte[] payload = data;
        return HmacHasher.d(keyBytes, payload);
    }

    public static string SignUrl(string url, string clientId, string key)
    {
        char value;
        // The separator is '?' when the URL has no query yet and '&' otherwise.
        if (url.IndexOf('?') == -1)
        {
            value = '?';
        }
        else
        {
            value = '&';
        }
        url += string.Format(StringTable.d(2013500710), value, StringTable.d(2013501292), clientId);
        // The signature covers the URL after the client id is appended, so the client id is part
        // of the signed text.
        return url + string.Format(StringTable.d(2013500695), StringTable.d(2013501308), ComputeSignature(url, key));
    }
}
