/*
 * Saves a document's content tree as JSON. Save stores the save context and creates the JsonWriter
 * over its output stream, and every later write uses these, so WriteDocument must run after Save
 * has set both fields. WriteDocument walks the document with a DoclingVisitor that fills a
 * ContentTreeBuilder, then builds the DocumentModel. It writes one root object containing a
 * header, two groups, an element list, texts, pictures, tables, and then key-value, form and page
 * entries that are always empty. The visitor's exporter is closed only after the output is
 * written, and Save flushes the writer before returning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

/// <summary>
/// Writes the content tree of a document as JSON.
/// </summary>
internal sealed class DocumentXmlSaver : IPageSaver
{
    #region IPageSaver Members

    /// <summary>
    /// Both fields are replaced on every call. The returned parameters carry a fixed string from
    /// the string table.
    /// </summary>
    ZenbeMex.Saving.SaveOutputParameters IPageSaver.Save(SaveContext2 saveLogicalLog)
    {
        mSaveLog = saveLogicalLog;
        mXmlWriter = new JsonWriter(saveLogicalLog.bxbs, saveLogicalLog.bxbu.PrettyFormat);

        this.WriteDocument();
        mXmlWriter.Flush();

        return new ZenbeMex.Saving.SaveOutputParameters(StringTable.cgza(1247034543));
    }
    #endregion

    internal void WriteDocument()
    {
        ContentTreeBuilder allData = new ContentTreeBuilder();

        // The visitor receives the save options and the document's warning callback.
        DoclingVisitor allDataConverter = new DoclingVisitor(allData, mSaveLog.bxbu, mSaveLog.bxbr.WarningCallback);

        // Traverse all of the nodes and build the content tree.
        GetDocument().Accept(allDataConverter);

        DocumentModel model = allData.BuildTree();

        WriteOutput(model);

        // CloseExporter runs last, after the whole model has been written.
        allDataConverter.CloseExporter();
    }

    #region Private Methods

    /// <summary>
    /// Writes all required data into the output stream.
    /// </summary>
    private void WriteOutput(DocumentModel model)
    {
        // The sections are written in this fixed order inside one unnamed root object.
        mXmlWriter.WriteStartObject(null);
        WriteHeader();
        this.WriteGroup(model.azjk(), model.azjk().batf());
        this.WriteGroup(model.azjl(), model.azjl().batf());
        this.WriteElements(model.azjm(), StringTable.cgza(1247570636));
        this.WriteTexts(model.azjn());
        this.WritePictures(model.azjo());
        this.WriteTables(model.azjp());
        WriteKeyValueItems();
        WriteFormItems();
        WritePages();
        mXmlWriter.WriteEndObject(null);
    }

    private void WriteHeader()
    {
        mXmlWriter.WriteStringProperty(StringTable.cgza(1247571965), StringTable.cgza(1247571939));
        mXmlWriter.WriteStringProperty(StringTable.cgza(1247208421), StringTable.cgza(1247571925));
        mXmlWriter.WriteStringProperty(StringTable.cgza(1247144043), GetDocumentName());

        // The source-file object is written only when StringHelper.dwlf holds for the original
        // file name. The using block disposes the stream. When the file cannot be opened, the hash
        // entry is left out, but the object and the file name are still written.
        if (StringHelper.dwlf(GetDocument().OriginalFileName))
        {
            mXmlWriter.WriteStartObject(StringTable.cgza(1247571904));
            mXmlWriter.WriteStringPropertyIfNotEmpty(StringTable.cgza(1247571891), GetMimeType());
            using (Stream stream = OpenOriginalFile())
            {
                if (stream != null)
                    mXmlWriter.WriteObjectProperty(StringTable.cgza(1247571884), ComputeBinaryHash(stream));
            }
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247571858), GetFileName());
            mXmlWriter.WriteEndObject(StringTable.cgza(1247571904));
        }
    }

    /// <summary>
    /// Tries the original file name first, then fdcg(), then a fixed string, and drops the
    /// extension, so report.docx yields report.
    /// </summary>
    private string GetDocumentName()
    {
        if (StringHelper.dwlf(GetDocument().OriginalFileName))
            return Path.GetFileNameWithoutExtension(GetDocument().OriginalFileName);

        if (StringHelper.dwlf(GetDocument().fdcg()))
            return Path.GetFileNameWithoutExtension(GetDocument().fdcg());

        return StringTable.cgza(1247570623);
    }

    /// <summary>
    /// Keeps the extension, so report.docx stays report.docx. The fallback string is the same one
    /// GetDocumentName uses.
    /// </summary>
    private string GetFileName()
    {
        if (StringHelper.dwlf(GetDocument().OriginalFileName))
            return Path.GetFileName(GetDocument().OriginalFileName);

        return StringTable.cgza(1247570623);
    }

    /// <summary>
    /// Returns null for the Auto load format; otherwise maps the load format through
    /// FileFormatUtil.ffwk and StyleRegistry.awaa.
    /// </summary>
    private string GetMimeType()
    {
        if (GetDocument().OriginalLoadFormat == ZenbeMex.LoadFormat.Auto)
            return null;

        return StyleRegistry.awaa(ZenbeMex.FileFormatUtil.ffwk(GetDocument().OriginalLoadFormat));
    }

    /// <summary>
    /// Hashes the whole stream with SHA-256 and keeps only the last 8 of its 32 bytes, indices 24
    /// to 31 in order, as the value written.
    /// </summary>
    private static CipherTransform ComputeBinaryHash(Stream stream)
    {
        byte[] hash = DigestHelper.bvoo(AlgorithmKind.Sha256, stream);
        CipherTransform result = new CipherTransform(new byte[] { hash[24], hash[25], hash[26], hash[27], hash[28], hash[29], hash[30], hash[31] });
        return result;
    }

    /// <summary>
    /// Any exception while opening is caught and turned into null, which WriteHeader treats as no
    /// hash.
    /// </summary>
    private Stream OpenOriginalFile()
    {
        if (!StringHelper.dwlf(GetDocument().OriginalFileName))
            return null;

        try
        {
            return ZenbeMex.Document.fdbr(GetDocument().OriginalFileName, GetDocument().ResourceLoadingCallback);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// With a null name the object is unnamed, as WriteElements needs for array items.
    /// </summary>
    private void WriteGroup(INode2 node, string name)
    {
        mXmlWriter.WriteStartObject(name);
        this.WriteNodeInfo(node);
        mXmlWriter.WriteEndObject(name);
    }

    /// <summary>
    /// Writes the properties common to all nodes.
    /// </summary>
    private void WriteNodeInfo(INode2 node)
    {
        // The properties come in a fixed order: dgdf(), an optional object holding the dgdg()
        // node's dgdf(), the children array, the layer name, an optional dgdl() value, and dgdm().
        mXmlWriter.WriteStringProperty(StringTable.cgza(1247571843), node.dgdf());
        if (node.dgdg() != null)
        {
            mXmlWriter.WriteStartObject(StringTable.cgza(1247199012));
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247190696), node.dgdg().dgdf());
            mXmlWriter.WriteEndObject(StringTable.cgza(1247199012));
        }

        WriteChildren(node);
        // A layer kind other than the three that GetLayerName handles throws here and stops the
        // save partway through the JSON.
        mXmlWriter.WriteStringProperty(StringTable.cgza(1247571836), GetLayerName(node.dgdk()));
        if (node.dgdl() != null)
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247144043), node.dgdl());

        mXmlWriter.WriteStringProperty(StringTable.cgza(1247571808), node.dgdm());
    }

    /// <summary>
    /// Only Body, Furniture and Background map to a string. Any other NodeKind9 value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static string GetLayerName(NodeKind9 kind)
    {
        switch (kind)
        {
            case NodeKind9.Body:
                return StringTable.cgza(1247037775);
            case NodeKind9.Furniture:
                return StringTable.cgza(1247570652);
            case NodeKind9.Background:
                return StringTable.cgza(1247571804);
            default:
                throw new ArgumentOutOfRangeException(StringTable.cgza(1247571784), (Exception)null);
        }
    }

    private void WriteChildren(INode2 node)
    {
        // The array is always written, and it is empty when dgdi() is null. Each child appears
        // only as an object holding its dgdf() value.
        mXmlWriter.WriteStartArray(StringTable.cgza(1247571757));
        if (node.dgdi() != null)
        {
            foreach (INode2 child in node.dgdi())
            {
                mXmlWriter.WriteStartObject(null);
                mXmlWriter.WriteStringProperty(StringTable.cgza(1247190696), child.dgdf());
                mXmlWriter.WriteEndObject(null);
            }
        }
        mXmlWriter.WriteEndArray(StringTable.cgza(1247571757));
    }

    private void WriteElements(IList<ElementNode5> elements, string name)
    {
        mXmlWriter.WriteStartArray(name);
        foreach (ElementNode5 element in elements)
        {
            this.WriteGroup(element, null);
        }
        mXmlWriter.WriteEndArray(name);
    }

    private void WriteTexts(IList<ParagraphNode> paragraphs)
    {
        mXmlWriter.WriteStartArray(StringTable.cgza(1247570489));
        foreach (ParagraphNode paragraph in paragraphs)
        {
            mXmlWriter.WriteStartObject(null);
            this.WriteNodeInfo(paragraph);
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571742));
            this.WriteInlineChildren(paragraph);

            // Text that fails StringHelper.dwlf is written as an empty string, and the same value
            // goes out under two keys.
            string text = StringHelper.dwlf(paragraph.bath()) ? paragraph.bath() : string.Empty;
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247571723), text);
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247207609), text);

            // The count from batg() is written only when it is positive.
            if (paragraph.batg() > 0)
                mXmlWriter.WriteIntProperty(StringTable.cgza(1247571712), paragraph.batg());

            // The formatting object needs both non-empty text and a style. Each flag is a bit test
            // on the System.Drawing FontStyle value.
            if (StringHelper.dwlf(paragraph.bath()) && paragraph.batj() != null)
            {
                CharacterStyle style = paragraph.batj();
                mXmlWriter.WriteStartObject(StringTable.cgza(1247604410));
                mXmlWriter.WriteBoolProperty(StringTable.cgza(1247208816), (style.GetStyle() & FontStyle.Bold) != 0);
                mXmlWriter.WriteBoolProperty(StringTable.cgza(1247208813), (style.GetStyle() & FontStyle.Italic) != 0);
                mXmlWriter.WriteBoolProperty(StringTable.cgza(1247571708), (style.GetStyle() & FontStyle.Underline) != 0);
                mXmlWriter.WriteBoolProperty(StringTable.cgza(1247571692), (style.GetStyle() & FontStyle.Strikeout) != 0);
                mXmlWriter.WriteStringProperty(StringTable.cgza(1246928286), GetStyleVariant(style));
                mXmlWriter.WriteEndObject(StringTable.cgza(1247604410));
            }

            // batk() gates both batl() and batm(), so they are written together or not at all.
            if (paragraph.batk())
            {
                mXmlWriter.WriteBoolProperty(StringTable.cgza(1247571664), paragraph.batl());
                mXmlWriter.WriteStringProperty(StringTable.cgza(1247606281), paragraph.batm());
            }

            if (StringHelper.dwlf(paragraph.bati()))
                mXmlWriter.WriteStringPropertyIfNotEmpty(StringTable.cgza(1247249872), paragraph.bati());

            mXmlWriter.WriteEndObject(null);
        }
        mXmlWriter.WriteEndArray(StringTable.cgza(1247570489));
    }

    private void WriteInlineChildren(ParagraphNode paragraph)
    {
        // A null or empty inline list writes no key at all, rather than an empty array.
        if (paragraph.batn() == null || paragraph.batn().Count == 0)
            return;

        mXmlWriter.WriteStartArray(StringTable.cgza(1246931204));
        foreach (ElementNode5 element in paragraph.batn())
        {
            mXmlWriter.WriteStartObject(null);
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247190696), element.dgdf());
            mXmlWriter.WriteEndObject(null);
        }
        mXmlWriter.WriteEndArray(StringTable.cgza(1246931204));
    }

    /// <summary>
    /// Underline is tested first, so a style that is both underlined and shadowed gets the
    /// underline value.
    /// </summary>
    private static string GetStyleVariant(CharacterStyle style)
    {
        if (style.GetUnderlined())
            return StringTable.cgza(1247571655);

        if (style.GetShadowed())
            return StringTable.cgza(1247571635);

        return StringTable.cgza(1246913992);
    }

    /// <summary>
    /// Each picture gets its node info, four empty arrays, and an image object. That object holds
    /// bxkj() (also the MIME type for BuildDataUri), a fixed integer 72, a size object from bxkl()
    /// and bxkm(), and the encoded data. A trailing empty array follows.
    /// </summary>
    private void WritePictures(IList<ImageNode> images)
    {
        mXmlWriter.WriteStartArray(StringTable.cgza(1247570525));
        foreach (ImageNode image in images)
        {
            mXmlWriter.WriteStartObject(null);
            this.WriteNodeInfo(image);
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571742));
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571625));
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571610));
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571593));
            mXmlWriter.WriteStartObject(StringTable.cgza(1247211506));
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247571891), image.bxkj());
            mXmlWriter.WriteIntProperty(StringTable.cgza(1247030095), 72);
            mXmlWriter.WriteStartObject(StringTable.cgza(1247183844));
            mXmlWriter.WriteDoubleProperty(StringTable.cgza(1247139337), image.bxkl(), 1);
            mXmlWriter.WriteDoubleProperty(StringTable.cgza(1247139313), image.bxkm(), 1);
            mXmlWriter.WriteEndObject(StringTable.cgza(1247183844));
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247170406), BuildDataUri(image.bxkj(), image.bxkk()));
            mXmlWriter.WriteEndObject(StringTable.cgza(1247211506));
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571577));
            mXmlWriter.WriteEndObject(null);
        }
        mXmlWriter.WriteEndArray(StringTable.cgza(1247570525));
    }

    /// <summary>
    /// Fills a format string from the string table, with the MIME type as argument 0 and the Base64
    /// text of data as argument 1.
    /// </summary>
    private static string BuildDataUri(string mimeType, byte[] data)
    {
        return string.Format(StringTable.cgza(1247103264), mimeType, Convert.ToBase64String(data));
    }

    /// <summary>
    /// Cells for which cotl() is true are left out of the cell list, but WriteGrid still reads the
    /// full list from cqkg(). The cqkh() and cqki() values written afterwards are the row and
    /// column counts WriteGrid walks.
    /// </summary>
    private void WriteTables(IList<BlockNode> tables)
    {
        mXmlWriter.WriteStartArray(StringTable.cgza(1247570510));
        foreach (BlockNode table in tables)
        {
            mXmlWriter.WriteStartObject(null);
            this.WriteNodeInfo(table);
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571742));
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571625));
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571610));
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571593));
            mXmlWriter.WriteStartObject(StringTable.cgza(1247083293));
            mXmlWriter.WriteStartArray(StringTable.cgza(1247571567));
            foreach (CellNode2 cell in table.cqkg())
            {
                if (!cell.cotl())
                    this.WriteCell(cell, true);
            }
            mXmlWriter.WriteEndArray(StringTable.cgza(1247571567));
            mXmlWriter.WriteIntProperty(StringTable.cgza(1247571549), table.cqkh());
            mXmlWriter.WriteIntProperty(StringTable.cgza(1247571534), table.cqki());
            this.WriteGrid(table);
            mXmlWriter.WriteEndObject(StringTable.cgza(1247083293));
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571577));
            mXmlWriter.WriteEndObject(null);
        }
        mXmlWriter.WriteEndArray(StringTable.cgza(1247570510));
    }

    /// <summary>
    /// Writes six integers, the text (null becomes empty) and four flags. The reference object,
    /// holding the cotk() node's dgdf(), is added only when writeReference is true and cotk() is
    /// set; WriteGrid passes false, so grid copies carry no reference.
    /// </summary>
    private void WriteCell(CellNode2 cell, bool writeReference)
    {
        mXmlWriter.WriteStartObject(null);
        mXmlWriter.WriteIntProperty(StringTable.cgza(1247571519), cell.cosz());
        mXmlWriter.WriteIntProperty(StringTable.cgza(1247571496), cell.cota());
        mXmlWriter.WriteIntProperty(StringTable.cgza(1247571481), cell.cotb());
        mXmlWriter.WriteIntProperty(StringTable.cgza(1247571462), cell.cotc());
        mXmlWriter.WriteIntProperty(StringTable.cgza(1247571437), cell.cotd());
        mXmlWriter.WriteIntProperty(StringTable.cgza(1247571402), cell.cote());
        mXmlWriter.WriteStringProperty(StringTable.cgza(1247207609), cell.cotf() ?? string.Empty);
        mXmlWriter.WriteBoolProperty(StringTable.cgza(1247571377), cell.cotg());
        mXmlWriter.WriteBoolProperty(StringTable.cgza(1247571365), cell.coth());
        mXmlWriter.WriteBoolProperty(StringTable.cgza(1247571348), cell.coti());
        mXmlWriter.WriteBoolProperty(StringTable.cgza(1247571322), cell.cotj());
        if (writeReference && cell.cotk() != null)
        {
            mXmlWriter.WriteStartObject(StringTable.cgza(1246900671));
            mXmlWriter.WriteStringProperty(StringTable.cgza(1247190696), cell.cotk().dgdf());
            mXmlWriter.WriteEndObject(StringTable.cgza(1246900671));
        }
        mXmlWriter.WriteEndObject(null);
    }

    /// <summary>
    /// Writes the cells row by row, repeating a cell for every grid column it spans.
    /// </summary>
    private void WriteGrid(BlockNode table)
    {
        // Without this return, row 0 would open a row array and then break for lack of a cell,
        // leaving an empty row in the grid.
        if (table.cqkg().Count == 0)
        {
            mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571307));
            return;
        }

        // Walks rows up to cqkh() and columns up to cqki() while cellIndex moves through cqkg().
        // That list must be ordered by cotb() and then cotd(), the starting row and column a cell
        // is matched on. A cell fills columns up to its cote() value. When its cosz() exceeds 1,
        // it is kept in spanningCells for its column and reused on later rows.
        mXmlWriter.WriteStartArray(StringTable.cgza(1247571307));
        Dictionary<int, CellNode2> spanningCells = new Dictionary<int, CellNode2>();
        int row = 0;
        int column = 0;
        int cellIndex = 0;
        while (row < table.cqkh())
        {
            if (column == 0)
                mXmlWriter.WriteStartArray(null);

            CellNode2 cell = cellIndex < table.cqkg().Count ? table.cqkg()[cellIndex] : null;
            // When the next listed cell does not start at this position, a cell stored from an
            // earlier row must cover it. If none is stored, the row array is closed and the loop
            // stops, so later rows are not written.
            if (cell == null || cell.cotb() != row || cell.cotd() != column)
            {
                CellNode2 spanning;
                if (!spanningCells.TryGetValue(column, out spanning))
                {
                    mXmlWriter.WriteEndArray(null);
                    break;
                }

                // A stored cell is dropped on the row before its cotc() value, the last row it
                // covers. This keeps at most one stored cell per column, which Dictionary.Add
                // below needs to avoid a duplicate-key exception.
                if (spanning.cotc() <= row + 1)
                    spanningCells.Remove(column);

                cell = spanning;
            }

            // Only a cell on its starting row is stored. A reused cell from an earlier row fails
            // the row test and is not added again.
            if (cell.cotb() == row && cell.cosz() > 1)
                spanningCells.Add(column, cell);

            while (column < cell.cote())
            {
                this.WriteCell(cell, false);
                column++;
            }

            if (column >= table.cqki())
            {
                mXmlWriter.WriteEndArray(null);
                row++;
                column = 0;
            }

            // The list index moves only when the written cell is the list's current entry, so
            // reusing a stored cell consumes nothing. Example: in a 2 by 2 table, A starts at row
            // 0 col 0 with cosz 2 and cotc 2, B at row 0 col 1, and C at row 1 col 1. The rows
            // come out as [A, B] and [A, C], and A leaves spanningCells while row 1 is filled.
            if (cellIndex < table.cqkg().Count && ReferenceEquals(table.cqkg()[cellIndex], cell))
                cellIndex++;
        }
        mXmlWriter.WriteEndArray(StringTable.cgza(1247571307));
    }

    /// <summary>
    /// This method and WriteFormItems always write empty arrays, and WritePages always writes an
    /// empty object.
    /// </summary>
    private void WriteKeyValueItems()
    {
        mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571296));
    }

    private void WriteFormItems()
    {
        mXmlWriter.WriteEmptyArray(StringTable.cgza(1247571274));
    }

    private void WritePages()
    {
        mXmlWriter.WriteStartObject(StringTable.cgza(1247571257));
        mXmlWriter.WriteEndObject(StringTable.cgza(1247571257));
    }

    /// <summary>
    /// The document comes from the save context's bxbr, so Save must have set mSaveLog first.
    /// </summary>
    private ZenbeMex.Document GetDocument()
    {
        return mSaveLog.bxbr;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Set at the start of each Save and read by every write method. mXmlWriter wraps the context's
    /// output stream.
    /// </summary>
    private SaveContext2 mSaveLog;
    private JsonWriter mXmlWriter;
    #endregion
}
