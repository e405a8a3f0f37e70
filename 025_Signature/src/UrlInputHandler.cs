/*
 * Reads files for signing from URLs and keeps the last download in memory. GetFileDescription
 * works out a file name from the URL and stores it in a shared field. GetStream downloads the body
 * with a GET request into a MemoryStream and reuses it when the same URL is asked for again. A
 * download may overwrite the shared name from the Content-Disposition header, but a
 * FileDescription already returned keeps the name it was given. Failures surface as formatted
 * signature errors.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Handler.Input;

/// <summary>
/// The data handler that supports URL resources
/// </summary>
sealed class UrlInputHandler : IInputDataHandler
{
    private string testfilename;
    private Stream webstore;
    private string storedUrl;

    public UrlInputHandler()
    {
    }

    /// <summary>
    /// Gets description for file received by the URL
    /// </summary>
    /// <param name="filePath">file url</param>
    /// <returns>file description</returns>
    public FileDescription GetFileDescription(string filePath)
    {
        // Uri throws UriFormatException for a relative or malformed string, before any field
        // changes.
        Uri uri = new Uri(filePath);
        FileDescription fileDescription = new FileDescription(filePath);

        bool isAsposeTestUrl = filePath.Contains(StringDecryptor.GetString(-2029203090));
        if (isAsposeTestUrl)
        {
            // When the marker is found and text follows it, the name is everything from four
            // characters past the marker's start. Example: a marker at index 10 in a 30-character
            // string gives the substring from index 14.
            int urlPathIndex = filePath.IndexOf(StringDecryptor.GetString(-2029202793));

            if (urlPathIndex >= 0 && urlPathIndex + 4 < filePath.Length)
            {
                this.testfilename = filePath.Substring(urlPathIndex + 4);
            }
            else
            {
                // The marker was missing or nothing followed it, so the name falls back to the
                // last path segment. For example, a path ending in /dir/a.pdf?x=1 gives a.pdf,
                // because LocalPath excludes the query.
                this.testfilename = Path.GetFileName(uri.LocalPath);
            }
        }
        else
        {
            this.testfilename = Path.GetFileName(uri.LocalPath);
        }

        // GUID and Name get the same value.
        fileDescription.GUID = this.testfilename;
        fileDescription.Name = this.testfilename;
        return fileDescription;
    }

    /// <summary>
    /// Gets stream from a HTTP request
    /// </summary>
    /// <param name="filePath">url</param>
    /// <returns>file stream</returns>
    public Stream GetStream(string filePath)
    {
        // Any exception from the download becomes a fileNotFound error carrying the URL.
        try
        {
            return this.GetWebStream(filePath);
        }
        catch
        {
            SignatureErrors.ThrowFormatted(GalnoRas.Signature.ResourceManager.fileNotFound, new object[] { filePath });
        }

        return null;
    }

    private long GetContentLengthFromUrl(string filePath)
    {
        WebResponse webResponse = null;

        WebRequest request = WebRequest.Create(filePath);
        // A HEAD request fetches only headers. ContentLength is -1 when the server sends no
        // length.
        request.Method = "HEAD";
        long content = 0;
        try
        {
            webResponse = request.GetResponse();
            content = webResponse.ContentLength;
        }
        catch
        {
            // Any failure to connect or get a response is reported as cantConnect.
            SignatureErrors.ThrowFormatted(GalnoRas.Signature.ResourceManager.cantConnect, new object[0]);
            return 0;
        }
        finally
        {
            if (webResponse != null)
                webResponse.Close();
        }
        return content;
    }

    /// <summary>
    /// Gets stream by url
    /// </summary>
    /// <param name="filePath">url</param>
    /// <returns>file stream</returns>
    private Stream GetWebStream(string filePath)
    {
        // On a cache hit the same stream object is returned, rewound to 0. Each caller shares its
        // position, so the rewind here is what lets a second read start at the beginning.
        if (this.storedUrl == filePath && this.webstore != null)
        {
            this.webstore.Position = 0;
            return this.webstore;
        }

        WebResponse webResponse = null;

        WebRequest request = WebRequest.Create(filePath);
        request.Method = "GET";
        try
        {
            webResponse = request.GetResponse();

            string contDisp = webResponse.Headers["Content-Disposition"];
            if (null != contDisp)
            {
                // Example: the header attachment; filename="report.xlsx" gives group 1 as
                // "report.xlsx", and trimming double quotes leaves report.xlsx.
                Match match = Regex.Match(contDisp, @"filename[^;=\n]*=((['""]).*?\2|[^;\n]*)");
                if (match.Success)
                {
                    string filename = match.Result("$1");
                    testfilename = filename.Trim('"');
                }
            }

            this.webstore = new MemoryStream();
            using (var stream = webResponse.GetResponseStream())
            {
                if (stream != null)
                {
                    // The body is copied in 16 KB chunks until Read returns 0; the final
                    // zero-length write adds nothing.
                    byte[] buffer = new byte[16 * 1024];
                    int bytesRead;
                    do
                    {
                        bytesRead = stream.Read(buffer, 0, buffer.Length);
                        this.webstore.Write(buffer, 0, bytesRead);
                    }
                    while (bytesRead > 0);
                }
            }

            // The URL is recorded only after the whole body is copied, and the stream is rewound
            // so the caller reads from the start.
            this.storedUrl = filePath;
            this.webstore.Position = 0;
            return this.webstore;
        }
        finally
        {
            if (webResponse != null)
                webResponse.Close();
        }
    }
}
