/*
 * Holds a comparison result as one flat list of change elements and builds a PDF from it, lazily
 * on first use and again after each batch of accept or reject decisions. GetChanges walks every
 * component and its nested rows, columns, cells and runs, and emits ChangeInfo entries whose Id is
 * a running counter and whose tag is a dash-separated path of positions, for example "2-0-3".
 * UpdateChanges recomputes that list, matches the caller's entries by Id, follows each tag back to
 * its element, mutates the element's change type or formatting, and rebuilds the document through
 * PageComparer. SaveDocument encrypts, resizes or trims the built document as the options say.
 * After saving, it restores any formatting captured in resultMap during UpdateChanges.
 */
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.IO;
using SaveOptions = GalnoRas.Comparison.Options.SaveOptions;
using Page = DraneZo.Page;
using PageSize = DraneZo.PageSize;
using Document = DraneZo.Document;
using PdfPageEditor = DraneZo.Facades.PdfPageEditor;

/// <summary>
/// Holds comparison output as a flat list of change elements and turns it into an DraneZo. It
/// lists the changes with index-path tags and rebuilds the PDF after accept or reject decisions.
/// </summary>
internal sealed class PdfChangeDocument : ComparisonResultBase
{
    /// <summary>
    /// Comparison settings read throughout: visibility of inserted and deleted content, style
    /// detection, coordinate calculation, paper size, password source and summary-page handling.
    /// </summary>
    private readonly CompareOptions options;
    /// <summary>
    /// Id source for getChange, which increments it after each entry it builds.
    /// GetChanges(GetChangeOptions) resets it to zero, and each entry built is also added to the
    /// result, so Ids match positions in the array that pass returns.
    /// </summary>
    private int changeCounter;
    /// <summary>
    /// Built lazily by ResultDocument and replaced wholesale by UpdateChanges. SaveDocument and
    /// applayChangesToPdfPageEditor read it directly, so it must be built before they touch it.
    /// </summary>
    private Document resultDocument;
    /// <summary>
    /// Per-page shape data passed to every BuildDocument call and rendered to one text-map image
    /// per page by the two data constructors.
    /// </summary>
    private readonly List<List<ShapeStyleBase>> sourcePagesData;
    /// <summary>
    /// Stays null unless UpdateChanges runs with SaveOriginalState. Each edited element is then
    /// captured here before it is changed, and SaveDocument restores the captures after saving and
    /// clears the list.
    /// </summary>
    private List<StyleChangeApplier> resultMap;
    /// <summary>
    /// Top-level elements. A component's position here is the first segment of every tag built from
    /// it, and the tag walk in UpdateChanges indexes back into this list.
    /// </summary>
    private List<ChangeElement> components;
    /// <summary>
    /// Checked only when choosing between a blank document and a full build in
    /// MakePdfDocumentTextItems.
    /// </summary>
    private List<IRecordSet> groups;
    private List<ComparisonOptionsBase> extras;
    private List<Page> sourcePages;
    /// <summary>
    /// Page metrics passed to PageComparer. getChange also reads the first entry's sizes for every
    /// ChangeInfo.PageInfo.
    /// </summary>
    private List<IPageMetrics> sources;
    /// <summary>
    /// Consulted first by getPageSize; a paper size listed here maps straight to the library's own
    /// PageSize value.
    /// </summary>
    private readonly Dictionary<PaperSize, PageSize> pageSizes = new Dictionary<PaperSize, PageSize>
    {
        {PaperSize.A0, PageSize.A0 },
        {PaperSize.A1, PageSize.A1 },
        {PaperSize.A2, PageSize.A2 },
        {PaperSize.A3, PageSize.A3 },
        {PaperSize.A4, PageSize.A4 },
        {PaperSize.A5, PageSize.A5 },
        {PaperSize.A6, PageSize.A6 }
    };
    /// <summary>
    /// Fallback table for getPageSize. A7 and A8 appear only here, so those sizes are built from
    /// these two numbers as width and height.
    /// </summary>
    private readonly Dictionary<PaperSize, PageDimensions2> inchMmSizes = new Dictionary<PaperSize, PageDimensions2>
    {
        {PaperSize.A0, new PageDimensions2(3370, 2384) },
        {PaperSize.A1, new PageDimensions2(2384, 1684) },
        {PaperSize.A2, new PageDimensions2(1684, 1191) },
        {PaperSize.A3, new PageDimensions2(1191, 842) },
        {PaperSize.A4, new PageDimensions2(842, 595) },
        {PaperSize.A5, new PageDimensions2(595, 420) },
        {PaperSize.A6, new PageDimensions2(420, 298) },
        {PaperSize.A7, new PageDimensions2(298, 210) },
        {PaperSize.A8, new PageDimensions2(210, 147) }
    };

    /// <summary>
    /// The document is not built here; the first call to ResultDocument builds it. Each entry of
    /// pagesData produces one image file named by its position.
    /// </summary>
    internal PdfChangeDocument(List<IPageMetrics> srcPages, ComparisonResult2 srcLines, List<Page> dstPages, CompareOptions options, List<List<ShapeStyleBase>> pagesData) 
    {
        this.initializeData(srcPages, srcLines, dstPages);
        sourcePagesData = pagesData;
        this.options = options;

        // Supplies the file-name index: the first page writes "ResultTextMap_0_page.jpg", the
        // second "ResultTextMap_1_page.jpg".
        int pnCount = 0;
        foreach (var page in sourcePagesData)
        {
            TextMapRenderer.MakePageMap(Convert.ToInt32(595), Convert.ToInt32(840), TextMapRenderer.CollectLines(page), null, null, "ResultTextMap_" + pnCount.ToString() + "_page.jpg");
            pnCount++;
        }
    }

    internal PdfChangeDocument(List<IPageMetrics> srcPages, CompareDataBuilder srcDoc, List<Page> dstPages, CompareOptions options, List<List<ShapeStyleBase>> pagesData) 
    {
        this.initializeData(srcPages, srcDoc, dstPages);
        sourcePagesData = pagesData;
        this.options = options;

        int pnCount = 0;
        foreach (var page in sourcePagesData)
        {
            TextMapRenderer.MakePageMap(Convert.ToInt32(595), Convert.ToInt32(840), TextMapRenderer.CollectLines(page), null, null, "ResultTextMap_" + pnCount.ToString() + "_page.jpg");
            pnCount++;
        }

        // Besides building, this runs TextLineRollback over the components when any exist, so
        // elements still typed None become NotModified before the first GetChanges.
        MakePdfDocumentTextItems();
    }

    /// <summary>
    /// Starts with an empty component list and no groups. The first ResultDocument call therefore
    /// takes the blank one-page path and never reads sources or page data.
    /// </summary>
    internal PdfChangeDocument(CompareOptions options) 
    {
        this.options = options;
        SetComponents(new List<ChangeElement>());

        EqualityProbe.CheckEquality(resultDocument, License.IsTrialLicense || License.IsLicenseExpired);
    }

    internal List<ChangeElement> GetComponents()
    {
        return this.components;
    }

    /// <summary>
    /// SetComponents is overloaded by list element type, and the argument's static type picks the
    /// field: a List&lt;Page&gt; sets sourcePages, while a List&lt;IPageMetrics&gt; sets sources.
    /// </summary>
    internal void SetComponents(List<ChangeElement> value)
    {
        this.components = value;
    }

    internal List<IRecordSet> GetGroups()
    {
        return this.groups;
    }

    internal void SetComponents(List<IRecordSet> value)
    {
        this.groups = value;
    }

    internal List<ComparisonOptionsBase> GetExtras()
    {
        return this.extras;
    }

    internal void SetComponents(List<ComparisonOptionsBase> value)
    {
        this.extras = value;
    }

    internal List<Page> GetSourcePages()
    {
        return this.sourcePages;
    }

    internal void SetComponents(List<Page> value)
    {
        this.sourcePages = value;
    }

    internal List<IPageMetrics> GetSources()
    {
        return this.sources;
    }

    internal void SetComponents(List<IPageMetrics> value)
    {
        this.sources = value;
    }

    /// <summary>
    /// Routes each list from the comparison result to a field through the SetComponents overload
    /// its type selects. It then moves the changes to the front of the components.
    /// </summary>
    private void initializeData(List<IPageMetrics> srcPages, ComparisonResult2 srcLines, List<Page> dstPages)
    {
        this.SetComponents(srcLines.GetParagraphs());
        this.SetComponents(srcLines.GetElements());
        this.SetComponents(srcLines.GetTables());
        this.SetComponents(srcPages);
        this.SetComponents(dstPages);
        // Inserting at index 0 while walking backwards keeps the changes in their original order
        // ahead of the existing components. For changes [a, b] and components [p], the result is
        // [a, b, p]. Each change must be a ChangeElement, or the cast throws.
        for (int j = srcLines.GetChanges().Count - 1; j >= 0; j--)
        {
            this.GetComponents().Insert(0, (ChangeElement)srcLines.GetChanges()[j]);
        }
    }

    /// <summary>
    /// Same routing as the other initializeData, with markers placed in front of the entries.
    /// </summary>
    private void initializeData(List<IPageMetrics> srcPages, CompareDataBuilder srcDoc, List<Page> dstPages)
    {
        this.SetComponents(srcDoc.GetEntries());
        this.SetComponents(srcDoc.GetFragments());
        this.SetComponents(srcDoc.GetBlocks());
        this.SetComponents(srcPages);
        this.SetComponents(dstPages);
        // Walking backwards keeps the markers' order, since each one goes to index 0 ahead of
        // those already inserted.
        for (int j = srcDoc.GetMarkers().Count - 1; j >= 0; j--)
        {
            this.GetComponents().Insert(0, (ChangeElement)srcDoc.GetMarkers()[j]);
        }
    }

    /// <summary>
    /// Memoises the build. Later calls reuse the same Document until UpdateChanges replaces it.
    /// </summary>
    private Document ResultDocument()
    {
        if (resultDocument == null)
        {
            resultDocument = MakePdfDocumentTextItems();
        }

        return resultDocument;
    }

    /// <summary>
    /// Builds a single blank page when there are neither groups nor components. Otherwise it lets
    /// PageComparer lay out all components, with resultMap, which may be null, passed through.
    /// </summary>
    private Document MakePdfDocumentTextItems()
    {
        try
        {
            if ((this.GetGroups() == null || this.GetGroups().Count == 0) && this.GetComponents().Count == 0)
            {
                return CreatePdfDocument(); 
            }

            var cc = new PageComparer(options, this.GetSources(), resultMap);
            var items = this.GetComponents();
            // Mutates the component states in place before the build, so the rollback persists in
            // later GetChanges results.
            TextLineRollback(items);
            var res = cc.BuildDocument(this.GetComponents(), new ComparisonResultFactory(), sourcePagesData, this.GetSourcePages(), this.GetExtras());
            return res;
        }
        catch (Exception e)
        {
            // The cast yields null unless the exception is already a DocumentException. Callers
            // receive a new DocumentException carrying only the message.
            LoggerHub.LogError(e.Message, e as DocumentException);
            throw new DocumentException(e.Message);
        }
    }

    /// <summary>
    /// Gives empty comparisons a valid document with one blank page, so saving and streaming still
    /// work.
    /// </summary>
    private static Document CreatePdfDocument()
    {
        var document = new Document();
        var page = document.Pages.Add();

        return document;
    }

    /// <summary>
    /// Lifts only None to NotModified and leaves every other state as it is. UpdateChanges rebuilds
    /// through PageComparer directly rather than through MakePdfDocumentTextItems, so None states
    /// set by applyChange survive into that rebuild.
    /// </summary>
    private static void TextLineRollback(IEnumerable<ChangeElement> textFragmentList)
    {
        foreach (var textFragment in textFragmentList)
        {
            if (textFragment.GetChangeType() != ChangeType.None)
            {
                continue;
            }
            textFragment.SetChangeType(ChangeType.NotModified);
        }
    }

    /// <summary>
    /// Handles only subset fonts that pass IsSubsetFontName. For each one it runs a
    /// RemoveUnusedFonts text absorber over every page and then marks the font as embedded.
    /// </summary>
    private static void TemplateEmbeddingFonts(Document htmlDocument)
    {
        var allFonts = htmlDocument.FontUtilities.GetAllFonts();
        foreach (var font in allFonts)
        {
            if (!font.IsSubset)
            {
                continue;
            }

            // An exception from one font is swallowed, so the remaining fonts are still processed
            // and the save goes ahead.
            try
            {
                if (IsSubsetFontName(font.DecodedFontName))
                {
                    var absorber = new DraneZo.Text.TextFragmentAbsorber(new DraneZo.Text.TextEditOptions(DraneZo.Text.TextEditOptions.FontReplace.RemoveUnusedFonts));
                    htmlDocument.Pages.Accept(absorber);
                    font.IsEmbedded = true;
                }
            }

            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Returns true for names of six or more characters whose first six differ, ignoring case, from
    /// the literal prefix. "XYZABC+Font" gives true, "abcde+Font" gives false, and the
    /// five-character "Arial" gives false.
    /// </summary>
    private static bool IsSubsetFontName(string fontDecodedName)
    {
        return (fontDecodedName.Length >= 6 && !string.Equals(fontDecodedName.Substring(0, 6), "ABCDE+", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The document is built if needed and then encrypted with AES-256 according to
    /// PasswordSaveOption. The password comes from the source document, the target document or the
    /// save options; any other setting leaves the document unencrypted.
    /// </summary>
    public override void SaveDocument(Stream stream, GalnoRas.Comparison.Document sourceDocument, GalnoRas.Comparison.Document targetDocument, SaveOptions saveOptions)
    {
        var doc = ResultDocument();
        if (this.options.PasswordSaveOption == PasswordSaveOption.Source)
        {
            doc.Encrypt(sourceDocument.Password, null, DraneZo.Facades.DocumentPrivilege.AllowAll, DraneZo.CryptoAlgorithm.AESx256, false);
        }
        else if (this.options.PasswordSaveOption == PasswordSaveOption.Target)
        {
            doc.Encrypt(targetDocument.Password, null, DraneZo.Facades.DocumentPrivilege.AllowAll, DraneZo.CryptoAlgorithm.AESx256, false);
        }
        else if (this.options.PasswordSaveOption == PasswordSaveOption.User)
        {
            doc.Encrypt(saveOptions.Password, null, DraneZo.Facades.DocumentPrivilege.AllowAll, DraneZo.CryptoAlgorithm.AESx256, false);
        }
       
        // A non-default paper size routes through the page editor, which rescales and resizes
        // resultDocument before it is saved.
        if (this.options.PaperSize != PaperSize.Default)
        {
            var pdfPageEditor = new PdfPageEditor();
            applayChangesToPdfPageEditor(pdfPageEditor);
            if (options.GenerateSummaryPage)
            {
                // Summary-only output copies just the last page, taken as Pages[Pages.Count], into
                // a fresh document, and only that page is saved.
                if (options.ShowOnlySummaryPage)
                {
                    doc = new DraneZo.Document();
                    doc.Pages.Add(resultDocument.Pages[resultDocument.Pages.Count]);
                }
            }
            TemplateEmbeddingFonts(doc);     
            doc.Save(stream);
            // The editor stays bound until after the save and is closed only once the bytes are
            // written.
            pdfPageEditor.Close();
        }
        else
        {
            if (options.GenerateSummaryPage)
            {
                if (options.ShowOnlySummaryPage)
                {
                    doc = new DraneZo.Document();
                    doc.Pages.Add(resultDocument.Pages[resultDocument.Pages.Count]);
                }
            }  
            TemplateEmbeddingFonts(doc);
            doc.Save(stream);
        }

        // Undoes the formatting captured during UpdateChanges once the output is written. Setting
        // the list to null stops a later save from restoring twice.
        if (resultMap != null && resultMap.Count > 0)
        {      
            foreach (var item in resultMap)
            {
                item.Restore();
            }

            resultMap = null;
        }
    }

    /// <summary>
    /// The zoom is the target height divided by the current height: a target of 1000 over a current
    /// 500 gives 2. Every page is then resized, except the last page when a summary page is
    /// generated, which keeps its own size.
    /// </summary>
    private void applayChangesToPdfPageEditor(PdfPageEditor editor)
    {
        var pageSize = getPageSize();
        // Reads resultDocument directly, so SaveDocument must have built it through ResultDocument
        // first.
        var scale = pageSize.Height / resultDocument.PageInfo.Height;
        editor.BindPdf(resultDocument);
        editor.PageSize = pageSize;
        editor.Zoom = (float)scale;
        editor.ApplyChanges();

        int counter = 1;
        foreach (Page page in resultDocument.Pages)
        {
            if (!options.GenerateSummaryPage || resultDocument.Pages.Count != counter)
            {
                page.SetPageSize(pageSize.Width, pageSize.Height);
            }

            counter++;
        }
    }
 
    /// <summary>
    /// Looks up the configured paper size in pageSizes first, then in inchMmSizes. A7 or A8, for
    /// example, misses the first table and is built from the second table's width and height.
    /// </summary>
    private PageSize getPageSize()
    {
        foreach (var pair in pageSizes)
        {
            if (pair.Key != this.options.PaperSize)
            {
                continue;
            }

            var result = pair.Value; 
            return result;
        }

        var size = getValueFromDictionary(inchMmSizes, this.options.PaperSize);
        return new PageSize((float)size.GetWidth(), (float)size.GetHeight());
    }

    /// <summary>
    /// A linear search that returns default(PageDimensions2) when the size is absent from the
    /// dictionary.
    /// </summary>
    private static PageDimensions2 getValueFromDictionary(Dictionary<PaperSize, PageDimensions2> dictionary, PaperSize size)
    {
        foreach (var pair in dictionary)
        {
            if (pair.Key != size)
            {
                continue;
            }

            var result = pair.Value;
            return result;
        }

        return default(PageDimensions2);
    }

    /// <summary>
    /// Saves the built document without encryption, resizing or summary trimming. The stream is
    /// rewound so the caller reads from the start, and the caller owns and disposes it.
    /// </summary>
    public override Stream GetStream()
    {
        var stream = new MemoryStream();
        ResultDocument().Save(stream);
        stream.Seek(0, SeekOrigin.Begin);
        return stream;
    }

    /// <summary>
    /// ResultDocument is called for its side effect: on the first build, TextLineRollback
    /// normalises the states. Each component's index becomes the first tag segment, and Ids restart
    /// at zero on every call.
    /// </summary>
    public override ChangeInfo[] GetChanges(GetChangeOptions getChangeOptions)
    {
        ResultDocument();
        var changeInfoList = new List<ChangeInfo>();
        IRectangleHolder calculationUtil = new ComparisonBox(0f, 0f);
        changeCounter = 0;
        for (int i = 0; i < this.GetComponents().Count; i++)
        {
            changeInfoList.AddRange(GetChanges(this.GetComponents()[i], i, getChangeOptions));
        }
        // Converts each box relative to a rectangle the size of its own page, using top-left
        // alignment.
        if (options.CalculateCoordinates)
        {
            foreach (var changeInfo in changeInfoList)
            {
                calculationUtil.SetBounds(new Rectangle(0, 0, changeInfo.PageInfo.Width, changeInfo.PageInfo.Height));
                changeInfo.Box = calculationUtil.Transform(changeInfo.Box, BoxAlignment.TopLeft);
            }
        }
        return changeInfoList.ToArray();
    }

    /// <summary>
    /// SaveOriginalState starts a fresh capture list. Without it, resultMap keeps whatever it held,
    /// null or an earlier list that has not yet been restored by a save.
    /// </summary>
    public override void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions)
    {
        if (applyChangeOptions.SaveOriginalState)
        {
            resultMap = new List<StyleChangeApplier>();
        }

        LoggerHub.LogTrace("Start updating changes.");
        // The action for each matched change comes from the caller, but the element is found from
        // the tag of the freshly recomputed entry.
        foreach (var change in GetChangesCorresponding(applyChangeOptions.Changes))
        {
            // Tag segments are walked left to right. For "3-1-2", if component 3 is a
            // TableComparisonResult, segment 1 picks Columns()[1] and segment 2 picks the cell at
            // index 2 in that column. For "5-4" on an IRecordSet, the element is Rows()[4].
            var indexes = change.GetTag().Split('-');
            var item = GetComponents()[Convert.ToInt32(indexes[0])];
            List<IMetadataBlock> childTextLines = null;
            for (int i = 1; i < indexes.Length; i++)
            {
                if (childTextLines != null)
                {
                    item = childTextLines[Convert.ToInt32(indexes[i])];
                    childTextLines = null;
                }
                else
                {
                    // Case order matters: an element matching several types takes the first case.
                    // An element matching none stays the same, and its segment is consumed anyway.
                    switch (item)
                    {
                        case IRecordSet linq:
                            item = linq.Rows()[Convert.ToInt32(indexes[i])];
                            break;
                        case TableComparisonResult tfr:
                            childTextLines = tfr.Columns()[Convert.ToInt32(indexes[i])];
                            break;
                        case IMetadataBlock tab:
                            item = tab.Values()[Convert.ToInt32(indexes[i])];
                            break;
                    }
                }
            }

            // Capture runs before applyChange so that the state recorded is the one before the
            // mutation, which SaveDocument later restores.
            StyleChangeApplier.Capture(resultMap, item);
            applyChange(item, change);
        }
        // The rebuild reuses the same component list, now carrying the accepted or rejected
        // states, and replaces resultDocument.
        var resultTextHandler = new PageComparer(this.options, this.GetSources(), this.resultMap);
        resultDocument = resultTextHandler.BuildDocument(this.GetComponents(), new ComparisonResultFactory(), this.sourcePagesData, this.GetSourcePages(), this.GetExtras());
        using (var s = new MemoryStream())
        {
            resultDocument.Save(s);
        }
        LoggerHub.LogTrace("End updating changes.");
    }

    /// <summary>
    /// An entry's type is StyleChanged whenever style changes exist; otherwise it is the element's
    /// own change type. The Id is taken from changeCounter, which then advances.
    /// </summary>
    private ChangeInfo getChange(ChangeElement textFragment, string index)
    {
        var result = new ChangeInfo
        {
            ComponentType = textFragment.GetElementKind()
        };
        result.SetType(textFragment.GetStyleChanges() != null && textFragment.GetStyleChanges().Length != 0 ? ChangeType.StyleChanged : textFragment.GetChangeType());
        result.Id = changeCounter;
        result.ComparisonAction = ComparisonAction.None;
        result.PageInfo = new PageInfo(textFragment.GetDepth(), (int)GetSources()[0].PageWidth(), (int)GetSources()[0].Width());
        // Deleted elements, and style changes when DetectStyleChanges is on, take their authors
        // from GetTags. Inserted elements then overwrite that with a single-item list holding the
        // caption.
        if (textFragment.GetChangeType() == ChangeType.Deleted || (textFragment.GetStyleChanges() != null && textFragment.GetStyleChanges().Length != 0 && options.DetectStyleChanges))
        {
            result.Authors = textFragment.GetTags();
        }

        if (textFragment.GetChangeType() == ChangeType.Inserted)
        {
            result.Authors = new List<string> { textFragment.GetCaption() };
        }

        // The box is built from four layout values cast to int and is left unset when the element
        // has no layout.
        if (options.CalculateCoordinates && textFragment.GetLayout() != null)
        {
            result.Box = new Rectangle((int)textFragment.GetLayout().Radius(), (int)textFragment.GetLayout().ShadowColor().GetBottom(), (int)textFragment.GetLayout().Opacity(), (int)textFragment.GetLayout().Thickness());
        }
        result.StyleChanges = textFragment.GetStyleChanges();

        result.SetTag(index);
        changeCounter++;
        return result;
    }

    /// <summary>
    /// Builds the source text and target text for a line. Inserted contributes only target text and
    /// Deleted only source text, while StyleChanged gives both the full line text. For Modified,
    /// rows "a" NotModified, "b" Deleted and "c" Inserted give source "ab" and target "ac".
    /// </summary>
    private IEnumerable<ChangeInfo> GetChanges(IRecordSet line, string index, GetChangeOptions options, ChangeInfo change)
    {
        var forRemoving = new List<ChangeInfo>();

        string deltaDt = null;
        string deltaIns = null;

        var typeModified = line.GetChangeType();
        switch (typeModified)
        {
            case ChangeType.Inserted:
                deltaIns = line.GetText();
                break;
            case ChangeType.Deleted:
                deltaDt = line.GetText();
                break;
            case ChangeType.StyleChanged:
                // Appending to a null string yields the appended text alone, so both strings
                // become the line text.
                deltaIns += line.GetText();
                deltaDt += line.GetText();
                break;
            case ChangeType.Modified:
                foreach (StyleChangeBase str in line.Rows())
                {
                    var text = str.Caption();
                    if (str.GetChangeType() == ChangeType.NotModified)
                    {
                        deltaIns += text;
                        deltaDt += text;
                        continue;
                    }
                    if (str.GetChangeType() == ChangeType.Inserted)
                    {
                        deltaIns += text;
                        continue;
                    }
                    if (str.GetChangeType() != ChangeType.Deleted)
                    {
                        continue;
                    }
                    deltaDt += text;
                }
                break;
        }

        // When called from a table cell, the line's text is appended to the enclosing table
        // entry's source and target text as well.
        if (change != null)
        {
            change.TargetText += deltaIns;
            change.SourceText += deltaDt;
        }

        // Lines with style changes get an entry of their own, filtered by type, carrying the full
        // line text.
        if (line.GetStyleChanges().Length != 0)
        {
            typeModified = line.GetChangeType();
            if (!typeModified.Equals(ChangeType.None))
            {
                if (options.Filter == ChangeType.None || options.Filter == line.GetChangeType())
                {
                    var change1 = getChange((ChangeElement)line, index);
                    change1.Text = line.GetText();
                    change1.SourceText = deltaDt;
                    change1.TargetText = deltaIns;
                    forRemoving.Add(change1);
                }
            }
        }

        typeModified = line.GetChangeType();
        if (!typeModified.Equals(ChangeType.NotModified))
        {
            typeModified = line.GetChangeType();
            if (!typeModified.Equals(ChangeType.None))
            {
                typeModified = line.GetChangeType();
                if (typeModified.Equals(ChangeType.Modified))
                {
                    // A local counter that shadows the field and builds only the tag suffix. It
                    // advances for every row, including skipped ones, so "index-k" still points at
                    // Rows()[k].
                    var changeCounter = 0;
                    foreach (StyleChangeBase textFragment in line.Rows())
                    {
                        // A row qualifies when it has changed, or has style changes with
                        // DetectStyleChanges on, and is not None.
                        if (BoolArrays.AllTrue(new bool[]
                        {
                            !textFragment.GetChangeType().Equals(ChangeType.NotModified) || (textFragment.GetStyleChanges() != null && textFragment.GetStyleChanges().Length != 0 && this.options.DetectStyleChanges),
                            !textFragment.GetChangeType().Equals(ChangeType.None)
                        }))
                        {
                            if (options.Filter == ChangeType.None || options.Filter == textFragment.GetChangeType())
                            {
                                var change2 = getChange((ChangeElement)textFragment, index + "-" + changeCounter);
                                change2.Text = textFragment.Caption();
                                change2.SourceText=deltaDt;
                                change2.TargetText = deltaIns;
                                forRemoving.Add(change2);
                            }
                        }

                        changeCounter++;
                    }
                }
                else
                {
                    if (options.Filter == ChangeType.None || options.Filter == line.GetChangeType())
                    {
                        var change2 = getChange((ChangeElement)line, index);
                        change2.Text = line.GetText();
                        change2.SourceText = deltaDt;
                        change2.TargetText = deltaIns;
                        forRemoving.Add(change2);
                    }
                   
                }
            }
        }

        return forRemoving;
    }

    /// <summary>
    /// Plain elements yield at most one entry: they must be Deleted, Inserted or style-changed, not
    /// None, and pass the filter. Nothing nested is visited.
    /// </summary>
    private IEnumerable<ChangeInfo> GetChanges(ChangeElement textFragment, string index, GetChangeOptions options)
    {
        var changes = new List<ChangeInfo>();
        if (textFragment.GetChangeType().Equals(ChangeType.Deleted) || textFragment.GetChangeType().Equals(ChangeType.Inserted) || textFragment.GetStyleChanges().Length != 0)
        {
            if (!textFragment.GetChangeType().Equals(ChangeType.None))
            {
                if (options.Filter == ChangeType.None || options.Filter == textFragment.GetChangeType())
                {
                    changes.Add(getChange(textFragment, index));
                }
            }
        }

        return changes;
    }

    /// <summary>
    /// Table-like elements first get a filtered entry for their style changes; info keeps it so
    /// cell text can accumulate into it. When the element is Modified, each cell is visited with
    /// the tag "index-column-cell".
    /// </summary>
    private IEnumerable<ChangeInfo> GetChanges(IMatrixHolder run, string index, GetChangeOptions options)
    {
        ChangeInfo info, changeInfo;
        var changeInfos = new List<ChangeInfo>();

        info = null;
        if (options.Filter == ChangeType.None || options.Filter == run.GetChangeType())
        {
            if (run.GetStyleChanges().Length != 0)
            {
                var typeModified = run.GetChangeType();
                if (!typeModified.Equals(ChangeType.None))
                {
                    info = getChange((ChangeElement)run, index);
                    info.Text = run.Key();
                    changeInfos.Add(info);
                }
            }
        }

        var typeModified2 = run.GetChangeType();
        if (!typeModified2.Equals(ChangeType.NotModified))
        {
            typeModified2 = run.GetChangeType();
            if (!typeModified2.Equals(ChangeType.None))
            {
                typeModified2 = run.GetChangeType();
                if (typeModified2.Equals(ChangeType.Modified))
                {
                    var num = 0;
                    foreach (List<IMetadataBlock> item in run.Columns())
                    {
                        var counter = 0;
                        foreach (IMetadataBlock item2 in item)
                        {
                            var str = item2.Name();
                            // Cell text feeds the table's source and target text only when a style
                            // entry was created above.
                            if (info != null)
                            {
                                if (item2.GetChangeType() == ChangeType.NotModified)
                                {
                                    info.TargetText += str;
                                    info.SourceText += str;
                                }
                                else if (item2.GetChangeType() == ChangeType.Inserted)
                                {
                                    info.TargetText += str;
                                }
                                else if (item2.GetChangeType() == ChangeType.Deleted)
                                {
                                    info.SourceText += str;
                                }
                            }
                            GetTextLinesInfo(changeInfos, item2, index, num, counter, options, info);
                            counter++;
                        }

                        num++;
                    }
                }
                else if (options.Filter == ChangeType.None || options.Filter == run.GetChangeType())
                {
                    changeInfo = getChange((ChangeElement)run, index);
                    changeInfo.Text = run.Key();
                    if (run.GetChangeType() == ChangeType.Inserted)
                    {
                        changeInfo.TargetText = run.Key();
                    }
                    else if (run.GetChangeType() == ChangeType.Deleted)
                    {
                        changeInfo.SourceText = run.Key();
                    }
                    else if (run.GetStyleChanges().Length != 0)
                    {
                        changeInfo.TargetText = run.Key();
                        changeInfo.SourceText = run.Key();
                    }
                    changeInfos.Add(changeInfo);
                }
            }
        }

        return changeInfos;
    }

    /// <summary>
    /// Skips unchanged and None cells. A style entry is added when the filter passes. Modified
    /// cells then descend into their rows with the tag "index-column-cell-row", and other cells get
    /// one filtered entry with Description as its text.
    /// </summary>
    private void GetTextLinesInfo(List<ChangeInfo> forRemoving, IMetadataBlock item2, string index, int changeCounter, int counter, GetChangeOptions options, ChangeInfo change)
    {
        if (!item2.GetChangeType().Equals(ChangeType.NotModified))
        {
            if (!item2.GetChangeType().Equals(ChangeType.None))
            {
                if (item2.GetStyleChanges().Length != 0
                && (options.Filter == ChangeType.None || options.Filter == item2.GetChangeType()))
                {
                    var changeInfo4 = getChange((ChangeElement)item2, index + "-" + changeCounter + "-" + counter);
                    changeInfo4.StyleChanges = item2.GetStyleChanges();
                    if (item2.GetChangeType() == ChangeType.Inserted)
                    {
                        changeInfo4.TargetText = item2.Name();
                    }
                    else if (item2.GetChangeType() == ChangeType.Deleted)
                    {
                        changeInfo4.SourceText = item2.Name();
                    }
                    else if (item2.GetStyleChanges().Length != 0)
                    {
                        changeInfo4.SourceText = item2.Name();
                        changeInfo4.TargetText = item2.Name();
                    }
                    forRemoving.Add(changeInfo4);
                }

                if (item2.GetChangeType().Equals(ChangeType.Modified))
                {
                    var changeCounter2 = 0;
                    foreach (IRecordSet textInfo in item2.Values())
                    {
                        // Passing change makes each row's text also append to the table-level
                        // entry.
                        forRemoving.AddRange(GetChanges(textInfo, index + "-" + changeCounter + "-" + counter + "-" + changeCounter2, options, change));
                        changeCounter2++;
                    }
                }
                else if (options.Filter == ChangeType.None || options.Filter == item2.GetChangeType())
                {
                    var changeInfo4 = getChange((ChangeElement)item2, index + "-" + changeCounter + "-" + counter);
                    changeInfo4.Text = item2.Description();
                    if (item2.GetChangeType() == ChangeType.Inserted)
                    {
                        changeInfo4.TargetText = item2.Name();
                    }
                    else if (item2.GetChangeType() == ChangeType.Deleted)
                    {
                        changeInfo4.SourceText = item2.Name();
                    }
                    forRemoving.Add(changeInfo4);
                }
            }
        }
    }

    /// <summary>
    /// Components hidden by the options, such as deleted content when ShowDeletedContent is off,
    /// yield nothing. These checks apply only at this top level; nested items pass through the
    /// filter alone.
    /// </summary>
    private IEnumerable<ChangeInfo> GetChanges(ChangeElement table, int index, GetChangeOptions options)
    {
        var changeInfos = new List<ChangeInfo>();
        if (((table.GetChangeType() == ChangeType.Deleted && !this.options.ShowDeletedContent) || (table.GetChangeType() == ChangeType.Inserted && !this.options.ShowInsertedContent)) 
            || (table.GetChangeType() == ChangeType.StyleChanged && !this.options.DetectStyleChanges))
        {
            return changeInfos;
        }

        var line = table as IMatrixHolder;
        IDocumentMetrics run;
        // The loop body runs once and uses break to stop at the first matching type. The order is
        // matrix, document metrics, record set, metadata list, aligned item, and components
        // matching none yield nothing.
        while (true)
        {
            if (line != null)
            {
                changeInfos.AddRange(GetChanges(line, index.ToString(), options));
                break;
            }

            run = table as IDocumentMetrics;
            if (run != null)
            {
                changeInfos.AddRange(GetChanges((ChangeElement)run, index.ToString(), options));
                break;
            }

            var textFragment = table as IRecordSet;
            if (textFragment != null)
            {
                changeInfos.AddRange(GetChanges(textFragment, index.ToString(), options, null));
                break;
            }

            var metadataList = table as IMetadataList;
            if (metadataList != null)
            {
                changeInfos.AddRange(GetChanges(metadataList, index.ToString(), options));
                break;
            }

            var alignedItem = table as AlignedItem;
            if (alignedItem != null)
            {
                changeInfos.AddRange(GetChanges(alignedItem, index.ToString(), options));
            }

            break;
        }

        return changeInfos;
    }

    /// <summary>
    /// A cell that is Deleted, Inserted or style-changed and not None yields at most its own entry
    /// and returns without visiting its runs. Only Modified cells descend, with the tag "index-i"
    /// for run i.
    /// </summary>
    private IEnumerable<ChangeInfo> GetChanges(AlignedItem tableCell, string index, GetChangeOptions options)
    {
        var changeInfos = new List<ChangeInfo>();

        if (tableCell.GetChangeType().Equals(ChangeType.Deleted) || tableCell.GetChangeType().Equals(ChangeType.Inserted) || tableCell.GetStyleChanges().Length != 0)
        {
            if (!tableCell.GetChangeType().Equals(ChangeType.None))
            {
                if (options.Filter == ChangeType.None || options.Filter == tableCell.GetChangeType())
                {
                    changeInfos.Add(getChange((ChangeElement)tableCell, index));
                }

                return changeInfos;
            }
        }
        if (tableCell.GetChangeType().Equals(ChangeType.Modified))
        {
            for (var i = 0; i < tableCell.Runs().Count; i++)
            {
                changeInfos.AddRange(GetChanges(tableCell.Runs()[i], index + "-" + i, options, null));
            }
        }

        return changeInfos;
    }

    /// <summary>
    /// Unlike an aligned item, a Modified list with style changes yields its own entry and then
    /// entries for every item, tagged "index-k".
    /// </summary>
    private IEnumerable<ChangeInfo> GetChanges(IMetadataList table, string index, GetChangeOptions options)
    {
        var changeInfos = new List<ChangeInfo>();
        if (table.GetChangeType().Equals(ChangeType.Deleted) || table.GetChangeType().Equals(ChangeType.Inserted) || table.GetStyleChanges().Length != 0)
        {
            if (!table.GetChangeType().Equals(ChangeType.None))
            {
                if (options.Filter == ChangeType.None || options.Filter == table.GetChangeType())
                {
                    changeInfos.Add(getChange((ChangeElement)table, index));
                }
            }
        }
        if (table.GetChangeType().Equals(ChangeType.Modified))
        {
            var counter = 0;
            foreach (IRecordSet item in table.Entries())
            {
                changeInfos.AddRange(GetChanges(item, index + "-" + counter, options,null));
                counter++;
            }
        }

        return changeInfos;
    }

    /// <summary>
    /// Accept turns Deleted into None and Inserted into NotModified; Reject does the reverse. Style
    /// changes are handled by resetStyle, and any other action leaves the element untouched.
    /// </summary>
    private static void applyChange(ChangeElement mk, ChangeInfo info)
    {
        switch (info.ComparisonAction)
        {
            case ComparisonAction.Accept:
                {
                    if (mk.GetChangeType().Equals(ChangeType.Deleted))
                    {
                        mk.SetChangeType(ChangeType.None);
                        break;
                    }

                    if (mk.GetChangeType().Equals(ChangeType.Inserted))
                    {
                        mk.SetChangeType(ChangeType.NotModified);
                        break;
                    }

                    if (mk.GetStyleChanges().Length != 0)
                    {
                        resetStyle(info, mk);
                    }
                    break;
                }
            case ComparisonAction.Reject:
                {
                    if (mk.GetChangeType().Equals(ChangeType.Deleted))
                    {
                        mk.SetChangeType(ChangeType.NotModified);
                        break;
                    }

                    if (mk.GetChangeType().Equals(ChangeType.Inserted))
                    {
                        mk.SetChangeType(ChangeType.None);
                        break;
                    }

                    if (mk.GetStyleChanges().Length != 0)
                    {
                        resetStyle(info, mk);
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Accept keeps the current formatting and clears the style-change list. Reject writes each
    /// OldValue back through the setter of the property named by PropertyName, then clears the
    /// list. A name with no public property on the formatting's runtime type makes GetProperty
    /// return null, and the next call throws.
    /// </summary>
    private static void resetStyle(ChangeInfo info, ChangeElement mk)
    {
        switch (info.ComparisonAction.ToString())
        {
            case "Accept":
                mk.SetStyleChanges(new StyleChangeInfo[0]);
                return;
            case "Reject":
                foreach (var styleChangeInfo in mk.GetStyleChanges())
                {
                    var propertyInfo = mk.GetFormatting().GetType().GetProperty(styleChangeInfo.PropertyName);
                    var propertySetter = propertyInfo.GetSetMethod();
                    propertySetter.Invoke(mk.GetFormatting(), new object[]
                    {
                                 styleChangeInfo.OldValue
                    });
                }

                mk.SetStyleChanges(new StyleChangeInfo[0]);
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Recomputes every entry with fresh options, so Ids restart at zero, and copies the action
    /// from the caller's entry with the same Id; the first match wins. Ids from a call made with
    /// different options or on changed state can point at other elements. Unmatched entries are
    /// ignored, and the result follows the recomputed order.
    /// </summary>
    private IEnumerable<ChangeInfo> GetChangesCorresponding(ChangeInfo[] args)
    {
        var result = new List<ChangeInfo>();
        var sourceChanges = GetChanges(new GetChangeOptions());
        foreach (var srcChange in sourceChanges)
        {
            foreach (var appliedChange in args)
            {
                if (!appliedChange.Id.Equals(srcChange.Id))
                {
                    continue;
                }

                srcChange.ComparisonAction = appliedChange.ComparisonAction;
                result.Add(srcChange);
                break;
            }
        }

        return result.ToArray();
    }
}
