using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Parser.Legacy.Extractors.Text.Utility;
using GalnoRas.Parser.Legacy.Formatters;
using GalnoRas.Parser.Legacy.Formatters.Plain;
using GalnoRas.Parser.Legacy.Internal.Logging;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
#if (LEGACY)
    using GalnoRas.Parser;
#endif

    /// <summary>
    /// EPUB Formatted text extractor.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EpubFormattedTextExtractor : EpubTextExtractorBase, IHighlightExtractor, ITextExtractorWithFormatter
    {
        private const int MaxExtractedText = 1600;

        private DocumentFormatter documentFormatter;

        private bool lastItemExtracted;
        private int extractedTextLength;

        /// <summary>
        /// Construct the object of the extractor.
        /// </summary>
        /// <param name="stream">Epub document contents.</param>
        public EpubFormattedTextExtractor(Stream stream)
            : base(stream)
        {
            this.LoadOptions[LoadOptions.RestoreFormattingKey] = this.LoadOptions[LoadOptions.RestoreFormattingIfPossibleKey];
            this.lastItemExtracted = false;
        }

        /// <summary>
        /// Gets or sets the document formatter.
        /// </summary>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                if (this.documentFormatter == null)
                {
                    this.documentFormatter = new PlainDocumentFormatter();
                }
                return this.documentFormatter;
            }

            set
            {
                this.documentFormatter = value ?? new PlainDocumentFormatter();
                Reset();
            }
        }

        /// <summary>
        /// Creates new instance of text formatter.
        /// </summary>
        private TextFormatter CreateTextFormatter()
        {
            return DocumentFormatter.CreateTextFormatter();
        }

        /// <summary>
        /// Extracts text highlights.
        /// </summary>
        /// <param name="highlightOptions">Options specify location and length of highlighted text.</param>
        /// <returns>List of highlighted text parts.</returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.EpubFormattedTextExtractor, 1);
            List<string> result = new List<string>();
            bool isPageExtractor = ArgumentValidator.IsPageTextExtractor(this);
            foreach (HighlightOptions options in highlightOptions)
            {
                string text = ExtractHighlights(options, isPageExtractor);
                if (!string.IsNullOrEmpty(text))
                {
                    result.Add(text);
                }
            }
            return result;
        }

        /// <summary>
        /// Resets the state of the extractor.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.lastItemExtracted = false;
            this.extractedTextLength = 0;
        }

        /// <summary>
        /// Extracts text from all items synchronously.
        /// </summary>
        /// <returns>Returns a string containing text</returns>
        protected override string ExtractText()
        {
            this.CheckDisposed();
            StringBuilder sb = new StringBuilder();
            for (string line = PrepareLine(); line != null; line = PrepareLine())
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }
                sb.Append(line);
            }

            if (!ArgumentValidator.IsPageTextExtractor(this))
            {
                sb.AppendLine(CreateTextFormatter().GetText(LegacyConstants.MaxExtractedTextReachedMessage).Trim());
            }
            return sb.ToString();
        }

        protected override string ExtractTextLine()
        {
            string result = PrepareLine();
            if (result == null)
            {
                if (!ArgumentValidator.IsPageTextExtractor(this))
                {
                    result = this.lastItemExtracted ? null : CreateTextFormatter().GetText(LegacyConstants.MaxExtractedTextReachedMessage).Trim();
                    this.lastItemExtracted = true;
                }
            }
            return result;
        }

        protected override string ExtractItem(string path)
        {
            using (Stream stream = OpenContainerItem(path))
            {
                WordsFormattedTextExtractor wordsExtractor = new WordsFormattedTextExtractor(stream, null, this.extractedTextLength);
                wordsExtractor.DocumentFormatter = this.DocumentFormatter;
                string result = wordsExtractor.ExtractAll();
                this.extractedTextLength += wordsExtractor.ExtractedTextLength;
                return result;
            }
        }

        private string ExtractHighlights(HighlightOptions options, bool isPageExtractor)
        {
            HighlightOptions fixedLengthOptions = options;
            if (!isPageExtractor)
            {
                if (fixedLengthOptions.Length > MaxExtractedText || fixedLengthOptions.Position > MaxExtractedText)
                {
                    int position = Math.Min(fixedLengthOptions.Position, MaxExtractedText);
                    int length = Math.Min(fixedLengthOptions.Length, MaxExtractedText);
                    fixedLengthOptions = HighlightOptions.CreateFixedLengthOptions(fixedLengthOptions.Direction, position, length);
                }
            }
            StringBuilder sb = new StringBuilder();
            int extractedTextLength = 0;
            for (int size = Count, itemIndex = 0; itemIndex < size; ++itemIndex)
            {
                for (int partitionsCount = this[itemIndex].Count, partitionIndex = 0; partitionIndex < partitionsCount; ++partitionIndex)
                {
                    string path = this[itemIndex][partitionIndex];
                    using (Stream stream = OpenContainerItem(path))
                    {
                        SimpleTextExtractor extractor = new SimpleTextExtractor(stream);
                        IList<string> highlights = HighlightsUtil.ExtractHighlights(extractor, this.DocumentFormatter, ref extractedTextLength, fixedLengthOptions);
                        foreach (string highlight in highlights)
                        {
                            if (!string.IsNullOrEmpty(highlight))
                            {
                                sb.Append(highlight);
                            }
                        }
                    }
                }
            }
            return sb.ToString();
        }

        private sealed class SimpleTextExtractor : IStructuredExtractor
        {
            private readonly Stream sourceStream;

            public SimpleTextExtractor(Stream sourceStream)
            {
                this.sourceStream = sourceStream;
            }

            public void ExtractStructured(StructuredHandler handler)
            {
                DocumentReader.Read(this.sourceStream, handler, new LoadOptions());
            }
        }
    }
}
