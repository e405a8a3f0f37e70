/*
 * Holds the entries of a compressed archive in memory and writes them back out. Loading reads each
 * archive entry into an entry object named by ToPartName, attaching data to every entry or only to
 * regular parts. It then parses a fixed entry, looked up by a StringTable name, into a map of
 * content types and gives each entry a type by its name or, failing that, by its extension. SaveTo
 * writes every entry that holds a stream through an ArchiveWriter with the configured compression
 * level and method. RemoveMarkedEntries drops entries matching a fixed content type or name and
 * then runs two exporters over the archive.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ResourceArchive : AssemblyModel
{
    private readonly bool readRegularPartsOnly;

    private readonly CompressionMethod compressionMethod;

    private readonly IWarningSink warningSink;

    private readonly TempFileStore tempFileStore;

    /// <summary>
    /// Normal unless the comparer constructor sets it; the loading constructors keep Normal and the
    /// default compressionMethod.
    /// </summary>
    private readonly CompressionLevel3 compressionLevel = CompressionLevel3.Normal;

    public ResourceArchive() : base()
    {
    }

    public ResourceArchive(System.Collections.Generic.IComparer<string> comparer, CompressionLevel3 level, CompressionMethod method) : base(comparer)
    {
        compressionLevel = level;
        compressionMethod = method;
    }

    /// <summary>
    /// Unlike the stream constructors, this one loads with no warning sink or temp store and reads
    /// every part's data; the file is closed even when loading throws.
    /// </summary>
    public ResourceArchive(string path)
    {
        System.IO.Stream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        try
        {
            Load(stream);
        }
        finally
        {
            stream.Dispose();
        }
    }

    public ResourceArchive(System.IO.Stream stream) : this(stream, false, (IWarningSink)null)
    {
    }

    public ResourceArchive(System.IO.Stream stream, bool regularPartsOnly, IWarningSink sink) : this(stream, regularPartsOnly, sink, null)
    {
    }

    public ResourceArchive(System.IO.Stream stream, bool regularPartsOnly, IWarningSink sink, TempFileStore store)
    {
        warningSink = sink;
        readRegularPartsOnly = regularPartsOnly;
        tempFileStore = store;
        Load(stream);
    }

    /// <summary>
    /// Saves the container to stream.
    /// </summary>
    public override void SaveTo(System.IO.Stream stream)
    {
        ArchiveWriter writer = new ArchiveWriter(stream, compressionLevel, compressionMethod);
        foreach (DocumentSource3 entry in GetEntries())
        {
            // Entries that kept no stream have no data to write.
            if (entry.GetStream() == null)
            {
                continue;
            }

            // Each save rewinds the entry stream and reads it from its start, so saving twice
            // writes the same data.
            entry.GetStream().Position = 0L;
            System.IO.Stream decoded = HeaderCodec.DecodeStream(entry.GetStream());
            // Leading '/' characters are removed from the stored name before it is used as the
            // archive entry name.
            writer.AddEntry(TrimPath(entry.GetName()), StringHelper.CopyToMemory(decoded), entry.GetTimestamp());
        }

        writer.Finish();
    }

    public void RemoveMarkedEntries()
    {
        // Removal happens in a second loop, so the collection is not changed while the first loop
        // enumerates it.
        var marked = new System.Collections.Generic.List<DocumentSource3>();
        foreach (DocumentSource3 entry in GetEntries())
        {
            // The name compared here is the same one ReadContentTypes loads from, so that entry is
            // dropped too.
            if (entry.GetContentType() == StringTable.GetString(1247110303) || entry.GetName() == StringTable.GetString(1247108029))
            {
                marked.Add(entry);
            }
        }

        foreach (DocumentSource3 entry in marked)
        {
            GetEntries().Remove(entry.GetName());
        }

        ModuleDocumentExporter.Export(this, false);
        MetadataExporter.ExportMetadata(this, false);
    }

    private void Load(System.IO.Stream stream)
    {
        // Content types can only be applied after every entry exists, because ApplyContentTypes
        // walks the full entry collection.
        ReadEntries(stream);
        OrderedStringMap contentTypes = ReadContentTypes();
        ApplyContentTypes(contentTypes);
        OnLoaded();
    }

    private void ReadEntries(System.IO.Stream stream)
    {
        StreamDecompressor decompressor = new StreamDecompressor(stream);
        try
        {
            while (decompressor.MoveNext())
            {
                // Each entry starts with an empty content type, which ApplyContentTypes fills in
                // later.
                var entry = new DocumentSource3(ToPartName(decompressor.GetEntryName()), string.Empty);
                entry.SetTimestamp(decompressor.GetTimestamp());
                // The entry is added even when its data is skipped or fails to read; such an entry
                // has no stream, and SaveTo leaves it out.
                GetEntries().Add(entry);
                // When readRegularPartsOnly is set, data is read only for kinds that IsRegularPart
                // accepts.
                if (!readRegularPartsOnly || IsRegularPart(entry))
                {
                    try
                    {
                        entry.SetStream(ReadEntryStream(decompressor, entry));
                    }
                    catch (DateRangeException)
                    {
                        // A DateRangeException while reading one entry is reported with the
                        // entry's name if a sink was given, and loading carries on with the next
                        // entry.
                        if (warningSink != null)
                        {
                            warningSink.Log(LogLevel.Warning, DiagnosticCode.General, StringTable.GetString(1247108857), entry.GetName());
                        }
                    }
                }
            }
        }
        finally
        {
            decompressor.Dispose();
        }

        // Leaves the caller's stream positioned at its end after the decompressor is disposed.
        stream.Position = stream.Length;
    }

    private System.IO.Stream ReadEntryStream(StreamDecompressor decompressor, DocumentSource3 entry)
    {
        BlockKind3 kind = StyleRegistry.GetBlockKind(entry.GetExtension());
        // Bin data larger than 1 MiB (1048576 bytes) is read fully into a memory stream.
        if (kind == BlockKind3.BinData && decompressor.GetLength() > 1048576L)
        {
            return new System.IO.MemoryStream(decompressor.ReadAllBytes());
        }

        // Pictures over 50 MiB (52428800 bytes) are copied to a temporary stream only when an
        // enabled temp store was given; the copy is rewound so readers start at byte 0.
        if (tempFileStore != null && tempFileStore.IsEnabled() && kind == BlockKind3.Picture && decompressor.GetLength() > 52428800L)
        {
            System.IO.Stream tempStream = tempFileStore.CreateStream();
            decompressor.CopyEntryTo(tempStream);
            tempStream.Position = 0L;
            return tempStream;
        }

        // All other entries use the decompressor's own stream for the entry.
        return decompressor.OpenEntryStream();
    }

    /// <summary>
    /// Regular means any kind other than the twelve listed; an extension that maps to one of them
    /// marks the part as not regular.
    /// </summary>
    private static bool IsRegularPart(DocumentSource3 entry)
    {
        BlockKind3 kind = StyleRegistry.GetBlockKind(entry.GetExtension());
        return kind != BlockKind3.PlcPad && kind != BlockKind3.BinData && kind != BlockKind3.Text && kind != BlockKind3.Table && kind != BlockKind3.WordDocument &&
               kind != BlockKind3.Field && kind != BlockKind3.Immediate && kind != BlockKind3.XmlChunk && kind != BlockKind3.Animation && kind != BlockKind3.TextBox &&
               kind != BlockKind3.ReadOnlyControl && kind != BlockKind3.SmartTag;
    }

    private OrderedStringMap ReadContentTypes()
    {
        OrderedStringMap contentTypes = new OrderedStringMap(false);
        var reader = new BoolParser(GetEntry(StringTable.GetString(1247108029)).GetStream());
        // Elements with other local names are skipped, so unknown content does not stop parsing.
        while (reader.ReadChild(StringTable.GetString(1247107994)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247032536))
            {
                ReadDefault(reader, contentTypes);
            }
            else if (name == StringTable.GetString(1247107878))
            {
                ReadOverride(reader, contentTypes);
            }
            else
            {
                reader.Skip();
            }
        }

        return contentTypes;
    }

    /// <summary>
    /// A pair is stored only when both attributes are non-empty; a later element with the same key
    /// overwrites an earlier one.
    /// </summary>
    private static void ReadDefault(BoolParser reader, OrderedStringMap contentTypes)
    {
        string contentType = null;
        string key = null;
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247107904))
            {
                key = reader.GetValue();
            }
            else if (name == StringTable.GetString(1247107888))
            {
                contentType = reader.GetValue();
            }
        }

        if (StringHelper.IsNotEmpty(contentType) && StringHelper.IsNotEmpty(key))
        {
            contentTypes[key] = contentType;
        }
    }

    /// <summary>
    /// Works like ReadDefault but takes its key from a different attribute, writing into the same
    /// map.
    /// </summary>
    private static void ReadOverride(BoolParser reader, OrderedStringMap contentTypes)
    {
        string contentType = null;
        string key = null;
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247107863))
            {
                key = reader.GetValue();
            }
            else if (name == StringTable.GetString(1247107888))
            {
                contentType = reader.GetValue();
            }
        }

        if (StringHelper.IsNotEmpty(contentType) && StringHelper.IsNotEmpty(key))
        {
            contentTypes[key] = contentType;
        }
    }

    private void ApplyContentTypes(OrderedStringMap contentTypes)
    {
        foreach (DocumentSource3 entry in GetEntries())
        {
            // The name lookup takes precedence. For example, if the map has keys for one part's
            // name and for its extension, that part takes the name's type while other parts with
            // that extension take the extension's type.
            string contentType = contentTypes[entry.GetName()];
            if (!StringHelper.IsNotEmpty(contentType))
            {
                contentType = contentTypes[entry.GetExtension()];
            }

            entry.SetContentType(contentType);
        }
    }

    private static string TrimPath(string name)
    {
        return name.TrimStart('/');
    }

    private static string ToPartName(string name)
    {
        // Backslashes become forward slashes, and a fixed prefix from StringTable is placed in
        // front.
        return StringTable.GetString(1247108831) + name.Replace('\\', '/');
    }
}
