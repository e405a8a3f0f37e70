/*
 * Treats an Lzip archive as a document container with exactly one entry, the archive itself.
 * Saving an entry replaces the archive's source stream, and saving the container writes the
 * archive out. Close disposes the archive and clears it.
 */
using System.IO;
using Aspose.Zip.Lzip;

internal sealed class LzipContainer : StreamDocument3
{
    private LzipArchive _lzipArchive;

    /// <summary>
    /// The whole archive read from the stream is exposed as a single page entry.
    /// </summary>
    internal LzipContainer(Stream stream, string extension) : base(stream, extension)
    {
        SetArchive(new LzipArchive(stream));
        var item = new ArchiveEntry2(Archive());
        GetPages().Add(item);
    }

    /// <summary>
    /// The path is not used; this builds an empty archive that waits for Save to supply its source.
    /// </summary>
    internal LzipContainer(string path)
    {
        SetArchive(new LzipArchive());
    }

    /// <summary>
    /// The entry path is ignored, since an Lzip archive holds only one stream.
    /// </summary>
    public override void Save(string entryPath, Stream documentStream)
    {
        Archive().SetSource(documentStream);
    }

    /// <summary>
    /// The fork takes only the file name and starts with an empty archive, not a copy of this one's
    /// content.
    /// </summary>
    public override IDocumentWriter Fork()
    {
        var newArchive = new LzipContainer(GetFileName());
        return newArchive;
    }

    public override void Save(Stream stream)
    {
        Archive().Save(stream);
    }

    public override void Close()
    {
        base.Close();

        // The archive is cleared after disposal, so a second Close does nothing.
        if (Archive() != null)
        {
            Archive().Dispose();
            SetArchive(null);
        }
    }

    protected override object GetSourceCore()
    {
        return Archive();
    }

    internal LzipArchive Archive()
    {
        return this._lzipArchive;
    }

    internal void SetArchive(LzipArchive value)
    {
        this._lzipArchive = value;
    }
}
