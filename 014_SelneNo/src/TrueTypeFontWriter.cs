/*
 * Serializes a TrueType font into one byte stream. CollectTables puts each present table into a
 * map sorted by ordinal tag. WriteTables then writes a 12-byte header, one 16-byte directory
 * record per table and the table bodies, in that same order, and patches a 4-byte adjustment into
 * the table whose tag matches ImageHeaderRecord2.GetRecordName(). Execute runs this for the font
 * in the source field and wraps the write in Add and Remove, which record the stream's start
 * position and then the number of bytes written. SaveDirect and SaveWithSubsetter instead pass the
 * font, stream, options and this instance to other writers.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Writes a font's tables together with their table directory.
/// </summary>
internal class TrueTypeFontWriter : ReaderFactory2, ISegmentSink
{
    /// <summary>
    /// Decides which tables CollectTables includes; only EncodingOptions.Full adds the three extra
    /// tables and the named resources. It is set through SetSource before writing.
    /// </summary>
    private DocumentBase.EncodingOptions options;

    /// <summary>
    /// Stream position saved by Add; Remove subtracts it from the current position to get the
    /// length of the segment.
    /// </summary>
    private long startPosition;

    /// <summary>
    /// Selects the offset of the checksum adjustment inside a table.
    /// </summary>
    /// <param name="entry">The table entry.</param>
    /// <returns>Returns the offset.</returns>
    internal delegate long TableOffsetSelector(TableEntry entry);

    /// <summary>
    /// Writes the font to the target stream.
    /// </summary>
    public override void Execute()
    {
        // Writes to the object's own stream field, so Add and Remove measure the bytes written
        // there.
        this.Execute(this.stream);
    }

    /// <summary>
    /// Sets the encoding options.
    /// </summary>
    /// <param name="options">The options.</param>
    public void SetSource(DocumentBase.EncodingOptions options)
    {
        this.options = options;
    }

    /// <summary>
    /// Marks the start of a segment.
    /// </summary>
    /// <param name="segment">The segment.</param>
    public void Add(FontSegment segment)
    {
        // The segment argument is not read; only the current stream position is recorded, and a
        // later call overwrites it.
        this.startPosition = this.stream.Position;
    }

    /// <summary>
    /// Marks the end of a segment and stores its length.
    /// </summary>
    /// <param name="segment">The segment.</param>
    public void Remove(FontSegment segment)
    {
        // Stores the bytes written since the last Add in the position field; without a prior Add
        // it measures from zero.
        this.position = this.stream.Position - this.startPosition;
    }

    /// <summary>
    /// Writes the table directory and the tables, then fixes the checksum adjustment.
    /// </summary>
    /// <param name="tables">The tables by tag.</param>
    /// <param name="offsetSelector">Selects the checksum adjustment offset.</param>
    /// <param name="sfntVersion">The font version.</param>
    /// <param name="output">The output stream.</param>
    protected void WriteTables(SortedDictionary<string, TableEntry> tables, TableOffsetSelector offsetSelector, uint sfntVersion, Stream output)
    {
        // The whole font is built in memory first, so the adjustment can be computed over the
        // finished bytes and patched before anything reaches output.
        var buffer = new MemoryStream();
        using (var writer = new ByteSink(buffer, false))
        {
            // Bodies start after a 12-byte header and one 16-byte directory record per table; with
            // 10 tables the first body sits at offset 172.
            uint dataOffset = (uint)(16 * tables.Count + 12);
            PackedHeader header = FontUtilities.CreateRangeInfo(tables.Count, sfntVersion);
            writer.WriteOffset(header.GetSignature());
            writer.WriteUInt16((ushort)tables.Count);
            writer.WriteUInt16(header.GetVersionMinor());
            writer.WriteUInt16(header.GetVersionPatch());
            writer.WriteUInt16(header.GetVersionBuild());

            // Keys are kept in the dictionary's ordinal order, so the bodies are written in the
            // order the directory lists them and each recorded offset stays correct.
            var tags = new List<string>(tables.Keys.Count);
            foreach (string key in tables.Keys)
            {
                TableEntry entry = tables[key];
                writer.WriteAscii(this.PadTag(entry.Tag));
                writer.WriteOffset(entry.Checksum);
                writer.WriteOffset(dataOffset);
                writer.WriteOffset(entry.Length);
                // The next offset grows by Data.Length, not by the Length field written just
                // above, so offsets follow the bytes actually written.
                dataOffset += (uint)entry.Data.Length;
                tags.Add(key);
            }

            long checksumPosition = 0;
            foreach (string tag in tags)
            {
                TableEntry entry = tables[tag];
                // Only the table matching the image header record name gets an adjustment
                // position: the start of its body in the buffer plus the offset chosen by the
                // selector.
                if (entry.Tag == ImageHeaderRecord2.GetRecordName())
                {
                    checksumPosition = writer.GetPosition() + offsetSelector(entry);
                }

                writer.WriteBytes(entry.Data);
            }

            // MemoryStream.ToArray still returns the contents after Close.
            buffer.Close();
            byte[] data = buffer.ToArray();
            // A zero position means no matching table was written, so no adjustment is made.
            if (checksumPosition != 0)
            {
                // The 4 adjustment bytes are set to zero first, so the checksum is computed as if
                // the field were empty.
                for (int i = 0; i < 4; i++)
                {
                    data[(int)(checksumPosition + i)] = 0;
                }

                // Unsigned subtraction wraps, so any checksum gives a 32-bit adjustment.
                uint adjustment = 0xB1B0AFBA - DataBlock4.ComputeChecksum(data);
                // This MemoryStream wraps the data array itself, so writing at checksumPosition
                // patches data in place before it is copied to output.
                using (var patchStream = new MemoryStream(data))
                {
                    patchStream.Position = checksumPosition;
                    using (var patchWriter = new ByteSink(patchStream, false))
                    {
                        patchWriter.WriteUInt32(adjustment);
                    }
                }
            }

            output.Write(data, 0, data.Length);
        }
    }

    /// <summary>
    /// Collects the tables to write.
    /// </summary>
    /// <param name="font">The font.</param>
    /// <param name="options">The encoding options.</param>
    /// <returns>Returns the tables by tag.</returns>
    protected SortedDictionary<string, TableEntry> CollectTables(TrueTypeFont font, DocumentBase.EncodingOptions options)
    {
        // Ordinal comparison orders tags by character code, e.g. "OS/2" sorts before "cmap".
        var tables = new SortedDictionary<string, TableEntry>(new OrdinalTagComparer());
        var directory = font.GetTableDirectory();

        var wordBlock = directory.GetWordBlock();
        if (wordBlock != null)
        {
            // Load is called only when the data start is nonzero; the block is then added only if
            // its bytes are non-null and non-empty, so an empty block stays out of the directory.
            if (wordBlock.GetDataStart() != 0u)
            {
                wordBlock.Load();
            }

            if (wordBlock.RawData != null && wordBlock.RawData.Length != 0)
            {
                this.AddTable(tables, WordBlock.GetTag(), wordBlock);
            }
        }

        var lazyBlock = directory.GetLazyDataBlock();
        if (lazyBlock != null)
        {
            if (lazyBlock.GetDataStart() != 0u)
            {
                lazyBlock.Load();
            }

            if (lazyBlock.data != null && lazyBlock.data.Length != 0)
            {
                this.AddTable(tables, LazyDataBlock.GetTypeTag(), lazyBlock);
            }
        }

        // These go through AddTable, which skips any table the directory returns as null.
        this.AddTable(tables, GlyphTable.TableTag(), directory.GetGlyphTable());
        this.AddTable(tables, ImageHeaderRecord2.GetRecordName(), directory.GetImageHeaderRecord());
        this.AddTable(tables, GlyphMetrics.TypeTag(), directory.GetGlyphMetrics());
        this.AddTable(tables, PaletteRecord.GetFormatName(), directory.GetPaletteRecord());
        this.AddTable(tables, LocaTable.GetTableTag(), directory.GetLocaTable());
        this.AddTable(tables, CadRenderSettings.GetKindName(), directory.GetCadRenderSettings());

        var pixelObject = directory.GetObjectWithPixels();
        if (pixelObject != null)
        {
            if (pixelObject.GetDataStart() != 0u)
            {
                pixelObject.Load();
            }

            if (pixelObject.pixelData != null && pixelObject.pixelData.Length != 0)
            {
                this.AddTable(tables, ObjectWithPixels.GetFormatName(), pixelObject);
            }
        }

        this.AddTable(tables, FontNameTable.GetDefaultName(), directory.GetFontNameTable());
        this.AddTable(tables, BlockDirectory.GetTypeTag(), directory.GetBlockDirectory());
        this.AddTable(tables, PostTable.GetTableName(), directory.GetPostTable());
        this.AddTable(tables, Os2Table.GetTableTag(), directory.GetOs2Table());
        // The next three tables are written only with EncodingOptions.Full.
        if (options == DocumentBase.EncodingOptions.Full)
        {
            this.AddTable(tables, FillStyle.GetDefaultName(), directory.GetFillStyle());
            this.AddTable(tables, ImageFrameSet.GetDisplayName(), directory.GetImageFrameSet());
            this.AddTable(tables, HeaderBlock.GetTableTag(), directory.GetHeaderBlock());
        }

        this.AddTable(tables, SectionElement.GetElementKind(), directory.GetSectionElement());
        this.AddTable(tables, GlyphMapRecord.DescribeKind(), directory.GetGlyphMapRecord());
        this.AddTable(tables, ShortFieldRecord.GetTypeName(), directory.GetShortFieldRecord());
        this.AddTable(tables, LookupTable2.GetTableName(), directory.GetLookupTable2());
        this.AddTable(tables, ColorTableRecord.GetRecordName(), directory.GetColorTableRecord());
        this.AddTable(tables, CpalBlock.GetTableTag(), directory.GetCpalBlock());
        if (options == DocumentBase.EncodingOptions.Full)
        {
            // Named resources use their own names as keys; a name already in the map makes
            // SortedDictionary.Add throw ArgumentException.
            foreach (NamedResource2 resource in directory.GetNamedResources())
            {
                var entry = new TableEntry();
                entry.Tag = resource.GetResourceName();
                resource.ReadDecompressedData(out entry.Data, out entry.Length, out entry.Checksum);
                tables.Add(entry.Tag, entry);
            }
        }

        return tables;
    }

    /// <summary>
    /// Writes the font directly.
    /// </summary>
    internal void SaveDirect()
    {
        // The as cast gives null when source is not a TrueTypeFont; this writer is passed as the
        // last argument.
        FontUtilities.WriteFontStream(this.source as TrueTypeFont, this.stream, this.options, this);
    }

    /// <summary>
    /// Writes the font through the container writer.
    /// </summary>
    internal void SaveWithSubsetter()
    {
        var writer = new ImageDataWriter(this.source as TrueTypeFont, this.stream, this.options, this);
        writer.WriteContainer();
    }

    private void Execute(Stream output)
    {
        // A direct cast, so a source that is not a TrueTypeFont throws InvalidCastException here.
        var font = (TrueTypeFont)this.source;
        // Add and Remove wrap the write, so the position field ends up holding the number of bytes
        // written to output.
        this.Add(null);
        SortedDictionary<string, TableEntry> tables = this.CollectTables(font, this.options);
        // The selector ignores its entry and returns the image header record's dataLength as the
        // offset inside that table; 65536u is written as sfntVersion 0x00010000.
        this.WriteTables(
            tables,
            new TableOffsetSelector(entry => font.GetTableDirectory().GetImageHeaderRecord().dataLength),
            65536u,
            output);
        this.Remove(null);
    }

    private void AddTable(SortedDictionary<string, TableEntry> tables, string tag, DataBlock4 table)
    {
        if (table != null)
        {
            var entry = new TableEntry();
            entry.Tag = tag;
            // ReadDecompressedData fills in the bytes, the directory length and the checksum in
            // one call; a repeated tag makes Add throw.
            table.ReadDecompressedData(out entry.Data, out entry.Length, out entry.Checksum);
            tables.Add(tag, entry);
        }
    }

    private string PadTag(string tag)
    {
        string result = tag;
        // Tags shorter than four characters get spaces added on the right, e.g. "cvt" becomes "cvt
        // "; a longer tag gives a negative count, and the string constructor throws
        // ArgumentOutOfRangeException.
        if (result.Length == 4)
        {
            return result;
        }

        return result + new string(' ', 4 - result.Length);
    }

    /// <summary>
    /// A table to write.
    /// </summary>
    internal sealed class TableEntry
    {
        public string Tag;

        /// <summary>
        /// Body bytes; their array length sets the offset of the next table.
        /// </summary>
        public byte[] Data;

        public uint Checksum;

        /// <summary>
        /// Written as-is into the directory record, separate from Data.Length.
        /// </summary>
        public uint Length;
    }

    /// <summary>
    /// Compares tags ordinally.
    /// </summary>
    private sealed class OrdinalTagComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.CompareOrdinal(x, y);
        }
    }
}
