/*
 * Builds a flat listing of an archive's entries and expands any entry that is itself an archive
 * into the same list. OpenArchive opens a stream through the library's factory, and ListEntries
 * then switches on the archive's runtime type, because each format exposes names, sizes and times
 * differently. Every entry goes through GetFileEntry, which may extract it into memory, probe it,
 * open it and call ListEntries again on the result. Each nesting level therefore adds one level of
 * recursion, and all of them append to one shared results list. GetFileType maps an opened archive
 * back to the viewer's FileType.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Viewer;
using Zip = Aspose.Zip;
using ArchiveFormat = Aspose.Zip.ArchiveInfo.ArchiveFormat;

internal static class ArchiveFileReader
{
    /// <summary>
    /// Extensions that make GetFileEntry probe an entry's content as a possible nested archive. The
    /// comparer ignores case, so "X" and "x" hit the same key. Several keys share one format value.
    /// Only the keys are read in this file; the mapped formats are never looked up here.
    /// </summary>
    internal static readonly Dictionary<string, ArchiveFormat>
        ExtensionFormatMap = new Dictionary<string, ArchiveFormat>(System.StringComparer.OrdinalIgnoreCase)
        {
            { StringTable.Lookup(678470939), (ArchiveFormat)1 },
            { StringTable.Lookup(678471013), (ArchiveFormat)2 },
            { StringTable.Lookup(678470984), (ArchiveFormat)3 },
            { StringTable.Lookup(678470929), (ArchiveFormat)12 },
            { StringTable.Lookup(678470883), (ArchiveFormat)18 },
            { StringTable.Lookup(678662546), (ArchiveFormat)4 },
            { StringTable.Lookup(678471023), (ArchiveFormat)4 },
            { StringTable.Lookup(678470825), (ArchiveFormat)6 },
            { StringTable.Lookup(678470903), (ArchiveFormat)19 },
            { StringTable.Lookup(678662638), (ArchiveFormat)19 },
            { StringTable.Lookup(678470784), (ArchiveFormat)5 },
            { StringTable.Lookup(678470822), (ArchiveFormat)15 },
            { StringTable.Lookup(678470845), (ArchiveFormat)15 },
            { StringTable.Lookup(678470865), (ArchiveFormat)17 },
            { StringTable.Lookup(678470703), (ArchiveFormat)17 },
            { StringTable.Lookup(678471027), (ArchiveFormat)7 },
            { StringTable.Lookup(678470924), (ArchiveFormat)7 },
            { StringTable.Lookup(678470875), (ArchiveFormat)7 },
        };

    /// <summary>
    /// Tests the runtime type of the archive in a fixed order and returns the first match. The
    /// result's Extension is used by GetFileEntry to build the path of a nested archive.
    /// </summary>
    internal static FileType GetFileType(Zip.IArchive archive)
    {
        if (archive is Zip.Archive)
        {
            return FileType.ZIP;
        }
        if (archive is Zip.SevenZip.SevenZipArchive)
        {
            return FileType.SevenZip;
        }
        if (archive is Zip.Rar.RarArchive)
        {
            return FileType.RAR;
        }
        if (archive is Zip.Tar.TarArchive)
        {
            return FileType.TAR;
        }
        if (archive is Zip.Iso.IsoArchive)
        {
            return FileType.Iso;
        }
        if (archive is Zip.Bzip2.Bzip2Archive)
        {
            return FileType.BZ2;
        }
        if (archive is Zip.Cpio.CpioArchive)
        {
            return FileType.CPIO;
        }
        if (archive is Zip.Lha.LhaArchive)
        {
            return FileType.Lha;
        }
        if (archive is Zip.Cab.CabArchive)
        {
            return FileType.Cab;
        }
        if (archive is Zip.Xz.XzArchive)
        {
            return FileType.XZ;
        }
        if (archive is Zip.Gzip.GzipArchive)
        {
            return FileType.GZIP;
        }
        if (archive is Zip.Zstandard.ZstandardArchive)
        {
            return FileType.Zstandard;
        }

        // Any archive class not tested above falls through to Unknown.
        return FileType.Unknown;
    }

    /// <summary>
    /// The af argument is used only in the error text. The format is detected by the factory itself
    /// from the stream and filePath. filePath may be null, as it is for nested archives.
    /// </summary>
    internal static Zip.IArchive OpenArchive(Stream sourceStream, string filePath, ArchiveFormat af)
    {
        // The position is saved so that a failed open leaves the stream where the caller had it,
        // and the caller can still read or probe it.
        var originalStreamPosition = sourceStream.Position;
        Zip.IArchive result;

        try
        {
            result = Zip.ArchiveFactory.GetArchive(sourceStream, filePath);
        }
        catch (System.Exception ex)
        {
            // The position is restored before rethrowing, so callers see the stream unchanged
            // after any failure.
            sourceStream.Position = originalStreamPosition;
            // Every failure, whatever its type, becomes NotSupportedException. The message keeps
            // the original exception's type name and message.
            throw new System.NotSupportedException($"Failed to open archive instance. Detected format: '{af}'. Exception: '{ex.GetType().Name} - {ex.Message}'");
        }

        // Runs only after a successful open, so a failed archive is never initialized.
        ResourceBootstrap.Initialize(result, true, string.Empty);

        return result;
    }

    /// <summary>
    /// inFile is the path prefix under which every entry is placed; it is empty-equivalent at top
    /// level and the nested archive's path on recursion. Any archive type not matched below throws
    /// NotSupportedException.
    /// </summary>
    internal static List<ArchiveEntry2> ListEntries(Zip.IArchive archive, HierarchyName inFile, bool flattenHierarchy)
    {
        List<ArchiveEntry2> results;
        switch (archive)
        {
            case Zip.Archive a:
            {
                var entries = a.Entries;
                // The capacity is only a hint. GetFileEntry can add many entries per item when an
                // item is a nested archive.
                results = new List<ArchiveEntry2>(entries.Count);
                foreach (var archiveEntry in entries)
                {
                    // The entry's own directory flag is passed through, so directories are never
                    // probed as archives unless their names are absolute.
                    var fileDescription = new HierarchyName(archiveEntry.Name, archiveEntry.IsDirectory);
                    GetFileEntry(archiveEntry, fileDescription, archiveEntry.UncompressedSize,
                        archiveEntry.ModificationTime, flattenHierarchy, inFile, results);
                }

                break;
            }
            case Zip.SevenZip.SevenZipArchive a:
            {
                var entries = a.Entries;
                results = new List<ArchiveEntry2>(entries.Count);
                foreach (var archiveEntry in entries)
                {
                    var fileDescription = new HierarchyName(archiveEntry.Name, archiveEntry.IsDirectory);
                    GetFileEntry(archiveEntry, fileDescription, archiveEntry.UncompressedSize,
                        archiveEntry.ModificationTime, flattenHierarchy, inFile, results);
                }

                break;
            }
            case Zip.Iso.IsoArchive a:
            {
                var entries = a.Entries;
                results = new List<ArchiveEntry2>(entries.Count);
                foreach (var archiveEntry in entries)
                {
                    var fileDescription = new HierarchyName(archiveEntry.Name, archiveEntry.IsDirectory);
                    // A missing ISO length is reported as size 0 rather than failing.
                    GetFileEntry(archiveEntry, fileDescription, (ulong)(archiveEntry.Length ?? 0),
                        archiveEntry.ModificationTime, flattenHierarchy, inFile, results);
                }

                break;
            }
            case Zip.Rar.RarArchive a:
            {
                var entries = a.Entries;
                results = new List<ArchiveEntry2>(entries.Count);
                foreach (var archiveEntry in entries)
                {
                    var fileDescription = new HierarchyName(archiveEntry.Name, archiveEntry.IsDirectory);
                    GetFileEntry(archiveEntry, fileDescription, archiveEntry.UncompressedSize,
                        archiveEntry.ModificationTime, flattenHierarchy, inFile, results);
                }

                break;
            }
            case Zip.Tar.TarArchive a:
            {
                var entries = a.Entries;
                results = new List<ArchiveEntry2>(entries.Count);
                foreach (var archiveEntry in entries)
                {
                    var fileDescription = new HierarchyName(archiveEntry.Name, archiveEntry.IsDirectory);
                    GetFileEntry(archiveEntry, fileDescription, (ulong)archiveEntry.Length, archiveEntry.ModificationTime,
                        flattenHierarchy, inFile, results);
                }

                break;
            }
            case Zip.Cpio.CpioArchive a:
            {
                var entries = a.Entries;
                results = new List<ArchiveEntry2>(entries.Count);
                foreach (var archiveEntry in entries)
                {
                    var fileDescription = new HierarchyName(archiveEntry.Name, archiveEntry.IsDirectory);
                    // CPIO is the only branch that passes a UTC write time instead of
                    // ModificationTime.
                    GetFileEntry(archiveEntry, fileDescription, (ulong)archiveEntry.Length,
                        archiveEntry.LastWriteTimeUtc, flattenHierarchy, inFile, results);
                }

                break;
            }
            case Zip.Lha.LhaArchive a:
            {
                var entries = a.Entries;
                results = new List<ArchiveEntry2>(entries.Count);
                foreach (var archiveEntry in entries)
                {
                    string pathAndName;
                    // Skips the LHA root entry whose Name and Path are both "./" followed by the
                    // platform separator, so no empty root folder is listed.
                    if (archiveEntry.IsDirectory && archiveEntry.Name.Equals(archiveEntry.Path) &&
                        archiveEntry.Name.Equals($"./{Path.DirectorySeparatorChar}"))
                    {
                        continue;
                    }

                    // A file whose Name equals its Path sits at the archive root, so only the
                    // decoded name is needed.
                    if (!archiveEntry.IsDirectory && string.Equals(archiveEntry.Name, archiveEntry.Path))
                    {
                        pathAndName = PathChecks.DecodeName(archiveEntry.Name);
                    }
                    else if (archiveEntry.IsDirectory)
                    {
                        // Directories use Path as stored, without decoding.
                        pathAndName = archiveEntry.Path;
                    }
                    else
                    {
                        // Keeps the directory part of Path and swaps in the decoded file name. For
                        // example, a Path of docs, separator, x gives dir docs, and the result is
                        // docs combined with the decoded Name.
                        var dir = Path.GetDirectoryName(archiveEntry.Path);
                        var name = PathChecks.DecodeName(archiveEntry.Name);
                        pathAndName = Path.Combine(dir, name);
                    }

                    // LHA, CAB and WIM names are split on backslash. The other formats use the
                    // HierarchyName default.
                    var fileDescription = new HierarchyName(pathAndName, archiveEntry.IsDirectory, '\\');
                    GetFileEntry(archiveEntry, fileDescription, (ulong)(archiveEntry.Length ?? 0), archiveEntry.ModificationTime,
                        flattenHierarchy, inFile, results);
                }

                break;
            }
            case Zip.Cab.CabArchive a:
            {
                var entries = a.Entries;
                results = new List<ArchiveEntry2>(entries.Count);
                foreach (var archiveEntry in entries)
                {
                    // CAB entries are always listed as files. Folders appear only as path segments
                    // inside the names.
                    var folder = new HierarchyName(archiveEntry.Name, false, '\\');
                    GetFileEntry(
                        archiveEntry,
                        folder,
                        (ulong)archiveEntry.Length,
                        archiveEntry.ModificationTime,
                        flattenHierarchy,
                        inFile,
                        results);
                }

                break;
            }
            case Zip.Wim.WimArchive wim:
            {
                results = new List<ArchiveEntry2>();
                // Entries from every WIM image are merged into one list with no image-level
                // grouping, so equal paths from two images both appear.
                foreach (var a in wim.Images)
                {
                    foreach (var archiveEntry in a.AllEntries)
                    {
                        if (archiveEntry is Zip.Wim.WimDirectoryEntry dirEntry)
                        {
                            var folder = new HierarchyName(dirEntry.FullPath, true, '\\');
                            // Directory entries pass no source entry and size 0. Their data is
                            // never extracted.
                            GetFileEntry(null, folder, 0ul, dirEntry.ModificationTime, flattenHierarchy, inFile, results);
                        }
                        else if (archiveEntry is Zip.Wim.WimFileEntry fileEntry)
                        {
                            var folder = new HierarchyName(fileEntry.FullPath, false, '\\');
                            GetFileEntry(fileEntry, folder, (ulong)fileEntry.Length, fileEntry.ModificationTime,
                                flattenHierarchy, inFile, results);
                        }
                    }
                }

                break;
            }
            case Zip.Zstandard.ZstandardArchive zstd:
            {
                // Single-stream compressors have no entry table. The whole payload is decompressed
                // into memory and presented as one entry, so memory use equals the uncompressed
                // size.
                var outStream = new MemoryStream();
                zstd.Extract(outStream);
                // Extract leaves the stream at its end; rewinding lets the entry's later Extract
                // read from byte 0.
                outStream.Position = 0;
                const string name = "archive.zstd";
                var zstdAsEntry = new MemoryArchiveEntry(name, (ulong)outStream.Length, outStream);
                results = new List<ArchiveEntry2>(1);
                var description = new HierarchyName(name, false);
                // These formats supply no entry time here, so DateTime.MinValue is used.
                GetFileEntry(zstdAsEntry, description, (ulong)zstdAsEntry.Length, System.DateTime.MinValue,
                    flattenHierarchy, inFile, results);
                break;
            }
            case Zip.Bzip2.Bzip2Archive bzip2:
            {
                var outStream = new MemoryStream();
                bzip2.Extract(outStream);
                outStream.Position = 0;
                // An extensionless name makes GetFileEntry probe the payload. For a tar packed
                // with xz, the inner TAR is detected and its entries are listed as well.
                const string name = "archive-bzip2"; //NOT a recognized file type, no extension
                var bzip2AsEntry = new MemoryArchiveEntry(name, (ulong)outStream.Length, outStream);
                results = new List<ArchiveEntry2>(1);
                var description = new HierarchyName(name, false);
                GetFileEntry(bzip2AsEntry, description, (ulong)bzip2AsEntry.Length, System.DateTime.MinValue,
                    flattenHierarchy, inFile, results);
                break;
            }
            case Zip.Gzip.GzipArchive gzip:
            {
                var outStream = new MemoryStream();
                gzip.Extract(outStream);
                outStream.Position = 0;
                // The name stored in the gzip header is used when present; a blank or whitespace
                // name falls back to the fixed name.
                var name = string.IsNullOrWhiteSpace(gzip.Name) ? "archive-gz" : gzip.Name;
                var gzipAsEntry = new MemoryArchiveEntry(name, (ulong)outStream.Length, outStream);
                results = new List<ArchiveEntry2>(1);
                var description = new HierarchyName(name, false);
                GetFileEntry(gzipAsEntry, description, (ulong)gzipAsEntry.Length, System.DateTime.MinValue,
                    flattenHierarchy, inFile, results);
                break;
            }
            case Zip.Xz.XzArchive xz:
            {
                var outStream = new MemoryStream();
                xz.Extract(outStream);
                outStream.Position = 0;
                const string name = "archive-xz"; //NOT a recognized file type, no extension
                var xzAsEntry = new MemoryArchiveEntry(name, (ulong)outStream.Length, outStream);
                results = new List<ArchiveEntry2>(1);
                var description = new HierarchyName(name, false);
                GetFileEntry(xzAsEntry, description, (ulong)xzAsEntry.Length, System.DateTime.MinValue,
                    flattenHierarchy, inFile, results);
                break;
            }
            default:
            {
                // Formats without a case here throw NotSupportedException with no message.
                throw new System.NotSupportedException();
            }
        }

        return results;
    }

    /// <summary>
    /// Appends one entry for the item, plus, if the item's content is a readable archive, an entry
    /// for that archive and all its entries. The source entry is stored in the result only when
    /// flattenHierarchy is true; otherwise null is stored.
    /// </summary>
    private static void GetFileEntry(Zip.IArchiveFileEntry archiveEntry, HierarchyName file, ulong entryUncompressedSize, System.DateTime entryModificationTime,
        bool flattenHierarchy, HierarchyName inFile, List<ArchiveEntry2> results)
    {
        // The item's path is placed under the enclosing archive's path so nested entries keep
        // their full location.
        var file1 = HierarchyName.Combine(inFile, file);

        // Absolute names are listed as plain files and are never extracted or probed.
        if (file.IsAbsolute())
        {
            var fe = new ArchiveEntry2(file1, entryUncompressedSize, entryModificationTime,
                flattenHierarchy ? archiveEntry : null, ArchiveFormat.Unknown);
            results.Add(fe);
            return;
        }

        // Only the last segment is examined, and surrounding dots are trimmed. For "a/b.tar",
        // "tar" is looked up in the map. "a/README" gives an empty string, which also triggers
        // probing.
        var fileExtension = System.IO.Path.GetExtension(file.GetLastSegment()).Trim('.');
        // Entries with a non-empty extension that is not in the map skip extraction entirely and
        // go to the plain-file branch below.
        if (string.IsNullOrWhiteSpace(fileExtension) || ExtensionFormatMap.ContainsKey(fileExtension))
        {
            var memStream = new MemoryStream();
            // The whole entry is decompressed into memory before probing, so a large extensionless
            // entry costs its full size even if it turns out not to be an archive.
            archiveEntry.Extract(memStream);
            memStream.Position = 0;

            // Detects the format from the content, not from the name.
            var archiveInfo = Zip.ArchiveInfo.ArchiveInstanceInfo.GetArchiveInstanceInfo(memStream);
            // Unrecognized content, an Unknown format or encrypted file names all fall back to a
            // plain-file entry, and the buffer is released at once.
            if (archiveInfo == null || archiveInfo.FormatInfo.Format == ArchiveFormat.Unknown || archiveInfo.AreFileNamesEncrypted)
            {
                memStream.Dispose();
                memStream = null;
                var asFile = new ArchiveEntry2(file1, entryUncompressedSize, entryModificationTime,
                    flattenHierarchy ? archiveEntry : null, ArchiveFormat.Unknown);
                results.Add(asFile);
            }
            else
            {
                // The probe may have moved the position, so the stream is rewound before opening.
                memStream.Position = 0;
                // A failure here propagates as NotSupportedException out of this call and out of
                // every ListEntries call above it. On success the buffer stays alive, because the
                // opened archive reads its entries from it.
                var archive = OpenArchive(memStream, null, archiveInfo.FormatInfo.Format);
                var fileType = GetFileType(archive);
                // This path is both the nested archive's own listing path and the prefix passed to
                // its children below.
                var file2 = file1.WithSegment(fileType.Extension).GetParent();
                // The nested archive is listed first as an entry carrying its detected format, so
                // it comes before its contents.
                var fileAsArchive = new ArchiveEntry2(file2, entryUncompressedSize, entryModificationTime,
                    flattenHierarchy ? archiveEntry : null, archiveInfo.FormatInfo.Format);
                results.Add(fileAsArchive);
                // The recursion ends when no more extracted entry is detected as an archive.
                var subEntries = ListEntries(archive, file2, flattenHierarchy);
                results.AddRange(subEntries);
            }
        }
        else
        {
            // Same shape as the other plain-file entries: no detected format.
            var fe = new ArchiveEntry2(file1, entryUncompressedSize, entryModificationTime,
                flattenHierarchy ? archiveEntry : null, ArchiveFormat.Unknown);
            results.Add(fe);
        }
    }

    /// <summary>
    /// Orders a directory before a file regardless of name. Only when both flags match are the
    /// names compared.
    /// </summary>
    private static int Compare(string x, bool xd, string y, bool yd)
    {
        if (xd && !yd)
        {
            //first directory
            return -1;
        }

        if (!xd && yd)
        {
            //next directory
            return 1;
        }

        // Ties between two directories or two files are broken by natural string order of the
        // names.
        return NaturalStringComparer.CompareNatural(x, y);
    }
}
