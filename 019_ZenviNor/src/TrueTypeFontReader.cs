/*
 * Reads one TrueType font's names into a ResourceEntry2. ReadEntry walks the table directory from
 * the stream's current position and parses the name records of the matching table into four
 * NameCollector instances. It then fills the entry's names, type, source key and path. GetChildren
 * wraps ReadEntry and turns its failures into FontException, except FormatError. ReadNameString
 * reads each string at an absolute offset and restores the reader's position.
 */
using System;
using System.IO;

internal sealed partial class TrueTypeFontReader : IChildProvider2
{
    private readonly StreamSourceBase source;

    private readonly string path;

    public TrueTypeFontReader(StreamSourceBase source, string path)
    {
        this.source = source;
        this.path = path;
    }

    public TrueTypeFontReader(string path)
    {
        // The path also becomes the entry's kind.
        source = new FileStreamSource3(path);
        this.path = path;
    }

    public ResourceEntry2[] GetChildren()
    {
        ResourceEntry2 entry = null;
        try
        {
            entry = ReadEntry();
        }
        catch (EndOfStreamException ex)
        {
            // In Lenient mode a truncated stream is tolerated: entry stays null and the returned
            // array holds one null element.
            if (ClassRegistry.GetInstance().GetMode() != ClassRegistry.RegistryMode.Lenient)
            {
                throw new FontException(ResourceStrings2.GetString(-923718233), ex);
            }
        }
        catch (FormatError)
        {
            // FormatError must pass through unchanged, so it is caught before the general clause
            // that would wrap it.
            throw;
        }
        catch (Exception ex)
        {
            throw new FontException(ResourceStrings2.GetString(-923718233), ex);
        }
        return new ResourceEntry2[] { entry };
    }

    private static string ReadNameString(BinaryStreamReader3 reader, uint tableOffset, ushort platformId, ushort languageId, ushort encodingId, ushort storageOffset, int stringOffset, int length)
    {
        long position = reader.GetPosition();
        string encodingName = ResourceStrings2.GetString(-923464981);
        // Platforms 0 and 3 share one encoding. Platform 1, and platform 2 with an encoding ID
        // other than 0 to 2, keep the default. Platform 2 otherwise picks by encoding ID.
        if (platformId == 0)
        {
            encodingName = ResourceStrings2.GetString(-923521468);
        }
        else if (platformId != 1)
        {
            if (platformId == 3)
            {
                encodingName = ResourceStrings2.GetString(-923521468);
            }
            else if (platformId == 2)
            {
                if (encodingId == 0)
                {
                    encodingName = ResourceStrings2.GetString(-923321587);
                }
                else if (encodingId == 1)
                {
                    encodingName = ResourceStrings2.GetString(-923710288);
                }
                else if (encodingId == 2)
                {
                    encodingName = ResourceStrings2.GetString(-923464981);
                }
            }
        }
        // The string lives at table start + storage offset + record offset; for example, 1000 + 78
        // + 10 reads from byte 1088.
        reader.SetPosition(tableOffset + storageOffset + stringOffset);
        string text = reader.ReadString(length, encodingName, true);
        // Restoring the position lets the caller go on with the next 12-byte name record.
        reader.SetPosition(position);
        return text;
    }

    private ResourceEntry2 ReadEntry()
    {
        ResourceEntry2 entry = new ResourceEntry2();
        using (BinaryStreamReader3 reader = new BinaryStreamReader3(source))
        {
            ReportContext context = ReportContext.CreateEmpty();
            // Where this font begins in the source; it is stored in the entry's key at the end.
            long start = source.GetPosition();
            reader.SetPosition(source.GetPosition());
            if (reader.ReadUInt32() == 1953784678u)
            {
                throw new FontException(ResourceStrings2.GetString(-923710019));
            }
            reader.SetPosition(source.GetPosition());
            // The header is read as one UInt32 and four UInt16 values; its GetFirstWidth gives the
            // number of directory records the loop reads.
            context.SetRenderState(new ChannelMaskSet(reader.ReadUInt32(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16()));
            for (int tableIndex = 0; tableIndex < context.GetRenderState().GetFirstWidth(); tableIndex++)
            {
                // Each directory record has a four-character tag, a skipped UInt32, the table
                // offset and another skipped UInt32.
                string tag = reader.ReadAsciiString(4);
                reader.ReadUInt32();
                uint tableOffset = reader.ReadUInt32();
                reader.ReadUInt32();
                if (tag.ToLower().Trim() == ResourceStrings2.GetString(-923530747))
                {
                    long savedPosition = reader.GetPosition();
                    reader.SetPosition(tableOffset);
                    reader.ReadFloat();
                    reader.ReadShort();
                    reader.ReadShort();
                    reader.ReadShort();
                    reader.SetPosition(savedPosition);
                }
                // Tags are compared lower-cased and trimmed, so letter case and surrounding
                // whitespace don't matter.
                if (tag.ToLower().Trim() == ResourceStrings2.GetString(-923301175))
                {
                    NameCollector families = new NameCollector();
                    NameCollector subfamilies = new NameCollector();
                    NameCollector fullNames = new NameCollector();
                    NameCollector postScriptNames = new NameCollector();
                    // The position is saved so the directory loop can resume after this table is
                    // parsed.
                    long savedPosition = reader.GetPosition();
                    reader.SetPosition(tableOffset);
                    // The table opens with a skipped UInt16, the record count, and the storage
                    // offset relative to the table.
                    reader.ReadUInt16();
                    ushort count = reader.ReadUInt16();
                    ushort storageOffset = reader.ReadUInt16();
                    for (int i = 0; i < count; i++)
                    {
                        ushort platformId = reader.ReadUInt16();
                        ushort encodingId = reader.ReadUInt16();
                        ushort languageId = reader.ReadUInt16();
                        ushort nameId = reader.ReadUInt16();
                        int length = reader.ReadUInt16();
                        int offset = reader.ReadUInt16();
                        bool isEnglish = IsEnglishName(platformId, languageId);
                        // Only name IDs 1, 2, 4 and 6 are kept, each in its own collector; all
                        // other records are read and ignored.
                        switch (nameId)
                        {
                            case 1:
                            {
                                string family = ReadNameString(reader, tableOffset, platformId, languageId, encodingId, storageOffset, offset, length);
                                families.AddRecord(family, platformId, isEnglish);
                                // Non-empty non-English family names also go into the entry's
                                // list; English ones reach only the collector.
                                if (!string.IsNullOrEmpty(family) && !isEnglish)
                                {
                                    entry.GetEntries().Add(family);
                                }
                                break;
                            }
                            case 2:
                                subfamilies.AddRecord(ReadNameString(reader, tableOffset, platformId, languageId, encodingId, storageOffset, offset, length), platformId, isEnglish);
                                break;
                            case 4:
                                fullNames.AddRecord(ReadNameString(reader, tableOffset, platformId, languageId, encodingId, storageOffset, offset, length), platformId, isEnglish);
                                break;
                            case 6:
                                postScriptNames.AddRecord(ReadNameString(reader, tableOffset, platformId, languageId, encodingId, storageOffset, offset, length), platformId, isEnglish);
                                break;
                        }
                    }
                    reader.SetPosition(savedPosition);
                    // The picks become title, caption, directory name and full name; a collector
                    // with no records gives null.
                    entry.SetTitle(families.SelectBest());
                    entry.SetCaption(subfamilies.SelectBest());
                    entry.SetDirectoryName(fullNames.SelectBest());
                    entry.SetFullName(postScriptNames.SelectBest());
                }
            }
            entry.SetParent(FontFileType.TTF);
            entry.SetItem(new CaseInsensitiveKey((string)null, source, start));
            entry.SetKind(path);
        }
        return entry;
    }

    /// <summary>
    /// Platform 1 counts only language 0 as English, platform 3 accepts the five listed language
    /// IDs, and every other platform gives false.
    /// </summary>
    private bool IsEnglishName(ushort platformId, ushort languageId)
    {
        switch (platformId)
        {
            case 1:
                return languageId == 0;
            case 3:
                return languageId == 1033 || languageId == 3081 || languageId == 2057 || languageId == 4105 || languageId == 5129;
            default:
                return false;
        }
    }
}
