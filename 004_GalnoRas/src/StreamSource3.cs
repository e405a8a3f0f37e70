using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Document data source
/// </summary>
internal sealed class StreamSource3 : IDisposable
{
    /// <summary>
    /// An input document path
    /// </summary>
    private string _path;

    /// <summary>
    /// An input document stream
    /// </summary>
    private Stream _stream;

    /// <summary>
    /// An inner input document stream
    /// </summary>
    private Stream _innerStream;

    /// <summary>
    /// Shared by all instances and filled on first use by ResolvePath.
    /// </summary>
    private static string _basePath;

    /// <summary>
    /// Creates <see cref="StreamSource3"/> instance from file path
    /// </summary>
    /// <param name="path">Document path</param>
    internal StreamSource3(string path)
    {
        SetFilePath(path);
    }

    /// <summary>
    /// Creates <see cref="StreamSource3"/> instance from document stream
    /// </summary>
    /// <param name="stream">Document stream</param>
    internal StreamSource3(Stream stream)
    {
        SetSourceStream(stream);
    }

    internal string FilePath()
    {
        return this._path;
    }

    private void SetFilePath(string value)
    {
        _path = value;
    }

    internal Stream SourceStream()
    {
        return this._stream;
    }

    private void SetSourceStream(Stream value)
    {
        _stream = value;
    }

    internal bool HasSource()
    {
        // Either a non-empty path or a stream counts as a source.
        return !string.IsNullOrEmpty(FilePath()) || SourceStream() != null;
    }

    protected Stream CachedStream()
    {
        return this._innerStream;
    }

    protected void SetCachedStream(Stream value)
    {
        _innerStream = value;
    }

    protected void ReleaseStreams()
    {
        if (CachedStream() != null)
        {
            CachedStream().Close();
            CachedStream().Dispose();
            SetCachedStream(null);
        } 
    }

    /// <summary>
    /// Gets the stream of the document. 
    /// Reads it from path or uses the already read stream.
    /// </summary>
    /// <param name="copyToMemoryStreamIfFromFile">If true, the document will be read from the file and copied into memory stream.</param>
    public Stream GetStream(bool copyToMemoryStreamIfFromFile)
    {
        // A caller-supplied stream takes priority over the path. ReleaseStreams never closes it,
        // since only the cached stream is released.
        Stream result = SourceStream();

        if (result == null)
        {
            if (CachedStream() != null)
            {
                result = CachedStream();
            }
        }

        // The file is opened only when nothing is cached. Later calls reuse the cache, so the copy
        // flag matters only on the first read after a release.
        if (result == null && !string.IsNullOrEmpty(FilePath()))
        {
            ReleaseStreams();
            // Opened for writing too, so Save can write back to the source file. A file without
            // write access is opened for reading only, and saving back to it is then refused.
            Stream fileStr;
            try
            {
                fileStr = new FileStream(FilePath(), FileMode.Open, FileAccess.ReadWrite);
            }
            catch (UnauthorizedAccessException)
            {
                fileStr = new FileStream(FilePath(), FileMode.Open, FileAccess.Read);
            }

            if (copyToMemoryStreamIfFromFile)
            {
                result = new MemoryStream();
                // The copy leaves the memory stream at its end. It is rewound below.
                using (fileStr)
                {
                    StreamHelpers.CopyStreamContents(fileStr, result);
                }
                SetCachedStream(result);
            }
            else
            {
                SetCachedStream(fileStr);
            }

            result = CachedStream();
        }

        // Every call rewinds a seekable result, so callers always read from the start. A
        // non-seekable stream is returned at its current position.
        if (result != null && result.CanSeek)
            result.Seek(0, SeekOrigin.Begin);

        return result;
    }


    /// <summary>
    /// Closes the inner stream
    /// </summary>
    internal void ReleaseResources()
    {
        ReleaseStreams();
    }

    public void Dispose()
    {
        // Disposal releases only the cached stream, never the one passed in.
        Dispose12(true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose12(bool disposing)
    {
        if (disposing)
        {
            ReleaseResources();
        }
    }

    internal static string BaseDirectory()
    {
        return _basePath;
    }

    internal static void SetBaseDirectory(string value)
    {
        _basePath = value;
    }

    internal static string ResolvePath(string path)
    {
        string newPath = path;
        // Defaults to the folder of the executing assembly, taken from its CodeBase URI.
        if (string.IsNullOrEmpty(BaseDirectory()))
        {
            Uri u = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            SetBaseDirectory(System.IO.Path.GetDirectoryName(u.LocalPath));
        }

        // Rooted paths are returned unchanged. A relative "docs\a.txt" becomes the base folder
        // joined with "docs\a.txt".
        if (!System.IO.Path.IsPathRooted(path))
        {
            newPath = System.IO.Path.Combine(BaseDirectory(), path);
        }

        return newPath;
    }
}
