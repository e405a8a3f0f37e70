/*
 * Abstract file source that reports its full and base names and opens itself as a read stream, a
 * stream with mode and access, a shared stream, or a handle-based write stream.
 */
using System.IO;

internal abstract class FileStorageBase
{
    public abstract string GetFullName();
    public abstract string GetBaseName();
    public abstract PassThroughStream OpenRead();
    public abstract PassThroughStream OpenFile(FileMode mode, FileAccess access);
    public abstract PassThroughStream OpenFileShared(FileMode mode, FileAccess access, FileShare share);
    public abstract ForwardingWriteStream OpenFileHandle(FileMode mode, FileAccess access);
}
