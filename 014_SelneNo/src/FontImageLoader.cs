/*
 * Loads a font source into a FontFile5 by first classifying it and then running the matching
 * reader. Initialize inspects the source, may replace it with an in-memory decompressed or
 * unpacked copy, and sets Mode, OutputFont, Converter and Offset; Load then switches on Mode to
 * read the sfnt table directory and tables, rebuild bitmap fonts as outline fonts, or hand off to
 * another loader. The shared fields carry this state between steps, so Initialize must run before
 * any reader. Failures are wrapped in FontLoadException, except FontFormatException, which passes
 * through.
 */
using System;
using System.IO;

internal partial class FontImageLoader : FontFile3
{
    #region Public Methods

    /// <summary>
    /// Returns OutputFont as the chosen path leaves it; the BinaryBitmap and RasterBitmap paths
    /// replace it with a font re-opened from freshly encoded bytes.
    /// </summary>
    public override DocumentBase Load(FontFile file)
    {
        var mode = default(LoadMode);
        try
        {
            this.SourceFile = file;
            this.Initialize();
            mode = this.Mode;

            // Unknown modes fall to the default label and are read like Standard; Compressed needs
            // no extra step because Initialize has already swapped in the decompressed source.
            switch (mode)
            {
                default:
                case LoadMode.Standard:
                case LoadMode.Compressed:
                    this.ReadFontTables();
                    break;
                case LoadMode.BinaryBitmap:
                    this.ReadFontTables();
                    this.ConvertBinaryBitmapFont();
                    break;
                case LoadMode.RasterBitmap:
                    this.ConvertRasterBitmapFont();
                    break;
                case LoadMode.TrueType:
                    // This ExportTask is built from the file argument rather than from SourceFile.
                    new ExportTask(file, this.OutputFont, this.Converter).ReadFontTables();
                    break;
                case LoadMode.External:
                    this.LoadExternal();
                    break;
            }
        }
        catch (System.IO.EndOfStreamException ex)
        {
            // global:: is needed because the TableRegistry field hides the TableRegistry type
            // here. In lenient mode a truncated stream is tolerated and Load returns whatever
            // OutputFont holds at that point.
            if (global::TableRegistry.GetInstance().GetState() != global::TableRegistry.TableMode.Lenient)
            {
                throw new FontLoadException(StringDecoder.DecodeString(312640914), ex);
            }
        }
        catch (FontFormatException)
        {
            // Rethrown as is, so format errors keep their own type instead of being wrapped by the
            // general handler below.
            throw;
        }
        catch (System.Exception ex)
        {
            throw new FontLoadException(StringDecoder.DecodeString(312640914), ex);
        }
        return this.OutputFont;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Throws FontMergeException when there is no source; otherwise resets Offset, the table
    /// registry and Mode on every call, so a reused loader starts from a fresh state.
    /// </summary>
    protected virtual void Initialize()
    {
        if (this.SourceFile == null)
        {
            throw new FontMergeException(StringDecoder.DecodeString(312476652));
        }

        this.Offset = 0L;
        this.TableRegistry = ElementContext.Create();
        this.Mode = LoadMode.Standard;
        // A TrueTypeFontTable source is decided by its header alone: a BinaryFontHeader gives
        // BinaryBitmap mode with a factory sharing the new registry, and any other header gives
        // RasterBitmap with an empty FontFile5 and no Converter.
        if (this.SourceFile is TrueTypeFontTable)
        {
            if (((TrueTypeFontTable)this.SourceFile).GetHeader() is TrueTypeFontTable.BinaryFontHeader)
            {
                this.OutputFont = new FontFile5(this.SourceFile, this.TableRegistry);
                this.Converter = new BinaryBitmapFontFactory((TrueTypeFontTable)this.SourceFile, this.OutputFont, this.TableRegistry);
                this.Mode = LoadMode.BinaryBitmap;
            }
            else
            {
                this.OutputFont = new FontFile5();
                this.Mode = LoadMode.RasterBitmap;
            }

            return;
        }

        string extension = null;
        LookupKey entry = null;
        LookupKey selected = null;
        // With exactly one table and no culture on it, the extension comes from its scope's file
        // path, lower-cased and without the dot, when that scope is a GroupItem; otherwise it
        // stays null.
        if (this.SourceFile.GetTables().Length == 1 && this.SourceFile.GetTables()[0].GetCulture() == null)
        {
            var item = this.SourceFile.GetTables()[0].GetScope() as GroupItem;
            if (item != null)
            {
                extension = Path.GetExtension(item.GetFilePath()).ToLower().TrimStart('.');
            }

            entry = this.SourceFile.GetTables()[0];
        }
        else
        {
            // Scanning from the last table down lets a later match overwrite an earlier one, so
            // the lowest-index table whose culture is a known extension wins.
            for (var index = this.SourceFile.GetTables().Length - 1; index >= 0; index--)
            {
                if (this.SourceFile.GetTables()[index].GetCulture() == FontExtensions.GetStandardExtension1() || this.SourceFile.GetTables()[index].GetCulture() == FontExtensions.GetStandardExtension2() || this.SourceFile.GetTables()[index].GetCulture() == FontExtensions.GetStandardExtension3() || this.SourceFile.GetTables()[index].GetCulture() == FontExtensions.GetCompressedExtension1() || this.SourceFile.GetTables()[index].GetCulture() == FontExtensions.GetCompressedExtension2() || this.SourceFile.GetTables()[index].GetCulture() == FontExtensions.GetContainerExtension1() || this.SourceFile.GetTables()[index].GetCulture() == FontExtensions.GetContainerExtension2() || this.SourceFile.GetTables()[index].GetCulture() == FontExtensions.GetExternalExtension())
                {
                    extension = this.SourceFile.GetTables()[index].GetCulture();
                    entry = this.SourceFile.GetTables()[index];
                }
            }
        }

        // With no extension found, a fixed decoded default is used and tested against the known
        // groups below like any other value.
        if (string.IsNullOrEmpty(extension))
        {
            extension = StringDecoder.DecodeString(312475742);
        }

        if (entry != null)
        {
            if (extension == FontExtensions.GetStandardExtension1() || extension == FontExtensions.GetStandardExtension2() || extension == FontExtensions.GetStandardExtension3())
            {
                selected = entry;
            }
            else if (extension == FontExtensions.GetCompressedExtension1() || extension == FontExtensions.GetCompressedExtension2())
            {
                // The compressed table is fully decompressed into memory and the result becomes
                // the new SourceFile, whose first table is selected; Offset keeps the compressed
                // length, so ReadFontTables does not overwrite it.
                this.Mode = LoadMode.Compressed;
                using (var source = entry.GetScope().OpenStream())
                {
                    using (var output = new MemoryStream())
                    {
                        var decompressor = new FontDecompressor(source);
                        decompressor.DecompressTo(output);
                        output.Close();
                        this.SourceFile = new FontFile(FontFormat.TTF, StringDecoder.DecodeString(312475742), new ByteArrayStream2(output.ToArray()));
                        selected = this.SourceFile.GetTables()[0];
                    }

                    this.Offset = source.Length;
                }
            }
            else if (extension == FontExtensions.GetContainerExtension1() || extension == FontExtensions.GetContainerExtension2())
            {
                // Container entries are unpacked the same way, but Mode is left as it is and
                // Offset comes from the reader's stream length.
                using (var output = new MemoryStream())
                {
                    var reader = ImageCodec.CreateStreamReader(entry.GetScope(), output);
                    reader.LoadContent();
                    output.Close();
                    this.SourceFile = new FontFile(FontFormat.TTF, StringDecoder.DecodeString(312475742), new ByteArrayStream2(output.ToArray()));
                    selected = this.SourceFile.GetTables()[0];
                    this.Offset = reader.GetStreamLength();
                }
            }
            else if (extension == FontExtensions.GetExternalExtension())
            {
                // External mode returns early, skipping the TrueType check, and builds the
                // Converter over the output font's own table context instead of TableRegistry.
                this.Mode = LoadMode.External;
                selected = entry;
                this.OutputFont = new FontFile5();
                this.Converter = new ElementFactory4(selected, this.OutputFont, this.OutputFont.GetTableContext());
                return;
            }
        }

        // Reached with selected null when no table was picked or the extension matched none of the
        // known groups.
        if (selected == null)
        {
            throw new ParseException2(StringDecoder.DecodeString(312476568));
        }

        // This overrides the mode set above, Compressed included, whenever the final SourceFile is
        // a TrueTypeFont.
        if (this.SourceFile is TrueTypeFont)
        {
            this.Mode = LoadMode.TrueType;
        }

        this.OutputFont = new FontFile5(this.SourceFile, this.TableRegistry);
        this.Converter = new ElementFactory4(selected, this.OutputFont, this.TableRegistry);
    }

    /// <summary>
    /// Runs after ReadFontTables, because it pulls glyph streams from OutputFont's table entries.
    /// It copies each indexed entry into a new TTF document, maps the entry's tag as its character
    /// code, encodes that document into memory and re-opens the bytes as the new OutputFont.
    /// </summary>
    private void ConvertBinaryBitmapFont()
    {
        TrueTypeFontTable table;
        var source = this.SourceFile as TrueTypeFontTable;
        if ((table = source) != null)
        {
            this.OutputFont.SetFontName(table.GetHeader().GetName());
            this.OutputFont.SetPrimary(new LocaleNameMap(table.GetFamilyNameText()));
            this.OutputFont.SetCaption(table.GetHeader().GetName());
            this.OutputFont.GetTableContext().SetFontFile2(new FontFile2(this.Converter, 0u, 0u, 0u));
            var font = (FontFile5)DocumentBase.Create(FontFormat.TTF, this.OutputFont, new FlagState2(false));
            font.SetFontName(table.GetHeader().GetName());
            font.SetPrimary(new LocaleNameMap(table.GetHeader().GetName()));
            foreach (int key in table.GetIndexedEntries().Keys)
            {
                var tableEntry = (TrueTypeFontTable.IndexedTableEntry)table.GetIndexedEntries()[key];
                var glyph = this.OutputFont.GetEntryStream((uint)key);
                // Aggregated meshes are merged into a single glyph before being added to the new
                // font.
                if (glyph is MeshAggregate)
                {
                    glyph = ((MeshAggregate)glyph).Combine();
                }

                // Without an index table the advance width is taken from the entry's flags value.
                if (this.OutputFont.GetTableContext().GetIndexTable() == null)
                {
                    glyph.SetAdvanceWidth(tableEntry.GetFlags());
                }

                var glyphIndex = font.AddGlyph(glyph);
                font.GetTextEncoding().MapCharacter(glyphIndex, (ushort)tableEntry.GetTag());
            }

            byte[] data;
            using (var stream = new MemoryStream())
            {
                var codec = ImageCodec.Create(font, stream);
                codec.LoadContent();
                stream.Close();
                data = stream.ToArray();
            }

            this.OutputFont = (FontFile5)DocumentBase.Open(FontFormat.TTF, new ByteArrayStream2(data));
        }
    }

    /// <summary>
    /// Builds outline glyphs from each tagged bitmap entry directly into the empty OutputFont
    /// created by Initialize, then encodes and re-opens it so that OutputFont holds a font parsed
    /// from real TTF bytes.
    /// </summary>
    private void ConvertRasterBitmapFont()
    {
        TrueTypeFontTable table;
        var source = this.SourceFile as TrueTypeFontTable;
        if ((table = source) != null)
        {
            this.OutputFont.SetFontName(table.GetHeader().GetName());
            this.OutputFont.SetPrimary(new LocaleNameMap(table.GetFamilyNameText()));
            this.OutputFont.SetCaption(table.GetHeader().GetName());
            this.OutputFont.SetTitle(StringDecoder.DecodeString(312646555));
            var header = (TrueTypeFontTable.NumericFontHeader)table.GetHeader();
            var size = header.GetValue0();
            // The scale turns bitmap pixels into font units: units per em divided by the pixel
            // size, size times left over 72. Example: 2048 units per em, size 12 and left 96 give
            // 16 pixels and a scale of 128.
            var scale = this.OutputFont.GetMode().GetUnitsPerEm() / (size * table.GetHeader().GetLeft() / 72.0);
            foreach (int key in table.GetTaggedEntries().Keys)
            {
                var bitmap = (TrueTypeFontTable.GlyphMetricsTable)table.GetTaggedEntries()[key];
                var glyph = new CachedPage();
                var builder = new BitmaskShapeBuilder(glyph, scale);
                builder.ProcessBitmap(bitmap);
                // GetField1 is divided by 4 before scaling; with scale 128, a value of 64 gives an
                // advance width of 2048.
                glyph.SetAdvanceWidth(bitmap.GetField1() / 4d * scale);
                var glyphIndex = this.OutputFont.AddGlyph(glyph);
                this.OutputFont.GetTextEncoding().MapCharacter(glyphIndex, (ushort)bitmap.GetTag());
            }

            byte[] data;
            using (var stream = new MemoryStream())
            {
                var codec = ImageCodec.Create(this.OutputFont, stream);
                codec.LoadContent();
                stream.Close();
                data = stream.ToArray();
            }

            this.OutputFont = (FontFile5)DocumentBase.Open(FontFormat.TTF, new ByteArrayStream2(data));
        }
    }

    /// <summary>
    /// Hands the whole load to a loader from the service locator's third provider and takes Offset
    /// from that loader.
    /// </summary>
    private void LoadExternal()
    {
        var loader = ServiceLocator.GetInstance().GetThirdProvider().CreateLoader(this.Converter.Create(), this.OutputFont);
        loader.Load();
        this.Offset = loader.GetOffset();
    }

    /// <summary>
    /// Reads the sfnt offset table, then one directory record per table, each a 4-character tag
    /// followed by checksum, offset and length as 32-bit values, and registers every record on
    /// OutputFont before parsing the tables in a fixed order. The reader is disposed even when a
    /// table read throws.
    /// </summary>
    protected virtual void ReadFontTables()
    {
        var reader = new BinaryStreamReader(this.Converter.Create());
        try
        {
            reader.Seek(this.Converter.Create().GetLength());
            long start = reader.GetPosition();
            this.TableRegistry.SetOffsetTable(reader.ReadOffsetTable());
            // The sfnt version is compared with a fixed constant to switch the outline format to
            // CFF.
            if (this.TableRegistry.GetOffsetTable().GetSfntVersion() == 1330926671)
            {
                this.OutputFont.SetOutlineFormat(OutlineFormat.Cff);
            }

            for (var index = 0; index < this.TableRegistry.GetOffsetTable().GetTableCount(); index++)
            {
                var tag = reader.ReadAscii(4);
                var checksum = reader.ReadUInt32();
                var offset = reader.ReadUInt32();
                var length = reader.ReadUInt32();
                this.OutputFont.AddTableEntry(tag, this.Converter, checksum, offset, length);
            }

            // Only the two tables read through ReadRequiredTable must be present; every other
            // table is skipped silently when it is missing or too large.
            this.ReadRequiredTable(FrameState.GetLabel(), this.TableRegistry.GetFrameState(), reader);
            FontImageLoader.ReadTable(NameTableTag.GetTag(), this.TableRegistry.GetNameTable(), reader, false);
            this.ReadRequiredTable(PenRecord.GetRecordName(), this.TableRegistry.GetPenRecord(), reader);
            FontImageLoader.ReadTable(GlyphLocationTable.GetTableTag(), this.TableRegistry.GetGlyphLocationTable(), reader, false);
            FontImageLoader.ReadTable(RecordTable.GetDefaultKey(), this.TableRegistry.GetRecordTable(), reader, false);
            FontImageLoader.ReadTable(GlyphMetrics.GetTagName(), this.TableRegistry.GetGlyphMetrics(), reader, false);
            FontImageLoader.ReadTable(IndexTable.GetDisplayName(), this.TableRegistry.GetIndexTable(), reader, false);
            FontImageLoader.ReadTable(AuxiliaryTable1.GetTag(), this.TableRegistry.GetAuxiliaryTable1(), reader, false);
            FontImageLoader.ReadTable(FontFile2.GetTag(), this.TableRegistry.GetFontFile2(), reader, false);
            FontImageLoader.ReadTable(CmxColorTable.GetName(), this.TableRegistry.GetCmxColorTable(), reader, false);
            FontImageLoader.ReadTable(ChildLayerNode.GetDisplayName(), this.TableRegistry.GetChildLayerNode(), reader, false);
            FontImageLoader.ReadTable(ControlValueTable.GetTableTag(), this.TableRegistry.GetControlValueTable(), reader, false);
            FontImageLoader.ReadTable(LazyDataBlock.GetFormatName(), this.TableRegistry.GetLazyDataBlock(), reader, false);
            FontImageLoader.ReadTable(AuxiliaryTable2.GetTag(), this.TableRegistry.GetAuxiliaryTable2(), reader, false);
            FontImageLoader.ReadTable(CodecState3.GetName(), this.TableRegistry.GetCodecState(), reader, false);
            FontImageLoader.ReadTable(ExtendedHeader.GetSignature(), this.TableRegistry.GetExtendedHeader(), reader, false);
            FontImageLoader.ReadTable(AuxiliaryTable3.GetTag(), this.TableRegistry.GetAuxiliaryTable3(), reader, false);
            FontImageLoader.ReadTable(ImageLayer.GetDisplayName(), this.TableRegistry.GetImageLayer(), reader, false);
            FontImageLoader.ReadTable(ItemSource2.GetDisplayName(), this.TableRegistry.GetItemSource(), reader, false);
            FontImageLoader.ReadTable(ItemSet.GetTypeName(), this.TableRegistry.GetItemSet(), reader, false);
            // Because ReadTable seeks back after each table, the position here is just past the
            // directory, so Offset becomes the size of the offset table and directory; a nonzero
            // Offset set by Initialize is kept.
            if (this.Offset == 0)
            {
                this.Offset = reader.GetPosition() - start;
            }

            // Name fields are copied only when a name table was read into the output font's table
            // context.
            if (this.OutputFont.GetTableContext().GetNameTable() != null)
            {
                this.OutputFont.SetFullName(this.OutputFont.GetTableContext().GetNameTable().GetNameString(NameTableTag.NameId.FullName), false);
                this.OutputFont.SetPrimary(this.OutputFont.GetTableContext().GetNameTable().GetLocalizedName(NameTableTag.NameId.FullName));
                this.OutputFont.SetSecondary(this.OutputFont.GetTableContext().GetNameTable().GetLocalizedName(NameTableTag.NameId.PostScriptName));
                this.OutputFont.SetFamilyName(this.OutputFont.GetTableContext().GetNameTable().GetNameString(NameTableTag.NameId.FamilyName), false);
                this.OutputFont.SetSubfamilyName(this.OutputFont.GetTableContext().GetNameTable().GetNameString(NameTableTag.NameId.SubfamilyName), false);
            }
        }
        finally
        {
            reader.Dispose();
        }
    }

    protected void ReadRequiredTable(string tag, ResourceSerializer table, BinaryStreamReader reader)
    {
        FontImageLoader.ReadTable(tag, table, reader, true);
    }

    /// <summary>
    /// Reads a table only when it exists and its byte count is below the reader's length, then
    /// restores the position so the next table starts from the same place. Failing that check is an
    /// error only when required, with one message for a null table and another for one that is too
    /// large.
    /// </summary>
    protected static void ReadTable(string tag, ResourceSerializer table, BinaryStreamReader reader, bool required)
    {
        long position = default(long);
        if (table != null && (long)table.GetByteCount() < reader.GetLength())
        {
            try
            {
                var current = reader.GetPosition();
                position = current;
                table.WriteBody(reader);
                reader.Seek(position);
            }
            catch (System.IO.EndOfStreamException ex)
            {
                // In lenient mode a truncated table is skipped and the reader is moved back to
                // where it started.
                if (global::TableRegistry.GetInstance().GetState() == global::TableRegistry.TableMode.Lenient)
                {
                    reader.Seek(position);
                    return;
                }

                throw new FontLoadException(StringDecoder.DecodeString(312640914), ex);
            }
            catch (System.Exception ex)
            {
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312476606), tag), ex);
            }
        }
        else if (required)
        {
            if (table == null)
            {
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312476503), tag));
            }
            else
            {
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312476425), tag));
            }
        }
    }
    #endregion

    #region Fields

    /// <summary>
    /// Initialize replaces this with an in-memory TTF when the selected table is compressed or a
    /// container.
    /// </summary>
    protected FontFile SourceFile;

    protected FontFile5 OutputFont;

    protected ElementFactory4 Converter;

    protected FontImageLoader.LoadMode Mode;

    /// <summary>
    /// Created here and again by Initialize, so each load works on a fresh registry.
    /// </summary>
    protected ElementContext TableRegistry = ElementContext.Create();
    #endregion
}
