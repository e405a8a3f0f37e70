/*
 * Turns a text argument into bytes. An inline marked string is base64-decoded; a file or relative
 * path is read from disk; any other absolute URI is downloaded using the default credentials. Null
 * or empty text produces a payload with no bytes.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

internal sealed class ResourceBytesLoader : ContentLoader, IFactory2
{
    private static byte[] LoadBytes(string source)
    {
        Match match;
        // Leading spaces and tabs are ignored for the prefix test. If the pattern does not match,
        // the text falls through and is treated as a URI.
        if (source.TrimStart(' ', '\t').StartsWith(ResourceStrings2.GetString(-923351514)))
        {
            Regex pattern = new Regex(ResourceStrings2.GetString(-922767982), RegexOptions.IgnoreCase);
            match = pattern.Match(source);
            if (match.Success)
            {
                return Convert.FromBase64String(match.Groups[ResourceStrings2.GetString(-923336028)].Value);
            }
        }

        Uri uri = new Uri(source, UriKind.RelativeOrAbsolute);
        // A relative URI has no LocalPath, so its original string is used as the file path.
        if (uri.IsFile || !uri.IsAbsoluteUri)
        {
            return BinaryUtil.ReadFileBytes(uri.IsAbsoluteUri ? uri.LocalPath : uri.OriginalString);
        }

        return Download(uri).ToArray();
    }

    private static MemoryStream Download(Uri uri)
    {
        WebRequest request = WebRequest.Create(uri);
        request.Credentials = CredentialCache.DefaultCredentials;
        using (WebResponse response = request.GetResponse())
        using (Stream responseStream = response.GetResponseStream())
        {
            // The first request only resolves the final response address after any redirects. The
            // bytes returned come from a second download of that address.
            Uri responseUri = response.ResponseUri;
            using (WebClient client = new WebClient())
            {
                client.UseDefaultCredentials = true;
                return new MemoryStream(client.DownloadData(responseUri));
            }
        }
    }

    public TextPayload CreateContext(object sender, TextEventArgs args)
    {
        if (args.GetText() == null || args.GetText().Length == 0)
        {
            return new TextPayload((byte[])null);
        }

        return new TextPayload(LoadBytes(args.GetText()));
    }
}
