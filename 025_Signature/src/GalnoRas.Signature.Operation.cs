using System;

using GalnoRas.Signature.Options;

using Config = GalnoRas.Signature.Config;
using Handler = GalnoRas.Signature.Handler;

/// <summary>
/// Input comes either from a caller-supplied stream or from a file path. File content is copied
/// into a memory stream, which is cached until released or disposed.
/// </summary>
internal class SignatureStreamBase : IDisposable
{
    #region FIELDS

    private string fileName;

    private System.IO.Stream sourceStream;

    protected System.IO.Stream cachedStream;

    #endregion

    #region PROPERTIES

    internal string GetFilePath()
    {
        return fileName;
    }

    internal void SetFilePath(string value)
    {
        fileName = value;
    }

    internal System.IO.Stream GetInputStream()
    {
        return sourceStream;
    }

    internal void SetInputStream(System.IO.Stream value)
    {
        sourceStream = value;
    }

    /// <summary>
    /// Gets a bool flag which indicates if current object has input
    /// </summary>
    internal bool HasInput()
    {
        // Either a non-empty path or a non-null stream counts as input.
        return !string.IsNullOrEmpty(GetFilePath()) || GetInputStream() != null;
    }
    #endregion

    #region PRIVATE METHODS

    private bool IsValid(string path)
    {
        // Only a non-empty relative path that does not exist as given is prefixed with the storage
        // folder. A rooted path, or a relative path that already exists, is used unchanged.
        return !string.IsNullOrEmpty(path) && !System.IO.File.Exists(path) && !System.IO.Path.IsPathRooted(path);
    }

    #endregion

    #region PROTECTED
    /// <summary>
    /// Gets a path to data storage.
    /// </summary>
    protected virtual string GetCertificatePath(Config.SignatureConfig config)
    {
        return string.Empty;
    }

    /// <summary>
    /// The base class returns an empty storage path, so this is false unless a subclass overrides
    /// it.
    /// </summary>
    protected virtual bool HasStoragePath(Config.SignatureConfig config)
    {
        string storagePath = GetCertificatePath(config);
        return config != null && !string.IsNullOrEmpty(storagePath);
    }

    protected virtual string ResolvePath(string path, Config.SignatureConfig config)
    {
        // this is a relative path.
        string filePath = path;
        // For example, "docs/a.docx" with a storage folder "store" resolves to
        // "store/docs/a.docx".
        if (IsValid(path) && HasStoragePath(config))
        {
            // Check that storage path is File System Folder
            string storagePath = GetCertificatePath(config);
            if (!string.IsNullOrEmpty(storagePath))
                filePath = System.IO.Path.Combine(storagePath, filePath);
        }
        return filePath;
    }
    /// <summary>
    /// Gets the Input data handler
    /// </summary>
    protected virtual Handler.Input.IInputDataHandler GetInputDataHandler(Config.SignatureConfig config)
    {
        return null;
    }
    #endregion
    #region METHODS

    protected string GetFullPath(Config.SignatureConfig config)
    {
        return ResolvePath(GetFilePath(), config);
    }

    protected void CloseCachedStream()
    {
        if (cachedStream != null)
        {
            // The field is cleared so that the next GetStream reads the file again instead of
            // using a closed stream.
            cachedStream.Close();
            cachedStream.Dispose();
            cachedStream = null;
        }
    }

    /// <summary>
    /// Gets a stream of input file using the config of sign options
    /// </summary>
    /// <param name="options">Sign options</param>
    public virtual System.IO.Stream GetSignStream(SignOptions options)
    {
        return GetStream(options.GetSignatureConfig());
    }

    /// <summary>
    /// Gets a stream of input file
    /// </summary>
    /// <returns></returns>
    /// <param name="config">Signature config</param>
    public virtual System.IO.Stream GetStream(Config.SignatureConfig config)
    {
        // A caller-supplied stream takes priority over the cached copy and over the file path.
        System.IO.Stream stream = GetInputStream();
        if (stream == null && cachedStream != null)
        {
            stream = cachedStream;
        }

        if (stream == null && !string.IsNullOrEmpty(GetFilePath()))
        {
            // Create stream object
            CloseCachedStream();

            string filePath = GetFullPath(config);
            // Create file stream from GalnoRas.Signature.input

            var inputDataHandler = GetInputDataHandler(config);
            // The handler is given the path as stored, not the storage-resolved path, and its
            // stream is cached as returned.
            if (inputDataHandler != null)
                cachedStream = inputDataHandler.GetStream(GetFilePath());
            else
            {
                // The file is copied into memory so the file handle closes at the end of the using
                // block. Later calls reuse the copy until it is released.
                using (var inputStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    stream = new System.IO.MemoryStream();
                    StreamUtils.CopyStream(inputStream, stream);
                    cachedStream = stream;
                }
            }
            stream = cachedStream;
        }
        // Reset position to 0
        if (stream != null && stream.CanSeek)
            stream.Seek(0, System.IO.SeekOrigin.Begin);
        return stream;
    }

    /// <summary>
    /// Releases the cached stream
    /// </summary>
    internal virtual void ReleaseStream()
    {
        CloseCachedStream();
    }
    #endregion

    #region INTERFACE IDISPOSABLE

    /// <summary>
    /// Performs tasks associated with freeing, releasing, or resetting managed resources.
    /// </summary>
    public void Dispose()
    {
        // Disposing releases only the cached copy. A stream set through SetInputStream is left
        // open.
        Dispose2(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected virtual void Dispose2(bool disposing)
    {
        if (disposing)
            ReleaseStream();
    }
    #endregion
}
