using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Zip.Cpio;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// CPIO archive document.
/// </summary>
internal sealed class CpioArchiveWriter : ArchiveDocumentBase<CpioArchive>, IStreamSet, IWritableConversion, IConvertibleDocument, IDisposable, IConvertTask
{
    /// <summary>
    /// Loads the archive from the content, or creates an empty one.
    /// </summary>
    public override void Dispose3()
    {
        // Only zero length selects a new empty archive. Any non-empty content goes to the loader,
        // whatever it holds.
        archive = Content.Length == 0 ? LoaderFactory2.CreateCpioArchive() : LoaderFactory2.LoadCpioArchive(Content);
    }

    /// <summary>
    /// Gets the CPIO document info.
    /// </summary>
    public override IDocumentInfo DocumentInfo
    {
        get
        {
            FileType fileType = FileType;
            return new CpioDocumentInfo(fileType, Length);
        }
    }

    /// <summary>
    /// The whole archive counts as a single page.
    /// </summary>
    public override int PageCount => 1;

    /// <summary>
    /// Returns the files in the archive.
    /// </summary>
    public IEnumerable<INamedStream> GetFiles()
    {
        var archive = GetArchive();

        foreach (var archiveEntry in archive.Entries)
        {
            // Directory entries are skipped, so only file entries are returned.
            if (archiveEntry.IsDirectory) { continue; }

            // Each file is extracted fully into memory when the enumeration reaches it.
            // Enumerating again extracts into new streams.
            var outputStream = new MemoryStream();
            archiveEntry.Extract(outputStream);
            // Rewound so the consumer reads the entry from its first byte.
            outputStream.Seek(0, SeekOrigin.Begin);
            yield return new NamedStreamEntry(archiveEntry.Name, outputStream);
        }
    }

    /// <summary>
    /// Adds a file to the archive.
    /// </summary>
    public void AddFile(string path, Stream file)
    {
        var archive = GetArchive();
        archive.CreateEntry(path, file);
    }
}
