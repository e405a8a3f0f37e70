/*
 * Wraps a loaded PDF for comparison against other documents, tracking its file size, page sizes,
 * per-page change containers and their layout groups. The constructors open the PDF from a stream
 * or a path and turn library load errors into comparison exceptions. Compare finds unchanged
 * pages, warns about fonts that are not installed, builds change containers and layout groups for
 * both sides, and normalizes page metrics. It then runs the component comparison and wraps the
 * result in a change document whose elements get author captions or tags. CompareMany compares
 * this document with several others and merges the results through a data builder. InitChanges
 * appends on each call, so calling it twice yields duplicate containers.
 */
using DraneZo;
using DraneZo.Text;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Localization;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using SaveOptions = GalnoRas.Comparison.Options.SaveOptions;

internal sealed partial class PdfComparisonDocument : ComparisonDocumentBase, IDocumentInfo
{
    /// <summary>
    /// The underlying PDF, set by the constructors and released by Dispose.
    /// </summary>
    private readonly Document _document;
    /// <summary>
    /// Byte length of the source, used to turn the combined size of the compared documents into
    /// megabytes for consumption recording.
    /// </summary>
    private readonly double _fileSize;
    /// <summary>
    /// Pages reported unchanged by PageDiffer. Their count sets the page at which InitChanges
    /// starts creating change containers and how many placeholder groups it adds.
    /// </summary>
    private List<Page> _pages;
    /// <summary>
    /// Page metrics handed to the comparison and to the resulting change document. Compare fills it
    /// from the compared document, CompareMany from this one.
    /// </summary>
    private readonly List<IPageMetrics> _pageMetrics;
    /// <summary>
    /// One layout list per page change; unchanged pages get empty placeholder lists.
    /// </summary>
    private List<List<ShapeStyleBase>> _pageChangeGroups;
    private FileType _fileType;
    private int _pageCount;
    private long _size;
    private List<PageInfo> _pagesInfo;
    /// <summary>
    /// Per-page change containers created by InitChanges, one TextContainer per page from the
    /// starting page on.
    /// </summary>
    private List<PageChangeBase> _changes;

    /// <summary>
    /// Creates empty collections so that every chained constructor sees initialized lists before it
    /// replaces _document. FileType is fixed to PDF here.
    /// </summary>
    internal PdfComparisonDocument()
    {
        this._document = new Document();
        SetChanges(new List<PageChangeBase>());
        this._pages = new List<Page>();
        SetPageChangeGroups(new List<List<ShapeStyleBase>>());
        this._pageMetrics = new List<IPageMetrics>();
        FileType = FileType.PDF;
    }

    /// <summary>
    /// Replaces the empty Document created by the chained constructor with the caller's already
    /// open document.
    /// </summary>
    internal PdfComparisonDocument(Document document) : this()
    {
        this._document = document;
        EqualityProbe.CheckEquality(this._document, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
    }

    internal PdfComparisonDocument(Stream stream, string password) : this()
    {
        try
        {
            // Reading Length throws for streams that cannot seek; that error is logged and
            // rethrown unchanged.
            _fileSize = stream.Length;
            Size = (long)_fileSize;
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw;
        }

        LoggerHub.LogTrace("Opening of the pdf document\n");
        try
        {
            // Rewinds so the PDF is read from the start even if the caller has already read from
            // the stream.
            stream.Position = 0;
            // Only a null password opens the file without one; any other value, even an empty
            // string, goes to the password overload.
            this._document = password == null ? new Document(stream) : new Document(stream, password);

            // When this branch runs, pages after the fourth are deleted from the loaded document,
            // so PageCount and PagesInfo describe at most four pages.
            if (!GalnoRas.Comparison.License.IsTrialLicense && _document.Pages.Count > 4)
                RemovePages();

            PageCount = _document.Pages.Count;
            PagesInfo = new List<PageInfo>();
            DraneZo.Facades.PdfFileInfo pdfFileInfo = new DraneZo.Facades.PdfFileInfo(_document);
            EqualityProbe.CheckEquality(_document, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
            // The page collection is 1-based, so the loop runs from 1 to PageCount inclusive.
            // Widths and heights are cast to int, which truncates: 595.3 becomes 595.
            for (int i = 1; i <= PageCount; i++)
                PagesInfo.Add(new PageInfo(i, (int)pdfFileInfo.GetPageWidth(i), (int)pdfFileInfo.GetPageHeight(i)));
        }
        catch (InvalidPdfFileFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new PdfFormatException();
        }
        catch (InvalidPasswordException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            // A password error with no password supplied means the file is protected. With a
            // password supplied, it means the password was wrong.
            if (password == null)
                throw new PasswordProtectedFileException();
            throw new PdfPasswordException();
        }
        catch (NullReferenceException ex)
        {
            // A null reference during loading is reported as a malformed PDF.
            LoggerHub.LogError(ex.Message, ex);
            throw new PdfFormatException();
        }
        catch (Exception ex)
        {
            // Any other failure becomes an ArgumentException carrying the localized
            // INCORRECT.PASSWORD text, in the current culture if supported and otherwise en-US.
            LoggerHub.LogError(ex.Message, ex);

            var cultureInfo = Thread.CurrentThread.CurrentCulture;
            if (!SupportedLocales.IsLocaleSupported(cultureInfo))
            {
                LoggerHub.LogWarning("current culture is not supported, set default culture");
                cultureInfo = new CultureInfo("en-US");
            }
            Localizer localizationManagerHelper = new Localizer();
            throw new System.ArgumentException(localizationManagerHelper.GetResource("INCORRECT.PASSWORD", cultureInfo));
        }

        LoggerHub.LogTrace("Pdf document was opened\n");
    }

    /// <summary>
    /// Opens the file once just to measure its length, then lets Document open the path itself.
    /// Unlike the stream constructor, it leaves Size, PageCount and PagesInfo unset and deletes no
    /// pages.
    /// </summary>
    internal PdfComparisonDocument(string path, string password) : this()
    {
        try
        {
            using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                _fileSize = stream.Length;
            }
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw;
        }

        LoggerHub.LogTrace("Opening of the pdf document\n");
        try
        {
            this._document = password == null ? new Document(path) : new Document(path, password);
            EqualityProbe.CheckEquality(this._document, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
        }
        catch (InvalidPdfFileFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new PdfFormatException();
        }
        catch (InvalidPasswordException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            if (password == null)
                throw new PasswordProtectedFileException();
            throw new PdfPasswordException();
        }
        catch (NullReferenceException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new PdfFormatException();
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);

            var cultureInfo = Thread.CurrentThread.CurrentCulture;
            if (!SupportedLocales.IsLocaleSupported(cultureInfo))
            {
                LoggerHub.LogWarning("current culture is not supported, set default culture");
                cultureInfo = new CultureInfo("en-US");
            }
            Localizer localizationManagerHelper = new Localizer();
            throw new System.ArgumentException(localizationManagerHelper.GetResource("INCORRECT.PASSWORD", cultureInfo));
        }

        LoggerHub.LogTrace("Pdf document was opened\n");
    }

    /// <summary>
    /// Layout groups are read through these accessors, so a replaced list is seen by every later
    /// caller.
    /// </summary>
    internal sealed override List<List<ShapeStyleBase>> GetPageChangeGroups()
    {
        return _pageChangeGroups;
    }

    internal sealed override void SetPageChangeGroups(List<List<ShapeStyleBase>> value)
    {
        _pageChangeGroups = value;
    }

    public FileType FileType { get => _fileType; set => _fileType = value; }
    public int PageCount { get => _pageCount; set => _pageCount = value; }
    public long Size { get => _size; set => _size = value; }
    public List<PageInfo> PagesInfo { get => _pagesInfo; set => _pagesInfo = value; }

    internal sealed override List<PageChangeBase> GetChanges()
    {
        return _changes;
    }

    internal sealed override void SetChanges(List<PageChangeBase> value)
    {
        _changes = value;
    }

    /// <summary>
    /// Deleting index 5 repeatedly removes whichever page is currently fifth until four remain; a
    /// seven-page PDF needs three deletions.
    /// </summary>
    void RemovePages()
    {
        while (_document.Pages.Count > 4)
            _document.Pages.Delete(5);
    }

    /// <summary>
    /// Writes the author and the creation and modification dates into the options' author metadata
    /// object. It returns a separately constructed FileAuthorMetadata, which
    /// CollectMetadataAndMetrics then installs on the options.
    /// </summary>
    internal override FileAuthorMetadata GetMetadata(CompareOptions compareOptions)
    {
        FileAuthorMetadata fileAuthorMetadata = new FileAuthorMetadata();
        compareOptions.GetAuthorMetadata().Author = this._document.Info.Author;
        compareOptions.GetAuthorMetadata().CreationTime(_document.Info.CreationDate);
        compareOptions.GetAuthorMetadata().ModificationTime(_document.Info.ModDate);
        return fileAuthorMetadata;
    }

    internal override IComparisonResult Compare(ComparisonDocumentBase comparedByDocument, CompareOptions options, SaveOptions saveOptions)
    {
        if (GalnoRas.Comparison.License.IsLicenseExpired)
        {
            // Both sizes are in bytes and are divided by 1024*1024. For example, 3,145,728 plus
            // 1,048,576 bytes gives 4.0, recorded as both quantity and units.
            var filesInMb = (_fileSize + comparedByDocument.GetFileSize()) / (1024f * 1024f);
            GalnoRas.Comparison.Metered.RecordConsumptionQuantity(filesInMb);
            GalnoRas.Comparison.Metered.RecordConsumptionUnits(filesInMb);
            RuntimeBridge.GetInstance().Refresh();
        }

        if (!GalnoRas.Comparison.License.IsTrialLicense && !GalnoRas.Comparison.License.IsLicenseExpired)
        {
            LoggerHub.LogWarning("License is not valid");
        }

        // Must run before BuildPageChangeGroups, because InitChanges uses the unchanged-page count
        // to place placeholders and pick the first page given a container.
        this.LoadUnchangedPages(comparedByDocument);
        this.LogFontsInformationWarning(new List<Font>(comparedByDocument.GetPdfDocument().FontUtilities.GetAllFonts()));
        this.BuildPageChangeGroups(comparedByDocument);
        // Runs after BuildPageChangeGroups has filled the compared document's changes, since it
        // reads their page metrics.
        this.CollectMetadataAndMetrics(options, comparedByDocument, saveOptions);

        IDocumentElementFactory elementFactory = new ComparisonResultFactory();
        ComparisonResult2 comparisonResult = new ComparisonResult2();
        LoggerHub.LogTrace("Start comparing pdf document.");
        comparisonResult.CompareComponents(this, comparedByDocument, options, elementFactory, _pageMetrics);
        LoggerHub.LogTrace("End comparing pdf document.");

        // The compared document's layout groups and this document's unchanged pages go into the
        // change document along with the comparison result.
        PdfChangeDocument changeDocument = new PdfChangeDocument(_pageMetrics, comparisonResult, _pages, options, comparedByDocument.GetPageChangeGroups());
        PageCursor cursor = new PageCursor();
        cursor.Number = 1;
        // Visits each source page number from 1 to the source count. Every component is offered a
        // fresh context that shares the single cursor, so CollectPageChange sees the current page
        // number.
        while (cursor.Number <= changeDocument.GetSources().Count)
        {
            PageChangeContext context = new PageChangeContext();
            context.Cursor = cursor;
            context.Changes = new List<ChangeElement>();
            changeDocument.GetComponents().ForEach(context.CollectPageChange);
            cursor.Number++;
        }

        // The author comes from the compared document, or its placeholder text when its PDF has no
        // author.
        this.AssignAuthorToResult(changeDocument, comparedByDocument.GetAuthor());
        return changeDocument;
    }

    private void LogFontsInformationWarning(List<Font> allFonts)
    {
        // Union drops duplicate Font objects, and the name check below also collapses distinct
        // fonts that share a name into one entry.
        var unionOfAllFonts = allFonts.Union(new List<Font>(this.GetPdfDocument().FontUtilities.GetAllFonts())).ToList();
        List<string> fontsName = new List<string>();
        foreach (Font font in unionOfAllFonts)
        {
            if (!font.IsAccessible)
            {
                if (!fontsName.Contains(font.FontName))
                    fontsName.Add(font.FontName);
            }
        }

        if (fontsName.Count != 0)
        {
            // The console color is switched to yellow only around the warning and then restored.
            var defaultColor = Console.ForegroundColor;
            Console.ForegroundColor = ConsoleColor.Yellow;
            LoggerHub.LogWarning("The document uses fonts:\n" + string.Join(", ", fontsName) + ".\nThat are not installed in the system. This can cause a corrupted display in the resulting file or make comparison errors. It is recommended to install the font in your operating system or replace the font with one of the standard fonts.");
            Console.ForegroundColor = defaultColor;
        }
    }

    internal IComparisonResult CompareMany(List<ComparisonDocumentBase> documentInfos, CompareOptions options, SaveOptions saveOptions)
    {
        List<ComparisonResult2> comparisonResults = new List<ComparisonResult2>();
        // Creates this document's change containers; its metrics are added to _pageMetrics only
        // after all comparisons below have run.
        this.InitChanges();

        if (GalnoRas.Comparison.License.IsLicenseExpired)
        {
            double fileSizes = 0.0;
            for (int index = 0; index < documentInfos.Count; index++)
            {
                fileSizes += documentInfos[index].GetFileSize();
            }

            // Same megabyte conversion as in Compare, over this file plus every other document.
            double totalFileSize = (_fileSize + fileSizes) / (1024.0 * 1024.0);
            GalnoRas.Comparison.Metered.RecordConsumptionQuantity(totalFileSize);
            GalnoRas.Comparison.Metered.RecordConsumptionUnits(totalFileSize);
            RuntimeBridge.GetInstance().Refresh();
        }

        foreach (ComparisonDocumentBase document in documentInfos)
        {
            // Each other document gets its own containers and layout groups before being compared
            // against this document. Every comparison shares _pageMetrics.
            document.InitChanges();
            foreach (PageChangeBase change in document.GetChanges())
            {
                document.GetPageChangeGroups().Add(change.GetLayouts());
            }

            IDocumentElementFactory elementFactory = new ComparisonResultFactory();
            ComparisonResult2 comparisonResult = new ComparisonResult2();
            comparisonResult.CompareComponents(this, document, options, elementFactory, _pageMetrics);
            comparisonResults.Add(comparisonResult);
        }

        foreach (TextContainer change in GetChanges())
        {
            _pageMetrics.Add(change.GetSourceInfo());
        }

        CompareDataBuilder dataBuilder = new CompareDataBuilder(comparisonResults, new ComparisonResultFactory(), options);
        dataBuilder.BuildAll();
        // No unchanged pages are passed, and the layout groups come from the first document. An
        // empty documentInfos list therefore throws ArgumentOutOfRangeException here.
        return new PdfChangeDocument(_pageMetrics, dataBuilder, new List<Page>(), options, documentInfos[0].GetPageChangeGroups());
    }

    private void CollectMetadataAndMetrics(CompareOptions compareOptions, ComparisonDocumentBase documentInfo, SaveOptions saveOptions)
    {
        // Text gathered from both documents' changes is concatenated to set the character ranges
        // in the options.
        compareOptions.SetCharRangesFromText(GetAuthorNames() + documentInfo.GetAuthorNames());

        // Metadata is copied from this document for Source, from the compared document for Target,
        // and taken from the save options otherwise.
        switch (saveOptions.CloneMetadataType)
        {
            case MetadataType.Source:
                compareOptions.SetAuthorMetadata(GetMetadata(compareOptions));
                break;
            case MetadataType.Target:
                compareOptions.SetAuthorMetadata(documentInfo.GetMetadata(compareOptions));
                break;
            default:
                compareOptions.SetAuthorMetadata(saveOptions.FileAuthorMetadata);
                break;
        }

        foreach (TextContainer change in documentInfo.GetChanges())
        {
            IPageMetrics pageMetrics = change.GetSourceInfo();

            // Clamps out-of-range values before storing the metrics. A left of 700 on a width of
            // 612 becomes 0, a negative lower-left Y or top becomes 0, and a NaN bottom or right
            // becomes 0.
            if (pageMetrics.Left() > pageMetrics.Width())
                pageMetrics.SetLeft(0.0);
            if (pageMetrics.Box().LLY < 0.0)
                pageMetrics.Box().LLY = 0.0;
            if (pageMetrics.Top() < 0.0)
                pageMetrics.SetTop(0.0);
            if (double.IsNaN(pageMetrics.Bottom()))
                pageMetrics.SetBottom(0.0);
            if (double.IsNaN(pageMetrics.Right()))
                pageMetrics.SetRight(0.0);

            _pageMetrics.Add(pageMetrics);
        }
    }

    /// <summary>
    /// Each side gets one layout group per change container, appended after the empty placeholders
    /// that InitChanges adds for unchanged pages.
    /// </summary>
    private void BuildPageChangeGroups(ComparisonDocumentBase documentInfo)
    {
        InitChanges();
        foreach (PageChangeBase change in GetChanges())
        {
            GetPageChangeGroups().Add(change.GetLayouts());
        }
        documentInfo.InitChanges();
        foreach (PageChangeBase change in documentInfo.GetChanges())
        {
            documentInfo.GetPageChangeGroups().Add(change.GetLayouts());
        }
    }

    private void LoadUnchangedPages(ComparisonDocumentBase comparedDocument)
    {
        PageDiffer pageDiffer = new PageDiffer();
        _pages = new List<Page>();
        // The same list instance is handed to the compared document, so both sides start their
        // change containers at the same page.
        _pages = pageDiffer.FindUnchangedPages(_document, comparedDocument.GetPdfDocument());

        comparedDocument.SetPages(_pages);
    }

    /// <summary>
    /// Concatenates record-set text, run keys and section titles from every change, each followed
    /// by a space. Null collections are skipped, and with no changes the result is an empty string.
    /// </summary>
    internal override string GetAuthorNames()
    {
        string text = "";
        foreach (PageChangeBase change in GetChanges())
        {
            if (change.GetRecordSets() != null)
            {
                foreach (IRecordSet recordSet in change.GetRecordSets())
                {
                    text = text + recordSet.GetText() + " ";
                }
            }

            if (change.GetRuns() != null)
            {
                foreach (IMatrixHolder run in change.GetRuns())
                {
                    text = text + run.Key() + " ";
                }
            }

            if (change.GetSections() != null)
            {
                foreach (ComparisonOptionsBase section in change.GetSections())
                {
                    text = text + section.Title() + " ";
                }
            }
        }

        return text;
    }

    internal override List<IDocumentMetrics> GetChangeSegments()
    {
        List<IDocumentMetrics> segments = new List<IDocumentMetrics>();
        var count = GetChanges().Count;
        // Outside the trial-license state, only the first GetPageLimit() changes contribute notes;
        // with five changes, only changes 0 and 1 are used.
        if (!GalnoRas.Comparison.License.IsTrialLicense)
        {
            if (count > GetPageLimit())
                count = GetPageLimit();
        }
        for (int i = 0; i < count; i++)
        {
            segments.AddRange(GetChanges()[i].GetNotes());
        }

        return segments;
    }

    /// <summary>
    /// A null author yields fixed placeholder text; an empty author is returned as it is.
    /// </summary>
    public override string GetAuthor()
    {
        if (_document.Info.Author == null)
            return "Authors does not exist.";
        return _document.Info.Author;
    }

    public override void Dispose()
    {
        _document.Dispose();
    }

    internal override double GetFileSize()
    {
        return _fileSize;
    }

    internal override void SetPages(List<Page> value)
    {
        _pages = value;
    }

    internal override Document GetPdfDocument()
    {
        return _document;
    }

    /// <summary>
    /// With no unchanged pages, containers are made for pages 1 through the last page. With k
    /// unchanged pages, k empty groups are added and creation starts at page k. For example, 3
    /// unchanged pages in a 5-page PDF give three empty groups and containers for pages 3, 4 and 5.
    /// </summary>
    internal override void InitChanges()
    {
        int index = 1;
        if (_pages.Count > 0)
        {
            index = _pages.Count;
            for (int i = 0; i < index; i++)
            {
                GetPageChangeGroups().Add(new List<ShapeStyleBase>());
            }
        }
        for (int pageNumber = index; pageNumber <= _document.Pages.Count; ++pageNumber)
        {
            GetChanges().Add(new TextContainer(_document.Pages[pageNumber]));
        }
    }

    private static int GetPageLimit()
    {
        return 2;
    }

    /// <summary>
    /// Components, groups and extras are each cast to ChangeElement and walked recursively so that
    /// nested elements also get the author.
    /// </summary>
    private void AssignAuthorToResult(PdfChangeDocument changeDocument, string author)
    {
        AssignAuthorToElements(changeDocument.GetComponents(), author);

        List<ChangeElement> groups = new List<ChangeElement>();
        foreach (IRecordSet group in changeDocument.GetGroups())
            groups.Add((ChangeElement)group);
        AssignAuthorToElements(groups, author);

        List<ChangeElement> extras = new List<ChangeElement>();
        foreach (ComparisonOptionsBase extra in changeDocument.GetExtras())
            extras.Add((ChangeElement)extra);
        AssignAuthorToElements(extras, author);
    }

    /// <summary>
    /// Descends from record sets into their rows, from metadata lists into their entries, and from
    /// matrix holders into each cell's values. The record-set branch continues early, so an element
    /// that is also a metadata list only has its rows visited.
    /// </summary>
    private void AssignAuthorToElements(IEnumerable<ChangeElement> elements, string author)
    {
        foreach (ChangeElement element in elements)
        {
            AssignAuthorToElement(element, author);

            IRecordSet recordSet = element as IRecordSet;
            if (recordSet != null)
            {
                List<ChangeElement> rows = new List<ChangeElement>();
                foreach (StyleChangeBase row in recordSet.Rows())
                    rows.Add((ChangeElement)row);
                AssignAuthorToElements(rows, author);
                continue;
            }

            IMetadataList metadataList = element as IMetadataList;
            if (metadataList != null)
            {
                List<ChangeElement> entries = new List<ChangeElement>();
                foreach (IRecordSet entry in metadataList.Entries())
                    entries.Add((ChangeElement)entry);
                AssignAuthorToElements(entries, author);
            }
            else
            {
                IMatrixHolder matrixHolder = element as IMatrixHolder;
                if (matrixHolder != null)
                {
                    foreach (IMetadataBlock[] row in matrixHolder.GetCells())
                    {
                        foreach (IMetadataBlock cell in row)
                        {
                            List<ChangeElement> values = new List<ChangeElement>();
                            foreach (IRecordSet value in cell.Values())
                                values.Add((ChangeElement)value);
                            AssignAuthorToElements(values, author);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Aligned items are checked first and are tagged with their own caption, never the author.
    /// Inserted elements get the author as caption, and deleted or restyled elements get it as a
    /// tag. All other elements are left as they are.
    /// </summary>
    private static void AssignAuthorToElement(ChangeElement element, string author)
    {
        if (element is AlignedItem)
        {
            element.SetTags(new List<string>() { element.GetCaption() });
            return;
        }

        if (element.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Inserted)
        {
            element.SetCaption(author);
            return;
        }

        if (element.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Deleted || element.GetStyleChanges() != null && element.GetStyleChanges().Length != 0)
        {
            element.SetTags(new List<string>() { author });
        }
    }

    /// <summary>
    /// A reference type, so every per-page context sees the page number advance through the one
    /// shared instance.
    /// </summary>
    private sealed class PageCursor
    {
        public int Number;
    }

    private sealed partial class PageChangeContext
    {
        public List<ChangeElement> Changes;
        public PageCursor Cursor;
    }
}
