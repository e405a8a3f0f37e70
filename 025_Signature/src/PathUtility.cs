using System;
using System.IO;
using System.Net;
using GalnoRas.Signature.Domain;

/// <summary>
/// Path helper analyzer
/// </summary>
internal static class PathUtility
{
    /// <summary>
    /// Determines whether the specified path is local file path.
    /// </summary>
    /// <param name="uriPath">The URI path.</param>
    /// <returns><c>true</c> if the uri path is local file path; otherwise, <c>false</c>.</returns>
    internal static bool IsFileUri(string uriPath)
    {
        /* Unix path: file:///mnt/o_disk/x.png
         * Win path: file:///D:/Storage/x.png
         */
        bool result = false;
        // The Uri constructor throws for null, relative or malformed input, and any exception
        // yields false. A Windows path such as C:\x also parses as a file URI.
        try
        {
            result = new Uri(uriPath).IsFile;
        }
        catch
        {
            return result;
        }

        return result;
    }

    /// <summary>
    /// Determines whether specified path is a network path.
    /// </summary>
    /// <param name="uriPath">The URI path.</param>
    /// <returns><c>true</c> if path is network path; otherwise, <c>false</c>.</returns>
    internal static bool IsHttpUrl(string uriPath)
    {
        // Null or empty input is false without parsing.
        bool result = false;
        if (!string.IsNullOrEmpty(uriPath))
        {
            Uri uriResult;
            result = Uri.TryCreate(uriPath, UriKind.Absolute, out uriResult);
            if (result)
            {
                // Only absolute http and https URIs count. ftp and file URIs are false here.
                result = uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps;
            }
        }

        return result;
    }

    /// <summary>
    /// Determines network path
    /// </summary>
    /// <param name="uriPath">The specified path</param>
    /// <returns><c>true</c> if the specified path is network path; otherwise, <c>false</c>.</returns>
    internal static bool IsRemoteUri(string uriPath)
    {
        // Any absolute non-file URI counts as remote, including schemes other than http and https.
        return Uri.TryCreate(uriPath, UriKind.Absolute, out _) && !(new Uri(uriPath)).IsFile;
    }

    /// <summary>
    /// Extract filename from path
    /// </summary>
    /// <param name="path">The specified path</param>
    /// <returns>System.String.</returns>
    internal static string GetFileNameFromUrl(string path)
    {
        // The Uri constructor is outside the try, so an unparsable path throws.
        Uri uri = new Uri(path);
        string fileName;
        try
        {
            fileName = Path.GetFileName(uri.LocalPath);
        }
        catch
        {
            fileName = string.Empty;
        }

        if (string.IsNullOrEmpty(fileName))
        {
            try
            {
                fileName = uri.Segments[uri.Segments.Length - 1];
            }
            catch
            {
                fileName = string.Empty;
            }
        }

        return fileName;
    }

    /// <summary>
    /// Creates the Directory for the specified path.
    /// </summary>
    /// <param name="path">
    /// The path.
    /// </param>
    internal static void EnsureDirectory(string path)
    {
        // Null or empty paths are ignored. CreateDirectory also creates missing parent
        // directories.
        if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>Gets the network file.</summary>
    internal static FileEntry DownloadResource(string uriPath, bool getStream)
    {
        FileEntry documentFileInfo = null;
        WebResponse myWebResponse = null;
        try
        {
            // Creating a Webrequest.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uriPath);

            // The request method string comes from StringDecryptor.
            httpWebRequest.Method = StringDecryptor.GetString(-2029205298);

            // Getting response from Server
            myWebResponse = httpWebRequest.GetResponse();

            // Geting size of HTTP Body
            var contentLength = myWebResponse.ContentLength;
            // Size comes from ContentLength, which is -1 when the server sends no length.
            var documentFileInfo1 = new FileEntry();
            documentFileInfo1.Size(contentLength);
            documentFileInfo = documentFileInfo1;

            if (getStream)
            {
                // File is available as a Stream
                var memoryStream = new MemoryStream();
                using (var responseStream = myWebResponse.GetResponseStream())
                {
                    responseStream.CopyTo(memoryStream);
                }

                memoryStream.Position = 0;
                documentFileInfo.Content(memoryStream);
            }
        }
        finally
        {
            // close current webresponse
            myWebResponse?.Close();
        }

        return documentFileInfo;
    }

    /// <summary>
    /// Gets the type of the path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>PathType.</returns>
    internal static PathType GetPathType(string path)
    {
        // Null or empty gives Undefined. Any other non-http(s) string, including ftp URIs, is
        // treated as a local path.
        var pathType = PathType.Undefined;
        if (!string.IsNullOrEmpty(path))
        {
            if (IsHttpUrl(path))
            {
                pathType = PathType.NetworkPath;
            }
            else
            {
                // considering the path as local
                pathType = PathType.LocalPath;
            }
        }

        return pathType;
    }

    /// <summary>
    /// Determines whether the specified path is available.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns><c>true</c> if the specified path is available; otherwise, <c>false</c>.</returns>
    internal static bool PathExists(string path)
    {
        var isAvailable = false;
        bool isPathProcessed = false;
        if (!isPathProcessed)
        {
            // A file URI is checked with File.Exists on its local path.
            isPathProcessed = IsFileUri(path);
            isAvailable = isPathProcessed
                ? File.Exists(new Uri(path).LocalPath)
                : isAvailable;
        }

        if (!isPathProcessed)
        {
            // check if path is network path
            isPathProcessed = IsHttpUrl(path);
            // An http(s) path is available when the download returns an entry. Request errors
            // propagate instead of giving false.
            var fileInfo = isPathProcessed ? DownloadResource(path, false) : null;
            isAvailable = isPathProcessed
                ? fileInfo != null
                : isAvailable;
        }

        // Strings that are neither file URIs nor http(s) URLs give false.
        return isAvailable;
    }

    /// <summary>
    /// Determines whether the specified file exists.
    /// </summary>
    /// <param name="path">The original path of file.</param>
    /// <returns><c>true</c> if the specified file exists; otherwise, <c>false</c>.</returns>
    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Determine the size of file in bytes for the specified path.
    /// </summary>
    /// <param name="path">The path of the file.</param>
    /// <returns>The result size in bytes.</returns>
    internal static long GetFileSize(string path)
    {
        var info = new FileInfo(path);
        return info.Length;
    }

    /// <summary>
    /// Determine size of a file in Kilobytes for the specified path.
    /// </summary>
    /// <param name="path">The path of the file.</param>
    /// <returns>Returns the size in Kilobytes</returns>
    internal static double GetFileSizeKb(string path)
    {
        // Uses 1024 bytes per KB, so 1536 bytes gives 1.5.
        return GetFileSize(path) / 1024.0;
    }

    /// <summary>
    /// Determine size of a file in Megabytes for the specified path.
    /// </summary>
    /// <param name="path">The path of the file.</param>
    /// <returns>Returns the size in Megabytes</returns>
    internal static double GetFileSizeMb(string path)
    {
        // Uses 1048576 bytes per MB, so 3145728 bytes gives 3.0.
        return GetFileSize(path) / (1024.0 * 1024.0);
    }

    /// <summary>
    /// Determine the size of file in kilobytes for the specified path.
    /// </summary>
    /// <param name="stream">The stream of the file.</param>
    /// <returns>The result size in kilobytes.</returns>
    internal static double GetStreamSizeKb(Stream stream)
    {
        // Stream.Length throws NotSupportedException for streams that cannot seek.
        return stream.Length / 1024.0;
    }

    /// <summary>
    /// Get size of a file in Megabytes for the specified path.
    /// </summary>
    /// <param name="stream">The stream of the file.</param>
    /// <returns>The size in Megabytes</returns>
    internal static double GetStreamSizeMb(Stream stream)
    {
        return stream.Length / (1024.0 * 1024.0);
    }
}
