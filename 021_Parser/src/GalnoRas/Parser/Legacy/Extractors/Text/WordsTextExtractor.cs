using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using GalnoRas.Parser.Legacy.Diagnostics;
using GalnoRas.Parser.Legacy.Formatters;
using GalnoRas.Parser.Legacy.Templates;

#pragma warning disable 1591

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Text extractor for documents that are supported by ZenbeMex library.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class WordsTextExtractor : TextExtractor, ISearchable, IHighlightExtractor, IRegexSearchable,
                                      IStructuredExtractor, IDocumentContentExtractor
    {
        private readonly string documentStringContent;
        private readonly LoadOptions loadOptions;
        private TextReader textReader;
        private DocumentContent documentContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">The stream containing document data to parse.</param>
        /// <param name="loadOptions">Document loading options. May be <c>null</c>.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="stream"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="GalnoRasParserException">
        /// <paramref name="stream"/> does not represent supported format or it is corrupted.
        /// </exception>
        public WordsTextExtractor(Stream stream, LoadOptions loadOptions) : base(stream, loadOptions)
        {
            // Search, regex search and formatter extraction copy the base TextExtraction value.
            // Document content and structured extraction start at -1.
            ProcessingInformation[ProcessingInformation.Search] = 
                ProcessingInformation[ProcessingInformation.TextExtraction];   
            ProcessingInformation[ProcessingInformation.SearchWithRegex] = 
                ProcessingInformation[ProcessingInformation.TextExtraction];     
            ProcessingInformation[ProcessingInformation.TextExtractionWithFormatter] = 
                ProcessingInformation[ProcessingInformation.TextExtraction]; 
            ProcessingInformation[ProcessingInformation.DocumentContentExtractor] = -1;
            ProcessingInformation[ProcessingInformation.StructuredTextExtractor] = -1;
            
            // The whole document text is read once here. Reset and search rescan this string, not
            // the stream.
            documentStringContent = WordsProcessor.EnumerateWithCloneProcessorAndGetContent(stream, loadOptions, this);
            this.loadOptions = loadOptions;
        }

        /// <summary>
        /// Gets the document content.
        /// </summary>
        /// <value>The document content.</value>
        public DocumentContent DocumentContent
        {
            get
            {
                // Usage is recorded on every property read, even when the cached content is
                // returned.
                ProcessingInformation.AddModification(ProcessingInformation.DocumentContentExtractor, 1);
                CheckDisposed();

                if (documentContent == null)
                    documentContent = new WordsContent(this);
                return documentContent;
            }
        }

        private TextReader GetTextReader()
        {
            if (textReader == null)
                textReader = CreateTextReader();

            return textReader;
        }
        private void SetTextReader(TextReader value)
        {
            if (textReader != null)
                textReader.Dispose();
            textReader = value;
        }

        /// <summary>
        /// Extracts data structured in hierarchy.
        /// </summary>
        /// <param name="handler">The handler receiving structured elements.</param>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        public void ExtractStructured(StructuredHandler handler)
        {
            ProcessingInformation.AddModification(ProcessingInformation.StructuredTextExtractor, 1);
            // Fresh LoadOptions are built from this extractor's values. The notification receiver
            // is not among them.
            WordsStructuredTextExtractor.ExtractStructured(Stream, handler, new LoadOptions(MediaType, Encoding, Password), this);
        }

        /// <summary>
        /// Searches for occurrences of special words and phrases.
        /// </summary>
        /// <param name="options">Options controlling searching.</param>
        /// <param name="handler">Handler returning matches found.</param>
        /// <param name="keywords">A list of keywords to search.</param>
        /// <remarks>
        /// Match case option from <paramref name="options"/> parameter becomes ignored when keywords contain upper and lower cases
        /// because then keyword itself reflects letter case.
        /// </remarks>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Searches for occurrences of special words and phrases by specific search engine.
        /// </summary>
        /// <param name="options">Options controlling searching.</param>
        /// <param name="handler">Handler returning matches found.</param>
        /// <param name="searchEngine">Engine used to seach.</param>
        /// <param name="keywords">A list of keywords to search.</param>
        /// <remarks>
        /// Match case option from <paramref name="options"/> parameter becomes ignored when keywords contain upper and lower cases
        /// because then keyword itself reflects letter case.
        /// </remarks>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            ProcessingInformation.AddModification(ProcessingInformation.Search, 1);
            // Parameters are checked before any text is extracted.
            TextExtractorUtil.CheckSearchParameters(options, handler, keywords);

            // For unlicensed use this goes through the base loop and advances the line counters.
            // Reset afterwards lets line reading start again from the top.
            string textToSearch = ExtractText();
            Reset();
            TextExtractorUtil.Search(options, handler, searchEngine, keywords, textToSearch);
        }

        /// <summary>
        /// Searches for pieces of text that match the regular expression.
        /// </summary>
        /// <param name="expression">Regular expression.</param>
        /// <param name="handler">Handler returning matches found.</param>
        /// <param name="searchOptions">Search Options</param>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            ProcessingInformation.AddModification(ProcessingInformation.SearchWithRegex, 1);
            WordsRegexSearchExtractor.SearchWithRegex(this, expression, handler, searchOptions);
        }

        /// <summary>
        /// Extracts highlighted word and phrases from document.
        /// </summary>
        /// <param name="highlightOptions">Options for extracting highlights.</param>
        /// <returns>Highlighted words and phrases from document.</returns>
        /// <exception cref="GalnoRas.Parser.Exceptions.DocumentNotSupportedException">Document format is not supported.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.PasswordRequiredException">Document is protected with password.</exception>
        /// <exception cref="GalnoRas.Parser.Exceptions.InvalidPasswordException">An invalid password has been provided to open a document.</exception>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            ProcessingInformation.AddModification(ProcessingInformation.TextExtractionWithFormatter, 1);

            // No Reset follows here, so unlicensed extraction leaves the line counters where the
            // text loop stopped.
            string textToSearch = ExtractText();
            return Helper.ExtractHighlights(textToSearch, highlightOptions);
        }

        /// <summary>
        /// Resets the extractor internal state allowing to extract text from it from the start.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            SetTextReader(null);
        }

        protected override void Dispose(bool disposing)
        {
            // Owned resources are released before the base closes the stream, because the
            // content's processor was built on that stream.
            if (textReader != null)
            {
                textReader.Dispose();
                textReader = null;
            }

            if (documentContent != null)
            {
                documentContent.Dispose();
                documentContent = null;
            }

            base.Dispose(disposing);
        }

        protected override string ExtractText()
        {
            // Only unlicensed use goes through the line loop, which applies the 1600-character
            // limit. Licensed use returns the cached string directly.
            if (!Helper.IsLicensed())
                return base.ExtractText();
            return documentStringContent;
        }

        protected override string PrepareLine()
        {
            // documentStringContent is never null after construction, so the reader is always
            // created.
            return GetTextReader().ReadLine();
        }

        private TextReader CreateTextReader()
        {
            return new StringReader(documentStringContent);
        }

        #region Document Content

        private sealed class WordsContent : DocumentContent
        {
            private WordsProcessor wordsProcessor;

            public WordsContent(WordsTextExtractor extractor)
            {
                wordsProcessor = new WordsProcessor(extractor.Stream, extractor.loadOptions, extractor);
                // Unlicensed content exposes at most 5 pages. For example, a 12-page document
                // reports 5.
                PageCount = Helper.IsLicensed() ? wordsProcessor.GetPageCount() : Math.Min(wordsProcessor.GetPageCount(), 5);
            }
            
            /// <summary>
            /// Gets a page of the document.
            /// </summary>
            /// <param name="index">The page index</param>
            public override DocumentPage GetPage(int index)
            {
                CheckDisposed(); // because of wordsProcessor 
                return wordsProcessor.GetPage(index);
            }

            /// <summary>
            /// Gets a page size.
            /// </summary>
            /// <param name="index">The page index</param>
            public override Size GetPageSize(int index)
            {
                CheckDisposed(); // because of wordsProcessor 
                return wordsProcessor.GetPageSize(index);
            }

            public override IList<TextArea> GetTextAreas(int index, TextAreaSearchOptions options)
            {
                CheckDisposed(); // because of wordsProcessor
                return wordsProcessor.GetPage(index, options);
            }

            public override IList<ImageArea> GetImageAreas(int index, ImageAreaSearchOptions options)
            {
                // Unlike its siblings, this method does not call CheckDisposed before using
                // wordsProcessor.
                return wordsProcessor.GetPage(index, options);
            }

            protected override void Dispose(bool disposing)
            {
                // The processor is only released, not disposed. The stream it uses belongs to the
                // outer extractor.
                if (wordsProcessor != null)
                    wordsProcessor = null;

                base.Dispose(disposing);
            }
        }
        #endregion Document Content
    }
}
