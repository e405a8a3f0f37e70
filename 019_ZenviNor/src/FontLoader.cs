/// <summary>
/// Reads the full-name and PostScript-name records from a TrueType-style font's name table and
/// wraps them in a FontProgram. Create stores the stream in the source field, runs the empty
/// Initialize step and then ReadNameTable. ReadNameTable walks the table directory, reads the
/// matching table's records through ReadName, and leaves the result in the font field that Create
/// returns. Both fields are instance state, so one loader handles one stream at a time. The
/// exception handling in Create decides whether a stream that ends early raises an error or returns
/// whatever font already holds.
/// </summary>
internal sealed class FontLoader : IModelFactory
{
    private StreamSourceBase source;

    private FontProgram font;

    public FontProgram Create(StreamSourceBase stream)
    {
        try
        {
            // source must be set before ReadNameTable runs, because that method reads from it and
            // stores it in the resulting key.
            source = stream;
            Initialize();
            ReadNameTable();
        }
        catch (global::System.IO.EndOfStreamException ex)
        {
            // A stream that ends early is fatal unless the registry is in Lenient mode. In that
            // mode the exception is dropped and Create returns font as it stands: null if no
            // earlier call on this loader assigned it, or the font from an earlier call.
            if (ClassRegistry.GetInstance().GetMode() != ClassRegistry.RegistryMode.Lenient)
            {
                throw new FontException(ResourceStrings2.GetString(-923718233), ex);
            }
        }
        catch (FormatError)
        {
            // FormatError passes through unwrapped so callers see its own type; C# requires this
            // catch to come before the general one below.
            throw;
        }
        catch (global::System.Exception inner)
        {
            // Any other exception is wrapped in a FontException with the same message as the
            // non-lenient end-of-stream case, and the cause is kept as the inner exception.
            throw new FontException(ResourceStrings2.GetString(-923718233), inner);
        }
        return font;
    }

    private void Initialize()
    {
    }

    private void ReadNameTable()
    {
        using (BinaryStreamReader3 reader = new BinaryStreamReader3(source))
        {
            ReportContext context = ReportContext.CreateEmpty();
            // startPosition records where the font begins in the stream, so the key built at the
            // end can point back to it.
            long startPosition = source.GetPosition();
            reader.SetPosition(source.GetPosition());
            // The header is a 32-bit value followed by four 16-bit values. The loop below takes
            // its count of directory entries from GetFirstWidth on the resulting object.
            context.SetRenderState(new ChannelMaskSet(reader.ReadUInt32(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16()));
            global::System.Collections.Hashtable fullNameTable = new global::System.Collections.Hashtable();
            global::System.Collections.Hashtable postScriptTable = new global::System.Collections.Hashtable();
            for (int tableIndex = 0; tableIndex < context.GetRenderState().GetFirstWidth(); tableIndex++)
            {
                // Each 16-byte directory entry is a 4-character tag, a skipped 32-bit field, the
                // table offset and another skipped 32-bit field; the skipped reads keep the reader
                // aligned on the next entry.
                string tag = reader.ReadAsciiString(4);
                reader.ReadUInt32();
                uint tableOffset = reader.ReadUInt32();
                reader.ReadUInt32();
                // The tag is lower-cased and trimmed before the comparison, so case and padding
                // spaces don't prevent a match.
                if (tag.ToLower().Trim() == ResourceStrings2.GetString(-923301175))
                {
                    // tableOffset is used directly as a reader position. The 16-bit field skipped
                    // next comes before the record count and the string-storage offset, which is
                    // relative to the table start.
                    reader.SetPosition(tableOffset);
                    reader.ReadUInt16();
                    ushort recordCount = reader.ReadUInt16();
                    ushort stringOffset = reader.ReadUInt16();
                    for (int record = 0; record < recordCount; record++)
                    {
                        /// <summary>
                        /// Each name record is six 16-bit fields, read in this order so the reader
                        /// lands on the next record; ReadName restores this position after jumping
                        /// to the string data.
                        /// </summary>
                        ushort platformId = reader.ReadUInt16();
                        ushort encodingId = reader.ReadUInt16();
                        ushort languageId = reader.ReadUInt16();
                        ushort nameId = reader.ReadUInt16();
                        int length = reader.ReadUInt16();
                        int offset = reader.ReadUInt16();
                        /// <summary>
                        /// Only name IDs 4 and 6 are kept; records with any other ID are read past
                        /// and dropped.
                        /// </summary>
                        if (nameId == 4)
                        {
                            string text = ReadName(reader, tableOffset, platformId, languageId, encodingId, stringOffset, offset, length);
                            // The first non-empty string for a language wins, and later records
                            // with the same languageId are ignored. Empty results, including those
                            // ReadName returns for a platform it skips, add nothing.
                            if (!string.IsNullOrEmpty(text) && !fullNameTable.ContainsKey(languageId))
                            {
                                fullNameTable.Add(languageId, text);
                            }
                        }
                        else if (nameId == 6)
                        {
                            string text = ReadName(reader, tableOffset, platformId, languageId, encodingId, stringOffset, offset, length);
                            if (!string.IsNullOrEmpty(text) && !postScriptTable.ContainsKey(languageId))
                            {
                                postScriptTable.Add(languageId, text);
                            }
                        }
                    }
                    // Scanning stops after the first matching table. If no table matches, both
                    // tables stay empty and the FontProgram is built with no names.
                    break;
                }
            }
            SpellingDictionary fullNames = new SpellingDictionary();
            SpellingDictionary postScriptNames = new SpellingDictionary();
            // Hashtable keys are boxed ushort values; the foreach unboxes each one and it is cast
            // to EnglishVariant, so the language ID becomes the variant the name is stored under.
            foreach (ushort key in fullNameTable.Keys)
            {
                fullNames.AddWord((string)fullNameTable[key], (SpellingDictionary.EnglishVariant)key);
            }
            foreach (ushort key in postScriptTable.Keys)
            {
                postScriptNames.AddWord((string)postScriptTable[key], (SpellingDictionary.EnglishVariant)key);
            }
            // The key gets a null name, the stream and the font's start position, not the reader's
            // final position.
            font = new FontProgram(fullNames, postScriptNames, FontFileType.TTF, new CaseInsensitiveKey((string)null, source, startPosition));
        }
    }

    /// <summary>
    /// Returns one record's string, or an empty string when the record's platform differs from the
    /// registry's format version, so only one platform's records are ever decoded. Platforms 0 and
    /// 3 share one encoding name and platform 1 keeps the default. Platform 2 chooses by encodingId
    /// 0, 1 or 2, and any other encodingId also keeps the default.
    /// </summary>
    private static string ReadName(BinaryStreamReader3 reader, uint tableOffset, ushort platformId, ushort languageId, ushort encodingId, ushort stringOffset, int offset, int length)
    {
        string result = string.Empty;
        if (platformId == ClassRegistry.GetInstance().GetFormatVersion())
        {
            // The caller is part-way through the record list, so the position is saved here and
            // restored after the string is read.
            long position = reader.GetPosition();
            string encoding = ResourceStrings2.GetString(-923464981);
            if (platformId == 0)
            {
                encoding = ResourceStrings2.GetString(-923521468);
            }
            else if (platformId != 1)
            {
                if (platformId == 3)
                {
                    encoding = ResourceStrings2.GetString(-923521468);
                }
                else if (platformId == 2)
                {
                    if (encodingId == 0)
                    {
                        encoding = ResourceStrings2.GetString(-923321587);
                    }
                    else if (encodingId == 1)
                    {
                        encoding = ResourceStrings2.GetString(-923710288);
                    }
                    else if (encodingId == 2)
                    {
                        encoding = ResourceStrings2.GetString(-923464981);
                    }
                }
            }
            // The string data starts at the table start plus the storage offset plus the record's
            // own offset; for example, a table at 400 with storage at 78 and a record offset of 10
            // is read from 488.
            reader.SetPosition(tableOffset + stringOffset + offset);
            result = reader.ReadString(length, encoding, true);
            reader.SetPosition(position);
        }
        return result;
    }
}
