using System.IO;

/// <summary>
/// Font data source backed by a file.
/// </summary>
internal sealed class FileStreamSource : FontDataSource
{
    private readonly string loadContent;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileStreamSource"/> class.
    /// </summary>
    /// <param name="value">The file path.</param>
    public FileStreamSource(string value)
    {
        loadContent = value;
    }

    /// <summary>
    /// Gets the file path.
    /// </summary>
    public string GetPath()
    {
        return loadContent;
    }
 
    /// <summary>
    /// Opens the file for reading.
    /// </summary>
    public override Stream OpenStream()
    {
        // FileShare.ReadWrite lets the file be opened while another handle is writing to it.
        return new FileStream(GetPath(), FileMode.Open, FileAccess.Read,
        FileShare.ReadWrite);
    }

    /// <summary>
    /// Gets the file size.
    /// </summary>
    [PortingFlag(false)]
    public override int GetLength()
    {
        // A missing or null path gives length 0 instead of throwing.
        if (!Exists())
        {
            return 0;
        }
        var info = new FileInfo(GetPath());
        // The cast to int gives wrong lengths for files of 2 GB or more.
        return (int)info.Length;
    }

    /// <summary>
    /// Gets whether the file exists.
    /// </summary>
    [PortingFlag(false)]
    public override bool Exists()
    {
        if (GetPath() == null)
        {
            return false;
        }
        return File.Exists(GetPath());
    }
}
