/*
 * Opens an archive stream with an ArchiveFactory call chosen by file type, then turns the opened
 * archive into a flat, sorted list of entry descriptions. OpenArchive feeds GetEntries, and
 * GetEntries feeds ToListItems. Multi-file formats expose their own entry lists. Single-stream
 * compressors (Zstandard, Bzip2, Gzip, Xz) are first decompressed into memory by
 * ExtractSingleContent, which returns either the tar entries inside or one synthetic in-memory
 * entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Zip;
using Aspose.Zip.Bzip2;
using Aspose.Zip.Cpio;
using Aspose.Zip.Gzip;
using Aspose.Zip.Iso;
using Aspose.Zip.Rar;
using Aspose.Zip.SevenZip;
using Aspose.Zip.Tar;
using Aspose.Zip.Xz;
using Aspose.Zip.Zstandard;
using GalnoRas.Viewer;

internal static class ArchiveHelper
{
    /// <summary>
    /// Only the ZIP, SevenZip and RAR branches pass the password; every other format ignores it.
    /// The tar-wrapped variants (TARXZ, TARGZ, TarZst and their short forms) open with the same
    /// call as their plain compressor, so the inner tar is only found later by
    /// ExtractSingleContent.
    /// </summary>
    internal static IArchive OpenArchive(Stream s, FileType fileType, string password)
    {
        if (fileType == FileType.ZIP)
            return ArchiveFactory.btqo(s, password);
        if (fileType == FileType.SevenZip)
            return ArchiveFactory.btqq(s, password);
        if (fileType == FileType.RAR)
            return ArchiveFactory.btqp(s, password);
        if (fileType == FileType.TAR)
            return ArchiveFactory.btqq(s);
        if (fileType == FileType.Iso)
            return ArchiveFactory.btqt(s);
        if (fileType == FileType.BZ2)
            return ArchiveFactory.btqo(s);
        if (fileType == FileType.CPIO)
            return ArchiveFactory.btqs(s);
        if (fileType == FileType.XZ || fileType == FileType.TARXZ || fileType == FileType.TXZ)
            return ArchiveFactory.btqr(s);
        if (fileType == FileType.GZ || fileType == FileType.GZIP || fileType == FileType.TARGZ ||
            fileType == FileType.TGZ)
            return ArchiveFactory.btqp(s);
        if (fileType == FileType.Zstandard || fileType == FileType.TarZst || fileType == FileType.Tzst)
            return ArchiveFactory.btqu(s);

        // Any file type not matched above ends here, including a type that has no branch at all.
        throw new NotImplementedException($"Specified archive format '{fileType.FileFormat}' currently is not " +
            "supported");
    }

    /// <summary>
    /// Each branch tests a concrete archive class and returns its own Entries list unchanged, typed
    /// as the shared read-only entry list. The first match wins, and an unknown archive class
    /// throws instead of returning an empty list.
    /// </summary>
    internal static IReadOnlyList<IArchiveFileEntry> GetEntries(IArchive archive)
    {
        if (archive is null)
            throw new ArgumentNullException("archive");

        if (archive is Archive zipArchive)
            return zipArchive.Entries;

        if (archive is IsoArchive isoArchive)
            return isoArchive.Entries;

        if (archive is SevenZipArchive sevenZipArchive)
            return sevenZipArchive.Entries;

        if (archive is TarArchive tarArchive)
            return tarArchive.Entries;

        if (archive is RarArchive rarArchive)
            return rarArchive.Entries;

        if (archive is CpioArchive cpioArchive)
            return cpioArchive.Entries;

        // These formats hold one compressed stream rather than named entries, so an entry list has
        // to be built from the decompressed bytes.
        if (archive is ZstandardArchive || archive is Bzip2Archive || archive is GzipArchive ||
            archive is XzArchive)
            return ExtractSingleContent(archive);

        throw new NotImplementedException($"Specified archive format '{archive.GetType().Name}' currently is " +
            "not supported");
    }

    /// <summary>
    /// Decompresses the whole stream into a MemoryStream, so the full uncompressed size is held in
    /// memory. Every path that returns without throwing gives the tar entries or exactly one
    /// MemoryArchiveEntry, which is the single-item shape that ToListItems expects.
    /// </summary>
    private static IReadOnlyList<IArchiveFileEntry> ExtractSingleContent(IArchive archive)
    {
        MemoryStream content = new MemoryStream();

        if (archive is ZstandardArchive zstandardArchive)
            zstandardArchive.Extract(content);
        else if (archive is Bzip2Archive bzip2Archive)
            bzip2Archive.Extract(content);
        else if (archive is GzipArchive gzipArchive)
        {
            gzipArchive.Extract(content);
            // A gzip stream that carries a non-blank stored name is returned as one entry under
            // that name, and the tar probe is skipped for it.
            if (!string.IsNullOrWhiteSpace(gzipArchive.Name))
            {
                content.Position = 0L;
                return new List<MemoryArchiveEntry>(1)
                {
                    new MemoryArchiveEntry(gzipArchive.Name, (ulong)content.Length, content)
                };
            }
        }
        else if (archive is XzArchive xzArchive)
            xzArchive.Extract(content);
        else
            throw new NotImplementedException($"Single-content archive format '{archive.GetType().Name}' currently " +
                "is not supported");

        // Extraction leaves the position at the end, so it is rewound before the tar parser reads
        // from the start.
        content.Position = 0;

        try
        {
            // Any exception from the tar parse is treated as "not a tar", including an empty
            // stream.
            return new TarArchive(content).Entries;
        }
        catch
        {
            // The input stream was empty or the data format not recognized

            content.Position = 0;

            // The stream is rewound again because the failed tar parse may have moved it.
            FileFormatDetector detector = new FileFormatDetector();
            // The entry name is built from the enum name in lower case: a detected value named Abc
            // gives "Document.abc".
            DocumentFormat2 format = detector.Detect(new StreamSource(content));
            if (format != DocumentFormat2.Undefined)
            {
                return new List<MemoryArchiveEntry>(1)
                {
                    new MemoryArchiveEntry("Document." + format.ToString().ToLowerInvariant(), (ulong)content.Length, content)
                };
            }
            return new List<MemoryArchiveEntry>(1)
                {
                    new MemoryArchiveEntry("(Unknown file format)", (ulong)content.Length, content)
                };
        }
    }

    /// <summary>
    /// Maps each entry kind onto a ZipEntryKey with name, size, time and a directory flag. Tar and
    /// ISO entries get DateTime.MinValue for the time, and a null ISO length becomes 0. When
    /// includeArchiveEntry is false, the key holds null in place of the source entry.
    /// </summary>
    internal static List<ZipEntryKey> ToListItems(IReadOnlyList<IArchiveFileEntry> entries, bool includeArchiveEntry)
    {
        if (entries is null)
            throw new ArgumentNullException("entries");

        List<ZipEntryKey> infos =
            new List<ZipEntryKey>(entries.Count);

        // These tests check the runtime type of the list through interface covariance, so a list
        // of a subtype also matches, and the first branch that matches is used.
        if (entries is IReadOnlyList<SevenZipArchiveEntry> szEntries)
            foreach (SevenZipArchiveEntry entry in szEntries)
            {
                infos.Add(new ZipEntryKey(entry.Name, entry.UncompressedSize, entry.ModificationTime, entry.IsDirectory, includeArchiveEntry ? entry : null));
            }
        else if (entries is IReadOnlyList<ArchiveEntry> zipEntries)
            foreach (ArchiveEntry entry in zipEntries)
            {
                infos.Add(new ZipEntryKey(entry.Name, entry.UncompressedSize, entry.ModificationTime, entry.IsDirectory, includeArchiveEntry ? entry : null));
            }
        else if (entries is IReadOnlyList<TarEntry> tarEntries)
            foreach (TarEntry entry in tarEntries)
                infos.Add(new ZipEntryKey(entry.Name, (ulong)entry.Length, DateTime.MinValue, entry.IsDirectory, includeArchiveEntry ? entry : null));
        else if (entries is IReadOnlyList<RarArchiveEntry> rarEntries)
            foreach (RarArchiveEntry entry in rarEntries)
                infos.Add(new ZipEntryKey(entry.Name, entry.UncompressedSize, entry.ModificationTime, entry.IsDirectory, includeArchiveEntry ? entry : null));
        else if (entries is IReadOnlyList<IsoEntry> isoEntries)
            foreach (IsoEntry entry in isoEntries)
                infos.Add(new ZipEntryKey(entry.Name, (ulong)entry.Length.GetValueOrDefault(), DateTime.MinValue, entry.IsDirectory, includeArchiveEntry ? entry : null));
        else if (entries is IReadOnlyList<CpioEntry> cpioEntries)
            foreach (CpioEntry entry in cpioEntries)
                infos.Add(new ZipEntryKey(entry.Name, (ulong)entry.Length, entry.LastWriteTimeUtc, entry.IsDirectory, includeArchiveEntry ? entry : null));
        else if (entries is IReadOnlyList<MemoryArchiveEntry> singleContentEntries)
        {
            // Only the first item is read, which matches the one-entry lists built by
            // ExtractSingleContent.
            MemoryArchiveEntry entry = singleContentEntries[0];
            infos.Add(new ZipEntryKey(entry.Name, (ulong)entry.Length.Value, DateTime.MinValue, false, includeArchiveEntry ? entry : null));
        }
        else
        {
            Type entryType = entries.GetType();

            throw new ArgumentException($"Specified list '{entryType.Name}' with archive entry " +
                $"'{entryType.GenericTypeArguments[0].FullName}' is not supported", "entries");
        }

        // Sort with no comparer uses ZipEntryKey's default comparer, so the final order depends on
        // how that type compares.
        infos.Sort();

        return infos;
    }
}

/// <summary>
/// Brackets the base traversal between EnterNode and LeaveNode, so the visitor is called for this
/// node before and after whatever the base implementation visits.
/// </summary>
internal sealed class ElementNode3 : NodeContainer
{
    public override void __n4147f3fc868007add1018fed(ElementVisitor2 visitor)
    {
        visitor.EnterNode(this);
        base.__n4147f3fc868007add1018fed(visitor);
        visitor.LeaveNode(this);
    }
}
