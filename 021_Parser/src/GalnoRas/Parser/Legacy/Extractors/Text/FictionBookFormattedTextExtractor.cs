using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using GalnoRas.Parser.Options;
using GalnoRas.Parser.Licensing;
using GalnoRas.Parser.Diagnostics;
using GalnoRas.Parser.AutoDetect;
using GalnoRas.Parser.Legacy.Formatters;
using GalnoRas.Parser.Legacy.Formatters.Plain;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Provides methods to read FictionBook format files, with formatted text support.
    /// </summary>
    [Obsolete( "This class is obsolete and will be available till January 2020 (v20.1)" )]
    public sealed class FictionBookFormattedTextExtractor : TextExtractor, IHighlightExtractor, ITextExtractorWithFormatter
    {
        private DocumentFormatter formatter;
        private TextReader reader;
        private bool finished;

        /// <summary>
        /// Initializes a new instance of the <see cref="FictionBookFormattedTextExtractor" /> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public FictionBookFormattedTextExtractor(Stream stream)
            : base(stream, null)
        {
            GetFeatureLimits()[Constants.HighlightsKey] = GetFeatureLimits()[Constants.PageLineNumberKey];
            finished = false;
        }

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
                formatter = value ?? new PlainDocumentFormatter();
                Reset();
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

        private TextFormatter GetTextFormatter()
        {
            TextFormatter result = DocumentFormatter.CreateTextFormatter();

            return result;
        }

        /// <summary>
        /// Extracts the highlights.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <returns>
        /// Extracted highlights.
        /// </returns>
        /// <remarks>
        /// <para><b>Trial limitations: </b>Access to document pages and extracted text is restricted.</para>
        /// </remarks>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            GetFeatureLimits().Validate(Constants.HighlightsKey, 1);

            LoadOptions loadOptions = new LoadOptions(MediaType, Encoding, Password);
            IStructuredExtractor structuredExtractor = new FictionBookFormattedExtractor(this.GetStream(), loadOptions);
            return FormattedHighlighter.ExtractHighlights(structuredExtractor, DocumentFormatter, highlightOptions);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            SetReader(null);
            finished = false;
        }

        /// <summary>
        /// Converts the document to the numerated text lines.
        /// </summary>
        /// <returns>Returns the extracted text.</returns>
        /// <remarks>
        /// <para><b>Trial limitations: </b>Access to document pages and extracted text is restricted.</para>
        /// </remarks>
        protected override string ExtractText()
        {
            CheckDisposed();

            StringBuilder result = new StringBuilder();

            for (string line = PrepareLine(); line != null; line = PrepareLine())
            {
                if (result.Length > 0)
                    result.AppendLine();

                result.Append(line);
            }

            if (!TrialLicenseRestrictions.ValidateLibraryForExtractText())
                result.AppendLine(GetTextFormatter().GetText(TrialLicenseRestrictions.Text).Trim()); // Trial restriction

            return result.ToString();
        }

        /// <summary>
        /// Extracts and returns single line.
        /// </summary>
        /// <returns>Returns the extracted text line.</returns>
        protected override string ExtractTextLine()
        {
            string result = PrepareLine();

            if (result == null && !TrialLicenseRestrictions.ValidateLibraryForExtractText())
            {
                result = finished ? null : GetTextFormatter().GetText(TrialLicenseRestrictions.Text).Trim();  // Trial restriction
                finished = true;
            }

            return result;
        }

        /// <summary>
        /// Extracts and handles the specified line of the textual content of the document.
        /// </summary>
        /// <returns>The extracted line of the document content.</returns>
        protected override string PrepareLine()
        {
            if (GetReader() != null)
            {
                string result = GetReader().ReadLine();

                return result;
            }

            return null;
        }

        private TextReader CreateReader()
        {
            Stream sourceStream = this.GetStream();
            string result = FictionBookConverter.Convert( sourceStream, DocumentFormatter );
            return new StringReader( result );
        }

        private sealed class FictionBookFormattedExtractor : IStructuredExtractor
        {
            private readonly Stream stream;
            private readonly LoadOptions loadOptions;

            public FictionBookFormattedExtractor(Stream stream, LoadOptions loadOptions)
            {
                this.stream = stream;
                this.loadOptions = loadOptions;
            }

            public void ExtractStructured(StructuredHandler handler)
            {
                FictionBookConverter.Convert( stream, handler );
            }
        }
    }
}
