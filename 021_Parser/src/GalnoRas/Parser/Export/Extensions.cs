using System.Collections.Generic;
using System.IO;

namespace GalnoRas.Parser.Export
{
    /// <summary>
    /// The export extensions.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Exports metadata as JSON.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsJson(this IEnumerable<Data.MetadataItem> metadata, Stream stream) {
            // A new exporter is made on every call and holds no state between calls, so these
            // extensions can be called from any number of places at once without sharing an
            // instance. The stream is left open afterwards and the caller still owns it.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(metadata, stream);
        }
        
        /// <summary>
        /// Exports metadata as JSON.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsJson(this IEnumerable<Data.MetadataItem> metadata, string fileName) {
            // Opening, creating and closing the file at this path is left to the exporter. This
            // method only picks the JSON format for metadata.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(metadata, fileName);
        }

        /// <summary>
        /// Exports document info as JSON.
        /// </summary>
        /// <param name="documentInfo">The document info.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsJson(this Options.IDocumentInfo documentInfo, Stream stream) {
            // Document info is a single object, not a sequence, so it is written as one JSON value
            // rather than an array.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(documentInfo, stream);
        }
        
        /// <summary>
        /// Exports document info as JSON.
        /// </summary>
        /// <param name="documentInfo">The document info.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsJson(this Options.IDocumentInfo documentInfo, string fileName) {
            // Same as the stream overload, but the exporter writes to the file at this path.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(documentInfo, fileName);
        }

        /// <summary>
        /// Exports text areas as JSON.
        /// </summary>
        /// <param name="textAreas">The text areas.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsJson(this IEnumerable<Data.PageTextArea> textAreas, Stream stream) {
            // Text areas come out grouped by page, each with its index and size, not as a flat
            // list in input order.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(textAreas, stream);
        }
        
        /// <summary>
        /// Exports text areas as JSON.
        /// </summary>
        /// <param name="textAreas">The text areas.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsJson(this IEnumerable<Data.PageTextArea> textAreas, string fileName) {
            // Text areas are grouped by page as in the stream overload, then written to the file
            // at this path.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(textAreas, fileName);
        }

        /// <summary>
        /// Exports tables as JSON.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsJson(this IEnumerable<Data.PageTableArea> tables, Stream stream) {
            // Tables are grouped by page like text areas but go through a table-specific
            // serializer, so their JSON shape differs from that of text areas.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(tables, stream);
        }
        
        /// <summary>
        /// Exports tables as JSON.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsJson(this IEnumerable<Data.PageTableArea> tables, string fileName) {
            // Same page grouping and table serializer as the stream overload, written to a file.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(tables, fileName);
        }

        /// <summary>
        /// Exports barcodes as JSON.
        /// </summary>
        /// <param name="barcodes">The barcodes.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsJson(this IEnumerable<Data.PageBarcodeArea> barcodes, Stream stream) {
            // Barcodes are grouped by page and use their own serializer, separate from the ones
            // for tables and text areas.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(barcodes, stream);
        }
        
        /// <summary>
        /// Exports barcodes as JSON.
        /// </summary>
        /// <param name="barcodes">The barcodes.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsJson(this IEnumerable<Data.PageBarcodeArea> barcodes, string fileName) {
            // Same page grouping and barcode serializer as the stream overload, written to a file.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(barcodes, fileName);
        }

        /// <summary>
        /// Exports document data as JSON.
        /// </summary>
        /// <param name="documentData">The document data.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsJson(this Data.DocumentData documentData, Stream stream) {
            // Form field data is grouped by page, with each page carrying its own size.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(documentData, stream);
        }
        
        /// <summary>
        /// Exports document data as JSON.
        /// </summary>
        /// <param name="documentData">The document data.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsJson(this Data.DocumentData documentData, string fileName) {
            // Same per-page field grouping as the stream overload, written to the file at this
            // path.
            JsonExporter exporter = new JsonExporter();
            exporter.Export(documentData, fileName);
        }

        /// <summary>
        /// Exports metadata as XML.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsXml(this IEnumerable<Data.MetadataItem> metadata, Stream stream) {
            // This is the XML counterpart of the JSON metadata export. Only the exporter type
            // changes; the call shape stays the same.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(metadata, stream);
        }
        
        /// <summary>
        /// Exports metadata as XML.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsXml(this IEnumerable<Data.MetadataItem> metadata, string fileName) {
            // Metadata as XML, with the exporter handling the file at this path.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(metadata, fileName);
        }

        /// <summary>
        /// Exports document info as XML.
        /// </summary>
        /// <param name="documentInfo">The document info.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsXml(this Options.IDocumentInfo documentInfo, Stream stream) {
            // Document info as a single XML value written to the caller's stream.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(documentInfo, stream);
        }
        
        /// <summary>
        /// Exports document info as XML.
        /// </summary>
        /// <param name="documentInfo">The document info.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsXml(this Options.IDocumentInfo documentInfo, string fileName) {
            // Document info as XML, written to the file at this path.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(documentInfo, fileName);
        }

        /// <summary>
        /// Exports text areas as XML.
        /// </summary>
        /// <param name="textAreas">The text areas.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsXml(this IEnumerable<Data.PageTextArea> textAreas, Stream stream) {
            // Text areas as XML, with the page grouping left to the XML exporter.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(textAreas, stream);
        }
        
        /// <summary>
        /// Exports text areas as XML.
        /// </summary>
        /// <param name="textAreas">The text areas.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsXml(this IEnumerable<Data.PageTextArea> textAreas, string fileName) {
            // Text areas as XML, written to a file.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(textAreas, fileName);
        }

        /// <summary>
        /// Exports tables as XML.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsXml(this IEnumerable<Data.PageTableArea> tables, Stream stream) {
            // Tables as XML, written to the caller's stream.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(tables, stream);
        }
        
        /// <summary>
        /// Exports tables as XML.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsXml(this IEnumerable<Data.PageTableArea> tables, string fileName) {
            // Tables as XML, written to a file.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(tables, fileName);
        }

        /// <summary>
        /// Exports barcodes as XML.
        /// </summary>
        /// <param name="barcodes">The barcodes.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsXml(this IEnumerable<Data.PageBarcodeArea> barcodes, Stream stream) {
            // Barcodes as XML, written to the caller's stream.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(barcodes, stream);
        }
        
        /// <summary>
        /// Exports barcodes as XML.
        /// </summary>
        /// <param name="barcodes">The barcodes.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsXml(this IEnumerable<Data.PageBarcodeArea> barcodes, string fileName) {
            // Barcodes as XML, written to a file.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(barcodes, fileName);
        }

        /// <summary>
        /// Exports document data as XML.
        /// </summary>
        /// <param name="documentData">The document data.</param>
        /// <param name="stream">The stream.</param>
        public static void ExportAsXml(this Data.DocumentData documentData, Stream stream) {
            // Document field data as XML, written to the caller's stream.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(documentData, stream);
        }
        
        /// <summary>
        /// Exports document data as XML.
        /// </summary>
        /// <param name="documentData">The document data.</param>
        /// <param name="fileName">The path.</param>
        public static void ExportAsXml(this Data.DocumentData documentData, string fileName) {
            // Document field data as XML, written to a file.
            XmlExporter exporter = new XmlExporter();
            exporter.Export(documentData, fileName);
        }
    }
}
