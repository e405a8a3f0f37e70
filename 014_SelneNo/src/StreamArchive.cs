using System.IO;
using SelneNo;

/// <summary>
/// Wraps an archive read from a stream and gives access to its named entries.
/// </summary>
internal sealed class StreamArchive : DisposableObject
{
    /// <summary>
    /// The archive reader.
    /// </summary>
    private readonly ArchiveReader2 reader;

    /// <summary>
    /// True if the archive was loaded.
    /// </summary>
    private bool isLoaded;

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamArchive"/> class.
    /// </summary>
    /// <param name="stream">
    /// The stream.
    /// </param>
    public StreamArchive(Stream stream)
    {
        // Only a stream accepted by this check is read; otherwise the reader stays null and
        // IsLoaded returns false.
        if (ArchiveReader2.btjr(stream, false))
        {
            // Rewound so that reading starts at the first byte, wherever the check left the
            // position.
            stream.Position = 0;
            this.reader = ArchiveReader2.btjg(stream);
            this.SetLoaded(true);
        }
    }

    /// <summary>
    /// Gets a value indicating whether the archive was loaded.
    /// </summary>
    public bool IsLoaded()
    {
        return this.isLoaded;
    }

    private void SetLoaded(bool value)
    {
        this.isLoaded = value;
    }

    /// <summary>
    /// Checks whether the entry exists.
    /// </summary>
    /// <param name="resourceName">The resource name.</param>
    /// <returns>True if exists.</returns>
    public bool ContainsEntry(string resourceName)
    {
        foreach (var item in this.reader.btgz())
        {
            // Names match ignoring surrounding spaces and letter case; ToLower follows the current
            // culture.
            if (resourceName.Trim().ToLower() == item.bcyz().Trim().ToLower())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the entry stream.
    /// </summary>
    /// <param name="resourceName">The resource name.</param>
    /// <returns>The entry stream.</returns>
    public MemoryStream ReadEntry(string resourceName)
    {
        ArchiveEntry resource = this.reader[resourceName];
        // The entry's size is used as the initial capacity.
        var stream = new MemoryStream((int)resource.bczo());
        resource.bdaz(stream);
        // Rewound so the caller reads the entry from its first byte.
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// Releases managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Dispose managed resources.
        if (this.reader != null)
        {
            // The reader is null when the constructor rejected the stream.
            this.reader.Dispose();
        }
    }
}
