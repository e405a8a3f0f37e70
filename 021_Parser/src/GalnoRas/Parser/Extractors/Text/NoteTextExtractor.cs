/*
 * Serves text from a OneNote stream through a NoteExtractor built in the constructor over the same
 * stream and load options. The full text is parsed again each time a reader is made. Reset only
 * drops the current reader, so the next line read triggers a new parse. Page count and single-page
 * text go straight to NoteExtractor. ExtractPage also checks the index and an environment
 * condition first.
 */
namespace GalnoRas.Parser.Extractors.Text
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Parser.Properties;
	using Parser.Search;

	/// <summary>
	/// Extracts a text from a OneNote document
	/// </summary>
	public sealed class NoteTextExtractor : TextExtractor, ISearchable, IHighlightExtractor, IRegexSearchable, IPageTextExtractor
	{
		/// <summary>
		/// Does all parsing; it receives this extractor as well as the stream and options.
		/// </summary>
		private readonly NoteExtractor _noteExtractor;
		private TextReader _textReader;
		private Aspose.Note.Document _annotations;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="NoteTextExtractor"/> class.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		/// <param name="loadOptions">The load options.</param>
		public NoteTextExtractor(Stream stream, LoadOptions loadOptions)
			: base(stream, loadOptions)
		{
			// Only builds the helper; no parsing happens until text, pages or the page count are
			// requested.
			_noteExtractor = new NoteExtractor(stream, loadOptions, this);
		}

		#region IPageTextExtractor

		/// <inheritdoc />
		public int PageCount
		{
			// Not cached: every read calls the helper again, and that includes each range check
			// done by ExtractPage.
			get { return _noteExtractor.ParseFirstPageAndCalculatePages(); }
		}

		#endregion

		internal Aspose.Note.Document Annotations 
		{
			get { return _annotations; }
			private set { _annotations = value; }
		}

		/// <summary>
		/// Created on demand from a fresh parse of the whole document; assigning a value disposes
		/// the previous reader.
		/// </summary>
		private TextReader Reader
		{
			get
			{				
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

		#region ISearchable

		/// <inheritdoc />
		public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
		{
			Search(options, handler, null, keywords);
		}

		/// <inheritdoc />
		public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
		{
			SearchUtils.ValidateSearchParams(options, handler, keywords);
			string text = ExtractText();
			// Reset runs before the search, so a later line-by-line read re-creates its reader
			// instead of reusing the current one.
			Reset();
			SearchUtils.Search(options, handler, searchEngine, keywords, text);
		}

		#endregion

		#region IRegexSearchable Implementation

		/// <inheritdoc />
		public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
		{
			RegexSearchUtils.SearchText(this, expression, handler, searchOptions);
		}
				
		#endregion

		#region IHighlightExtractor

		/// <inheritdoc />
		public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
		{
			string text = ExtractText();
			// As in Search, the reader is dropped before the highlights are computed from the
			// captured text.
			Reset();
			return HighlightUtils.GetHighlights(text, highlightOptions);
		}

		#endregion

		/// <inheritdoc />
		public override void Reset()
		{
			base.Reset();
			// Setting null disposes the current reader through the setter; the next call to
			// PrepareLine builds a new one.
			Reader = null;
		}

		/// <inheritdoc />
		/// <exception cref="ArgumentOutOfRangeException">The <paramref name="pageIndex" /> value is less than 0 or greater than or equal to <see cref="P:GalnoRas.Parser.Extractors.Text.NoteTextExtractor.PageCount" />.</exception>
		public string ExtractPage(int pageIndex)
		{
			// Valid indexes run from 0 to PageCount - 1; for example, with 3 pages the index 3
			// throws.
			if (pageIndex < 0 || pageIndex >= PageCount)
				throw new ArgumentOutOfRangeException(DocumentExceptionMessage.PageIndexOutOfRange);

			// The index is checked first, then this environment test can refuse the page with a
			// parser exception.
			if (!EnvironmentUtils.IsExtractPageSupport(Stream, pageIndex))
				throw new GalnoRasParserException(DocumentExceptionMessage.DocumentsWithAnnotationsCannotBeProcessed);

			return _noteExtractor.ParseDocumentByPage(pageIndex);
		}

		/// <inheritdoc />
		protected override void Dispose(bool disposing)
		{
			if (_textReader != null)
			{
				_textReader.Dispose();
				_textReader = null;
			}

			base.Dispose(disposing);
		}
		
		/// <inheritdoc />
		protected override string PrepareLine()
		{
			return Reader.ReadLine();
		}
		
		private TextReader CreateStringReader()
		{
			// Each call parses the whole document again.
			return new StringReader(_noteExtractor.ParseDocument());
		}
	}
}
