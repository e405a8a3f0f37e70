using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loads entries from the numbered files of a watched directory.
/// </summary>
internal sealed class StateFileWatcher : IIndexLookup
{
    private bool m_isDisposed;
    private readonly object m_fontsSync = new object();
    private readonly FileSystemWatcher m_fontFilesWatcher = new FileSystemWatcher();
    private readonly EntryList<RequestContext> m_fontEntries = new EntryList<RequestContext>();

    /// <summary>
    /// Uses the first of the two directories that exists. When neither exists, the watcher is never
    /// started and no entries are loaded.
    /// </summary>
    public StateFileWatcher()
    {
        string path = Directory.Exists(s_fonts) ? s_fonts : Directory.Exists(s_fontsEmbedded) ? s_fontsEmbedded : String.Empty;

        if (string.IsNullOrEmpty(path))
            return;

        m_fontFilesWatcher.Path = path;
        m_fontFilesWatcher.Created += m_fontFilesWatcher_Created;
        m_fontFilesWatcher.Deleted += m_fontFilesWatcher_Deleted;
        // Events are switched on before the initial scan so that files created during the scan are
        // still picked up. Both paths add entries under m_fontsSync.
        m_fontFilesWatcher.EnableRaisingEvents = true;

        AddFontsFromPath(path);
    }

    private static readonly FillKind2[,] s_verticalFormsTable = new FillKind2[,]
    {
        { FillKind2.TopLeft, FillKind2.Top, FillKind2.TopRight },
        { FillKind2.Left, FillKind2.None, FillKind2.Right },
        { FillKind2.BottomLeft, FillKind2.Bottom, FillKind2.BottomRight }
    };

    private static readonly string s_fonts = StringTable2.Lookup(-2077897677);
    private static readonly string s_fontsEmbedded = StringTable2.Lookup(-2077897694);

    /// <summary>
    /// Adds entries for all files in the specified directory.
    /// </summary>
    private void AddFontsFromPath(string path)
    {
        lock (m_fontsSync)
        {
            foreach (string fileName in Directory.GetFiles(path))
            {
                RequestContext fontEntry = LoadFontEntry(fileName);
                if (fontEntry != null)
                    m_fontEntries.Add(fontEntry.TimeoutSeconds, fontEntry);
            }
        }
    }

    private int ExtractFontIdFromFileName(string fileName)
    {
        int fontId;
        // The id is whatever parses as an int after the first five characters. Any other name, or
        // an id that fails to parse, gives -1, and callers treat -1 as "not an entry file".
        if (fileName.StartsWith(StringTable2.Lookup(-2077897633)) && int.TryParse(fileName.Substring(5), out fontId))
            return fontId;
        return -1;
    }

    private void m_fontFilesWatcher_Created(object sender, FileSystemEventArgs e)
    {
        lock (m_fontsSync)
        {
            RequestContext fontEntry = LoadFontEntry(e.FullPath);
            if (fontEntry != null)
                m_fontEntries.Add(fontEntry.TimeoutSeconds, fontEntry);
        }
    }

    private void m_fontFilesWatcher_Deleted(object sender, FileSystemEventArgs e)
    {
        lock (m_fontsSync)
        {
            string fileName = Path.GetFileName(e.FullPath);
            int fontId = ExtractFontIdFromFileName(fileName);
            // Deletions of files without a parsable id are ignored.
            if (fontId != -1)
            {
                RequestContext fontEntry = m_fontEntries.Find(fontId);
                if (fontEntry != null)
                    CloseFontEntry(fontEntry);
            }
        }
    }

    /// <summary>
    /// Builds a 16-byte identifier. The first four bytes are Lane0 in reversed byte order. On
    /// little-endian hardware, Lane0 0x01020304 is written as 01 02 03 04. Any bytes not written
    /// stay zero.
    /// </summary>
    private Guid CreateGuid(UShortBlock fontInfo, string postScriptName)
    {
        int pos;
        byte[] guid = new byte[16];
        pos = 0;

        byte[] size = BitConverter.GetBytes((int)fontInfo.Lane0);
        guid[pos++] = size[size.Length - 1];
        guid[pos++] = size[size.Length - 2];
        guid[pos++] = size[size.Length - 3];
        guid[pos++] = size[size.Length - 4];

        // All three lanes must be non-zero. Otherwise the identifier comes from the name instead.
        if (fontInfo.Lane1 != 0 && fontInfo.Lane2 != 0 && fontInfo.Lane3 != 0)
        {
            byte[] vendor = BitConverter.GetBytes(fontInfo.Lane1);
            byte[] checkSum1 = BitConverter.GetBytes(fontInfo.Lane2);
            byte[] checkSum2 = BitConverter.GetBytes(fontInfo.Lane3);
            
            // Only the two low bytes of each lane are kept, each pair followed by two zero bytes.
            guid[pos++] = vendor[1];
            guid[pos++] = vendor[0];
            guid[pos++] = 0;
            guid[pos++] = 0;
            guid[pos++] = checkSum1[0];
            guid[pos++] = checkSum1[1];
            guid[pos++] = 0;
            guid[pos++] = 0;
            guid[pos++] = checkSum2[0];
            guid[pos++] = checkSum2[1];
            guid[pos++] = 0;
            guid[pos++] = 0;
        }
        else
        {
            // Copies at most 12 characters of the name, keeping only the low byte of each
            // character.
            for (int i = 0; i < guid.Length - pos && i < postScriptName.Length; i++)
                guid[pos + i] = (byte)postScriptName[i];
        }

        return new Guid(guid);
    }

    /// <summary>
    /// Checks a bit in a byte array.
    /// </summary>
    private static unsafe bool CheckBit(byte* bytes, int index)
    {
        // Bit numbering is least-significant-first within each byte. Index 10 reads byte 1, bit 2.
        // There is no bounds check, so the caller must keep the index inside the buffer.
        int byteIndex = index / 8;
        int bitIndex = index % 8;
        return (bytes[byteIndex] & (1 << bitIndex)) != 0;
    }

    /// <summary>
    /// Fills the slot and lookup tables of an entry from the specified bit masks.
    /// </summary>
    private static unsafe void FillFontEntryTransformAndCollectionInfo(RequestContext font, byte* hasVertVariantsBytes, int hasVertVariantsLength, byte* isFontCharGryphBytes, int isFontCharGryphLength, out int fontIdsCount, out int fontTypesCount, out int verticalFontIdsCount)
    {
        verticalFontIdsCount = fontTypesCount = fontIdsCount = 0;

        // Stops at whichever comes first: 64 ids or the number of bits in the mask.
        for (ButtonId i = 0; (int)i < 64 && (int)i < hasVertVariantsLength * 8; i++)
        {
            // A slot is created only when the mask bit is set and the device query succeeds.
            bool verticsytaFenntsFlag = true;
            verticsytaFenntsFlag &= CheckBit(hasVertVariantsBytes, (int)i);

            IntSextet fontTransformType;
            verticsytaFenntsFlag &= DeviceIo.Query(font.RetryCount, i, out fontTransformType) >= 0;

            if (verticsytaFenntsFlag)
            {
                SlotPair slot = default(SlotPair);
                // Ids 16 to 23 are numbered by their own counter, separately from all other ids.
                if ((int)i >= 16 && (int)i <= 23)
                    slot.Index = (IndexKind)verticalFontIdsCount++;
                else
                    slot.Index = (IndexKind)fontIdsCount++;
                slot.Range = fontTransformType;
                font.CacheEntries.Add(i, slot);
            }
        }

        // Covers at most 768 bits. Each set bit gets the next sequential lookup index.
        for (StatusCode3 i = 0; (int)i < 768 && (int)i < isFontCharGryphLength * 8; i++)
        {
            if (CheckBit(isFontCharGryphBytes, (int)i))
            {
                font.LookupTable.Add(i, (SlotIndex)(fontTypesCount++));
            }
        }
    }

    /// <summary>
    /// Opens the specified file and creates an entry for it.
    /// </summary>
    private unsafe RequestContext LoadFontEntry(string fileName)
    {
        RequestContext result = null;
        int fontId = ExtractFontIdFromFileName(Path.GetFileName(fileName));
        if (fontId < 0)
            return null;
        // An id that already has an entry is not loaded again, so its file is not reopened.
        if (m_fontEntries.Find(fontId) != null)
            return null;

        // -1 means "not opened". The finally block relies on it to decide whether there is a
        // handle to close.
        int fontCookie = -1;

        try
        {
            fontCookie = DeviceDriver.Open(fileName, ShapeFlags.LARGE_NUMBER_OF_OPENED_FONTS_LIMIT);
            if (fontCookie == -1)
                return null;

            // The buffer sizes must match the lengths passed to the queries below.
            byte* hasVertVariantCharModelsBytes = stackalloc byte[4];
            byte* isFontCharGryphBytes = stackalloc byte[8];
            byte* metadataBytes = stackalloc byte[96];

            bool result2 = true;
            result2 &= DeviceIo.Query(fontCookie, EventKind.HAS_VERT_VARIANT_CHAR_MODELS, 4, (IntPtr)hasVertVariantCharModelsBytes) >= 0;
            result2 &= DeviceIo.Query(fontCookie, EventKind.GRYPH, 8, (IntPtr)isFontCharGryphBytes) >= 0;
            result2 &= DeviceIo.Query(fontCookie, EventKind.METADATA_STRUCT, 96, (IntPtr)metadataBytes) >= 0;

            // The entry is built only if every query succeeded and all four required bits are set.
            result2 &= CheckBit(hasVertVariantCharModelsBytes, 1);
            result2 &= CheckBit(hasVertVariantCharModelsBytes, 3);
            result2 &= CheckBit(isFontCharGryphBytes, 0);
            result2 &= CheckBit(isFontCharGryphBytes, 1);

            string postScriptName;
            result2 &= DeviceIo.Query(fontCookie, out postScriptName) >= 0;
            UShortBlock fontInfo;
            result2 &= DeviceIo.Query(fontCookie, out fontInfo) >= 0;

            if (result2)
            {
                result = new RequestContext();
                result.RetryCount = fontCookie;
                result.TimeoutSeconds = fontId;
                result.Config = default(SessionConfig);
                result.UserName = postScriptName;
                result.Identifier = CreateGuid(fontInfo, postScriptName);
                int fontIdsCount;
                int fontTypesCount;
                int verticalFontIdsCount;
                // The 8-byte GRYPH mask drives the slot table, and the 96-byte metadata mask
                // drives the lookup table.
                FillFontEntryTransformAndCollectionInfo(result, isFontCharGryphBytes, 8, metadataBytes, 96, out fontIdsCount, out fontTypesCount, out verticalFontIdsCount);
                result.Resource = new LevelKey(fontIdsCount, fontTypesCount, verticalFontIdsCount, false);
                // Drains any pending events so the new entry starts with a current configuration.
                ProcessEvents(result);
            }

            // This is logged whether or not an entry was created.
            Logger.Log(StringTable2.Lookup(-2077897653), new object[] { fileName });
        }
        catch (Exception ex)
        {
            Logger.Log(StringTable2.Lookup(-2077897622), new object[] { ex.ToString() });
        }
        finally
        {
            // The handle is closed here only when no entry took it over. On success the entry owns
            // it until CloseFontEntry.
            if (result == null && fontCookie != -1) 
                DeviceDriver.Close(fontCookie);
        }

        return result;
    }

    /// <summary>
    /// Releases the resources of an entry.
    /// </summary>
    private void CloseFontEntry(RequestContext fontEntry)
    {
        m_fontEntries.Remove(fontEntry.TimeoutSeconds);
        DeviceDriver.Close(fontEntry.RetryCount);

        // -1 marks the entry as closed.
        fontEntry.RetryCount = -1;
        fontEntry.Config = default(SessionConfig);
        fontEntry.Resource = default(LevelKey);
    }

    private CellFlags CreateFlags(int direction, int lineNumber)
    {
        return new CellFlags(s_verticalFormsTable[direction, lineNumber]);
    }

    /// <summary>
    /// Reads the pending events of an entry and applies them to its configuration.
    /// </summary>
    private unsafe void ProcessEvents(RequestContext fontEntry)
    {
        // Read fills up to 32 events and returns a byte count, which is converted to an event
        // count below. Zero or a negative result ends the loop.
        InputEvent* glyphMatchingInfo = stackalloc InputEvent[32];
        long glyphsRetrieved = 0;

        while (true)
        {
            glyphsRetrieved = (long)(IntPtr)DeviceDriver.Read(fontEntry.RetryCount, glyphMatchingInfo, (UIntPtr)(ulong)(sizeof(InputEvent) * 32));
            if (glyphsRetrieved <= 0)
                break;
            fontEntry.Resource.SetEnabled(true);
            fontEntry.Config.SetModified(true);
            glyphsRetrieved /= sizeof(InputEvent);
            for (int j = 0; j < glyphsRetrieved; j++)
            {
                InputEvent* glyph = glyphMatchingInfo + j;
                EventKind kind = glyph->GetKind();
                if (kind == EventKind.METADATA_STRUCT)
                {
                    SlotIndex collectionIndex;
                    if (fontEntry.LookupTable.TryGetValue((StatusCode3)glyph->Source, out collectionIndex))
                        fontEntry.Config.SetSlot(collectionIndex, glyph->Delta != 0);
                }
                else if (kind == EventKind.GRYPH)
                {
                    SlotPair range;
                    // The slot must have a non-empty range (Slot3 greater than Slot2) before its
                    // value is mapped.
                    if (fontEntry.CacheEntries.TryGetValue((ButtonId)glyph->Source, out range) && range.Range.Slot3 > range.Range.Slot2)
                    {
                        if (glyph->Source >= 16 && glyph->Source <= 23)
                        {
                            // Ids 16 to 23 map in pairs to positions 0 to 3. For example, ids 18
                            // and 19 both map to position 1.
                            ChannelId position = (ChannelId)((glyph->Source - 16) / 2);
                            CellFlags verticalGlyphClass = fontEntry.Config.GetFlags(position);

                            // For an even slot index, the sign of Delta picks the first table
                            // index. For an odd slot index, it picks the second. CompareTo + 1
                            // turns the sign into 0, 1 or 2.
                            switch ((int)range.Index & 1)
                            {
                                case 0:
                                    verticalGlyphClass = CreateFlags(glyph->Delta.CompareTo(0) + 1, verticalGlyphClass.IsStartGlyph() ? 0 : (verticalGlyphClass.IsEndGlyph() ? 2 : 1));
                                    break;
                                case 1:
                                    verticalGlyphClass = CreateFlags(verticalGlyphClass.IsRightGlyph() ? 0 : (verticalGlyphClass.IsLeftGlyph() ? 2 : 1), glyph->Delta.CompareTo(0) + 1);
                                    break;
                            }

                            fontEntry.Config.SetFlags(position, verticalGlyphClass);
                        }
                        else
                        {
                            // Maps Delta linearly from [Slot2, Slot3] onto the full short range.
                            var x = (short)KeyValueMapper.Interpolate(glyph->Delta, range.Range.Slot2, range.Range.Slot3, short.MinValue, short.MaxValue);
                            fontEntry.Config.SetValue(range.Index, x);
                        }
                    }
                }

                // Shifting by 24 keeps only the low 8 bits of the integer part, placed in the top
                // byte. The low byte holds FractionPart / 1000 scaled from 0..1000 to 0..255. For
                // example, an integer part of 0x123 gives a top byte of 0x23.
                int lslMetricsInt = (int)((long)(IntPtr)glyph->Metrics.IntegerPart & 0xFFFFFFFF);
                int moduleDivUnitsPerEM = (int)(IntPtr)glyph->Metrics.FractionPart / 1000;
                int value = ((lslMetricsInt & 0xFFFFFF) << 24) | KeyValueMapper.Interpolate(moduleDivUnitsPerEM, 0, 1000, 0, 255);
                fontEntry.Config.AddMetric(value);
            }
        }
    }

    /// <summary>
    /// Releases resources allocated by the object.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (!m_isDisposed)
        {
            // The watcher is disposed first so that no Created or Deleted events arrive while
            // entries are closed.
            m_fontFilesWatcher.Dispose();

            foreach (RequestContext fontEntry in new List<RequestContext>(m_fontEntries))
            {
                CloseFontEntry(fontEntry);
            }

            m_isDisposed = true;
        }
    }

    /// <summary>
    /// Finalizes object
    /// </summary>
    ~StateFileWatcher()
    {
        Dispose(false);
    }

    #region IIndexLookup Members

    /// <summary>
    /// Gets the configuration of the specified entry.
    /// </summary>
    SessionConfig IIndexLookup.GetTable(int id)
    {
        lock (m_fontsSync)
        {
            RequestContext fontEntry = m_fontEntries.Get(id);
            if (fontEntry == null)
                return default(SessionConfig);

            // Pending events are applied before the configuration is returned, so each call
            // reflects the latest state.
            ProcessEvents(fontEntry);
            return fontEntry.Config;
        }
    }

    /// <summary>
    /// Gets metadata for the specified entry.
    /// </summary>
    LevelKey IIndexLookup.GetCell(int id)
    {
        // An unknown id gives the default value rather than an exception.
        RequestContext fontEntry = m_fontEntries.Get(id);
        if (fontEntry == null)
            return default(LevelKey);

        return fontEntry.Resource;
    }

    /// <summary>
    /// Gets the guid of the specified entry.
    /// </summary>
    Guid IIndexLookup.GetId(int id)
    {
        RequestContext fontEntry = m_fontEntries.Get(id);
        if (fontEntry == null)
            return Guid.Empty;

        return fontEntry.Identifier;
    }

    #endregion
}
