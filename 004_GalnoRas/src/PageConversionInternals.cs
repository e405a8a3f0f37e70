/*
 * Collects several independent internals: a builder that turns a document's embedded-file list
 * into a one-table report, a page-render wrapper, an OpenType cmap reader and writer, and smaller
 * data holders. The render wrapper renders a page into memory, checks a destination stream
 * obtained from a factory, passes both to a subclass post-processing step and always hands the
 * stream back. The cmap code reads the encoding record list, picks one subtable by a fixed
 * preference order, and can build a glyph map or write records with their subtables. The remaining
 * types hold serialized file metadata, slide size data, a ZIP-backed container keyed by
 * upper-cased path, an ASN.1 parameter set that encodes only non-default fields, and a
 * fixed-capacity name/value table.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Resource item that stores a raw byte payload beside the typed result of Compute; the array is
/// stored and returned as given, so the caller and this object share it.
/// </summary>
internal abstract class ValueHolder3<T0> : ResourceItem, IBinaryPayload, INodeInfo
{
    private byte[] payload;

    public abstract T0 Compute();

    [global::System.Runtime.CompilerServices.SpecialName]
    public byte[] Payload()
    {
        return this.payload;
    }

    private void StorePayload(byte[] value)
    {
        this.payload = value;
    }

    public void SetPayload(byte[] value)
    {
        this.StorePayload(value);
    }

    public override global::System.String ToString()
    {
        global::System.String typeName = this.Name();
        // Joins Name(), the start offset in lowercase hex and Label() with single spaces; an
        // offset of 4096 prints as "1000".
        return $"{typeName} {this.StartOffset():x} {this.Label()}";
    }
}

/// <summary>
/// Builds a new PDF document whose single page holds a Name/Modified/Size table of the source
/// document's embedded files, then returns a reloaded copy of it.
/// </summary>
internal static class EmbeddedFileReporter
{
    public static global::DraneZo.Document CreateReport(global::DraneZo.Document srcDocument)
    {
        if (srcDocument == null)
        {
            throw new global::System.ArgumentNullException("srcDocument");
        }

        // A document without embedded files is rejected rather than producing a table with only a
        // header row.
        if (srcDocument.EmbeddedFiles.Count == 0)
        {
            throw new global::System.ArgumentException("Only for documents with embedded files.");
        }

        // The cell text is gathered from the source before the new document is created, so the
        // source is only read from here on.
        global::System.String[,] cells = BuildFileTable(srcDocument);
        using (PdfLoader2 loader = new PdfLoader2(true))
        {
            global::DraneZo.Page page = loader.resource.Pages.Add();
            page.PageInfo.Margin.Top = 24d;
            page.PageInfo.Margin.Left = 24d;
            page.PageInfo.Margin.Bottom = 24d;
            page.PageInfo.Margin.Right = 24d;

            global::DraneZo.Table table = new global::DraneZo.Table();
            page.Paragraphs.Add(table);
            table.ColumnAdjustment = global::DraneZo.ColumnAdjustment.AutoFitToWindow;
            // Every cell gets a 0.1 border on all sides while the table itself has none, so only
            // the cell grid is drawn.
            table.DefaultCellBorder = new global::DraneZo.BorderInfo(global::DraneZo.BorderSide.All, 0.1f);
            table.Border = new global::DraneZo.BorderInfo(global::DraneZo.BorderSide.None, 0f);
            table.DefaultCellPadding = CreateCellPadding();
            FillTable(table, cells);

            // The result is not the document built above but a fresh one read back from its saved
            // bytes.
            return Reload(loader.resource);
        }
    }

    private static global::System.String[,] BuildFileTable(global::DraneZo.Document document)
    {
        // Row 0 holds the headers and rows 1..Count hold one file each, so 2 embedded files give a
        // 3 by 3 array.
        global::System.String[,] cells = new global::System.String[document.EmbeddedFiles.Count + 1, 3];
        cells[0, 0] = "Name";
        cells[0, 1] = "Modified";
        cells[0, 2] = "Size";

        // EmbeddedFiles is indexed from 1 here, which lets the loop index double as the table row.
        for (int i = 1; i <= document.EmbeddedFiles.Count; ++i)
        {
            global::DraneZo.FileSpecification file = document.EmbeddedFiles[i];
            cells[i, 0] = file.Name;
            // "G" is the general date/time pattern of the current culture, so this column varies
            // with the machine's culture settings.
            cells[i, 1] = file.Params.ModDate.ToString("G");
            cells[i, 2] = FormatSize(file.Contents.Length);
        }

        return cells;
    }

    /// <summary>
    /// Picks the largest binary unit, from KB up to EB, whose threshold the absolute size reaches,
    /// and prints the size in that unit with up to two decimals.
    /// </summary>
    private static global::System.String FormatSize(long size)
    {
        // The absolute value only chooses the unit; the signed size is what gets shifted, so a
        // negative size keeps its minus sign.
        long absoluteSize = size < 0L ? -size : size;
        global::System.String suffix;
        double value;

        if (absoluteSize >= 0x1000000000000000L)
        {
            suffix = "EB";
            value = size >> 50;
        }
        else if (absoluteSize >= 0x4000000000000L)
        {
            suffix = "PB";
            value = size >> 40;
        }
        else if (absoluteSize >= 0x10000000000L)
        {
            suffix = "TB";
            value = size >> 30;
        }
        else if (absoluteSize >= 0x40000000L)
        {
            suffix = "GB";
            value = size >> 20;
        }
        else if (absoluteSize >= 0x100000L)
        {
            suffix = "MB";
            value = size >> 10;
        }
        else if (absoluteSize >= 0x400L)
        {
            suffix = "KB";
            // KB needs no shift: 1536 bytes divides to 1.5 and prints "1.5 KB".
            value = size;
        }
        else
        {
            // Sizes under 1024 bytes are printed whole with a " B" suffix, for example "512 B".
            return size.ToString("0 B");
        }

        value /= 1024d;
        // The "0.##" pattern drops trailing zeros, so 2048 bytes prints "2 KB" rather than "2.00
        // KB".
        return value.ToString("0.## ") + suffix;
    }

    /// <summary>
    /// Saves the document into memory, frees and disposes it, then opens a new document over the
    /// rewound stream; the stream stays open because the returned document reads from it.
    /// </summary>
    private static global::DraneZo.Document Reload(global::DraneZo.Document document)
    {
        global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
        document.Save(stream);
        document.FreeMemory();
        document.Dispose();
        stream.Position = 0L;
        return new global::DraneZo.Document(stream);
    }

    private static global::DraneZo.MarginInfo CreateCellPadding()
    {
        // Cells get 1 unit of padding above and below and 3 units left and right.
        return new global::DraneZo.MarginInfo() { Top = 1d, Left = 3d, Right = 3d, Bottom = 1d };
    }

    /// <summary>
    /// Adds a header row with a light blue background from row 0 of the array, then one body row
    /// for each remaining row, writing every cell at font size 12.
    /// </summary>
    private static void FillTable(global::DraneZo.Table table, global::System.String[,] cells)
    {
        int rowCount = cells.GetLength(0);
        int columnCount = cells.GetLength(1);

        global::DraneZo.Row header = table.Rows.Add();
        header.BackgroundColor = global::DraneZo.Color.FromArgb(198, 217, 241);
        for (int column = 0; column < columnCount; ++column)
        {
            global::DraneZo.Text.TextState headerState = new global::DraneZo.Text.TextState();
            headerState.FontSize = 12f;
            header.Cells.Add(cells[0, column], headerState);
        }

        for (int rowIndex = 1; rowIndex < rowCount; ++rowIndex)
        {
            global::DraneZo.Row row = table.Rows.Add();
            // One text state is shared by all cells of a body row, while the header creates a new
            // one for each cell.
            global::DraneZo.Text.TextState state = new global::DraneZo.Text.TextState();
            state.FontSize = 12f;
            for (int column = 0; column < columnCount; ++column)
            {
                row.Cells.Add(cells[rowIndex, column], state);
            }
        }
    }
}

/// <summary>
/// Base for page converters that first render a page into memory with an inner renderer and then
/// let a subclass write the final output into a caller-supplied stream.
/// </summary>
internal abstract class PostProcessingPageConverterBase : IPageRenderJob
{
    protected readonly PageStreamRendererBase converter;

    /// <summary>
    /// The argument is typed as the interface, but only PageStreamRendererBase instances are
    /// accepted, because WritePage is needed to render into the validation stream.
    /// </summary>
    protected PostProcessingPageConverterBase(IPageRenderJob converter)
    {
        if (converter == null)
        {
            throw new global::System.ArgumentNullException("converter");
        }

        PageStreamRendererBase basePageConverter = converter as PageStreamRendererBase;
        if (basePageConverter == null)
        {
            throw new global::System.InvalidOperationException($"Cannot cast an instance of type '{converter.GetType().Name}' to 'BasePageConverter' in PostProcessingPageConverterBase");
        }

        this.converter = basePageConverter;
    }

    /// <summary>
    /// Receives the rendered page rewound to position 0 and the destination stream at its starting
    /// position; if it moves the destination position, RenderPage moves it back afterwards.
    /// </summary>
    protected abstract void PostProcess(int pageNumber, global::System.IO.Stream pageValidationStream, global::System.IO.Stream pageDestinationStream);

    /// <summary>
    /// Renders the page to memory, gets a seekable, writable destination stream from the factory,
    /// runs PostProcess, restores the stream position and releases the stream; each failure is
    /// logged and rethrown as GalnoRasViewerException.
    /// </summary>
    public void RenderPage(int pageNumber, GalnoRas.Viewer.Interfaces.IPageStreamFactory pageStreamFactory, GalnoRas.Viewer.Logging.ILogger logger)
    {
        global::System.String error;

        using (global::System.IO.MemoryStream pageValidationStream = new global::System.IO.MemoryStream())
        {
            try
            {
                this.converter.WritePage(pageNumber, pageValidationStream);
            }
            catch (global::System.OperationCanceledException)
            {
                throw;
            }
            catch (GalnoRas.Viewer.Exceptions.GalnoRasViewerException)
            {
                throw;
            }
            catch (global::System.Exception ex)
            {
                error = ex.Message;
                // For an "Image export failed." error the inner exception gives the detail, for
                // example "Image export failed. - Out of memory. (OutOfMemoryException)"; any
                // other error gets its own type name appended.
                if (error == "Image export failed." && ex.InnerException != null)
                {
                    error = $"{ex.Message} - {ex.InnerException.Message} ({ex.InnerException.GetType().Name})";
                }
                else
                {
                    error = $"{ex.Message} ({ex.GetType().Name})";
                }

                logger.Error(error, ex);
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(error);
            }

            // Rewinds the rendered bytes so PostProcess reads the page from its start.
            pageValidationStream.Position = 0;

            global::System.IO.Stream pageDestinationStream = null;
            try
            {
                pageDestinationStream = pageStreamFactory.CreatePageStream(pageNumber);
            }
            catch (global::System.Exception ex)
            {
                error = $"IPageStreamFactory inheritor '{pageStreamFactory.GetType().Name}' has failed to create a page stream — a {ex.GetType().Name} ({ex.Message}) was thrown";
                logger.Error(error, ex);
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(error);
            }

            // A null stream has nothing to release, so this branch throws without calling the
            // factory's release method.
            if (pageDestinationStream == null)
            {
                error = $"IPageStreamFactory inheritor '{pageStreamFactory.GetType().Name}' has returned a null page stream";
                logger.Error(error, new global::System.NullReferenceException($"{pageStreamFactory.GetType().Name}.CreatePageStream({pageNumber}) method has returned a null reference"));
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(error);
            }

            // A non-seekable stream is rejected because the position is restored after
            // post-processing; the stream is still released before the exception is thrown.
            if (!pageDestinationStream.CanSeek)
            {
                error = $"IPageStreamFactory inheritor '{pageStreamFactory.GetType().Name}' has returned a stream '{pageDestinationStream.GetType().Name}', which does not support a seek operation (moving a pointer)";
                logger.Error(error, new global::System.InvalidOperationException(error));
                ReleasePageStreamOrWarn(pageNumber, pageStreamFactory, pageDestinationStream, logger);
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(error);
            }
            
            if (!pageDestinationStream.CanWrite)
            {
                error = $"IPageStreamFactory inheritor '{pageStreamFactory.GetType().Name}' has returned a stream '{pageDestinationStream.GetType().Name}', which does not support a write operation";
                logger.Error(error, new global::System.InvalidOperationException(error));
                ReleasePageStreamOrWarn(pageNumber, pageStreamFactory, pageDestinationStream, logger);
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(error);
            }
            
            // The starting position is kept so that the caller finds the stream where it handed it
            // over, not at the end of the written data.
            var originalPosition = pageDestinationStream.Position;
            
            try
            {
                this.PostProcess(pageNumber, pageValidationStream, pageDestinationStream);
                if (pageDestinationStream.Position != originalPosition)
                {
                    pageDestinationStream.Position = originalPosition;
                }
            }
            catch (global::System.Exception ex)
            {
                error = $"Cannot perform a post-processing for the page #{pageNumber}: {ex.Message}";
                logger.Error(error, ex);
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(error);
            }
            finally
            {
                // Release runs on both success and failure, so the factory gets back every stream
                // it created once the checks have passed.
                ReleasePageStreamOrWarn(pageNumber, pageStreamFactory, pageDestinationStream, logger);
            }
        }
    }

    /// <summary>
    /// Gives the stream back to the factory; a release failure is only logged as a warning, so it
    /// never replaces the main exception or fails a render that succeeded.
    /// </summary>
    private static void ReleasePageStreamOrWarn(int pageNumber, GalnoRas.Viewer.Interfaces.IPageStreamFactory pageStreamFactory, global::System.IO.Stream pageDestinationStream, GalnoRas.Viewer.Logging.ILogger logger)
    {
        try
        {
            pageStreamFactory.ReleasePageStream(pageNumber, pageDestinationStream);
        }
        catch (global::System.Exception ex)
        {
            logger.Warning($"IPageStreamFactory inheritor '{pageStreamFactory.GetType().Name}' has failed to release a page stream for a page #{pageNumber} — a {ex.GetType().Name} ({ex.Message}) was thrown");
        }
    }
}

/// <summary>
/// Record that holds a timestamp, three string arrays and an integer array under a FileHeader of
/// kind FileMetadata, and can be built from values or read back from a stream.
/// </summary>
internal sealed class FileMetadataRecord : ContentSerializer
{
    private global::System.DateTime timestamp;
    private global::System.String[] keys;
    private global::System.String[] labels;
    private global::System.String[] tags;
    private global::System.Int32[] indexes;

    /// <summary>
    /// The four integers only go into the FileHeader; the remaining arguments are stored, in order,
    /// as timestamp, keys, labels, tags and indexes, whatever the parameter names suggest.
    /// </summary>
    public FileMetadataRecord(int glyf, int loca, int hhea, int hmtx, global::System.DateTime headCreated, global::System.String[] postGlyphIndices, global::System.String[] maxpAdvanceWidth, global::System.String[] maxpDefaultLsbs, global::System.Int32[] loadedGlyphMetrics)
        : base(new FileHeader(glyf, loca, hhea, hmtx, RecordKind2.FileMetadata))
    {
        this.SetTimestamp(headCreated);
        this.SetKeys(postGlyphIndices);
        this.SetLabels(maxpAdvanceWidth);
        this.SetTags(maxpDefaultLsbs);
        this.SetIndexes(loadedGlyphMetrics);
    }

    /// <summary>
    /// The header is already read and passed in; the fields are read in the same order that the
    /// writing method below writes them, so the two must change together.
    /// </summary>
    public FileMetadataRecord(FileHeader ownerFont, global::System.IO.Stream s)
        : base(ownerFont)
    {
        this.SetTimestamp(BinarySerializer.ReadDateTime(s));
        this.SetKeys(BinarySerializer.ReadStrings(s));
        this.SetLabels(BinarySerializer.ReadStrings(s));
        this.SetTags(BinarySerializer.ReadStrings(s));
        this.SetIndexes(BinarySerializer.ReadInts(s));
    }

    public global::System.DateTime GetTimestamp()
    {
        return this.timestamp;
    }

    private void SetTimestamp(global::System.DateTime value)
    {
        this.timestamp = value;
    }

    public global::System.String[] GetKeys()
    {
        return this.keys;
    }

    private void SetKeys(global::System.String[] value)
    {
        this.keys = value;
    }

    public global::System.String[] GetLabels()
    {
        return this.labels;
    }

    private void SetLabels(global::System.String[] value)
    {
        this.labels = value;
    }

    public global::System.String[] GetTags()
    {
        return this.tags;
    }

    private void SetTags(global::System.String[] value)
    {
        this.tags = value;
    }

    public global::System.Int32[] GetIndexes()
    {
        return this.indexes;
    }

    private void SetIndexes(global::System.Int32[] value)
    {
        this.indexes = value;
    }

    /// <summary>
    /// Saves the header first and then the five fields in the order the stream constructor reads
    /// them; reordering either side breaks round-tripping.
    /// </summary>
    public override void __n805860f32ba0bbbba2e99c4e(global::System.IO.Stream s)
    {
        this.__n805860f32ba0bbbba2e99c4e().Save(s);
        BinarySerializer.Write(this.GetTimestamp(), s);
        BinarySerializer.Write(this.GetKeys(), s);
        BinarySerializer.Write(this.GetLabels(), s);
        BinarySerializer.Write(this.GetTags(), s);
        BinarySerializer.Write(this.GetIndexes(), s);
    }
}

/// <summary>
/// Reads an OpenType cmap table by choosing one encoding subtable from a fixed preference order,
/// builds a glyph map from its character-to-glyph pairs, and writes the table back as a record list
/// followed by the subtable bytes.
/// </summary>
[CodecMarker]
internal abstract class CmapTable : BufferedWriterBase
{
    /// <summary>
    /// Character code to glyph id pairs kept in key order; BuildGlyphMap walks them by index.
    /// </summary>
    protected SortedValueList<int> glyphRanges;
    protected readonly int language;

    protected abstract IndexedBlock[] __nd09c0d3f1087ceea73b4e153();

    public abstract bool __ned6639bca9909996a7bbba21();

    protected CmapTable(SortedValueList<int> map, int language)
    {
        this.glyphRanges = map;
        this.language = language;
    }

    /// <summary>
    /// Expects the reader at the start of the cmap table; only version 0 is accepted.
    /// </summary>
    public static CmapTable Read(BinaryStreamReader2 reader)
    {
        if (reader.ReadUInt16Reversed() != 0x0000)
        {
            throw new global::System.InvalidOperationException("Unexpected cmap table version.");
        }

        int numTables = (int)reader.ReadUInt16Reversed();
        var encodingRecords = ReadEncodingRecords(reader, numTables);
        return CreateFromRecords(reader, encodingRecords);
    }

    private static FontEntry[] ReadEncodingRecords(BinaryStreamReader2 reader, int numTables)
    {
        // The version and the record count take 2 bytes each, so stepping back 4 bytes gives the
        // table start that subtable offsets are relative to.
        long baseOffset = reader.BaseStream.Position - 4;

        var encodingRecords = new FontEntry[numTables];
        for (int i = 0; i < numTables; ++i)
        {
            int platformId = (int)reader.ReadUInt16Reversed();
            int encodingId = (int)reader.ReadUInt16Reversed();

            int subtableRelativeOffset = reader.ReadInt32Reversed();
            long afterSubtableRelativeOffset = reader.BaseStream.Position;
            long subtableOffset = baseOffset + (long)subtableRelativeOffset;

            // Jumps to the subtable only to read its format, then returns so the next record is
            // read from the right place.
            reader.BaseStream.Position = subtableOffset;
            var format = (int)reader.ReadUInt16Reversed();
            reader.BaseStream.Position = afterSubtableRelativeOffset;

            encodingRecords[i] = new FontEntry(platformId,
                                               encodingId,
                                               format,
                                               subtableOffset);
        }

        return encodingRecords;
    }

    /// <summary>
    /// Prefers Windows full-Unicode format 12, then format 4 under Windows encoding 0, then Windows
    /// encoding 1, then format 4 under platform 0 with any encoding, then Windows format 2 with any
    /// encoding; it throws if none is present.
    /// </summary>
    private static CmapTable CreateFromRecords(BinaryStreamReader2 reader, FontEntry[] encodingRecords)
    {
        var enc = FindRecord(encodingRecords, platformId: 3, encodingId: 10, format: 12);
        if (enc != null)
        {
            var data = Format12CmapTable.Read(reader, enc);
            return new ElementFactory(data.GetItems(), data.GetTertiaryIndex());
        }
        enc = FindRecord(encodingRecords, platformId: 3, encodingId: 0, format: 4);
        if (enc != null)
        {
            var data = FontTable.Load(reader, enc);
            // Format 4 subtables from platform 3 keep their record's platform and encoding ids,
            // while the platform 0 and format 2 fallbacks below are labelled 3 and 1.
            return new LayoutElement(data.GetItems(), data.GetTertiaryIndex(), enc.avdd(), enc.avde());
        }
        else
        {
            enc = FindRecord(encodingRecords, platformId: 3, encodingId: 1, format: 4);
            if (enc != null)
            {
                var data = FontTable.Load(reader, enc);
                return new LayoutElement(data.GetItems(), data.GetTertiaryIndex(), enc.avdd(), enc.avde());
            }
            enc = FindRecord(encodingRecords, platformId: 0, format: 4);
            if (enc != null)
            {
                var data = FontTable.Load(reader, enc);
                return new LayoutElement(data.GetItems(), data.GetTertiaryIndex(), 3, 1);
            }
            else
            {
                enc = FindRecord(encodingRecords, platformId: 3, format: 2);
                if (enc != null)
                {
                    var data = GlyphMap.Parse(reader, enc);
                    return new LayoutElement(data.GetItems(), data.GetTertiaryIndex(), 3, 1);
                }
            }
        }

        throw new global::System.InvalidOperationException("Cannot find a required cmap encoding record.");
    }

    /// <summary>
    /// Returns the first record matching platform, encoding and format, or null; a later duplicate
    /// is never reached.
    /// </summary>
    private static FontEntry FindRecord(FontEntry[] encodingRecords, int platformId, int encodingId, int format)
    {
        foreach (var enc in encodingRecords)
        {
            if (enc.avdd() == platformId)
            {
                if (enc.avde() == encodingId && enc.avdf() == format)
                {
                    return enc;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Like the overload above but ignores the encoding id, so any encoding of the platform
    /// matches.
    /// </summary>
    private static FontEntry FindRecord(FontEntry[] encodingRecords, int platformId, int format)
    {
        foreach (var enc in encodingRecords)
        {
            if (enc.avdd() == platformId)
            {
                if (enc.avdf() == format)
                {
                    return enc;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Registers metrics for each glyph id from 0 to numberOfGlyphs - 1, makes glyph 0 the default
    /// and links code 0xFFFF to it, then links each stored character code to its glyph id.
    /// </summary>
    public EntryIndex BuildGlyphMap(NodeTable glyphTable, SegmentTable pdfFontEx, int numberOfGlyphs)
    {
        var glyphInfos = new EntryIndex();

        for (int cid = 0; cid < numberOfGlyphs; ++cid)
        {
            var mtx = glyphTable.GetNode(cid);

            // Without the extra table both value pairs come from the glyph table; with it, the
            // second pair is replaced by that table's values for the same glyph.
            var unicodeGlyphMapping = new LayoutMetrics(cid, mtx.First, mtx.Second, mtx.First, mtx.Second);
            if (pdfFontEx != null)
            {
                var apGlyphBox = pdfFontEx.GetNode(cid);
                unicodeGlyphMapping = new LayoutMetrics(cid, mtx.First, mtx.Second, apGlyphBox.first, apGlyphBox.second);
            }
            glyphInfos.Register(unicodeGlyphMapping);
        }
        glyphInfos.SetDefaultItem(glyphInfos.FindSecondary(0));
        glyphInfos.Link(0xFFFF, 0);

        for (int i = 0; i < this.glyphRanges.Count(); ++i)
        {
            int ch = this.glyphRanges.KeyAt(i);
            int gid = this.glyphRanges.ValueAt(i);
            glyphInfos.Link(ch, gid);
        }
        return glyphInfos;
    }

    public void SetGlyphRanges(SortedValueList<int> map)
    {
        this.glyphRanges = map;
    }

    /// <summary>
    /// Writes version 0 and the record count, then one record per subtable with its two ids and the
    /// offset of its bytes, then all subtable bytes in the same order.
    /// </summary>
    internal override void WriteBody(BigEndianWriter context)
    {
        IndexedBlock[] name_records = this.__nd09c0d3f1087ceea73b4e153();

        var raw_strings = new global::System.Collections.Generic.List<byte[]>();
        for (int i = 0; i < name_records.Length; ++i)
        {
            raw_strings.Add(name_records[i].ToBytes());
        }

        context.cfwi(0);
        context.cfwi(name_records.Length);

        // The first subtable starts after a 4-byte header and 8 bytes per record; with 2 records
        // it sits at 20, and if its bytes are 100 long the second one starts at 120.
        int nextRecordStringOffset = 4 + (8 * name_records.Length);
        for (int i = 0; i < name_records.Length; ++i)
        {
            context.cfwi(name_records[i].GetPrimaryIndex());
            context.cfwi(name_records[i].GetSecondaryIndex());
            context.cfwh((uint)nextRecordStringOffset);

            nextRecordStringOffset += raw_strings[i].Length;
        }

        for (int i = 0; i < name_records.Length; ++i)
        {
            context.cfwh(raw_strings[i]);
        }
    }

    /// <summary>
    /// Reads and checks the same header as Read but returns the encoding records without choosing
    /// or parsing a subtable.
    /// </summary>
    internal static FontEntry[] ReadRecordTable(BinaryStreamReader2 reader)
    {
        if (reader.ReadUInt16Reversed() != 0x0000)
        {
            throw new global::System.InvalidOperationException("Unexpected cmap table version.");
        }

        int numTables = (int)reader.ReadUInt16Reversed();
        return ReadEncodingRecords(reader, numTables);
    }
}

/// <summary>
/// Immutable pair of a slide size and the scale type to apply with it.
/// </summary>
internal struct SlideSizeInfo
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly PageDimensions2 size;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::Aspose.Slides.SlideSizeScaleType scaleType;

    public SlideSizeInfo(PageDimensions2 size, global::Aspose.Slides.SlideSizeScaleType scaleType)
    {
        this.size = size;
        this.scaleType = scaleType;
    }

    public PageDimensions2 GetSize()
    {
        return this.size;
    }

    public global::Aspose.Slides.SlideSizeScaleType GetScaleType()
    {
        return this.scaleType;
    }
}

/// <summary>
/// Container over a ZIP archive opened with Aspose.Zip; item paths are indexed upper-cased so that
/// entry streams can be opened by path.
/// </summary>
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1063:Implement IDisposable Correctly", Justification = "The null reference check is added at the every Dispose function")]
internal sealed class ZipArchiveContainer : ArchiveReader
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::Aspose.Zip.Archive archive;
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly global::System.Collections.Generic.Dictionary<global::System.String, global::Aspose.Zip.ArchiveEntry> entries;

    public ZipArchiveContainer(global::System.IO.Stream stream, global::GalnoRas.Parser.Options.LoadOptions settings, ContainerContext contentLoader) : base(contentLoader)
    {
        this.entries = new global::System.Collections.Generic.Dictionary<global::System.String, global::Aspose.Zip.ArchiveEntry>();

        // The stream is rewound before opening, and the password from the load options is used for
        // decryption only when it is non-empty.
        stream.Position = 0;
        if (settings != null && !string.IsNullOrEmpty(settings.Password))
        {
            this.archive = new global::Aspose.Zip.Archive(PassThroughStreams.ReturnStream(stream), new global::Aspose.Zip.ArchiveLoadOptions()
            {
                DecryptionPassword = settings.Password
            });
        }
        else
        {
            this.archive = new global::Aspose.Zip.Archive(PassThroughStreams.ReturnStream(stream));
        }
        LazySingleton<SampleWriter>.GetInstance().ProcessString(this.archive, true, "");
    }

    /// <summary>
    /// Reports an archive as encrypted when it has at least one entry and its first entry is
    /// encrypted; an IOException while opening yields false, while other exceptions propagate.
    /// </summary>
    public static bool IsEncryptedArchive(global::System.IO.Stream stream)
    {
        try
        {
            using (var arc = new global::Aspose.Zip.Archive(PassThroughStreams.ReturnStream(stream)))
            {
                return arc.Entries.Count != 0 && arc.Entries[0] is global::Aspose.Zip.ArchiveEntryEncrypted;
            }
        }
        catch (global::System.IO.IOException)
        {
            return false;
        }
    }
	/// <summary>
	/// Disposes the archive once; clearing the field makes a second call do nothing.
	/// </summary>
	protected override void ReleaseResources(bool disposing)
	{
		if (disposing && this.archive != null)
		{
			this.archive.Dispose();
			this.archive = null;
		}
	}

    /// <summary>
    /// Lists every non-directory entry as a container item with its name, size and, when set,
    /// modification date, and rebuilds the path-to-entry index used to open streams.
    /// </summary>
    protected override global::System.Collections.Generic.IList<global::GalnoRas.Parser.Data.ContainerItem> LoadItems()
    {
        var list = new global::System.Collections.Generic.List<global::GalnoRas.Parser.Data.ContainerItem>();

        // The index is cleared first, so calling this again does not keep entries from an earlier
        // listing.
        this.entries.Clear();
        foreach (global::Aspose.Zip.ArchiveEntry file in this.archive.Entries)
        {
            if (file.IsDirectory)
            {
                continue;
            }

            global::System.Collections.Generic.List<global::GalnoRas.Parser.Data.MetadataItem> metadata = new global::System.Collections.Generic.List<global::GalnoRas.Parser.Data.MetadataItem>();
            // A modification time whose date is DateTime.MinValue is treated as unset and gives no
            // date metadata.
            if (file.ModificationTime.Date != global::System.DateTime.MinValue)
            {
                metadata.Add(new global::GalnoRas.Parser.Data.MetadataItem("date", file.ModificationTime.ToString(global::System.Globalization.CultureInfo.CurrentCulture)));
            }

            // The uncompressed size is capped at long.MaxValue before the cast so a very large
            // value cannot turn negative.
            var file2 = new global::GalnoRas.Parser.Data.ContainerItem(this, file.Name, (long)global::System.Math.Min(long.MaxValue, file.UncompressedSize), metadata);
            list.Add(file2);

            // Keys are upper-cased with the invariant culture; two entries whose paths differ only
            // in case share one key, and the later entry wins.
            string key = file2.FilePath.ToUpperInvariant();
            this.entries[key] = file;
        }

        return new global::System.Collections.ObjectModel.ReadOnlyCollection<global::GalnoRas.Parser.Data.ContainerItem>(list);
    }

    /// <summary>
    /// The path must already be in the upper-cased form stored by LoadItems; the Dictionary indexer
    /// throws KeyNotFoundException for a path it does not hold.
    /// </summary>
    protected override global::System.IO.Stream __nabc096e588dfdff4658cd2f2(string path)
    {
        return this.entries[path].Open(null);
    }
}

/// <summary>
/// ASN.1 structure of three algorithm identifiers, each with a default value; fields equal to their
/// default are left out when encoding and filled back in when parsing.
/// </summary>
internal sealed class AlgorithmSet : AsnEncodable
{
    private CssValueTerm first;
    private CssValueTerm second;
    private CssValueTerm third;

    public AlgorithmSet()
    {
        this.first = DefaultFirst;
        this.second = DefaultSecond;
        this.third = DefaultThird;
    }

    public AlgorithmSet(
        CssValueTerm first,
        CssValueTerm second,
        CssValueTerm third)
    {
        this.first = first;
        this.second = second;
        this.third = third;
    }

    /// <summary>
    /// Starts from the three defaults and overwrites only the fields that appear in the sequence,
    /// so an empty sequence gives an all-default set.
    /// </summary>
    public AlgorithmSet(
        EncodableSequence seq)
    {
        this.first = DefaultFirst;
        this.second = DefaultSecond;
        this.third = DefaultThird;

        for (int i = 0; i != seq.GetCount(); i++)
        {
            Asn1TaggedObject o = (Asn1TaggedObject)seq[i];

            // The value of Size() chooses the field: 0 sets the first, 1 the second and 2 the
            // third; any other value throws.
            switch (o.Size())
            {
                case 0:
                    this.first = CssValueTerm.CreateFromTerm(o, true);
                    break;
                case 1:
                    this.second = CssValueTerm.CreateFromTerm(o, true);
                    break;
                case 2:
                    this.third = CssValueTerm.CreateFromTerm(o, true);
                    break;
                default:
                    throw new global::System.ArgumentException("unknown tag");
            }
        }
    }

    /// <summary>
    /// The defaults are compared with Equals in GetContent, so changing one changes which values
    /// are omitted from the encoding.
    /// </summary>
    public static readonly CssValueTerm DefaultFirst = new CssValueTerm(AlgorithmOids.OiwSecurityAlg26, EmptyBinaryBlock.Instance);
    public static readonly CssValueTerm DefaultSecond = new CssValueTerm(ObjectIdentifiers5.MaskGenFunction1, DefaultFirst);
    public static readonly CssValueTerm DefaultThird = new CssValueTerm(ObjectIdentifiers5.PSpecified, new BinaryPartWriter(new byte[0]));

    /// <summary>
    /// Returns an AlgorithmSet unchanged, parses an EncodableSequence, and throws ArgumentException
    /// for any other type.
    /// </summary>
    public static AlgorithmSet FromObject(object obj)
    {
        if (obj is AlgorithmSet)
        {
            return (AlgorithmSet)obj;
        }
        else if (obj is EncodableSequence)
        {
            return new AlgorithmSet((EncodableSequence)obj);
        }

        throw new global::System.ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
    }

    public CssValueTerm GetFirst()
    {
        return this.first;
    }

    public CssValueTerm GetSecond()
    {
        return this.second;
    }

    public CssValueTerm GetThird()
    {
        return this.third;
    }

    /// <summary>
    /// Adds, in order, only the fields that differ from their defaults, each wrapped with tag
    /// number 0, 1 or 2, so an all-default set encodes as an empty sequence.
    /// </summary>
    public override PdfObject GetContent()
    {
        ItemList v = new ItemList(new AsnEncodable[0]);

        if (!this.first.Equals(DefaultFirst))
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, this.first) });
        }

        if (!this.second.Equals(DefaultSecond))
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 1, this.second) });
        }

        if (!this.third.Equals(DefaultThird))
        {
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 2, this.third) });
        }

        return new DerSequence(v);
    }
}

/// <summary>
/// Fixed-capacity list of name/value string pairs that subclasses fill through Add and readers
/// access by index.
/// </summary>
internal abstract class ParameterTable
{
    private readonly string[] names;
    private readonly string[] values;
    private int count;

    protected ParameterTable(int capacity)
    {
        this.names = new string[capacity];
        this.values = new string[capacity];
    }

    /// <summary>
    /// Writes the pair at the next free slot and advances the count; adding more pairs than the
    /// capacity makes the array store throw IndexOutOfRangeException.
    /// </summary>
    protected void Add(string name, string value)
    {
        int i = this.count++;
        this.names[i] = name;
        this.values[i] = value;
    }

    internal string GetName(int index)
    {
        return this.names[index];
    }

    internal string GetValue(int index)
    {
        return this.values[index];
    }

    internal int GetCount()
    {
        return this.names.Length;
    }
}
