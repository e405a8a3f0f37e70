/*
 * Writes parsed document results to a caller-supplied stream as UTF-8 JSON. Metadata and document
 * info are serialized directly. Text, table, barcode and field results are first grouped by page
 * through PageIndex2, giving one entry per page with its index, size and items. Each method checks
 * its arguments, wraps the stream in a writer that leaves it open, builds one JSON string in
 * memory and writes it in a single call. Text areas use JsonHelpers.Serialize, tables use
 * SerializeTables and barcodes use SerializeBarcodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GalnoRas.Parser.Export
{
    /// <summary>
    /// The JSON exporter.
    /// </summary>
    public sealed class JsonExporter : ExporterBase
    {
        /// <summary>
        /// Exports metadata as JSON.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="stream">The stream.</param>
        public override void Export(IEnumerable<Data.MetadataItem> metadata, Stream stream) {
            // Both arguments are checked before the writer is created, so a null argument throws
            // and nothing is written to the stream.
            if (metadata == null)
                throw new ArgumentNullException("metadata");
            if (stream == null)
                throw new ArgumentNullException("stream");

            // The final true argument leaves the caller's stream open when the writer is disposed,
            // so the caller still owns and closes it; 4096 is the writer's buffer size.
            using (TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true)) {
                // The whole JSON text is built in memory before any write, so a serialization
                // failure leaves the stream untouched.
                var json = JsonHelpers.Serialize(metadata);
                writer.Write(json);
                // Pushes the buffered text into the stream before the writer is disposed.
                writer.Flush();
            }
        }

        /// <summary>
        /// Exports document info as JSON.
        /// </summary>
        /// <param name="documentInfo">The document info.</param>
        /// <param name="stream">The stream.</param>
        public override void Export(Options.IDocumentInfo documentInfo, Stream stream) {
            if (documentInfo == null)
                throw new ArgumentNullException("documentInfo");
            if (stream == null)
                throw new ArgumentNullException("stream");

            // The writer settings match the metadata export, so the stream stays open after this
            // method returns.
            using (TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true)) {
                var json = JsonHelpers.Serialize(documentInfo);
                writer.Write(json);
                writer.Flush();
            }
        }
        
        /// <summary>
        /// Exports text areas as JSON.
        /// </summary>
        /// <param name="textAreas">The text areas.</param>
        /// <param name="stream">The stream.</param>
        public override void Export(IEnumerable<Data.PageTextArea> textAreas, Stream stream) {
            if (textAreas == null)
                throw new ArgumentNullException("textAreas");
            if (stream == null)
                throw new ArgumentNullException("stream");
            
            using (TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true)) {
                // Groups the areas by page; each page becomes one element of the output array.
                var pages = new PageIndex2<Data.PageArea>(textAreas);
                // The array size must equal the number of pages GetPages yields. More pages would
                // overrun the array, and fewer would leave default entries in the output.
                var items = new JsonHelpers.PageLayout[pages.PageCount()];
                int i = 0;
                foreach (var page in pages.GetPages()) {
                    // Fields are assigned on the array slot without constructing an element, which
                    // only works when PageLayout is a value type.
                    items[i].Index = page.Index;
                    items[i].Size = page.Size;
                    // Each entry takes the items PageIndex2 holds for that page's index.
                    items[i].Items = pages.GetItems(page.Index);
                    i++;
                }
                var json = JsonHelpers.Serialize(items);
                writer.Write(json);
                writer.Flush();
            }
        }
        
        /// <summary>
        /// Exports tables as JSON.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="stream">The stream.</param>
        public override void Export(IEnumerable<Data.PageTableArea> tables, Stream stream) {
            if (tables == null)
                throw new ArgumentNullException("tables");
            if (stream == null)
                throw new ArgumentNullException("stream");

            using (TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true)) {
                // Tables are grouped by page exactly as text areas are.
                var pages = new PageIndex2<Data.PageArea>(tables);
                var items = new JsonHelpers.PageLayout[pages.PageCount()];
                int i = 0;
                foreach (var page in pages.GetPages()) {
                    items[i].Index = page.Index;
                    items[i].Size = page.Size;
                    items[i].Items = pages.GetItems(page.Index);
                    i++;
                }
                // Only the serializer differs from the text-area export: SerializeTables is used
                // instead of Serialize.
                var json = JsonHelpers.SerializeTables(items);
                writer.Write(json);
                writer.Flush();
            }
        }
        
        /// <summary>
        /// Exports barcodes as JSON.
        /// </summary>
        /// <param name="barcodes">The barcodes.</param>
        /// <param name="stream">The stream.</param>
        public override void Export(IEnumerable<Data.PageBarcodeArea> barcodes, Stream stream) {
            if (barcodes == null)
                throw new ArgumentNullException("barcodes");
            if (stream == null)
                throw new ArgumentNullException("stream");
            
            using (TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true)) {
                // Barcodes follow the same page grouping as text areas and tables.
                var pages = new PageIndex2<Data.PageArea>(barcodes);
                var items = new JsonHelpers.PageLayout[pages.PageCount()];
                int i = 0;
                foreach (var page in pages.GetPages()) {
                    items[i].Index = page.Index;
                    items[i].Size = page.Size;
                    items[i].Items = pages.GetItems(page.Index);
                    i++;
                }
                // SerializeBarcodes is the only step that differs from the other page-grouped
                // exports.
                var json = JsonHelpers.SerializeBarcodes(items);
                writer.Write(json);
                writer.Flush();
            }
        }
        
        /// <summary>
        /// Exports document data as JSON.
        /// </summary>
        /// <param name="documentData">The document data.</param>
        /// <param name="stream">The stream.</param>
        public override void Export(Data.DocumentData documentData, Stream stream) {
            // The same argument rule as the other overloads applies: documentData and stream must
            // both be non-null before anything is written.
            if (documentData == null)
                throw new ArgumentNullException("documentData");
            if (stream == null)
                throw new ArgumentNullException("stream");
            
            using (TextWriter writer = new StreamWriter(stream, Encoding.UTF8, 4096, true)) {
                // Here the page index is built from the document data itself over FieldData
                // entries, and each page becomes a FieldPage rather than a PageLayout.
                var pages = new PageIndex2<Data.FieldData>(documentData);
                var items = new JsonHelpers.FieldPage[pages.PageCount()];
                int i = 0;
                foreach (var page in pages.GetPages()) {
                    // As with PageLayout, the slots are filled in place, so FieldPage must also be
                    // a value type for these assignments to work.
                    items[i].Index = page.Index;
                    items[i].Size = page.Size;
                    items[i].Items = pages.GetItems(page.Index);
                    i++;
                }
                var json = JsonHelpers.Serialize(items);
                writer.Write(json);
                writer.Flush();
            }
        }
    }
}
