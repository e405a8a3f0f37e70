/*
 * Looks each key's djwa() up in the archive's cmmi() collection and returns that entry's enhn()
 * MemoryStream.
 */
using System.IO;

internal sealed class EntryStreamProvider : IStreamFactory2
{
    private readonly ArchiveBase archive;

    internal EntryStreamProvider(ArchiveBase archive)
    {
        this.archive = archive;
    }

    public MemoryStream CreateStream(EntryKey key)
    {
        return archive.cmmi()[key.djwa()].enhn();
    }
}
