/// <summary>
/// Reads the table directory and the sections of a font file.
/// </summary>
internal sealed class SectionWriter2 : FontFileLoader
{
    /// <summary>
    /// Tables comes from the builder's options at construction, so the builder must already hold
    /// those options when this object is created.
    /// </summary>
    public SectionWriter2(FontDescriptor2 source, TrueTypeFont output, LayoutContext builder)
    {
        Source = source;
        Output = output;
        Builder = builder;
        Tables = builder.GetOptions();
    }

    /// <summary>
    /// Reads the table directory from the builder's output, registers each entry with Output, and
    /// then reads a fixed list of tables chosen by the source's font header. The reader is disposed
    /// even when reading throws, and fallback metrics are switched on only after the whole read
    /// succeeds.
    /// </summary>
    protected override void ReadTables()
    {
        BigEndianReader5 reader;
        reader = new BigEndianReader5(Builder.GetOutput());
        try
        {
            // The directory header is read from the position returned by wix(), so the reader must
            // be moved there first.
            reader.Seek(Builder.GetOutput().wix());

            Tables.cgyr(reader.ReadTableHeader());
            int index;
            string tag;
            uint checksum, offset, length;
            // Each directory record is a four-character ASCII tag followed by checksum, offset and
            // length as 32-bit values. The loop count comes from the header just passed to cgyr.
            for (index = 0; index < Tables.cgyq().cksd(); index++)
            {
                tag = reader.ReadAsciiString(4);
                checksum = reader.ReadUInt32();
                offset = reader.ReadUInt32();
                length = reader.ReadUInt32();
                Output.RegisterTable(tag, Builder, checksum, offset, length);
            }

            // Source must be a TrueTypeFontEntry or the cast throws. A BigEndian header selects
            // the static list, and any other value selects the dynamic list.
            FontHeaderData header = ((TrueTypeFontEntry)Source).GetFontHeader();
            if (header == FontHeaderData.BigEndian)
            {
                WriteStaticSections(reader);
            }
            else
            {
                WriteDynamicSections(reader);
            }
        }
        finally
        {
            reader.Dispose();
        }

        Output.SetUseFallbackMetrics(true);
    }

    /// <summary>
    /// The tables are read in call order. The first six pass true as the last argument and the last
    /// three pass false.
    /// </summary>
    protected void WriteStaticSections(BigEndianReader5 reader)
    {
        ReadOptionalTable(ImageHeaderRecord2.GetRecordName(), Tables.cgys(), reader, true);
        ReadOptionalTable(CadRenderSettings.GetKindName(), Tables.cgyw(), reader, true);
        ReadOptionalTable(LocaTable.GetTableTag(), Tables.cgyy(), reader, true);
        ReadOptionalTable(GlyphMetrics.TypeTag(), Tables.cgze(), reader, true);
        ReadOptionalTable(PaletteRecord.GetFormatName(), Tables.cgzg(), reader, true);
        ReadOptionalTable(GlyphTable.TableTag(), Tables.cgza(), reader, true);
        ReadOptionalTable(WordBlock.GetTag(), Tables.cgzo(), reader, false);
        ReadOptionalTable(LazyDataBlock.GetTypeTag(), Tables.cgzq(), reader, false);
        ReadOptionalTable(ObjectWithPixels.GetFormatName(), Tables.cgzs(), reader, false);
    }

    /// <summary>
    /// This list begins with a tag taken from the string table and the BlockDirectory table, both
    /// passing true. Every later table passes false.
    /// </summary>
    protected void WriteDynamicSections(BigEndianReader5 reader)
    {
        ReadOptionalTable(StringTable.GetString(1522883763), Tables.cgzm(), reader, true);
        ReadOptionalTable(BlockDirectory.GetTypeTag(), Tables.cgzc(), reader, true);
        ReadOptionalTable(ImageHeaderRecord2.GetRecordName(), Tables.cgys(), reader, false);
        ReadOptionalTable(CadRenderSettings.GetKindName(), Tables.cgyw(), reader, false);
        ReadOptionalTable(GlyphMetrics.TypeTag(), Tables.cgze(), reader, false);
        ReadOptionalTable(PaletteRecord.GetFormatName(), Tables.cgzg(), reader, false);
        ReadOptionalTable(Os2Table.csro(), Tables.cgzu(), reader, false);
        ReadOptionalTable(FontNameTable.GetDefaultName(), Tables.cgyu(), reader, false);
        ReadOptionalTable(PostTable.GetTableName(), Tables.cgzi(), reader, false);
    }
}
