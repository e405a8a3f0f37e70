using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Export
{
    /// <summary>
    /// Provides a set of <see cref="IEnumerable{T}"/> &lt; <see cref="MetadataItem" />&gt; extension methods for data export.
    /// </summary>
    [ComVisible(false)]
    public static class Extensions
    {
        /// <summary>
        /// Exports a file metadata to the JSON format.
        /// </summary>
        /// <param name="metadata">The file metadata that need to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsJson(this IEnumerable<MetadataItem> metadata, Stream stream) => new JsonExporter().Export(metadata, stream);

        /// <summary>
        /// Exports a file metadata to the JSON format.
        /// </summary>
        /// <param name="metadata">The file metadata that need to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsJson(this IEnumerable<MetadataItem> metadata, String fileName) => new JsonExporter().Export(metadata, fileName);

        /// <summary>
        /// Exports a document information to the JSON format.
        /// </summary>
        /// <param name="documentInfo">The document information that need to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsJson(this IDocumentInfo documentInfo, Stream stream) => new JsonExporter().Export(documentInfo, stream);

        /// <summary>
        /// Exports a document information to the JSON format.
        /// </summary>
        /// <param name="documentInfo">The document information that need to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsJson(this IDocumentInfo documentInfo, String fileName) => new JsonExporter().Export(documentInfo, fileName);

        /// <summary>
        /// Exports the text areas in a document to the JSON format.
        /// </summary>
        /// <param name="textAreas">The collection of the text area data pages to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsJson(this IEnumerable<PageTextArea> textAreas, Stream stream) => new JsonExporter().Export(textAreas, stream);

        /// <summary>
        /// Exports the text areas in a document to the JSON format.
        /// </summary>
        /// <param name="textAreas">The collection of the text area data pages to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsJson(this IEnumerable<PageTextArea> textAreas, String fileName) => new JsonExporter().Export(textAreas, fileName);

        /// <summary>
        /// Exports the table areas in a document to the JSON format.
        /// </summary>
        /// <param name="tables">The collection of the table area data pages to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsJson(this IEnumerable<PageTableArea> tables, Stream stream) => new JsonExporter().Export(tables, stream);

        /// <summary>
        /// Exports the table areas in a document to the JSON format.
        /// </summary>
        /// <param name="tables">The collection of the table area data pages to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsJson(this IEnumerable<PageTableArea> tables, String fileName) => new JsonExporter().Export(tables, fileName);

        /// <summary>
        /// Exports the barcode areas in a document to the JSON format.
        /// </summary>
        /// <param name="barcodes">The collection of the barcode area data pages to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsJson(this IEnumerable<PageBarcodeArea> barcodes, Stream stream) => new JsonExporter().Export(barcodes, stream);

        /// <summary>
        /// Exports the barcode areas in a document to the JSON format.
        /// </summary>
        /// <param name="barcodes">The collection of the barcode area data pages to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsJson(this IEnumerable<PageBarcodeArea> barcodes, String fileName) => new JsonExporter().Export(barcodes, fileName);

        /// <summary>
        /// Exports extracted fields and tables from a document to the JSON format.
        /// </summary>
        /// <param name="documentData">The document data to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsJson(this DocumentData documentData, Stream stream) => new JsonExporter().Export(documentData, stream);

        /// <summary>
        /// Exports extracted fields and tables from a document to the JSON format.
        /// </summary>
        /// <param name="documentData">The document data to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsJson(this DocumentData documentData, String fileName) => new JsonExporter().Export(documentData, fileName);

        /// <summary>
        /// Exports a file metadata to the XML format.
        /// </summary>
        /// <param name="metadata">The file metadata that need to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsXml(this IEnumerable<MetadataItem> metadata, Stream stream) => new XmlExporter().Export(metadata, stream);

        /// <summary>
        /// Exports a file metadata to the XML format.
        /// </summary>
        /// <param name="metadata">The file metadata that need to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsXml(this IEnumerable<MetadataItem> metadata, String fileName) => new XmlExporter().Export(metadata, fileName);

        /// <summary>
        /// Exports a document information to the XML format.
        /// </summary>
        /// <param name="documentInfo">The document information that need to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsXml(this IDocumentInfo documentInfo, Stream stream) => new XmlExporter().Export(documentInfo, stream);

        /// <summary>
        /// Exports a document information to the XML format.
        /// </summary>
        /// <param name="documentInfo">The document information that need to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsXml(this IDocumentInfo documentInfo, String fileName) => new XmlExporter().Export(documentInfo, fileName);

        /// <summary>
        /// Exports the text areas in a document to the XML format.
        /// </summary>
        /// <param name="textAreas">The collection of the text area data pages to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsXml(this IEnumerable<PageTextArea> textAreas, Stream stream) => new XmlExporter().Export(textAreas, stream);

        /// <summary>
        /// Exports the text areas in a document to the XML format.
        /// </summary>
        /// <param name="textAreas">The collection of the text area data pages to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsXml(this IEnumerable<PageTextArea> textAreas, String fileName) => new XmlExporter().Export(textAreas, fileName);

        /// <summary>
        /// Exports the table areas in a document to the XML format.
        /// </summary>
        /// <param name="tables">The collection of the table area data pages to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsXml(this IEnumerable<PageTableArea> tables, Stream stream) => new XmlExporter().Export(tables, stream);

        /// <summary>
        /// Exports the table areas in a document to the XML format.
        /// </summary>
        /// <param name="tables">The collection of the table area data pages to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsXml(this IEnumerable<PageTableArea> tables, String fileName) => new XmlExporter().Export(tables, fileName);

        /// <summary>
        /// Exports the barcode areas in a document to the XML format.
        /// </summary>
        /// <param name="barcodes">The collection of the barcode area data pages to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsXml(this IEnumerable<PageBarcodeArea> barcodes, Stream stream) => new XmlExporter().Export(barcodes, stream);

        /// <summary>
        /// Exports the barcode areas in a document to the XML format.
        /// </summary>
        /// <param name="barcodes">The collection of the barcode area data pages to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsXml(this IEnumerable<PageBarcodeArea> barcodes, String fileName) => new XmlExporter().Export(barcodes, fileName);

        /// <summary>
        /// Exports extracted fields and tables from a document to the XML format.
        /// </summary>
        /// <param name="documentData">The document data to be exported.</param>
        /// <param name="stream">The resulting stream.</param>
        public static void ExportAsXml(this DocumentData documentData, Stream stream) => new XmlExporter().Export(documentData, stream);

        /// <summary>
        /// Exports extracted fields and tables from a document to the XML format.
        /// </summary>
        /// <param name="documentData">The document data to be exported.</param>
        /// <param name="fileName">The resulting file name.</param>
        public static void ExportAsXml(this DocumentData documentData, String fileName) => new XmlExporter().Export(documentData, fileName);
    }
}
