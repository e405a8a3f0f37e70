/*
 * Lets a FileInfo be passed wherever a FileSource is expected by wrapping it implicitly.
 */
using System.IO;

internal abstract class FileSource : FileStorageBase
{
    public static implicit operator FileSource(FileInfo file)
    {
        return new FileInfoWrapper(file);
    }
}
