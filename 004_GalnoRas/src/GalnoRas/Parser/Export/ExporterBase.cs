using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

namespace GalnoRas.Parser.Export
{
	/// <summary>
	/// Represent exporter base class.
	/// </summary>
	[ComVisible(false)]
	public abstract class ExporterBase
	{
		/// <summary>
		/// Exports metadata to stream.
		/// </summary>
		/// <param name="metadata">The metadata.</param>
		/// <param name="stream">The stream.</param>
		public abstract void Export(IEnumerable<MetadataItem> metadata, Stream stream);
		/// <summary>
		/// Exports document info to stream.
		/// </summary>
		/// <param name="documentInfo">The document information</param>
		/// <param name="stream">The stream.</param>
		public abstract void Export(IDocumentInfo documentInfo, Stream stream);
		/// <summary>
		/// Exports text areas to stream.
		/// </summary>
		/// <param name="textAreas">The text areas.</param>
		/// <param name="stream">The stream.</param>
		public abstract void Export(IEnumerable<PageTextArea> textAreas, Stream stream);
		/// <summary>
		/// Exports tables to stream.
		/// </summary>
		/// <param name="tables">The tables.</param>
		/// <param name="stream">The stream.</param>
		public abstract void Export(IEnumerable<PageTableArea> tables, Stream stream);
		/// <summary>
		/// Exports barcodes to stream.
		/// </summary>
		/// <param name="barcodes">The barcodes.</param>
		/// <param name="stream">The stream.</param>
		public abstract void Export(IEnumerable<PageBarcodeArea> barcodes, Stream stream);
		/// <summary>
		/// Exports document data to stream.
		/// </summary>
		/// <param name="documentData">The document data.</param>
		/// <param name="stream">The stream.</param>
		public abstract void Export(DocumentData documentData, Stream stream);
		/// <summary>
		/// Exports metadata to file.
		/// </summary>
		/// <param name="metadata">The metadata.</param>
		/// <param name="fileName">Name of the file.</param>
		public void Export(IEnumerable<MetadataItem> metadata, string fileName)
		{
			// File.Create creates the file, or truncates an existing one, before any data is
			// written. The using block disposes the stream even when the stream overload throws,
			// which leaves a partial or empty file behind. Each file overload only wraps the
			// matching abstract stream overload, so derived exporters implement just the six
			// stream versions.
			using (var stream = File.Create(fileName))
				Export(metadata, stream);
		}
		/// <summary>
		/// Exports document info to file.
		/// </summary>
		/// <param name="documentInfo">The document information</param>
		/// <param name="fileName">Name of the file.</param>
		public void Export(IDocumentInfo documentInfo, string fileName)
		{
			// These file overloads are not virtual, so a derived exporter cannot override them.
			// The overload is chosen by the static type of the first argument, and a bare null
			// there does not compile because it matches several overloads.
			using (var stream = File.Create(fileName))
				Export(documentInfo, stream);
		}
		/// <summary>
		/// Exports text areas to file.
		/// </summary>
		/// <param name="textAreas">The text areas.</param>
		/// <param name="fileName">Name of the file.</param>
		public void Export(IEnumerable<PageTextArea> textAreas, string fileName)
		{
			using (var stream = File.Create(fileName))
				Export(textAreas, stream);
		}
		/// <summary>
		/// Exports tables to file.
		/// </summary>
		/// <param name="tables">The tables.</param>
		/// <param name="fileName">Name of the file.</param>
		public void Export(IEnumerable<PageTableArea> tables, string fileName)
		{
			using (var stream = File.Create(fileName))
				Export(tables, stream);
		}
		/// <summary>
		/// Exports barcodes to file.
		/// </summary>
		/// <param name="barcodes">The barcodes.</param>
		/// <param name="fileName">Name of the file.</param>
		public void Export(IEnumerable<PageBarcodeArea> barcodes, string fileName)
		{
			using (var stream = File.Create(fileName))
				Export(barcodes, stream);
		}
		/// <summary>
		/// Exports document data to file.
		/// </summary>
		/// <param name="documentData">The document data.</param>
		/// <param name="fileName">Name of the file.</param>
		public void Export(DocumentData documentData, string fileName)
		{
			using (var stream = File.Create(fileName))
				Export(documentData, stream);
		}
	}
}
