/*
 * Exposes one file path as a readable source. OpenStream opens the file read-only, and GetLength
 * reports its size. GetLength first calls Exists, so a missing file or null path gives length 0
 * instead of an exception.
 */
using System.IO;

#pragma warning disable HAA0302 // Displayclass allocation for lambda expression
#pragma warning disable HAA0101 // Array allocation for params parameter
#pragma warning disable HAA0503 // Explicit new reference type allocation
#pragma warning disable HAA0502 // Explicit new reference type allocation
#pragma warning disable HAA0301 // Closure allocation source
#pragma warning disable HAA0401 // Possible allocation of reference type struct enumerator
#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
#pragma warning disable HAA0603 // Delegate allocation by converting method group to delegate type

internal sealed class FileSource : ChangeHandler
{
    private readonly string path;

    public FileSource(string filePath)
    {
        path = filePath;
    }

    public string Path()
    {
        return path;
    }

    public override Stream OpenStream()
    {
        // No existence check is made here. A missing file makes File.OpenRead throw
        // FileNotFoundException, and a null path throws ArgumentNullException.
        return File.OpenRead(Path());
    }

    [AutoporterFlagAttribute(false)]
    public override int GetLength()
    {
        if (!Exists()) {
            return 0;
        }
        var info = new FileInfo(Path());
        return (int)info.Length;
    }

    [AutoporterFlagAttribute(false)]
    public override bool Exists()
    {
        if (Path() == null) {
            return false;
        }
        return File.Exists(Path());
    }
}
