/*
 * Serves a file on disk as a non-embedded resource named by its path. Every call to OpenStream,
 * GetSize or GetData goes back to the file system, with nothing cached.
 */
#pragma warning disable 1591

internal sealed class FileDataSource : IEmbeddedResource, INameProvider
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string fileName;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string mimeType;

    /// <summary>
    /// The one-argument form stores the file name as the mime type too.
    /// </summary>
    public FileDataSource(string fileName) : this(fileName, fileName)
    {
    }

    public FileDataSource(string fileName, string mimeType)
    {
        this.fileName = fileName;
        this.mimeType = mimeType;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return fileName;
    }

    public System.IO.Stream OpenStream()
    {
        return System.IO.File.OpenRead(GetName());
    }

    public int GetSize()
    {
        System.IO.FileInfo info = new System.IO.FileInfo(GetName());
        return (int)info.Length;
    }

    public string GetName2()
    {
        return fileName;
    }

    public string GetMimeType()
    {
        return mimeType;
    }

    public byte[] GetData()
    {
        // The stream is disposed after ReadAllBytes returns or throws.
        using (System.IO.Stream stream = OpenStream())
        {
            return StreamHelper2.ReadAllBytes(stream);
        }
    }

    public bool IsEmbedded
    {
        get { return false; }
    }
}
