using System;
using System.Collections.Generic;
using System.IO;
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
    /// This class extracts text with formatting from EML message.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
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
        /// Extracts text highlights.
        /// </summary>
        /// <param name="highlightOptions">Options specify location and length of highlighted text.</param>
        /// <returns>List of highlighted text parts.</returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.EmailFormattedTextExtractor, 1);
            using (StreamWriter writer = new StreamWriter(new MemoryStream()))
            {
                writer.Write(this.MessageContainer.HtmlBody);
                writer.Flush();
                writer.BaseStream.Position = 0;
                return CreateFileBasedExtractor(writer).ExtractHighlights(highlightOptions);
            }
        }

        internal override TextReader CreateLineReader()
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(new MemoryStream()))
                {
                    writer.Write(this.MessageContainer.HtmlBody);
                    writer.Flush();
                    writer.BaseStream.Position = 0;
                    return new StringReader(this.CreateFileBasedExtractor(writer).ExtractAll());
                }
            }
            catch (Aspose.Email.AsposeException asposeExc)
            {
                throw new GalnoRasParserException(asposeExc.Message);
            }
        }

        /// <summary>
        /// Creates formatted text extractor over the HTML body written to the stream of the writer.
        /// </summary>
        /// <param name="writer">Writer whose base stream contains the HTML body of the message.</param>
        /// <returns>Returns formatted text extractor for the HTML body.</returns>
        private WordsFormattedTextExtractor CreateFileBasedExtractor(StreamWriter writer)
        {
            LoadOptions loadOptions = new LoadOptions("htm", null);
            return new WordsFormattedTextExtractor(writer.BaseStream, loadOptions) { DocumentFormatter = this.documentFormatter };
        }
    }
}
