/*
 * Serializes parsing results as indented XML into a caller-supplied stream, with one public Export
 * overload per result kind: metadata, document information, text, table and barcode areas, and
 * extracted fields. Each overload checks its arguments, opens an XmlWriter over the stream, writes
 * one root element, and lets WriteEndDocument close whatever is still open. The area and field
 * overloads share one shape: areas are walked page by page, WritePage opens a page element that
 * the caller must close, and the private Write overloads emit one area element each, with table
 * cells recursing back into them.
 */
namespace GalnoRas.Parser.Export
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Xml;

    using GalnoRas.Parser.Data;
    using GalnoRas.Parser.Options;

    #region Public Classes

    /// <summary>
    /// XML exporter class.
    /// </summary>
    [ComVisibleAttribute(false)]
    public sealed class XmlExporter : ExporterBase
    {
        #region Public Methods

        /// <summary>
        /// Exports metadata items in XML format.
        /// </summary>
        /// <param name="metadata">Metadata items.</param>
        /// <param name="stream">The stream to write exported data into.</param>
        public override void Export(IEnumerable<MetadataItem> metadata, Stream stream)
        {
            // Both arguments are checked before any writer is created, so a null argument leaves
            // the stream untouched.
            if (metadata == null)
            {
                throw new ArgumentNullException("metadata");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Indentation only adds whitespace between elements; it does not change attribute
            // values or text content.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            // XmlWriterSettings leaves CloseOutput at false, so disposing the writer at the end of
            // this block leaves the caller's stream open and positioned after the written XML.
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("metadata");
                // An empty sequence still yields a valid document whose metadata root has no
                // children.
                foreach (MetadataItem item in metadata)
                {
                    writer.WriteStartElement("item");
                    writer.WriteAttributeString("name", item.Name);
                    // WriteValue converts the value to text using XML Schema conventions rather
                    // than ToString, so, for example, a bool is written as true rather than True.
                    writer.WriteValue(item.Value);
                    writer.WriteEndElement();
                }

                // WriteEndDocument closes every element still open, here the metadata root, so no
                // explicit WriteEndElement is needed for it.
                writer.WriteEndDocument();
                // Pushes buffered output into the stream before the writer is disposed; the
                // document is complete in the stream only once this returns.
                writer.Flush();
            }
        }

        /// <summary>
        /// Exports document information in XML format.
        /// </summary>
        /// <param name="documentInfo">Document information.</param>
        /// <param name="stream">The stream to write exported data into.</param>
        public override void Export(IDocumentInfo documentInfo, Stream stream)
        {
            // On DocumentInfo, PageCount, RawPageCount and Pages are fetched through the document
            // handle on first read and then cached, while FileType and Size go through the handle
            // on every read, so the attribute lines below may trigger that work.
            if (documentInfo == null)
            {
                throw new ArgumentNullException("info");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("documentInfo");
                // The three attributes must be written before the fileType child starts, because
                // XmlWriter rejects attributes once an element's content has begun.
                writer.WriteAttributeString("pageCount", documentInfo.PageCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("rawPageCount", documentInfo.RawPageCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("size", documentInfo.Size.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // fileType is closed explicitly so that the pages element below becomes its
                // sibling under documentInfo rather than its child.
                writer.WriteStartElement("fileType");
                writer.WriteAttributeString("fileFormat", documentInfo.FileType.FileFormat);
                writer.WriteAttributeString("extension", documentInfo.FileType.Extension);
                writer.WriteAttributeString("format", documentInfo.FileType.Format.ToString());
                writer.WriteEndElement();
                // The pages element is left open here; WriteEndDocument closes it together with
                // documentInfo.
                writer.WriteStartElement("pages");
                foreach (PageInfo page in documentInfo.Pages)
                {
                    writer.WriteStartElement("page");
                    // Invariant culture fixes the decimal separator, so a fractional width such as
                    // 595.5 is written as 595.5 even under a thread culture that would print
                    // 595,5.
                    writer.WriteAttributeString("width", page.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("height", page.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("pageNumber", page.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }

                // Closes pages and then documentInfo in nesting order, completing the document.
                writer.WriteEndDocument();
                writer.Flush();
            }
        }

        /// <summary>
        /// Exports page text areas in XML format.
        /// </summary>
        /// <param name="textAreas">Text areas per page.</param>
        /// <param name="stream">The stream to write exported data into.</param>
        public override void Export(IEnumerable<PageTextArea> textAreas, Stream stream)
        {
            if (textAreas == null)
            {
                throw new ArgumentNullException("areas");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("pages");
                // The loops below take the pages from this collection and, for each page, the
                // areas it returns for that page's index.
                AreaCollection<PageArea> areaCollection = new AreaCollection<PageArea>(textAreas);
                foreach (Page page in areaCollection.GetPages())
                {
                    // WritePage opens the page element and leaves it open so the areas written
                    // next become its children.
                    WritePage(writer, page);
                    // The foreach cast to PageTextArea is explicit, so an area of another kind
                    // returned here would throw InvalidCastException partway through the document.
                    foreach (PageTextArea textArea in areaCollection.GetPageAreas(page.Index))
                    {
                        Write(writer, textArea);
                    }

                    // Closes the page element opened by WritePage; without it each following page
                    // would nest inside the previous one.
                    writer.WriteEndElement();
                }

                // Closes the pages root.
                writer.WriteEndDocument();
                writer.Flush();
            }
        }

        /// <summary>
        /// Exports page table areas in XML format.
        /// </summary>
        /// <param name="tables">Table areas per page.</param>
        /// <param name="stream">The stream to write exported data into.</param>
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

            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("pages");
                // Same page-by-page walk as the text-area overload, with table areas in place of
                // text areas.
                AreaCollection<PageArea> areaCollection = new AreaCollection<PageArea>(tables);
                foreach (Page page in areaCollection.GetPages())
                {
                    WritePage(writer, page);
                    // Each table area is written with its cells, and cells holding nested tables
                    // recurse through the same Write overload.
                    foreach (PageTableArea area in areaCollection.GetPageAreas(page.Index))
                    {
                        Write(writer, area);
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();
                writer.Flush();
            }
        }

        /// <summary>
        /// Exports page barcode areas in XML format.
        /// </summary>
        /// <param name="barcodes">Barcode areas per page.</param>
        /// <param name="stream">The stream to write exported data into.</param>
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

            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("pages");
                // Same page-by-page walk as above, over barcode areas.
                var areaCollection = new AreaCollection<PageArea>(barcodes);
                foreach (Page page in areaCollection.GetPages())
                {
                    WritePage(writer, page);
                    // The same explicit-cast rule applies, so only barcode areas are expected for
                    // each page.
                    foreach (PageBarcodeArea barcodeArea in areaCollection.GetPageAreas(page.Index))
                    {
                        Write(writer, barcodeArea);
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();
                writer.Flush();
            }
        }

        /// <summary>
        /// Exports document fields in XML format.
        /// </summary>
        /// <param name="documentData">Document fields and areas.</param>
        /// <param name="stream">The stream to write exported data into.</param>
        public override void Export(DocumentData documentData, Stream stream)
        {
            if (documentData == null)
            {
                throw new ArgumentNullException("data");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("pages");
                // Unlike the area overloads, the collection here is built over FieldData from the
                // whole documentData, so each entry carries a field name and optionally a linked
                // field and a page area.
                AreaCollection<FieldData> areaCollection = new AreaCollection<FieldData>(documentData);
                foreach (Page page in areaCollection.GetPages())
                {
                    // The page element opened here wraps every field found on that page and is
                    // closed after the field loop.
                    WritePage(writer, page);
                    foreach (FieldData areaData in areaCollection.GetPageAreas(page.Index))
                    {
                        writer.WriteStartElement("field");
                        writer.WriteAttributeString("name", areaData.Name);
                        // The linkedField attribute appears only when a linked field exists, and
                        // it records only that field's name.
                        if (areaData.LinkedField != null)
                        {
                            writer.WriteAttributeString("linkedField", areaData.LinkedField.Name);
                        }

                        // The area kind is tried as text, then barcode, then table. For example, a
                        // field whose PageArea is a PageBarcodeArea fails the first test and gets
                        // a barcodeArea child. A null area or one of none of these kinds leaves
                        // the field element with its name attributes only.
                        if (areaData.PageArea as PageTextArea != null)
                        {
                            Write(writer, areaData.PageArea as PageTextArea);
                        }
                        else if (areaData.PageArea as PageBarcodeArea != null)
                        {
                            Write(writer, areaData.PageArea as PageBarcodeArea);
                        }
                        else if (areaData.PageArea as PageTableArea != null)
                        {
                            Write(writer, areaData.PageArea as PageTableArea);
                        }

                        // Closes the field element; its area child has already been closed by the
                        // Write overload.
                        writer.WriteEndElement();
                    }

                    // Closes the page element opened by WritePage.
                    writer.WriteEndElement();
                }

                writer.WriteEndDocument();
                writer.Flush();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes one textArea element: the baseline and rectangle edges as attributes, an optional
        /// textStyle child, and then the text itself as content.
        /// </summary>
        private static void Write(XmlWriter writer, PageTextArea area)
        {
            writer.WriteStartElement("textArea");
            writer.WriteAttributeString("baseLine", area.BaseLine.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("left", area.Rectangle.Left.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("top", area.Rectangle.Top.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("right", area.Rectangle.Right.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bottom", area.Rectangle.Bottom.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Areas without a style get only attributes and text, with no textStyle child.
            if (area.TextStyle != null)
            {
                writer.WriteStartElement("textStyle");
                writer.WriteAttributeString("name", area.TextStyle.Name);
                writer.WriteAttributeString("fontName", area.TextStyle.FontName);
                writer.WriteAttributeString("fontSize", area.TextStyle.FontSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // bool.ToString yields True or False with a capital letter, unlike the lowercase
                // form WriteValue would produce for the same value.
                writer.WriteAttributeString("isBold", area.TextStyle.IsBold.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("isItalic", area.TextStyle.IsItalic.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }

            // The text follows the textStyle child, which gives the element mixed content; the
            // writer escapes characters such as < and & in it.
            writer.WriteValue(area.Text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Opens a page element with index and size attributes and returns without closing it;
        /// every caller writes that page's areas and then calls WriteEndElement itself.
        /// </summary>
        private static void WritePage(XmlWriter xmlWriter, Page page)
        {
            xmlWriter.WriteStartElement("page");
            xmlWriter.WriteAttributeString("index", page.Index.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteAttributeString("width", page.Size.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteAttributeString("height", page.Size.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes a tableArea element that holds a cells element. Each cell carries its row and
        /// column position and span, and the cell's own area is written inside it.
        /// </summary>
        private static void Write(XmlWriter writer, PageTableArea area)
        {
            writer.WriteStartElement("tableArea");
            writer.WriteAttributeString("left", area.Rectangle.Left.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("top", area.Rectangle.Top.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("right", area.Rectangle.Right.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bottom", area.Rectangle.Bottom.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteStartElement("cells");
            foreach (PageTableAreaCell cell in area.Cells)
            {
                writer.WriteStartElement("cell");
                writer.WriteAttributeString("rowIndex", cell.RowIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("columnIndex", cell.ColumnIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("rowSpan", cell.RowSpan.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("columnSpan", cell.ColumnSpan.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // A PageTableArea here recurses into this method, so nested tables produce nested
                // tableArea elements; a cell whose area matches none of the three kinds produces
                // an empty cell element.
                if (cell.PageArea as PageTextArea != null)
                {
                    Write(writer, cell.PageArea as PageTextArea);
                }
                else if (cell.PageArea as PageBarcodeArea != null)
                {
                    Write(writer, cell.PageArea as PageBarcodeArea);
                }
                else if (cell.PageArea as PageTableArea != null)
                {
                    Write(writer, cell.PageArea as PageTableArea);
                }

                writer.WriteEndElement();
            }

            // The first call closes cells and the second closes tableArea; both are needed because
            // this method opened two elements.
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one barcodeArea element with confidence, angle, code type name and rectangle
        /// edges as attributes and the area's value as text.
        /// </summary>
        private static void Write(XmlWriter writer, PageBarcodeArea area)
        {
            writer.WriteStartElement("barcodeArea");
            writer.WriteAttributeString("confidence", area.Confidence.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("angle", area.Angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("codeTypeName", area.CodeTypeName.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("left", area.Rectangle.Left.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("top", area.Rectangle.Top.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("right", area.Rectangle.Right.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("bottom", area.Rectangle.Bottom.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The value is written as element content after all attributes, since no attribute may
            // follow content.
            writer.WriteValue(area.Value);
            writer.WriteEndElement();
        }

        #endregion
    }

    #endregion
}
