/*
 * Turns a presentation into formatted text: each slide's shapes are walked, text frames become
 * plain paragraphs or list items and tables become formatted rows, with group shapes searched
 * recursively. ExtractSlide_ renders one slide into an in-memory reader, and the base class's
 * PrepareLine reads those readers line by line across slides to feed ExtractText and
 * ExtractTextLine. Every list, table and text formatter comes from the DocumentFormatter property,
 * which falls back to a plain formatter; the text formatter is cached from it and rebuilt when the
 * document formatter changes. Without a licence, a notice from the string resources is added after
 * the text, and isEof makes line-by-line reading return it only once per pass until Reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Slides;
using BulletType = Aspose.Slides.BulletType;
using DocumentFormatter = GalnoRas.Parser.Legacy.Formatters.DocumentFormatter;
using DocumentPartOptions = GalnoRas.Parser.Legacy.Formatters.DocumentPartOptions;
using ListFormatter = GalnoRas.Parser.Legacy.Formatters.ListFormatter;
using ListItem = GalnoRas.Parser.Legacy.Formatters.ListItem;
using ListItemOptions = GalnoRas.Parser.Legacy.Formatters.ListItemOptions;
using ListItemStyle = GalnoRas.Parser.Legacy.Formatters.ListItemStyle;
using TableCell = GalnoRas.Parser.Legacy.Formatters.TableCell;
using TableCellBorders = GalnoRas.Parser.Legacy.Formatters.TableCellBorders;
using TableFormatter = GalnoRas.Parser.Legacy.Formatters.TableFormatter;
using TableRow = GalnoRas.Parser.Legacy.Formatters.TableRow;
using TextFormatter = GalnoRas.Parser.Legacy.Formatters.TextFormatter;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Presentation hybrid formatted text extractor.
    /// </summary>
    /// <remarks>
    /// This extractor extracts presentation hybrid formatted text.
    /// This includes text from plain text frames along with tables.
    /// Extract mode is not supported for this extractor. Just call <see cref="ITextExtractor.Extract"/> or similar method.
    /// Additionally there is <see cref="IPageTextExtractor"/> interface implementation with <see cref="SlideCount"/> property and
    /// <see cref="ExtractSlide"/> method for extracting text by slide index.
    /// Plain document formatter used by default for formatting. Formatter could be changed.
    /// Extractor provides <see cref="ExtractHighlights"/> method implementation from <see cref="IHighlightExtractor"/> interface that allows providing a list of highlights as groups of x=>y sentences within x amount of words.
    /// </remarks>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class SlidesFormattedTextExtractor : SlidesTextExtractorBase, IHighlightExtractor, IPageTextExtractor, ITextExtractorWithFormatter
    {
        /// <summary>
        /// Null until first read or set; the DocumentFormatter getter then supplies a plain
        /// formatter, so code reads the property, not this field.
        /// </summary>
        private DocumentFormatter documentFormatter;
        /// <summary>
        /// Cached formatter built from DocumentFormatter; it is cleared when the document formatter
        /// is replaced so it is never stale.
        /// </summary>
        private TextFormatter textFormatter;
        /// <summary>
        /// Becomes true once ExtractTextLine has handed out the unlicensed notice after the last
        /// line, so later calls return null; only Reset clears it.
        /// </summary>
        private bool isEof;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesFormattedTextExtractor"/> class for a presentation provided by a stream.
        /// </summary>
        /// <param name="stream">The stream to a presentation file.</param>
        /// <param name="loadOptions">The load options.</param>
        public SlidesFormattedTextExtractor(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            // Seeds the usage entry that ExtractHighlights counts against, copying the value
            // stored under another usage key.
            GetUsageData()[StringResources.Get(-1213572430)] = GetUsageData()[StringResources.Get(-1213572534)];
            isEof = false;
        }

        public DocumentFormatter DocumentFormatter
        {
            get
            {
                if (documentFormatter == null)
                {
                    documentFormatter = new Formatters.Plain.PlainDocumentFormatter();
                }
                return documentFormatter;
            }
            set
            {
                documentFormatter = value ?? new Formatters.Plain.PlainDocumentFormatter();
                // Clearing the cached text formatter makes its getter rebuild it from the new
                // document formatter; Reset then drops the current slide reader, built with the
                // old formatting, and restarts reading from the first slide.
                TextFormatter = null;
                Reset();
            }
        }

        int IPageTextExtractor.PageCount
        {
            // SlideCount is the slide iterator's last index plus one.
            get { return SlideCount; }
        }

        private TextFormatter TextFormatter
        {
            get
            {
                if (textFormatter == null)
                {
                    textFormatter = DocumentFormatter.CreateTextFormatter();
                }
                return textFormatter;
            }
            set { textFormatter = value; }
        }

        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            // Counts one use of this component before extracting.
            GetUsageData().AddComponent(StringResources.Get(-1213572430), 1);

            // Create new load options
            var loadOptions = new LoadOptions(MediaType, Encoding, Password);

            // Extract highlights
            return HighlightExtractor.ExtractHighlights(new SlidesStructuredTextExtractor(GetSourceStream(), loadOptions), DocumentFormatter, highlightOptions);
        }

        /// <summary>
        /// Resets the extractor. 
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Allows the unlicensed notice to be returned again on the next line-by-line pass.
            isEof = false;
        }

        string IPageTextExtractor.ExtractPage(int pageIndex)
        {
            return ExtractSlide(pageIndex);
        }

        internal override TextReader ExtractSlide_(int slideIndex)
        {
            // Check slide index
            if (!SlidesHelper.ValidateSlideIndex(GetSourceStream(), slideIndex))
            {
                // An index rejected by SlidesHelper fails here before the presentation is touched.
                throw new GalnoRasParserException(StringResources.Get(-1213571911));
            }

            try
            {
                // Get slide by index
                var slide = GetPresentation().GetSlide(slideIndex);

                // Read text to a string
                var reader = new StreamReader(new MemoryStream());
                // The reader is created first so it wraps the same memory stream the writer fills
                // below.
                var stream = reader.BaseStream;
                var stringBuilder = new StringBuilder();
                // The whole slide is rendered into memory before anything is written, so the
                // returned reader already holds the complete slide text.
                ExtractShapes(stringBuilder, slide.Shapes, DocumentPartOptions.Empty);

                // Write document text to a stream
                using (var streamWriter = new TextStreamWriter(stream, true))
                {
                    streamWriter.Write(stringBuilder.ToString());
                }
                // Rewinds so the reader starts at the written text; left at the end, the first
                // ReadLine would return null and the slide would look empty.
                stream.Seek(0, SeekOrigin.Begin);

                // Return stream
                return reader;
            }
            catch (OOXMLException exception)
            {
                // Library load errors are rethrown as the parser's own exception type, keeping
                // only the message.
                throw new GalnoRasParserException(exception.Message);
            }
            catch (PptException exception)
            {
                throw new GalnoRasParserException(exception.Message);
            }
        }

        protected override string ExtractText()
        {
            // Fails early on a disposed extractor before PrepareLine touches the readers.
            CheckDisposed();

            var stringBuilder = new StringBuilder();
            // PrepareLine continues from the current reader and slide, so this returns only the
            // lines not yet consumed by earlier line reads.
            for (var line = PrepareLine(); line != null; line = PrepareLine())
            {
                // A separator goes only between lines: lines "A" and "B" give "A", a newline and
                // "B", with no trailing newline.
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.AppendLine();
                }
                stringBuilder.Append(line);
            }

            if (!SlidesHelper.IsLicensed())
            {
                // The notice goes through the current text formatter, is trimmed, and is appended
                // with a newline after it.
                stringBuilder.AppendLine(TextFormatter.GetText(new[] { StringResources.Get(-1213578062) }).Trim());
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the next line across all slides; after the last one an unlicensed extractor
        /// yields the notice once, then null. For one slide with line "A": "A", notice, null, null.
        /// When licensed: "A", null.
        /// </summary>
        protected override string ExtractTextLine()
        {
            var line = PrepareLine();
            if (line == null)
            {
                if (!SlidesHelper.IsLicensed())
                {
                    line = isEof ? null : TextFormatter.GetText(new[] { StringResources.Get(-1213578062) }).Trim();
                    isEof = true;
                }
            }
            return line;
        }

        /// <summary>
        /// Maps the effective bullet type to a list style, keeping the paragraph depth as the
        /// level: Numbered gives numbers, Symbol and Picture give bullets, and any other type gives
        /// null.
        /// </summary>
        private static ListItemOptions ExtractLst(IParagraphFormatEffectiveData paragraphFormat)
        {
            switch (paragraphFormat.Bullet.Type)
            {
                case BulletType.Numbered:
                    return new ListItemOptions(ListItemStyle.Numbers, paragraphFormat.Depth);
                case BulletType.Symbol:
                case BulletType.Picture:
                    return new ListItemOptions(ListItemStyle.Bullets, paragraphFormat.Depth);
            }
            return null;
        }

        /// <summary>
        /// A null paragraph text becomes empty, which makes ExtractTextFrame skip it; otherwise the
        /// resource-defined separator is replaced with Environment.NewLine.
        /// </summary>
        private static string PrepareText(string text)
        {
            // Check text
            if (text != null)
            {
                // Prepare text before processing
                return text.Replace(StringResources.Get(-1213581372), Environment.NewLine);
            }
            return string.Empty;
        }

        /// <summary>
        /// Shapes are handled in collection order, and any type that is not an AutoShape, a Table
        /// or a GroupShape adds nothing. Text frames are given empty part options and tables no
        /// maximum width.
        /// </summary>
        private void ExtractShapes(StringBuilder stringBuilder, IShapeCollection shapes, DocumentPartOptions partOptions)
        {
            // Check shapes object
            if (shapes == null)
            {
                return;
            }

            // Traverse all shapes
            for (var shapeIndex = 0; shapeIndex < shapes.Count; shapeIndex++)
            {
                if (shapes[shapeIndex] is Aspose.Slides.AutoShape)
                {
                    ExtractTextFrame(stringBuilder, (shapes[shapeIndex] as Aspose.Slides.AutoShape).TextFrame, DocumentPartOptions.Empty);
                }
                else if (shapes[shapeIndex] is Aspose.Slides.Table)
                {
                    // Extract table
                    ExtractTable(stringBuilder, shapes[shapeIndex] as Aspose.Slides.Table, null);
                }
                else if (shapes[shapeIndex] is Aspose.Slides.GroupShape)
                {
                    // Group members are rendered in place, as if they were shapes on the slide
                    // itself.
                    ExtractShapes(stringBuilder, (shapes[shapeIndex] as Aspose.Slides.GroupShape).Shapes, partOptions);
                }
            }
        }

        /// <summary>
        /// One list formatter serves the whole frame, so consecutive bulleted paragraphs form one
        /// list. Empty paragraphs are skipped without closing the list, so bullets split by a blank
        /// paragraph still continue that list.
        /// </summary>
        private void ExtractTextFrame(StringBuilder stringBuilder, ITextFrame textFrame, DocumentPartOptions partOptions)
        {
            // Check text frame object
            if (textFrame == null)
            {
                return;
            }

            // Create list formatter
            var listFormatter = DocumentFormatter.CreateListFormatter();

            // Traverse all paragraphs
            for (var paragraphsIndex = 0; paragraphsIndex < textFrame.Paragraphs.Count; paragraphsIndex++)
            {
                // Get paragraph
                var paragraph = textFrame.Paragraphs[paragraphsIndex];

                // Prepare paragraph text
                var paragraphText = PrepareText(paragraph.Text);

                // Check text
                if (!string.IsNullOrEmpty(paragraphText))
                {
                    // The effective format includes bullet settings inherited from the layout and
                    // master, not only those set on the paragraph.
                    var paragraphFormat = paragraph.CreateParagraphFormatEffective();

                    if (paragraphFormat == null || paragraphFormat.Bullet.Type == BulletType.None)
                    {
                        // Check list formatter
                        if (!listFormatter.IsEmpty)
                        {
                            // An open list is closed before plain text so the paragraph is not
                            // formatted as part of it.
                            stringBuilder.Append(listFormatter.CloseList());
                        }

                        // Format text
                        stringBuilder.Append(TextFormatter.GetText(paragraphText, partOptions));
                    }
                    else
                    {
                        // Get list format
                        var listOptions = ExtractLst(paragraphFormat);

                        // Create document part options
                        var partOptions2 = new DocumentPartOptions(listFormatter.GetItemMaxWidth(listOptions, partOptions), null, null, true);

                        // Create list item
                        var listItem = new ListItem(TextFormatter.GetText(paragraphText, partOptions2), listOptions);

                        // Format list item
                        stringBuilder.Append(listFormatter.GetText(listItem, partOptions));
                    }
                }
            }

            // Check list formatter
            if (!listFormatter.IsEmpty)
            {
                // Closes a list still open at the end so it does not carry into the next frame or
                // table cell.
                stringBuilder.Append(listFormatter.CloseList());
            }
        }

        /// <summary>
        /// Each row gets one cell per column, every cell is rendered by ExtractTextFrame at its
        /// column width, and the table is closed after the last row.
        /// </summary>
        private void ExtractTable(StringBuilder stringBuilder, Aspose.Slides.Table table, int? maxWidth)
        {
            // Check table object
            if (table == null)
            {
                return;
            }

            // Create table formatter
            var tableFormatter = DocumentFormatter.CreateTableFormatter();

            // Define column width
            for (var columnIndex = 0; columnIndex < table.Columns.Count; columnIndex++)
            {
                // The width is truncated to an integer and then divided by ten with integer
                // division: 125.7 gives 125, then 12.
                tableFormatter.ColumnWidthCollection[columnIndex] = (int)table.Columns[columnIndex].Width / 10;
            }

            // Extract table data
            var rowIndexNext = 0;
            // Rows are enumerated, so the row index is counted by hand in rowIndexNext.
            foreach (var row in table.Rows)
            {
                // Create table row
                var tableRow = new TableRow(rowIndexNext);

                // Traverse all row cells
                var columnIndexNext = 0;
                // Looping to the column count gives every row the same number of cells.
                for (var cellIndex = 0; cellIndex < table.Columns.Count; cellIndex++)
                {
                    var cell = row[cellIndex];

                    // Format cell content
                    var stringBuilderCell = new StringBuilder();
                    var partOptions = new DocumentPartOptions(tableFormatter.ColumnWidthCollection[cellIndex], null, null, false);
                    // Cell text is rendered into its own builder at the column width and trimmed
                    // at the end before it becomes a cell.
                    ExtractTextFrame(stringBuilderCell, cell.TextFrame, partOptions);

                    // Add table cell
                    tableRow.Add(new TableCell(rowIndexNext, columnIndexNext++, stringBuilderCell.ToString().TrimEnd(), TableCellBorders.Empty));
                } // for columnIndex

                // From ExtractShapes the maximum width is null, so a row's width is limited only
                // by its column widths.
                var partOptionsTable = new DocumentPartOptions(maxWidth);

                // Format table row
                stringBuilder.Append(tableFormatter.GetText(tableRow, partOptionsTable));

                // Advanced after the row is formatted so cells and rows share the same index.
                rowIndexNext++;
            } // for rowIndex

            // Close table
            stringBuilder.Append(tableFormatter.CloseTable());
        }

        /// <summary>
        /// Adapts a stream and load options to IStructuredExtractor for highlight extraction; every
        /// ExtractStructured call passes them, with the handler, to StructuredTextExtractor.
        /// </summary>
        private sealed class SlidesStructuredTextExtractor : IStructuredExtractor
        {
            private readonly Stream inputStream;
            private readonly LoadOptions loadOptions;

            public SlidesStructuredTextExtractor(Stream stream, LoadOptions options)
            {
                inputStream = stream;
                loadOptions = options;
            }

            public void ExtractStructured(StructuredHandler handler)
            {
                StructuredTextExtractor.ExtractStructured(inputStream, handler, loadOptions);
            }
        }
    }
}
