/*
 * Extracts formatted text from a Word document by packaging the parsed document with the current
 * document formatter into an in-memory stream, then reading that stream line by line. PrepareLine
 * feeds both ExtractText and ExtractTextLine from one lazily built reader over the whole document,
 * while ExtractPage builds a separate reader for a single page. Every packaging run starts from
 * the shared _pageCounter and adds the pages it produced. Reset sets the counter to zero and
 * disposes the reader, and changing DocumentFormatter also resets the reading position, so the
 * next read repackages the document.
 */
using GalnoRas.Parser.Formatters;
using GalnoRas.Parser.Formatters.Plain;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Provides a way to extract formatted text from Microsoft Word documents.
    /// Supports repeat reading, extracting text by page and extracting highlights.
    /// Also works for password-protected documents.
    /// </summary>
    public sealed class WordsFormattedTextExtractor : TextExtractor, IPageTextExtractor, IHighlightExtractor, ITextExtractorWithFormatter
    {
        #region Fields

        /// <summary>
        /// Parsed once from the input stream at construction; both PageCount and every packaging
        /// run use it.
        /// </summary>
        private readonly global::GalnoRas.Parser.Extractors.Words.Document Document;
        private DocumentFormatter _documentFormatter;
        private TextFormatter _textFormatter;
        private TextReader _textReader;
        /// <summary>
        /// Ensures ExtractTextLine returns the evaluation message only once after the last line;
        /// Reset clears it.
        /// </summary>
        private bool _wasExtractToEnd;
        /// <summary>
        /// Running page offset passed to each XmlPackager; it grows after every extraction,
        /// including ExtractPage calls.
        /// </summary>
        private int _pageCounter;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the WordsFormattedTextExtractor class.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="loadOptions">The text extraction options.</param>
        public WordsFormattedTextExtractor(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            _wasExtractToEnd = false;
            Document = new global::GalnoRas.Parser.Extractors.Words.Document(stream, loadOptions, this);
        }

        /// <summary>
        /// Initializes a new instance of the WordsFormattedTextExtractor class.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <param name="loadOptions">The text extraction options.</param>
        /// <param name="pageCounter">The initial page counter.</param>
        internal WordsFormattedTextExtractor(Stream stream, LoadOptions loadOptions, int pageCounter)
            : this(stream, loadOptions)
        {
            // Assigned after the chained constructor so a caller can continue page numbering from
            // an earlier extractor.
            _pageCounter = pageCounter;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets document formatter which is used to format text extracted from document.
        /// </summary>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                // Lazy default, so the getter never returns null.
                if (_documentFormatter == null)
                {
                    _documentFormatter = new PlainDocumentFormatter();
                }
                return _documentFormatter;
            }
            set
            {
                // A null assignment falls back to the plain formatter.
                _documentFormatter = value ?? new PlainDocumentFormatter();
                Document.ResetFormatter();
                // Drops the cached text formatter so the next _getTextFormatter call builds one
                // from the new document formatter.
                _resetTextFormatter(null);
                // Disposes the current reader, so the next line read repackages the document with
                // the new formatter.
                Reset();
            }
        }

        /// <summary>
        /// Provides number of pages in document.
        /// </summary>
        public int PageCount
        {
            get { return this.Document.PageCount; }
        }
        #endregion Properties

        internal int GetPageCounter()
        {
            return _pageCounter;
        }

        private TextFormatter _getTextFormatter()
        {
            if (_textFormatter == null)
            {
                // Cached until _resetTextFormatter(null) is called; here it only formats the
                // evaluation message.
                _textFormatter = DocumentFormatter.CreateTextFormatter();                
            }

            return _textFormatter;
        }


        private void _resetTextFormatter(TextFormatter textFormatter)
        {
            _textFormatter = textFormatter;
        }

        private TextReader _getTextReader()
        {
            if (_textReader == null)
            {
                // Called with no page index, so the reader covers the whole document.
                _textReader = _extractPage();
            }

            return _textReader;
        }

        private void _resetTextReader(TextReader textReader)
        {
            if (_textReader != null)
            {
                // The old reader is disposed before it is replaced, so its buffer is not kept
                // alive.
                _textReader.Dispose();
            }

            _textReader = textReader;
        }
        /// <summary>
        /// Extract text of document's page to a string.
        /// </summary>
        /// <param name="pageIndex">Page number for extraction</param>    
        public string ExtractPage(int pageIndex)
        {
            // Uses its own reader, so the line-reading position is untouched, but _pageCounter
            // still advances.
            using (TextReader textReader = _extractPage(pageIndex))
            {
                return textReader.ReadToEnd();
            }
        }

        /// <summary>
        /// Sets the parser to its initial state (Start)
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _wasExtractToEnd = false;
            _pageCounter = 0;
            _resetTextReader(null);
        }

        /// <summary>
        /// Returns an array of strings, where each string corresponds to a single highlight
        /// in the original document.
        /// </summary>
        /// <param name="highlightOptions">Structure containing settings of highlighting</param>
        /// <returns>Returns the list of highlights.</returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            // Rebuilds load options from this extractor's media type, encoding and password so the
            // highlight pass opens the stream with the same settings.
            var loadOptions = new LoadOptions(MediaType, Encoding, Password);
            IStructuredExtractor structuredExtractor = new WordsStructuredExtractor(GetStream(), loadOptions);
            return URIRetrieverUtil.ExtractHighlights(structuredExtractor, this.DocumentFormatter, highlightOptions);
        }

        protected override string ExtractText()
        {
            CheckDisposed();
            StringBuilder sb = new StringBuilder();
            // Lines are joined with a line break between them and none after the last; lines "a"
            // and "b" give "a", a line break, "b".
            for (string s = PrepareLine(); s != null; s = PrepareLine())
            {
                if (sb.Length > 0) sb.AppendLine();
                sb.Append(s);
            }
            // Without the total licence, the formatted and trimmed evaluation message is appended
            // right after the text, followed by a line break.
            if(!LicenseHelper.IsGalnoRasTotalLic())
            {
                sb.AppendLine(_getTextFormatter().GetText(new string[] { Resources.ErrorMessages.GetString("Common.EvaluationMessage") }).Trim());
            }
            return sb.ToString();
        }

        protected override string ExtractTextLine()
        {
            string line = PrepareLine();

            // A null line means the packaged text is exhausted.
            if (line == null && !LicenseHelper.IsGalnoRasTotalLic())
            {
                // The first null is replaced by the evaluation message; every later call returns
                // null.
                if (_wasExtractToEnd != true)
                {
                    line = _getTextFormatter().GetText(new string[] { Resources.ErrorMessages.GetString("Common.EvaluationMessage") }).Trim();
                }                
                _wasExtractToEnd = true;
            }            
            return line;
        }

        protected override string PrepareLine()
        {
            if (_getTextReader() != null)
            {
                return _getTextReader().ReadLine();
            }
            return null;
        }

        /// <summary>
        /// Extract text in formatted page (or whole document if pageIndex is null)
        /// </summary>
        private TextReader _extractPage(int? pageIndex = null)
        {
            // A null index means the whole document; with PageCount 3, indexes 0 to 2 pass and 3
            // throws.
            if (pageIndex != null && ((int)pageIndex < 0 || (int)pageIndex >= this.PageCount))
            {
                throw new System.ArgumentOutOfRangeException(Resources.ErrorMessages.GetString("CommonError.PageIndexOutOfRange"));
            }

            // For the whole document, page 0 is the page checked.
            if (!LicenseHelper.ExistsFormat(GetStream(), pageIndex == null ? 0 : pageIndex.Value))
            {
                throw new GalnoRasParserException(Resources.ErrorMessages.GetString("WordsFormattedTextExtractor.CannotExtractFormattedText"));
            }

            // In-memory buffer that the returned reader owns and reads from.
            StreamReader result = new StreamReader(new MemoryStream());

            try
            {
                using (global::GalnoRas.Parser.Extractors.Words.TextBoxStream boxStream = new global::GalnoRas.Parser.Extractors.Words.TextBoxStream(result.BaseStream, true))
                {
                    global::GalnoRas.Parser.Extractors.Words.XmlPackager unpacker = new global::GalnoRas.Parser.Extractors.Words.XmlPackager(Document, _pageCounter);
                    unpacker.SetDocumentFormatter(_documentFormatter);
                    unpacker.SetPageIndex(pageIndex);                    
                    boxStream.Write(unpacker.PackFormattedStream());
                    // Adds the pages this run produced to the shared offset used by the next run.
                    _pageCounter += unpacker.GetPageCounter();
                }
            }
            catch (IncorrectPasswordException)
            {
                // Low-level load errors are translated into the parser's public exception types.
                throw new InvalidPasswordException(Resources.ErrorMessages.GetString("Common.InvalidPassword"));
            }
            catch (UnsupportedFileFormatException)
            {
                throw new UnsupportedDocumentFormatException();
            }
            catch (FileCorruptedException e)
            {
                throw new GalnoRasParserException(e.Message);
            }

            // Rewinds the buffer so reading starts at the first byte written.
            result.BaseStream.Position = 0;

            return result;
        }

        /// <summary>
        /// Adapter that gives highlight extraction a structured pass over the stream using the
        /// captured options.
        /// </summary>
        private sealed class WordsStructuredExtractor : IStructuredExtractor
        {
            private readonly Stream _stream;
            private readonly LoadOptions _loadOptions;

            public WordsStructuredExtractor(Stream stream, LoadOptions loadOptions)
            {
                _stream = stream;
                _loadOptions = loadOptions;
            }

            public void ExtractStructured(StructuredHandler handler)
            {
                global::GalnoRas.Parser.Extractors.Words.XmlTextExtractor.ExtractStructured(_stream, handler, _loadOptions);
            }
        }
    }
}
