/*
 * Reads and rewrites TrueType/OpenType font files, single fonts or collections, through a
 * big-endian reader. It finds the table directory, parses selected tables into objects and builds
 * a FontDescriptor2 with metrics, style and names. Each entry point opens the source stream,
 * replaces m_LittleEndianReader and first calls ReadTablesOfFontFullNameAndInfo, because every
 * later step looks tables up in m_Tables and seeks to their recorded offset. The reader and table
 * objects are instance fields overwritten on each call, so calls on one instance must not overlap.
 * WriteFont either copies the source bytes or rebuilds glyph data with GlyphLoader and writes a
 * new file with a recomputed directory.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

///<summary>
/// The class is a high-level API for managing open type fonts.
/// </summary> 
internal sealed class FontFileProcessor
{
    /// <summary>
    /// Replaced by every entry point with a reader over the stream it opens; the seek helpers move
    /// the position of the Stream returned by bsjz() at will.
    /// </summary>
    private BigEndianReader4 m_LittleEndianReader;
    /// <summary>
    /// Directory of the font being read, keyed by each RecordHeader's signature; rebuilt by
    /// ReadTablesOfFont and consulted by every table lookup.
    /// </summary>
    private FontDictionary m_Tables;

    private FontHeaderTable m_ClsHead;
    private WmfPlaceableHeader m_HorizontalHeader;
    private RecordReaderFormat m_HorizontalMetrics;
    private StringTable m_NameTable;
    private Os2Table m_OS2Table;
    private EntryTable2 m_LocaTable;
    private RecordTable2 m_TtfPost;
    private NameTable2 m_CfPost;

    private EndianBinaryWriter m_LittleEndianWriter;
    /// <summary>
    /// Rebuilt table bodies taken from GlyphLoader in WriteFont; WriteTablesContent writes them in
    /// place of the source bytes under the matching tags.
    /// </summary>
    private MemoryStream m_HheaTableData;
    private MemoryStream m_HmetxTableData;
    private MemoryStream m_LocaTableData;
    private int numFonts;
    /// <summary>
    /// Maps each full name found in a collection to the offset of that member's directory; filled
    /// by ReadFontDirsForCollection and read by ReadTablesOfFontFullNameAndInfo.
    /// </summary>
    private readonly IDictionary dirLocs;
    /// <summary>
    /// Directory offsets read from the collection header, one per member, numFonts in all.
    /// </summary>
    private uint[] dirTable;

    /// <summary>
    /// Tags always considered for output; WriteTables lists each one that the source font has.
    /// </summary>
    private static readonly string[] minimumRequiredTypographicTables =
        new string[]
            {
                StringDecoder.DecodeString(312653242),
                StringDecoder.DecodeString(312653200),
                StringDecoder.DecodeString(312653233),
                StringDecoder.DecodeString(312653223)
            };

    /// <summary>
    /// Tags added to the output only when WriteFont runs with isSubsetted true.
    /// </summary>
    private static readonly string[] optionalTypographicTables =
        new string[]
            {
                StringDecoder.DecodeString(312653279),
                StringDecoder.DecodeString(312653266),
                StringDecoder.DecodeString(312653308),
                StringDecoder.DecodeString(312653289),
                StringDecoder.DecodeString(312653213)
            };

    /// <summary>
    /// Indexed by the number of output tables to give the directory's entrySelector. There are at
    /// most nine tags in the two lists above, so the index stays within these 24 entries.
    /// </summary>
    private static readonly int[] allowedNumTables = 
        new int[] {
        0, 0, 0, 0, 0, 1, 1, 2, 2, 2, 3, 3, 3 , 3, 4, 4, 4, 4, 4, 5, 5, 5, 5, 5
    };

    public FontFileProcessor() {
        this.dirLocs = CollectionFactory.CreateCaseInsensitiveTable();
    }

    /// <summary>
    /// Reads only needed tables to obtain the font name and its panose
    /// and create a new font object with this data.
    /// </summary>
    /// <param name="writableFontSourceData">The writable font source data.</param>
    public FontDescriptor2 Load(StreamSource2 writableFontSourceData, string fontName)
    {
        FontDescriptor2 fontInfo;

        using (var fontStream = writableFontSourceData.OpenStream())
        {
            fontInfo = LoadFromStream(fontStream, fontName);
            // The stream is disposed on return, so the descriptor keeps the source object in Data.
            // ReadPostTable, WriteFont, GetCharacterMap and CopyGlyphTable reopen it from there.
            fontInfo.Data = writableFontSourceData;
        }
        return fontInfo;
    }

    /// <summary>
    /// Reads only needed tables to obtain the font name and its panose
    /// and create a new font object with this data.
    /// </summary>
    /// <param name="source">The file source data.</param>
    internal FontDescriptor2 LoadFromPath(string source, string fontName)
    {
        return Load(new FontFile4(source), fontName);
    }

    /// <summary>
    /// Reads only needed tables to obtain the font name and its panose
    /// and create a new font object with this data.
    /// </summary>
    /// <param name="source">The mem source data.</param>
    internal FontDescriptor2 LoadFromBytes(byte[] source, string fontName)
    {
        return Load(new ByteArrayStreamSource(source), fontName);
    }

    /// <summary>
    /// Reads only needed tables to obtain the font name and its panose
    /// and create a new font object with this data.
    /// </summary>
    /// <param name="source">The stream source data.</param>
    internal FontDescriptor2 LoadFromStream(Stream source, string fontName)
    {
        m_LittleEndianReader = new BigEndianReader4(source);

        // Order matters: the directory must be read before any table is loaded. LoadTable_glyf
        // throws unless LoadTable_hhea and LoadTable_hmtx ran first, and MakeFontInfo reads the
        // objects these loads leave in the fields.
        ReadTablesOfFontFullNameAndInfo(fontName);
        LoadTable_head();
        LoadTable_loca();
        LoadTable_OS2();
        LoadTable_hhea();
        LoadTable_hmtx();
        LoadTable_glyf();
        LoadTable_maxp();

        return MakeFontInfo();
    }

    /// <summary>
    /// Reads the underline metrics of the font.
    /// </summary>
    public void ReadPostTable(FontDescriptor2 info)
    {
        using (Stream fontStream = info.Data.OpenStream())
        {
            m_LittleEndianReader = new BigEndianReader4(fontStream);
            ReadTablesOfFontFullNameAndInfo(info.FullFontName);
            // Only the directory and this one table are parsed; the other table fields keep
            // whatever an earlier call left in them.
            LoadTable_post();
            if (m_CfPost != null)
            {
                info.UnderlinePosition = m_CfPost.flagsLow;
                info.UnderlineThickness = m_CfPost.flagsHigh;
            }
        }
    }

    /// <summary>
    /// Loads directory of TTF
    /// </summary>
    internal ResourceEntry2[] LoadFacesFromPath(string fontFile)
    {
        return LoadFaces(new FontFile4(fontFile));
    }

    /// <summary>
    /// Loads the font dirs by name.
    /// </summary>
    internal ResourceEntry2[] LoadFaces(StreamSource2 writableFontSourceData)
    {
        // An unavailable source gives an empty array; a non-collection stream whose header version
        // is not recognized gives null.
        if (!writableFontSourceData.IsAvailable())
            return new ResourceEntry2[0];
        ResourceEntry2[] d;

        using (Stream fontStream = writableFontSourceData.OpenStream())
        {
            m_LittleEndianReader = new BigEndianReader4(fontStream);
            // For a collection, the result holds the name records of every member and marks them
            // active. For a single font it holds that font's name records and marks them inactive.
            if (ReadCollectionDirDescriptor())
            {
                ResourceEntry2[] result = null;
                var ad = ReadFontDirsForCollection();
                if (ad != null)
                    result = ad;

                foreach (var directory in result)
                {
                    directory.SetPayload(writableFontSourceData);
                    directory.SetActive(true);
                }
                d = result;
            }
            else
            {
                if (ReadTablesOfFont(0))
                {
                    // LoadTable_loca fills m_NameTable, which supplies the entries returned below.
                    LoadTable_loca();
                    ResourceEntry2[] result = m_NameTable.GetRecords();
                    foreach (var directory in result)
                    {
                        directory.SetPayload(writableFontSourceData);
                        directory.SetActive(false);
                    }
                    d = result;
                }
                else
                    d = null;
            }
        }
        return d;
    }

    /// <summary>
    /// Creates original or new font file with new header table and directory
    /// </summary>
    [PortingHint(true)]
    internal void WriteFont(FontDescriptor2 orgInfo, FontOptions header, FontOptions newheader, Stream newFont, bool isSubsetted, bool copyOriginal)
    {
        if (orgInfo == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(313137136));
        if (newheader == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(313137031));
        if (newFont == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(313137050));

        using (Stream fontStream = orgInfo.Data.OpenStream())
        {
            m_LittleEndianReader = new BigEndianReader4(fontStream);
            ReadTablesOfFontFullNameAndInfo(orgInfo.FullFontName);
            // A straight byte copy is made when asked or when ckey() reports true. The directory
            // lookup above still runs first, so an unknown member name throws even in this case.
            if (copyOriginal || orgInfo.ckey())
            {
                using (var font = orgInfo.Data.OpenStream())
                    DataHelper.buvd(font, newFont);
            }
            else
            {
                // Rebuild path: the table objects written out are parsed, and the two extra tables
                // are parsed only for a subset.
                LoadTable_head();
                LoadTable_hhea();
                LoadTable_hmtx();
                LoadTable_glyf();
                if (isSubsetted)
                {
                    LoadTable_maxp();
                    LoadTable_post();
                }

                bool assumedOriginalLocaIsLong = m_ClsHead.IndexToLocFormat == 0;
                // GlyphLoader reads the source tables for the two tags through the same reader and
                // returns the rebuilt glyph count. If that count differs from newheader.wjw(), the
                // method throws before anything is written to newFont.
                GlyphLoader subsetter = new GlyphLoader(m_LittleEndianReader, assumedOriginalLocaIsLong);
                ushort numGlyphs = (ushort)subsetter.RebuildGlyphs(GetTableRecord(StringDecoder.DecodeString(312653242)), GetTableRecord(StringDecoder.DecodeString(312653223)), m_LocaTable, newheader);
                if (numGlyphs != newheader.wjw())
                    throw new InvalidOperationException(StringDecoder.DecodeString(313137041));
                m_HheaTableData = subsetter.GetLocaStream();
                m_HmetxTableData = subsetter.GetGlyfStream();
                m_LocaTableData = subsetter.GetComponentStream();
                // The new glyph count goes into both header objects before WriteTablesContent
                // serializes them.
                m_HorizontalMetrics.Flags = numGlyphs;
                m_HorizontalHeader.Checksum = numGlyphs;

                if (isSubsetted)
                {
                    // The two subset-only tables are updated from the option objects: m_TtfPost
                    // from header and m_CfPost from newheader.
                    m_TtfPost.AddFillRecord(header);
                    m_CfPost.ResetForRebuild(newheader);
                }

                WriteFontFile(isSubsetted, newFont);
            }
        }
    }

    /// <summary>
    /// Creates subset of a file
    /// </summary>
    [PortingHint(true)]
    internal Hashtable GetCharacterMap(FontDescriptor2 orgInfo, FontOptions header, int numGlyphs)
    {
        if (orgInfo == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(313136973));

        if (header == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(313136960));

        using (Stream fontStream = orgInfo.Data.OpenStream())
        {
            m_LittleEndianReader = new BigEndianReader4(fontStream);
            ReadTablesOfFontFullNameAndInfo(orgInfo.FullFontName);
            LoadTable_head();
            // Only the directory and one header table are read here; GlyphLoader does the rest
            // from the two table records and numGlyphs.
            bool assumedOriginalLocaIsLong = m_ClsHead.IndexToLocFormat == 0;
            GlyphLoader subsetter = new GlyphLoader(m_LittleEndianReader, assumedOriginalLocaIsLong);
            return subsetter.LoadGlyphTable(GetTableRecord(StringDecoder.DecodeString(312653242)), GetTableRecord(StringDecoder.DecodeString(312653223)), header, numGlyphs);
        }
    }

    private void LoadTable_post()
    {
        FindTableAndSeek(StringDecoder.DecodeString(312653190));
        m_CfPost = new NameTable2(m_LittleEndianReader);
    }

    [PortingHint(true)]
    private int ReadSFNTVersion()
    {
        // Returns -1 for an unrecognized version, and callers treat any count of zero or less as
        // failure.
        int sfntVersion = m_LittleEndianReader.bska();
        if (sfntVersion != 0x00010000 /* TTF */
            && sfntVersion != 0x4F54544F /* OTF */
            )
        {
            return -1;
        }

        ushort numTables = m_LittleEndianReader.bskd();
        // The three following 16-bit directory fields are read only to step past them, leaving the
        // reader on the first table record.
        m_LittleEndianReader.bskd();
        m_LittleEndianReader.bskd();
        m_LittleEndianReader.bskd();

        return numTables;
    }

    [PortingHint(true)]
    private void ReadTablesOfFontFullNameAndInfo(string baseFontName)
    {
        // In a collection the requested name selects the member through dirLocs; a name with no
        // entry fails at the cast to uint before any table is read. For a single font the name is
        // not used.
        if (ReadCollectionDirDescriptor())
        {
            ReadFontDirsForCollection();
            uint fontOffset = (uint)dirLocs[baseFontName];
            if (!ReadTablesOfFont((int)fontOffset))
                throw new InvalidOperationException(StringDecoder.DecodeString(313136983));
        }
        else
        {
            if (!ReadTablesOfFont(0))
                throw new InvalidOperationException(StringDecoder.DecodeString(313137014));
        }
    }

    private bool ReadTablesOfFont(int offset)
    {
        // Reads the directory at offset, 0 for a single font, into a fresh m_Tables; on a failed
        // version check it returns false and leaves m_Tables as it was.
        m_LittleEndianReader.bsjz().Position = offset;
        int numTables = ReadSFNTVersion();
        if (numTables <= 0)
            return false;
        m_Tables = new FontDictionary();
        for (var i = 0; i < numTables; i++)
        {
            RecordHeader tableEntry = new RecordHeader(m_LittleEndianReader);
            m_Tables.Add(tableEntry.GetSignature(), tableEntry);
        }
        return true;
    }

    private void LoadTable_head()
    {
        FindTableAndSeek(StringDecoder.DecodeString(312653279));
        m_ClsHead = new FontHeaderTable(m_LittleEndianReader);
    }

    private void LoadTable_hhea()
    {
        FindTableAndSeek(StringDecoder.DecodeString(312653266));
        m_HorizontalHeader = new WmfPlaceableHeader(m_LittleEndianReader);
    }

    private void LoadTable_hmtx()
    {
        FindTableAndSeek(StringDecoder.DecodeString(312653308));
        m_HorizontalMetrics = new RecordReaderFormat(m_LittleEndianReader);
    }

    [PortingHint(true)]
    private void LoadTable_loca()
    {
        // The table's start position becomes the base that LoadGlyphNames adds to each string
        // offset.
        FindTableAndSeek(StringDecoder.DecodeString(312669523));
        int lvar = (int)m_LittleEndianReader.bsjz().Position;
        LoadGlyphNames(lvar);
    }

    private void LoadTable_OS2()
    {
        FindTableAndSeek(StringDecoder.DecodeString(312653299));
        m_OS2Table = new Os2Table(m_LittleEndianReader);
    }

    [PortingHint(true)]
    private void LoadTable_glyf()
    {
        // Guards the load order: the Checksum of m_HorizontalHeader and the Flags of
        // m_HorizontalMetrics are passed to EntryTable2, so both objects must already exist.
        if (m_HorizontalHeader == null)
            throw new InvalidOperationException(StringDecoder.DecodeString(313136929));
        if (m_HorizontalMetrics == null)
            throw new InvalidOperationException(StringDecoder.DecodeString(313136853));
        FindTableAndSeek(StringDecoder.DecodeString(312653289));
        m_LocaTable = new EntryTable2(m_LittleEndianReader, m_HorizontalHeader.Checksum, m_HorizontalMetrics.Flags);
    }

    private void LoadTable_maxp()
    {
        FindTableAndSeek(StringDecoder.DecodeString(312653256));
        m_TtfPost = new RecordTable2(m_LittleEndianReader);
    }

    private FontDescriptor2 MakeFontInfo()
    {
        var info = new FontDescriptor2();

        info.EmHeight = m_ClsHead.cpug;
        info.XMin = m_ClsHead.XMin;
        info.YMin = m_ClsHead.YMin;
        info.XMax = m_ClsHead.XMax;
        info.YMax = m_ClsHead.YMax;

        // When the source has this table, the descriptor is flagged through ckez(true) and given
        // the value FixedPointReader reads at the table's offset.
        RecordHeader macNameTable = FindTableRecord(StringDecoder.DecodeString(312653124));
        if (macNameTable != null)
        {
            info.ckez(true);

            m_LittleEndianReader.bsjz().Position = macNameTable.GetSize();
            FixedPointReader macNameTable1 = new FixedPointReader(m_LittleEndianReader);
            info.ckfb(macNameTable1.aqro());
        }

        #region Reading ascent, descent values from correct tables

        // Plausibility window from EmHeight / 1.8 to EmHeight * 1.8; e.g. EmHeight 2048 gives
        // about 1137.8 to 3686.4.
        float minAscent = info.EmHeight / 1.8F;
        float maxAscent = info.EmHeight * 1.8F;

        // Only sTypoDescender decides useTypoMetrics; sTypoAscender is tested below, and only when
        // ceaa is positive.
        int sTypoAscender = m_OS2Table.TypoAscender - m_OS2Table.ceaa;
        int sTypoDescender = m_OS2Table.ceac + m_OS2Table.cead;
        bool useTypoMetrics = (sTypoDescender < maxAscent) && (sTypoDescender > minAscent);

        info.ckes(m_NameTable);

        // Values from m_HorizontalHeader are used when TypoAscender and ceaa are both zero or the
        // sum fell outside the window; otherwise Ascent and Descent come from ceac and cead.
        bool useTypoAsDefault = m_OS2Table.TypoAscender == 0 && m_OS2Table.ceaa == 0 || !useTypoMetrics;

        info.Ascent = useTypoAsDefault ? m_HorizontalHeader.Left : m_OS2Table.ceac;
        info.Descent = useTypoAsDefault ? -m_HorizontalHeader.Top : m_OS2Table.cead;
        // Uses ceac + cead only when the OS2 values are in use and ckey() is true, else Left - Top
        // + Right; e.g. Left 1800, Top -400, Right 100 gives Descent 400 and spacing 2300.
        info.LineSpacing = !useTypoAsDefault && info.ckey()
                            ? m_OS2Table.ceac + m_OS2Table.cead
                            : m_HorizontalHeader.Left - m_HorizontalHeader.Top + m_HorizontalHeader.Right;
        bool adjustedToBoundingBox = false;
        // The bounding box of the head object replaces the metrics only when all four hold: ceaa
        // is positive, sTypoAscender lies outside the window, the OS2 metrics were rejected, and
        // the spacing is zero or outside the window. EmHeight is then replaced by the box height
        // as well.
        if (m_OS2Table.ceaa > 0)
        {
            if (sTypoAscender > maxAscent || sTypoAscender < minAscent)
            {
                if (!useTypoMetrics)
                {
                    if (info.LineSpacing == 0 || info.LineSpacing > maxAscent || info.LineSpacing < minAscent)
                    {
                        info.Ascent = m_ClsHead.YMax;
                        info.Descent = -m_ClsHead.YMin;
                        info.LineSpacing = info.Ascent + info.Descent;
                        info.EmHeight = info.LineSpacing;
                        adjustedToBoundingBox = true;
                    }
                }
            }
        }
        // A positive Top also switches to the bounding box, keeping EmHeight, unless the block
        // above already did so.
        if (!adjustedToBoundingBox && m_HorizontalHeader.Top > 0)
        {
            info.Ascent = m_ClsHead.YMax;
            info.Descent = -m_ClsHead.YMin;
            info.LineSpacing = info.Ascent + info.Descent;
        }
        #endregion

        #region Remaining properties
        // Angle of the vector (Reserved2, Reserved3) in degrees, negated; e.g. Reserved3 1 and
        // Reserved2 5 give about -11.31.
        info.ItalicAngle = (float)(-(Math.Atan2(m_HorizontalHeader.Reserved3, m_HorizontalHeader.Reserved2) * 180 / Math.PI));
        info.StrikeoutSize = m_OS2Table.StrikeoutSize;
        info.StrikeoutPosition = m_OS2Table.StrikeoutPosition;
        info.SubscriptSize = m_OS2Table.SubscriptYSize;
        info.SubscriptOffset = m_OS2Table.SubscriptYOffset;
        info.SuperscriptSize = m_OS2Table.SuperscriptYSize;
        info.SuperscriptOffset = m_OS2Table.SuperscriptYOffset;

        // The OS2 style is used unless FsSelection is zero, in which case the head object's style
        // is used.
        info.Style = m_OS2Table.FsSelection == 0 ? m_ClsHead.GetFontStyle() : m_OS2Table.GetFontStyle();

        info.Panose = m_OS2Table.Panose;
        info.FamilyClass = m_OS2Table.FamilyClass;

        // in some font names Bold or Italic are present or type of fonts is known
        if (DataHelper.buvy(info.SubFamilyName, StringDecoder.DecodeString(312646632), true))
            info.Style |= System.Drawing.FontStyle.Bold;
        if (DataHelper.buvy(info.SubFamilyName, StringDecoder.DecodeString(312508152), true))
            info.Style |= System.Drawing.FontStyle.Italic;
        info.CapHeight = m_OS2Table.ceah;
        info.XHeight = m_OS2Table.ceag;
        // The renderer combines the object from LoadTable_maxp with the one from LoadTable_glyf,
        // so both loads must have run.
        info.Glyphs = m_TtfPost.CreateRenderer(m_LocaTable);
        info.ckev(m_TtfPost);
        // ckex gets true only when the mask-4 bit is set and the mask-8 bit is clear; e.g. FsType
        // 4 gives true and 12 gives false.
        info.ckex((m_OS2Table.FsType & 4) != 0
                  && (m_OS2Table.FsType & 8) == 0);
        #endregion

        return info;
    }

    /// <summary>
    /// Seeks to the beginning of the table.
    /// </summary>
    private void FindTableAndSeek(string tableTag)
    {
        // GetSize() is used as the table's file offset; a missing tag throws from GetTableRecord
        // instead of seeking.
        RecordHeader table = GetTableRecord(tableTag);
        m_LittleEndianReader.bsjz().Position = table.GetSize();
    }

    [PortingHint(true)]
    internal RecordHeader GetTableRecord(string tableTag)
    {
        RecordHeader result = FindTableRecord(tableTag);
        if (result == null)
            throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(313136779), tableTag));
        return result;
    }

    /// <summary>
    /// Finds the table if present.
    /// </summary>
    internal RecordHeader FindTableRecord(string tableTag)
    {
        return (RecordHeader)m_Tables[tableTag];
    }

    /// <summary>
    /// Returns the binary data of a required table.
    /// </summary>
    internal byte[] ReadTableBytes(string tableTag)
    {
        RecordHeader tableEntry = GetTableRecord(tableTag);
        m_LittleEndianReader.bsjz().Position = tableEntry.GetSize();
        return m_LittleEndianReader.bskj(tableEntry.ainz);
    }

    /// <summary>
    /// Writes the tables.
    /// </summary>
    /// <returns>Offset to the table directory.</returns>
    private int WriteTables(bool hasTypographicTables)
    {
        // Writes the directory header and records at the writer's current position. WriteFontFile
        // calls it twice: first to reserve the space, then after the table bodies have updated
        // each record's offset, checksum and length. The version written is 0x00010000 whatever
        // the source held.
        m_LittleEndianWriter.WriteInt32(65536);

        List<RecordHeader> tagsToCopy = new List<RecordHeader>();
        AddTagsToList(minimumRequiredTypographicTables, tagsToCopy);
        if (hasTypographicTables)
            AddTagsToList(optionalTypographicTables, tagsToCopy);

        m_LittleEndianWriter.WriteInt16(tagsToCopy.Count); // numTables

        int v = allowedNumTables[tagsToCopy.Count];

        int power = 1 << v;
        int searchRange = power * 16;

        m_LittleEndianWriter.WriteInt16(searchRange); // searchRange

        m_LittleEndianWriter.WriteInt16(v); // entrySelector
        // Last header field is count * 16 - searchRange; e.g. 4 tables give allowedNumTables[4] =
        // 0, so searchRange is 16 and this field is 48.
        m_LittleEndianWriter.WriteInt16(tagsToCopy.Count * 16 - searchRange);

        // Each directory record takes 16 bytes, so the table data begins count * 16 bytes past the
        // end of the header.
        int tablesDataStart = (int)m_LittleEndianWriter.GetBaseStream().Position + tagsToCopy.Count * 16;
        foreach (RecordHeader cur in tagsToCopy)
            cur.WriteTo(m_LittleEndianWriter);

        return tablesDataStart;
    }

    private void AddTagsToList(string[] tagNames, List<RecordHeader> dest)
    {
        // Tags missing from the source are skipped, so the directory lists only present tables, in
        // array order.
        foreach (var tag in tagNames)
        {
            RecordHeader table = FindTableRecord(tag);
            if (table != null)
                dest.Add(table);
        }
    }


    private void WriteTablesContent(bool hasTypographicTables)
    {
        // The call order here sets the file layout of the bodies. Each call records the new offset
        // in its RecordHeader, which the second WriteTables pass emits. A missing tag is skipped
        // by WriteSimpleTableData but throws in WriteModifiedTable.
        WriteSimpleTableData(StringDecoder.DecodeString(312653279));
        WriteModifiedTable(StringDecoder.DecodeString(312653266), m_HorizontalHeader.ToStream());
        WriteModifiedTable(StringDecoder.DecodeString(312653308), m_HorizontalMetrics.ToStream());
        WriteModifiedTable(StringDecoder.DecodeString(312653289), m_LocaTableData);
        WriteSimpleTableData(StringDecoder.DecodeString(312653200));
        WriteSimpleTableData(StringDecoder.DecodeString(312653233));
        WriteSimpleTableData(StringDecoder.DecodeString(312653213));
        WriteModifiedTable(StringDecoder.DecodeString(312653242), m_HheaTableData);
        WriteModifiedTable(StringDecoder.DecodeString(312653223), m_HmetxTableData);

        if (hasTypographicTables)
        {
            WriteSimpleTableData(StringDecoder.DecodeString(312653299));
            WriteSimpleTableData(StringDecoder.DecodeString(312669523));
            WriteModifiedTable(StringDecoder.DecodeString(312653256), m_TtfPost.ToStream());
            WriteModifiedTable(StringDecoder.DecodeString(312653190), m_CfPost.ToStream());
        }
    }

    private void WriteModifiedTable(string tag, MemoryStream buffer)
    {
        RecordHeader table = GetTableRecord(tag);
        // After these lines the record describes the new copy: output offset, checksum of the
        // written bytes and their length.
        table.SetSize((int)m_LittleEndianWriter.GetBaseStream().Position);
        // GetBuffer can be longer than the data, so only Length bytes are written and checksummed.
        m_LittleEndianWriter.WriteBytes(buffer.GetBuffer(), 0, (int)buffer.Length);
        table.ainx = RecordHeader.ComputeChecksum(buffer.GetBuffer(), 0, (int)buffer.Length);
        table.ainz = (int)buffer.Length;

        WritePaddingBytes();
    }

    private void WriteSimpleTableData(string tag)
    {
        RecordHeader tableEntry = FindTableRecord(tag);
        if (tableEntry == null)
            return;
        m_LittleEndianReader.bsjz().Position = tableEntry.GetSize();
        byte[] data = m_LittleEndianReader.bskj(tableEntry.ainz);
        // Only the offset is updated; checksum and length stay as read because the bytes are
        // copied unchanged.
        tableEntry.SetSize((int)m_LittleEndianWriter.GetBaseStream().Position);
        m_LittleEndianWriter.WriteBytes(data, 0, data.Length);

        WritePaddingBytes();
    }

    private void WritePaddingBytes()
    {
        DataHelper.buvb(m_LittleEndianWriter.GetBaseStream(), 4);
    }

    private bool ReadCollectionDirDescriptor()
    {
        // Always rewinds to 0 first, so the stream's earlier position does not matter; callers
        // that get false set their own position afterwards.
        m_LittleEndianReader.bsjz().Position = 0;
        // A collection must start with four characters equal to this StringDecoder.DecodeString
        // result.
        if (new string(m_LittleEndianReader.bskm(4)) != StringDecoder.DecodeString(312652341))
            return false;

        int v = m_LittleEndianReader.bska();
        if (v != 0x00010000 && v != 0x00020000)
            return false;

        // A count of 3 needs at least 12 more bytes; a negative or larger count is rejected before
        // dirTable is allocated.
        int fontCount = m_LittleEndianReader.bska();
        Stream collectionStream = m_LittleEndianReader.bsjz();
        long remainingBytes = collectionStream.Length - collectionStream.Position;
        if (fontCount < 0 || (long)fontCount * 4 > remainingBytes)
            return false;

        numFonts = fontCount;
        dirTable = new uint[numFonts];
        for (int i = 0; i < numFonts; i++)
            dirTable[i] = m_LittleEndianReader.bskb();

        //ulDsigTag
        //ulDsigLength
        //ulDsigOffset
        if (0x00020000 == v)
        {
            m_LittleEndianReader.bskb();
            m_LittleEndianReader.bskb();
            m_LittleEndianReader.bskb();
        }
        return true;

    }

    [PortingHint(true)]
    private ResourceEntry2[] ReadFontDirsForCollection()
    {
        if (numFonts <= 0)
            throw new InvalidOperationException(StringDecoder.DecodeString(313136827));

        List<ResourceEntry2> result = new List<ResourceEntry2>();

        for (int r = 0; r < numFonts; r++)
        {
            // Each member's directory is scanned for one tag only. That table's records are parsed
            // for names, and each full name is mapped in dirLocs to the member's offset.
            m_LittleEndianReader.bsjz().Position = dirTable[r];
            var numTables = ReadSFNTVersion();
            if (numTables <= 0)
                throw new InvalidOperationException(StringDecoder.DecodeString(313136827));
            for (var i = 0; i < numTables; i++)
            {
                RecordHeader tableEntry = new RecordHeader(m_LittleEndianReader);

                //if tag is found then the table instance does exist.
                if (tableEntry.GetSignature() == StringDecoder.DecodeString(312669523))
                {
                    int offsetToData = tableEntry.GetSize();
                    // The position is saved because LoadGlyphNames moves the reader into the table
                    // data, and the scan must resume at the next directory record.
                    long savedDirPosition = m_LittleEndianReader.bsjz().Position;
                    m_LittleEndianReader.bsjz().Position = offsetToData;
                    LoadGlyphNames(offsetToData);
                    foreach (string glyphName in m_NameTable.GetAllValues(NameKey.FullName))
                    {
                        // A name shared by two members ends up pointing at the later member.
                        dirLocs[glyphName] = dirTable[r];
                    }

                    var res = m_NameTable.GetRecords();
                    if (res != null)
                        result.AddRange(res);
                    m_LittleEndianReader.bsjz().Position = savedDirPosition;
                }
            }
        }

        return result.ToArray();
    }


    [PortingHint(true)]
    private void LoadGlyphNames(int offset)
    {
        // Only a leading field of 0 is accepted; string positions are offset + stringOffset +
        // nameOffset, e.g. 1000 + 50 + 10 reads from 1060.
        if (m_LittleEndianReader.bskd() != 0)
            throw new InvalidOperationException(StringDecoder.DecodeString(313136735));
        ushort count = m_LittleEndianReader.bskd();
        ushort stringOffset = m_LittleEndianReader.bskd();

        m_NameTable = new StringTable();
        Encoding targetEncoding;

        for (int i = 0; i < count; i++)
        {
            // Read header
            int platformID = m_LittleEndianReader.bskd();
            int platformEncodingID = m_LittleEndianReader.bskd();
            int languageID = m_LittleEndianReader.bskd();
            int nameKey = m_LittleEndianReader.bskd();
            int length = m_LittleEndianReader.bskd();
            int nameOffset = m_LittleEndianReader.bskd();
            targetEncoding = null;

            // Records from platforms other than 0, 1 and 3, and Macintosh records with an unlisted
            // encoding, get no encoding and are skipped.
            switch (platformID)
            {
                case 0: // Unicode
                    targetEncoding = Encoding.BigEndianUnicode;
                    break;

                case 1: // Macintosh
                    {
                        switch (platformEncodingID)
                        {
                            case 2:
                                targetEncoding = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475723));
                                break;
                            case 0: // Apple Roman
                            case 1: // Apple Japanese
                            case 3: // Apple Korean
                            case 25: // Apple Simplified Chinese
                                targetEncoding = EncodingHelper.GetEncodingByCodePage(1252);
                                break;
                        }
                        break;
                    }
                case 3: // Microsoft Windows
                    {
                        switch (platformEncodingID)
                        {
                            case 4:
                                targetEncoding = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475723));
                                break;
                            case 10:
                            case 0:
                            case 1:
                                targetEncoding = Encoding.BigEndianUnicode;
                                break;
                            default:
                                targetEncoding = EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475680));
                                break;
                        }
                        break;
                    }
            }
            if (targetEncoding == null)
                continue;

            // Remember location
            int savedLocation = (int)m_LittleEndianReader.bsjz().Position;

            // Jump to NAME record
            m_LittleEndianReader.bsjz().Position = offset + stringOffset + nameOffset;

            // Raw read
            byte[] data = m_LittleEndianReader.bskj(length);
            string glyphName;
            // When the encoding's BodyName equals this StringDecoder.DecodeString result, zero
            // bytes are dropped before decoding; e.g. 00 41 00 42 becomes 41 42.
            if (targetEncoding.BodyName == StringDecoder.DecodeString(312475723))
            {
                byte[] buffer = new byte[data.Length];
                int count2 = 0;
                foreach (var t in data)
                {
                    if (t != 0)
                        buffer[count2++] = t;
                }
                glyphName = targetEncoding.GetString(buffer, 0, count2);
            }
            else
                glyphName = targetEncoding.GetString(data);
            // The first string for a given key and language is kept and later duplicates are
            // ignored.
            if (m_NameTable.GetValueAt((NameKey)nameKey, languageID) == null)
                m_NameTable.SetValue((NameKey)nameKey, languageID, glyphName);

            // Restore position after read
            m_LittleEndianReader.bsjz().Position = savedLocation;
        }
    }

    private void WriteFontFile(bool hasTypographicTables, Stream fontResult)
    {
        m_LittleEndianWriter = new EndianBinaryWriter(fontResult);

        // The first pass reserves the directory and gives the data start, then the bodies are
        // written and the writer rewinds to rewrite the directory. Without the second pass the
        // directory would keep the source offsets.
        int tablesDataStart = WriteTables(hasTypographicTables);
        m_LittleEndianWriter.GetBaseStream().Position = tablesDataStart;

        WriteTablesContent(hasTypographicTables);
        m_LittleEndianWriter.GetBaseStream().Position = 0;
        WriteTables(hasTypographicTables);
    }

    internal void CopyGlyphTable(FontDescriptor2 info, Stream newFont)
    {
        if (info == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(313136760));

        if (newFont == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(313136655));

        // Allowed only when ckey() is true; copies the raw bytes of the table for this tag, which
        // MakeFontInfo also checks, straight to newFont.
        if (!info.ckey())
            throw new InvalidOperationException(StringDecoder.DecodeString(313136642));

        using (Stream fontStream = info.Data.OpenStream())
        {
            m_LittleEndianReader = new BigEndianReader4(fontStream);
            ReadTablesOfFontFullNameAndInfo(info.FullFontName);

            RecordHeader table = FindTableRecord(StringDecoder.DecodeString(312653124));
            if (table == null)
            {
                throw new InvalidOperationException(StringDecoder.DecodeString(313136690));
            }
            m_LittleEndianReader.bsjz().Position = table.GetSize();
            byte[] buffer = new byte[table.ainz];
            m_LittleEndianReader.bsjz().Read(buffer, 0, buffer.Length);
            newFont.Write(buffer, 0, buffer.Length);
        }
    }
}
