using System.IO;
using Aspose;
using Aspose.Zip;
using Aspose.Zip.Tar;

/// <summary>
/// Archive document whose pages are the non-directory entries of a TAR archive. The wrapped archive
/// is released in Close.
/// </summary>
internal sealed class TarArchiveFile : StreamDocument3
{
    #region Fields

    private TarArchive tarArchive; 
    #endregion

    #region Constructors

    internal TarArchiveFile(Stream stream, string password)
        : base(stream, password)
    {
        this.SetArchive(new TarArchive(base.GetStream()));
        foreach (TarEntry entryData in this.GetArchive().Entries)
        {
            // Directory entries carry no content, so only file entries become pages.
            if (!entryData.IsDirectory)
            {
                IFileInfo fileEntry = new TarEntryItem(entryData);
                this.GetPages().Add(fileEntry);
            }
        }
    }

    
    /// <summary>
    /// Starts an empty archive that entries are then written into through Save.
    /// </summary>
    internal TarArchiveFile(string outputArchive)
    {
        this.SetArchive(new TarArchive());
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Add a file to archive
    /// </summary>
    /// <param name="entryPath">The entry path.</param>
    /// <param name="fileStream">The file stream.</param>
    public override void Save(string entryPath, System.IO.Stream fileStream)
    {
        this.GetArchive().CreateEntry(entryPath, fileStream);
    }

    /// <summary>
    /// Gets the Archive objects clone.
    /// </summary>
    /// <returns></returns>
    public override IDocumentWriter Fork()
    {
        // The fork is a new, empty archive. No entries from this archive are copied into it.
        var clone = new TarArchiveFile(this.GetFileName());

        return clone;
    }

    /// <summary>
    /// Save the archive content in a stream.
    /// </summary>
    /// <param name="outputStream">The destination stream.</param>
    public override void Save(System.IO.Stream outputStream)
    {
        this.GetArchive().Save(outputStream);
    }

    /// <summary>
    /// Disposes the resources used by archive object.
    /// </summary>
    public override void Close()
    {
        // The base part is closed first. The archive is then disposed and cleared, so a second
        // Close skips the disposal.
        base.Close();

        if (this.GetArchive() != null)
        {
            this.GetArchive().Dispose();
            this.SetArchive(null);
        }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Gets the archive hosting object.
    /// </summary>
    /// <returns>The archive hosting object.</returns>
    protected override object GetSourceCore()
    {
        return this.GetArchive();
    }
    #endregion

    #region Internal methods

    internal TarArchive GetArchive()
    {
        return this.tarArchive;
    }

    internal void SetArchive(TarArchive value)
    {
        this.tarArchive = value;
    }

    #endregion
}
