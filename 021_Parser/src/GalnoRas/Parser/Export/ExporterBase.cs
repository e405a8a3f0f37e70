using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

namespace GalnoRas.Parser.Export
{
    /// <summary>
    /// Provides methods to export extracted data to specific format.
    /// </summary>
    public abstract class ExporterBase
    {
        /// <summary>
        /// Exports metadata to the stream.
        /// </summary>
        /// <param name="metadata">Metadata Items.</param>
        /// <param name="stream"><see cref="T:System.IO.Stream" />.</param>
        public abstract void Export(IEnumerable<MetadataItem> metadata, Stream stream);

        /// <summary>
        /// Exports document information to the stream.
        /// </summary>
        /// <param name="documentInfo">Document Information.</param>
        /// <param name="stream"><see cref="T:System.IO.Stream" />.</param>
        public abstract void Export(IDocumentInfo documentInfo, Stream stream);

        /// <summary>
        /// Exports pages texts to the stream.
        /// </summary>
        /// <param name="textAreas">Extracted text areas.</param>
        /// <param name="stream"><see cref="T:System.IO.Stream" />.</param>
        public abstract void Export(IEnumerable<PageTextArea> textAreas, Stream stream);

        /// <summary>
        /// Exports extracted tables to the stream.
        /// </summary>
        /// <param name="tables">Table Areas.</param>
        /// <param name="stream"><see cref="T:System.IO.Stream" />.</param>
        public abstract void Export(IEnumerable<PageTableArea> tables, Stream stream);

        /// <summary>
        /// Exports extracted barcodes to the stream.
        /// </summary>
        /// <param name="barcodes">Extracted barcodes.</param>
        /// <param name="stream"><see cref="T:System.IO.Stream" />.</param>
        public abstract void Export(IEnumerable<PageBarcodeArea> barcodes, Stream stream);

        /// <summary>
        /// Exports all extracted data to the stream.
        /// </summary>
        /// <param name="documentData">Document data.</param>
        /// <param name="stream"><see cref="T:System.IO.Stream" />.</param>
        public abstract void Export(DocumentData documentData, Stream stream);

        /// <summary>
        /// Exports metadata to file.
        /// </summary>
        /// <param name="metadata">Metadata Items.</param>
        /// <param name="fileName">File name.</param>
        public void Export(IEnumerable<MetadataItem> metadata, string fileName)
        {
            // File.Create creates the file or truncates an existing one, and the stream is
            // disposed even if the export throws, which may leave a partly written file. The
            // overloads taking a stream do not close the stream, because the caller owns it.
            using (Stream stream = File.Create(fileName))
                this.Export(metadata, stream);
        }

        /// <summary>
        /// Exports document information to file.
        /// </summary>
        /// <param name="documentInfo">Document Information.</param>
        /// <param name="fileName">File name.</param>
        public void Export(IDocumentInfo documentInfo, string fileName)
        {
            // Same pattern: the file is created or overwritten, and the stream is always disposed
            // after the abstract stream overload has run.
            using (Stream stream = File.Create(fileName))
                this.Export(documentInfo, stream);
        }

        /// <summary>
        /// Exports pages texts to file.
        /// </summary>
        /// <param name="textAreas">Extracted text areas.</param>
        /// <param name="fileName">File name.</param>
        public void Export(IEnumerable<PageTextArea> textAreas, string fileName)
        {
            // Same pattern. Overload resolution picks the stream version by the static type of the
            // first argument, so passing a general IEnumerable here would not compile.
            using (Stream stream = File.Create(fileName))
                this.Export(textAreas, stream);
        }

        /// <summary>
        /// Exports extracted tables to file.
        /// </summary>
        /// <param name="tables">Extracted table.</param>
        /// <param name="fileName">File name.</param>
        public void Export(IEnumerable<PageTableArea> tables, string fileName)
        {
            // Same pattern as the other file overloads; any output format comes only from the
            // derived stream implementation.
            using (Stream stream = File.Create(fileName))
                this.Export(tables, stream);
        }

        /// <summary>
        /// Exports extracted barcodes to file.
        /// </summary>
        /// <param name="barcodes">Extracted barcodes.</param>
        /// <param name="fileName">File name.</param>
        public void Export(IEnumerable<PageBarcodeArea> barcodes, string fileName)
        {
            // Same pattern. If fileName is invalid or cannot be written, File.Create throws before
            // the export starts.
            using (Stream stream = File.Create(fileName))
                this.Export(barcodes, stream);
        }

        /// <summary>
        /// Exports all extracted data to the file.
        /// </summary>
        /// <param name="documentData">Document data.</param>
        /// <param name="fileName">File name.</param>
        public void Export(DocumentData documentData, string fileName)
        {
            // Same pattern. Derived exporters override only the stream overloads; these file
            // wrappers are not virtual.
            using (Stream stream = File.Create(fileName))
                this.Export(documentData, stream);
        }
    }
}
