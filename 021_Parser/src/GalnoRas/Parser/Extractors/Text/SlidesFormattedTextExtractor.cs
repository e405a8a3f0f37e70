using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Slides;

using GalnoRas.Parser.Formatters;
using GalnoRas.Parser.Formatters.Plain;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Extracts formatted text from slides documents such as POTX, PPT, PPTX, ODP.
    /// </summary>
    /// 
    /// <example>
    /// <h3>Opening and extracting formatted text from slides document</h3>
    /// <code language="csharp">
    /// // Create configuration to extract formatted text with Markup formatter
    /// MarkupDocumentFormatter documentFormatter = new MarkupDocumentFormatter();
    /// documentFormatter.CreateTextFormatter();
    /// documentFormatter.CreateImageFormatter();
    /// 
    /// // Opening a file and extracting formatted text from it
    /// using (var stream = new FileStream("Sample.pptx", FileMode.Open))
    /// using (SlidesFormattedTextExtractor extractor = new SlidesFormattedTextExtractor(stream, null))
    /// {
    ///     extractor.DocumentFormatter = documentFormatter;
    ///     var text = extractor.ExtractAll();
    /// }
    /// </code>
    /// </example>
    /// 
    public sealed class SlidesFormattedTextExtractor : SlidesTextExtractorBase, IPageTextExtractor, IHighlightExtractor, ITextExtractorWithFormatter
    {
        /// <summary>
        /// Created lazily by the DocumentFormatter getter, so it is never null when read through
        /// the property.
        /// </summary>
        private DocumentFormatter documentFormatter;
        /// <summary>
        /// Cached text formatter built from the current document formatter; cleared whenever the
        /// document formatter changes so the two always match.
        /// </summary>
        private TextFormatter textFormatter;
        /// <summary>
        /// Set once the trailing formatter text has been returned by ExtractTextLine, so it is
        /// emitted only once per pass; cleared by Reset.
        /// </summary>
        private bool isTextEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesFormattedTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">The input stream containing the contents of the file.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <exception cref="ArgumentNullException"><c>stream</c> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><c>stream</c> does not support reading.</exception>
        /// <exception cref="GalnoRasParserException">An error occurred reading the contents of the <c>stream</c>.</exception>
        public SlidesFormattedTextExtractor(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            isTextEnd = false;
        }

        /// <summary>
        /// Gets or sets an object that controls formatting of the extracted text.
        /// </summary>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                // Falls back to plain formatting when no formatter was set, so callers never get
                // null.
                if (documentFormatter == null)
                {
                    documentFormatter = new PlainDocumentFormatter();
                }
                return documentFormatter;
            }
            set
            {
                // Assigning null restores plain formatting rather than storing null.
                documentFormatter = value ?? new PlainDocumentFormatter();
                // The cached text formatter belongs to the old document formatter and must be
                // rebuilt from the new one.
                textFormatter = null;
                // Output already read was produced with the previous formatter, so reading
                // restarts from the first slide.
                Reset();
            }
        }

        private TextFormatter TextFormatter
        {
            get
            {
                if (textFormatter == null)
                {
                    // Built on first use from whichever document formatter is current at that
                    // time.
                    textFormatter = DocumentFormatter.CreateTextFormatter();
                }
                return textFormatter;
            }
            set
            {
                textFormatter = value;
            }
        }

        int IPageTextExtractor.PageCount
        {
            get { return SlideCount; }
        }

        string IPageTextExtractor.ExtractPage(int pageIndex)
        {
            return ExtractSlide(pageIndex);
        }

        /// <summary>
        /// Extracts highlights which match specified options.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <returns>A collection of strings which match options.</returns>
        /// <exception cref="ArgumentNullException"><c>highlightOptions</c> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The extractor is disposed.</exception>
        /// <exception cref="GalnoRasParserException">The file might be corrupted or in unsupported format.</exception>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            // Highlights are read from a fresh structured parse of the same stream, using the
            // media type, encoding and password this extractor was opened with.
            LoadOptions loadOptions = new LoadOptions(MediaType, Encoding, Password);
            IStructuredExtractor extractor = new Structured(GetDocumentStream(), loadOptions);
            // The formatter is passed along so that highlights are rendered in the same style as
            // the extracted text.
            return FormattedHighlightsUtil.ExtractHighlights(extractor, DocumentFormatter, highlightOptions);
        }

        internal override TextReader ReadSlide(int slideIndex)
        {
            // The licence check can refuse slide indexes beyond what the current licence allows;
            // this is reported as a parser error, not as an out-of-range index.
            if (!LicenseVerifier.IsValidPageIndex(GetDocumentStream(), slideIndex))
            {
                throw new GalnoRasParserException(NoPptSupport.NoSlidesSupportMessage);
            }

            try
            {
                ISlide slide = SlidesAccessProvider.GetPresentationSlide(slideIndex);
                // The reader wraps an empty memory stream that is filled below; the reader is
                // returned to the caller, so the stream stays open.
                TextReader reader = new StreamReader(new MemoryStream());
                Stream ms = ((StreamReader)reader).BaseStream;
                var sb = new StringBuilder();
                // Top-level call: no width limit and no list context; nested text frames and
                // tables receive their own part options.
                AppendText(sb, slide.Shapes, DocumentPartOptions.Empty);
                // The second argument keeps the memory stream open after the writer is disposed,
                // because the returned reader still needs it.
                using (var writer = new TextWriterWithoutEmptyEnding(ms, true))
                {
                    writer.Write(sb.ToString());
                }
                // Rewinds the stream so that the reader starts at the text that was just written.
                ms.Seek(0, SeekOrigin.Begin);
                return reader;
            }
            catch (OOXMLException ex)
            {
                // Slides parsing errors are rethrown as GalnoRasParserException so callers handle
                // a single exception type; only the message is kept.
                throw new GalnoRasParserException(ex.Message);
            }
            catch (PptException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        protected override string ExtractText()
        {
            CheckDisposed();
            StringBuilder sb = new StringBuilder();
            // Joins lines with a newline between them and adds none after the last one. This
            // override has no character cap, unlike the base implementation.
            for (string s = PrepareLine(); s != null; s = PrepareLine())
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }
                sb.Append(s);
            }
            // Without a valid licence, the formatter's end-of-text output for Eol is added after
            // the content.
            if (!LicenseVerifier.VerifyLicense())
            {
                sb.AppendLine(TextFormatter.GetText(Eol).Trim());
            }
            return sb.ToString();
        }

        protected override string ExtractTextLine()
        {
            string result = PrepareLine();
            // The end-of-text output is returned only after the real lines run out and only when
            // unlicensed. The next call returns null.
            if (result == null && !LicenseVerifier.VerifyLicense())
            {
                if (!isTextEnd)
                {
                    result = TextFormatter.GetText(Eol).Trim();
                }
                else
                {
                    result = null;
                }
                isTextEnd = true;
            }
            return result;
        }

        /// <summary>
        /// Maps the slide bullet kind to a list style while keeping the paragraph depth. Any other
        /// bullet kind yields null options.
        /// </summary>
        private static ListItemOptions GetListItemOptions(IParagraphFormatEffectiveData format)
        {
            switch (format.Bullet.Type)
            {
                case BulletType.Numbered:
                    return new ListItemOptions(ListItemStyle.Numbers, format.Depth);
                case BulletType.Symbol:
                case BulletType.Picture:
                    return new ListItemOptions(ListItemStyle.Bullets, format.Depth);
            }
            return null;
        }

        private static string PrepareText(string text)
        {
            if (text != null)
            {
                // Replaces the two-character sequence backslash-n, not a real line feed, with the
                // platform newline. Null text becomes empty, so the paragraph is skipped.
                return text.Replace(@"\n", Environment.NewLine);
            }
            return string.Empty;
        }

        private void AppendText(StringBuilder sb, IShapeCollection shapes, DocumentPartOptions partOptions)
        {
            // Null shape collections are allowed and produce no output.
            if (shapes == null)
            {
                return;
            }
            for (int i = 0; i < shapes.Count; i++)
            {
                // Only auto shapes, tables and groups contribute text; other shape kinds are
                // skipped silently.
                if (shapes[i] is AutoShape)
                {
                    // Each auto shape's text frame starts with empty part options instead of
                    // inheriting those of an enclosing group.
                    AppendText(sb, (shapes[i] as AutoShape).TextFrame, DocumentPartOptions.Empty);
                }
                else if (shapes[i] is Table)
                {
                    // Top-level tables get no maximum width (null).
                    AppendText(sb, shapes[i] as Table, null);
                }
                else if (shapes[i] is GroupShape)
                {
                    // Groups are walked recursively and keep the caller's part options.
                    AppendText(sb, (shapes[i] as GroupShape).Shapes, partOptions);
                }
            }
        }

        private void AppendText(StringBuilder sb, ITextFrame textFrame, DocumentPartOptions partOptions)
        {
            if (textFrame == null)
            {
                return;
            }

            // A new list formatter is created per text frame, so an open list never carries over
            // from one frame to another.
            ListFormatter listFormatter = DocumentFormatter.CreateListFormatter();

            for (int i = 0; i < textFrame.Paragraphs.Count; i++)
            {
                IParagraph paragraph = textFrame.Paragraphs[i];
                string text = PrepareText(paragraph.Text);
                // Empty paragraphs produce nothing and do not close an open list, so a blank line
                // inside a list keeps the list continuous.
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }

                IParagraphFormatEffectiveData format = paragraph.CreateParagraphFormatEffective();
                // A paragraph without bullets ends any list in progress before its own text is
                // written; otherwise it would be rendered inside the list.
                if (format == null || format.Bullet.Type == BulletType.None)
                {
                    if (!listFormatter.IsEmpty)
                    {
                        sb.Append(listFormatter.CloseList());
                    }
                    sb.Append(TextFormatter.GetText(text, partOptions));
                    continue;
                }

                ListItemOptions listItemOptions = GetListItemOptions(format);
                // List item text is wrapped to the width left for the item at its style and depth
                // within the enclosing part's width.
                int? itemMaxWidth = listFormatter.GetItemMaxWidth(listItemOptions, partOptions);
                // List items are formatted with their own computed width and the fourth flag set
                // to true, instead of the enclosing part options.
                DocumentPartOptions listItemPartOptions = new DocumentPartOptions(itemMaxWidth, null, null, true);
                string listItemText = TextFormatter.GetText(text, listItemPartOptions);
                ListItem item = new ListItem(listItemText, listItemOptions);
                sb.Append(listFormatter.GetText(item, partOptions));
            }

            // Closes a list that runs to the end of the frame, so no list is left open between
            // frames.
            if (!listFormatter.IsEmpty)
            {
                sb.Append(listFormatter.CloseList());
            }
        }

        private void AppendText(StringBuilder sb, Table table, int? columnMaxWidth)
        {
            if (table == null)
            {
                return;
            }

            // A new table formatter is created per table, so column widths never leak from one
            // table to another.
            TableFormatter tableFormatter = DocumentFormatter.CreateTableFormatter();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                // Slide column widths are divided by 10 and truncated to give formatter widths;
                // for example, a width of 725 becomes 72.
                tableFormatter.ColumnWidthCollection[i] = (int)(table.Columns[i].Width / 10);
            }

            int rowIndex = 0;

            foreach (IRow row in table.Rows)
            {
                TableRow tableRow = new TableRow(rowIndex);
                int columnIndex = 0;
                // Cells are read for every column of every row, so each row is assumed to have at
                // least as many cells as the table has columns.
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    ICell cell = row[i];
                    StringBuilder sbc = new StringBuilder();
                    // Cell text is limited to its column's scaled width; the fourth flag is false
                    // here, unlike for list items.
                    DocumentPartOptions partOptions = new DocumentPartOptions(tableFormatter.ColumnWidthCollection[i], null, null, false);
                    AppendText(sbc, cell.TextFrame, partOptions);
                    tableRow.Add(new TableCell(
                        rowIndex,
                        columnIndex++,
                        sbc.ToString().TrimEnd(),
                        TableCellBorders.Empty));
                }
                // The whole row is limited by the width the caller passed, which is null for
                // top-level tables.
                DocumentPartOptions tablePartOptions = new DocumentPartOptions(columnMaxWidth);
                sb.Append(tableFormatter.GetText(tableRow, tablePartOptions));
                rowIndex++;
            }

            // Called once after all rows; a table with no rows still gets its closing text.
            sb.Append(tableFormatter.CloseTable());
        }

        public override void Reset()
        {
            base.Reset();
            // Clears the end-of-text flag so that the next line-by-line pass can emit the trailing
            // output again.
            this.isTextEnd = false;
        }

        #region Nested type: Structured

        /// <remarks>An implementation of <see cref="IStructuredExtractor"/>.</remarks>
        private sealed class Structured : IStructuredExtractor
        {
            private readonly Stream stream;
            private readonly LoadOptions loadOptions;

            /// <summary>
            /// Initializes a new instance of the <see cref="Structured"/> class.
            /// </summary>
            /// <param name="stream">The input stream containing the contents of the file.</param>
            /// <param name="loadOptions">The load options.</param>
            public Structured(Stream stream, LoadOptions loadOptions)
            {
                this.stream = stream;
                this.loadOptions = loadOptions;
            }

            /// <summary>
            /// Extracts words from the file.
            /// </summary>
            /// <param name="handler">The words handler.</param>
            /// <exception cref="ObjectDisposedException">The object is disposed.</exception>
            /// <exception cref="GalnoRasParserException">The file could not be parsed.</exception>
            public void ExtractStructured(StructuredHandler handler)
            {
                // Every call parses the stream from scratch; this class holds no parsed state.
                StructuredParser.Parse(stream, handler, loadOptions);
            }
        }

        #endregion
    }
}
