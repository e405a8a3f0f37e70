using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using ZenbeMex.Loading;
using GalnoRas.Parser.Legacy.Extractors.Text.Utility;
using GalnoRas.Parser.Legacy.Internal.Logging;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
#if (LEGACY)
    using GalnoRas.Parser;
#endif

    /// <summary>
    /// This class extracts plain text from specified CHM (Compiled HTML Help) document.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ChmTextExtractor : TextExtractor, IHighlightExtractor, IPageTextExtractor, ISearchable, IRegexSearchable, IStructuredExtractor
    {
        private const int MaxExtractedText = 1600;

        private string text;
        private IList<string> pages;

        private IList<TableOfContentsItem> tableOfContents;
        private TextReader lineReader;

        /// <summary>
        /// Returns number of pages in the document.
        /// </summary>
        public int PageCount
        {
            get
            {
                // Page count of CHM is the count of CHM entries.
                Initialize();
                return this.pages.Count;
            }
        }

        /// <summary>
        /// Returns table of contents extracted from CHM documents and defined in the HHC file.
        /// <para>CHM file contents is derived from sitemap markup in an HTML syntax.</para>
        /// </summary>
        /// <para>Collection is lazily initialized when the property is accessed first time.</para>
        public IList<TableOfContentsItem> TableOfContents
        {
            get
            {
                Initialize();
                return this.tableOfContents;
            }
        }

        private TextReader LineReader
        {
            get
            {
                if (this.lineReader == null)
                {
                    this.lineReader = CreateLineReader();
                }
                return this.lineReader;
            }
            set
            {
                if (this.lineReader != null)
                {
                    this.lineReader.Dispose();
                }
                this.lineReader = value;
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
            LogHelper.IncrementUsingApi(LogHelper.Classes.ChmTextExtractor, 1);
            Searcher.Perform(options, handler, keywords);
            Searcher.Perform(options, handler, searchEngine, keywords, ExtractText());
            Reset();
        }

        /// <summary>
        /// Searches text using regular expression and sends results to specified handler.
        /// </summary>
        /// <param name="expression">The regular expression.</param>
        /// <param name="handler">Handler to receive search results.</param>
        /// <param name="searchOptions">The regular expression search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.ChmTextExtractor, 1);
            RegexSearchUtil.PerformSearch(this, expression, handler, searchOptions);
        }

        /// <summary>
        /// Extracts text highlights.
        /// </summary>
        /// <param name="highlightOptions">Options specify location and length of highlighted text.</param>
        /// <returns>List of highlighted text parts.</returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.ChmTextExtractor, 1);
            return HighlightsUtil.ExtractHighlights(this.ExtractText(), highlightOptions);
        }

        /// <summary>
        /// Extracts structured content of entire CHM document. Extracted data are sent to <c>StructuredHandler &lt; T &gt;</c> object.
        /// </summary>
        /// <param name="handler">Specifies the output destination.</param>
        public void ExtractStructured(StructuredHandler handler)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.ChmTextExtractor, 1);
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            StructuredHandlerDecorator decorator = new StructuredHandlerDecorator(handler);
            ChmKit chm = new ChmKit(CreateSource());
            try
            {
                IList<string> entryNames = chm.GetEntryNames();
                handler.StartElement(new DocumentProperties());
                for (int i = 0, count = entryNames.Count; i < count; i++)
                {
                    string entryName = entryNames[i];
                    handler.StartElement(new SectionProperties(entryName));
                    using (Stream stream = chm.GetEntryStream(entryName))
                    {
                        DocumentReader.Read(stream, decorator, null);
                    }

                    handler.EndElement();
                }

                handler.EndElement();
            }
            finally
            {
                chm.Dispose();
            }
        }

        /// <summary>
        /// Resets the state of the extractor.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            LineReader = null;
        }

        /// <summary>
        /// Extracts text from individual page of CHM document.
        /// </summary>
        /// <param name="pageIndex">Zero based index of page which contents should be extracted.</param>
        /// <returns>Returns the text contents of the specified page.</returns>
        /// <exception cref="GalnoRasParserException"><paramref name="pageIndex"/> is outside the valid range of page indexes.</exception>
        public string ExtractPage(int pageIndex)
        {
            LogHelper.IncrementUsingApi(LogHelper.Classes.ChmTextExtractor, 1);
            if (!ArgumentValidator.IsValidIndex(this.PageCount, pageIndex))
            {
                throw new GalnoRasParserException(ExceptionMessages.PageIndexOutOfRange);
            }
            Initialize();
            return this.pages[pageIndex];
        }

        /// <summary>
        /// Returns line read from the <see cref="LineReader"/>.
        /// </summary>
        protected override string PrepareLine()
        {
            return this.LineReader.ReadLine();
        }

        /// <summary>
        /// Returns extracted text.
        /// </summary>
        /// <returns>Returns extracted text.</returns>
        protected override string ExtractText()
        {
            Initialize();
            return this.text;
        }

        /// <summary>
        /// Releases managed resources allocated by the instance of the <see cref="ChmTextExtractor"/> class. 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.lineReader != null)
            {
                this.lineReader.Dispose();
                this.lineReader = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Extracts pages from CHM entries.
        /// </summary>
        /// <param name="chm">ChmKit object extracts CHM entries.</param>
        /// <param name="isPageExtractor">Indicates whether the whole text of every entry is required.</param>
        /// <returns>For page extraction returns raw text of every entry.
        /// Otherwise returns entry texts truncated to the maximum length of extracted text.</returns>
        private static IList<string> ExtractPages(ChmKit chm, bool isPageExtractor)
        {
            IList<string> result = new List<string>();

            int totalLength = 0;
            for (int i = 0; i < chm.GetEntryNames().Count; i++)
            {
                using (Stream stream = chm.GetEntryStream(chm.GetEntryNames()[i]))
                {
                    stream.Position = 0;
                    ZenbeMex.LoadOptions loadOptions = new ZenbeMex.LoadOptions();
                    loadOptions.ResourceLoadingCallback = new ChmWordsResourceLoadingCallback();
                    ZenbeMex.PlainTextDocument pageDocument = new ZenbeMex.PlainTextDocument(stream, loadOptions);
                    if (isPageExtractor)
                    {
                        result.Add(pageDocument.Text);
                    }
                    else
                    {
                        string pageText = pageDocument.Text;

                        if (totalLength < MaxExtractedText)
                        {
                            string pageExtractConcated = totalLength + pageText.Length + Environment.NewLine.Length < MaxExtractedText
                                ? pageDocument.Text
                                : pageDocument.Text.Substring(0, Math.Max(0, MaxExtractedText - totalLength - Environment.NewLine.Length));

                            result.Add(pageExtractConcated);
                        }
                        else
                        {
                            return result;
                        }
                    }

                    totalLength += result[i].Length + Environment.NewLine.Length;
                }
            }

            return result;
        }

        /// <summary>
        /// Lazily extracts and initializes necessary data: text, pages and structured content.
        /// </summary>
        private void Initialize()
        {
            if (this.text != null)
            {
                return;
            }
            ChmKit chm = new ChmKit(CreateSource());
            try
            {
                bool isPageExtractor = ArgumentValidator.IsPageTextExtractor(this);
                this.pages = ExtractPages(chm, isPageExtractor);
                this.tableOfContents = new ReadOnlyCollection<TableOfContentsItem>(chm.GetTableOfContents(this));
                if (!isPageExtractor)
                {
                    string lastPage = (this.pages.Count == 0 ? string.Empty : this.pages[this.pages.Count - 1]) + Environment.NewLine + LegacyConstants.MaxExtractedTextReachedMessage;
                    if (this.pages.Count > 0)
                    {
                        this.pages[this.pages.Count - 1] = lastPage;
                    }
                    else
                    {
                        this.pages.Add(lastPage);
                    }
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < this.pages.Count - 1; i++)
                {
                    sb.AppendLine(this.pages[i]);
                }
                sb.Append(this.pages.Count == 0 ? string.Empty : this.pages[this.pages.Count - 1]);
                this.text = sb.ToString();
            }
            finally
            {
                chm.Dispose();
            }
        }

        /// <summary>
        /// Retrieves new text reader object using extracted text.
        /// </summary>
        /// <returns>Returns new instance of string reader.</returns>
        private TextReader CreateLineReader()
        {
            return new StringReader(this.ExtractText());
        }

        /// <summary>
        /// Resource loading callback skips all external resources.
        /// </summary>
        private class ChmWordsResourceLoadingCallback : IResourceLoadingCallback
        {
            public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
            {
                return ResourceLoadingAction.Skip;
            }
        }

        /// <summary>
        /// This class decorator filters invalid element types for extracted CHM structured content.
        /// </summary>
        private class StructuredHandlerDecorator : StructuredHandler
        {
            private readonly StructuredHandler decorated;
            public StructuredHandlerDecorator(StructuredHandler decorated)
            {
                this.decorated = decorated;
            }
            protected override void OnStartElement(StructuredElementProperties elementProperties)
            {
                switch (elementProperties.ElementType)
                {
                    case StructuredElementType.Document:
                    case StructuredElementType.Page:
                        break;
                    default:
                        this.decorated.StartElement(elementProperties);
                        break;
                }
            }

            protected override void OnEndElement()
            {
                StructuredElementProperties properties = this[0];
                if (properties != null)
                {
                    switch (properties.ElementType)
                    {
                        case StructuredElementType.Document:
                        case StructuredElementType.Page:
                            break;
                        default:
                            this.decorated.EndElement();
                            break;
                    }
                }
            }

            protected override void OnText(TextProperties elementProperties, string text)
            {
                this.decorated.Text(elementProperties, text);
            }
        }

    }
}
