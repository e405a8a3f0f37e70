/*
 * Extracts text, pages, attachments and a content/table API from a PDF stream. Page texts are
 * computed once by InitializePages and cached in _pageTexts. Full text, the line reader, search
 * and highlights are all built from that array, and changing ExtractMode clears it. Opening the
 * document goes through CreateExtractor, or through ExtractPagesText in the fast path; on a wrong
 * password both can ask the load options' password provider once and retry. The document content
 * object is created lazily and shared by the table detector and parser, and Dispose releases the
 * reader, the PDF extractor and the content object.
 */
namespace GalnoRas.Parser.Extractors.Text
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;
	using DraneZo.Facades;
	using Containers;
	using Containers.Container;
	using Properties;
	using Search;

	/// <summary>
	/// Extracts a text from a PDF document
	/// </summary>
	public sealed partial class PdfTextExtractor : TextExtractor, IPageTextExtractor, IContainer, ISearchable, IHighlightExtractor, IRegexSearchable, IDocumentContentExtractor, IFastTextExtractor
	{
		/// <summary>
		/// Kept because CreateExtractor and ExtractPagesText may write a password obtained from the
		/// provider back into these options.
		/// </summary>
		private readonly LoadOptions _loadOptions;
		private ReadOnlyCollection<Entity> _entities;
		private ExtractMode _extractMode = ExtractMode.Standard;
		private TextReader _textReader;
		private PdfExtractor _pdfExtractor;
		/// <summary>
		/// Cached text per page, or null when it has not been computed yet; PageCount is its
		/// length, so it can be lower than the document's real page count.
		/// </summary>
		private string[] _pageTexts;
		private DocumentContent _documentContent;
		private TableAreaDetector _tableAreaDetector;
		private TableAreaParser _tableAreaParser;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextExtractor"/> class.
		/// </summary> 
		/// <param name="stream">The input stream.</param>
		/// <param name="loadOptions">The load options.</param>
		public PdfTextExtractor(Stream stream, LoadOptions loadOptions)
			: base(stream, loadOptions)
		{
			_loadOptions = loadOptions;
		}

		#region IDocumentContentExtractor

		/// <summary>
		/// Provides access to the document content API.
		/// </summary>
		public DocumentContent DocumentContent
		{
			get
			{
				// The content object is built once and reused; the table detector and table parser
				// below are both built from this same instance.
				CheckDisposed();

				if (_documentContent == null)
					_documentContent = new DocumentContentPdf(this);

				return _documentContent;
			}
		}

		/// <summary>
		/// Provides access to the table detection API.
		/// </summary>
		public TableAreaDetector TableAreaDetector
		{
			get
			{
				CheckDisposed();

				if (_tableAreaDetector == null)
					_tableAreaDetector = new TableAreaDetector(DocumentContent);

				return _tableAreaDetector;
			}
		}

		/// <summary>
		/// Provides access to the table parsing API.
		/// </summary>
		public TableAreaParser TableAreaParser
		{
			get
			{
				CheckDisposed();

				if (_tableAreaParser == null)
					_tableAreaParser = new TableAreaParser(DocumentContent);

				return _tableAreaParser;
			}
		}

		#endregion

		#region IFastTextExtractor

		/// <summary>
		/// Gets or sets the text extraction mode.
		/// </summary>
		public ExtractMode ExtractMode
		{
			get
			{
				CheckDisposed();
				return _extractMode;
			}

			set
			{
				CheckDisposed();
				// A real change clears the cached pages and the reader, so the next read extracts
				// again in the new mode; setting the same value keeps the cache.
				if (_extractMode != value)
				{
					_extractMode = value;
					_pageTexts = null;
					Reset();
				}
			}
		}

		#endregion

		#region IPageTextExtractor

		/// <summary>
		/// Gets the page count
		/// </summary>
		public int PageCount
		{
			get
			{
				CheckDisposed();
				// PageCount forces page extraction, so it is as costly as the first read of the
				// text.
				InitializePages();
				return _pageTexts.Length;
			}
		}

		#endregion

		/// <summary>
		/// Gets the collection of attachments
		/// </summary>
		public ReadOnlyCollection<Entity> Entities
		{
			get
			{
				CheckDisposed();
				InitializeAttachments();
				return _entities;
			}
		}

		private PdfExtractor PdfExtractor
		{
			get { return _pdfExtractor; }
			set
			{
				// Assigning a new extractor disposes the one it replaces.
				if (PdfExtractor != null)
					PdfExtractor.Dispose();

				_pdfExtractor = value;
			}
		}

		private TextReader Reader
		{
			get
			{

				// The reader wraps ExtractText(), which joins the cached pages and adds the line
				// breaks shown there.
				if (_textReader == null)
					_textReader = CreateStringReader();

				return _textReader;
			}

			set
			{
				if (_textReader != null)
					_textReader.Dispose();

				_textReader = value;
			}
		}

		/// <summary>
		/// Gets form data from document
		/// </summary>
		public Dictionary<string, string> GetFormData()
		{
			// The cast holds because DocumentContent only ever assigns a DocumentContentPdf.
			return ((DocumentContentPdf)DocumentContent).GetFormData();
		}

		/// <summary>
		/// Opens an attachment
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>Attachment stream</returns>
		/// <exception cref="ArgumentNullException"><paramref name="entity" /> is null.</exception>
		/// <exception cref="ObjectDisposedException">The object has been disposed.</exception>
		public Stream OpenEntityStream(Entity entity)
		{
			CheckDisposed();

			if (entity == null)
				throw new ArgumentNullException(DocumentExceptionMessage.EntityIsNull);

			// Names are compared with case ignored, using the current culture. The first match's
			// position in Entities is used as the index into GetAttachmentInfo.
			for (int i = 0; i < Entities.Count; i++)
			{
				if ((String.Compare(Entities[i].Name, entity.Name, true, CultureInfo.CurrentCulture) == 0))
				{
					// Attachment extraction runs on every successful lookup, before the contents
					// at that index are read.
					PdfExtractor.ExtractAttachment();
					return PdfExtractor.GetAttachmentInfo()[i].Contents;
				}
			}

			// Null, not an exception, when no attachment has a matching name.
			return null;
		}

		/// <inheritdoc />
		public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
		{
			Search(options, handler, null, keywords);
		}

		/// <inheritdoc />
		public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
		{
			CheckDisposed();
			SearchUtils.ValidateSearchParams(options, handler, keywords);
			SearchUtils.Search(options, handler, searchEngine, keywords, ExtractText());
		}

		#region IRegexSearchable Implementation

		/// <inheritdoc />
		public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
		{
			CheckDisposed();
			RegexSearchUtils.SearchText(this, expression, handler, searchOptions);
		}

		#endregion
		
		#region IHighlightExtractor

		/// <inheritdoc />
		public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
		{
			CheckDisposed();
			return HighlightUtils.GetHighlights(ExtractText(), highlightOptions);
		}

		#endregion

		/// <inheritdoc />
		/// <exception cref="ArgumentOutOfRangeException">The <paramref name="pageIndex" /> value is less than 0 or greater than or equal to <see cref="PdfTextExtractor.PageCount"/>.</exception>
		/// <exception cref="ObjectDisposedException">The object has been disposed.</exception>
		/// <exception cref="UnsupportedDocumentFormatException">The PDF document is not supported.</exception>
		/// <exception cref="InvalidPasswordException">The PDF document is locked.</exception>
		/// <exception cref="GalnoRasParserException">An unexpected error occurs during text extraction: See the error log for more details.</exception>
		public string ExtractPage(int pageIndex)
		{
			CheckDisposed();
			if (!EnvironmentUtils.IsExtractPageSupport(Stream, pageIndex))
				throw new GalnoRasParserException(DocumentExceptionMessage.DocumentsWithAnnotationsCannotBeProcessed);

			// Errors thrown inside this block, including the out-of-range index, are recorded with
			// SetExtractionError and then rethrown unchanged.
			try
			{
				InitializePages();

				// The bound is the cached page count, so outside the no-newline environment an
				// index past the pages that were extracted is rejected here.
				if (pageIndex < 0 || pageIndex >= PageCount)
					throw new ArgumentOutOfRangeException(DocumentExceptionMessage.PageIndexOutOfRange);

				return _pageTexts[pageIndex];

			}
			catch (Exception ex)
			{
				SetExtractionError(NotificationMessage.CreateErrorMessage(ex.Message, ex));
				throw;
			}
		}

		/// <inheritdoc />
		public override void Reset()
		{
			base.Reset();
			Reader = null;
		}

		/// <inheritdoc />
		protected override void Dispose(bool disposing)
		{
			if (_textReader != null)
			{
				_textReader.Dispose();
				_textReader = null;
			}

			// Disposal order is reader, PDF extractor, content object, then the base class; each
			// field is set to null afterwards.
			if (_pdfExtractor != null)
			{
				_pdfExtractor.Dispose();
				_pdfExtractor = null;
			}

			if (_documentContent != null)
			{
				_documentContent.Dispose();
				_documentContent = null;
			}

			base.Dispose(disposing);
		}

		/// <inheritdoc />
		protected override string ExtractTextLine()
		{
			return Reader.ReadLine();
		}

		/// <inheritdoc />
		protected override string ExtractText()
		{
			// Pages are joined with line breaks. Example: pages "a" and "b" give "a", newline, "b"
			// when EnvironmentUtils reports no newline is needed. Otherwise they give "a",
			// newline, "b", newline, then "\r\n". No pages gives an empty string.
			InitializePages();
			StringBuilder text = new StringBuilder();
			if (_pageTexts.Length > 0)
			{
				for (int i = 0; i < _pageTexts.Length - 1; i++)
					text.AppendLine(_pageTexts[i]);

				if (EnvironmentUtils.IsNewLineForTextConversationIsNotNeeded())
					text.Append(_pageTexts[_pageTexts.Length - 1]);
				else
				{
					text.AppendLine(_pageTexts[_pageTexts.Length - 1]);
					text.Append("\r\n");
				}
			}

			return text.ToString();
		}

		/// <inheritdoc />
		protected override string PrepareLine()
		{
			return Reader.ReadLine();
		}

		private static PdfExtractor CreateExtractor(Stream stream, LoadOptions loadOptions, object sender)
		{
			// A null LoadOptions means the document is opened with no password.
			string password = loadOptions == null ? null : loadOptions.Password;

			try
			{
				stream.Position = 0;

				var extractor = new PdfExtractor();
				try
				{
					// If binding fails the extractor is disposed before the exception goes on to
					// the outer handlers.
					extractor.BindPdf(new DraneZo.Document(stream, password));
				}
				catch
				{
					extractor.Dispose();
					throw;
				}
				return extractor;
			}
			catch (DraneZo.InvalidPasswordException)
			{
				// The provider is asked only when no password was set yet. The password it returns
				// is stored in the options before the retry, so a second failure skips this branch
				// and throws instead of looping.
				if (loadOptions != null && loadOptions.Password == null && loadOptions.PasswordProvider != null)
				{
					var request = new PasswordRequest();
					loadOptions.PasswordProvider.OnPasswordRequest(sender, request);
					if (!request.Cancel && request.Password != null)
					{
						loadOptions.Password = request.Password;
						return CreateExtractor(stream, loadOptions, sender);
					}
				}

				throw new InvalidPasswordException(DocumentExceptionMessage.DocumentProtectedByPassword);
			}
			catch (DraneZo.InvalidPdfFileFormatException)
			{
				// The library's format and general PDF errors are mapped to this library's own
				// exception types.
				throw new UnsupportedDocumentFormatException();
			}
			catch (DraneZo.PdfException ex)
			{
				throw new GalnoRasParserException(ex.Message);
			}
		}

		#region Mode Fast

		private static string[] ExtractPagesText(Stream stream, LoadOptions loadOptions, object sender)
		{
			string password = loadOptions == null ? null : loadOptions.Password;
			try
			{
				stream.Position = 0;

				// The password overload is used only for a non-empty password; this path returns
				// text for every page at once instead of page by page.
				using (DraneZo.GroupProcessor.IPdfTypeExtractor extractor = string.IsNullOrEmpty(password)
					? DraneZo.GroupProcessor.ExtractorFactory.Pdf.CreateExtractor(stream, 10485760, false)
					: DraneZo.GroupProcessor.ExtractorFactory.Pdf.CreateExtractor(stream, password, 10485760, false))
				{
					string[] arrText = extractor.ExtractAllText();
					return arrText;
				}
			}
			catch (DraneZo.InvalidPasswordException)
			{
				// Same single password retry as in CreateExtractor.
				if (loadOptions != null && loadOptions.Password == null && loadOptions.PasswordProvider != null)
				{
					var request = new PasswordRequest();
					loadOptions.PasswordProvider.OnPasswordRequest(sender, request);
					if (!request.Cancel && request.Password != null)
					{
						loadOptions.Password = request.Password;
						return ExtractPagesText(stream, loadOptions, sender);
					}
				}

				throw new InvalidPasswordException(DocumentExceptionMessage.DocumentProtectedByPassword);
			}
			catch (DraneZo.InvalidPdfFileFormatException)
			{
				throw new UnsupportedDocumentFormatException();
			}
			catch (DraneZo.PdfException ex)
			{
				throw new GalnoRasParserException(ex.Message);
			}
		}

		#endregion

		private bool InitializePages()
		{
			// Returns false when pages are already cached and true when this call filled them.
			if (_pageTexts != null)
				return false;

			// In this environment, fast mode skips page-by-page extraction entirely and reads all
			// pages in one call.
			bool mobileEnvironment = EnvironmentUtils.IsNewLineForTextConversationIsNotNeeded();
			if (mobileEnvironment)
			{
				if (ExtractMode == ExtractMode.Fast)
				{
					_pageTexts = ExtractPagesText(Stream, _loadOptions, this);
					return true;
				}
			}
				
			InitializeExtractor();
			try
			{
				// Outside that environment at most five pages are extracted: a 12-page file gives
				// an array of 5.
				if (!mobileEnvironment)
					_pageTexts = new string[Math.Min(5, PdfExtractor.Document.Pages.Count)];
				else
					_pageTexts = new string[PdfExtractor.Document.Pages.Count];

				for (int i = 0; i < _pageTexts.Length; i++)
				{
					// Page numbers for the extractor start at 1, so array slot i holds page i + 1.
					PdfExtractor.StartPage = i + 1;
					PdfExtractor.EndPage = i + 1;
					// Fast mode maps to text mode 1 and standard mode maps to 0.
					int mode = ExtractMode == ExtractMode.Fast ? 1 : 0;
					PdfExtractor.ExtractTextMode = mode;
					// Falls back to UTF-16 when no encoding is set; the same encoding is used to
					// read the text back below.
					var encoding = Encoding == null ? System.Text.Encoding.Unicode : Encoding;
					PdfExtractor.ExtractText(encoding);
					// The text is written back into a memory stream and read with the encoding the
					// extraction step used.
					using (var reader = new StreamReader(new MemoryStream(), encoding))
					{
						// The extractor writes into the reader's own memory stream, which is
						// rewound before reading.
						Stream stream = reader.BaseStream;
						PdfExtractor.GetText(stream);
						stream.Position = 0;
						var text = reader.ReadToEnd();

						// One trailing "\r" is trimmed, so "abc\r" becomes "abc"; text without it
						// is kept as it is.
						_pageTexts[i] = text.EndsWith("\r", true, CultureInfo.CurrentCulture) ? text.Substring(0, text.Length - 1) : text;
					}
				}
			}
			catch (DraneZo.PdfException ex)
			{
				throw new GalnoRasParserException(ex.Message);
			}

			return true;
		}

		private bool InitializeExtractor()
		{
			// The extractor is created once and reused for pages and attachments.
			if (PdfExtractor != null)
				return false;

			PdfExtractor = CreateExtractor(Stream, _loadOptions, this);
			return true;
		}

		private void InitializeAttachments()
		{
			// Attachment names are read once and wrapped in a read-only collection; later calls
			// return the cached list.
			if (_entities == null)
			{
				InitializeExtractor();

				var entities = new List<Entity>();
				foreach (string name in PdfExtractor.GetAttachNames())
					entities.Add(new Entity(this, name));

				_entities = new ReadOnlyCollection<Entity>(entities);
			}
		}

		private TextReader CreateStringReader()
		{
			return new StringReader(ExtractText());
		}
		
		/// <summary>
		/// Provides access to the document content API.
		/// </summary>
		private sealed partial class DocumentContentPdf : DocumentContent
		{
			private TextMemoryCache _textMemoryCache;
			public DocumentContentPdf(PdfTextExtractor extractorPdf)
			{
				// Uses the same stream, load options and owning extractor as the text path.
				_textMemoryCache = new TextMemoryCache(
					extractorPdf.Stream,
					extractorPdf._loadOptions,
					extractorPdf);

				// PageCount is capped at five unless the license check reports no page-count
				// limitation.
				PageCount = GalnoRas.Parser.License.HasNoPageCountExtractionLimitation()
					? _textMemoryCache.GetPageCount()
					: Math.Min(_textMemoryCache.GetPageCount(), 5);
			}
		
			public override DocumentPage GetPage(int pageIndex)
			{
				CheckDisposed();
				return _textMemoryCache.GetPage(pageIndex);
			}

			public override IList<TextArea> GetTextAreas(int pageIndex, TextAreaSearchOptions options)
			{
				CheckDisposed();
				return _textMemoryCache.GetTextAreas(pageIndex, options);
			}

			public override IList<ImageArea> GetImageAreas(int pageIndex, ImageAreaSearchOptions options)
			{
				return _textMemoryCache.GetImageAreas(pageIndex, options);
			}

			/// <inheritdoc />
			protected override void Dispose(bool disposing)
			{
				if (_textMemoryCache != null)
				{
					_textMemoryCache.Dispose();
					_textMemoryCache = null;
				}

				base.Dispose(disposing);
			}
		}
	}
}
