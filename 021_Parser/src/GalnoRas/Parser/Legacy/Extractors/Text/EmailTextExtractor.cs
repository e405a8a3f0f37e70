using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Legacy.Extractors.Text.Utility;
using GalnoRas.Parser.Legacy.Internal.Logging;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
#if (LEGACY)
    using GalnoRas.Parser;
#endif

    /// <summary>
    /// This class extracts text and attachments from EML messages.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class EmailTextExtractor : EmailTextExtractorBase, ISearchable, IHighlightExtractor, IRegexSearchable, IStructuredExtractor
    {
        /// <summary>
        /// Extracts structured content of entire document and sends extracted data to <c>StructuredHandler &lt; T &gt;</c> object.
        /// </summary>
        /// <param name="handler">Specifies the output destination.</param>
        public void ExtractStructured(StructuredHandler handler)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.EmailTextExtractor, 1);
            try
            {
                using (StreamWriter writer = new StreamWriter(new MemoryStream()))
                {
                    writer.Write(this.MessageContainer.HtmlBody);
                    writer.Flush();
                    writer.BaseStream.Position = 0;
                    DocumentReader.Read(writer.BaseStream, handler, new LoadOptions(System.Net.Mime.MediaTypeNames.Text.Html, Encoding, Password));
                }
            }
            catch (Aspose.Email.AsposeException asposeExc)
            {
                throw new GalnoRasParserException(asposeExc.Message);
            }
        }

        /// <summary>
        /// Searches text using specified keywords and search options and sends results to specified handler.
        /// </summary>
        /// <param name="options">Search options.</param>
        /// <param name="handler">Handler to receive search results.</param>
        /// <param name="keywords">Collection of keywords to be searched.</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Searches text using specified keywords and search engine and sends results to specified handler.
        /// </summary>
        /// <param name="options">Search options.</param>
        /// <param name="handler">Handler to receive search results.</param>
        /// <param name="searchEngine">Search engine object.</param>
        /// <param name="keywords">Collection of keywords to be searched.</param>
        /// <exception cref="ArgumentNullException"><paramref name="handler"/> is empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="options"/> is empty.</exception>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.EmailTextExtractor, 1);
            Searcher.Perform(options, handler, keywords);
            string text = ExtractText();
            Reset();
            Searcher.Perform(options, handler, searchEngine, keywords, text);
        }

        /// <summary>
        /// Searches text using regular expression and sends results to specified handler.
        /// </summary>
        /// <param name="expression">The regular expression.</param>
        /// <param name="handler">Handler to receive search results.</param>
        /// <param name="searchOptions">The regular expression search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.EmailTextExtractor, 1);
            RegexSearchUtil.PerformSearch(this, expression, handler, searchOptions);
        }

        /// <summary>
        /// Extracts text highlights.
        /// </summary>
        /// <param name="highlightOptions">Options specify location and length of highlighted text.</param>
        /// <returns>List of highlighted text parts.</returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.EmailTextExtractor, 1);
            return HighlightsUtil.ExtractHighlights(this.ExtractText(), highlightOptions);
        }

        internal override TextReader CreateLineReader()
        {
            try
            {
                return new StreamReader(new MemoryStream(this.MessageContainer.BodyEncoding.GetBytes(this.MessageContainer.Body)), this.MessageContainer.BodyEncoding);
            }
            catch (Aspose.Email.AsposeException asposeExc)
            {
                throw new GalnoRasParserException(asposeExc.Message);
            }
        }

        protected override string ExtractText()
        {
            return this.MessageContainer.Body;
        }
    }
}
