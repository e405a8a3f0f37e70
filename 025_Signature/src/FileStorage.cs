using System;

/// <summary>
/// Describes a stored file
/// </summary>
internal abstract class FileStorage
{
    /// <summary>
    /// Returns the file path.
    /// </summary>
    public abstract String GetFilePath();

    /// <summary>
    /// Returns the directory.
    /// </summary>
    public abstract String GetDirectory();

    /// <summary>
    /// Opens the stream.
    /// </summary>
    public abstract ReadOnlyStream OpenStream();

    /// <summary>
    /// Opens file with specified file mode and file access.
    /// </summary>
    public abstract ReadOnlyStream OpenFile(System.IO.FileMode fileMode, System.IO.FileAccess fileAccess);

    /// <summary>
    /// Opens file with specified file mode, file access and file share.
    /// </summary>
    public abstract ReadOnlyStream OpenFileShared(System.IO.FileMode fileMode, System.IO.FileAccess fileAccess,
        System.IO.FileShare fileShare);

    /// <summary>
    /// Opens a writer with specified file mode and file access.
    /// </summary>
    public abstract BufferedStreamWriter OpenWriter(System.IO.FileMode fileMode, System.IO.FileAccess fileAccess);

    /// <summary>
    /// Whether the file exists.
    /// </summary>
    public abstract bool Exists { get; }

    /// <summary>
    /// The file's extension.
    /// </summary>
    public abstract String Extension { get; }

    /// <summary>
    /// When the file was last written.
    /// </summary>
    public abstract DateTime LastWriteTime { get; }

    /// <summary>
    /// The file's length in bytes.
    /// </summary>
    public abstract long Length { get; }
}
