/*
 * Adapts a System.IO.FileInfo to the FileSource abstraction. The getters forward to FileInfo
 * properties. The open methods wrap the FileStream that FileInfo opens, in a PassThroughStream or,
 * for OpenFileHandle, a ForwardingWriteStream.
 */
using System;
using System.IO;

internal sealed class FileInfoWrapper : FileSource
{
    private readonly FileInfo fileInfo;

    public FileInfoWrapper(FileInfo fileInfo)
    {
        this.fileInfo = fileInfo;
    }

    /// <summary>
    /// FileInfo caches Exists and Length from their first read until Refresh, so these can lag
    /// behind later changes to the file.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override bool GetExists()
    {
        return fileInfo.Exists;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetExtension()
    {
        return fileInfo.Extension;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetFullName()
    {
        return fileInfo.FullName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override DateTime GetLastWriteTime()
    {
        return fileInfo.LastWriteTime;
    }

    /// <summary>
    /// FileInfo.Name includes the extension.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetBaseName()
    {
        return fileInfo.Name;
    }

    /// <summary>
    /// FileInfo.Length throws FileNotFoundException when the file does not exist.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override long GetLength()
    {
        return fileInfo.Length;
    }

    public override PassThroughStream OpenRead()
    {
        return new PassThroughStream(fileInfo.OpenRead());
    }

    public override PassThroughStream OpenFile(FileMode mode, FileAccess access)
    {
        return new PassThroughStream(fileInfo.Open(mode, access));
    }

    public override PassThroughStream OpenFileShared(FileMode mode, FileAccess access, FileShare share)
    {
        return new PassThroughStream(fileInfo.Open(mode, access, share));
    }

    public override ForwardingWriteStream OpenFileHandle(FileMode mode, FileAccess access)
    {
        return new ForwardingWriteStream(fileInfo.Open(mode, access));
    }
}
