using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Slides;
using GalnoRas.Parser.Searching.Internal;

using GalnoRas.Parser.Util;
using GalnoRas.Parser.Notification;

namespace GalnoRas.Parser.Extractors.Text
{
    /// <summary>
    /// Extracts text from slides documents such as POTX, PPT, PPTX, ODP.
    /// </summary>
    /// 
    /// <example>
    /// <h3>Opening and extracting text from slides document</h3>
    /// <code language="csharp">
    /// // Opening a file and extracting text from it
    /// using (var stream = new FileStream("Sample.pptx", FileMode.Open))
    /// using (SlidesTextExtractor extractor = new SlidesTextExtractor(stream, null))
    /// {
    ///     var text = extractor.ExtractAll();
    /// }
    /// </code>
    /// </example>
    public sealed class SlidesTextExtractor : SlidesTextExtractorBase, ISearchable, IHighlightExtractor, IRegexSearchable, IStructuredExtractor, IPageTextExtractor, IDocumentContentExtractor, IFastTextExtractor
    {
        /// <summary>
        /// Setting this property through ExtractMode also pushes the value to the access provider
        /// and restarts reading.
        /// </summary>
        private ExtractMode extractMode;
        private DocumentContent documentContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlidesTextExtractor"/> class.
        /// </summary>
        /// <param name="stream">An input stream containing the contents of the file.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <exception cref="ArgumentNullException"><c>stream</c> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><c>stream</c> does not support reading.</exception>
        /// <exception cref="GalnoRasParserException">An error occurred reading the contents of the <c>stream</c>.</exception>
        public SlidesTextExtractor(Stream stream, LoadOptions loadOptions)
            : base(stream, loadOptions)
        {
            this.extractMode = ExtractMode.Standard;
            // The access provider must know the mode before any slide text is read.
            SlidesAccessProvider.SetExtractionMode(ExtractMode);
        }

        /// <summary>
        /// Gets an access to document content and associated information.
        /// </summary>
        public DocumentContent DocumentContent
        {
            get
            {
                CheckDisposed();
                // Created on first access and cached. It is disposed together with this extractor.
                if (documentContent == null)
                {
                    documentContent = new DocContent(this);
                }
                return documentContent;           
            }
        }

        /// <summary>
        /// Gets or sets the extraction mode.
        /// </summary>
        public ExtractMode ExtractMode
        {
            get { return extractMode; }
            set
            {
                // Assigning the current value does nothing, so reading is not restarted
                // needlessly.
                if (extractMode != value)
                {
                    extractMode = value;
                    SlidesAccessProvider.SetExtractionMode(extractMode);
                    // Text already read was produced under the old mode, so reading restarts.
                    Reset();
                }
            }
        }

        int IPageTextExtractor.PageCount
        {
            get { return SlideCount; }
        }

        /// <summary>
        /// Extracts presentation content with text and styles.
        /// </summary>
        /// <param name="handler">The structured output handler.</param>
        /// <exception cref="ArgumentNullException"><c>handler</c> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The object is disposed.</exception>
        /// <exception cref="GalnoRasParserException">The file could not be parsed.</exception>
        public void ExtractStructured(StructuredHandler handler)
        {
            StructuredParser.Parse(GetDocumentStream(), handler, new LoadOptions(MediaType, Encoding, Password));
        }

        /// <summary>
        /// Searches the specified document for specified keywords.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="keywords">The keywords.</param>
        /// <exception cref="ArgumentNullException"><c>options</c> or <c>handler</c> or <c>keywords</c> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The extractor is disposed.</exception>
        /// <exception cref="GalnoRasParserException">The file might be corrupted or in unsupported format.</exception>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, (ISearchEngine)null, keywords);
        }

        /// <summary>
        /// Searches the specified document for specified keywords using specific search implementation.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchEngine">The search engine which implements <see cref="ISearchEngine"/>.
        /// If value is <c>null</c> the default search engine is used for searching.</param>
        /// <param name="keywords">The keywords.</param>
        /// <exception cref="ArgumentNullException"><c>options</c> or <c>handler</c> or <c>keywords</c> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The extractor is disposed.</exception>
        /// <exception cref="GalnoRasParserException">The file might be corrupted or in unsupported format.</exception>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            string text = null;

            Validators.CheckSearchParameters(options, handler, keywords);

            try
            {
                // Licensed searches run slide by slide, with positions offset across slides.
                // Unlicensed searches run over the already limited full text, so matches cannot
                // reach beyond what extraction would return.
                if (LicenseVerifier.VerifyLicense())
                {
                    SearchSlides(options, handler, searchEngine, keywords);
                    // Each search leaves the extractor at the first slide, so later reads start
                    // from the beginning.
                    Reset();
                    // Complete is called only on the licensed path; on the unlicensed path the
                    // shared search routine receives the handler.
                    handler.Complete();
                }
                else
                {
                    text = ExtractText();
                    Reset();
                    Validators.Search(options, handler, searchEngine, keywords, text);
                }
            }
            catch (OOXMLException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
            catch (PptException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        /// <summary>
        /// Searches for text that matches specified regular expression.
        /// </summary>
        /// <param name="expression">The regular expression.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <exception cref="ArgumentNullException"><c>expression</c> or <c>handler</c> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The extractor is disposed.</exception>
        /// <exception cref="GalnoRasParserException">The file might be corrupted or in unsupported format.</exception>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            RegexSearchUtil.SearchWithRegex(this, expression, handler, searchOptions);
        }

        /// <summary>
        /// Extracts all highlights which matches options.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <returns>A collection of strings which match options.</returns>
        /// <exception cref="ArgumentNullException"><c>highlightOptions</c> is <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException">The extractor is disposed.</exception>
        /// <exception cref="GalnoRasParserException">The file might be corrupted or in unsupported format.</exception>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            // Highlights are taken from the full extracted text, so any licence limits on that
            // text apply to them as well.
            return HighlightsUtil.ExtractHighlights(ExtractText(), highlightOptions);
        }

        string IPageTextExtractor.ExtractPage(int pageIndex)
        {
            return ExtractSlide(pageIndex);
        }

        internal override TextReader ReadSlide(int slideIndex)
        {
            // Checked before the licence check, so an index outside the document is reported as
            // ArgumentOutOfRangeException rather than as a licence error.
            if (slideIndex < 0 || slideIndex >= SlideCount)
            {
                throw new ArgumentOutOfRangeException("slideIndex");
            }
            if (!LicenseVerifier.IsValidPageIndex(GetDocumentStream(), slideIndex))
            {
                throw new GalnoRasParserException(NoPptSupport.NoSlidesSupportMessage);
            }
            string text = SlidesAccessProvider.GetSlideText(slideIndex);
            return new StringReader(NormalizeEnding(slideIndex, text));
        }

        /// <summary>
        /// Releases the unmanaged resources used by this class and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposed before the base dispose, which also disposes the shared access provider
            // that the content object holds.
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
                StringBuilder sb = new StringBuilder();
                // An empty presentation yields an empty string, and the loop below never runs with
                // a count of zero.
                if (SlidesAccessProvider.GetSlideCount() > 0)
                {
                    // Every slide except the last is followed by a newline, so the result has no
                    // trailing newline unless the last slide's text has one.
                    for (int i = 0; i < SlidesAccessProvider.GetSlideCount() - 1; i++)
                    {
                        sb.AppendLine(SlidesAccessProvider.GetSlideText(i));
                    }
                    if (!LicenseVerifier.VerifyLicense())
                    {
                        // Unlicensed output passes the last slide through NormalizeEnding, which
                        // may append an extra line.
                        sb.Append(NormalizeEnding(SlidesAccessProvider.GetSlideCount() - 1, SlidesAccessProvider.GetSlideText(SlidesAccessProvider.GetSlideCount() - 1)));
                    }
                    else
                    {
                        sb.Append(SlidesAccessProvider.GetSlideText(SlidesAccessProvider.GetSlideCount() - 1));
                    }
                }
                return sb.ToString();
            }
            catch (OOXMLException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
            catch (PptException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
        }

        private static bool SearchText(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords, string text, int position)
        {
            // Search starts at offset 0 of this slide's text and resumes after each match.
            int index = 0;
            bool processResult = true;
            SearchResult result = null;
            do
            {
                result = (searchEngine ?? Validators.DefaultSearchEngine).Search(index, text, options, keywords);
                if (result != null)
                {
                    // Positions are relative to the slide, so a nonzero offset moves them into
                    // whole-document coordinates. For example, a match at 4 on a slide starting at
                    // 120 is reported at 124.
                    processResult = handler.ProcessSearchResult(position == 0 ? result : result.AddPosition(position));
                    // A null FoundText is counted as zero length when advancing the resume offset.
                    string foundText = result.FoundText == null ? string.Empty : result.FoundText;
                    index = result.Index + foundText.Length;
                }
            } while (processResult && result != null);
            // False means the handler asked to stop.
            return processResult;
        }

        private string NormalizeEnding(int slideIndex, string slideText)
        {
            // Compared with SlideCount from the base, which comes from the provider's slide count
            // at first use.
            bool isLastSlide = slideIndex == SlideCount - 1;
            // Case-insensitive comparison under the current culture.
            bool lineEnded = slideText.EndsWith(Eol, true, System.Globalization.CultureInfo.CurrentCulture);
            // Add one more empty line at the end of text in case of Evaluation License
            if (!LicenseVerifier.VerifyLicense())
            {
                if (isLastSlide && !lineEnded) //  if text has no final new line
                {
                    // Only for the last slide, and only if it does not already end with Eol. Other
                    // slides and licensed output are returned unchanged.
                    return slideText + Environment.NewLine + Eol;
                } 
            }
            return slideText;
        }
        
        private void SearchSlides(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            int position = 0;
            for (int i = 0; i < SlidesAccessProvider.GetSlideCount(); i++)
            {
                string slideText = SlidesAccessProvider.GetSlideText(i);
                if (!SearchText(options, handler, searchEngine, keywords, slideText, position))
                {
                    return;
                }
                // Slide offsets are the sum of previous slide lengths plus the newline that
                // ExtractText puts between slides, so offsets match positions in the extracted
                // text.
                position += slideText.Length + Environment.NewLine.Length;
            }
        }

        #region DocContent

        /// <summary>
        /// This class implements <see cref="DocumentContent"/>.
        /// </summary>
        private sealed class DocContent : DocumentContent
        {
            private SlidesAccessProvider documentContentAccess;

            /// <summary>
            /// Initializes a new instance of the <see cref="DocContent"/> class.
            /// </summary>
            /// <param name="extractor">The extractor.</param>
            public DocContent(SlidesTextExtractor extractor) 
            {
                this.documentContentAccess = extractor.SlidesAccessProvider;
                // With the evaluation limit in force, at most 5 pages are exposed; for example, a
                // 12-slide file reports 5.
                this.PageCount = License.VerifyEvaluationLimit() ? this.documentContentAccess.GetSlideCount() : Math.Min(this.documentContentAccess.GetSlideCount(), 5);
            }

            public override DocumentPage GetPage(int pageIndex)
            {
                CheckDisposed();
                // Pages, text areas and image areas are served by the extractor's own access
                // provider, so they depend on the extractor's extraction mode.
                return this.documentContentAccess.GetSlide(pageIndex);
            }

            public override IList<TextArea> GetTextAreas(int pageIndex, TextAreaSearchOptions searchOptions)
            {
                CheckDisposed();
                return this.documentContentAccess.GetTextAreas(pageIndex, searchOptions);
            }

            public override IList<ImageArea> GetImageAreas(int pageIndex, ImageAreaSearchOptions options) {
                return this.documentContentAccess.GetImageAreas(pageIndex, options);
            }

            protected override void Dispose(bool disposing)
            {
                if (documentContentAccess != null)
                {
                    // This is the same provider instance the extractor owns; the base setter
                    // disposes it with the extractor, so only the reference is dropped here.
                    documentContentAccess = null;
                }
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
