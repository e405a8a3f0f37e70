/*
 * Turns a Markdown stream into formatted text and hands it out line by line. Convert rewinds the
 * stream and runs MarkdownConverter into a fresh FormattingHandler built on the current
 * DocumentFormatter. The text that handler assembles is cached in result. CreateReader and Reset
 * open a StringReader over that cached string, and setting DocumentFormatter converts again with
 * the new formatter.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using GalnoRas.Parser.Options;
using GalnoRas.Parser.Legacy.Formatters;
using GalnoRas.Parser.Legacy.Formatters.Plain;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Provides methods to read Markdown format files, with formatted text support.
    /// </summary>
    [Obsolete( "This class is obsolete and will be available till January 2020 (v20.1)" )]
    public sealed partial class MarkdownFormattedTextExtractor : TextExtractor, ITextExtractorWithFormatter
    {
        private DocumentFormatter formatter;
        private TextReader reader;
        /// <summary>
        /// Cached converted text; null until the first CreateReader call or a formatter assignment.
        /// </summary>
        private string result;

        /// <summary>
        /// Gets or sets the document formatter.
        /// </summary>
        /// <value>
        /// The document formatter.
        /// </value>
        /// <remarks>Default document formatter is set to <see cref="PlainDocumentFormatter" />.</remarks>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                if (formatter == null)
                    formatter = new PlainDocumentFormatter();

                return formatter;
            }

            set
            {
                // The formatter is stored before Reset, so any conversion Reset itself starts
                // already uses the new one.
                formatter = value ?? new PlainDocumentFormatter();
                Reset();
                result = Convert();
            }
        }

        private TextReader GetReader()
        {
            if (reader == null)
                reader = CreateReader();

            return reader;
        }

        private void SetReader(TextReader value)
        {
            if (reader != null)
                reader.Dispose();

            reader = value;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Opens a new reader straight away over the cached text instead of leaving it null;
            // SetReader disposes the old one.
            SetReader( CreateReader() );
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Extracts and handles the specified line of the textual content of the document.
        /// </summary>
        /// <returns>The extracted line of the document content.</returns>
        protected override string PrepareLine()
        {
            // Returns null once the cached text is exhausted.
            string line = GetReader().ReadLine();

            return line;
        }

        private TextReader CreateReader()
        {
            // Conversion happens only while result is null; each reader gets its own StringReader
            // over the same cached string.
            if (result == null)
                result = Convert();

            return new StringReader( result );
        }

        private string Convert()
        {
            // A new handler per call, so no text or list state carries over between conversions.
            MarkdownFormattedTextExtractor.FormattingHandler handler = new MarkdownFormattedTextExtractor.FormattingHandler( DocumentFormatter );
            // The stream is rewound because an earlier conversion may have read it to the end;
            // setting Position needs a seekable stream.
            this.GetStream().Position = 0;
            MarkdownConverter.Convert( this.GetStream(), handler );
            return handler.GetText();
        }

        private sealed partial class FormattingHandler : StructuredHandler
        {
            private readonly DocumentFormatter formatter;
            private readonly ListFormatter listFormatter;
            private readonly TextFormatter textFormatter;
            private readonly StringBuilder result;
            /// <summary>
            /// One ListFormatter per open list, pushed at list start and popped at list end, so a
            /// nested list has its own formatter.
            /// </summary>
            private readonly Stack<ListFormatter> lists;
            /// <summary>
            /// Text of the paragraph or list item being read; only those two starts create it, so
            /// text must arrive inside one of them.
            /// </summary>
            private TextItem textItem;
            /// <summary>
            /// Formatted paragraphs of the current list item; null outside any list item, which
            /// sends paragraphs straight to result.
            /// </summary>
            private StringBuilder innerText;
            /// <summary>
            /// Saved state of enclosing list items while a nested item is open.
            /// </summary>
            private readonly Stack<StringBuilder> outerInnerTexts = new Stack<StringBuilder>();
            private readonly Stack<TextItem> outerTextItems = new Stack<TextItem>();

            public FormattingHandler(DocumentFormatter formatter)
            {
                result = new StringBuilder();
                lists = new Stack<ListFormatter>();
                this.formatter = formatter;
                this.listFormatter = formatter.CreateListFormatter();
                this.textFormatter = formatter.CreateTextFormatter();
            }

            protected override void OnEndElement()
            {
                // Example: a list with one item holding paragraph "a". The paragraph end appends
                // its formatted text to innerText, so the item end uses innerText instead of the
                // empty textItem. It formats that through the top list formatter and restores the
                // enclosing state, null here; the list end then appends CloseList.
                if (this[0] is ListItemProperties)
                {
                    string text = innerText.Length > 0 ? innerText.ToString() : textFormatter.GetText( textItem, DocumentPartOptions.Inline );
                    ListItem listItem = new ListItem( text, GetIdentifier() );
                    result.Append( lists.Peek().GetText( listItem ) );
                    innerText = outerInnerTexts.Count > 0 ? outerInnerTexts.Pop() : null;
                    textItem = outerTextItems.Count > 0 ? outerTextItems.Pop() : null;
                }

                if (this[0] is ParagraphProperties)
                {
                    // A paragraph inside a list item goes to that item's innerText; elsewhere it
                    // goes straight to the output.
                    string paragraphText = textFormatter.GetText( textItem );

                    if (innerText != null)
                        innerText.Append( paragraphText );
                    else
                        result.Append( paragraphText );

                    textItem = null;
                }

                if (this[0] is ListProperties)
                    result.Append( lists.Pop().CloseList() );
            }

            protected override void OnStartParagraph(ParagraphProperties properties)
            {
                textItem = new TextItem( string.Empty );
            }

            protected override void OnStartListItem(ListItemProperties properties)
            {
                // State is pushed only when already inside a list item, so OnEndElement can
                // restore it after the nested item ends.
                if (innerText != null)
                {
                    outerInnerTexts.Push( innerText );
                    outerTextItems.Push( textItem );
                }

                textItem = new TextItem( string.Empty );
                innerText = new StringBuilder();
            }

            protected override void OnStartList(ListProperties properties)
            {
                lists.Push(formatter.CreateListFormatter());
            }

            protected override void OnText(TextProperties properties, string text)
            {
                // Text inside a hyperlink is added together with its link target.
                if (this[0] is HyperlinkProperties)
                {
                    textItem = textItem.AddText(text, (this[0] as HyperlinkProperties).Link);
                    return;
                }

                textItem = textItem.AddText(text);
            }
        }
    }
}
