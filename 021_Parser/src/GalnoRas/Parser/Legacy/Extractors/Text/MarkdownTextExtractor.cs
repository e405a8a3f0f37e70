using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Provides access to text of MarkDown document.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class MarkdownTextExtractor : TextExtractor, IStructuredExtractor, ISearchable, IRegexSearchable, IHighlightExtractor
    {
        readonly string documentText;
        #region Fields

        private TextReader lineReader;

        #endregion Fields
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkdownTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">Stream of Markdown document.</param>
        public MarkdownTextExtractor(Stream stream) : base(stream, null)
        {
            Limits[LimitKeys.HighlightExtraction] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.IndexSearch] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.RegexSearch] = Limits[LimitKeys.TextExtraction];
            // -1 is set for structured extraction instead of copying the text limit.
            Limits[LimitKeys.StructuredExtraction] = -1;

            // The whole document is converted to plain text once, in the constructor. Every later
            // reader wraps this same string.
            documentText = BuildText();
        }

        #endregion Constructor
        #region Private Properties

        private TextReader CurrentLineReader
        {
            get
            {
                return lineReader ?? (lineReader = TextReaderFromCurrentLine());
            }

            set
            {
                if (lineReader != null)
                    lineReader.Dispose();
                lineReader = value;
            }
        }

        #endregion Private Properties
        #region Public Methods

        #region Search
        /// <summary>
        /// Applies index search to text.
        /// </summary>
        /// <param name="options">Options of search.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="keywords">Keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Applies index search to text.
        /// </summary>
        /// <param name="options">Options of search.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="searchEngine">Search engine.</param>
        /// <param name="keywords">Keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            Limits.Increment(LimitKeys.IndexSearch, 1);

            LegacyTextSearch.SearchText(options, handler, keywords);
            LegacyTextSearch.SearchText(options, handler, searchEngine, keywords, ExtractText());
            // The reset comes after the search, so line-by-line reading starts over from the first
            // line.
            Reset();
        }
        #endregion Search
        #region Search with Regex

        /// <summary>
        /// Applies regular expression search to document.
        /// </summary>
        /// <param name="expression">Regular expression.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="searchOptions">Search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            Limits.Increment(LimitKeys.RegexSearch, 1);
            TextLoader.SearchTextWithRegex(this, expression, handler, searchOptions);
        }
        #endregion Search with Regex
        #region Highlights Extracting

        /// <summary>
        /// Applies automatic highlighting.
        /// </summary>
        /// <param name="highlightOptions">Highlighting options.</param>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            Limits.Increment(LimitKeys.HighlightExtraction, 1);
            return HighlightOptionsHelper.ExtractHighlights(ExtractText(), highlightOptions);
        }
        #endregion Highlights Extracting
        #region Structured Extraction

        /// <summary>
        /// Extracts structured data document.
        /// </summary>
        /// <param name="handler">Handler of structured document items.</param>
        public void ExtractStructured(StructuredHandler handler)
        {
            Limits.Increment(LimitKeys.StructuredExtraction, 1);
            // The stream is rewound because BuildText already read it to the end.
            Stream.Position = 0;
            Structured.ProcessToText(Stream, handler);

        }
        #endregion Structured Extraction

        /// <summary>
        /// Clears all states
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Unlike the other extractors, Reset creates a new reader right away instead of
            // leaving it null.
            CurrentLineReader = TextReaderFromCurrentLine();
        }

        #endregion Public Methods
        #region Protected Methods

        /// <summary>
        /// Prepares text of current line.
        /// </summary>
        /// <returns>Text of current line.</returns>
        protected override string PrepareLine()
        {
            return CurrentLineReader.ReadLine();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="MarkdownTextExtractor"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (lineReader != null)
            {
                lineReader.Dispose();
                lineReader = null;
            }

            base.Dispose(disposing);
        }

        #endregion Protected Methods
        #region Support Methods

        /// <summary>
        /// Creates text reader from text of document.
        /// </summary>
        /// <returns>Text reader.</returns>
        private TextReader TextReaderFromCurrentLine()
        {
            return new StringReader(documentText);
        }
        #endregion Private Support Methods
        #region Text Extractor

        private string BuildText()
        {
            TextBuilder textBuilder = new TextBuilder();

            Stream.Position = 0;
            Structured.ProcessToText(Stream, textBuilder);

            return textBuilder.GetText();
        }

        private sealed partial class TextBuilder : StructuredHandler
        {
            readonly StringBuilder text;
            readonly Stack<int> listCounters;
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="TextBuilder"/> class.
            /// </summary>
            public TextBuilder()
            {
                text = new StringBuilder();
                listCounters = new Stack<int>();
            }

            #endregion Constructor
            #region Document Processing
            
            protected override void OnEndElement()
            {
                // A list item ends its line. A paragraph ends its line and then adds a blank line,
                // unless it sits directly inside a list item.
                if (this[0] is ListItemProperties)
                    text.AppendLine();

                if (this[0] is ParagraphProperties)
                    text.AppendLine();

                if (this[0] is ParagraphProperties)
                {
                    if (Depth == 1 || !(this[1] is ListItemProperties))
                        text.AppendLine();
                }

                // The counter is popped when its list closes. Only an outermost list, one not
                // nested inside another list, is followed by a blank line.
                if (this[0] is ListProperties)
                    listCounters.Pop();

                if (this[0] is ListProperties)
                {
                    if (listCounters.Count == 0)
                        text.AppendLine();
                }
            }

            protected override void OnStartList(ListProperties properties)
            {
                // Ordered lists start their counter at 0 and unordered lists use -1 as a marker,
                // so the first ordered item shows as "1. ".
                listCounters.Push(properties.ListType == ListType.Ordered ? 0 : -1);
            }

            protected override void OnStartListItem(ListItemProperties properties)
            {
                // Indentation is four spaces for each enclosing list. For example, an item two
                // lists deep is indented 4 spaces.
                text.Append(new string(' ', 4 * (listCounters.Count - 1)));
                // The top counter is popped, advanced and pushed back, so numbering continues only
                // within the innermost list.
                int value = listCounters.Pop();
                if (value == -1)
                {
                    text.Append("- ");
                }
                else
                {
                    value++;
                    text.Append(value.ToString(CultureInfo.CurrentCulture) + ". ");
                }
                listCounters.Push(value);
            }

            protected override void OnText(TextProperties properties, string value)
            {
                text.Append(value);
            }
            #endregion Document Processing
        }
        #endregion Text Extractor
    }
}
