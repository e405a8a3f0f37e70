/*
 * Builds load options either straight from a file type or from a path, taking its extension with
 * Path.GetExtension and resolving it with FileType.FromExtension. The private constructor leaves
 * these two factories as the only way to create one.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;
using System.IO;

internal sealed class FileLoadOptions : LoadOptions
{
    private FileLoadOptions(FileType fileType) : base(fileType) { }

    public static FileLoadOptions FromFilePath(string filePath)
    {
        return FromFileType(FileType.FromExtension(Path.GetExtension(filePath)));
    }

    public static FileLoadOptions FromFileType(FileType fileType)
    {
        return new FileLoadOptions(fileType);
    }
}
