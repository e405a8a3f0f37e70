/*
 * Extracts text, page text, form data, attached files and layout content from a PDF stream,
 * building each result on first use and caching it. SafeTextExtract fills textFromPages once,
 * either in one pass through ExtractorFactory or page by page through a PdfExtractor bound to the
 * document, and whole text, page count, page extraction, search and highlights all read from that
 * array. Line reading goes through a StringReader over the joined text; Reset drops it so the next
 * read starts again from the first line. Changing ExtractMode clears the page cache. A password
 * failure asks the load options' PasswordProvider once and retries with the supplied password.
 */
using DraneZo.Facades;
using DraneZo.GroupProcessor;
using GalnoRas.Parser.Legacy.Containers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace GalnoRas.Parser.Legacy.Extractors.Text
{
    /// <summary>
    /// Represents strategy for text extraction implemented for PDF documents.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class PdfTextExtractor : TextExtractor, IPageTextExtractor, IContainer, ISearchable, IRegexSearchable, IHighlightExtractor, IDocumentContentExtractor, IFastTextExtractor
    {
        #region Fields
        /// <summary>
        /// Read by OpenDocument, ExtractTextFromWholeDocument and DC for the password and password
        /// provider; a password obtained from the provider is written back into it, so later
        /// openings of the same stream reuse it.
        /// </summary>
        readonly LoadOptions loadOptions;
        /// <summary>
        /// Null until Entities is first read; SafePdfExtractorAvailability then fills it once and
        /// it is never rebuilt.
        /// </summary>
        ReadOnlyCollection<Container.Entity> entities;
        ExtractMode extractMode;
        /// <summary>
        /// Created on first read through CurrentLineReader and disposed and nulled by Reset, so its
        /// position is shared by ExtractTextLine and PrepareLine.
        /// </summary>
        TextReader currentLineReader;
        /// <summary>
        /// Bound by OpenDocumentAsNeeded and used both for page-by-page text and for attachments;
        /// it is replaced only through CurrentExtractor, whose setter disposes the previous
        /// instance.
        /// </summary>
        PdfExtractor pdfExtractor;
        /// <summary>
        /// Null means text has not been extracted yet; once filled, its length is what PageCount
        /// returns.
        /// </summary>
        string[] textFromPages;
        /// <summary>
        /// Created by the first DocumentContent read; the table detector and parser are built on
        /// top of it.
        /// </summary>
        DocumentContent documentContent;
        TableAreaDetector tableAreaDetector;
        TableAreaParser tableAreaParser;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes new instance of the class.
        /// </summary>
        /// <param name="stream">Stream of PDF document.</param>
        /// <param name="loadOptions">Document loading options.</param>
        public PdfTextExtractor(Stream stream, LoadOptions loadOptions) : base(stream, loadOptions)
        {
            // Page extraction, highlights and both kinds of search take the same value as text
            // extraction; document content and form data get -1, and table detection and parsing
            // copy the document-content value.
            Limits[LimitKeys.PageExtraction] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.HighlightExtraction] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.IndexSearch] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.RegexSearch] = Limits[LimitKeys.TextExtraction];
            Limits[LimitKeys.DocumentContent] = -1;
            Limits[LimitKeys.TableAreaDetection] = Limits[LimitKeys.DocumentContent];
            Limits[LimitKeys.TableAreaParsing] = Limits[LimitKeys.DocumentContent];
            Limits[LimitKeys.FormDataExtraction] = -1;

            // Standard mode is the only mode in which SafeTextExtract may take the one-pass path,
            // and it selects text mode 1 in ExtractTextFromPageByPage.
            extractMode = ExtractMode.Standard;
            this.loadOptions = loadOptions;
        }
        #endregion Constructor
        #region Delegated Properties

        /// <summary>
        /// Gets document content.
        /// </summary>
        public DocumentContent DocumentContent
        {
            get
            {
                // The counter is incremented on every read, including reads that return the cached
                // instance, so TableAreaDetector and TableAreaParser count document content again
                // on first creation; GetFormData turns limits off around its own read.
                Limits.Increment(LimitKeys.DocumentContent, 1);
                CheckDisposed();
                return documentContent ?? (documentContent = new DC(this));
            }
        }

        /// <summary>
        /// Gets table area detector.
        /// </summary>
        public TableAreaDetector TableAreaDetector
        {
            get
            {
                CheckDisposed();
                // Detection is counted once, when the detector is first built; later reads return
                // the same detector without counting.
                if (tableAreaDetector == null)
                {
                    Limits.Increment(LimitKeys.TableAreaDetection, 1);
                    tableAreaDetector = new TableAreaDetector(DocumentContent);
                }
                return tableAreaDetector;
            }
        }

        /// <summary>
        /// Gets table area parser.
        /// </summary>
        public TableAreaParser TableAreaParser
        {
            get
            {
                CheckDisposed();
                // Counted once, on first creation, in the same way as the detector.
                if (tableAreaParser == null)
                {
                    Limits.Increment(LimitKeys.TableAreaParsing, 1);
                    tableAreaParser = new TableAreaParser(DocumentContent);
                }
                return tableAreaParser;
            }
        }
        #endregion
        #region Implementation of IFastTextExtractor

        /// <summary>
        /// Gets or sets pdf-to-text extraction mode.
        /// </summary>
        public ExtractMode ExtractMode
        {
            get
            {
                CheckDisposed();
                return extractMode;
            }
            set
            {
                CheckDisposed();
                // Assigning the current mode does nothing; a new mode discards the cached page
                // texts and the line reader, because the mode decides both the extraction path and
                // the text mode used per page.
                if (extractMode != value)
                {
                    extractMode = value;
                    textFromPages = null;
                    Reset();
                }
            }
        }
        #endregion
        #region Implementation of IPdfExtractor

        /// <summary>
        /// Gets page count.
        /// </summary>
        public int PageCount
        {
            get
            {
                CheckDisposed();
                // Reading the count triggers extraction of all text if none is cached. When
                // FeatureLock.SystemVersion is false, at most five pages are extracted, so a
                // 12-page document reports 5.
                SafeTextExtract();
                return textFromPages.Length;
            }
        }
        #endregion
        #region Implementation of IContainer

        /// <summary>
        /// Gets entities inside the container.
        /// </summary>
        public ReadOnlyCollection<Container.Entity> Entities
        {
            get
            {
                CheckDisposed();
                // Opens the document and lists its attachments on first access only.
                SafePdfExtractorAvailability();
                return entities;
            }
        }
        #endregion
        #region Properties

        private PdfExtractor CurrentExtractor
        {
            get { return pdfExtractor; }
            // The previous extractor is disposed before the new one is stored, so reassigning
            // never leaves two bound extractors alive.
            set
            {
                if (CurrentExtractor != null)
                    CurrentExtractor.Dispose();
                pdfExtractor = value;
            }
        }

        private TextReader CurrentLineReader
        {
            get
            {
                // A new reader is built over ExtractText whenever the field is null, so assigning
                // null from Reset makes the next read start at the first line.
                return currentLineReader ?? (currentLineReader = TextReaderFromCurrentLine());
            }

            set
            {
                if (currentLineReader != null)
                    currentLineReader.Dispose();
                currentLineReader = value;
            }
        }
        #endregion
        #region Table of Content

        /// <summary>
        /// Gets field data from current document.
        /// </summary>
        /// <returns>
        /// Key-value pairs of name-value pairs of the filled fields.
        /// </returns>
        public Dictionary<string, string> GetFormData()
        {
            // Form data has its own counter; limits are switched off while DocumentContent is read
            // so that read does not also count as document content, and the finally block switches
            // them back on even if GetFormData throws.
            Limits.Increment(LimitKeys.FormDataExtraction, 1);
            try
            {
                Limits.SetEnabled(false);
                return (DocumentContent as DC).GetFormData();
            }
            finally
            {
                Limits.SetEnabled(true);
            }
        }

        /// <summary>
        /// Opens stream of specified file attached to the PDF document.
        /// </summary>
        /// <param name="entity">Attached file description.</param>
        /// <returns>File stream.</returns>
        public Stream OpenEntityStream(Container.Entity entity)
        {
            CheckDisposed();
            if (entity == null)
                throw new ArgumentNullException("entity");
            // Names are compared case-insensitively under the current culture; the index of the
            // first match picks the entry at the same position in GetAttachmentInfo, and null is
            // returned when no name matches.
            for (int i = 0; i < Entities.Count; i++)
            {
                if (string.Compare(Entities[i].Name, entity.Name, true, CultureInfo.CurrentCulture) == 0)
                {
                    // ExtractAttachment runs before GetAttachmentInfo on every match.
                    CurrentExtractor.ExtractAttachment();
                    Stream result = CurrentExtractor.GetAttachmentInfo()[i].Contents;

                    Stream splittedAttachment = result;
                    // The size check runs before the attachment counter is incremented, so if the
                    // check throws, the extraction is not counted.
                    AttachmentSizeLimit.Check(splittedAttachment);
                    Limits.Increment(LimitKeys.AttachmentExtraction, 1);

                    return result;
                }
            }
            return null;
        }
        #endregion
        #region Implementation of ISearchable
        /// <summary>
        /// Applies index search to text.
        /// </summary>
        /// <param name="options">Options of search.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="keywords">Keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords)
        {
            Search(options, handler, null, keywords);
        }

        /// <summary>
        /// Applies index search to text.
        /// </summary>
        /// <param name="options">Options of search.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="searchEngine">Search engine.</param>
        /// <param name="keywords">Keywords.</param>
        public void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords)
        {
            Limits.Increment(LimitKeys.IndexSearch, 1);

            CheckDisposed();
            LegacyTextSearch.SearchText(options, handler, keywords);
            // The text is joined from the cached page texts; the line reader is left where it was.
            var text = ExtractText();
            LegacyTextSearch.SearchText(options, handler, searchEngine, keywords, text);
        }
        #endregion
        #region Implementation of IRegexSearchable

        /// <summary>
        /// Applies regular expression search to document.
        /// </summary>
        /// <param name="expression">Regular expression.</param>
        /// <param name="handler">Controller of search process.</param>
        /// <param name="searchOptions">Search options.</param>
        public void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions)
        {
            Limits.Increment(LimitKeys.RegexSearch, 1);

            CheckDisposed();

            TextLoader.SearchTextWithRegex(this, expression, handler, searchOptions);
        }
        #endregion
        #region Implementation of IHighlightExtractor

        /// <summary>
        /// Applies automatic highlighting.
        /// </summary>
        /// <param name="highlightOptions">Highlighting options.</param>
        public IList<string> ExtractHighlights(params HighlightOptions[] highlightOptions)
        {
            Limits.Increment(LimitKeys.HighlightExtraction, 1);

            CheckDisposed();
            return HighlightOptionsHelper.ExtractHighlights(ExtractText(), highlightOptions);
        }
        #endregion
        #region IPdfExtractor implementation

        /// <summary>
        /// Extracts text of specified PDF document page based on zero-based page index.
        /// </summary>
        /// <param name="pageIndex">Page index in range from 0 to <see cref="IPageTextExtractor.PageCount"/>-1. Other value will produce the exception.</param>
        /// <returns>Text content of specified PDF document page.</returns>
        public string ExtractPage(int pageIndex)
        {
            string result;

            Limits.Increment(LimitKeys.PageExtraction, 1);
            CheckDisposed();
            // The page-availability check runs before the range check, so it also receives
            // negative or too-large indices.
            if (!FeatureLock.IsPageAvailable(Stream, pageIndex))
            {
                throw new GalnoRasParserException(FeatureLock.LoadErrorMessage);
            }
            try
            {
                // Fills the page cache first, so the range check compares against the cached page
                // count; any failure here, including the range error, is sent to Notify and then
                // rethrown unchanged.
                SafeTextExtract();
                if (pageIndex < 0 || pageIndex >= PageCount)
                {
                    throw new ArgumentOutOfRangeException("pageIndex");
                }
                result = textFromPages[pageIndex];
            }
            catch (Exception ex)
            {
                Notify(NotificationMessage.CreateErrorMessage(ex.Message, ex));
                throw;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Clears all states
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Disposes the current reader and nulls it; the page cache is kept, so the next line
            // read rebuilds the reader without extracting the PDF again.
            CurrentLineReader = null;
        }

        #region Protected Members

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="PdfTextExtractor"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Releases the line reader, the bound extractor and the document content, nulling each
            // so a second Dispose skips them.
            if (currentLineReader != null)
            {
                currentLineReader.Dispose();
                currentLineReader = null;
            }
            if (pdfExtractor != null)
            {
                pdfExtractor.Dispose();
                pdfExtractor = null;
            }
            if (documentContent != null)
            {
                documentContent.Dispose();
                documentContent = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Extracts current text line.
        /// </summary>
        /// <returns>Current text line.</returns>
        protected override string ExtractTextLine()
        {
            // Reads from the same reader as PrepareLine, so both advance one shared position.
            return CurrentLineReader.ReadLine();
        }

        /// <summary>
        /// Extracts whole test.
        /// </summary>
        /// <returns>Text.</returns>
        protected override string ExtractText()
        {
            SafeTextExtract();

            StringBuilder result = new StringBuilder();
            // Pages are separated by Environment.NewLine and an empty page array gives an empty
            // string. With pages "A" and "B" and SystemVersion true, the result is "A", a newline,
            // then "B" with no trailing newline; otherwise "B" gets a newline and
            // FeatureLock.Message follows it.
            if (textFromPages.Length > 0)
            {
                for (int i = 0; i < textFromPages.Length - 1; i++)
                {
                    result.AppendLine(textFromPages[i]);
                }
                if (FeatureLock.SystemVersion)
                {
                    result.Append(textFromPages[textFromPages.Length - 1]);
                }
                else
                {
                    result.AppendLine(textFromPages[textFromPages.Length - 1]);
                    result.Append(FeatureLock.Message);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Prepares text of current line.
        /// </summary>
        /// <returns>Text of current line.</returns>
        protected override string PrepareLine()
        {
            return CurrentLineReader.ReadLine();
        }
        #endregion
        #region Implementation
        #region PDF

        private static PdfExtractor OpenDocument(Stream stream, LoadOptions loadOptions, object notificationSource)
        {
            PdfExtractor result;
            // A null load options object means no password is used.
            string password = loadOptions == null ? null : loadOptions.Password;
            try
            {
                stream.Position = 0;
                PdfExtractor localPdfExtractor = new PdfExtractor();
                try
                {
                    // If binding fails, the new extractor is disposed before the exception reaches
                    // the outer handlers, so an unbound extractor is not leaked.
                    localPdfExtractor.BindPdf(new DraneZo.Document(stream, password));
                }
                catch
                {
                    localPdfExtractor.Dispose();
                    throw;
                }
                result = localPdfExtractor;
            }
            catch (DraneZo.InvalidPasswordException)
            {
                // The provider is asked only when no password was given. The supplied password is
                // stored in loadOptions before the recursive call, so a second
                // InvalidPasswordException finds Password non-null and throws instead of asking
                // again; a cancelled or null answer throws at once.
                if (loadOptions != null && loadOptions.Password == null && loadOptions.PasswordProvider != null)
                {
                    PasswordRequest passwordRequest = new PasswordRequest();
                    loadOptions.PasswordProvider.OnPasswordRequest(notificationSource, passwordRequest);
                    if (!passwordRequest.Cancel && passwordRequest.Password != null)
                    {
                        loadOptions.Password = passwordRequest.Password;
                        PdfExtractor localPdfExtractor = OpenDocument(stream, loadOptions, notificationSource);
                        result = localPdfExtractor;
                    }
                    else
                        throw new InvalidPasswordException(ExceptionMessages.CannotDecipher);
                }
                else
                    throw new InvalidPasswordException(ExceptionMessages.CannotDecipher);
            }
            catch (DraneZo.InvalidPdfFileFormatException)
            {
                // Format errors and other library PDF errors are converted to the parser's own
                // exception types; catch clauses are tried in the order written.
                throw new UnsupportedDocumentFormatException();
            }
            catch (DraneZo.PdfException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Extracts text of all pages of the document at once.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">Document loading options.</param>
        /// <param name="notificationSource">Source of password requests.</param>
        /// <returns>Text of each page.</returns>
        private static string[] ExtractTextFromWholeDocument(Stream stream, LoadOptions loadOptions, object notificationSource)
        {
            string[] result;
            string password = loadOptions == null ? null : loadOptions.Password;
            try
            {
                IPdfTypeExtractor pdfTypeExtractor = null;
                try
                {
                    stream.Position = 0;
                    // A null or empty password selects the overload without a password.
                    IPdfTypeExtractor localPdfTypeExtractor = string.IsNullOrEmpty(password)
                            ? ExtractorFactory.Pdf.CreateExtractor(stream, 10485760, false)
                            : ExtractorFactory.Pdf.CreateExtractor(stream, password, 10485760, false);
                    pdfTypeExtractor = localPdfTypeExtractor;
                    result = pdfTypeExtractor.ExtractAllText();
                }
                finally
                {
                    // Disposal in finally also covers a failing ExtractAllText, and the null check
                    // covers a failing CreateExtractor.
                    if (pdfTypeExtractor != null)
                        pdfTypeExtractor.Dispose();
                }
            }
            catch (DraneZo.InvalidPasswordException)
            {
                // Same single retry through the password provider as in OpenDocument, with the
                // password written back into loadOptions.
                if (loadOptions != null && loadOptions.Password == null && loadOptions.PasswordProvider != null)
                {
                    PasswordRequest passwordRequest = new PasswordRequest();
                    loadOptions.PasswordProvider.OnPasswordRequest(notificationSource, passwordRequest);
                    if (!passwordRequest.Cancel && passwordRequest.Password != null)
                    {
                        loadOptions.Password = passwordRequest.Password;
                        result = ExtractTextFromWholeDocument(stream, loadOptions, notificationSource);
                    }
                    else
                        throw new InvalidPasswordException(ExceptionMessages.CannotDecipher);
                }
                else
                    throw new InvalidPasswordException(ExceptionMessages.CannotDecipher);
            }
            catch (DraneZo.InvalidPdfFileFormatException)
            {
                throw new UnsupportedDocumentFormatException();
            }
            catch (DraneZo.PdfException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Extracts text page-by-page.
        /// </summary>
        /// <param name="needAllTextFull">Extract all pages; otherwise only the first five pages.</param>
        /// <returns>Text of each page.</returns>
        private string[] ExtractTextFromPageByPage(bool needAllTextFull)
        {
            OpenDocumentAsNeeded();
            string[] result = null;
            try
            {
                // With needAllTextFull false, the array is capped at five entries, so a 12-page
                // document yields five page texts and later pages are never read.
                result = new string[needAllTextFull
                            ? CurrentExtractor.Document.Pages.Count
                            : Math.Min(5, CurrentExtractor.Document.Pages.Count)];
                int i = 0;
                for (i = 0; i < result.Length; i++)
                {
                    // StartPage and EndPage are 1-based, and setting both to i + 1 restricts the
                    // extractor to page i alone.
                    CurrentExtractor.StartPage = i + 1;
                    CurrentExtractor.EndPage = i + 1;
                    // Standard mode maps to text mode 1; any other mode maps to 0.
                    int textMode = (ExtractMode == ExtractMode.Standard) ? 1 : 0;
                    CurrentExtractor.ExtractTextMode = textMode;
                    // A null Encoding falls back to Unicode; ExtractPageText must decode with the
                    // same choice.
                    CurrentExtractor.ExtractText(Encoding == null ? Encoding.Unicode : Encoding);
                    result[i] = ExtractPageText();
                }
            }
            catch (DraneZo.PdfException ex)
            {
                throw new GalnoRasParserException(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Extracts text of the currently selected page.
        /// </summary>
        /// <returns>text of one page.</returns>
        private string ExtractPageText()
        {
            // The reader uses the same encoding the text was written with. The whole trailing
            // newline is removed.
            using (StreamReader reader = new StreamReader(new MemoryStream(), Encoding == null ? Encoding.Unicode : Encoding))
            {
                Stream textStream = reader.BaseStream;
                CurrentExtractor.GetText(textStream);
                // The extractor writes into the reader's memory stream and leaves it at the end,
                // so it must be rewound before ReadToEnd can return the text.
                textStream.Position = 0;
                string result = reader.ReadToEnd();
                // Only one trailing Environment.NewLine is removed: text ending in two newlines
                // keeps one of them.
                if (result.EndsWith(Environment.NewLine, true, CultureInfo.CurrentCulture))
                    return result.Substring(0, result.Length - Environment.NewLine.Length);
                return result;
            }
        }

        /// <summary>
        /// Extracts text only if it is absent.
        /// </summary>
        /// <returns><c>true</c> if text was extracted; otherwise false.</returns>
        private bool SafeTextExtract()
        {
            // Cached text is reused; only the ExtractMode setter clears it.
            if (textFromPages != null)
                return false;
            bool extractAllFull = FeatureLock.SystemVersion;
            // The one-pass path needs both SystemVersion and Standard mode; otherwise pages are
            // read one by one, all of them when SystemVersion is true and at most five when it is
            // false.
            if (extractAllFull && ExtractMode == ExtractMode.Standard)
                textFromPages = ExtractTextFromWholeDocument(Stream, loadOptions, this);
            else
                textFromPages = ExtractTextFromPageByPage(extractAllFull);
            return true;
        }

        /// <summary>
        /// Opens <see cref="PdfExtractor"/> instance only if it is closed.
        /// </summary>
        /// <returns><c>true</c> if it was opened; <c>false</c> otherwise.</returns>
        private bool OpenDocumentAsNeeded()
        {
            // Returns false without reopening when an extractor is already bound.
            if (CurrentExtractor != null)
                return false;
            CurrentExtractor = OpenDocument(Stream, loadOptions, this);
            return true;
        }

        #endregion
        #region Embedded Files

        /// <summary>
        /// Extracts entities from PDF document only if it is absent.
        /// </summary>
        private void SafePdfExtractorAvailability()
        {
            if (entities == null)
            {
                OpenDocumentAsNeeded();
                List<Container.Entity> entityList = new List<Container.Entity>();
                // Each attachment name becomes an entity owned by this extractor, which
                // OpenEntityStream later matches by name.
                foreach (string at in CurrentExtractor.GetAttachNames())
                {
                    entityList.Add(new Container.Entity(this, at));
                }
                entities = new ReadOnlyCollection<Container.Entity>(entityList);
            }
        }
        #endregion
        #region Reader

        /// <summary>
        /// Creates text reader from text of document.
        /// </summary>
        /// <returns>Text reader.</returns>
        private TextReader TextReaderFromCurrentLine()
        {
            // ExtractText rebuilds the joined string from the cached pages each time a new reader
            // is created.
            return new StringReader(ExtractText());
        }
        #endregion
        #endregion

        partial class DC : DocumentContent
        {
            /// <summary>
            /// Page geometry, text areas and image areas are all delegated to this reader, which is
            /// built from the owner's stream and load options.
            /// </summary>
            PdfPageReader pageReader;

            public DC(PdfTextExtractor root)
            {
                pageReader = new PdfPageReader(root.Stream, root.loadOptions, root);
                // When SystemVersion is false, the page count is capped at five, matching the
                // limit on page-by-page text extraction.
                PageCount = FeatureLock.SystemVersion ? pageReader.GetPageCount() : Math.Min(pageReader.GetPageCount(), 5);
            }

            public override DocumentPage GetPage(int index)
            {
                CheckDisposed();
                return pageReader.GetPage(index);
            }

            public override Size GetPageSize(int index)
            {
                CheckDisposed();
                return pageReader.GetPageSize(index);
            }

            public override IList<TextArea> GetTextAreas(int pageIndex, TextAreaSearchOptions options)
            {
                CheckDisposed();
                return pageReader.GetTextAreas(pageIndex, options);
            }

            public override IList<ImageArea> GetImageAreas(int pageIndex, ImageAreaSearchOptions options)
            {
                return pageReader.GetImageAreas(pageIndex, options);
            }

            protected override void Dispose(bool disposing)
            {
                // The reader is nulled after disposal so a repeated Dispose does not dispose it
                // twice.
                if (pageReader != null)
                {
                    pageReader.Dispose();
                    pageReader = null;
                }

                base.Dispose(disposing);
            }
        }
    }
}
