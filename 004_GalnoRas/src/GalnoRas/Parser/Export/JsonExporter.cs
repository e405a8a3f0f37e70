/*
 * Serializes extracted metadata, document info, page areas and field data to JSON and writes the
 * text as UTF-8 into a stream the caller supplies. Each Export overload checks its arguments,
 * wraps the stream in a writer, writes one string built by DocumentJsonSerializer, flushes, and
 * then disposes the writer. The area and field overloads first group their items by page with
 * PageGroups. They then copy each page's index, size and items into an array sized to the page
 * count and pass that array to the serializer. The text, table and barcode overloads differ only
 * in which serializer method they call.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Parser.Export
{
    /// <summary>
    /// Represents a data exporter to the JSON format.
    /// </summary>
    /// <title>Exporting To JSON Format</title>
	/// <dochash>e@e3Fo#22Ia#</dochash>
    /// <note>
    /// Data exporter doesn't extract a document text and metadata, it's just exports already extracted data to the specified format.
    /// </note>
    /// <sees>
    /// <see cref="Parser.ExtractText()"/>
    /// <see cref="Parser.GetTextAreas()"/>
    /// <see cref="Parser.GetText(TextExtractOptions)"/>
    /// <see cref="Parser.GetMetadata()"/>
    /// <see cref="Parser.GetTables()"/>
    /// <see cref="Parser.GetBarcodes()"/>
    /// <see cref="Parser.Extract(FieldExtractor)"/>
    /// </sees>
    [ComVisible(false)]
    public sealed class JsonExporter : ExporterBase
    {
        ///<inheritdoc/>
        public override void Export(IEnumerable<MetadataItem> metadata, Stream stream)
        {
            // The arguments are checked before any writer is created, so a null argument throws
            // without touching the stream.
            if (metadata == null)
                throw new ArgumentNullException(nameof(metadata));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            // The final true argument leaves the caller's stream open after the writer is
            // disposed, so the caller can keep using it or read it back; 4096 is the writer's
            // buffer size.
            TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true);
            // Flush pushes the buffered text into the stream, and the finally block disposes the
            // writer even when serialization throws.
            try { writer.Write(DocumentJsonSerializer.SerializeMetadata(metadata)); writer.Flush(); } finally { writer.Dispose(); }
        }

        ///<inheritdoc/>
        public override void Export(IDocumentInfo documentInfo, Stream stream)
        {
            if (documentInfo == null)
                throw new ArgumentNullException(nameof(documentInfo));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true);
            try { writer.Write(DocumentJsonSerializer.SerializeDocumentInfo(documentInfo)); writer.Flush(); } finally { writer.Dispose(); }
        }

        ///<inheritdoc/>
        public override void Export(IEnumerable<PageTextArea> textAreas, Stream stream)
        {
            if (textAreas == null)
                throw new ArgumentNullException(nameof(textAreas));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true);
            try
            {
                // Groups the areas by page. The array below is sized from this grouping's page
                // count, so GetPages must yield no more pages than that count, or data[i] throws.
                var pages = new PageGroups<PageArea>(textAreas);

                var data = new DocumentJsonSerializer.PageAreaGroup[pages.GetPageCount()];

                int i = 0;
                // i is the array slot for each page, taken in the order GetPages returns them.
                // When the page count is zero, the serializer receives an empty array.
                foreach (Page page in pages.GetPages())
                {
                    data[i].Index = page.Index;
                    data[i].Size = page.Size;
                    // Items holds only the areas that belong to this page's index. For example,
                    // with areas on pages 0 and 2, there are two slots, and each slot gets its own
                    // page's areas.
                    data[i].Items = pages.GetItems(page.Index);
                    i++;
                }

                writer.Write(DocumentJsonSerializer.SerializePageAreas(data));
                writer.Flush();
            }
            finally { writer.Dispose(); }
        }

        ///<inheritdoc/>
        public override void Export(IEnumerable<PageTableArea> tables, Stream stream)
        {
            if (tables == null)
                throw new ArgumentNullException(nameof(tables));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true);
            try
            {
                // Tables are grouped as plain page areas, the same way as text areas. Only the
                // serializer call, SerializePageTableAreas, differs.
                var pages = new PageGroups<PageArea>(tables);

                var data = new DocumentJsonSerializer.PageAreaGroup[pages.GetPageCount()];

                int i = 0;
                foreach (Page page in pages.GetPages())
                {
                    data[i].Index = page.Index;
                    data[i].Size = page.Size;
                    data[i].Items = pages.GetItems(page.Index);
                    i++;
                }

                writer.Write(DocumentJsonSerializer.SerializePageTableAreas(data));
                writer.Flush();
            }
            finally { writer.Dispose(); }
        }

        ///<inheritdoc/>
        public override void Export(IEnumerable<PageBarcodeArea> barcodes, Stream stream)
        {
            if (barcodes == null)
                throw new ArgumentNullException(nameof(barcodes));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true);
            try
            {
                var pages = new PageGroups<PageArea>(barcodes);

                var data = new DocumentJsonSerializer.PageAreaGroup[pages.GetPageCount()];

                int i = 0;
                foreach (Page page in pages.GetPages())
                {
                    data[i].Index = page.Index;
                    data[i].Size = page.Size;
                    data[i].Items = pages.GetItems(page.Index);
                    i++;
                }

                // Barcodes are grouped like the other areas but written with the compact
                // serializer instead of SerializePageAreas.
                writer.Write(DocumentJsonSerializer.SerializePageAreasCompact(data));
                writer.Flush();
            }
            finally { writer.Dispose(); }
        }

        ///<inheritdoc/>
        public override void Export(DocumentData documentData, Stream stream)
        {
            if (documentData == null)
                throw new ArgumentNullException(nameof(documentData));
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true);
            try
            {
                // The document data itself is grouped by page into field entries, which fill
                // FieldDataPage records rather than area groups.
                var pages = new PageGroups<FieldData>(documentData);

                var data = new DocumentJsonSerializer.FieldDataPage[pages.GetPageCount()];

                int i = 0;
                foreach (Page page in pages.GetPages())
                {
                    data[i].Index = page.Index;
                    data[i].Size = page.Size;
                    data[i].Items = pages.GetItems(page.Index);
                    i++;
                }

                // The field pages get their own serializer method because their element type
                // differs from the area groups.
                writer.Write(DocumentJsonSerializer.SerializeFieldPages(data));
                writer.Flush();
            }
            finally { writer.Dispose(); }
        }
    }
}
