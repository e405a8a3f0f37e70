using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Aspose.Slides;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Presentation text extractor.
    /// </summary>
    /// <remarks>
    /// This extractor extracts presentation text. This includes text from titles, headers, footers, notes.
    /// Text boxes are extracted in a random order.
    /// You can change extract mode between <see cref="GalnoRas.Parser.Legacy.ExtractMode.Strict"/> which tries to extract text based on XML structure of document,
    /// and <see cref="GalnoRas.Parser.Legacy.ExtractMode.Standard"/> (default) which ignores XML structure and tries to find every occurence of each tag. 
    /// Additionally there is <see cref="IPageTextExtractor"/> interface implementation with <see cref="SlideCount"/> property and
    /// <see cref="ExtractSlide"/> method for extracting text by slide index.
    /// Extractor provides <see cref="ExtractHighlights"/> method implementation from <see cref="IHighlightExtractor"/> interface that allows providing a list of highlights as groups of x=>y sentences within x amount of words.
    /// </remarks>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class SlidesTextExtractor : SlidesTextExtractorBase, ISearchable, IHighlightExtractor, IRegexSearchable, IStructuredExtractor, IPageTextExtractor, IDocumentContentExtractor, IFastTextExtractor
    {
        private ExtractMode extractMode;
        private DocumentContent documentContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesTextExtractor"/> class for a presentation provided by a stream.
        /// </summary>
        /// <param name="stream">The stream to a presentation file.</param>
        /// <param name="loadOptions">The load options.</param>
        public SlidesTextExtractor(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            GetUsageData()[StringResources.Get(-1213572199)] = -1;
            GetUsageData()[StringResources.Get(-1213572223)] = -1;
            // Search, regex search and highlight usage start from the same value as the base
            // entry; the structured and document content entries start at -1.
            GetUsageData()[StringResources.Get(-1213585566)] = GetUsageData()[StringResources.Get(-1213572534)];
            GetUsageData()[StringResources.Get(-1213572117)] = GetUsageData()[StringResources.Get(-1213572534)];
            GetUsageData()[StringResources.Get(-1213572430)] = GetUsageData()[StringResources.Get(-1213572534)];
            extractMode = ExtractMode.Standard;
            // The presentation is set to Standard mode at once, so its reading matches the
            // ExtractMode property from the start.
            GetPresentation().SetExtractMode(extractMode);
        }

        /// <summary>
        /// Provides access to the structured contents of the document.
        /// </summary>
        public DocumentContent DocumentContent
        {
            get
            {
                GetUsageData().AddComponent(StringResources.Get(-1213572199), 1);
                CheckDisposed();
                // Created once and cached; it is disposed with this extractor.
                return documentContent ?? (documentContent = new DocumentContentImpl(this));
            }
        }

        /// <summary>
        /// Gets or sets extract mode.
        /// </summary>
        public ExtractMode ExtractMode
        {
            get { return extractMode; }
            set
            {
                // Check extract mode
                if (extractMode != value)
                {
                    // Save extract mode
                    extractMode = value;

                    // Update extract mode in presentation
                    GetPresentation().SetExtractMode(extractMode);

                    // Reset extractor
                    Reset();
                }
            }
        }

        int IPageTextExtractor.PageCount
        {
            get { return SlideCount; }
        }

        /// <summary>
        /// Extracts document structured contents (<see cref="Logging.Diagnostics"/>, <see cref="Metadata"/>, <see cref="Pages"/>, <see cref="TableOfContents"/>).
        /// </summary>
        /// <remarks>
        /// Note: StructuredHandler can collect part of <see cref="Metadata"/> and <see cref="TableOfContents"/>.
        /// With the least presentation and desire to collect all possible document data you can use <see cref="DocumentContent"/> documentContent.
        /// </remarks>
        /// <param name="handler">The structured handler.</param>
        public void ExtractStructured(StructuredHandler handler)
        {
            GetUsageData().AddComponent(StringResources.Get(-1213572223), 1);
            StructuredTextExtractor.ExtractStructured(GetSourceStream(), handler, new LoadOptions(MediaType, Encoding, Password));
        }

        /// <summary>
        /// Searches text.
        /// </summary>
        /// <remarks>The search is performed in every word. Be aware that the extract engine
        /// uses spaces for separating words, so please use correct case settings.
        /// The handler is called in progressive manner.</remarks>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search result handler.</param>
        /// <param name="keywords">The keywords to search for.</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Searches text.
        /// </summary>
        /// <remarks>
        /// Be aware that the extract engine uses spaces for separating words, so please use correct case settings.
        /// The handler is called in progressive manner.
        /// </remarks>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search result handler.</param>
        /// <param name="searchEngine">The search engine. If the search engine is omitted, the default search engine is used.</param>
        /// <param name="keywords">The keywords to search for.</param>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            GetUsageData().AddComponent(StringResources.Get(-1213585566), 1);

            // Validate
            SearchHelper.Validate(options, handler, keywords);

            // Handle exceptions
            try
            {
                // Check license
                if (SlidesHelper.IsLicensed())
                {
                    // Search slide by slide
                    SearchSlides(options, handler, searchEngine, keywords);

                    // Reset data
                    Reset();

                    // Notify handler complete
                    handler.Complete();
                }
                else
                {
                    // Extract presentation text
                    var sourceText = ExtractText();

                    // Search
                    Reset();
                    SearchHelper.Search(options, handler, searchEngine, keywords, sourceText);
                }
            }
            catch (OOXMLException exception)
            {
                throw new GalnoRasParserException(exception.Message);
            }
            catch (PptException exception)
            {
                throw new GalnoRasParserException(exception.Message);
            }
        }

        /// <summary>
        /// Searches with regular expression.
        /// </summary>
        /// <remarks>
        /// Be aware that the extract engine uses spaces for separating words, so please use correct case settings.
        /// The handler is called in progressive manner.
        /// </remarks>
        /// <param name="expression">The regular expression object to be evaluated.</param>
        /// <param name="handler">The search result handler.</param>
        /// <param name="searchOptions">The regular expression search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            GetUsageData().AddComponent(StringResources.Get(-1213572117), 1);
            RegexSearchHelper.Search(this, expression, handler, searchOptions);
        }

        /// <summary>
        /// Extracts highlights from document.
        /// </summary>
        /// <returns>Returns list of extracted highlights. List does not contains nulls nor duplicates.</returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            GetUsageData().AddComponent(StringResources.Get(-1213572430), 1);
            return HighlightsHelper.ExtractHighlights(ExtractText(), highlightOptions);
        }

        string IPageTextExtractor.ExtractPage(int pageIndex)
        {
            return ExtractSlide(pageIndex);
        }

        internal override TextReader ExtractSlide_(int slideIndex)
        {
            // Check slide index
            if (slideIndex < 0 || slideIndex >= SlideCount)
            {
                throw new ArgumentOutOfRangeException(StringResources.Get(-1213571748));
            }

            // Check slide availability
            if (!SlidesHelper.ValidateSlideIndex(GetSourceStream(), slideIndex))
            {
                throw new GalnoRasParserException(StringResources.Get(-1213571911));
            }

            // Acquire source text
            var text = GetPresentation().GetSlideText(slideIndex);

            // Return stream
            return new StringReader(ExtractSlide(slideIndex, text));
        }

        /// <summary>
        /// Releases all resources used by this <see cref="SlidesTextExtractor"/> instance.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (documentContent != null)
            {
                documentContent.Dispose();
                documentContent = null;
            }
            base.Dispose(disposing);
        }

        protected override string ExtractText()
        {
            try
            {
                var stringBuilder = new StringBuilder();

                // Check presentation object
                if (GetPresentation().GetSlideCount() > 0)
                {
                    // Every slide but the last ends with a line break; the last slide is added
                    // after the loop, without one, and gets the notice when unlicensed.
                    for (var slideIndex = 0; slideIndex < GetPresentation().GetSlideCount() - 1; slideIndex++)
                    {
                        // Extract slide text
                        stringBuilder.AppendLine(GetPresentation().GetSlideText(slideIndex));
                    }

                    // Extract slide text
                    if (!SlidesHelper.IsLicensed())
                    {
                        stringBuilder.Append(ExtractSlide(GetPresentation().GetSlideCount() - 1, GetPresentation().GetSlideText(GetPresentation().GetSlideCount() - 1)));
                    }
                    else
                    {
                        stringBuilder.Append(GetPresentation().GetSlideText(GetPresentation().GetSlideCount() - 1));
                    }
                }

                return stringBuilder.ToString();
            }
            catch (OOXMLException exception)
            {
                throw new GalnoRasParserException(exception.Message);
            }
            catch (PptException exception)
            {
                throw new GalnoRasParserException(exception.Message);
            }
        }

        /// <summary>
        /// Calls the handler for each match in one slide's text until the handler returns false or
        /// no match is left. Returns false when the handler asked to stop.
        /// </summary>
        private static bool Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords, string sourceText, int sourceTextStart)
        {
            var searchStart = 0;
            var next = true;
            SearchResult searchResult;
            do
            {
                // Search first keyword
                searchResult = (searchEngine ?? SearchHelper.DefaultSearchEngine).Search(searchStart, sourceText, options, keywords);
                if (searchResult != null)
                {
                    // Process result
                    next = handler.ProcessSearchResult(sourceTextStart == 0 ? searchResult : searchResult.AddPosition(sourceTextStart));
                    // A match with null text moves the search start to the match index only.
                    var foundTextLength = searchResult.FoundText == null ? 0 : searchResult.FoundText.Length;
                    searchStart = searchResult.Index + foundTextLength;
                }
            }
            while (next && searchResult != null);
            return next;
        }

        /// <summary>
        /// Adds the notice only when unlicensed, on the last slide, and when the text does not
        /// already end with it, ignoring case, so it is never added twice.
        /// </summary>
        private string ExtractSlide(int slideIndex, string sourceText)
        {
            // Append notice to the last slide
            var isLastSlide = slideIndex == SlideCount - 1;
            var hasNotice = sourceText.EndsWith(StringResources.Get(-1213578062), true, CultureInfo.CurrentCulture);
            if (!SlidesHelper.IsLicensed() && isLastSlide && !hasNotice)
            {
                return sourceText + Environment.NewLine + StringResources.Get(-1213578062);
            }
            return sourceText;
        }

        /// <summary>
        /// Slide texts are searched one at a time, adding lengths and the newline that ExtractText
        /// puts between slides to the offset, so the joined text is never built. For example, with
        /// a 10-char first slide, a match at index 2 of slide 2 is at 12 plus the newline length.
        /// </summary>
        private void SearchSlides(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            // Initialize source text start
            var sourceTextStart = 0;

            // Traverse all slides texts
            for (var slideIndex = 0; slideIndex < GetPresentation().GetSlideCount(); slideIndex++)
            {
                // Extract slide text
                var sourceText = GetPresentation().GetSlideText(slideIndex);

                // Search
                if (!Search(options, handler, searchEngine, keywords, sourceText, sourceTextStart))
                {
                    // The handler asked to stop, so later slides are not searched.
                    return;
                }

                // Update source text start
                sourceTextStart += sourceText.Length + Environment.NewLine.Length;
            }
        }

        private sealed class DocumentContentImpl : DocumentContent
        {
            private SlidesDocument presentation;

            public DocumentContentImpl(SlidesTextExtractor extractor)
            {
                presentation = extractor.GetPresentation();
                // Unlicensed use shows at most five pages; for example, 12 slides give 5, and 3
                // slides give 3.
                PageCount = SlidesHelper.IsLicensed() ? presentation.GetSlideCount() : Math.Min(presentation.GetSlideCount(), 5);
            }

            public override DocumentPage GetPage(int pageIndex)
            {
                CheckDisposed();
                return presentation.GetPage(pageIndex);
            }

            public override Size GetPageSize(int pageIndex)
            {
                CheckDisposed();
                return presentation.GetPageSize(pageIndex);
            }

            public override IList<TextArea> GetTextAreas(int pageIndex, TextAreaSearchOptions options)
            {
                CheckDisposed();
                return presentation.GetTextAreas(pageIndex, options);
            }

            public override IList<ImageArea> GetImageAreas(int pageIndex, ImageAreaSearchOptions options)
            {
                return presentation.GetImageAreas(pageIndex, options);
            }

            protected override void Dispose(bool disposing)
            {
                // The presentation belongs to the extractor, which disposes it in its base
                // class, so only the reference is dropped here.
                presentation = null;
                base.Dispose(disposing);
            }
        }
    }
}
