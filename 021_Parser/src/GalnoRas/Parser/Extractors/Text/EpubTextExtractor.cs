namespace GalnoRas.Parser.Extractors.Text
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using GalnoRas.Parser.Formatters.Plain;

    using ZenbeMex;
    
    /// <summary>
    /// Text extractor for EPUB documents.
    /// </summary>
    public sealed class EpubTextExtractor : EpubTextExtractorBase, IHighlightExtractor, ISearchable, IRegexSearchable, IStructuredExtractor
    {
        #region Search text

        /// <summary>
        /// Searches text using specified search engine and parameters.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="keywords">The list of string keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Searches text using specified search engine and parameters.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchEngine">The search engine.</param>
        /// <param name="keywords">The list of string keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            SearchHelper.CheckSearchArguments(options, handler, keywords);

            string text = ExtractText();
            Reset();

            SearchHelper.Search(options, handler, searchEngine, keywords, text);
        }

        #endregion

        #region Search with regex expression

        /// <summary>
        /// Searches text with regex expression.
        /// </summary>
        /// <param name="expression">The regex expression.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchOptions">The search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            ExtractorHelper.SearchWithRegex(this, expression, handler, searchOptions);
        }

        #endregion

        #region Extract highlights

        /// <summary>
        /// Extracts highlights from document.
        /// </summary>
        /// <param name="highlightOptions">The highlight options.</param>
        /// <returns>
        /// Returns highlights.
        /// </returns>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            string text = ExtractText();
            Reset();

            return HighlightExtractor.Extract(text, highlightOptions);
        }

        #endregion

        #region Extract structured data

        /// <summary>
        /// Extracts structured data.
        /// </summary>
        /// <param name="handler">The structured handler.</param>
        public void ExtractStructured(StructuredHandler handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            StructuredHandler pageHandler = new PageSectionFilter(handler);

            for (int i = 0; i < this.Count; i++)
            {
                handler.StartElement(new DocumentProperties());
                int documentContentCount = DocumentSettings.IsScanningAll() ? this[i].Count : Math.Min(5, this[i].Count);
                for (int j = 0; j < documentContentCount; j++)
                {
                    handler.StartElement(new SectionProperties(this[i][j]));
                    string itemPath = this[i][j];
                    using (Stream stream = this.OpenContainerItem(itemPath))
                    {
                        WordsTextExtractor.ExtractStructured(stream, pageHandler, null);
                    }

                    handler.EndElement();
                }

                if (!DocumentSettings.IsScanningAll())
                {
                    handler.Text(new TextProperties(), TextConstants.TextSplitter);
                }

                handler.EndElement();
            }                
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Extracts item of EPUB package and converts it to text.
        /// </summary>
        /// <param name="itemPath">The package item path.</param>
        /// <returns>
        /// Returns text of package item in string format.
        /// </returns>
        protected override string ExtractItem(string itemPath)
        {
            using (Stream stream = OpenContainerItem(itemPath))
            {
                PlainTextDocument plainTextDocument = new PlainTextDocument(stream);
                return plainTextDocument.Text;
            }
        }

        #endregion

        #region Page section filter

        private sealed class PageSectionFilter : StructuredHandler
        {
            private readonly StructuredHandler origHandler;

            public PageSectionFilter(StructuredHandler origHandler)
            {
                this.origHandler = origHandler;
            }

            protected override void OnStartElement(StructuredElementProperties properties)
            {
                switch (properties.ElementType)
                {
                    case StructuredElementType.Document:
                    case StructuredElementType.Page:
                        // Skip documents and pages from section
                        break;
                    default:
                        this.origHandler.StartElement(properties);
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
                            // Skip documents and pages from section
                            break;
                        default:
                            this.origHandler.EndElement();
                            break;
                    }
                }
            }

            protected override void OnText(TextProperties properties, string text)
            {
                this.origHandler.Text(properties, text);
            }
        }
        
        #endregion
    }
}
