/*
 * Reads and rewrites fonts stored as a table directory of tagged entries with offsets and lengths,
 * optionally wrapped in a collection header that lists several fonts by offset. The load, reload,
 * save and export paths first point the shared reader at a stream and call SelectFont, which fills
 * the tables map from the collection member matching a full name or from the single directory at
 * offset 0. Later Load methods seek through that map and keep their parsed results in instance
 * fields. BuildFont turns those fields into a GlyphFont, while Save rebuilds glyph tables, copies
 * or rewrites the other tables and writes a fresh directory twice around them. Because all state
 * lives in fields, one instance cannot serve several calls at once, and values from one call can
 * remain visible to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class FontSerializer
{
    private EndianBinaryReader reader;

    /// <summary>
    /// Directory of the selected font keyed by table tag; replaced on each successful
    /// ReadTableDirectory and needed by every lookup method, so those fail until a directory has
    /// been read.
    /// </summary>
    private TableMap<FileHeader15> tables;

    private BitmapHeader7 bitmapHeader;

    private HeaderTable headerTable;

    private PreviewHeader previewHeader;

    private LocalizedStrings names;

    private BinaryHeader2 binaryHeader;

    private SparseTable sparseTable;

    private ObjectRecordCollection records;

    private StringTableChunk stringTable;

    private BinaryPayloadWriter3 writer;

    /// <summary>
    /// These three streams come from GlyphTableBuilder in Save and are written back by WriteTables;
    /// they are set only after BuildTables returns a matching glyph count.
    /// </summary>
    private MemoryStream indexStream;

    private MemoryStream dataStream;

    private MemoryStream componentStream;

    /// <summary>
    /// Filled by ReadCollectionHeader; each offset is the absolute position of one font's directory
    /// within the collection stream.
    /// </summary>
    private int fontCount;

    private uint[] fontOffsets;

    /// <summary>
    /// Maps every full name found in a collection to that font's directory offset; a later font
    /// with the same name overwrites the earlier one, and entries are never removed, so they carry
    /// over between calls on this instance.
    /// </summary>
    private readonly IDictionary<string, uint> fontOffsetsByName = new Dictionary<string, uint>();

    /// <summary>
    /// Tags written into the output directory whenever the source map has them; WriteDirectory
    /// lists them first, in this order.
    /// </summary>
    private static readonly string[] requiredTables =
        {
            ResourceStrings2.GetString(-923530109), ResourceStrings2.GetString(-923530096), ResourceStrings2.GetString(-923302040), ResourceStrings2.GetString(-923530099),
            ResourceStrings2.GetString(-923530108), ResourceStrings2.GetString(-923530097), ResourceStrings2.GetString(-923530100), ResourceStrings2.GetString(-923530091)
        };

    /// <summary>
    /// Tags appended after the required ones only for a pure write; these 22 plus the 8 required
    /// give at most 30 directory entries.
    /// </summary>
    private static readonly string[] optionalTables =
        {
            ResourceStrings2.GetString(-923530220), ResourceStrings2.GetString(-923530227), ResourceStrings2.GetString(-923530202), ResourceStrings2.GetString(-923530216),
            ResourceStrings2.GetString(-923530217), ResourceStrings2.GetString(-923530239), ResourceStrings2.GetString(-923530238), ResourceStrings2.GetString(-923530229),
            ResourceStrings2.GetString(-923530232), ResourceStrings2.GetString(-923530233), ResourceStrings2.GetString(-923530206), ResourceStrings2.GetString(-923530204),
            ResourceStrings2.GetString(-923530199), ResourceStrings2.GetString(-923530198), ResourceStrings2.GetString(-923530195), ResourceStrings2.GetString(-923530194),
            ResourceStrings2.GetString(-923530189), ResourceStrings2.GetString(-923530188), ResourceStrings2.GetString(-923530185), ResourceStrings2.GetString(-923530184),
            ResourceStrings2.GetString(-923530181), ResourceStrings2.GetString(-923530180)
        };

    /// <summary>
    /// Indexed by the number of directory entries, 0 through 30, giving the exponent for the
    /// binary-search header fields; for example 10 entries give 3.
    /// </summary>
    private static readonly int[] entrySelectors =
        {
            0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3,
            4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4
        };
    /// <summary>
    /// Shared empty result for an unavailable source, so that path never returns null.
    /// </summary>
    private static readonly LabelRecord2[] emptyRecords = { };

    /// <summary>
    /// The opened stream is disposed before returning, so the font keeps only the source object and
    /// later calls such as Save or ReloadFrom reopen it.
    /// </summary>
    public GlyphFont LoadFrom(StreamSourceBase2 dxfPath, string password)
    {
        using (Stream stream = dxfPath.OpenStream())
        {
            GlyphFont font = this.LoadStream(stream, password);
            font.SetSource(dxfPath);
            return font;
        }
    }

    public GlyphFont LoadFile(string dxfPath, string password)
    {
        return this.LoadFrom(new FileStreamSource(dxfPath), password);
    }

    public GlyphFont LoadBytes(byte[] dxfPath, string password)
    {
        return this.LoadFrom(new ByteArrayStreamSource2(dxfPath), password);
    }

    /// <summary>
    /// The order matters: SelectFont fills the table map every later step seeks through,
    /// LoadSparseTable needs the header and preview tables read first, and BuildFont uses all of
    /// them. password is matched against full names only when the stream is a collection.
    /// </summary>
    public GlyphFont LoadStream(Stream dxfPath, string password)
    {
        this.reader = new EndianBinaryReader(dxfPath);
        this.SelectFont(password);
        this.LoadBitmapHeader();
        this.LoadNameTable();
        this.LoadHeaderTable();
        this.LoadBinaryHeader();
        this.LoadPreviewHeader();
        this.LoadSparseTable();
        this.LoadRecords();
        return this.BuildFont();
    }

    /// <summary>
    /// Refreshes only the style flags and minor version, from the string table of the font's own
    /// source reselected by its PostScript name; SeekTable throws if that table is missing.
    /// </summary>
    public void ReloadFrom(GlyphFont cadDwgImage)
    {
        using (Stream stream = cadDwgImage.GetSource().OpenStream())
        {
            this.reader = new EndianBinaryReader(stream);
            this.SelectFont(cadDwgImage.GetPostScriptName());
            this.LoadStringTable();
            if (this.stringTable != null)
            {
                cadDwgImage.SetStyleFlags(this.stringTable.Flags);
                cadDwgImage.SetVersionMinor(this.stringTable.Mode);
            }
        }
    }

    internal LabelRecord2[] LoadItemsFromFile(string dxfPath)
    {
        return this.LoadItems(new FileStreamSource(dxfPath));
    }

    /// <summary>
    /// Returns the source itself when it is unavailable or not a collection; otherwise each font
    /// becomes an in-memory copy whose directory offsets are made relative to the copy.
    /// </summary>
    public StreamSourceBase2[] SplitCollection(StreamSourceBase2 dxfPath)
    {
        if (!dxfPath.IsAvailable())
        {
            return new StreamSourceBase2[] { dxfPath };
        }

        using (Stream stream = dxfPath.OpenStream())
        {
            this.reader = new EndianBinaryReader(stream);
            if (this.ReadCollectionHeader())
            {
                StreamSourceBase2[] pathArr = new StreamSourceBase2[this.fontCount];
                for (int i = 0; i < this.fontCount; i++)
                {
                    // Each copy takes every byte from the font's directory offset to the end of
                    // the stream, not only that font's own tables.
                    stream.Position = this.fontOffsets[i];
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        byte[] data = new byte[65536];
                        while (true)
                        {
                            int read = stream.Read(data, 0, data.Length);
                            if (read <= 0)
                            {
                                break;
                            }

                            memoryStream.Write(data, 0, read);
                        }

                        memoryStream.Position = 0;
                        // Rebasing runs on the complete copy, from position 0, so the directory is
                        // read at its start.
                        this.RebaseOffsets(memoryStream, this.fontOffsets[i]);
                        pathArr[i] = new ByteArrayStreamSource2(memoryStream.ToArray());
                    }
                }

                return pathArr;
            }
            else
            {
                return new StreamSourceBase2[] { dxfPath };
            }
        }
    }

    /// <summary>
    /// Walks the directory: skips the version, reads the entry count, skips the three search
    /// fields, then for each 16-byte entry skips tag and checksum, rewrites the offset in place and
    /// skips the length. Example: an offset of 0x1200 in a font copied from 0x1000 becomes 0x200.
    /// </summary>
    private void RebaseOffsets(MemoryStream stream, uint baseAddress)
    {
        EndianBinaryReader reader = new EndianBinaryReader(stream);
        reader.GetBaseStream().Seek(4, SeekOrigin.Begin);
        int tableCount = reader.ReadUInt16();
        reader.GetBaseStream().Seek(6, SeekOrigin.Current);
        for (int i = 0; i < tableCount; i++)
        {
            reader.GetBaseStream().Seek(8, SeekOrigin.Current);
            long currentPos = reader.GetBaseStream().Position;
            int valueSub = reader.ReadInt32() - (int)baseAddress;
            // Steps back over the offset just read so the new value overwrites it; writing
            // bytes[3] first stores the value big-endian on a little-endian host.
            reader.GetBaseStream().Position = currentPos;
            byte[] bytes = BitConverter.GetBytes(valueSub);
            stream.WriteByte(bytes[3]);
            stream.WriteByte(bytes[2]);
            stream.WriteByte(bytes[1]);
            stream.WriteByte(bytes[0]);
            reader.GetBaseStream().Seek(4, SeekOrigin.Current);
        }
    }

    /// <summary>
    /// Collection members come back enabled and single fonts disabled; when the directory at offset
    /// 0 is invalid as well, the result is null. Every item gets the source as icon and, when a
    /// table map exists, the binary header as owner, which stays unset when that table is absent.
    /// </summary>
    internal LabelRecord2[] LoadItems(StreamSourceBase2 dxfPath)
    {
        int count;

        if (!dxfPath.IsAvailable())
        {
            return FontSerializer.emptyRecords;
        }

        using (Stream stream = dxfPath.OpenStream())
        {
            this.reader = new EndianBinaryReader(stream);
            LabelRecord2[] totAll = null;
            LabelRecord2[] tot;
            if (this.ReadCollectionHeader())
            {
                LabelRecord2[] data = this.ReadCollectionItems();

                tot = data;
                for (count = 0; count < tot.Length; count++)
                {
                    LabelRecord2[] totArr = tot;
                    totArr[count].SetIcon(dxfPath);
                    totArr[count].SetEnabled(true);
                }

                totAll = data;
            }
            else if (this.ReadTableDirectory(0))
            {
                this.LoadNameTable();

                LabelRecord2[] data2 = this.names.BuildPairs();
                tot = data2;
                for (count = 0; count < tot.Length; count++)
                {
                    LabelRecord2 totArr2 = tot[count];
                    totArr2.SetIcon(dxfPath);
                    totArr2.SetEnabled(false);
                }

                totAll = data2;
            }

            if (totAll != null && this.tables != null)
            {
                this.LoadBinaryHeader();
                tot = totAll;
                for (count = 0; count < tot.Length; count++)
                {
                    tot[count].SetOwner(this.binaryHeader);
                }
            }

            return totAll;
        }
    }

    /// <summary>
    /// Argument checks cover the font, paper and output stream only. Symbolic fonts and
    /// isUpdateBlockRecord copy the source bytes unchanged; otherwise glyph tables are rebuilt from
    /// paper, glyph counts in the header and preview tables are updated, and the font is rewritten
    /// with a new directory.
    /// </summary>
    public void Save(GlyphFont cadDwgImage, SortedKeyList fuben, SortedKeyList paper, Stream outputStream, bool isUseOrginalDxf, bool isUpdateBlockRecord)
    {
        if (cadDwgImage == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923521553));
        }

        if (paper == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923521548));
        }

        if (outputStream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923521543));
        }

        using (Stream stream = cadDwgImage.GetSource().OpenStream())
        {
            this.reader = new EndianBinaryReader(stream);
            this.SelectFont(cadDwgImage.GetPostScriptName());
            if (isUpdateBlockRecord || cadDwgImage.IsSymbolic())
            {
                // A second stream on the source is opened so the copy starts at byte 0, apart from
                // the first stream that SelectFont has moved.
                using (Stream sourceStream = cadDwgImage.GetSource().OpenStream())
                {
                    ConversionUtilities.CopyStream(sourceStream, outputStream);
                    return;
                }
            }

            this.LoadBitmapHeader();
            this.LoadHeaderTable();
            this.LoadPreviewHeader();
            this.LoadSparseTable();
            // records and stringTable are loaded only in this mode, and WriteTables touches them
            // only in the same mode.
            if (isUseOrginalDxf)
            {
                this.LoadRecords();
                this.LoadStringTable();
            }

            bool convert2 = this.bitmapHeader.ShortF == 0;
            GlyphTableBuilder convertPoint = new GlyphTableBuilder(this.reader, convert2);
            // Rebuilding reads the existing index and data tables through the same reader;
            // GetTableEntry throws if either is absent.
            ushort writeHeadVersion = (ushort)convertPoint.BuildTables(this.GetTableEntry(ResourceStrings2.GetString(-923530440)), this.GetTableEntry(ResourceStrings2.GetString(-923530445)), this.sparseTable, paper);
            // A glyph count different from the paper collection's count aborts before anything
            // reaches the output.
            if (writeHeadVersion != paper.GetCount())
            {
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521586));
            }

            this.indexStream = convertPoint.GetIndexStream();
            this.dataStream = convertPoint.GetDataStream();
            this.componentStream = convertPoint.GetComponentStream();
            this.previewHeader.GlyphCount = writeHeadVersion;
            this.headerTable.GlyphCount = writeHeadVersion;
            if (isUseOrginalDxf)
            {
                this.records.AddAuxiliaryRecord(fuben);
                this.stringTable.Reset(paper);
            }

            this.WriteFont(isUseOrginalDxf, outputStream);
        }
    }

    /// <summary>
    /// Also marks the font symbolic and sets its italic flag when the tagged table looked up below
    /// exists. A font that has that table but no index table yields an empty dictionary; otherwise
    /// glyph data are built from the index and data tables for pageNumber.
    /// </summary>
    internal Dictionary<int, ViewState2> ReadPairAdjustments(GlyphFont cadDwgImage, SortedKeyList fuben, int pageNumber)
    {
        if (cadDwgImage == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923521622));
        }

        if (fuben == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923521601));
        }

        Dictionary<int, ViewState2> data;
        using (Stream stream = cadDwgImage.GetSource().OpenStream())
        {
            this.reader = new EndianBinaryReader(stream);
            this.SelectFont(cadDwgImage.GetPostScriptName());
            this.LoadBitmapHeader();
            bool convert = this.bitmapHeader.ShortF == 0;
            GlyphTableBuilder convertPoint = new GlyphTableBuilder(this.reader, convert);

            FileHeader15 item = this.FindEntry(ResourceStrings2.GetString(-923521660));
            if (item != null)
            {
                cadDwgImage.SetSymbolic(true);
                this.reader.GetBaseStream().Position = item.Offset;
                ShapeResourceHandler handler = new ShapeResourceHandler(this.reader);
                cadDwgImage.SetItalic(handler.HasData());
            }

            // Same tag as the lookup above, so b is non-null exactly when item is.
            FileHeader15 b = this.FindEntry(ResourceStrings2.GetString(-923521660));
            FileHeader15 paper = this.FindEntry(ResourceStrings2.GetString(-923530440));
            if (paper == null && b != null)
            {
                data = new Dictionary<int, ViewState2>();
            }
            else
            {
                data = convertPoint.BuildGlyphs(paper, this.GetTableEntry(ResourceStrings2.GetString(-923530445)), fuben, pageNumber);
            }
        }

        return data;
    }

    private void LoadStringTable()
    {
        this.SeekTable(ResourceStrings2.GetString(-923530268));
        this.stringTable = new StringTableChunk(this.reader);
    }

    /// <summary>
    /// Reads the 12-byte directory header at the current position and returns the entry count, or
    /// -1 when the leading version matches neither accepted value; a count of 0 is returned as is
    /// and callers treat it as failure.
    /// </summary>
    private int ReadOffsetTable()
    {
        const int TrueTypeVersion = 65536;
        const int OpenTypeTag = 1330926671;

        int cookieLong = this.reader.ReadInt32();

        if (cookieLong != TrueTypeVersion && cookieLong != OpenTypeTag)
        {
            return -1;
        }

        ushort tableCount = this.reader.ReadUInt16();

        // The three search-helper fields are skipped; WriteDirectory recomputes them on output.
        this.reader.ReadUInt16();
        this.reader.ReadUInt16();
        this.reader.ReadUInt16();

        return (tableCount);
    }

    /// <summary>
    /// For a collection the name must be one of the full names gathered by ReadCollectionItems; an
    /// unknown name or unreadable member directory throws, as does a non-collection whose directory
    /// at offset 0 is invalid.
    /// </summary>
    private void SelectFont(string password)
    {
        if (this.ReadCollectionHeader())
        {
            this.ReadCollectionItems();

            uint item;
            if (!this.fontOffsetsByName.TryGetValue(password, out item) || !this.ReadTableDirectory((int)item))
            {
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521655));
            }
        }
        else if (!this.ReadTableDirectory(0))
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521686));
        }
    }

    /// <summary>
    /// A failed read leaves the previous table map in place, because the map is replaced only after
    /// a positive count.
    /// </summary>
    private bool ReadTableDirectory(int position)
    {
        this.reader.GetBaseStream().Position = position;
        int itenmCount = this.ReadOffsetTable();
        if (itenmCount <= 0)
        {
            return false;
        }

        this.tables = new TableMap<FileHeader15>();

        for (int count = 0; count < itenmCount; count++)
        {
            FileHeader15 item = new FileHeader15(this.reader);
            this.tables.Add(item.Tag, item);
        }

        return itenmCount > 0;
    }

    /// <summary>
    /// Positions the reader at a required table's data; throws through GetTableEntry when the tag
    /// is absent.
    /// </summary>
    private void SeekTable(string headerName)
    {
        FileHeader15 dataBuffer = this.GetTableEntry(headerName);
        this.reader.GetBaseStream().Position = dataBuffer.Offset;
    }

    private void LoadBitmapHeader()
    {
        this.SeekTable(ResourceStrings2.GetString(-923530704));
        this.bitmapHeader = new BitmapHeader7(this.reader);
    }

    private void LoadHeaderTable()
    {
        this.SeekTable(ResourceStrings2.GetString(-923530747));
        this.headerTable = new HeaderTable(this.reader);
    }

    private void LoadPreviewHeader()
    {
        this.SeekTable(ResourceStrings2.GetString(-923530721));
        this.previewHeader = new PreviewHeader(this.reader);
    }

    /// <summary>
    /// Passes the table start because ReadNameTable resolves string offsets relative to it.
    /// </summary>
    private void LoadNameTable()
    {
        this.SeekTable(ResourceStrings2.GetString(-923301175));
        int currentPos = (int)this.reader.GetBaseStream().Position;
        this.ReadNameTable(currentPos);
    }

    /// <summary>
    /// Optional table: when absent, binaryHeader keeps whatever value it had, and that value
    /// decides which branch BuildFont takes.
    /// </summary>
    private void LoadBinaryHeader()
    {
        FileHeader15 item = this.FindEntry(ResourceStrings2.GetString(-923525336));
        if (item != null)
        {
            this.reader.GetBaseStream().Position = item.Offset;
            this.binaryHeader = new BinaryHeader2(this.reader);
        }
    }

    /// <summary>
    /// Guards the required order: the sparse table is sized from both glyph counts, so
    /// LoadHeaderTable and LoadPreviewHeader must run first.
    /// </summary>
    private void LoadSparseTable()
    {
        if (this.headerTable == null)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521757));
        }

        if (this.previewHeader == null)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521769));
        }

        this.SeekTable(ResourceStrings2.GetString(-923530742));

        this.sparseTable = new SparseTable(this.reader, this.headerTable.GlyphCount, this.previewHeader.GlyphCount);
    }

    private void LoadRecords()
    {
        this.SeekTable(ResourceStrings2.GetString(-923530709));
        this.records = new ObjectRecordCollection(this.reader);
    }

    /// <summary>
    /// Copies metrics from the parsed headers into a new GlyphFont. Without the binary header,
    /// vertical metrics come from the header table; with it, they come from the binary header when
    /// its extent and limit look plausible against the units per em, falling back to header-table
    /// or bitmap-header values otherwise.
    /// </summary>
    private GlyphFont BuildFont()
    {
        GlyphFont dxf = new GlyphFont();
        dxf.SetUnitsPerEm(this.bitmapHeader.Flags2);
        dxf.SetStrikeoutSize(this.bitmapHeader.ShortA);
        dxf.SetStrikeoutPos(this.bitmapHeader.ShortB);
        dxf.SetSubscriptSize(this.bitmapHeader.ShortC);
        dxf.SetFamilyClass(this.bitmapHeader.ShortD);

        FileHeader15 item = this.FindEntry(ResourceStrings2.GetString(-923521660));
        if (item != null)
        {
            dxf.SetSymbolic(true);
            this.reader.GetBaseStream().Position = item.Offset;
            ShapeResourceHandler handler = new ShapeResourceHandler(this.reader);
            dxf.SetItalic(handler.HasData());
        }

        // Valid reflects only whether this tag exists; the same tag is looked up again for
        // kerningOffset below.
        dxf.SetValid(this.FindEntry(ResourceStrings2.GetString(-923528305)) != null);
        FileHeader15 glyphMap = this.FindEntry(ResourceStrings2.GetString(-923530354));
        if (glyphMap != null)
        {
            dxf.glyphMapOffset = glyphMap.Offset;
        }

        FileHeader15 kerning = this.FindEntry(ResourceStrings2.GetString(-923528305));
        if (kerning != null)
        {
            dxf.kerningOffset = kerning.Offset;
        }

        // Plausibility window for a summed height: with 1000 units per em it runs from about 555.6
        // to 1800, both ends excluded.
        float lowerBound = dxf.GetUnitsPerEm() / 1.8F;
        float upperBound = dxf.GetUnitsPerEm() * 1.8F;
        if (this.binaryHeader == null)
        {
            // Descender is stored negated here, while the binary-header path can store Limit as
            // read.
            dxf.SetAscender(this.headerTable.fontRevisionHigh);
            dxf.SetDescender(-this.headerTable.fontRevisionLow);
            dxf.SetXHeight((this.headerTable.fontRevisionHigh - this.headerTable.fontRevisionLow) + this.headerTable.checksumAdjustment);
            // On this path the scale, style flags, cmap and tables are set only inside this
            // condition.
            if (this.headerTable.fontRevisionLow > 0)
            {
                dxf.SetAscender(this.bitmapHeader.ShortD);
                dxf.SetDescender(-this.bitmapHeader.ShortB);
                dxf.SetXHeight(dxf.GetAscender() + dxf.GetDescender());
                // Scale in degrees from atan2 of the two header fields, negated: modifiedLow 1 and
                // modifiedHigh 1 give -45.
                dxf.SetScale((float)(-Math.Atan2((double)this.headerTable.modifiedLow, (double)this.headerTable.modifiedHigh) * 180 / Math.PI));

                dxf.SetOutlines(this.bitmapHeader.GetFlags());
                if (ConversionUtilities.ContainsText(dxf.GetFullName(), ResourceStrings2.GetString(-923526789), true))
                {
                    dxf.SetOutlines(dxf.GetOutlines() | FontStyle3.Bold);
                }

                if (ConversionUtilities.ContainsText(dxf.GetFullName(), ResourceStrings2.GetString(-923521283), true))
                {
                    dxf.SetOutlines(dxf.GetOutlines() | FontStyle3.Italic);
                }

                dxf.SetCmap(this.records.Render(this.sparseTable));
                dxf.SetTables(this.records);
                if ((dxf.GetAscender() + dxf.GetDescender()) > dxf.GetXHeight())
                {
                    dxf.SetXHeight(dxf.GetAscender() + dxf.GetDescender());
                }
            }

            return dxf;
        }

        int num = this.binaryHeader.ShiftX - this.binaryHeader.ShiftY;
        int num3 = this.binaryHeader.Extent + this.binaryHeader.Limit;
        // Example with 1000 units per em: Extent 800 and Limit 200 sum to 1000, inside the window,
        // so flag is true.
        bool flag = (num3 < upperBound) && (num3 > lowerBound);
        dxf.LoadNames(this.names);
        // flag2 selects the header-table metrics when both shifts are zero or the summed extent is
        // implausible; with nonzero shifts and the example above, Ascender becomes 800 and
        // Descender 200.
        bool flag2 = (this.binaryHeader.ShiftX == 0 && this.binaryHeader.ShiftY == 0) || !flag;
        dxf.SetAscender(flag2 ? this.headerTable.fontRevisionHigh : this.binaryHeader.Extent);
        dxf.SetDescender(flag2 ? -this.headerTable.fontRevisionLow : this.binaryHeader.Limit);
        dxf.SetXHeight((!flag2 && dxf.IsSymbolic()) ? (this.binaryHeader.Extent + this.binaryHeader.Limit) : ((this.headerTable.fontRevisionHigh - this.headerTable.fontRevisionLow) + this.headerTable.checksumAdjustment));
        // Taken only when ShiftY is positive and the shift difference, the summed extent and
        // XHeight all fall outside the window, with an XHeight of 0 counting as outside; the
        // bitmap header then supplies ascender and descender, and units per em is reset to their
        // sum.
        if (this.binaryHeader.ShiftY > 0
            && ((num > upperBound) || (num < lowerBound))
            && !flag
            && ((dxf.GetXHeight() == 0) || (dxf.GetXHeight() > upperBound) || (dxf.GetXHeight() < lowerBound)))
        {
            dxf.SetAscender(this.bitmapHeader.ShortD);
            dxf.SetDescender(-this.bitmapHeader.ShortB);
            dxf.SetXHeight(dxf.GetAscender() + dxf.GetDescender());
            dxf.SetUnitsPerEm(dxf.GetXHeight());
        }
        else if (this.headerTable.fontRevisionLow > 0)
        {
            dxf.SetAscender(this.bitmapHeader.ShortD);
            dxf.SetDescender(-this.bitmapHeader.ShortB);
            dxf.SetXHeight(dxf.GetAscender() + dxf.GetDescender());
        }

        dxf.SetScale((float)(-Math.Atan2((double)this.headerTable.modifiedLow, (double)this.headerTable.modifiedHigh) * 180 / Math.PI));
        dxf.SetCapHeight(this.binaryHeader.RotationZ);
        dxf.SetWidthClass(this.binaryHeader.Padding);
        dxf.SetFirstChar(this.binaryHeader.OffsetY);
        dxf.SetLastChar(this.binaryHeader.ScaleX);
        dxf.SetWeight(this.binaryHeader.ScaleZ);
        dxf.SetMacStyle(this.binaryHeader.RotationY);
        // An Options value of zero falls back to the bitmap header's flags.
        dxf.SetOutlines(this.binaryHeader.Options == 0 ? this.bitmapHeader.GetFlags() : this.binaryHeader.BuildFlags());
        dxf.SetRawData(this.binaryHeader.IdentifierBytes);
        dxf.SetVersionMajor(this.binaryHeader.Checksum);

        if (ConversionUtilities.ContainsText(dxf.GetFullName(), ResourceStrings2.GetString(-923526789), true))
        {
            dxf.SetOutlines(dxf.GetOutlines() | FontStyle3.Bold);
        }

        if (ConversionUtilities.ContainsText(dxf.GetFullName(), ResourceStrings2.GetString(-923521283), true))
        {
            dxf.SetOutlines(dxf.GetOutlines() | FontStyle3.Italic);
        }

        dxf.SetVendorCode(this.binaryHeader.Gain);
        dxf.SetTypeFlags(this.binaryHeader.Bias);
        dxf.SetCmap(this.records.Render(this.sparseTable));
        dxf.SetTables(this.records);
        // Keeps XHeight at least Ascender plus Descender.
        if ((dxf.GetAscender() + dxf.GetDescender()) > dxf.GetXHeight())
        {
            dxf.SetXHeight(dxf.GetAscender() + dxf.GetDescender());
        }
        // Embeddable only when the bit with value 4 is set and the bit with value 8 is clear:
        // Depth 4 gives true, 12 and 0 give false.
        dxf.SetEmbeddable(((this.binaryHeader.Depth & 4) != 0) && ((this.binaryHeader.Depth & 8) == 0));
        return dxf;
    }

    /// <summary>
    /// Throws when the tag is missing or mapped to null; FindEntry serves optional tables.
    /// </summary>
    public FileHeader15 GetTableEntry(string sectionName)
    {
        if (this.tables.TryGetValue(sectionName, out var num) && num != null)
        {
            return num;
        }

        throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923521344), sectionName));
    }

    /// <summary>
    /// Returns null for a missing tag instead of throwing.
    /// </summary>
    public FileHeader15 FindEntry(string sectionName)
    {
        this.tables.TryGetValue(sectionName, out var item);
        return item;
    }

    /// <summary>
    /// Reads the whole table, sized by its directory length.
    /// </summary>
    public byte[] ReadTableBytes(string sectionName)
    {
        FileHeader15 dataBuffer = this.GetTableEntry(sectionName);
        this.reader.GetBaseStream().Position = dataBuffer.Offset;
        return this.reader.ReadBytes(dataBuffer.Length);
    }

    /// <summary>
    /// Writes the version, entry count and search fields, then one 16-byte entry per table found,
    /// and returns where table data starts. Example: 10 entries give selector 3, search range 128
    /// and range shift 160 - 128 = 32; the returned position is 12 + 160 = 172 when the directory
    /// starts at 0.
    /// </summary>
    private int WriteDirectory(bool isPure)
    {
        this.writer.WriteInt(65536);
        List<FileHeader15> list = new List<FileHeader15>();
        this.CollectEntries(FontSerializer.requiredTables, list);
        if (isPure)
        {
            this.CollectEntries(FontSerializer.optionalTables, list);
        }

        this.writer.WriteInt16(list.Count);
        int num = FontSerializer.entrySelectors[list.Count];
        int value = (1 << num) * 16;
        this.writer.WriteInt16(value);
        this.writer.WriteInt16(num);
        int num3 = (list.Count * 16) - value;
        this.writer.WriteInt16(num3);
        // Twelve header bytes have been written at this point; adding 16 per entry points past the
        // entries still to come.
        int num4 = (int)this.writer.GetStream().Position + (list.Count * 0x10);

        foreach (FileHeader15 item in list)
        {
            item.Write(this.writer);
        }

        return num4;
    }

    /// <summary>
    /// Keeps the given tag order and skips tags the source lacks.
    /// </summary>
    private void CollectEntries(string[] dataBuffer, List<FileHeader15> actualbufferItems)
    {
        foreach (string str in dataBuffer)
        {
            FileHeader15 item = this.FindEntry(str);
            if (item != null)
            {
                actualbufferItems.Add(item);
            }
        }
    }

    /// <summary>
    /// Output offsets follow this order; each call assigns the entry's new offset at the current
    /// position, so the directory rewritten afterwards points at these copies.
    /// </summary>
    private void WriteTables(bool useOrginalDxf)
    {
        this.CopyTable(ResourceStrings2.GetString(-923530704));
        this.WriteTable(ResourceStrings2.GetString(-923530747), this.headerTable.ToBytes());
        this.WriteTable(ResourceStrings2.GetString(-923530721), this.previewHeader.ToBytes());
        this.WriteTable(ResourceStrings2.GetString(-923530742), this.componentStream);
        this.CopyTable(ResourceStrings2.GetString(-923530321));
        this.CopyTable(ResourceStrings2.GetString(-923530349));
        this.CopyTable(ResourceStrings2.GetString(-923522022));
        this.WriteTable(ResourceStrings2.GetString(-923530440), this.indexStream);
        this.WriteTable(ResourceStrings2.GetString(-923530445), this.dataStream);
        if (useOrginalDxf)
        {
            this.CopyTable(ResourceStrings2.GetString(-923525336));
            this.CopyTable(ResourceStrings2.GetString(-923301175));
            this.WriteTable(ResourceStrings2.GetString(-923530709), this.records.ToBytes());
            this.WriteTable(ResourceStrings2.GetString(-923530268), this.stringTable.ToBytes());
        }
    }

    /// <summary>
    /// GetBuffer with Length keeps unused capacity out of the output and the checksum; offset,
    /// checksum and length are all refreshed, and padding from AlignOutput is not counted in
    /// Length.
    /// </summary>
    private void WriteTable(string name, MemoryStream stream)
    {
        FileHeader15 item = this.GetTableEntry(name);
        int num = (int)this.writer.GetStream().Position;
        item.Offset = num;
        this.writer.WriteBytes(stream.GetBuffer(), 0, (int)stream.Length);
        item.Checksum = FileHeader15.ComputeChecksum(stream.GetBuffer(), 0, (int)stream.Length);
        item.Length = (int)stream.Length;
        this.AlignOutput();
    }

    /// <summary>
    /// Copies a table byte for byte from the source; only its offset changes, so the source
    /// checksum and length still describe it. Absent tables are skipped.
    /// </summary>
    private void CopyTable(string name)
    {
        FileHeader15 item = this.FindEntry(name);
        if (item != null)
        {
            this.reader.GetBaseStream().Position = item.Offset;
            byte[] array = this.reader.ReadBytes(item.Length);
            item.Offset = (int)this.writer.GetStream().Position;
            this.writer.WriteBytes(array, 0, array.Length);
            this.AlignOutput();
        }
    }

    private void AlignOutput()
    {
        ConversionUtilities.AlignPosition(this.writer.GetStream(), 4);
    }

    /// <summary>
    /// Always starts at byte 0; returns false when the tag or version does not match, leaving
    /// fontCount and fontOffsets from any earlier call.
    /// </summary>
    private bool ReadCollectionHeader()
    {
        this.reader.GetBaseStream().Position = 0L;
        if (new string(this.reader.ReadByteChars(4)) != ResourceStrings2.GetString(-923521360))
        {
            return false;
        }

        int num = this.reader.ReadInt32();
        if ((num != 0x10000) && (num != 0x20000))
        {
            return false;
        }

        this.fontCount = this.reader.ReadInt32();
        Stream baseStream = this.reader.GetBaseStream();
        long remainingBytes = baseStream.Length - baseStream.Position;
        // Each offset takes 4 bytes, so the count may not exceed the remaining bytes divided by 4;
        // for example 40 remaining bytes allow at most 10 fonts.
        if (this.fontCount < 0 || this.fontCount > remainingBytes / 4)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521403));
        }

        this.fontOffsets = new uint[this.fontCount];
        for (int i = 0; i < this.fontCount; i++)
        {
            this.fontOffsets[i] = this.reader.ReadUInt32();
        }

        // Version 0x20000 carries three more 32-bit fields after the offsets; they are read and
        // discarded.
        if (0x20000 == num)
        {
            this.reader.ReadUInt32();
            this.reader.ReadUInt32();
            this.reader.ReadUInt32();
        }

        return true;
    }

    /// <summary>
    /// Visits every font's directory and, for each name-table entry, reads the names, records each
    /// full name's directory offset and gathers the label pairs. names ends up holding the last
    /// font's name table.
    /// </summary>
    private LabelRecord2[] ReadCollectionItems()
    {
        if (this.fontCount <= 0)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521403));
        }

        List<LabelRecord2> source = new List<LabelRecord2>();
        for (int i = 0; i < this.fontCount; i++)
        {
            this.reader.GetBaseStream().Position = this.fontOffsets[i];
            int num2 = this.ReadOffsetTable();
            if (num2 <= 0)
            {
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521403));
            }

            for (int j = 0; j < num2; j++)
            {
                FileHeader15 item = new FileHeader15(this.reader);
                if (item.Tag == ResourceStrings2.GetString(-923301175))
                {
                    int offset = item.Offset;
                    // Saves the directory position so the loop reads the next entry after the jump
                    // to the name table.
                    long position = this.reader.GetBaseStream().Position;
                    this.reader.GetBaseStream().Position = offset;
                    this.ReadNameTable(offset);

                    foreach (string str in this.names.GetAllStrings(NameId.FullName))
                    {
                        this.fontOffsetsByName[str] = this.fontOffsets[i];
                    }

                    LabelRecord2[] tots = this.names.BuildPairs();
                    if (tots != null)
                    {
                        source.AddRange(tots);
                    }

                    this.reader.GetBaseStream().Position = position;
                }
            }
        }

        return source.ToArray();
    }

    /// <summary>
    /// Expects the reader at the table start given by position, and accepts only format 0. Each
    /// record has six 16-bit fields: the first picks the decoding, the second refines it, the third
    /// and fourth key the string, and the last two give its length and its offset from position
    /// plus the storage offset.
    /// </summary>
    private void ReadNameTable(int position)
    {
        if (this.reader.ReadUInt16() != 0)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521383));
        }

        ushort num = this.reader.ReadUInt16();
        ushort num2 = this.reader.ReadUInt16();
        this.names = new LocalizedStrings();
        for (int i = 0; i < num; i++)
        {
            int num3 = this.reader.ReadUInt16();
            int encodingId = this.reader.ReadUInt16();
            int num5 = this.reader.ReadUInt16();
            int num6 = this.reader.ReadUInt16();
            int num7 = this.reader.ReadUInt16();
            int num8 = this.reader.ReadUInt16();

            Encoding encodingInstance = null;
            switch (num3)
            {
                case 0:
                    encodingInstance = Encoding.BigEndianUnicode;
                    break;
                case 1:
                    if (encodingId == 2)
                    {
                        encodingInstance = EncodingHelper.GetEncoding(ResourceStrings2.GetString(-923321126));
                    }
                    else if (encodingId == 0 || encodingId == 1 || encodingId == 3 || encodingId == 25)
                    {
                        encodingInstance = EncodingHelper.GetEncoding(1252);
                    }
                    else
                    {
                        encodingInstance = Encoding.UTF8;
                    }

                    break;
                case 3:
                    if (encodingId == 4)
                    {
                        encodingInstance = EncodingHelper.GetEncoding(ResourceStrings2.GetString(-923321126));
                    }
                    else if (encodingId == 1 || encodingId == 10 || encodingId == 0)
                    {
                        encodingInstance = Encoding.BigEndianUnicode;
                    }
                    else
                    {
                        encodingInstance = EncodingHelper.GetEncoding(ResourceStrings2.GetString(-923521468));
                    }

                    break;
                case 2:
                    // Records whose first field is 2, or any value other than 0, 1 and 3, get no
                    // encoding and are skipped.
                    break;
            }

            if (encodingInstance != null)
            {
                int currentPos = (int)this.reader.GetBaseStream().Position;
                this.reader.GetBaseStream().Position = position + num2 + num8;
                byte[] bytes = this.reader.ReadBytes(num7);
                string result;
                // For the encoding compared here, zero bytes are dropped before decoding.
                if (encodingInstance.WebName == ResourceStrings2.GetString(-923321126))
                {
                    byte[] buffer2 = new byte[bytes.Length];
                    int k = 0;
                    foreach (byte b in bytes)
                    {
                        if (b != 0)
                        {
                            buffer2[k++] = b;
                        }
                    }

                    result = encodingInstance.GetString(buffer2, 0, k);
                }
                else
                {
                    result = encodingInstance.GetString(bytes);
                }

                // The first string stored for a key wins; later duplicates are ignored.
                if (this.names.GetString((NameId)num6, num5) == null)
                {
                    this.names.SetString((NameId)num6, num5, result);
                }

                // Restores the position so the next record is read from the record array.
                this.reader.GetBaseStream().Position = currentPos;
            }
        }
    }

    /// <summary>
    /// Writes the directory once to reserve its space, writes the tables after it, then rewrites
    /// the directory at 0 with the updated offsets, lengths and checksums; both passes use the same
    /// entry list, so the second overwrites the first exactly.
    /// </summary>
    private void WriteFont(bool isPure, Stream outputStream)
    {
        this.writer = new BinaryPayloadWriter3(outputStream);
        int num = this.WriteDirectory(isPure);
        this.writer.GetStream().Position = num;
        this.WriteTables(isPure);
        this.writer.GetStream().Position = 0L;
        this.WriteDirectory(isPure);
    }

    /// <summary>
    /// Copies the raw bytes of the tagged table that marks a font symbolic; non-symbolic fonts and
    /// fonts lacking that table throw.
    /// </summary>
    internal void ExportRawTable(GlyphFont cadDwgImage, Stream outputStream)
    {
        if (cadDwgImage == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923521451));
        }

        if (outputStream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923521446));
        }

        if (!cadDwgImage.IsSymbolic())
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923521489));
        }

        using (Stream stream = cadDwgImage.GetSource().OpenStream())
        {
            this.reader = new EndianBinaryReader(stream);
            this.SelectFont(cadDwgImage.GetPostScriptName());
            FileHeader15 b = this.FindEntry(ResourceStrings2.GetString(-923521660));
            if (b == null)
            {
                throw new InvalidOperationException(ResourceStrings2.GetString(-923521505));
            }

            this.reader.GetBaseStream().Position = b.Offset;
            byte[] buffer = new byte[b.Length];
            this.reader.GetBaseStream().Read(buffer, 0, buffer.Length);
            outputStream.Write(buffer, 0, buffer.Length);
        }
    }
}
