/// <summary>
/// Reads a font's table directory from the codestream's stream and then loads a fixed set of tables
/// into the shared context. Load seeks to the stream's start offset, stores the offset table and
/// registers each directory entry with the FontFile. It then picks the standard or the extended
/// table list by the document's outline kind, and finally marks the FontFile as loaded. The
/// constructor takes the context from the codestream, so the directory and all loaded tables share
/// that one context.
/// </summary>
internal sealed class ChunkTableLoader : ExportBase
{
    public ChunkTableLoader(ImageSource source, FontFile font, CodestreamSource codestream)
    {
        Document = source;
        Header = font;
        Layers = codestream;
        Context = codestream.GetContext();
    }

    protected override void Load()
    {
        using (var input = new BigEndianReader2(Layers.GetStream()))
        {
            input.SetPosition(Layers.GetStream().GetStartOffset());

            // The offset table must be read first, because its directory supplies the count of
            // entries that follow.
            Context.SetOffsetTable(input.ReadTableEntry());
            var tableCount = Context.GetTableDirectory().GetCount();
            // Each directory entry is 16 bytes: a 4-character ASCII tag and three unsigned 32-bit
            // values for checksum, offset and length. For example, 10 tables occupy 160 bytes
            // after the offset table.
            for ( var i = 0; i < tableCount; i++ )
            {
                var tag = input.ReadAscii(4);
                var checksum = input.ReadUInt32();
                var offset = input.ReadUInt32();
                var length = input.ReadUInt32();

                Header.AddTable( tag, Layers, checksum, offset, length );
            }

            // Document must be a TrueTypeFontResource here; any other type gives null from the as
            // cast, and the Font call then fails.
            var type = ((object)Document as TrueTypeFontResource).Font();

            if (type == FontOutlineKind.TrueType)
            {
                LoadStandardTables(input);
            }
            else
            {
                LoadExtendedTables(input);
            }
        } // using

        // Set only after the reader is disposed, and never reached if any read above throws.
        Header.SetLoaded( true );
    }

    protected void LoadStandardTables(BigEndianReader2 input)
    {
        LoadTable( ImageMetadataState.GetTableTag(), Context.GetMetadataTable(), input, true );
        LoadTable( CodingStyle.GetTableTag(), Context.GetCodingTable(), input, true );
        LoadTable( GlyphOffsetTable.GetTableName(), Context.GetGlyphOffsetTable(), input, true );
        LoadTable( RangeStatistics.GetDisplayName(), Context.GetRangeTable(), input, true );
        LoadTable( PairTable2.GetTableTag(), Context.GetPairTable(), input, true );
        LoadTable( LzwCodec.GetTableTag(), Context.GetLzwTable(), input, true );
        LoadTable( ShortDataBlock.DefaultName(), Context.GetShortDataTable(), input, false );
        LoadTable( CompressedTable.TableTag(), Context.GetCompressedTable(), input, false );
        LoadTable( CompressedDataBlock.GetFormatName(), Context.GetCompressedDataTable(), input, false );
    }
    
    protected void LoadExtendedTables(BigEndianReader2 input)
    {
        LoadTable( StringTable.DecodeString( 2109587590 ), Context.GetPrimaryTable(), input, true );
        LoadTable( ResourceBlockStore.GetDefaultName(), Context.GetResourceBlockTable(), input, true );
        LoadTable( ImageMetadataState.GetTableTag(), Context.GetMetadataTable(), input, false );
        LoadTable( CodingStyle.GetTableTag(), Context.GetCodingTable(), input, false );
        LoadTable( RangeStatistics.GetDisplayName(), Context.GetRangeTable(), input, false );
        LoadTable( PairTable2.GetTableTag(), Context.GetPairTable(), input, false );
        LoadTable( FontWriter.GetTableTag(), Context.GetFontWriterTable(), input, false );
        LoadTable( NameTable.GetTableTag(), Context.GetNameTable(), input, false );
        LoadTable( GlyphNameTable.GetTableTag(), Context.GetGlyphNameTable(), input, false );
    }
}
