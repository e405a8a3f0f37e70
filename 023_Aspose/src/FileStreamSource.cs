/// <summary>
/// Wraps a file path as a source that opens the file for reading, reports its size and checks that
/// it exists.
/// </summary>
internal sealed class FileStreamSource : BaseMarker
{
    public FileStreamSource(string path)
    {
        this.path = path;
    }

    public string Path()
    {
        return path;
    }

    public override System.IO.Stream OpenStream()
    {
        return System.IO.File.OpenRead(Path());
    }

    public override int GetLength()
    {
        // A null path or a missing file reports length 0 instead of throwing.
        if (!Exists())
        {
            return 0;
        }
        System.IO.FileInfo info = new System.IO.FileInfo(Path());
        return (int)info.Length;
    }

    public override bool Exists()
    {
        if (Path() == null)
        {
            return false;
        }
        return System.IO.File.Exists(Path());
    }

    private readonly string path;
}
