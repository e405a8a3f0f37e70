using System;
using System.Net;
using System.Text.RegularExpressions;

internal sealed class DefaultResourceLoader : FileLoaderBase, IElementFactory
{
    #region Methods
    
    private static byte[] ReadResource(String path)
    {
        int index = path.IndexOf("base64,");
        if (index >= 0 && path.IndexOf(";", index) >= 0)
        {
            path = Regex.Replace(path, "data:[a-z]+/[a-z]+;", string.Empty);
            Regex regex = new Regex("(?<mime>[^;]+);base64,(?<data>[a-z0-9+/]+={0,3})", RegexOptions.IgnoreCase);
            Match match = regex.Match(path);
            if (match.Success)
                return Convert.FromBase64String(match.Groups["data"].Value);
        }
        Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
        if (uri.IsFile || !uri.IsAbsoluteUri)
            return GeneralUtils.ReadFileBytes(uri.IsAbsoluteUri ? uri.LocalPath : uri.OriginalString);
        return DownloadResource(uri).ToArray();
    }

    private static System.IO.MemoryStream DownloadResource(Uri uri)
    {
        WebRequest request = WebRequest.Create(uri);
        request.Credentials = CredentialCache.DefaultCredentials;
        var response = request.GetResponse();

        using (response)
        using (response.GetResponseStream())
        {
            Uri responseUri = response.ResponseUri;
            using (var client = new WebClient())
            {
                client.UseDefaultCredentials = true;
                return new System.IO.MemoryStream(client.DownloadData(responseUri));
            }
        }
    }

    public EncodedBytes CreateElement(object sender, StringEventArgs options)
    {
        if (options.GetText() == null || options.GetText().Length == 0)
        {
            return new EncodedBytes((byte[])null);
        }
        return new EncodedBytes(ReadResource(options.GetText()));
    }
    #endregion

}
