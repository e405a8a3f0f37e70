/*
 * Turns a Markdown stream into plain text once, in the constructor. It runs MarkdownExtractor over
 * the stream with a private StructuredHandler subclass that writes text runs, list markers,
 * indentation and line breaks into a buffer. That buffer is then served line by line through a
 * StringReader. Search and highlights work on the full extracted text, and ExtractStructured
 * rewinds the same stream to feed a caller's handler.
 */
namespace GalnoRas.Parser.Extractors.Text
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using Parser.Search;
	using Parser.Structured;
	using Parser.Structured.Document;

	/// <summary>
	/// Extracts a text from a Markdown document
	/// </summary>
	public sealed partial class MarkdownTextExtractor : TextExtractor, IStructuredExtractor, ISearchable, IRegexSearchable, IHighlightExtractor
	{
		/// <summary>
		/// Whole plain-text rendering of the document, built once in the constructor; every reader
		/// and search works from this string, so the stream is not parsed again for text.
		/// </summary>
		private readonly string _plainText;
		private TextReader _textReader;

		/// <summary>
		/// Initializes a new instance of the <see cref="MarkdownTextExtractor"/> class.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		public MarkdownTextExtractor(Stream stream)
			: base(stream, null)
		{
			_plainText = ExtractMarkdownContent();
		}

		/// <summary>
		/// Lazily creates a reader over the cached text on first use; assigning a new reader
		/// disposes the one it replaces.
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
			SearchUtils.Search(options, handler, searchEngine, keywords, ExtractText());
			// Gives the next line read a new reader, so it starts again from the top of the cached
			// text.
			Reset();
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
			return HighlightUtils.GetHighlights(text, highlightOptions);
		}

		#endregion

		/// <inheritdoc />
		public void ExtractStructured(StructuredHandler handler)
		{
			// The constructor already read the stream to its end, so it is rewound before it is
			// parsed a second time.
			Stream.Position = 0;
			MarkdownExtractor.Extract(Stream, handler);
		}

		/// <inheritdoc />
		public override void Reset()
		{
			base.Reset();
			// Unlike the other extractors, which set null and re-create the reader lazily, this
			// puts a new reader in place right away.
			Reader = CreateStringReader();
		}

		/// <inheritdoc />
		protected override string PrepareLine()
		{
			return Reader.ReadLine();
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

		private TextReader CreateStringReader()
		{
			return new StringReader(_plainText);
		}

		#region MarkdownTextGenerator

		private string ExtractMarkdownContent()
		{
			// Handler that collects the rendered text; its Content is read only after Extract has
			// walked the whole document.
			var generator = new MarkdownContentGenerator();

			Stream.Position = 0;
			MarkdownExtractor.Extract(Stream, generator);
			return generator.Content;
		}

		private sealed partial class MarkdownContentGenerator : StructuredHandler
		{
			/// <summary>
			/// Output buffer; callbacks only append to it, in the order the document's elements
			/// arrive.
			/// </summary>
			private readonly StringBuilder _content;
			/// <summary>
			/// One entry per open list: -1 marks a bulleted list, and any other value is the last
			/// number used in an ordered list. The stack depth gives the nesting level.
			/// </summary>
			private readonly Stack<int> _orderedItemIndexes;
			
			public MarkdownContentGenerator()
			{
				this._content = new StringBuilder();
				this._orderedItemIndexes = new Stack<int>();
			}

			/// <summary>
			/// Index 0 holds the properties of the element that is ending; each kind adds its own
			/// closing line breaks.
			/// </summary>
			protected override void OnEndElement()
			{
				if (this[0] is ListItemProperties)
				{
					this._content.AppendLine();
				}

				if (this[0] is ParagraphProperties)
					this._content.AppendLine();

				// A paragraph gets a second line break, making a blank line, unless Depth shows it
				// has an enclosing element and index 1 holds list-item properties.
				if (this[0] is ParagraphProperties)
				{
					// Do not add empty line in case of paragraph that represents list item content
					if (Depth == 1 || !(this[1] is ListItemProperties))
					{
						this._content.AppendLine();
					}
				}

				// The pop must come before the count check below, so that a count of zero means
				// the outermost list has just ended.
				if (this[0] is ListProperties)
					this._orderedItemIndexes.Pop();

				// Example: an unordered list nested in an ordered one ends with the count going
				// from 2 to 1, so no blank line is added; when the outer list ends the count
				// becomes 0 and one blank line follows it.
				if (this[0] is ListProperties)
				{
					// Do not add empty line in case of nested list
					if (this._orderedItemIndexes.Count == 0)
					{
						this._content.AppendLine();
					}
				}
			}

			protected override void OnStartList(ListProperties listProperties)
			{
				// Ordered lists start at 0 so the first item's increment prints "1."; bulleted
				// lists store -1 as a flag.
				this._orderedItemIndexes.Push(listProperties.ListType == ListType.Ordered ? 0 : -1);
			}

			protected override void OnStartListItem(ListItemProperties listItemProperties)
			{
				// Indents four spaces for each level of nesting below the outermost list: one open
				// list gives 0 spaces and two give 4.
				this._content.Append(new string(' ', 4 * (this._orderedItemIndexes.Count - 1)));

				// The top counter is popped, advanced and pushed back. Example: an ordered list
				// whose last item printed 2 gets 3, writes "3. " and stores 3.
				int i = this._orderedItemIndexes.Pop();
				if (i == -1)
					this._content.Append("* ");
				else
				{
					i++;
					this._content.Append(i.ToString(CultureInfo.CurrentCulture) + ". ");
				}

				this._orderedItemIndexes.Push(i);
			}

			protected override void OnText(TextProperties textProperties, string text)
			{
				this._content.Append(text);
			}
		}

		#endregion
	}
}
