namespace GalnoRas.Parser
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.IO;
    using System.Net.Http;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using System.Xml;
    using GalnoRas.Parser.Data;
    using GalnoRas.Parser.Exceptions;
    using GalnoRas.Parser.Options;
    using GalnoRas.Parser.Templates;
    using FileInfo = GalnoRas.Parser.Options.FileInfo;

    /// <summary>
    /// Provides methods to parse text, information, preview, tables, and other data from any types of documents.
    /// </summary>
    [ComVisible(false)]
    public sealed class Parser : IDisposable
    {
        /// <summary>
        /// This is the same ContainerContext handed to every ParserContext, and GetResourceRegistry
        /// returns it.
        /// </summary>
        private readonly ContainerContext resource;
        private readonly DisplayGate helper;
        private readonly ErrorLogger2 logger;
        /// <summary>
        /// Set by the constructors and cleared by Dispose.
        /// </summary>
        private DocumentParserBase handler;
        private Features features;

        static Parser()
        {
            // The static constructor runs once per application domain, before the first Parser is
            // created or any static member is used.
            LicenseBootstrap.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class. 
        /// The document format will be recognized automatically.
        /// The configuration settings will be used.
        /// </summary>
        /// <param name="uri">The document URI.</param>
        /// <param name="loadOptions">The load options. It's used only in Tif file format. It can be null.</param>
        /// <param name="parserSettings">The configuration settings. It can be null.</param>
        public Parser(Uri uri, LoadOptions loadOptions, ParserSettings parserSettings) : this(parserSettings)
        {
            // The chained constructor has already run its file-limit check by the time a null uri
            // is rejected here.
            if (uri == null)
            {
                throw new ArgumentNullException("Uri can't be null.");
            }

            try
            {
                // The response is copied into a MemoryStream set back to position 0, so the
                // handler gets a seekable stream that starts at the first byte.
                MemoryStream ms = new MemoryStream();
                using (HttpClient client = new HttpClient())
                {
                    Task<Stream> task = client.GetStreamAsync(uri);
                    // A null loadOptions or a Timeout of zero or less waits with no limit.
                    if (loadOptions == null || loadOptions.Timeout <= TimeSpan.Zero)
                    {
                        task.Wait();
                    }
                    else
                    {
                        if (!task.Wait(loadOptions.Timeout))
                        {
                            throw new TimeoutException("The document could not be loaded within the specified timeout.");
                        }
                    }
                    using (Stream response = task.Result)
                    {
                        response.CopyTo(ms);
                    }
                }
                ms.Position = 0;

                var resourceLoader = new ParserContext(
                    loadOptions,
                    this.resource,
                    parserSettings?.OcrConnector,
                    parserSettings?.ExternalResourceHandler);

                this.handler = DocumentHandlerFactory.OpenStream2(ms, resourceLoader);
                this.Init(new Features(this.handler));
            }
            catch (Exception ex)
            {
                // Every public member logs through the logger from the settings and then rethrows
                // with throw, which keeps the original stack trace for the caller.
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class.
        /// A data connection will be used to get files.
        /// The configuration settings will be used.
        /// </summary>
        /// <param name="connection">The data connection.</param>
        /// <param name="parserSettings">The configuration settings. It can be null.</param>
        public Parser(DbConnection connection, ParserSettings parserSettings) : this(parserSettings)
        {
            try
            {
                // A database document gets no ParserContext, so the load options, OCR connector
                // and external resource handler from the settings are not passed on.
                this.handler = DocumentHandlerFactory.CreateDatabaseDocument(connection, this.resource);
                this.Init(new Features(this.handler));
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class.
        /// A data connection will be used to get files.
        /// The configuration settings will be used.
        /// </summary>
        /// <param name="connection">The data connection.</param>
        /// <param name="parserSettings">The configuration settings. It can be null.</param>
        public Parser(EmailConnection connection, ParserSettings parserSettings) : this(parserSettings)
        {
            try
            {
                // As with databases, only the connection and the shared resource context reach the
                // handler.
                this.handler = DocumentHandlerFactory.CreateEmailDocument(connection, this.resource);
                this.Init(new Features(this.handler));
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class.
        /// The document format will be recognized automatically.
        /// </summary>
        /// <param name="filePath">The document file path.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <param name="parserSettings">The configuration settings. It can be null.</param>
        public Parser(string filePath, LoadOptions loadOptions, ParserSettings parserSettings) : this(parserSettings)
        {
            try
            {
                var resourceLoader = new ParserContext(
                    loadOptions,
                    this.resource,
                    parserSettings?.OcrConnector,
                    parserSettings?.ExternalResourceHandler);

                // The handler must exist before Reset, because Reset takes the opened handler's
                // document. Init comes last so Features reflects the opened handler.
                this.handler = DocumentHandlerFactory.OpenFile(filePath, resourceLoader);
                this.resource.Reset(this.handler.GetDocument());
                this.Init(new Features(this.handler));
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class.
        /// The document format will be recognized automatically.
        /// </summary>
        /// <param name="document">The document content stream.</param>
        /// <param name="loadOptions">The load options. It's used only in Tif file format. It can be null.</param>
        /// <param name="parserSettings">The configuration settings. It can be null.</param>
        public Parser(Stream document, LoadOptions loadOptions, ParserSettings parserSettings) : this(parserSettings)
        {
            try
            {
                var resourceLoader = new ParserContext(
                    loadOptions,
                    this.resource,
                    parserSettings?.OcrConnector,
                    parserSettings?.ExternalResourceHandler);
                
                // The order matches the file path constructor: open the stream, reset the resource
                // context with the document, then build Features.
                this.handler = DocumentHandlerFactory.OpenStream2(document, resourceLoader);
                this.resource.Reset(this.handler.GetDocument());
                this.Init(new Features(this.handler));
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The handler arrives already opened, and this Parser takes ownership of it, because
        /// Dispose disposes it. It still goes through the evaluation check in the chained
        /// constructor.
        /// </summary>
        internal Parser(DocumentParserBase handler, ParserSettings parserSettings) : this(parserSettings)
        {
            this.handler = handler;
            this.Init(new Features(this.handler));
        }

        private Parser(ParserSettings parserSettings)
        {
            // The logger is created outside the try block so the catch below can always log, even
            // when creating the other fields fails.
            this.logger = new ErrorLogger2(parserSettings?.Logger);

            try
            {
                this.resource = new ContainerContext();
                this.helper = new DisplayGate();

                // Every public constructor chains to this one, so this evaluation check runs
                // before any document is opened or downloaded. A false result ends construction
                // with the file-limit message.
                if (!LayoutMath.TryAdvance())
                {
                    throw new GalnoRasParserException(EvaluationMessages2.GetFileLimitMessage());
                }
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the features available for the parser.
        /// </summary>
        public Features Features
        {
            get
            {
                return this.features;
            }
        }

        private void Init(Features features)
        {
            this.features = features;
        }

        /// <summary>
        /// Returns the shared instance itself, so changes made through it are seen by the handler's
        /// context.
        /// </summary>
        internal ContainerContext GetResourceRegistry()
        {
            return resource;
        }

        /// <summary>
        /// Returns a file information.
        /// </summary>
        /// <param name="filePath">The document file path.</param>
        /// <returns>
        /// The file information object or null if the file format is not supported.
        /// </returns>
        public static FileInfo GetFileInfo(string filePath)
        {
            return Parser.GetFileInfo(filePath, null);
        }

        /// <summary>
        /// Returns a file information.
        /// </summary>
        /// <param name="filePath">The document file path.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <returns>
        /// The file information object or null if the file format is not supported.
        /// </returns>
        public static FileInfo GetFileInfo(string filePath, LoadOptions loadOptions)
        {
            // A null or empty path is rejected before any file is opened.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath can't be null or empty value.");
            }

            // The stream is closed when the using block ends, so the file information must be
            // fully read before GetFileInfo returns.
            using (var stream = File.OpenRead(filePath))
            {
                return Parser.GetFileInfo(stream, loadOptions);
            }
        }

        /// <summary>
        /// Returns a file information.
        /// </summary>
        /// <param name="document">The document content stream.</param>
        /// <returns>
        /// The file information object or null if the file format is not supported.
        /// </returns>
        public static FileInfo GetFileInfo(Stream document)
        {
            return Parser.GetFileInfo(document, null);
        }

        /// <summary>
        /// Returns a file information.
        /// </summary>
        /// <param name="document">The document content stream.</param>
        /// <param name="loadOptions">The load options. It's used only in Tif file format. It can be null.</param>
        /// <returns>
        /// The file information object or null if the file format is not supported.
        /// </returns>
        public static FileInfo GetFileInfo(Stream document, LoadOptions loadOptions)
        {
            // The check runs here rather than in the reader, so the caller gets the parameter
            // name.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            return FileInfoReader2.Instance.GetFileInfo(document, loadOptions);
        }

        /// <summary>
        /// Returns a preview stream of a document page in default size.
        /// </summary>
        /// <param name="pageIndex">A document page index.</param>
        /// <returns>
        /// A document page preview stream in PNG format or null if the file format doesn't support previews.
        /// </returns>
        public Stream GetPagePreview(int pageIndex)
        {
            return this.GetPagePreview(pageIndex, null);
        }

        /// <summary>
        /// Returns a preview stream of a document page.
        /// </summary>
        /// <param name="pageIndex">A document page index.</param>
        /// <param name="options">The preview options or null if default options are used.</param>
        /// <returns>
        /// A document page preview stream or null if the file format doesn't support previews.
        /// </returns>
        public Stream GetPagePreview(int pageIndex, PagePreviewOptions options)
        {
            try
            {
                // When the format does not support previews, this returns null instead of
                // throwing.
                return this.Features.PagePreview ? this.handler.CreatePagePreview(pageIndex, options) : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Generates document previews based on PreviewOptions.
        /// </summary>
        /// <param name="previewOptions">The preview options</param>
        public void GeneratePreview(PreviewOptions previewOptions)
        {
            try
            {
                // A null previewer means the format cannot produce previews. Unlike the other
                // members, this reports it with NotSupportedException rather than returning null.
                PagePreviewer tiffHandler = this.handler.CreatePreview(previewOptions);
                if (tiffHandler != null)
                {
                    tiffHandler.GeneratePreview();
                }
                else
                    throw new NotSupportedException();
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Returns a basic information about a document.
        /// </summary>
        /// <returns>
        /// Returns a document information.
        /// </returns>
        public IDocumentInfo GetDocumentInfo()
        {
            try
            {
                return this.handler.GetDocumentInfo();
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        #region Text

        /// <summary>
        /// Returns a reader to process a text from the entire document.
        /// </summary>
        /// <returns> A text reader to read a document text or null if the file format doesn't support text reading. </returns>
        public TextReader GetText()
        {
            try
            {
                // Plain-text readers pass through LimitedLineReader.Wrap. The formatted-text
                // readers below are returned without it.
                return this.Features.Text 
                    ? LimitedLineReader.Wrap(this.handler.GetText(null, null)) 
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a reader to process a text from the entire document.
        /// </summary>
        /// <param name="options">The text options for the entire document. It can be null.</param>
        /// <returns>
        /// A text reader to read a document text or null if the file format doesn't support text reading.
        /// </returns>
        public TextReader GetText(TextOptions options)
        {
            try
            {
                return this.Features.Text 
                    ? LimitedLineReader.Wrap(this.handler.GetText(null, options))
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a reader to process a text from a document page.
        /// </summary>
        /// <param name="pageIndex">A document page index.</param>
        /// <returns>
        /// A text reader to read a document text or null if the file format doesn't support text reading.
        /// </returns>
        public TextReader GetText(int pageIndex)
        {
            try
            {
                // The && chain short-circuits, so ValidatePageIndex, which can throw, runs only
                // for formats that support page text. Unsupported formats therefore return null
                // even for a bad index.
                return this.Features.Text && this.Features.TextPage && this.ValidatePageIndex(pageIndex, false)
                    ? LimitedLineReader.Wrap(this.handler.GetText(pageIndex, null))
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a reader to process a text from a document page.
        /// </summary>
        /// <param name="pageIndex">A document page index.</param>
        /// <param name="options">The text options for the specified document page. It can be null.</param>
        /// <returns>
        /// A text reader to read a document text or null if the file format doesn't support text reading.
        /// </returns>
        public TextReader GetText(int pageIndex, TextOptions options)
        {
            try
            {
                // Raw mode is requested only when options is not null and UseRawModeIfPossible is
                // set. Otherwise the accurate page count is used.
                return this.Features.Text && this.Features.TextPage && this.ValidatePageIndex(pageIndex, options != null && options.UseRawModeIfPossible)
                    ? LimitedLineReader.Wrap(this.handler.GetText(pageIndex, options))
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a reader to process a formatted text from the entire document.
        /// </summary>
        /// <param name="options">The options for the entire document. It can be null.</param>
        /// <returns>
        /// A text reader to read a document text.
        /// The reader returns <see cref="FormattedText"/> objects as items, 
        /// these text items contain text as well as formatting information.
        /// It is null if the file format is not supported.
        /// </returns>
        public TextReader GetFormattedText(FormattedTextOptions options)
        {
            try
            {
                return this.Features.FormattedText
                    ? this.handler.GetFormattedText(null, options)
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a reader to process a text from a document page.
        /// </summary>
        /// <param name="pageIndex">A document page index.</param>
        /// <param name="options">The text options for the specified document page. It can be null.</param>
        /// <returns>
        /// A text reader to read a document text.
        /// The reader returns <see cref="FormattedText"/> objects as items,
        /// these text items contain text as well as formatting information.
        /// It is null if the file format is not supported.
        /// </returns>
        public TextReader GetFormattedText(int pageIndex, FormattedTextOptions options)
        {
            try
            {
                // Both the document-level and the page-level formatted-text features must be
                // present before the index is checked.
                return this.Features.FormattedText && this.Features.FormattedTextPage && this.ValidatePageIndex(pageIndex, false)
                    ? this.handler.GetFormattedText(pageIndex, options)
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        #region Search

        /// <summary>
        /// Searches a keyword in the entire document.
        /// </summary>
        /// <param name="keyword">A keyword to search.</param>
        /// <returns>
        /// A list of search results that contains an item for each match or null if the file format doesn't support the search.
        /// The search result list supports heterogeneous enumeration.
        /// </returns>
        public IEnumerable<SearchResult> Search(string keyword)
        {
            try
            {
                return this.Features.Search ? this.handler.Search(keyword, null) : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Searches a keyword in the entire document.
        /// </summary>
        /// <param name="keyword">A keyword to search.</param>
        /// <param name="options">The search options. It can be null.</param>
        /// <returns>
        /// A list of search results that contains an item for each match or null if the file format doesn't support the search.
        /// The search result list supports heterogeneous enumeration.
        /// </returns>
        public IEnumerable<SearchResult> Search(string keyword, SearchOptions options)
        {
            try
            {
                return this.Features.Search ? this.handler.Search(keyword, options) : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        #region Highlight

        /// <summary>
        /// Returns a highlighted text.
        /// </summary>
        /// <param name="position">A search result position.</param>
        /// <param name="isDirect">A search result position mode.</param>
        /// <param name="options">The options.</param>
        /// <returns>
        /// A highlight item that contains the document structure, plain text and highlighted text,
        /// or null if the file format doesn't support highlighting.
        /// </returns>
        public HighlightItem GetHighlight(int position, bool isDirect, HighlightOptions options)
        {
            try
            {
                return this.Features.Highlight ? this.handler.GetHighlight(position, isDirect, options) : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        #region Structure

        /// <summary>
        /// Returns a document structure as an XML reader.
        /// </summary>
        /// <returns>
        /// An XML reader or null if the file format doesn't support the structure extraction.
        /// </returns>
        public XmlReader GetStructure()
        {
            try
            {
                // A null reader from the handler is treated the same as an unsupported format.
                TextReader reader = this.Features.Structure ? this.handler.GetStructure() : null;
                if (reader == null)
                {
                    return null;
                }

                // CloseInput makes disposing the XmlReader also close the handler's TextReader.
                // IgnoreWhitespace drops whitespace-only nodes.
                return XmlReader.Create(reader, new XmlReaderSettings() { IgnoreWhitespace = true, CloseInput = true });
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        #region TOC

        /// <summary>
        /// Returns a list of table of contents items.
        /// </summary>
        /// <returns>
        /// A list of table of contents items or null if the file format doesn't support the table of contents extraction.
        /// </returns>
        public IEnumerable<TocItem> GetToc()
        {
            try
            {
                return this.Features.Toc ? this.handler.GetTableOfContents() : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
        #region Containers

        /// <summary>
        /// Returns a list of container items.
        /// </summary>
        /// <returns>
        /// A list of container items or null if the file format doesn't support the attachment extraction.
        /// </returns>
        public IEnumerable<ContainerItem> GetContainer()
        {
            try
            {
                return this.Features.Container ? this.handler.GetContainers() : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        #region Metadata

        /// <summary>
        /// Returns a list of metadata items.
        /// </summary>
        /// <returns>
        /// A list of metadata items or null if the file format doesn't support the metadata extraction.
        /// </returns>
        public IEnumerable<MetadataItem> GetMetadata()
        {
            try
            {
                // Items without a value are removed before MetadataFilter sees the sequence.
                return this.Features.Metadata
                    ? MetadataFilter.FilterMetadata(this.RemoveMetadataItemsWithoutValue(this.handler.GetMetadata()))
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        #region Spreadsheet

        /// <summary>
        /// Returns a list of objects that contain the worksheets information.
        /// </summary>
        /// <returns>
        /// A list of worksheets information objects.
        /// </returns>
        public IEnumerable<WorksheetInfo> GetWorksheetInfo()
        {
            try
            {
                if (!this.Features.Worksheet)
                {
                    return null;
                }

                List<WorksheetInfo> infos = new List<WorksheetInfo>();
                // The inclusive bound is the last sheet index passed through ClampToMaxIndex, and
                // it is evaluated again on every iteration. For example, 5 sheets give an
                // unclamped bound of 4, so indices 0 to 4 are read. If the clamp returns less, the
                // later sheets are left out. A file that is not a spreadsheet gives null.
                for (int index = 0; index <= this.helper.ClampToMaxIndex(this.handler.GetPageCount() - 1); index++)
                {
                    infos.Add(this.handler.GetWorksheetInfo(index));
                }

                return infos;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a spreadsheet information.
        /// </summary>
        /// <param name="worksheetIndex">A worksheet index.</param>
        /// <returns>
        /// A worksheet information object or null if the file format is not spreadsheet.
        /// </returns>
        public WorksheetInfo GetWorksheetInfo(int worksheetIndex)
        {
            try
            {
                // For a spreadsheet with zero sheets, ValidatePageIndex returns false and this
                // returns null. An index out of range throws.
                return this.Features.Worksheet && this.ValidatePageIndex(worksheetIndex, false)
                    ? this.handler.GetWorksheetInfo(worksheetIndex)
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a list of objects that contain the worksheet cells information.
        /// </summary>
        /// <param name="worksheetIndex">A worksheet index.</param>
        /// <returns>
        /// A worksheet cells information or null if the file format is not spreadsheet.
        /// </returns>
        public IEnumerable<WorksheetCell> GetWorksheetCells(int worksheetIndex)
        {
            try
            {
                // Cells from the handler always pass through WorksheetCellFilter.Wrap before they
                // reach the caller.
                return this.Features.Worksheet && this.ValidatePageIndex(worksheetIndex, false)
                    ? WorksheetCellFilter.Wrap(this.handler.GetWorksheetCells(worksheetIndex, null))
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a list of objects that contain the worksheet cells information.
        /// </summary>
        /// <param name="worksheetIndex">A worksheet index.</param>
        /// <param name="options">The worksheet options. It can be null.</param>
        /// <returns>
        /// A worksheet cells information or null if the file format is not spreadsheet.
        /// </returns>
        public IEnumerable<WorksheetCell> GetWorksheetCells(int worksheetIndex, WorksheetOptions options)
        {
            try
            {
                return this.Features.Worksheet && this.ValidatePageIndex(worksheetIndex, false)
                    ? WorksheetCellFilter.Wrap(this.handler.GetWorksheetCells(worksheetIndex, options))
                    : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
        #region Templates
        /// <summary>
        /// Parses a single document if it has one page with the same templates for all pages or only first pages of all documents are used for parsing.
        /// For a single file, the specified template is used if the parser doesn't find matching templates.
        /// For a template with matching templates for all pages, the specified default template is used if the parser doesn't find matching templates.
        /// </summary>
        /// <param name="template">Default or single template for the entire document.</param>
        /// <returns>
        /// Structured document data or null if the file format doesn't support data extraction.
        /// </returns>
        public DocumentData ParseByTemplate(Template template)
        {
            try
            {
                // Returns null rather than throwing when the format does not support template
                // parsing.
                return this.Features.ParseByTemplate ? this.handler.GetTemplateData(template) : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Parses each page of a document using a specified template and returns a list of <see cref="DocumentPageData"/> objects.
        /// For a single file, the specified template is used if the parser doesn't find matching templates.
        /// For a template with matching templates for all pages, the specified default template is used if the parser doesn't find matching templates.
        /// </summary>
        /// <param name="template">Default or single template for the entire document.</param>
        /// <returns>
        /// A collection of structured document pages data or null if the file format doesn't support data extraction.
        /// </returns>
        public IEnumerable<DocumentPageData> ParsePagesByTemplate(Template template)
        {
            try
            {
                return this.Features.ParseByTemplate ? this.handler.ParsePagesByTemplate(template) : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region Forms

        /// <summary>
        /// Parses a document form.
        /// </summary>
        /// <returns>
        /// Structured document data or null if the file format doesn't support data extraction.
        /// </returns>
        public DocumentData ParseForm()
        {
            try
            {
                return this.Features.ParseForm ? this.handler.ParseForm() : null;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handler is cleared after the first call, so calling Dispose again does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && this.handler != null)
            {
                this.handler.Dispose();
                this.handler = null;
            }
        }

        /// <summary>
        /// Rules for a page index: a document with zero pages gives false and the caller returns
        /// null. An index the DisplayGate does not allow throws the page-limit exception. An index
        /// at or past the page count throws ArgumentOutOfRangeException. The zero-page check comes
        /// first, so an empty document never raises the evaluation message.
        /// </summary>
        private bool ValidatePageIndex(int pageIndex, bool useRawMode)
        {
            int pageCount = useRawMode ? this.handler.CountPages() : this.handler.GetPageCount();
            if (pageCount == 0)
            {
                return false;
            }

            if (!this.helper.IsValueAllowed(pageIndex))
            {
                throw new GalnoRasParserException(EvaluationMessages2.GetPageLimitMessage());
            }

            // Raw mode counts pages with CountPages, and that count can be lower than
            // GetPageCount. For example, with a raw count of 3 and an accurate count of 5, index 4
            // gets this message and index 5 falls through to ArgumentOutOfRangeException.
            if (useRawMode && pageIndex >= pageCount && pageIndex < this.handler.GetPageCount())
            {
                throw new GalnoRasParserException("Instead of the accurate mode, RawPageCount property of IDocumentInfo interface is used for the raw mode.");
            }

            if (pageIndex >= pageCount)
            {
                throw new ArgumentOutOfRangeException("pageIndex");
            }

            return true;
        }

        /// <summary>
        /// This builds the list eagerly, so the handler's sequence is enumerated once, inside the
        /// caller's try block, and any error it raises is logged there. Items keep their order, and
        /// only items whose Value is null or empty are dropped. A value made only of whitespace is
        /// kept.
        /// </summary>
        private IEnumerable<MetadataItem> RemoveMetadataItemsWithoutValue(IEnumerable<MetadataItem> allItems)
        {
            MetadataItem processedItem;
            List<MetadataItem> result = new List<MetadataItem>();
            foreach (MetadataItem metadataItem in allItems)
            {
                processedItem = metadataItem;
                if (string.IsNullOrEmpty(processedItem.Value))
                {
                    continue;
                }

                result.Add(processedItem);
            }

            return result;
        }
    }
}
