/*
 * Turns parser results into indented XML written to a stream the caller supplies. Each public
 * Export overload checks its arguments, opens an XmlWriter over the stream, writes one document
 * under a root element and flushes before the writer is disposed. The overloads for text, table,
 * barcode and field data ask a PageIndex2 for its pages and, for each page index, its items. For
 * each page, WritePage opens a page element that the calling loop must close after writing that
 * page's children. The three area helpers each write one complete element, and table cells call
 * back into them, so nested tables become nested table_area elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

namespace GalnoRas.Parser.Export
{
    /// <summary>
    /// Implements exporter in XML format.
    /// </summary>
    public sealed class XmlExporter : ExporterBase
    {
        /// <summary>
        /// Exports metadata in XML format.
        /// </summary>
        /// <param name="metadata">Metadata items.</param>
        /// <param name="stream">Output stream.</param>
        /// <exception cref="ArgumentNullException">Thrown when any of the arguments is null.</exception>
        public override void Export(IEnumerable<MetadataItem> metadata, Stream stream)
        {
            // Both arguments are checked before the writer is created, so a null argument throws
            // before anything is written to the stream.
            if (metadata == null)
            {
                throw new ArgumentNullException("metadata");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // The writer is disposed when the using block ends. XmlWriterSettings leaves
            // CloseOutput false by default, so the caller's stream stays open for further use.
            // Indent only adds line breaks and indentation to the output.
            using (XmlWriter writer = XmlWriter.Create(
                stream,
                new XmlWriterSettings()
                {
                    Indent = true,
                }))
            {
                writer.WriteStartDocument();

                // The root element is never closed by its own call; WriteEndDocument below closes
                // it. With an empty sequence the output is an empty metadata root.
                writer.WriteStartElement("metadata");
                foreach (MetadataItem item in metadata)
                {
                    writer.WriteStartElement("item");
                    // The name goes in as an attribute and the value becomes the element's text,
                    // so the writer escapes both as XML requires.
                    writer.WriteAttributeString("name", item.Name);
                    writer.WriteValue(item.Value);
                    writer.WriteEndElement();
                }

                // WriteEndDocument closes every element still open, which here is the metadata
                // root.
                writer.WriteEndDocument();

                // Flush pushes buffered output to the stream while the writer is still alive.
                // Disposal would flush as well.
                writer.Flush();
            }
        }

        /// <summary>
        /// Exports information about document and its pages in XML format.
        /// </summary>
        /// <param name="documentInfo">Document information.</param>
        /// <param name="stream">Output stream.</param>
        /// <exception cref="ArgumentNullException">Thrown when any of the arguments is null.</exception>
        public override void Export(IDocumentInfo documentInfo, Stream stream)
        {
            if (documentInfo == null)
            {
                throw new ArgumentNullException("documentInfo");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (XmlWriter writer = XmlWriter.Create(
                stream,
                new XmlWriterSettings()
                {
                    Indent = true,
                }))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("document");
                // The numbers are formatted with the invariant culture so the text does not depend
                // on the current thread's culture. A fractional value keeps a period as its
                // decimal separator on any machine.
                writer.WriteAttributeString("page_count", documentInfo.PageCount.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("raw_page_count", documentInfo.RawPageCount.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("size", documentInfo.Size.ToString(CultureInfo.InvariantCulture));

                // filetype is a complete child of document and is closed before pages starts, so
                // the two end up as siblings.
                writer.WriteStartElement("filetype");
                writer.WriteAttributeString("file_format", documentInfo.FileType.FileFormat);
                writer.WriteAttributeString("extension", documentInfo.FileType.Extension);
                // This value goes through a plain ToString, unlike the numeric attributes, so no
                // format provider takes part.
                writer.WriteAttributeString("format", documentInfo.FileType.Format.ToString());
                writer.WriteEndElement();

                // The pages element is left open; WriteEndDocument closes it together with
                // document. The result is document containing filetype and pages, with one empty
                // page element per entry.
                writer.WriteStartElement("pages");
                foreach (PageInfo pageInfo in documentInfo.Pages)
                {
                    writer.WriteStartElement("page");
                    writer.WriteAttributeString("width", pageInfo.Width.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("height", pageInfo.Height.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("page_number", pageInfo.PageNumber.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();

                writer.Flush();
            }
        }

        /// <summary>
        /// Exports found text areas in XML format.
        /// </summary>
        /// <param name="textAreas">Text areas.</param>
        /// <param name="stream">Output stream.</param>
        /// <exception cref="ArgumentNullException">Thrown when any of the arguments is null.</exception>
        public override void Export(IEnumerable<PageTextArea> textAreas, Stream stream)
        {
            if (textAreas == null)
            {
                throw new ArgumentNullException("textAreas");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (XmlWriter writer = XmlWriter.Create(
                stream,
                new XmlWriterSettings()
                {
                    Indent = true,
                }))
            {
                writer.WriteStartDocument();

                // The root is pages. If the input holds no areas, the document has only this empty
                // root.
                writer.WriteStartElement("pages");
                // The index is built over the general PageArea type. The foreach below declares
                // PageTextArea, so each item it yields is cast to that type.
                PageIndex2<PageArea> pages = new PageIndex2<PageArea>(textAreas);
                foreach (Page page in pages.GetPages())
                {
                    // WritePage leaves its page element open so that the text_area elements below
                    // nest inside it.
                    WritePage(writer, page);

                    foreach (PageTextArea textArea in pages.GetItems(page.Index))
                    {
                        WritePageTextArea(writer, textArea);
                    }

                    // This closes the page element opened by WritePage. Without it, each following
                    // page would nest inside the one before.
                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();

                writer.Flush();
            }
        }

        /// <summary>
        /// Exports found table areas in XML format.
        /// </summary>
        /// <param name="tables">Table areas.</param>
        /// <param name="stream">Output stream.</param>
        /// <exception cref="ArgumentNullException">Thrown when any of the arguments is null.</exception>
        public override void Export(IEnumerable<PageTableArea> tables, Stream stream)
        {
            if (tables == null)
            {
                throw new ArgumentNullException("tables");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (XmlWriter writer = XmlWriter.Create(
                stream,
                new XmlWriterSettings()
                {
                    Indent = true,
                }))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("pages");
                // Tables follow the same page pattern as text areas. Each table is written with
                // any nested cell content it holds.
                PageIndex2<PageArea> pages = new PageIndex2<PageArea>(tables);
                foreach (Page page in pages.GetPages())
                {
                    WritePage(writer, page);

                    foreach (PageTableArea table in pages.GetItems(page.Index))
                    {
                        WritePageTableArea(writer, table);
                    }

                    // This closes the page element opened by WritePage for the current page.
                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();

                writer.Flush();
            }
        }

        /// <summary>
        /// Exports found barcode areas in XML format.
        /// </summary>
        /// <param name="barcodes">Barcode areas.</param>
        /// <param name="stream">Output stream.</param>
        /// <exception cref="ArgumentNullException">Thrown when any of the arguments is null.</exception>
        public override void Export(IEnumerable<PageBarcodeArea> barcodes, Stream stream)
        {
            if (barcodes == null)
            {
                throw new ArgumentNullException("barcodes");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (XmlWriter writer = XmlWriter.Create(
                stream,
                new XmlWriterSettings()
                {
                    Indent = true,
                }))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("pages");
                // Barcodes are grouped the same way. The foreach casts each item yielded for a
                // page to PageBarcodeArea.
                PageIndex2<PageArea> pages = new PageIndex2<PageArea>(barcodes);
                foreach (Page page in pages.GetPages())
                {
                    WritePage(writer, page);

                    foreach (PageBarcodeArea barcode in pages.GetItems(page.Index))
                    {
                        WritePageBarcodeArea(writer, barcode);
                    }

                    // This closes the page element opened by WritePage for the current page.
                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();

                writer.Flush();
            }
        }

        /// <summary>
        /// Exports all extracted field values in XML format.
        /// </summary>
        /// <param name="documentData">Document data.</param>
        /// <param name="stream">Output stream.</param>
        /// <exception cref="ArgumentNullException">Thrown when any of the arguments is null.</exception>
        public override void Export(DocumentData documentData, Stream stream)
        {
            if (documentData == null)
            {
                throw new ArgumentNullException("documentData");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (XmlWriter writer = XmlWriter.Create(
                stream,
                new XmlWriterSettings()
                {
                    Indent = true,
                }))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("pages");
                // Here the index is built over FieldData directly from documentData, so each page
                // lists the fields that belong to it.
                PageIndex2<FieldData> pages = new PageIndex2<FieldData>(documentData);
                foreach (Page page in pages.GetPages())
                {
                    WritePage(writer, page);

                    foreach (FieldData field in pages.GetItems(page.Index))
                    {
                        // Each field is one element. Its name goes first, and the area it was read
                        // from becomes a child element.
                        writer.WriteStartElement("field");
                        writer.WriteAttributeString("name", field.Name);

                        // The linked_field attribute is written only when a linked field exists.
                        // It has to come before any child element, because XmlWriter cannot add
                        // attributes once element content has started.
                        if (field.LinkedField != null)
                        {
                            writer.WriteAttributeString("linked_field", field.LinkedField.Name);
                        }

                        // The runtime type of the area picks the helper. If PageArea is null or of
                        // some other type, none of the checks match and the field element carries
                        // only its attributes.
                        if (field.PageArea is PageTextArea)
                        {
                            WritePageTextArea(writer, field.PageArea as PageTextArea);
                        }
                        else if (field.PageArea is PageBarcodeArea)
                        {
                            WritePageBarcodeArea(writer, field.PageArea as PageBarcodeArea);
                        }
                        else if (field.PageArea is PageTableArea)
                        {
                            WritePageTableArea(writer, field.PageArea as PageTableArea);
                        }

                        // This closes the field element. The page element stays open until the
                        // loop over its fields ends.
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();

                writer.Flush();
            }
        }

        /// <summary>
        /// Writes one text_area element with the baseline and bounding rectangle as attributes, an
        /// optional style child, and then the text itself. Attributes have to come before the style
        /// child, which is why the order is fixed.
        /// </summary>
        private static void WritePageTextArea(XmlWriter writer, PageTextArea textArea)
        {
            writer.WriteStartElement("text_area");
            writer.WriteAttributeString("baseline", textArea.BaseLine.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("left", textArea.Rectangle.Left.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("top", textArea.Rectangle.Top.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("right", textArea.Rectangle.Right.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bottom", textArea.Rectangle.Bottom.ToString(CultureInfo.InvariantCulture));

            // The style element appears only when a TextStyle is present, so consumers cannot
            // assume it exists.
            if (textArea.TextStyle != null)
            {
                writer.WriteStartElement("style");
                writer.WriteAttributeString("name", textArea.TextStyle.Name);
                writer.WriteAttributeString("font_name", textArea.TextStyle.FontName);
                writer.WriteAttributeString("font_size", textArea.TextStyle.FontSize.ToString(CultureInfo.InvariantCulture));
                // The booleans are written with ToString, which gives "True" or "False".
                writer.WriteAttributeString("is_bold", textArea.TextStyle.IsBold.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("is_italic", textArea.TextStyle.IsItalic.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            // The text goes after the style child, so text_area can hold both an element and text
            // content.
            writer.WriteValue(textArea.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Opens a page element with index, width and height, and deliberately does not close it.
        /// Every caller must write the page's children and then call WriteEndElement itself.
        /// </summary>
        private static void WritePage(XmlWriter writer, Page page)
        {
            writer.WriteStartElement("page");
            writer.WriteAttributeString("index", page.Index.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("width", page.Size.Width.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("height", page.Size.Height.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes a table_area with its rectangle and a cells container. Each cell records its
        /// starting row and column and its spans, for example start_row 2, start_column 0, row_span
        /// 1, column_span 3 for a cell that stretches across three columns. The cell's area is
        /// written by the matching helper.
        /// </summary>
        private static void WritePageTableArea(XmlWriter writer, PageTableArea table)
        {
            writer.WriteStartElement("table_area");
            writer.WriteAttributeString("left", table.Rectangle.Left.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("top", table.Rectangle.Top.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("right", table.Rectangle.Right.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bottom", table.Rectangle.Bottom.ToString(CultureInfo.InvariantCulture));

            writer.WriteStartElement("cells");
            foreach (PageTableAreaCell cell in table.Cells)
            {
                writer.WriteStartElement("cell");
                writer.WriteAttributeString("start_row", cell.RowIndex.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("start_column", cell.ColumnIndex.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("row_span", cell.RowSpan.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("column_span", cell.ColumnSpan.ToString(CultureInfo.InvariantCulture));

                // The type dispatch here matches the one used for fields. A cell whose area
                // matches none of the checks becomes a cell element with attributes only.
                if (cell.PageArea is PageTextArea)
                {
                    WritePageTextArea(writer, cell.PageArea as PageTextArea);
                }
                else if (cell.PageArea is PageBarcodeArea)
                {
                    WritePageBarcodeArea(writer, cell.PageArea as PageBarcodeArea);
                }
                else if (cell.PageArea is PageTableArea)
                {
                    // A table inside a cell calls this same method again, so the XML nests once
                    // for every level of table inside a cell.
                    WritePageTableArea(writer, cell.PageArea as PageTableArea);
                }

                writer.WriteEndElement();
            }

            // The first call closes cells and the second closes table_area. Both are needed so the
            // next sibling element doesn't land inside this table.
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one barcode_area with confidence, angle, code type and rectangle as attributes,
        /// and the decoded value as its text content.
        /// </summary>
        private static void WritePageBarcodeArea(XmlWriter writer, PageBarcodeArea barcode)
        {
            writer.WriteStartElement("barcode_area");
            writer.WriteAttributeString("confidence", barcode.Confidence.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("angle", barcode.Angle.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("code_type", barcode.CodeTypeName.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("left", barcode.Rectangle.Left.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("top", barcode.Rectangle.Top.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("right", barcode.Rectangle.Right.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bottom", barcode.Rectangle.Bottom.ToString(CultureInfo.InvariantCulture));
            // The barcode value becomes the element's text, so any special characters in it are
            // escaped by the writer.
            writer.WriteValue(barcode.Value);
            writer.WriteEndElement();
        }
    }
}
