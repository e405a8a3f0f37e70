/*
 * Reads a font file's table directory and fills one EntryLookup with names taken from the table
 * whose tag matches a stored string. GetItems drives ReadEntry and wraps its failures in
 * ParseException. A FatalException passes through unchanged, and an early end of stream is
 * tolerated in the tolerant error mode. ReadEntry walks the directory records; for the matching
 * table it reads every name record, decodes strings through ReadNameString, and collects them per
 * name ID in NameCandidates. NameCandidates then picks one string per ID for the entry.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class NameTableReader : IDescriptorProvider
{
    private readonly ByteReader2 _reader;
    private readonly string _path;

    public NameTableReader(ByteReader2 reader, string path)
    {
        _reader = reader;
        _path = path;
    }

    /// <summary>
    /// Opens the path itself through FileSource, while the other constructor works on a reader the
    /// caller already has.
    /// </summary>
    public NameTableReader(string path)
    {
        _reader = new FileSource(path);
        _path = path;
    }

    /// <summary>
    /// Always returns a one-element array. In tolerant mode an early end of stream leaves that
    /// element null, because entry keeps its initial value.
    /// </summary>
    public EntryLookup[] GetItems()
    {
        EntryLookup entry = null;
        try
        {
            entry = ReadEntry();
        }
        catch (EndOfStreamException ex)
        {
            if (RuntimeOptions.GetCurrent().GetErrorMode() != RuntimeOptions.ErrorMode.Tolerant)
            {
                throw new ParseException(StringTable.GetString(2013339765), ex);
            }
        }
        catch (FatalException)
        {
            // Rethrown unchanged so the general handler below does not wrap it in a
            // ParseException.
            throw;
        }
        catch (Exception ex)
        {
            throw new ParseException(StringTable.GetString(2013339765), ex);
        }

        return new EntryLookup[] { entry };
    }

    /// <summary>
    /// Picks a text encoding from the platform and encoding IDs, then reads length bytes at the
    /// record's string position. Platforms 0 and 3 share one encoding, and platform 1 keeps the
    /// default. Platform 2 chooses by encodingId 0, 1 or 2, and any other value keeps the default.
    /// </summary>
    private static string ReadNameString(TableReader reader, uint tableOffset, ushort platformId, ushort languageId, ushort encodingId, ushort storageOffset, int offset, int length)
    {
        long position = reader.GetPosition();
        string encoding = StringTable.GetString(2013337435);
        if (platformId == 0)
        {
            encoding = StringTable.GetString(2013308199);
        }
        else if (platformId != 1)
        {
            if (platformId == 3)
            {
                encoding = StringTable.GetString(2013308199);
            }
            else if (platformId == 2)
            {
                if (encodingId == 0)
                {
                    encoding = StringTable.GetString(2013333544);
                }
                else if (encodingId == 1)
                {
                    encoding = StringTable.GetString(2013337416);
                }
                else if (encodingId == 2)
                {
                    encoding = StringTable.GetString(2013337435);
                }
            }
        }

        // Strings sit at the table start plus the storage offset plus the record offset. For
        // example, tableOffset 1000, storageOffset 78 and offset 20 seek to 1098.
        reader.Seek(tableOffset + storageOffset + offset);
        string result = reader.ReadString(length, encoding, true);
        // The position is restored so the caller's loop reads the next 12-byte name record in
        // sequence.
        reader.Seek(position);
        return result;
    }

    private EntryLookup ReadEntry()
    {
        EntryLookup entry = new EntryLookup();
        TableReader reader = new TableReader(_reader);
        try
        {
            ElementContext context = ElementContext.Create();
            // The start position is kept so that SourceRef can later point back at this entry
            // within the same reader.
            long start = _reader.GetPosition();
            reader.Seek(_reader.GetPosition());
            // The first four bytes are compared with a fixed value, and a match rejects the data
            // with a ParseException.
            if (reader.ReadUInt32() == 1953784678u)
            {
                throw new ParseException(StringTable.GetString(2013337143));
            }

            // Seeks back to the start because the check above consumed four bytes, then reads the
            // 12-byte offset table (one uint32 and four uint16 values).
            reader.Seek(_reader.GetPosition());
            context.SetOffsetTable(new OffsetTable(reader.ReadUInt32(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16()));
            for (int i = 0; i < context.GetOffsetTable().GetTableCount(); i++)
            {
                // Each directory record is 16 bytes: a 4-character tag, a skipped uint32, the
                // table offset and another skipped uint32. Tags are lowercased and trimmed before
                // comparison.
                string tag = reader.ReadAscii(4);
                reader.ReadUInt32();
                uint tableOffset = reader.ReadUInt32();
                reader.ReadUInt32();
                if (tag.ToLower().Trim() == StringTable.GetString(2013325440))
                {
                    long position = reader.GetPosition();
                    reader.Seek(tableOffset);
                    reader.ReadFixed();
                    reader.ReadInt16();
                    reader.ReadInt16();
                    reader.ReadInt16();
                    // Restoring the position lets the directory walk continue with the next
                    // record.
                    reader.Seek(position);
                }

                if (tag.ToLower().Trim() == StringTable.GetString(2013329274))
                {
                    NameCandidates familyNames = new NameCandidates();
                    NameCandidates subfamilyNames = new NameCandidates();
                    NameCandidates fullNames = new NameCandidates();
                    NameCandidates postScriptNames = new NameCandidates();
                    long position = reader.GetPosition();
                    reader.Seek(tableOffset);
                    // Skips the first uint16, then reads the record count and the offset of the
                    // string storage area relative to the table start.
                    reader.ReadUInt16();
                    ushort count = reader.ReadUInt16();
                    ushort storageOffset = reader.ReadUInt16();
                    for (int k = 0; k < count; k++)
                    {
                        ushort platformId = reader.ReadUInt16();
                        ushort encodingId = reader.ReadUInt16();
                        ushort languageId = reader.ReadUInt16();
                        ushort nameId = reader.ReadUInt16();
                        int length = reader.ReadUInt16();
                        int offset = reader.ReadUInt16();
                        // Name IDs other than 1, 2, 4 and 6 are read but ignored.
                        bool isEnglish = IsEnglish(platformId, languageId);
                        string name;
                        switch (nameId)
                        {
                            case 1:
                                name = ReadNameString(reader, tableOffset, platformId, languageId, encodingId, storageOffset, offset, length);
                                familyNames.Add2(name, platformId, isEnglish);
                                // Non-English family names are also added to the alternate names,
                                // in record order.
                                if (!string.IsNullOrEmpty(name) && !isEnglish)
                                {
                                    entry.GetAlternateNames().Add(name);
                                }

                                break;
                            case 2:
                                name = ReadNameString(reader, tableOffset, platformId, languageId, encodingId, storageOffset, offset, length);
                                subfamilyNames.Add2(name, platformId, isEnglish);
                                break;
                            case 4:
                                name = ReadNameString(reader, tableOffset, platformId, languageId, encodingId, storageOffset, offset, length);
                                fullNames.Add2(name, platformId, isEnglish);
                                break;
                            case 6:
                                name = ReadNameString(reader, tableOffset, platformId, languageId, encodingId, storageOffset, offset, length);
                                postScriptNames.Add2(name, platformId, isEnglish);
                                break;
                        }
                    }

                    // Returns to the directory record position before storing the chosen names.
                    // Each name stays null if no non-empty candidate was found for its ID.
                    reader.Seek(position);
                    entry.SetFamilyName(familyNames.SelectBest());
                    entry.SetSubfamilyName(subfamilyNames.SelectBest());
                    entry.SetFullName(fullNames.SelectBest());
                    entry.SetPostScriptName(postScriptNames.SelectBest());
                }
            }

            entry.SetFormat(FontFormat.TTF);
            entry.SetSource(new SourceRef((string)null, _reader, start));
            entry.SetPath(_path);
        }
        finally
        {
            // Runs even when parsing throws, so the TableReader is always disposed.
            reader.Dispose();
        }

        return entry;
    }

    /// <summary>
    /// Only platform 1 with language 0, or platform 3 with one of the five listed language IDs,
    /// counts as English. Every other platform, including 0, returns false.
    /// </summary>
    private bool IsEnglish(ushort platformId, ushort languageId)
    {
        bool result = false;
        switch (platformId)
        {
            case 1:
                result = languageId == 0;
                break;
            case 3:
                result = languageId == 1033 || languageId == 3081 || languageId == 2057 || languageId == 4105 || languageId == 5129;
                break;
        }

        return result;
    }

    /// <summary>
    /// Collects the non-empty strings for one name ID and chooses one of them. Empty or null names
    /// are dropped in Add2, so an ID that has only empty strings yields null.
    /// </summary>
    private sealed class NameCandidates
    {
        private List<Candidate> _candidates = new List<Candidate>();

        public void Add2(string name, ushort platformId, bool isEnglish)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            _candidates.Add(new Candidate(name, platformId, isEnglish));
        }

        /// <summary>
        /// The first English candidate in insertion order wins. Failing that, the first whose
        /// platform equals the runtime preferred platform wins, and otherwise the first candidate
        /// added. It returns null only when nothing was added.
        /// </summary>
        public string SelectBest()
        {
            if (_candidates.Count == 0)
            {
                return null;
            }

            Candidate candidate = _candidates.Find(c => c.IsEnglish);
            if (candidate == null)
            {
                candidate = _candidates.Find(c => c.PlatformId == RuntimeOptions.GetCurrent().GetPreferredPlatformId());
            }

            if (candidate == null)
            {
                candidate = _candidates[0];
            }

            return candidate.Name;
        }

        private sealed class Candidate
        {
            public string Name;
            public ushort PlatformId;
            public bool IsEnglish;

            public Candidate(string name, ushort platformId, bool isEnglish)
            {
                Name = name;
                PlatformId = platformId;
                IsEnglish = isEnglish;
            }
        }
    }
}
