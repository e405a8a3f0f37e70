/*
 * Turns a font descriptor into a TrueTypeFont. Parse first calls Prepare, which resets the shared
 * state, picks a LoadMode from the source type or the segment extension, may convert the data into
 * a new in-memory descriptor, and creates Output and the Builder that reads from the chosen
 * segment. Parse then dispatches on the mode. ReadTables parses the table directory and the tables
 * into Tables. The two catalog builders create glyphs, write a new font to memory and parse it
 * back, and the Woff2 path hands the data to a separate decoder. The tableOffset field records how
 * many source bytes the font took.
 */
using System;
using System.IO;

/// <summary>
/// Loads a font from its descriptor and builds the TrueType font model.
/// Supports TrueType, OpenType, Type 1, WOFF, WOFF2 and bitmap font catalogs.
/// </summary>
internal partial class FontFileLoader : FontProgram
{
    /// <summary>
    /// The font source.
    /// </summary>
    protected FontDescriptor2 Source;

    /// <summary>
    /// The resulting font.
    /// </summary>
    protected TrueTypeFont Output;

    /// <summary>
    /// The table builder.
    /// </summary>
    protected LayoutContext Builder;

    /// <summary>
    /// The load mode.
    /// </summary>
    protected LoadMode Mode;

    /// <summary>
    /// The font tables.
    /// </summary>
    protected FontFile Tables = FontFile.Create();

    /// <summary>
    /// Initializes a new instance of the <see cref="FontFileLoader"/> class.
    /// </summary>
    public FontFileLoader()
    {
    }

    /// <summary>
    /// Parses the specified font source.
    /// </summary>
    /// <param name="source">The font source.</param>
    /// <returns>The parsed font.</returns>
    public override DocumentBase Parse(FontDescriptor2 source)
    {
        // Errors fall into three groups. An early end of stream is ignored in the lenient locale
        // and wrapped otherwise. ProcessingException3 and its subtypes, such as ParseException,
        // pass through unchanged. Anything else is wrapped in ImageLoadException.
        try
        {
            this.Source = source;
            this.Prepare();
            // Default and Type1 only read tables, Catalog reads tables before rebuilding, and
            // BitmapCatalog builds without reading any tables.
            switch (this.Mode)
            {
                case LoadMode.Default:
                case LoadMode.Type1:
                    this.ReadTables();
                    break;
                case LoadMode.Catalog:
                    this.ReadTables();
                    this.BuildFromCatalog();
                    break;
                case LoadMode.BitmapCatalog:
                    this.BuildFromBitmaps();
                    break;
                case LoadMode.FontEntry:
                    // The SectionWriter2 gets the source passed to Parse, not this.Source, which
                    // Prepare may have replaced with a converted descriptor.
                    new SectionWriter2(source, this.Output, this.Builder).ReadTables();
                    break;
                case LoadMode.Woff2:
                    this.DecodeWoff2();
                    break;
            }
        }
        catch (EndOfStreamException e)
        {
            // When the lenient locale swallows this, Output is returned with whatever Prepare and
            // the reading steps had filled in before the stream ended.
            if (LocalizationHub.Current().GetLocale() != LocalizationHub.Locale.Lenient)
                throw new ImageLoadException(StringTable.GetString(1523046877), e);
        }
        catch (ProcessingException3)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new ImageLoadException(StringTable.GetString(1523046877), e);
        }

        return this.Output;
    }

    /// <summary>
    /// Prepares the source for loading.
    /// </summary>
    protected virtual void Prepare()
    {
        // The check comes before any state change, so a null source leaves the previous fields
        // untouched.
        if (this.Source == null)
            throw new LoaderException2(StringTable.GetString(1522884379));
        // These resets let one loader instance parse several sources in turn. tableOffset stays
        // zero unless a conversion or decoder sets it.
        this.tableOffset = 0L;
        this.Tables = FontFile.Create();
        this.Mode = LoadMode.Default;
        // A catalog source never reaches the extension logic. A CatalogRoot selects Catalog mode
        // with an EntryTreeAdapter as builder, and any other root selects BitmapCatalog with an
        // empty font.
        if (this.Source is EntryCatalog)
        {
            if (((EntryCatalog)this.Source).GetRoot() is EntryCatalog.CatalogRoot)
            {
                this.Output = new TrueTypeFont(this.Source, this.Tables);
                this.Builder = new EntryTreeAdapter((EntryCatalog)this.Source, this.Output, this.Tables);
                this.Mode = LoadMode.Catalog;
                return;
            }

            this.Output = new TrueTypeFont();
            this.Mode = LoadMode.BitmapCatalog;
            return;
        }

        string extension = null;
        FontSource segment = null;
        FontSource fontSegment = null;
        // With exactly one segment that has no extension, the extension comes from the file path
        // when the segment wraps a file, lowercased and without its dot. That segment is used
        // either way.
        if (this.Source.GetSegments().Length == 1 && this.Source.GetSegments()[0].GetExtension() == null)
        {
            FileImageSource fileSource = this.Source.GetSegments()[0].GetSource() as FileImageSource;
            if (fileSource != null)
                extension = Path.GetExtension(fileSource.GetFilePath()).ToLower().TrimStart('.');
            segment = this.Source.GetSegments()[0];
        }
        else
        {
            // Scanning runs from the last segment down, and each match overwrites the previous
            // one, so the lowest-index match wins. With segments A (first extension) and B (fourth
            // extension), B is found first but A replaces it.
            for (int index = this.Source.GetSegments().Length - 1; index >= 0; --index)
            {
                if (this.Source.GetSegments()[index].GetExtension() == UnicodeBlocks.GetStringOne() ||
                    this.Source.GetSegments()[index].GetExtension() == UnicodeBlocks.GetStringThree() ||
                    this.Source.GetSegments()[index].GetExtension() == UnicodeBlocks.GetStringTwo() ||
                    this.Source.GetSegments()[index].GetExtension() == UnicodeBlocks.GetStringFour() ||
                    this.Source.GetSegments()[index].GetExtension() == UnicodeBlocks.GetStringFive() ||
                    this.Source.GetSegments()[index].GetExtension() == UnicodeBlocks.GetStringSix() ||
                    this.Source.GetSegments()[index].GetExtension() == UnicodeBlocks.GetStringSeven() ||
                    this.Source.GetSegments()[index].GetExtension() == UnicodeBlocks.GetStringEight())
                {
                    extension = this.Source.GetSegments()[index].GetExtension();
                    segment = this.Source.GetSegments()[index];
                }
            }
        }

        // A missing extension falls back to the same name string that the converted descriptors
        // below are given.
        if (string.IsNullOrEmpty(extension))
            extension = StringTable.GetString(1522883753);
        if (segment != null)
        {
            // The first three extensions are read directly from the selected segment without
            // conversion.
            if (extension == UnicodeBlocks.GetStringOne() || extension == UnicodeBlocks.GetStringThree() || extension == UnicodeBlocks.GetStringTwo())
            {
                fontSegment = segment;
            }
            else if (extension == UnicodeBlocks.GetStringFour() || extension == UnicodeBlocks.GetStringFive())
            {
                // The fourth and fifth extensions are converted into a new in-memory TTF
                // descriptor that replaces Source. Mode becomes Type1, which Parse reads like
                // Default.
                this.Mode = LoadMode.Type1;
                using (Stream fileStream = segment.GetSource().OpenStream())
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        PackedFileReader converter = new PackedFileReader(fileStream);
                        converter.Save(memoryStream);
                        // MemoryStream.ToArray still returns the data after Close, so closing here
                        // loses nothing.
                        memoryStream.Close();
                        this.Source = new FontDescriptor2(FontFormat.TTF, StringTable.GetString(1522883753), new ByteArrayStreamSource(memoryStream.ToArray()));
                        fontSegment = this.Source.GetSegments()[0];
                    }
                    // tableOffset records the length of the original packed stream, not of the
                    // converted data.
                    this.tableOffset = fileStream.Length;
                }
            }
            else if (extension == UnicodeBlocks.GetStringSix() || extension == UnicodeBlocks.GetStringSeven())
            {
                // The sixth and seventh extensions are converted the same way but leave Mode at
                // Default, and tableOffset comes from the converter.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    ResourceStreamReader converter = ReaderFactory2.CreateSession(segment.GetSource(), memoryStream);
                    converter.Execute();
                    memoryStream.Close();
                    this.Source = new FontDescriptor2(FontFormat.TTF, StringTable.GetString(1522883753), new ByteArrayStreamSource(memoryStream.ToArray()));
                    fontSegment = this.Source.GetSegments()[0];
                    this.tableOffset = converter.GetStreamLength();
                }
            }
            else if (extension == UnicodeBlocks.GetStringEight())
            {
                // The eighth extension returns early. The Builder reads the raw segment and
                // targets the output's own table directory instead of Tables, and DecodeWoff2 does
                // the rest.
                this.Mode = LoadMode.Woff2;
                fontSegment = segment;
                this.Output = new TrueTypeFont();
                this.Builder = new LayoutContext(fontSegment, this.Output, this.Output.GetTableDirectory());
                return;
            }
        }

        // This is reached without a usable segment when no segment matched, or when a single
        // segment's file extension equals none of the handled strings.
        if (fontSegment == null)
            throw new ExceptionBase(StringTable.GetString(1522884567));
        // This is checked on the final Source, after any conversion above has replaced it.
        if (this.Source is TrueTypeFontEntry)
            this.Mode = LoadMode.FontEntry;
        // Output and Builder share the Tables instance that ReadTables fills.
        this.Output = new TrueTypeFont(this.Source, this.Tables);
        this.Builder = new LayoutContext(fontSegment, this.Output, this.Tables);
    }

    /// <summary>
    /// Builds a new font from the glyphs listed in the catalog.
    /// </summary>
    private void BuildFromCatalog()
    {
        // A non-catalog source makes this a no-op and leaves Output as it was read.
        EntryCatalog catalog = this.Source as EntryCatalog;
        if (catalog == null)
            return;

        this.Output.SetHeader(catalog.GetRoot().GetName());
        this.Output.Header(new LocaleTable(catalog.GetPrimaryNameText()));
        this.Output.SetFooter(catalog.GetRoot().GetName());
        // Installs a new GlyphTable, with all three numeric arguments zero, in the cmap slot of
        // Output.
        this.Output.GetTableDirectory().SetCmapTable(new GlyphTable(this.Builder, 0u, 0u, 0u));

        // The wrapping font collects the re-registered glyphs, and Output serves only as the glyph
        // source here.
        TrueTypeFont font = (TrueTypeFont)DocumentBase.CreateWrapping(FontFormat.TTF, this.Output, new FlagHolder3(false));
        font.SetHeader(catalog.GetRoot().GetName());
        font.Header(new LocaleTable(catalog.GetRoot().GetName()));
        foreach (int code in catalog.GetGlyphEntries().Keys)
        {
            EntryCatalog.GlyphEntry entry = (EntryCatalog.GlyphEntry)catalog.GetGlyphEntries()[code];
            Drawable glyph = this.Output.GetGlyphByIndex((uint)code);
            // A composite glyph is replaced by its simple glyph before registration.
            if (glyph is CompositeGlyph)
                glyph = ((CompositeGlyph)glyph).GetSimpleGlyph();
            // The catalog width becomes the glyph's X value only when the font has no CFF table.
            if (this.Output.GetTableDirectory().GetCffTable() == null)
                glyph.SetX(entry.GetWidth());
            ushort glyphIndex = font.RegisterGlyph(glyph);
            // Each catalog code is used as a glyph index into Output. The entry's character code
            // is mapped to the index that the new font assigns.
            font.GetCreator().MapCharacter(glyphIndex, (ushort)entry.GetCharCode());
        }

        byte[] data;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            ReaderFactory2 writer = ReaderFactory2.CreateReader(font, memoryStream, DocumentBase.EncodingOptions.None);
            writer.Execute();
            memoryStream.Close();
            data = memoryStream.ToArray();
        }
        // Writing the font out and parsing the bytes back replaces Output, so callers get a font
        // parsed from the written data rather than the in-memory one.
        this.Output = (TrueTypeFont)DocumentBase.FromFormatAndOptions(FontFormat.TTF, new ByteArrayStreamSource(data));
    }

    /// <summary>
    /// Builds the font outlines by tracing the bitmaps of the catalog.
    /// </summary>
    private void BuildFromBitmaps()
    {
        EntryCatalog catalog = this.Source as EntryCatalog;
        if (catalog == null)
            return;

        this.Output.SetHeader(catalog.GetRoot().GetName());
        this.Output.Header(new LocaleTable(catalog.GetPrimaryNameText()));
        this.Output.SetFooter(catalog.GetRoot().GetName());
        this.Output.SetTitle(StringTable.GetString(1523042260));

        EntryCatalog.BitmapFontRoot root = (EntryCatalog.BitmapFontRoot)catalog.GetRoot();
        int resolution = root.GetResolution();
        // This is font units per pixel. With 1000 units per em, resolution 96 and point size 12,
        // the em is 96*12/72 = 16 pixels, which gives a scale of 62.5.
        double scale = this.Output.GetStyle().GetUnitsPerEm() / (resolution * catalog.GetRoot().GetPointSize() / 72d);
        foreach (int code in catalog.GetBitmaps().Keys)
        {
            EntryCatalog.MonoBitmapData bitmap = (EntryCatalog.MonoBitmapData)catalog.GetBitmaps()[code];
            Drawable glyph = new Drawable();
            BitmapPathTracer tracer = new BitmapPathTracer(glyph, scale);
            tracer.TraceBitmap(bitmap);
            // With that scale, a device width of 40 gives 40 / 4 * 62.5 = 625.
            glyph.SetX(bitmap.GetDeviceWidth() / 4d * scale);
            ushort glyphIndex = this.Output.RegisterGlyph(glyph);
            this.Output.GetCreator().MapCharacter(glyphIndex, (ushort)bitmap.GetCharCode());
        }

        byte[] data;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            ReaderFactory2 writer = ReaderFactory2.CreateReader(this.Output, memoryStream, DocumentBase.EncodingOptions.None);
            writer.Execute();
            memoryStream.Close();
            data = memoryStream.ToArray();
        }
        // As in BuildFromCatalog, the written bytes are parsed back into a new Output.
        this.Output = (TrueTypeFont)DocumentBase.FromFormatAndOptions(FontFormat.TTF, new ByteArrayStreamSource(data));
    }

    /// <summary>
    /// Decodes a WOFF2 font into the output font.
    /// </summary>
    private void DecodeWoff2()
    {
        // The decoder reads from the Builder's output, which is the raw segment set up in Prepare,
        // and writes into Output.
        ISignedItem decoder = ServiceLocator.Instance().GetReader().CreateWoff2Decoder(this.Builder.GetOutput(), this.Output);
        decoder.Sign();
        // Sign runs the decoding, and its length becomes tableOffset.
        this.tableOffset = decoder.GetLength();
    }

    /// <summary>
    /// Reads the table directory and the font tables.
    /// </summary>
    protected virtual void ReadTables()
    {
        using (BigEndianReader5 reader = new BigEndianReader5(this.Builder.GetOutput()))
        {
            // Reading starts at the source's start offset, which need not be byte zero, and start
            // keeps that position so the directory size can be measured later.
            reader.Seek(this.Builder.GetOutput().GetStartOffset());
            long start = reader.GetPosition();
            this.Tables.SetHorizontalMetrics(reader.ReadTableHeader());
            // One specific header version switches Output to CFF outline layout.
            if (this.Tables.GetHorizontalMetrics().GetVersion() == 1330926671u)
                this.Output.SetLayoutMode(OutlineFormat.Cff);
            // Each directory entry is 16 bytes: a four-character tag and three 32-bit values
            // (checksum, offset and length), which register the table with Output.
            for (int index = 0; index < this.Tables.GetHorizontalMetrics().GetTableCount(); index++)
            {
                string tag = reader.ReadAsciiString(4);
                uint checkSum = reader.ReadUInt32();
                uint offset = reader.ReadUInt32();
                uint length = reader.ReadUInt32();
                this.Output.RegisterTable(tag, this.Builder, checkSum, offset, length);
            }

            // Tables are read in this fixed order. Only the post-table and max-profile slots are
            // required, so a missing one throws; every other slot is skipped when absent.
            this.ReadRequiredTable(ImageHeaderRecord2.GetRecordName(), this.Tables.GetPostTable(), reader);
            ReadOptionalTable(FontNameTable.GetDefaultName(), this.Tables.GetNameTable(), reader, false);
            this.ReadRequiredTable(CadRenderSettings.GetKindName(), this.Tables.GetMaxProfile(), reader);
            ReadOptionalTable(LocaTable.GetTableTag(), this.Tables.GetGlyphOffsets(), reader, false);
            ReadOptionalTable(BlockDirectory.GetTypeTag(), this.Tables.GetOs2Table(), reader, false);
            ReadOptionalTable(GlyphMetrics.TypeTag(), this.Tables.GetKerningTable(), reader, false);
            ReadOptionalTable(PaletteRecord.GetFormatName(), this.Tables.GetCffTable(), reader, false);
            ReadOptionalTable(PostTable.GetTableName(), this.Tables.GetVerticalMetrics(), reader, false);
            ReadOptionalTable(GlyphTable.TableTag(), this.Tables.GetCmapTable(), reader, false);
            ReadOptionalTable(GlyphMapRecord.DescribeKind(), this.Tables.GetVerticalHeader(), reader, false);
            ReadOptionalTable(SectionElement.GetElementKind(), this.Tables.GetColorTable(), reader, false);
            ReadOptionalTable(WordBlock.GetTag(), this.Tables.GetBaseTable(), reader, false);
            ReadOptionalTable(LazyDataBlock.GetTypeTag(), this.Tables.GetGdefTable(), reader, false);
            ReadOptionalTable(ObjectWithPixels.GetFormatName(), this.Tables.GetGposTable(), reader, false);
            ReadOptionalTable(Os2Table.GetTableTag(), this.Tables.GetGsubTable(), reader, false);
            ReadOptionalTable(ShortFieldRecord.GetTypeName(), this.Tables.GetSvgTable(), reader, false);
            ReadOptionalTable(LookupTable2.GetTableName(), this.Tables.GetMathTable(), reader, false);
            ReadOptionalTable(FillStyle.GetDefaultName(), this.Tables.GetHorizontalHeader(), reader, false);
            ReadOptionalTable(ImageFrameSet.GetDisplayName(), this.Tables.GetFontHeader(), reader, false);
            ReadOptionalTable(HeaderBlock.GetTableTag(), this.Tables.GetHeaderTable(), reader, false);

            // The value is kept when a conversion or decoder already set it. Otherwise it is the
            // header plus the directory, because each table read restores the position; with 10
            // entries it is the header size plus 160 bytes.
            if (this.tableOffset == 0L)
                this.tableOffset = reader.GetPosition() - start;
            // Name strings are copied to Output only when the name table slot exists.
            if (this.Output.GetTableDirectory().GetNameTable() != null)
            {
                this.Output.SetFullName(this.Output.GetTableDirectory().GetNameTable().GetName(FontNameTable.NameId.FullName), false);
                this.Output.Header(this.Output.GetTableDirectory().GetNameTable().FindNames(FontNameTable.NameId.FullFontName));
                this.Output.Footer(this.Output.GetTableDirectory().GetNameTable().FindNames(FontNameTable.NameId.PostScriptName));
                this.Output.SetFontFamily(this.Output.GetTableDirectory().GetNameTable().GetName(FontNameTable.NameId.FontFamily), false);
                this.Output.SetFontSubfamily(this.Output.GetTableDirectory().GetNameTable().GetName(FontNameTable.NameId.FontSubfamily), false);
            }
        }
    }

    /// <summary>
    /// Reads a table that must be present in the font.
    /// </summary>
    /// <param name="name">The table name.</param>
    /// <param name="table">The table.</param>
    /// <param name="reader">The reader.</param>
    protected void ReadRequiredTable(string name, DataBlock4 table, BigEndianReader5 reader)
    {
        // This reads like ReadOptionalTable, but an absent or out-of-range table throws.
        ReadOptionalTable(name, table, reader, true);
    }

    /// <summary>
    /// Reads a table if it is present in the font.
    /// </summary>
    /// <param name="name">The table name.</param>
    /// <param name="table">The table.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="required">if set to <c>true</c> a missing table is an error.</param>
    protected static void ReadOptionalTable(string name, DataBlock4 table, BigEndianReader5 reader, bool required)
    {
        // A table counts as present when it exists and its data start lies before the stream end.
        // A start equal to the length counts as absent.
        if (table != null && table.GetDataStart() < reader.GetLength())
        {
            long position = reader.GetPosition();
            try
            {
                table.ReadFields(reader);
                // Restoring the position after each table keeps the reader just past the directory
                // for the next table and for the tableOffset measurement.
                reader.Seek(position);
            }
            catch (EndOfStreamException e)
            {
                if (LocalizationHub.Current().GetLocale() != LocalizationHub.Locale.Lenient)
                    throw new ImageLoadException(StringTable.GetString(1523046877), e);
                // In the lenient locale, a truncated table is kept as far as it was read, and
                // reading continues at the saved position.
                reader.Seek(position);
            }
            catch (Exception e)
            {
                // Any other failure is wrapped with the table name in the message.
                throw new PipelineException(string.Format(StringTable.GetString(1522884553), name), e);
            }
        }
        else if (required)
        {
            // The two messages separate a missing table slot from a table whose data starts at or
            // beyond the stream end.
            if (table == null)
                throw new PipelineException(string.Format(StringTable.GetString(1522884496), name));
            throw new PipelineException(string.Format(StringTable.GetString(1522884198), name));
        }
    }
}
