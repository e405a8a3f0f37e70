using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;

namespace GalnoRas.Parser
{
    /// <summary>
    /// This class allows to parse documents and performs the following tasks:
    /// 1. Extraction of text, metadata and embedded images.
    /// 2. Detection and extraction of document structure information including fonts and styles for text.
    /// 3. Detection and extraction of container and attachment information including attachment type, size and file name.
    /// 4. Extraction of Table of Contents items and bookmarks.
    /// 5. Extraction of worksheets and individual cell data from Excel spreadsheets.
    /// 6. Search of simple and regular expression text.
    /// 7. Location of search results for navigation and highlight in source documents.
    /// </summary>
    public sealed partial class Parser : IDisposable
    {
        private readonly ByteCounter byteCounter;
        private readonly PageLimiter pageLimiter;
        private readonly LogWriter logger;
        private DocumentBase parserImpl;
        private Features supportedFeatures;

        /// <summary>
        /// Initializes static members of the <see cref="Parser"/> class.
        /// </summary>
        static Parser()
        {
            // This runs once per AppDomain, before the first Parser is created or any static
            // member is used. If it throws, the type cannot be initialized and every later use
            // fails with TypeInitializationException.
            DocumentUtilities.ApplyLicenses();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class from the Uri.
        /// </summary>
        /// <param name="uri">Document Uri.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="parserSettings">Optional common parser settings.</param>
        public Parser(Uri uri, LoadOptions loadOptions, ParserSettings parserSettings) : this(parserSettings)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("Uri is null.");
            }
            try
            {
                var document = new MemoryStream();
                using (HttpClient client = new HttpClient())
                {
                    // The document is downloaded into memory in full before parsing, so the parser
                    // receives a seekable stream at position 0.
                    Task<Stream> stream = client.GetStreamAsync(uri);
                    // A timeout is applied only when it is strictly positive. A zero, negative or
                    // absent timeout waits without limit.
                    if (loadOptions != null && loadOptions.Timeout > TimeSpan.Zero)
                    {
                        if (!stream.Wait(loadOptions.Timeout))
                        {
                            throw new TimeoutException("The document could not be loaded within the specified timeout.");
                        }
                    }
                    else
                    {
                        stream.Wait();
                    }
                    using (Stream response = stream.Result)
                    {
                        response.CopyTo(document);
                    }
                }
                // Rewinding is required because CopyTo leaves the position at the end. Without it
                // the factory would read an empty stream.
                document.Position = 0;
                // Unlike the file and stream constructors, this path does not call AddFileSize, so
                // the downloaded bytes are not added to the byte counter.
                ConversionContext wrapperArgs = new ConversionContext(loadOptions, this.byteCounter, parserSettings?.OcrConnector, parserSettings?.ExternalResourceHandler);
                this.parserImpl = DocumentFactory2.OpenStream2(document, wrapperArgs);
                this.SetFeauters(new Features(this.parserImpl));
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class from the database connection.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="parserSettings">Optional common parser settings.</param>
        public Parser(DbConnection connection, ParserSettings parserSettings) : this(parserSettings)
        {
            try
            {
                this.parserImpl = DocumentFactory2.CreateDatabaseHandler(connection, this.byteCounter);
                this.SetFeauters(new Features(this.parserImpl));
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class from the email connection.
        /// </summary>
        /// <param name="connection">Email connection.</param>
        /// <param name="parserSettings">Optional common parser settings.</param>
        public Parser(EmailConnection connection, ParserSettings parserSettings) : this(parserSettings)
        {
            try
            {
                this.parserImpl = DocumentFactory2.CreateEmailHandler(connection, this.byteCounter);
                this.SetFeauters(new Features(this.parserImpl));
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class from path
        /// to document on the local file system.
        /// </summary>
        /// <param name="filePath">Path to document.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="parserSettings">Optional common parser settings.</param>
        public Parser(string filePath, LoadOptions loadOptions, ParserSettings parserSettings) : this(parserSettings)
        {
            try
            {
                this.parserImpl = DocumentFactory2.OpenFile(filePath, new ConversionContext(loadOptions, this.byteCounter, parserSettings?.OcrConnector, parserSettings?.ExternalResourceHandler));
                // The source size is counted only after the factory succeeds. A file that fails to
                // open adds nothing.
                this.byteCounter.AddFileSize(this.parserImpl.GetSource());
                this.SetFeauters(new Features(this.parserImpl));
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class from input stream.
        /// </summary>
        /// <param name="document">Input stream.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <param name="parserSettings">Optional common parser settings.</param>
        public Parser(Stream document, LoadOptions loadOptions, ParserSettings parserSettings) : this(parserSettings)
        {
            try
            {
                this.parserImpl = DocumentFactory2.OpenStream2(document, new ConversionContext(loadOptions, this.byteCounter, parserSettings?.OcrConnector, parserSettings?.ExternalResourceHandler));
                // The same counting order applies as for files. A stream that fails to open is
                // never measured.
                this.byteCounter.AddFileSize(this.parserImpl.GetSource());
                this.SetFeauters(new Features(this.parserImpl));
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// This wraps a parser that is already open, for example a nested item. No byte counting or
        /// load options are applied. The instance takes ownership and disposes the wrapped parser
        /// in Dispose.
        /// </summary>
        internal Parser(DocumentBase parser, ParserSettings settings) : this(settings)
        {
            this.parserImpl = parser;
            this.SetFeauters(new Features(this.parserImpl));
        }

        /// <summary>
        /// Every public constructor chains here first. The logger is created before the try block
        /// so the catch can log failures of the counters or the capacity check. When no slot is
        /// available, CapacityLimits.TryAcquire makes construction fail before any document is
        /// opened.
        /// </summary>
        private Parser(ParserSettings settings)
        {
            // A null settings object gives a LogWriter built from a null logger. Every catch block
            // in the class relies on this field being non-null.
            this.logger = new LogWriter(settings?.Logger);
            try
            {
                this.byteCounter = new ByteCounter();
                this.pageLimiter = new PageLimiter();
                if (!CapacityLimits.TryAcquire())
                {
                    throw new GalnoRasParserException(ResourcePaths.GetTempPath());
                }
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gets a value indicating which option group are supported.
        /// </summary>
        public Features Features
        {
            get
            {
                return this.supportedFeatures;
            }
        }

        /// <summary>
        /// This stores the feature set computed once at construction. Every public member consults
        /// it before calling the parser.
        /// </summary>
        private void SetFeauters(Features features)
        {
            this.supportedFeatures = features;
        }

        internal ByteCounter GetEngineFactory()
        {
            return this.byteCounter;
        }

        #region Statics
        /// <summary>
        /// Returns information about file, like a size, creation date, etc.
        /// Password is not required.
        /// </summary>
        /// <param name="filePath">Path to document.</param>
        /// <returns>Returns information about file, like a size, creation date, etc.</returns>
        public static Options.FileInfo GetFileInfo(string filePath)
        {
            return GetFileInfo(filePath, null);
        }

        /// <summary>
        /// Returns information about file, like a size, creation date, etc.
        /// </summary>
        /// <param name="filePath">Path to document.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <returns>Returns information about file, like a size, creation date, etc.</returns>
        public static Options.FileInfo GetFileInfo(string filePath, LoadOptions loadOptions)
        {
            if (String.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("File is not set");
            }
            // The file stream is opened here and disposed after detection, so the returned info
            // must not depend on the stream remaining open.
            using (Stream stream = File.OpenRead(filePath))
            {
                return GetFileInfo(stream, loadOptions);
            }
        }

        /// <summary>
        /// Returns information about file, like a size, creation date, etc.
        /// Password is not required.
        /// </summary>
        /// <param name="document">Document stream.</param>
        /// <returns>Returns information about file, like a size, creation date, etc.</returns>
        public static Options.FileInfo GetFileInfo(Stream document)
        {
            return GetFileInfo(document, null);
        }

        /// <summary>
        /// Returns information about file, like a size, creation date, etc.
        /// </summary>
        /// <param name="document">Document stream.</param>
        /// <param name="loadOptions">Load options.</param>
        /// <returns>Returns information about file, like a size, creation date, etc.</returns>
        public static Options.FileInfo GetFileInfo(Stream document, LoadOptions loadOptions)
        {
            if (document == null)
            {
                throw new ArgumentNullException("Document is not set");
            }
            // Detection needs no Parser instance and no capacity slot, so it works without opening
            // the document.
            return FormatDetector.Instance.GetFileInfo(document, loadOptions);
        }

        #endregion

        /// <summary>
        /// Gets a preview image of a specific page.
        /// </summary>
        /// <param name="pageIndex">Page index. Starts with zero.</param>
        /// <returns>Stream with rendered page preview.</returns>
        public Stream GetPagePreview(int pageIndex)
        {
            return GetPagePreview(pageIndex, null);
        }

        /// <summary>
        /// Gets a preview image of a specific page.
        /// </summary>
        /// <param name="pageIndex">Page index. Starts with zero.</param>
        /// <param name="options">Parser options.</param>
        /// <returns>Stream with rendered page preview.</returns>
        public Stream GetPagePreview(int pageIndex, PagePreviewOptions options)
        {
            try
            {
                // Without options the document's own default preview settings are used. The
                // options are still converted before the feature check, so a conversion error
                // throws even for formats without previews.
                var pageRenderOptions = options == null ? this.parserImpl.CreatePreviewOptions() : options.ToRenderOptions();
                // Unsupported formats return null rather than throwing. Callers must check for
                // null.
                return Features.PagePreview ? this.parserImpl.GetPageStream(pageIndex, pageRenderOptions) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Generates previews of the document pages.
        /// </summary>
        /// <param name="previewOptions">Preview options.</param>
        public void GeneratePreview(PreviewOptions previewOptions)
        {
            if (previewOptions == null)
            {
                throw new ArgumentNullException("Preview options is not set");
            }
            try
            {
                // A null context means the format cannot render previews. This is reported as
                // NotSupportedException, unlike most members, which return null.
                var parserSourceProvider = this.parserImpl.CreateContext(previewOptions.BuildTileOptions());
                if (parserSourceProvider != null)
                {
                    parserSourceProvider.RenderAllPages();
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns information about parsed document.
        /// </summary>
        /// <returns>Parsed document information.</returns>
        public IDocumentInfo GetDocumentInfo()
        {
            IDocumentInfo documentInfo;
            try
            {
                documentInfo = this.parserImpl.GetDocumentInfo();
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return documentInfo;
        }

        /// <summary>
        /// Extracts text from document and returns as a stream.
        /// </summary>
        /// <returns>Text stream.</returns>
        public TextReader GetText()
        {
            TextReader textReader;
            try
            {
                // Every plain-text reader is wrapped in LimitedLineReader. Formatted-text readers
                // are not wrapped.
                textReader = Features.Text ? LimitedLineReader.Wrap(this.parserImpl.GetPageReader(null, null)) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return textReader;
        }

        /// <summary>
        /// Extracts text from document and returns as a stream.
        /// </summary>
        /// <param name="options">Text options.</param>
        /// <returns>Text stream.</returns>
        public TextReader GetText(TextOptions options)
        {
            try
            {
                TextOptions textOptions = options == null ? new TextOptions() : options;
                // The preview DPI is passed into the text settings so that coordinate-based
                // options use the same scale as page previews.
                return Features.Text ? LimitedLineReader.Wrap(this.parserImpl.GetPageReader(null, textOptions.ToTextSettings(this.parserImpl.GetPreviewDpi()))) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Extracts text from a specific page of the document and returns as a stream.
        /// </summary>
        /// <param name="pageIndex">Page index. Starts with zero.</param>
        /// <returns>Text stream.</returns>
        public TextReader GetText(int pageIndex)
        {
            TextReader textReader = null;
            try
            {
                // This returns null when text or per-page text is unsupported, or when the
                // document has no pages. An index past the end throws.
                textReader = (this.Features.Text && this.Features.TextPage && GetValidatedPageNumber(pageIndex, false)) ? LimitedLineReader.Wrap(this.parserImpl.GetPageReader(pageIndex, null)) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return textReader;
        }

        /// <summary>
        /// Extracts text from a specific page of the document and returns as a stream.
        /// </summary>
        /// <param name="pageIndex">Page index. Starts with zero.</param>
        /// <param name="options">Text options.</param>
        /// <returns>Text stream.</returns>
        public TextReader GetText(int pageIndex, TextOptions options)
        {
            try
            {
                TextOptions pageOptions = options == null ? new TextOptions() : options;
                // Raw mode changes only which page count validates the index. The default options
                // are used when options is null, and in that case raw mode is off.
                var result = this.Features.Text && Features.TextPage && GetValidatedPageNumber(pageIndex, options != null && options.UseRawModeIfPossible)
                    ? LimitedLineReader.Wrap(this.parserImpl.GetPageReader(pageIndex, pageOptions.ToTextSettings(this.parserImpl.GetPreviewDpi())))
                    : null;
                return result;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Extracts text with formatting from the document and returns as a stream.
        /// </summary>
        /// <param name="options">Formatted text options.</param>
        /// <returns>Formatted text stream.</returns>
        public TextReader GetFormattedText(FormattedTextOptions options)
        {
            TextReader textReader;
            try
            {
                FormattedTextOptions formattedTextOptions = options ?? new FormattedTextOptions();
                textReader = Features.FormattedText ? this.parserImpl.GetPageTextReader(null, formattedTextOptions.ToInternalOptions()) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return textReader;
        }

        /// <summary>
        /// Extracts text with formatting from a specific page of the document and returns as a stream.
        /// </summary>
        /// <param name="pageIndex">Page index. Starts with zero.</param>
        /// <param name="options">Formatted text options.</param>
        /// <returns>Formatted text stream.</returns>
        public TextReader GetFormattedText(int pageIndex, FormattedTextOptions options)
        {
            try
            {
                FormattedTextOptions pageOptions = options == null ? new FormattedTextOptions() : options;
                // Formatted page text always validates against the non-raw page count.
                return (this.Features.FormattedText && Features.FormattedTextPage && GetValidatedPageNumber(pageIndex, false)) ? this.parserImpl.GetPageTextReader(pageIndex, pageOptions.ToInternalOptions()) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Search text in document.
        /// </summary>
        /// <param name="keyword">Keyword to search.</param>
        /// <returns>Matches enumerator.</returns>
        public IEnumerable<SearchResult> Search(string keyword)
        {
            IEnumerable<SearchResult> searchResult;
            try
            {
                searchResult = this.Features.Search ? this.parserImpl.SearchText(keyword, new Options.SearchOptions().ToSearchSettings()) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return searchResult;
        }

        /// <summary>
        /// Search text in document.
        /// </summary>
        /// <param name="keyword">Keyword to search.</param>
        /// <param name="options">Search options.</param>
        /// <returns>Matches enumerator.</returns>
        public IEnumerable<SearchResult> Search(string keyword, SearchOptions options)
        {
            try
            {
                SearchOptions searchOptions = options == null ? new SearchOptions() : options;
                return Features.Search ? this.parserImpl.SearchText(keyword, searchOptions.ToSearchSettings()) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gets the location of the text in the document for navigation and highlighting.
        /// </summary>
        /// <param name="position">Text position provided by search.</param>
        /// <param name="isDirect">Direct or reverse text position.</param>
        /// <param name="options">Highlight options.</param>
        /// <returns>Highlign information.</returns>
        public HighlightItem GetHighlight(int position, bool isDirect, HighlightOptions options)
        {
            HighlightItem highlightItem;
            try
            {
                HighlightOptions highlightOptions = options == null ? new HighlightOptions() : options;
                highlightItem = Features.Highlight ? this.parserImpl.GetHighlight(position, isDirect, highlightOptions.ToInternalOptions()) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return highlightItem;
        }

        /// <summary>
        /// Gets the document content with structure information.
        /// </summary>
        /// <returns>XML stream.</returns>
        public XmlReader GetStructure()
        {
            try
            {
                // The reader is created with CloseInput set, so disposing the XmlReader also
                // closes the structure stream. Whitespace nodes are skipped.
                TextReader structureStream = Features.Structure ? this.parserImpl.GetStructure() : null;
                if (structureStream == null)
                {
                    return null;
                }
                else
                {
                    XmlReader xmlReader = XmlReader.Create(structureStream, new XmlReaderSettings { IgnoreWhitespace = true, CloseInput = true });
                    return xmlReader;
                }
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gets the document table of contents.
        /// </summary>
        /// <returns>TOC items.</returns>
        public IEnumerable<TocItem> GetToc()
        {
            IEnumerable<TocItem> toc;
            try
            {
                toc = Features.Toc ? this.parserImpl.GetToc() : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return toc;
        }

        /// <summary>
        /// Gets information about attached files and embedded images.
        /// </summary>
        /// <returns>Container information.</returns>
        public IEnumerable<ContainerItem> GetContainer()
        {
            IEnumerable<ContainerItem> container;
            try
            {
                container = Features.Container ? this.parserImpl.GetContainer() : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return container;
        }

        /// <summary>
        /// Gets the document metadata.
        /// </summary>
        /// <returns>Metadata items.</returns>
        public IEnumerable<MetadataItem> GetMetadata()
        {
            IEnumerable<MetadataItem> metadata;
            try
            {
                // Items with a null or empty value are dropped first, and the rest then pass
                // through MetadataFilter.LimitMetadata.
                metadata = Features.Metadata ? MetadataFilter.LimitMetadata(this.GetFiltered(this.parserImpl.GetMetadata())) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return metadata;
        }

        /// <summary>
        /// Gets detected tables on all pages of the parsed document.
        /// </summary>
        /// <returns>Page tables.</returns>
        public IEnumerable<PageTableArea> GetTables()
        {
            return GetTables(null);
        }

        /// <summary>
        /// Gets detected tables for the specified page of the parsed document.
        /// </summary>
        /// <param name="pageIndex">Page index. Starts with zero.</param>
        /// <returns>Page tables.</returns>
        public IEnumerable<PageTableArea> GetTables(int pageIndex)
        {
            return GetTables(pageIndex, null);
        }

        /// <summary>
        /// Gets information about worksheets in the parated document.
        /// </summary>
        /// <returns>The list of worksheet info structures.</returns>
        public IEnumerable<WorksheetInfo> GetWorksheetInfo()
        {
            try
            {
                if (!Features.Worksheet)
                {
                    return null;
                }

                List<WorksheetInfo> result = new List<WorksheetInfo>();
                // The upper bound is the last index, GetId minus one, clamped by the page limiter.
                // The bound is recomputed on every pass. With a value of 4 and no clamping,
                // indexes 0 to 3 are read. With a value of 0 the bound is -1, so the list stays
                // empty unless the clamp raises it. Unsupported formats return null. Unlike the
                // single-index overload, this loop does not check GetValidatedPageNumber.
                for (int index = 0; index <= this.pageLimiter.ClampIndex(this.parserImpl.GetId() - 1); index++)
                {
                    result.Add(this.parserImpl.GetWorksheetInfo(index));
                }

                return result;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Gets information about the worksheet specified by the index.
        /// </summary>
        /// <param name="worksheetIndex">The index of the worksheet.</param>
        /// <returns>The information about the worksheet or null.</returns>
        public WorksheetInfo GetWorksheetInfo(int worksheetIndex)
        {
            WorksheetInfo worksheetInfo;
            try
            {
                worksheetInfo = Features.Worksheet && GetValidatedPageNumber(worksheetIndex, false) ? this.parserImpl.GetWorksheetInfo(worksheetIndex) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return worksheetInfo;
        }

        /// <summary>
        /// Gets the collection of cells of the worksheet specified by the index.
        /// </summary>
        /// <param name="worksheetIndex">The index of the worksheet.</param>
        /// <returns>The collection of cells in the worksheet or null.</returns>
        public IEnumerable<WorksheetCell> GetWorksheetCells(int worksheetIndex)
        {
            IEnumerable<WorksheetCell> cellsCollection;
            try
            {
                // Rows are passed through CellRowFilter after reading. The overload without
                // options passes null options to the parser.
                cellsCollection = Features.Worksheet && GetValidatedPageNumber(worksheetIndex, false) ? CellRowFilter.FilterRows(this.parserImpl.GetWorksheetCells(worksheetIndex, null)) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return cellsCollection;
        }

        /// <summary>
        /// Gets the collection of cells of the worksheet specified by the index.
        /// </summary>
        /// <param name="worksheetIndex">The index of the worksheet.</param>
        /// <param name="options">The worksheet options.</param>
        /// <returns>The collection of cells in the worksheet or null.</returns>
        public IEnumerable<WorksheetCell> GetWorksheetCells(int worksheetIndex, WorksheetOptions options)
        {
            IEnumerable<WorksheetCell> cellsCollection;
            try
            {
                cellsCollection = Features.Worksheet && GetValidatedPageNumber(worksheetIndex, false) ? CellRowFilter.FilterRows(this.parserImpl.GetWorksheetCells(worksheetIndex, options)) : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return cellsCollection;
        }

        /// <summary>
        /// Generate template fields based on adjustment fields.
        /// After that it's possible to correct field area coordinates and save template fields as template.
        /// <param name="options">The adjustment options.</param>
        /// </summary>
        public IEnumerable<TemplateItem> GenerateAdjustmentFields(AdjustmentFieldsOptions options)
        {
            try
            {
                var generationOptions = options == null ? new AdjustmentFieldsOptions() : options;
                // The preview DPI is passed so that generated field areas match preview
                // coordinates, which the caller may then adjust.
                IEnumerable<TemplateItem> result = Features.ParseByTemplate ? this.parserImpl.GetTemplateItems(generationOptions.BuildContext(this.parserImpl.GetPreviewDpi())) : null;
                return result;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Parses document by template.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <returns>Parsed document data.</returns>
        public DocumentData ParseByTemplate(Template template)
        {
            return ParseByTemplate(template, null);
        }

        /// <summary>
        /// Parses document by template.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="options">Parse by template options.</param>
        /// <returns>Parsed document data.</returns>
        public DocumentData ParseByTemplate(Template template, ParseByTemplateOptions options)
        {
            try
            {
                ParseByTemplateOptions parseTemplateOptions = options == null ? new ParseByTemplateOptions() : options;
                // The template is not checked for null here. Handling it is left to ExtractData.
                DocumentData documentData = Features.ParseByTemplate ? this.parserImpl.ExtractData(template, parseTemplateOptions.ToParseRequest(this.parserImpl.GetPreviewDpi())) : null;
                return documentData;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Parses document by several templates.
        /// </summary>
        /// <param name="templateCollection">The template collection.</param>
        /// <param name="options">Parse by template options.</param>
        /// <returns>Parsed document data.</returns>
        public DocumentData ParseByTemplate(TemplateCollection templateCollection, ParseByTemplateOptions options)
        {
            try
            {
                ParseByTemplateOptions parseTemplateOptions = options == null ? new ParseByTemplateOptions() : options;
                DocumentData documentData = Features.ParseByTemplate ? this.parserImpl.ExtractCollectionData(templateCollection, parseTemplateOptions.ToParseRequest(this.parserImpl.GetPreviewDpi())) : null;
                return documentData;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Parses document by template and without containing document specified fields.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <returns>Parsed document data.</returns>
        [Obsolete("Use ParseByTemplate methods instead")]
        public IEnumerable<DocumentPageData> ParsePagesByTemplate(Template template)
        {
            return ParsePagesByTemplate(template, null);
        }

        /// <summary>
        /// Parses document by template and without containing document specified fields.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="options">Parse by template options.</param>
        /// <returns>Parsed document data.</returns>
        [Obsolete("Use ParseByTemplate methods instead")]
        public IEnumerable<DocumentPageData> ParsePagesByTemplate(Template template, ParseByTemplateOptions options)
        {
            try
            {
                ParseByTemplateOptions parseTemplateOptions = options == null ? new ParseByTemplateOptions() : options;
                IEnumerable<DocumentPageData> result = Features.ParseByTemplate ? this.parserImpl.ParsePagesByTemplate(template, parseTemplateOptions.ToParseRequest(this.parserImpl.GetPreviewDpi())) : null;
                return result;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Parses document by auto detect parser.
        /// </summary>
        /// <returns>Parsed document data.</returns>
        public DocumentData ParseForm()
        {
            DocumentData documentData;
            try
            {
                documentData = Features.ParseForm ? this.parserImpl.ParseForm() : null;
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message, e);
                throw;
            }
            return documentData;
        }

        /// <summary>
        /// Dispose all resources.
        /// </summary>
        public void Dispose()
        {
            // This class has no finalizer, so suppressing finalization has no effect on cleanup.
            // Disposal is idempotent because the field is nulled after the first call. Any later
            // member call reaches a null parserImpl and fails.
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // The disposing flag is always true in the shown call paths.
            if (disposing && this.parserImpl != null)
            {
                this.parserImpl.Dispose();
                this.parserImpl = null;
            }
        }

        /// <summary>
        /// Decides whether a page or worksheet index may be read. It returns false, so the caller
        /// yields null, only when the document reports zero pages. Otherwise it returns true or
        /// throws. In raw mode the count comes from GetPageTextCount; otherwise the value of GetId
        /// is the count.
        /// </summary>
        private bool GetValidatedPageNumber(int index, bool useRawMode)
        {
            int pageCount = useRawMode ? this.parserImpl.GetPageTextCount() : this.parserImpl.GetId();
            if (pageCount == 0)
            {
                return false;
            }
            // The page limiter is checked before the range checks, so an index beyond its limit
            // throws GalnoRasParserException even when the index would also be out of range.
            if (!this.pageLimiter.IsWithinLimit(index))
            {
                throw new GalnoRasParserException(ResourcePaths.GetCachePath());
            }
            // This separates two raw-mode failures. If the index is below GetId but not below the
            // raw count, the page exists but has no raw text, and this specific exception is
            // thrown. For example, with a raw count of 3 and GetId of 5, index 4 lands here. Index
            // 5 falls through to ArgumentOutOfRangeException.
            if (useRawMode && (index >= pageCount) && (index < this.parserImpl.GetId()))
            {
                throw new GalnoRasParserException("When the UseRawModeIfPossible option is enabled, the GetValidatedPageNumber method expects the value of the pageCount variable to be greater than the value of the index variable.");
            }
            // Negative indexes are not rejected here. They pass through to the underlying parser
            // unless the page limiter refuses them.
            if (index >= pageCount)
            {
                throw new ArgumentOutOfRangeException("pageIndex");
            }
            return true;
        }

        /// <summary>
        /// This reads the whole sequence eagerly into a new list and preserves order. A null
        /// metadata sequence would throw on enumeration.
        /// </summary>
        private IEnumerable<MetadataItem> GetFiltered(IEnumerable<MetadataItem> metadata)
        {
            var result = new List<MetadataItem>();
            foreach (var item in metadata)
            {
                if (string.IsNullOrEmpty(item.Value))
                {
                    continue;
                }
                result.Add(item);
            }

            return result;
        }

    }
}
