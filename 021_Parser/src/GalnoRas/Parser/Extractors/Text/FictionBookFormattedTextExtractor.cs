namespace GalnoRas.Parser.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using GalnoRas.Parser.Formatters;
    using GalnoRas.Parser.Formatters.Plain;

    /// <summary>
    /// Text extractor for FictionBook documents.
    /// </summary>
    public sealed class FictionBookFormattedTextExtractor : TextExtractor, IHighlightExtractor, ITextExtractorWithFormatter
    {
        #region Private fields

        private DocumentFormatter formatter;
        private TextReader textReader;
        private bool formatterClosed;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FictionBookFormattedTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">The input stream of FictionBook document.</param>
        public FictionBookFormattedTextExtractor(Stream stream)
            : base(stream, null)
        {
            formatterClosed = false;
        }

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
                this.formatter = value ?? new PlainDocumentFormatter();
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

        private TextFormatter CreateFormatter()
        {
            TextFormatter formatter = this.DocumentFormatter.CreateTextFormatter();
            return formatter;
        }

        #region Extract highlights

        /// <summary>
        /// Extracts highlights from document.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <returns>
        /// Returns highlights.
        /// </returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            LoadOptions loadOptions = new LoadOptions(this.MediaType, this.Encoding, this.Password);
            IStructuredExtractor extractor = new StructuredExtractor(this.GetStream(), loadOptions);

            return HighlightExtractionHelper.Extract(extractor, this.DocumentFormatter, highlightOptions);
        }

        #endregion

        /// <summary>
        /// Resets the state of the extractor.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.SetTextReader((TextReader)null);
            formatterClosed = false;
        }

        #region Extract text

        /// <summary>
        /// Extracts all text from document without formatting.
        /// </summary>
        /// <returns>
        /// Returns all text from document.
        /// </returns>
        protected override string ExtractText()
        {
            this.CheckDisposed();

            StringBuilder sb = new StringBuilder();
            for (string line = this.PrepareLine(); line != null; line = this.PrepareLine())
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }

                sb.Append(line);
            }

            if (!DocumentSettings.IsScanningAll())
            {
                sb.AppendLine(this.CreateFormatter().GetText(new string[] { TextConstants.TextSplitter }).Trim());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Extracts text line from document without formatting.
        /// </summary>
        /// <returns>
        /// Returns text line from FictionBook document or null if all text lines of text extractor had already been read.
        /// </returns>
        protected override string ExtractTextLine()
        {
            string line = PrepareLine();
            if (line == null)
            {
                if (!DocumentSettings.IsScanningAll())
                {
                    line = !formatterClosed ? this.CreateFormatter().GetText(new string[] { TextConstants.TextSplitter }).Trim() : null;
                    formatterClosed = true;
                }
            }

            return line;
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
            if (this.GetTextReader() != null)
            {
                TextReader reader = this.GetTextReader();
                return reader.ReadLine();
            }

            return null;
        }

        #endregion

        #region Create reader

        private TextReader CreateTextReader()
        {
            Stream stream = this.GetStream();
            StringReader reader = new StringReader(FictionBookReader.ReadFormattedText(stream, this.DocumentFormatter));
            return reader;
        }

        #endregion

        #region Structured extractor

        private sealed class StructuredExtractor : IStructuredExtractor
        {
            private readonly Stream stream;
            private readonly LoadOptions loadOptions;

            public StructuredExtractor(Stream stream, LoadOptions loadOptions)
            {
                this.stream = stream;
                this.loadOptions = loadOptions;
            }

            public void ExtractStructured(StructuredHandler handler)
            {
                FictionBookReader.ReadStructured(this.stream, handler);
            }
        }

        #endregion
    }
}
