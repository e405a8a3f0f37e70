/*
 * Abstract file entry that reports its path, directory, name, length, last-modified time and
 * read-only state. It opens the file as a StreamSource in three ways, the last with an added
 * FileShare setting, or as a BufferedCopyStream.
 */
using System;
using System.IO;

internal abstract class FileEntry2
{
    public abstract bool GetIsReadOnly();

    public abstract string GetFullPath();

    public abstract string GetDirectoryName();

    public abstract DateTime GetLastModified();

    public abstract string GetName();

    public abstract long GetLength();

    public abstract StreamSource OpenRead();

    public abstract StreamSource Open(FileMode mode, FileAccess access);

    /// <summary>
    /// Same as Open apart from the FileShare argument, which sets what concurrent access other
    /// openers may have.
    /// </summary>
    public abstract StreamSource OpenShared(FileMode mode, FileAccess access, FileShare share);

    public abstract BufferedCopyStream OpenFileInfo(FileMode mode, FileAccess access);
}
