/*
 * Signs text by passing the key's UTF-8 bytes and the data bytes to HashCalculator.d.
 * AppendSignedQuery adds the id to the URL after '&' when it already has a '?', or after '?'
 * otherwise. It then signs the extended URL and appends that signature with the same separator
 * logic, so the signature covers the id.
 */
using System.Text;

internal sealed class UrlSigner
{
    public UrlSigner()
    {
    }

    public static string ComputeSignature(string data, string key)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] keyBytes = encoding.GetBytes(key);
        // The data is lowercased with the current culture before encoding, so URLs that differ
        // only in case get the same signature; ComputeSignatureFromBytes skips this step.
        byte[] dataBytes = encoding.GetBytes(data.ToLower());
        return HashCalculator.d(keyBytes, dataBytes);
    }

    public static string ComputeSignatureFromBytes(byte[] data, string key)
    {
        byte[] keyBytes = new UTF8Encoding().GetBytes(key);
        byte[] array = data;
        return HashCalculator.d(keyBytes, array);
    }

    public static string AppendSignedQuery(string url, string id, string key)
    {
        char separator = ((url.IndexOf('?') != -1) ? '&' : '?');
        url += string.Format(ResourceCache.Lookup(596874343), separator, ResourceCache.Lookup(596873773), id);
        return url + string.Format(ResourceCache.Lookup(596874324), ResourceCache.Lookup(596873789), ComputeSignature(url, key));
    }
}
