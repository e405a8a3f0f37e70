/*
 * Wraps one indexed document and a parser opened on it, so indexing code can read its fields,
 * metadata, images, text and records through a single handle. The constructor chooses how to build
 * the parser from the document's source kind: file documents are parsed by path, stream documents
 * from their content stream, and any other kind is rejected. Every read method other than
 * DocumentKey delegates extraction to DocumentFieldReader. The parser and stream are held until
 * Dispose, so the adapter must be disposed after the last read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class DocumentParserAdapter : IDocumentHandle, global::System.IDisposable
{
	[global::System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ISearchIndex index;

	[global::System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly SearchIndexOptions indexOptions;

	[global::System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly global::GalnoRas.Search.Common.Document document;

	[global::System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly global::GalnoRas.Parser.Options.FileFormat fileFormat;

	[global::System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly global::System.IO.Stream stream;

	[global::System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly global::GalnoRas.Parser.Parser parser;

	public DocumentParserAdapter(ISearchIndex index, SearchIndexOptions indexOptions, global::GalnoRas.Search.Common.Document document, global::GalnoRas.Parser.Options.FileFormat fileFormat, string password)
	{
		this.index = index;
		this.indexOptions = indexOptions;
		this.document = document;
		this.fileFormat = fileFormat;
		if (document.DocumentSourceKind == global::GalnoRas.Search.Common.DocumentSourceKind.File) {
			// Opening the file for reading makes a missing or unreadable path fail here with an
			// I/O exception. The handle is closed at once, and the parser then reads the file by
			// its path.
			stream = global::System.IO.File.Open(document.DocumentKey, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read, global::System.IO.FileShare.Read);
			stream.Dispose();
			global::GalnoRas.Parser.Options.LoadOptions loadOptions = new global::GalnoRas.Parser.Options.LoadOptions(fileFormat, password);
			parser = new global::GalnoRas.Parser.Parser(document.DocumentKey, loadOptions);
		}
		else if (document.DocumentSourceKind == global::GalnoRas.Search.Common.DocumentSourceKind.Stream) {
			// The cast goes through object, so a Stream-kind document that is not a StreamDocument
			// throws InvalidCastException here.
			StreamDocument streamDocument = (StreamDocument)(object)document;
			stream = streamDocument.GetContentStream();
			// If no parser can be built, the content stream is disposed before the exception
			// propagates, because the adapter is never handed out and its Dispose would not run.
			try {
				parser = CreateParser(stream, fileFormat, password);
			}
			catch {
				stream.Dispose();
				throw;
			}
		}
		else {
			throw new global::System.NotSupportedException("The document source kind is not supported: " + document.DocumentSourceKind);
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly global::GalnoRas.Search.Common.DocumentField[] EmptyFields = new global::GalnoRas.Search.Common.DocumentField[0];
	/// <summary>
	/// Tries the requested format first. If the parser reports that format as unsupported, it
	/// retries with load options built from the password alone, without a format, reading from the
	/// same stream.
	/// </summary>
	private static global::GalnoRas.Parser.Parser CreateParser(global::System.IO.Stream stream, global::GalnoRas.Parser.Options.FileFormat fileFormat, string password)
	{
		try {
			global::GalnoRas.Parser.Options.LoadOptions loadOptions = new global::GalnoRas.Parser.Options.LoadOptions(fileFormat, password);
			return new global::GalnoRas.Parser.Parser(stream, loadOptions);
		}
		catch (global::GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException) {
			global::GalnoRas.Parser.Options.LoadOptions loadOptions = new global::GalnoRas.Parser.Options.LoadOptions(password);
			return new global::GalnoRas.Parser.Parser(stream, loadOptions);
		}
	}

	public void Dispose()
	{
		DocumentParserAdapter _this = this;
		_this.stream.Dispose();
		DocumentParserAdapter _this2 = this;
		_this2.parser.Dispose();
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public string DocumentKey()
	{
		DocumentParserAdapter _this = this;
		return _this.document.DocumentKey;
	}

	public global::GalnoRas.Search.Common.DocumentField[] GetFields()
	{
		DocumentParserAdapter _this = this;
		return DocumentFieldReader.GetFields(_this.document);
	}

	public global::GalnoRas.Search.Common.DocumentField[] GetMetadataFields()
	{
		// Returns null when the parser has no metadata support, but an empty array when it
		// supports metadata and yields none, so callers can tell the two cases apart.
		if (!parser.Features.Metadata) {
			return null;
		}
		IEnumerable<global::GalnoRas.Parser.Data.MetadataItem> metadata = parser.GetMetadata();
		if (metadata == null) {
			return EmptyFields;
		}
		return DocumentFieldReader.GetMetadataFields(metadata).ToArray();
	}

	public global::GalnoRas.Search.Common.DocumentImage[] GetImages()
	{
		DocumentParserAdapter _this = this;
		// Archive documents report null, so no images are taken from them.
		if (_this.fileFormat == global::GalnoRas.Parser.Options.FileFormat.Archive) {
			return null;
		}
		// The resource path is built from the document key, the same value DocumentKey returns.
		ResourcePath file = new ResourcePath(DocumentKey());
		DocumentParserAdapter _this2 = this;
		return DocumentFieldReader.GetImages(file, _this2.index, indexOptions, parser);
	}

	public CharSource GetText(global::System.String key, global::System.Boolean addHyperlinks)
	{
		DocumentParserAdapter adapter = this;
		global::GalnoRas.Parser.Parser documentParser = adapter.parser;
		bool includeHyperlinks = addHyperlinks;
		DocumentParserAdapter adapter2 = this;
		CharSource text = DocumentFieldReader.GetText(documentParser, includeHyperlinks, adapter2.fileFormat);
		return text;
	}

	public IRecordReader GetRecordReader()
	{
		DocumentParserAdapter _this = this;
		ResourcePath file = new ResourcePath(_this.document.DocumentKey);
		DocumentParserAdapter _this2 = this;
		return DocumentFieldReader.GetRecordReader(file, _this2.parser);
	}
}
