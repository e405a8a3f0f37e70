/*
 * Loads a zipped package into ArchiveEntry items, assigns each one a content type, and writes
 * entries back out. Load runs in a fixed order: ReadEntries fills the entries, ReadNameMap parses
 * the content-type map entry, ApplyNameMap sets each type, and CompleteLoad finishes. When
 * skipImageData is set, image and audio streams are not kept, and size thresholds choose between
 * memory, temporary storage or the reader's own stream. WriteArchive turns part names back into
 * entry names.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads and writes a zipped document package together with its content-type map.
/// </summary>
internal sealed class PackageArchive : ArchiveBase
{
    private readonly bool skipImageData;
    private readonly EntryNameMapper nameMapper;
    private readonly ILogSink logSink;
    private readonly ExportOptions2 exportOptions;
    /// <summary>
    /// Only the comparer constructor sets level and nameMapper; loading constructors keep Normal
    /// and a null mapper.
    /// </summary>
    private readonly ArchiveLevel level = ArchiveLevel.Normal;

    public PackageArchive()
    {
    }

    public PackageArchive(IComparer<string> comparer, ArchiveLevel level, EntryNameMapper nameMapper)
        : base(comparer)
    {
        this.level = level;
        this.nameMapper = nameMapper;
    }

    public PackageArchive(string path)
    {
        // The file stream is opened read-only and disposed once loading ends, even if it fails;
        // the stream constructors leave disposal to the caller.
        Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
        try
        {
            Load(stream);
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    public PackageArchive(Stream stream)
        : this(stream, false, (ILogSink)null)
    {
    }

    public PackageArchive(Stream stream, bool skipImageData, ILogSink logSink)
        : this(stream, skipImageData, logSink, (ExportOptions2)null)
    {
    }

    public PackageArchive(Stream stream, bool skipImageData, ILogSink logSink, ExportOptions2 exportOptions)
    {
        this.logSink = logSink;
        this.skipImageData = skipImageData;
        this.exportOptions = exportOptions;
        Load(stream);
    }

    public override void WriteArchive(Stream stream)
    {
        PackageWriter2 writer = new PackageWriter2(stream, level, nameMapper);
        // Each stream is rewound and unwrapped before being read whole; Finish is called only
        // after every entry is added.
        foreach (ArchiveEntry entry in Entries())
        {
            // Entries that kept no stream have no data to write.
            if (entry.GetStream() == null)
            {
                continue;
            }

            entry.GetStream().Position = 0L;
            Stream content = PayloadCodec.UnwrapStream(entry.GetStream());
            writer.AddEntry(ToEntryName(entry.GetName()), StringHelper.ReadAll(content), entry.GetLastModified());
        }

        writer.Finish();
    }

    public void RemoveEmptyEntries()
    {
        // Matches are gathered first and removed in a second pass, so the collection is not
        // changed while it is being enumerated.
        List<ArchiveEntry> removed = new List<ArchiveEntry>();
        foreach (ArchiveEntry entry in Entries())
        {
            // The name compared here is the same lookup ReadNameMap uses to find the content-type
            // map.
            if (entry.GetContentType() == StringTable2.Lookup(-2076948572) || entry.GetName() == StringTable2.Lookup(-2076948806))
            {
                removed.Add(entry);
            }
        }

        foreach (ArchiveEntry entry in removed)
        {
            Entries().Remove(entry.GetName());
        }

        // Layout and fields are refreshed after removal, both with false.
        LayoutUpdater.Refresh(this, false);
        FieldUpdater.Update(this, false);
    }

    private void Load(Stream stream)
    {
        ReadEntries(stream);
        StringMap contentTypes = ReadNameMap();
        ApplyNameMap(contentTypes);
        CompleteLoad();
    }

    private void ReadEntries(Stream stream)
    {
        EntryStreamReader reader = new EntryStreamReader(stream);
        try
        {
            while (reader.MoveNext())
            {
                // The entry first gets the reader's info as content and is replaced by the stream
                // only when one is opened; if opening throws DocumentProcessingException, the
                // warning is logged with the entry name and the info content stays.
                ArchiveEntry entry = new ArchiveEntry(ToPartName(reader.CurrentName()), string.Empty);
                entry.SetContent(reader.CurrentInfo());
                Entries().Add(entry);
                if (!skipImageData || IsLoadable(entry))
                {
                    try
                    {
                        entry.SetContent(OpenEntryStream(reader, entry));
                    }
                    catch (DocumentProcessingException)
                    {
                        if (logSink != null)
                        {
                            logSink.EmitWithValue(LogLevel.Warning, LogCategory.General, StringTable2.Lookup(-2076934842), entry.GetName());
                        }
                    }
                }
            }
        }
        finally
        {
            ((IDisposable)reader).Dispose();
        }

        // Leaves the source stream at its end after all entries are read.
        stream.Position = stream.Length;
    }

    private Stream OpenEntryStream(EntryStreamReader reader, ArchiveEntry entry)
    {
        ImageFormat3 format = ControlKindTable.LookupCodeByAlternateName(entry.GetExtension());
        // PNG data over 1048576 bytes is read into a MemoryStream; media over 52428800 bytes goes
        // to a rewound temporary stream only when export options allow temp storage.
        if (format == ImageFormat3.Png && reader.CurrentLength() > 1048576L)
        {
            return new MemoryStream(reader.ReadCurrentBytes());
        }

        if (exportOptions != null && exportOptions.UseTempStorage() && format == ImageFormat3.Media && reader.CurrentLength() > 52428800L)
        {
            Stream temp = exportOptions.CreateTempStream();
            reader.CopyCurrentTo(temp);
            temp.Position = 0L;
            return temp;
        }

        return reader.OpenCurrent();
    }

    private static bool IsLoadable(ArchiveEntry entry)
    {
        ImageFormat3 format = ControlKindTable.LookupCodeByAlternateName(entry.GetExtension());
        // Returns false for the twelve listed image and audio formats, so Media and other kinds
        // are still loaded when image data is skipped.
        return format != ImageFormat3.Bmp && format != ImageFormat3.Png && format != ImageFormat3.Pict && format != ImageFormat3.Jpeg && format != ImageFormat3.WebP && format != ImageFormat3.Wmf && format != ImageFormat3.Gif && format != ImageFormat3.Svg && format != ImageFormat3.Tiff && format != ImageFormat3.Emf && format != ImageFormat3.Icon && format != ImageFormat3.Audio;
    }

    private StringMap ReadNameMap()
    {
        StringMap map = new StringMap(false);
        XmlReaderWrapper reader = new XmlReaderWrapper(GetEntry(StringTable2.Lookup(-2076948806)).GetStream());
        // Override children are keyed by one attribute and Default children by another, and both
        // share one content-type attribute; other children are skipped.
        while (reader.MoveToChild(StringTable2.Lookup(-2076948825)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076895688))
            {
                ReadOverride(reader, map);
            }
            else if (name == StringTable2.Lookup(-2076935901))
            {
                ReadDefault(reader, map);
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        return map;
    }

    private static void ReadOverride(XmlReaderWrapper reader, StringMap map)
    {
        string contentType = null;
        string key = null;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076935923))
            {
                key = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076935875))
            {
                contentType = reader.GetValue();
            }
        }

        // A pair is stored only when both values are valid, and a later duplicate key overwrites
        // an earlier one.
        if (StringHelper.IsValid(contentType) && StringHelper.IsValid(key))
        {
            map[key] = contentType;
        }
    }

    private static void ReadDefault(XmlReaderWrapper reader, StringMap map)
    {
        string contentType = null;
        string key = null;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076935844))
            {
                key = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076935875))
            {
                contentType = reader.GetValue();
            }
        }

        if (StringHelper.IsValid(contentType) && StringHelper.IsValid(key))
        {
            map[key] = contentType;
        }
    }

    private void ApplyNameMap(StringMap map)
    {
        foreach (ArchiveEntry entry in Entries())
        {
            // An exact part-name match wins over an extension match, and the result is set even
            // when neither lookup gives a valid type.
            string contentType = map[entry.GetName()];
            if (!StringHelper.IsValid(contentType))
            {
                contentType = map[entry.GetExtension()];
            }

            entry.SetContentType(contentType);
        }
    }

    private static string ToEntryName(string partName)
    {
        // Trims every leading slash, so "/a/b.xml" becomes "a/b.xml".
        return partName.TrimStart(new char[] { '/' });
    }

    private static string ToPartName(string entryName)
    {
        // Prepends a fixed prefix and turns backslashes into forward slashes.
        return StringTable2.Lookup(-2076934812) + entryName.Replace('\\', '/');
    }
}
