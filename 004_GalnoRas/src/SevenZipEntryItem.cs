/*
 * Presents a 7z archive entry through IFileInfo, reading name, time and sizes from the wrapped
 * entry and reporting an empty path.
 */
using System;
using System.IO;
using Aspose.Zip.SevenZip;

internal sealed class SevenZipEntryItem : IFileInfo
{
    private SevenZipArchiveEntry entry;

    internal SevenZipEntryItem(
        SevenZipArchiveEntry entry)
    {
        SetEntry(entry);
    }

    internal SevenZipArchiveEntry Entry()
    {
        return entry;
    }

    private void SetEntry(SevenZipArchiveEntry value)
    {
        entry = value;
    }

    public string FileName => Entry().Name;

    public string FilePath => string.Empty;

    public DateTime Modified => Entry().ModificationTime;

    public long Size => (long)Entry().UncompressedSize;

    public long PackedSize => (long)Entry().CompressedSize;

    public Stream OpenStream() => Entry().Open(null);

    /// <summary>
    /// Delete only drops the reference to the entry; afterwards Entry() returns null, so the
    /// properties and OpenStream must not be used.
    /// </summary>
    public void Delete()
    {
        if (this.Entry() != null)
        {
            this.SetEntry((SevenZipArchiveEntry)null);
        }
    }
}
