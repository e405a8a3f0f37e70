/// <summary>
/// Reads a font's table directory from the converter's stream into the output font, then loads the
/// individual tables. The constructor stores the source, output and converter and takes the table
/// registry from the converter. ReadFontTables seeks to the converter's offset, reads the offset
/// table, registers each directory entry with the output font, and picks one of two table sets by
/// the source's font data before marking the output loaded.
/// </summary>
internal sealed class ExportTask : FontImageLoader
{
    public ExportTask(FontFile sourceFile, FontFile5 outputFont, ElementFactory4 converter)
    {
        SourceFile = sourceFile;
        OutputFont = outputFont;
        Converter = converter;
        TableRegistry = converter.GetKey();
    }

    protected override void ReadFontTables()
    {
        using (BinaryStreamReader reader = new BinaryStreamReader(Converter.Create()))
        {
            // The directory is read starting at the offset reported by the converter's source, not
            // at stream position zero.
            reader.Seek(Converter.Create().GetOffset());
            TableRegistry.SetOffsetTable(reader.ReadOffsetTable());

            for (int i = 0; i < TableRegistry.GetOffsetTable().GetTableCount(); i++)
            {
                // Each directory entry is a 4-character tag followed by checksum, offset and
                // length as unsigned 32-bit values, 16 bytes in all.
                string tag = reader.ReadAscii(4);
                uint checksum = reader.ReadUInt32();
                uint offset = reader.ReadUInt32();
                uint length = reader.ReadUInt32();
                OutputFont.AddTableEntry(tag, Converter, checksum, offset, length);
            }

            FontData fontData = ((object)SourceFile as TrueTypeFont).GetFontData();
            // A zero font data value selects the common table set; any other value selects the
            // extended set.
            if (fontData == 0)
            {
                WriteCommonEntries(reader);
            }
            else
            {
                WriteExtendedEntries(reader);
            }
        }

        OutputFont.SetLoaded(true);
    }

    protected void WriteCommonEntries(BinaryStreamReader reader)
    {
        // The read order is fixed; the trailing flag is true for the first six reads and false for
        // the last three.
        ReadTable(FrameState.GetLabel(), TableRegistry.GetFrameStateTable(), reader, true);
        ReadTable(PenRecord.GetRecordName(), TableRegistry.GetPenRecordTable(), reader, true);
        ReadTable(GlyphLocationTable.GetTableTag(), TableRegistry.GetGlyphLocationTable(), reader, true);
        ReadTable(GlyphMetrics.GetTagName(), TableRegistry.GetGlyphMetricsTable(), reader, true);
        ReadTable(IndexTable.GetDisplayName(), TableRegistry.GetIndexTable(), reader, true);
        ReadTable(FontFile2.GetTableTag(), TableRegistry.GetGlyphDataTable(), reader, true);
        ReadTable(ControlValueTable.GetTableTag(), TableRegistry.GetControlValueTable(), reader, false);
        ReadTable(LazyDataBlock.GetFormatName(), TableRegistry.GetLazyDataTable(), reader, false);
        ReadTable(FontProgramTable.GetTableTag(), TableRegistry.GetInstructionTable(), reader, false);
    }

    protected void WriteExtendedEntries(BinaryStreamReader reader)
    {
        // Only the first two reads pass true here; the first tag comes from a decoded string
        // rather than from a table type.
        ReadTable(StringDecoder.DecodeString(312475828), TableRegistry.GetOutlineTable(), reader, true);
        ReadTable(RecordTable.GetDefaultKey(), TableRegistry.GetRecordTable(), reader, true);
        ReadTable(FrameState.GetLabel(), TableRegistry.GetFrameStateTable(), reader, false);
        ReadTable(PenRecord.GetRecordName(), TableRegistry.GetPenRecordTable(), reader, false);
        ReadTable(GlyphMetrics.GetTagName(), TableRegistry.GetGlyphMetricsTable(), reader, false);
        ReadTable(IndexTable.GetDisplayName(), TableRegistry.GetIndexTable(), reader, false);
        ReadTable(CodecState3.GetName(), TableRegistry.GetCodecStateTable(), reader, false);
        ReadTable(NameTableTag.GetTag(), TableRegistry.GetNameTable(), reader, false);
        ReadTable(PostScriptTable.GetTableTag(), TableRegistry.GetExtraTable(), reader, false);
    }
}
