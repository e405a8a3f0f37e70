/*
 * Exposes a file on disk as a non-embedded resource: the path serves as its name, a second string
 * is returned as its type, and the contents are read on demand by opening the file each time.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class FileDataSource : IEmbeddedResource, INameProvider
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string fileName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string fileNameExtension;

    /// <summary>
    /// With one argument the same string serves as both path and type.
    /// </summary>
    public FileDataSource(string fileName) : this(fileName, fileName)
    {
    }

    public FileDataSource(string fileName, string fileNameExtension)
    {
        this.fileName = fileName;
        this.fileNameExtension = fileNameExtension;
    }

    [SpecialName]
    public string GetFilePath()
    {
        return fileName;
    }

    public Stream OpenStream()
    {
        return File.OpenRead(GetFilePath());
    }

    public int ResourceLength()
    {
        FileInfo fileInfo = new FileInfo(GetFilePath());
        // FileInfo.Length is a long; the cast to int keeps only the low bits for files over
        // int.MaxValue bytes in an unchecked context.
        return (int)fileInfo.Length;
    }

    public string ResourceName()
    {
        return fileName;
    }

    public string ResourceType()
    {
        return fileNameExtension;
    }

    public byte[] ResourceBytes()
    {
        byte[] numArray;
        // The using block disposes the stream even when reading throws.
        using (Stream stream = OpenStream())
        {
            numArray = StreamUtil.ReadAllBytes(stream);
        }
        return numArray;
    }

    public bool IsEmbedded
    {
        get
        {
            return false;
        }
    }
}
