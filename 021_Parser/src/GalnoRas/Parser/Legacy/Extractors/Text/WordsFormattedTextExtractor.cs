using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Parser.Legacy.Diagnostics;
using GalnoRas.Parser.Legacy.Formatters;
using GalnoRas.Parser.Legacy.Formatters.Plain;
using ZenbeMex;
using IncorrectPasswordException = ZenbeMex.IncorrectPasswordException;
using UnsupportedFileFormatException = ZenbeMex.UnsupportedFileFormatException;

#pragma warning disable 1591

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Text extractor for documents that are supported by ZenbeMex library.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class WordsFormattedTextExtractor : TextExtractor, IPageTextExtractor, IHighlightExtractor,
                                                      ITextExtractorWithFormatter
    {
        private readonly WordsProcessor wordsProcessor;
        private DocumentFormatter documentFormatter;
        private TextFormatter textFormatter;
        private TextReader textReader;
        private bool endOfPageProcessed;
        private int startIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsFormattedTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">The stream containing document data to parse.</param>
        /// <param name="loadOptions">Document loading options. May be <c>null</c>.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="stream"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="GalnoRasParserException">
        /// <paramref name="stream"/> does not represent supported format or it is corrupted.
        /// </exception>
        public WordsFormattedTextExtractor(Stream stream, LoadOptions loadOptions) : base(stream, loadOptions)
        {
            // Formatter and page extraction copy whatever value the base constructor set for plain
            // text extraction.
            ProcessingInformation[ProcessingInformation.TextExtractionWithFormatter] = 
                ProcessingInformation[ProcessingInformation.TextExtraction];
            ProcessingInformation[ProcessingInformation.TextExtractionFromPage] = 
                ProcessingInformation[ProcessingInformation.TextExtraction];

            endOfPageProcessed = false;
            // This runs after the base constructor, so the stream has already passed the format
            // check and been rewound.
            wordsProcessor = new WordsProcessor(stream, loadOptions, this);
        }

        internal WordsFormattedTextExtractor(Stream stream, LoadOptions loadOptions, int position) : this(stream, loadOptions)
        {
            // startIndex is an offset passed to page extraction. Reset sets it back to 0, so
            // changing DocumentFormatter discards this starting position.
            startIndex = position;
        }

        /// <summary>
        /// Gets or sets document formatter used by methods extracting text from documents.
        /// </summary>
        /// <value>
        /// The document formatter.
        /// The default document formatter is the instance of <see cref="PlainDocumentFormatter"/> class
        /// so this property will never be <c>null</c>.
        /// </value>
        /// <remarks>
        /// When changed, resets the extractor internal state, so new text will be extracted from it from the start.
        /// </remarks>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                // Created lazily so the getter never returns null.
                if (documentFormatter == null)
                    documentFormatter = new PlainDocumentFormatter();
                return documentFormatter;
            }
            set
            {
                // A null value is replaced with the plain formatter. The cached extractors, the
                // text formatter and the reader are all dropped so the next read uses the new
                // formatter from the start.
                documentFormatter = value == null ? new PlainDocumentFormatter() : value;
                wordsProcessor.ResetExtractors();
                SetTextFormatter(null);
                Reset();
            }
        }

        /// <summary>
        /// Gets the number of pages in the document.
        /// </summary>
        public int PageCount
        {
            get { return wordsProcessor.GetPageCount(); }
        }

        internal int StartIndex
        {
            get { return startIndex; }
        }

        private TextFormatter GetTextFormatter()
        {
            if (textFormatter == null)
                textFormatter = DocumentFormatter.CreateTextFormatter();
            return textFormatter;
        }

        private void SetTextFormatter(TextFormatter value)
        {
            textFormatter = value;
        }

        private TextReader GetTextReader()
        {
            if (textReader == null)
                textReader = CreateTextReader();
            return textReader;
        }

        private void SetTextReader(TextReader value)
        {
            // The old reader is disposed before it is replaced. Reset passes null, so the reader
            // is rebuilt lazily on the next line request.
            if (textReader != null)
                textReader.Dispose();
            textReader = value;
        }

        /// <summary>
        /// Extracts text from specified page of the document.
        /// </summary>
        /// <param name="pageIndex">The page index, starting from 0.</param>
        /// <returns>Text of the page.</returns>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PageNotFoundException">Page does not exist.</exception>
        public string ExtractPage(int pageIndex)
        {
            // Usage is recorded before the index is validated, so an out-of-range call still
            // counts.
            ProcessingInformation.AddModification(ProcessingInformation.TextExtractionFromPage, 1);

            // Each page uses its own reader, disposed after reading. The line-by-line reader state
            // is not touched, although startIndex still advances inside CreateTextReader.
            using (TextReader reader = CreateTextReader(pageIndex))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Resets the extractor internal state allowing to extract text from it from the start.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            endOfPageProcessed = false;
            // Reset also discards the starting offset given to the internal constructor.
            this.startIndex = 0;
            SetTextReader(null);
        }

        /// <summary>
        /// Extracts highlighted word and phrases from document.
        /// </summary>
        /// <param name="highlightOptions">Options for extracting highlights.</param>
        /// <returns>Highlighted word and phrases from document.</returns>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            ProcessingInformation.AddModification(ProcessingInformation.TextExtractionWithFormatter, 1);

            // A fresh LoadOptions carries only media type, encoding and password. The notification
            // receiver is not passed on, so the wrapper parses independently of this extractor's
            // reader.
            LoadOptions loadOptions = new LoadOptions(MediaType, Encoding, Password);
            return Helper.ExtractHighlights(new HighlightsExtractorWrapper(Stream, loadOptions), DocumentFormatter, highlightOptions);
        }

        protected override string ExtractText()
        {
            CheckDisposed();

            StringBuilder builder = new StringBuilder();
            // This overrides the base loop, so the 1600-character limit does not apply here.
            // Unlicensed output instead gets one extra line afterwards.
            for (string textLine = PrepareLine(); textLine != null; textLine = PrepareLine())
            {
                if (builder.Length > 0)
                    builder.AppendLine();
                builder.Append(textLine);
            }

            // The licence is checked on every call, not taken from the value cached in the base
            // constructor.
            if (!Helper.IsLicensed())
                builder.AppendLine(GetTextFormatter().GetText(Helper.StringToLowerToUpperTemplate).Trim());
            return builder.ToString();
        }

        protected override string ExtractTextLine()
        {
            string textLine = PrepareLine();
            if (textLine == null)
            {
                if (!Helper.IsLicensed())
                {
                    // endOfPageProcessed makes the extra unlicensed line appear once. After that,
                    // calls return null until Reset clears the flag.
                    textLine = endOfPageProcessed ? null : GetTextFormatter().GetText(Helper.StringToLowerToUpperTemplate).Trim();
                    endOfPageProcessed = true;
                }
            }
            return textLine;
        }

        protected override string PrepareLine()
        {
            return GetTextReader() == null ? null : GetTextReader().ReadLine();
        }

        private TextReader CreateTextReader(int? pageIndex = null)
        {
            // A null pageIndex means the whole document and skips the range check. PageCount is
            // queried only when an index is given.
            if (pageIndex.HasValue && (pageIndex.Value < 0 || pageIndex.Value >= this.PageCount))
                throw new ArgumentOutOfRangeException("pageIndex");

            // With no index, page 0 is checked, so the whole-document path also requires the first
            // page to exist.
            if (!Helper.IsPageExist(Stream, pageIndex.GetValueOrDefault()))
                throw new GalnoRasParserException("Page does not exist.");

            // Text is written into memory and read back later. The writer is created with true,
            // and the reader is returned open, so the memory stream must outlive the writer.
            StreamReader resultReader = new StreamReader(new MemoryStream());
            try
            {
                using (TextStreamWriter writer = new TextStreamWriter(resultReader.BaseStream, true))
                {
                    PageExtractor.ExtractTextFromPageParameters pageParameters =
                        new PageExtractor.ExtractTextFromPageParameters(wordsProcessor, startIndex);
                    pageParameters.DocumentFormatter = documentFormatter;
                    pageParameters.PageIndex = pageIndex;
                    writer.Write(pageParameters.ExtractedText);
                    // startIndex advances on every call, including page extraction, so later reads
                    // start after text already produced.
                    startIndex += pageParameters.NewStartIndexLength;
                }
            }
            catch (IncorrectPasswordException)
            {
                // ZenbeMex exceptions are translated into this library's types. Any other
                // exception passes through unchanged.
                throw new InvalidPasswordException("Incorrect password");
            }
            catch (UnsupportedFileFormatException)
            {
                throw new UnsupportedDocumentFormatException();
            }
            catch (FileCorruptedException corruptedException)
            {
                throw new GalnoRasParserException(corruptedException.Message);
            }

            // The stream is rewound after writing, or the reader would start at the end and return
            // nothing.
            resultReader.BaseStream.Position = 0;
            return resultReader;
        }

        /// <summary>
        /// Adapts the static structured extractor to IStructuredExtractor so
        /// Helper.ExtractHighlights can walk the structure.
        /// </summary>
        private sealed class HighlightsExtractorWrapper : IStructuredExtractor
        {
            private readonly Stream stream;
            private readonly LoadOptions loadOptions;

            public HighlightsExtractorWrapper(Stream stream, LoadOptions loadOptions)
            {
                this.stream = stream;
                this.loadOptions = loadOptions;
            }

            public void ExtractStructured(StructuredHandler handler)
            {
                WordsStructuredTextExtractor.ExtractStructured(this.stream, handler, this.loadOptions);
            }
        }
    }
}
