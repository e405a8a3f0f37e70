/*
 * Turns an email container's materialised document content into formatted text by running it
 * through the Word-document formatted extractor. Both the highlight path and the line-reader path
 * copy the content string into an in-memory stream, rewind it, and hand it to a
 * WordsFormattedTextExtractor loaded as "doc" with the chosen formatter. All reading finishes
 * before that stream is disposed. Setting the formatter resets the extractor, so the cached reader
 * is rebuilt with the new formatter.
 */
namespace GalnoRas.Parser.Extractors.Text
{
    using System.Collections.Generic;
    using System.IO;

    using GalnoRas.Parser.Formatters;
    using GalnoRas.Parser.Formatters.Plain;
    /// <summary>
    /// Represents the <c>Microsoft Outlook Item Files</c> (MSG) formatted text extractor.
    /// </summary>
    public sealed class EmailFormattedTextExtractor : EmailTextExtractorBase, IHighlightExtractor, ITextExtractorWithFormatter
    {
        private DocumentFormatter documentFormatter;

        /// <summary>
        /// Gets or sets the document formatter.
        /// </summary>
        public DocumentFormatter DocumentFormatter
        {
            get
            {
                // Created on first read, so an extractor whose formatter is never set still
                // formats as plain text.
                return this.documentFormatter ?? (this.documentFormatter = new PlainDocumentFormatter());
            }

            set
            {
                this.documentFormatter = value ?? new PlainDocumentFormatter();
                // Reset disposes the cached reader through SetReader(null), so the next line read
                // calls CreateTextReader again and picks up the new formatter.
                this.Reset();
            }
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
            string materialisedContent = this.GetContainerLoader().GetDocumentContent();
            using (StreamWriter writer = new StreamWriter(new MemoryStream()))
            {
                writer.Write(materialisedContent);
                writer.Flush();
                // After writing, the stream sits at its end; rewinding lets the extractor read the
                // content from the first byte instead of seeing an empty stream.
                writer.BaseStream.Position = 0;

                var extractor = this.CreateWordsExtractor(writer);
                return extractor.ExtractHighlights(highlightOptions);
            }
        }

        /// <summary>
        /// Aspose.Email failures are rethrown as GalnoRasParserException, so callers handle a
        /// single exception type.
        /// </summary>
        internal override TextReader CreateTextReader()
        {
            try
            {
                string materialisedContent = this.GetContainerLoader().GetDocumentContent();
                using (StreamWriter writer = new StreamWriter(new MemoryStream()))
                {
                    writer.Write(materialisedContent);
                    writer.Flush();
                    writer.BaseStream.Position = 0;

                    var extractor = this.CreateWordsExtractor(writer);
                    // ExtractAll reads everything before the using block disposes the writer and
                    // its memory stream, so the returned StringReader depends only on the
                    // resulting string.
                    return new StringReader(extractor.ExtractAll());
                }                
            }
            catch (Aspose.Email.AsposeException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }            
        }

        private WordsFormattedTextExtractor CreateWordsExtractor(StreamWriter writer)
        {
            WordsFormattedTextExtractor extractor;

            extractor = new WordsFormattedTextExtractor(
               writer.BaseStream,
               new LoadOptions("doc", null));
            extractor.DocumentFormatter = documentFormatter;
            return extractor;
        }
    }
}
