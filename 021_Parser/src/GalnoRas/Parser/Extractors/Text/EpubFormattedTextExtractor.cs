/*
 * Produces formatted text from an EPUB package one container item at a time, using a formatter
 * that defaults to plain text. Each item goes through a WordsFormattedTextExtractor that starts at
 * a shared running offset and then advances it by the item's text length; Reset zeroes that offset
 * and the evaluation-message flag. When not licensed, the evaluation message is added once after
 * the text, for both whole-text and line-by-line reading, and highlight positions and lengths are
 * capped at 1600. Highlights are gathered per option by loading every item as structured content.
 */
namespace GalnoRas.Parser.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using GalnoRas.Parser.Formatters;
    using GalnoRas.Parser.Formatters.Plain;

    /// <summary>
    /// Represents the <c>EPUB</c> (Electronic Publication Format) and <c>EPUB 3</c> formatted text extractor.
    /// </summary>
    public sealed class 
        EpubFormattedTextExtractor :
        EpubTextExtractorBase,
        IHighlightExtractor,
        ITextExtractorWithFormatter
    {
        private DocumentFormatter documentFormatter;
        /// <summary>
        /// Set once ExtractTextLine has returned the evaluation message, so line-by-line reading
        /// emits it a single time and then ends.
        /// </summary>
        private bool isExtracted;
        /// <summary>
        /// Running text offset across items; ExtractItem passes it to each new item extractor and
        /// adds that item's length, and Reset sets it back to zero.
        /// </summary>
        private int position;

        /// <summary>
        /// Initializes a new instance of the <see cref="EpubFormattedTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">The document stream.</param>
        public EpubFormattedTextExtractor(Stream stream) : base(stream)
        {
            this.isExtracted = false;
        }

        /// <summary>
        /// Gets or sets the document formatter.
        /// </summary>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                return this.documentFormatter ?? (this.documentFormatter = new PlainDocumentFormatter());
            }

            set
            {
                this.documentFormatter = value ?? new PlainDocumentFormatter();
                this.Reset();
            }
        }

        private TextFormatter CreateTextFormatter()
        {
            return this.DocumentFormatter.CreateTextFormatter();
        }

        /// <summary>
        /// Extract highlights from document text.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Highlights\Highlights.cs" region="ExtractHighlights" lang="cs" title="Extract document highlights" />
        /// </example>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            var skipAgregation = LicenseHelper.IsLicensed();
            var retval = new List<string>();
            foreach (var highlight in highlightOptions)
            {
                var highlightText = this.ExtractHighlight(highlight, skipAgregation);
                // Options whose highlight comes back empty add nothing, so the result can hold
                // fewer entries than options given, kept in their original order.
                if (!string.IsNullOrEmpty(highlightText))
                {
                    retval.Add(highlightText);
                }
            }

            return retval;
        }

        /// <summary>
        /// Reset text extractor to initial state.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.isExtracted = false;
            this.position = 0;
        }

        /// <summary>
        /// Extracts the text from document.
        /// </summary>
        protected override string ExtractText()
        {
            this.CheckDisposed();

            var textBuilder = new StringBuilder();
            // Lines are joined with one line break between them and none before the first, so the
            // text does not start with an empty line.
            for (var line = this.PrepareLine(); line != null; line = this.PrepareLine())
            {
                if (textBuilder.Length > 0)
                {
                    textBuilder.AppendLine();
                }

                textBuilder.Append(line);
            }

            if (!LicenseHelper.IsLicensed())
            {
                textBuilder.AppendLine(this.CreateTextFormatter().GetText(LicenseChecker.EvalMsgMdf).Trim());
            }

            return textBuilder.ToString();
        }

        /// <summary>
        /// Extracts the next non-empty document text line.
        /// </summary>
        protected override string ExtractTextLine()
        {
            var holder = this.PrepareLine();
            if (holder == null)
            {
                if (!LicenseHelper.IsLicensed())
                {
                    // After the last line, an unlicensed extractor returns the formatted
                    // evaluation message on the first null and null on every later call, e.g.
                    // lines A, B give A, B, message, null.
                    holder = this.isExtracted ? null : this.CreateTextFormatter().GetText(LicenseChecker.EvalMsgMdf).Trim();
                    this.isExtracted = true;
                }
            }

            return holder;
        }

        /// <summary>
        /// Extract text from package item.
        /// </summary>
        /// <param name="path">The item path.</param>
        protected override string ExtractItem(string path)
        {
            using (var stream = this.OpenContainerItem(path))
            {
                var repackager = new WordsFormattedTextExtractor(stream, null, this.position);
                repackager.DocumentFormatter = this.DocumentFormatter;

                var retval = repackager.ExtractAll();
                // Example: if the first item's text length is 120 and the second's is 80, the
                // second starts at offset 120 and the third at 200.
                this.position += repackager.GetTextLength();
                return retval;
            }
        }

        private string ExtractHighlight(HighlightOptions options, bool skipAggregation)
        {
            var builder = new StringBuilder();
            var allItemsLength = 0;
            var optionsHolder = options;

            if (!skipAggregation)
            {
                // Unlicensed, position and length are each clamped to 1600 and rebuilt as
                // fixed-length options in the same direction: Position 2000, Length 50 becomes
                // Position 1600, Length 50.
                if (optionsHolder.Length > 1600 || optionsHolder.Position > 1600)
                {
                    var pos = System.Math.Min(optionsHolder.Position, 1600);
                    var len = System.Math.Min(optionsHolder.Length, 1600);
                    optionsHolder = HighlightOptions.CreateFixedLengthOptions(optionsHolder.Direction, pos, len);
                }
            }

            for (var i = 0; i < this.Count; ++i)
            {
                for (var j = 0; j < this[i].Count; ++j)
                {
                    var holder = this[i][j];
                    using (var stream = this.OpenContainerItem(holder))
                    {
                        IStructuredExtractor extractor = new StructuredStreamExtractor(stream);
                        // allItemsLength is passed by reference across every item, so lengths
                        // counted in earlier items carry into later ones; non-empty pieces are
                        // concatenated with no separator.
                        var retval = StructuredHighlightExtractor.ExtractHighlights(extractor, this.DocumentFormatter, ref allItemsLength, optionsHolder);
                        foreach (var highlight in retval)
                        {
                            if (!string.IsNullOrEmpty(highlight))
                            {
                                builder.Append(highlight);
                            }
                        }
                    }
                }
            }

            return builder.ToString();
        }

        private sealed class StructuredStreamExtractor : IStructuredExtractor
        {
            private readonly Stream stream;
            /// <summary>
            /// Holds a stream owned by the caller's using block, so ExtractStructured must run
            /// before that stream is disposed; it loads with default load options.
            /// </summary>
            public StructuredStreamExtractor(Stream stream)
            {
                this.stream = stream;
            }

            public void ExtractStructured(StructuredHandler handler)
            {
                StructuredLoader.Load(this.stream, handler, new LoadOptions());
            }
        }
    }
}
