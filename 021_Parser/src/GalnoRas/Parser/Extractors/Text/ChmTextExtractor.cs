namespace GalnoRas.Parser.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using ZenbeMex.Loading;
    using GalnoRas.Parser.Extractors;
    using GalnoRas.Parser.Tasks.Search;

    /// <summary>
    /// Represents the CHM helper document (HTML Help) text extractor.
    /// </summary>
    public sealed class ChmTextExtractor : TextExtractor, IHighlightExtractor, IPageTextExtractor, ISearchable, IRegexSearchable, IStructuredExtractor
    {
        /// <summary>
        /// Caches the joined text of all pages. A non-null value means the package has already been
        /// read, and EnsureTableOfContents returns early.
        /// </summary>
        private string fullText;
        /// <summary>
        /// Despite the name, this holds the extracted text of each HHC page, not file names.
        /// ExtractPage returns entries from it directly.
        /// </summary>
        private IList<string> hhcFiles;
        private IList<TableOfContentsItem> tableOfContents;
        /// <summary>
        /// The reader is created lazily over fullText. Reset disposes it, so the next PrepareLine
        /// starts again from the first line.
        /// </summary>
        private TextReader reader;

        /// <summary>
        /// Gets the number of pages in the CHM helper document. One HHC file corresponds to one page.
        /// </summary>
        public int PageCount
        {
            get
            {
                // Loading the package also fills hhcFiles. Without this call, Count would be read
                // from a null list.
                this.EnsureTableOfContents();
                return this.hhcFiles.Count;
            }
        }

        /// <summary>
        /// Gets the table of contents from the CHM helper document.
        /// </summary>
        public IList<TableOfContentsItem> TableOfContents
        {
            get
            {
                this.EnsureTableOfContents();
                return this.tableOfContents;
            }
        }

        private TextReader GetReader()
        {
            if (this.reader == null)
            {
                this.reader = this.ExtractTextReader();
            }

            return this.reader;
        }

        /// <summary>
        /// Any previous reader is disposed before it is replaced. SetReader(null) therefore
        /// releases the reader and forces a new one on next use.
        /// </summary>
        private void SetReader(TextReader value)
        {
            if (this.reader != null)
            {
                this.reader.Dispose();
            }

            this.reader = value;
        }

        /// <summary>
        /// Searches for the keywords.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="keywords">The keywords.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="options"/> or <paramref name="handler"/> or <paramref name="keywords"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="keywords"/>  contains empty keyword.</exception>
        /// <exception cref="GalnoRasParserException"><paramref name="options"/> contains wrong settings.</exception>
        /// <exception cref="GalnoRasParserException">Document is disposed.</exception>
        /// <exception cref="GalnoRasParserException">Document is encrypted and password is not specified or incorrect.</exception>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Search\Search.cs" region="SearchForKeywords" lang="cs" title="Searching with contextual highlighting" />
        /// </example>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            this.Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Searches for the keywords.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchEngine">The search engine.</param>
        /// <param name="keywords">The keywords.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="options"/> or <paramref name="handler"/> or <paramref name="keywords"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="keywords"/>  contains empty keyword.</exception>
        /// <exception cref="GalnoRasParserException"><paramref name="options"/> contains wrong settings.</exception>
        /// <exception cref="GalnoRasParserException">Document is disposed.</exception>
        /// <exception cref="GalnoRasParserException">Document is encrypted and password is not specified or incorrect.</exception>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Search\SearchEngine.cs" region="SearchForKeywordsAndCustomSearchEngine" lang="cs" title="Searching with custom search implementation" />
        /// </example>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            // Arguments are validated before the document is read, so bad input fails without
            // loading the package.
            SearchTask.ValidateArguments(options, handler, keywords);
            SearchTask.Execute(options, handler, searchEngine, keywords, this.ExtractText());
            // Searching reads the full text, so the extractor is reset afterwards and line-by-line
            // extraction starts from the beginning again.
            this.Reset();
        }

        /// <summary>
        /// Searches with regex expression.
        /// </summary>
        /// <param name="expression">The regular expression.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="expression"/> or <paramref name="handler"/> or <paramref name="searchOptions"/> is <c>null</c>.</exception>
        /// <exception cref="GalnoRasParserException">Document is disposed.</exception>
        /// <exception cref="GalnoRasParserException">Document is encrypted and password is not specified or incorrect.</exception>
        /// <exception cref="GalnoRasParserException">Regular expression is incorrect.</exception>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Search\SearchWithRegex.cs" region="SearchWithRegularExpressionAndContextualHighlighting" lang="cs" title="Searching with regular expression and context" />
        /// </example>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            RegexSearchTask.Execute(this, expression, handler, searchOptions);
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
            var text = this.ExtractText();
            return HighlightExtractor.ExtractHighlights(text, highlightOptions);
        }

        /// <summary>
        /// Extracts the structured document text and formatting.
        /// </summary>
        /// <param name="handler">The extractor handler.</param>
        /// <example>
        /// <code source="Examples\CSharp\Extractor\Text\Structured\Structured.cs" region="ExtractStructured" lang="cs" title="Extract structured document text and formatting" />
        /// </example>
        public void ExtractStructured(StructuredHandler handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(ParserStrings.ArgumentNull_Handler);
            }

            // Each HHC stream is loaded as its own document, which emits its own Document and Page
            // elements. The wrapper drops these so the single outer document and per-page sections
            // opened here stay the only ones.
            var wrapper = new ElementTypeDetectionHandler(handler);
            using (var chmPackage = new ChmPackage(this.Stream))
            {
                var hhcFiles = chmPackage.GetHhcFiles();

                //Create an empty document properties container
                handler.StartElement(new DocumentProperties());

                //Iterate over the pages in the document
                var pages = LicenseHelper.LimitPageCount(hhcFiles.Count);
                for (int pageIndex = 0; pageIndex < pages; pageIndex++)
                {
                    var hhc = hhcFiles[pageIndex];
                    // The section start and end go to the unwrapped handler so that they are not
                    // filtered out.
                    handler.StartElement(new SectionProperties(hhc));
                    using (var hhcStream = chmPackage.GetHhc(hhc))
                    {
                        StructuredLoader.Load(hhcStream, wrapper, null);
                    }

                    handler.EndElement();
                }

                // The evaluation message is emitted inside the document element, before the
                // document is closed.
                LicenseHelper.AddEvaluationMessage(handler);
                handler.EndElement();
            }
        }

        /// <summary>
        /// Reset text extractor to initial state.
        /// </summary>
        public override void Reset()
        {
            // Both the base state and the cached reader are cleared. Clearing only one would leave
            // PrepareLine resuming mid-text.
            base.Reset();
            this.SetReader(null);
        }

        /// <summary>
        /// Extracts the text from specified page by specified page index.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <returns>The page text.</returns>
        /// <exception cref="GalnoRasParserException"><paramref name="pageIndex"/> is out of range.</exception>
        /// <exception cref="GalnoRasParserException">Document is disposed.</exception>
        /// <exception cref="GalnoRasParserException">Document is encrypted and password is not specified or incorrect.</exception>
        public string ExtractPage(int pageIndex)
        {
            // The license check comes first, so pages beyond the evaluation limit fail even when
            // they exist.
            if (!LicenseHelper.IsPageAllowed(this.Stream, pageIndex))
            {
                throw new GalnoRasParserException(ParserStrings.PageIndexOutOfRange);
            }

            this.EnsureTableOfContents();
            // This returns text that may be truncated. When unlicensed, the last page also carries
            // the evaluation message.
            return this.hhcFiles[pageIndex];
        }

        /// <summary>
        /// Prepares the next document line to extract.
        /// </summary>
        protected override string PrepareLine()
        {
            return this.GetReader().ReadLine();
        }

        /// <summary>
        /// Extracts the entire text of the document.
        /// </summary>
        protected override string ExtractText()
        {
            this.EnsureTableOfContents();
            return this.fullText;
        }

        /// <summary>
        /// Called when document resources are disposed.
        /// </summary>
        /// <param name="disposing"><c>true</c> if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // The reader is released before base disposal. It only wraps an in-memory string, so
            // order matters only for consistency.
            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns one text entry per HHC file. When fullText is false, the combined length,
        /// counting one newline per page, is capped at 1600 characters, and the remaining files are
        /// skipped.
        /// </summary>
        private static IList<string> Convert2Text(ChmPackage chmPackage, bool fullText)
        {
            var pages = new List<string>();
            var allHhc = chmPackage.GetHhcFiles();
            var length = 0;
            for (int i = 0; i < allHhc.Count; i++)
            {
                using (Stream hhcStream = chmPackage.GetHhc(allHhc[i]))
                {
                    // The stream is rewound so the document load starts at the first byte.
                    hhcStream.Position = 0;
                    
                    var loadOptions = new ZenbeMex.LoadOptions
                    {
                        ResourceLoadingCallback = new RCallback()
                    };

                    var hhc = new ZenbeMex.PlainTextDocument(hhcStream, loadOptions);
                    if (fullText)
                    {
                        pages.Add(hhc.Text);
                    }
                    else
                    {
                        var hhcText = hhc.Text;
                        // Example with a two-character newline: pages of 1000 and 900 characters.
                        // The first page is kept whole and length becomes 1002. The second is cut
                        // to 1600 - 1002 - 2 = 596 characters, and length reaches 1600, so the
                        // loop stops before a third file.
                        if (length < 1600)
                        {
                            var hhcTextValue = length + hhcText.Length + Environment.NewLine.Length < 1600
                                ? hhc.Text
                                : hhc.Text.Substring(0, Math.Max(0, 1600 - length - Environment.NewLine.Length));

                            pages.Add(hhcTextValue);
                        }
                        else
                        {
                            break;
                        }
                    }

                    // pages[i] is valid here because the loop breaks before reaching this line
                    // whenever nothing was added for index i.
                    length += pages[i].Length + Environment.NewLine.Length;
                }
            }

            return pages;

        }

        private void EnsureTableOfContents()
        {
            // fullText doubles as the loaded flag. Reset does not clear it, so the package is read
            // at most once per instance.
            if (this.fullText != null)
            {
                return;
            }

            using (var chmPackage = new ChmPackage(this.Stream))
            {
                var isLicensed = LicenseHelper.IsLicensed();
                this.hhcFiles = ChmTextExtractor.Convert2Text(chmPackage, isLicensed);
                // The table of contents is wrapped read-only, so callers cannot change the cached
                // list.
                this.tableOfContents = new System.Collections.ObjectModel.ReadOnlyCollection<TableOfContentsItem>(chmPackage.GetTableOfContents(this));

                if (!isLicensed)
                {
                    // The evaluation message is appended to the last page. If the package has no
                    // pages, it becomes the only page.
                    var lastIndex = this.hhcFiles.Count == 0 ? string.Empty : this.hhcFiles[this.hhcFiles.Count - 1];
                    lastIndex += Environment.NewLine + LicenseChecker.EvalMsgMdf;
                    if (this.hhcFiles.Count > 0)
                    {
                        this.hhcFiles[this.hhcFiles.Count - 1] = lastIndex;
                    }
                    else
                    {
                        this.hhcFiles.Add(lastIndex);
                    }
                }
            }

            var sb = new StringBuilder();
            // Pages are joined with newlines and no trailing newline. For example, three pages
            // give two separators.
            for (int i = 0; i < this.hhcFiles.Count - 1; i++)
            {
                sb.AppendLine(this.hhcFiles[i]);
            }

            if (this.hhcFiles.Count > 0)
            {
                sb.Append(this.hhcFiles[this.hhcFiles.Count - 1]);
            }

            this.fullText = sb.ToString();
        }

        private TextReader ExtractTextReader()
        {
            return new StringReader(this.ExtractText());
        }

        private sealed class RCallback : IResourceLoadingCallback
        {

            public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
            {
                return ResourceLoadingAction.Skip;
            }

        }

        /// <summary>
        /// Forwards everything to the wrapped handler except the Document and Page elements
        /// produced by each nested load.
        /// </summary>
        private sealed class ElementTypeDetectionHandler : StructuredHandler
        {
            private readonly StructuredHandler handler;

            public ElementTypeDetectionHandler(StructuredHandler handler)
            {
                this.handler = handler;
            }

            protected override void OnStartElement(StructuredElementProperties element)
            {
                switch (element.ElementType)
                {
                    case StructuredElementType.Document:
                    case StructuredElementType.Page:
                        //do  not export information about those element types
                        break;

                    default:
                        this.handler.StartElement(element);
                        break;
                }
            }

            protected override void OnEndElement()
            {
                // Only ends of elements whose starts were forwarded are passed on, which keeps the
                // wrapped handler's start and end calls balanced.
                var element = this[0];
                if (element != null)
                {
                    switch (element.ElementType)
                    {
                        case StructuredElementType.Document:
                        case StructuredElementType.Page:
                            //ignore element
                            break;

                        default:
                            this.handler.EndElement();
                            break;
                    }
                }
            }

            protected override void OnText(TextProperties element, string text)
            {
                this.handler.Text(element, text);
            }
        }
    }
}
