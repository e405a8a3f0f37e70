/*
 * Converts a Markdown stream into formatted text once and then serves it line by line.
 * ExtractMarkdown runs MarkdownExtractor over the stream with a StructuredFormatterHandler that
 * builds the output using the current DocumentFormatter. The result is cached in text, and each
 * reader is a StringReader over that cache. Setting the formatter clears the cache and calls
 * Reset, and Reset replaces the reader with a new one, so reading restarts from the first line.
 */
namespace GalnoRas.Parser.Extractors.Text
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using GalnoRas.Parser.Formatters;
    using GalnoRas.Parser.Formatters.Plain;

    /// <summary>
    /// Text extractor for Markdown documents with stored formatting.
    /// </summary>
    public sealed partial class MarkdownFormattedTextExtractor : TextExtractor, ITextExtractorWithFormatter
    {
        #region Private fields

        /// <summary>
        /// Null until first requested or set. The getter then falls back to a plain formatter.
        /// </summary>
        private DocumentFormatter formatter;
        private TextReader textReader;
        /// <summary>
        /// Cached output of ExtractMarkdown. Null means it must be regenerated, which happens after
        /// the formatter changes.
        /// </summary>
        private string text;

        #endregion
        
        #region Formatter

        /// <summary>
        /// Gets or sets document formatter.
        /// </summary>
        /// <value>
        /// The document formatter.
        /// </value>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                if (this.formatter == null)
                {
                    this.formatter = new PlainDocumentFormatter();
                }

                return this.formatter;
            }

            set
            {
                // A null value falls back to the plain formatter. Clearing text before Reset makes
                // the reader Reset creates extract the document again with the new formatter.
                this.formatter = value ?? new PlainDocumentFormatter();
                this.text = null;
                this.Reset();
            }
        }

        #endregion

        #region Text reader

        private TextReader GetTextReader()
        {
            if (this.textReader == null)
            {
                this.textReader = this.CreateTextReader();
            }

            return this.textReader;
        }

        private void SetTextReader(TextReader value)
        {
            if (this.textReader != null)
            {
                this.textReader.Dispose();
            }

            this.textReader = value;
        }

        #endregion

        #region Reset

        /// <summary>
        /// Resets the state of the extractor.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Unlike the lazy getter, this builds the replacement reader right away. A reset with
            // an empty cache therefore runs the Markdown extraction immediately, and the old
            // reader is disposed first.
            this.SetTextReader(this.CreateTextReader());
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (this.textReader != null)
            {
                this.textReader.Dispose();
                this.textReader = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Prepare text line

        /// <summary>
        /// Gets one text line from document.
        /// </summary>
        /// <returns>
        /// Returns the next line from the input stream, or null if all lines have been read.
        /// </returns>
        protected override string PrepareLine()
        {
            // The first call creates the reader, and with it the formatted text, on demand. After
            // the last line this returns null.
            string line = this.GetTextReader().ReadLine();
            return line;
        }

        #endregion

        #region Methods

        private TextReader CreateTextReader()
        {
            if (this.text == null)
            {
                this.text = this.ExtractMarkdown();
            }

            return new StringReader(this.text);
        }

        private string ExtractMarkdown()
        {
            StructuredFormatterHandler handler = new StructuredFormatterHandler(this.DocumentFormatter);
            // Rewinding to the start lets the extraction run again on the same stream after a
            // formatter change, even though an earlier pass left the position at the end.
            this.GetStream().Position = 0;
            MarkdownExtractor.Extract(this.GetStream(), handler);
            return handler.GetText();
        }

        #endregion

        #region Structured formatter handler

        private sealed partial class StructuredFormatterHandler : StructuredHandler
        {
            /// <summary>
            /// The formatter that creates one list formatter per list as lists open.
            /// </summary>
            private readonly DocumentFormatter format;
            private readonly ListFormatter listFormatter;
            private readonly TextFormatter textFormatter;
            /// <summary>
            /// Accumulates the whole output. GetText presumably returns it, but that member is not
            /// among the handler's members here, so this stays a guess.
            /// </summary>
            private readonly StringBuilder builder = new StringBuilder();
            private readonly Stack<ListFormatter> listFormatters = new Stack<ListFormatter>();
            /// <summary>
            /// Inline text of the paragraph or list item being read. AddText returns the item that
            /// replaces it, so each addition is stored back here.
            /// </summary>
            private TextItem currentParagraph;
            private StringBuilder currentListItem;
            /// <summary>
            /// Saved state of enclosing list items while a nested item is open. Each push has a
            /// matching pop when that nested item ends.
            /// </summary>
            private readonly Stack<StringBuilder> outerListItems = new Stack<StringBuilder>();
            private readonly Stack<TextItem> outerParagraphs = new Stack<TextItem>();

            public StructuredFormatterHandler(DocumentFormatter format)
            {
                this.format = format;
                this.listFormatter = format.CreateListFormatter();
                this.textFormatter = format.CreateTextFormatter();
            }

            protected override void OnEndElement()
            {
                // this[0] holds the properties of the element being closed. A list item's text is
                // its collected paragraphs if any exist, otherwise its own inline text. It is
                // formatted by the innermost list's formatter and written to the output.
                if (this[0] is ListItemProperties)
                {
                    string itemText = currentListItem.Length > 0
                            ? currentListItem.ToString()
                            : textFormatter.GetText(currentParagraph, DocumentPartOptions.Inline);
                    ListItem listItem = new ListItem(itemText, GetAlignment());
                    this.builder.Append(this.listFormatters.Peek().GetText(listItem));
                    // Restores the enclosing item after a nested one ends. For example, inside
                    // item A, starting item B saves A's state. Ending B appends B's formatted text
                    // to the output and then makes A current again.
                    currentListItem = outerListItems.Count > 0 ? outerListItems.Pop() : null;
                    currentParagraph = outerParagraphs.Count > 0 ? outerParagraphs.Pop() : null;
                }

                if (this[0] is ParagraphProperties)
                {
                    string text = textFormatter.GetText(currentParagraph);
                    // A paragraph inside a list item is collected into that item's text. Otherwise
                    // it goes straight to the output. The paragraph is then cleared.
                    if (currentListItem != null)
                    {
                        currentListItem.Append(text);
                    }
                    else
                    {
                        builder.Append(text);
                    }

                    currentParagraph = null;
                }

                if (this[0] is ListProperties)
                {
                    // Pops the innermost list's formatter and appends its closing text, so list
                    // open and close events must nest correctly.
                    builder.Append(this.listFormatters.Pop().CloseList());
                }
            }

            protected override void OnStartParagraph(ParagraphProperties properties)
            {
                currentParagraph = new TextItem(string.Empty);
            }

            protected override void OnStartListItem(ListItemProperties properties)
            {
                // Saves the outer item only when one is open. A top-level item starts with nothing
                // pushed, so its end pops nothing and restores null.
                if (currentListItem != null)
                {
                    outerListItems.Push(currentListItem);
                    outerParagraphs.Push(currentParagraph);
                }

                currentParagraph = new TextItem(string.Empty);
                currentListItem = new StringBuilder();
            }

            protected override void OnStartList(ListProperties properties)
            {
                this.listFormatters.Push(this.format.CreateListFormatter());
            }

            protected override void OnText(TextProperties properties, string text)
            {
                // Text directly inside a hyperlink keeps its link target. All other text is
                // appended to the current paragraph as it is.
                if (this[0] is HyperlinkProperties)
                {
                    currentParagraph = currentParagraph.AddText(text, (this[0] as HyperlinkProperties).Link);
                    return;
                }

                currentParagraph = currentParagraph.AddText(text);
            }
        }

        #endregion
    }
}
