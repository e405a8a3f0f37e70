/*
 * Compares two parsed documents and collects the outcome in four lists: change elements, aligned
 * paragraphs, sections of the second document, and header/footer collections. CompareComponents
 * wraps CompareDocuments. CompareDocuments first compares page styles. It then aligns paragraphs,
 * tables, images and annotations, and appends each result to the element list in that order. After
 * that it stores the second document's sections and builds header and footer results for each page
 * index. Last, it rewrites the second document's page layout items so their thickness matches the
 * first document.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class ComparisonResult2
{
    /// <summary>
    /// Every CompareDocuments result is appended here. The list is created once in the constructor
    /// and never cleared, so a second run adds to the results of the first.
    /// </summary>
    private List<ChangeElement> elements;

    /// <summary>
    /// Holds the aligned paragraph list from the latest run. InlineChangeAligner adjusts this same
    /// list before its items are copied into elements.
    /// </summary>
    private List<IRecordSet> paragraphs;

    /// <summary>
    /// Filled with the sections that CollectSections gathers from every page of the second
    /// document.
    /// </summary>
    private List<ComparisonOptionsBase> tables;

    /// <summary>
    /// Holds the header and footer collections built per page index. The constructor does not
    /// create this list, so GetChanges returns null until CompareDocuments has run.
    /// </summary>
    private List<IMetadataList> changes;

    /// <summary>
    /// Each call goes to a different SetChanges overload, picked by the list's element type, so
    /// these three lists start out empty.
    /// </summary>
    internal ComparisonResult2()
    {
        this.SetChanges(new List<ChangeElement>());
        this.SetChanges(new List<IRecordSet>());
        this.SetChanges(new List<ComparisonOptionsBase>());
    }

    internal List<ChangeElement> GetElements()
    {
        return this.elements;
    }

    /// <summary>
    /// All four setters share the name SetChanges; overload resolution on the argument's list type
    /// decides which field is replaced.
    /// </summary>
    internal void SetChanges(List<ChangeElement> value)
    {
        this.elements = value;
    }

    internal List<IRecordSet> GetParagraphs()
    {
        return this.paragraphs;
    }

    internal void SetChanges(List<IRecordSet> value)
    {
        this.paragraphs = value;
    }

    internal List<ComparisonOptionsBase> GetTables()
    {
        return this.tables;
    }

    internal void SetChanges(List<ComparisonOptionsBase> value)
    {
        this.tables = value;
    }

    internal List<IMetadataList> GetChanges()
    {
        return this.changes;
    }

    internal void SetChanges(List<IMetadataList> value)
    {
        this.changes = value;
    }

    /// <summary>
    /// Compare components'
    /// </summary>
    /// <param name="source">source document</param>
    /// <param name="target">target document</param>
    /// <param name="compareOptions">Compare Options</param>
    /// <param name="factory">Factory of the result elements</param>
    /// <param name="pages">Page metrics</param>
    internal void CompareComponents(ComparisonDocumentBase source, ComparisonDocumentBase target, CompareOptions compareOptions, IDocumentElementFactory factory, List<IPageMetrics> pages)
    {
        // Any exception from the comparison is logged with its message and replaced by a
        // DocumentComparisonException. Callers see only that type; the original error is available
        // only through the log.
        try
        {
            CompareDocuments(source, target, compareOptions, factory, pages);
        }
        catch (Exception e)
        {
            LoggerHub.LogError("Fatal error in CompareComponents" + e.Message, e);
            throw new DocumentComparisonException("Error occurred in comparing Pdf documents");
        }
    }

    /// <summary>
    /// Compares the specified document A.
    /// </summary>
    /// <param name="docA">The document a.</param>
    /// <param name="docB">The document b.</param>
    /// <param name="compareOptions">The compare Options.</param>
    /// <param name="factory">Factory of the result elements</param>
    /// <param name="pages">Page metrics</param>
    internal void CompareDocuments(ComparisonDocumentBase docA, ComparisonDocumentBase docB, CompareOptions compareOptions, IDocumentElementFactory factory, List<IPageMetrics> pages)
    {
        // Runs first and writes its style results onto the second document's page objects, not
        // into this object's lists.
        CompareStyles(docA, docB);

        // Paragraph comparing mechanism
        var paragraphComparer = new ParagraphComparer3();
        LoggerHub.LogTrace("Start comparing paragraphs.");
        // Paragraphs are flattened across all pages in page order, so the aligner sees one
        // sequence per document rather than one list per page.
        List<IRecordSet> paragraphsA = CollectParagraphs(docA);
        List<IRecordSet> paragraphsB = CollectParagraphs(docB);
        // The aligned list is stored through the IRecordSet overload. Page metrics are passed only
        // here; header and footer alignment later passes null.
        this.SetChanges(paragraphComparer.AlignParagraphs(paragraphsA, paragraphsB, compareOptions, factory, pages));

        var changeAligner = new InlineChangeAligner(factory);
        // Works in place on the stored list, so it must run after the list is stored and before
        // the paragraphs are copied into elements.
        changeAligner.AlignChanges(this.GetParagraphs());
        LoggerHub.LogTrace("End comparing paragraphs.");

        // Each aligned paragraph must also be a ChangeElement. A failed cast throws
        // InvalidCastException, which CompareComponents turns into a DocumentComparisonException.
        foreach (IRecordSet paragraph in this.GetParagraphs())
        {
            this.GetElements().Add((ChangeElement)paragraph);
        }

        // Table comparing mechanism
        LoggerHub.LogTrace("Start comparing tables.");
        // Tables are the runs collected from each page of both documents. Each aligned table goes
        // through the same ChangeElement cast as the paragraphs.
        List<IMatrixHolder> containersTables = TableAligner.AlignTables(CollectTables(docA), CollectTables(docB), compareOptions, factory);
        LoggerHub.LogTrace("End comparing tables.");
        foreach (IMatrixHolder table in containersTables)
        {
            this.GetElements().Add((ChangeElement)table);
        }

        LoggerHub.LogTrace("Start comparing images.");
        // Image and annotation results are appended after the tables, so elements ends up ordered
        // as paragraphs, tables, images, annotations.
        List<IDocumentMetrics> boxes = ImagesComparer.CompareImageCollections(docA, docB);
        LoggerHub.LogTrace("End comparing images.");
        foreach (IDocumentMetrics box in boxes)
        {
            this.GetElements().Add((ChangeElement)box);
        }

        LoggerHub.LogTrace("Start comparing annotations.");
        List<AlignedItem> contents = AnnotationComparer.CompareAnnotations(docA, docB, compareOptions, factory);
        LoggerHub.LogTrace("End comparing annotations.");
        foreach (AlignedItem box in contents)
        {
            this.GetElements().Add((ChangeElement)box);
        }

        // Only the second document's sections are kept; the first document's sections are not read
        // here.
        this.SetChanges(CollectSections(docB));

        // Stored through the IMetadataList overload, this is the first point at which the
        // header/footer list exists.
        this.SetChanges(CompareHeadersFooters(docA, docB, compareOptions, factory));

        // Runs last and changes the second document's page change groups in place, rather than any
        // list on this object.
        AlignPageLayouts(docA.GetPageChangeGroups(), docB.GetPageChangeGroups(), factory);
    }

    /// <summary>
    /// Shifts the items of the second document so that their sizes match the first document.
    /// </summary>
    /// <param name="pagesA">The page items of document a.</param>
    /// <param name="pagesB">The page items of document b.</param>
    /// <param name="factory">Factory of the result elements</param>
    private static void AlignPageLayouts(IList<List<ShapeStyleBase>> pagesA, IList<List<ShapeStyleBase>> pagesB, IDocumentElementFactory factory)
    {
        // Only page indexes present in both documents are processed; surplus pages on either side
        // are left as they are.
        int lenA = pagesA.Count;
        int lenB = pagesB.Count;
        for (int index = 0; index < (lenA > lenB ? lenB : lenA); index++)
        {
            int countA = pagesA[index].Count;
            int countB = pagesB[index].Count;
            // countA and countB are read before this loop, so copies appended below for A's
            // surplus items are not revisited as shared items.
            for (int index1 = 0; index1 < (countA > countB ? countB : countA); index1++)
            {
                ShapeStyleBase itemA = pagesA[index][index1];
                ShapeStyleBase itemB = pagesB[index][index1];
                // thickness is the larger of the two values, and shift is how much B's item grows.
                // For example, A 20 and B 12 give thickness 20 and shift 8, so B's item is rebuilt
                // with thickness 20 and its Spacing lowered by 8, from 100 to 92.
                double thickness = itemA.Thickness() > itemB.Thickness() ? itemA.Thickness() : itemB.Thickness();
                double shift = thickness - itemB.Thickness();
                pagesB[index][index1] = factory.CreateRectangle(itemB.Radius(), itemB.Spacing() - shift, itemB.Opacity(), thickness);

                // When B's item grew, every later item on that page of B moves by the same shift.
                // Shifts add up, because each later item is rebuilt again with its own shift when
                // the loop reaches it.
                if (shift > 0d)
                {
                    for (int next = index1 + 1; next < pagesB[index].Count; next++)
                    {
                        ShapeStyleBase nextItem = pagesB[index][next];
                        pagesB[index][next] = factory.CreateRectangle(nextItem.Radius(), nextItem.Spacing() - shift, nextItem.Opacity(), nextItem.Thickness());
                    }
                }
            }

            // A's surplus items are appended once, after the shared items; a page B with no items
            // gets none.
            if (countA > countB && countB > 0)
            {
                // Each copy of an A item is placed relative to B's current last item, including
                // copies just added. With a last Spacing of 92 and extras of thickness 10 and 5,
                // the copies get Spacing 82 and then 77.
                for (int extra = countB; extra < countA; extra++)
                {
                    ShapeStyleBase extraItem = pagesA[index][extra];
                    pagesB[index].Add(factory.CreateRectangle(extraItem.Radius(), pagesB[index][pagesB[index].Count - 1].Spacing() - extraItem.Thickness(), extraItem.Opacity(), extraItem.Thickness()));
                }
            }
        }
    }

    /// <summary>
    /// Compares the styles.
    /// </summary>
    /// <param name="docA">The document a.</param>
    /// <param name="docB">The document b.</param>
    private static void CompareStyles(ComparisonDocumentBase docA, ComparisonDocumentBase docB)
    {
        // Pages are paired by index up to the shorter document; pages beyond that get no style
        // result.
        int count = docA.GetChanges().Count > docB.GetChanges().Count ? docB.GetChanges().Count : docA.GetChanges().Count;
        for (int i = 0; i < count; i++)
        {
            // Both pages must be ChangeElement instances. The result is stored on B's page, so B
            // carries the style differences.
            StyleChangeInfo[] styleInfos = StyleComparer4.CompareStyles((ChangeElement)docA.GetChanges()[i], (ChangeElement)docB.GetChanges()[i]);
            docB.GetChanges()[i].SetStyleChanges(styleInfos);
        }
    }

    private static List<IMetadataList> CompareHeadersFooters(ComparisonDocumentBase docA, ComparisonDocumentBase docB, CompareOptions compareOptions, IDocumentElementFactory factory)
    {
        // count is the larger page count, so a page that exists in only one document still
        // produces a header/footer result. The per-index helpers check the index against each
        // document.
        int count = docA.GetChanges().Count > docB.GetChanges().Count ? docA.GetChanges().Count : docB.GetChanges().Count;
        var headersFooters = new List<IMetadataList>();
        for (int index = 0; index < count; index++)
        {
            CompareHeadersFooters(headersFooters, docA, docB, index, compareOptions, factory);
        }
        // Blank paragraphs are dropped only after every page index has been processed.
        return RemoveEmptyParagraphs(headersFooters);
    }

    /// <summary>
    /// Keeps every collection, including empty ones. For each non-empty collection, its entries are
    /// replaced by only the paragraphs whose text is not blank after Trim. A header made only of
    /// whitespace paragraphs stays in the result with no entries.
    /// </summary>
    private static List<IMetadataList> RemoveEmptyParagraphs(IEnumerable<IMetadataList> headersFooters)
    {
        var result = new List<IMetadataList>();
        foreach (IMetadataList item in headersFooters)
        {
            if (item.Entries().Count > 0)
            {
                var paragraphs = new List<IRecordSet>();
                foreach (IRecordSet paragraph in item.Entries())
                {
                    if (paragraph.GetText().Trim() != string.Empty)
                    {
                        paragraphs.Add(paragraph);
                    }
                }
                item.SetEntries(paragraphs);
            }
            result.Add(item);
        }
        return result;
    }

    private static void CompareHeadersFooters(ICollection<IMetadataList> result, ComparisonDocumentBase docA, ComparisonDocumentBase docB, int index, CompareOptions compareOptions, IDocumentElementFactory factory)
    {
        if (compareOptions.HeaderFootersComparison)
        {
            CompareHeaders(result, docA, docB, index, compareOptions, factory);
            CompareFooters(result, docA, docB, index, compareOptions, factory);
            return;
        }
        // With the comparison option off, the second document's header and footer are copied
        // without a change type, and the first document is ignored.
        AddHeader(result, docB, index, factory);
        AddFooter(result, docB, index, factory);
    }

    /// <summary>
    /// Adds at most one header collection for the page index. It is Deleted when only A has a
    /// header, paragraph-aligned when both have one, Inserted when only B has one, and absent when
    /// neither does.
    /// </summary>
    private static void CompareHeaders(ICollection<IMetadataList> result, ComparisonDocumentBase docA, ComparisonDocumentBase docB, int index, CompareOptions compareOptions, IDocumentElementFactory factory)
    {
        var paragraphComparer = new ParagraphComparer3();
        if (index < docA.GetChanges().Count)
        {
            if (docA.GetChanges()[index].GetHeader() != null)
            {
                // This empty collection is filled only when both pages have a header; the Deleted
                // path replaces it with a copy of A's entries.
                IMetadataList header = factory.CreateCollection(null);
                header.SetOwner(DocumentSection.Header);
                if (index >= docB.GetChanges().Count || docB.GetChanges()[index].GetHeader() == null)
                {
                    // The copy takes A's entries, and its depth is the one-based page index.
                    header = factory.CreateCollection(docA.GetChanges()[index].GetHeader().Entries());
                    ((ChangeElement)header).SetDepth(index + 1);
                    ((ChangeElement)header).SetLayout(docA.GetChanges()[index].GetHeader().GetLayout());
                    ((ChangeElement)header).SetChangeType(ChangeType.Deleted);
                    header.SetOwner(DocumentSection.Header);
                    // The Deleted type must already be set here, because MarkParagraphs copies the
                    // collection's type onto each paragraph and row.
                    MarkParagraphs(header);
                    result.Add(header);
                    return;
                }

                // Header paragraphs are aligned with null page metrics, unlike body paragraphs.
                header.SetEntries(paragraphComparer.AlignParagraphs(docA.GetChanges()[index].GetHeader().Entries(), docB.GetChanges()[index].GetHeader().Entries(), compareOptions, factory, null));
                // The collection becomes Modified as soon as one aligned paragraph is not
                // NotModified. If every paragraph is unchanged, the change type stays as
                // CreateCollection left it.
                foreach (IRecordSet paragraph in header.Entries())
                {
                    if (paragraph.GetChangeType() != ChangeType.NotModified)
                    {
                        ((ChangeElement)header).SetChangeType(ChangeType.Modified);
                        break;
                    }
                }
                ((ChangeElement)header).SetDepth(index + 1);
                ((ChangeElement)header).SetLayout(docB.GetChanges()[index].GetHeader().GetLayout().Thickness() >= docA.GetChanges()[index].GetHeader().GetLayout().Thickness() ? docB.GetChanges()[index].GetHeader().GetLayout() : docA.GetChanges()[index].GetHeader().GetLayout());
                // The kept layout is the one with the larger Thickness, and B wins a tie. Style
                // changes are attached after the add, which still reaches the same object in the
                // result.
                result.Add(header);
                ((ChangeElement)header).SetStyleChanges(StyleComparer4.CompareStyles((ChangeElement)docA.GetChanges()[index].GetHeader(), (ChangeElement)docB.GetChanges()[index].GetHeader()));
                return;
            }
        }

        // Reached when A has no page or no header at this index. B's header is then reported as
        // Inserted, with all its paragraphs and rows marked the same way.
        if (index < docB.GetChanges().Count && docB.GetChanges()[index].GetHeader() != null)
        {
            IMetadataList inserted = factory.CreateCollection(docB.GetChanges()[index].GetHeader().Entries());
            inserted.SetOwner(DocumentSection.Header);
            ((ChangeElement)inserted).SetLayout(docB.GetChanges()[index].GetHeader().GetLayout());
            ((ChangeElement)inserted).SetChangeType(ChangeType.Inserted);
            MarkParagraphs(inserted);
            ((ChangeElement)inserted).SetDepth(index + 1);
            result.Add(inserted);
        }
    }

    /// <summary>
    /// Follows the same steps as CompareHeaders, applied to footers with owner Footer.
    /// </summary>
    private static void CompareFooters(ICollection<IMetadataList> result, ComparisonDocumentBase docA, ComparisonDocumentBase docB, int index, CompareOptions compareOptions, IDocumentElementFactory factory)
    {
        var paragraphComparer = new ParagraphComparer3();
        if (index < docA.GetChanges().Count)
        {
            if (docA.GetChanges()[index].GetFooter() != null)
            {
                IMetadataList footer = factory.CreateCollection(null);
                footer.SetOwner(DocumentSection.Footer);
                if (index >= docB.GetChanges().Count || docB.GetChanges()[index].GetFooter() == null)
                {
                    footer = factory.CreateCollection(docA.GetChanges()[index].GetFooter().Entries());
                    ((ChangeElement)footer).SetDepth(index + 1);
                    ((ChangeElement)footer).SetLayout(docA.GetChanges()[index].GetFooter().GetLayout());
                    ((ChangeElement)footer).SetChangeType(ChangeType.Deleted);
                    footer.SetOwner(DocumentSection.Footer);
                    MarkParagraphs(footer);
                    result.Add(footer);
                    return;
                }

                footer.SetEntries(paragraphComparer.AlignParagraphs(docA.GetChanges()[index].GetFooter().Entries(), docB.GetChanges()[index].GetFooter().Entries(), compareOptions, factory, null));
                foreach (IRecordSet paragraph in footer.Entries())
                {
                    if (paragraph.GetChangeType() != ChangeType.NotModified)
                    {
                        ((ChangeElement)footer).SetChangeType(ChangeType.Modified);
                        break;
                    }
                }
                ((ChangeElement)footer).SetDepth(index + 1);
                ((ChangeElement)footer).SetLayout(docB.GetChanges()[index].GetFooter().GetLayout().Thickness() >= docA.GetChanges()[index].GetFooter().GetLayout().Thickness() ? docB.GetChanges()[index].GetFooter().GetLayout() : docA.GetChanges()[index].GetFooter().GetLayout());
                // As with headers, the thicker layout wins and B's layout wins a tie.
                result.Add(footer);
                ((ChangeElement)footer).SetStyleChanges(StyleComparer4.CompareStyles((ChangeElement)docA.GetChanges()[index].GetFooter(), (ChangeElement)docB.GetChanges()[index].GetFooter()));
                return;
            }
        }

        if (index < docB.GetChanges().Count && docB.GetChanges()[index].GetFooter() != null)
        {
            IMetadataList inserted = factory.CreateCollection(docB.GetChanges()[index].GetFooter().Entries());
            inserted.SetOwner(DocumentSection.Footer);
            ((ChangeElement)inserted).SetLayout(docB.GetChanges()[index].GetFooter().GetLayout());
            ((ChangeElement)inserted).SetChangeType(ChangeType.Inserted);
            MarkParagraphs(inserted);
            ((ChangeElement)inserted).SetDepth(index + 1);
            result.Add(inserted);
        }
    }

    /// <summary>
    /// Copies the header of the given document's page with its depth and layout set; the change
    /// type is left as CreateCollection gives it.
    /// </summary>
    private static void AddHeader(ICollection<IMetadataList> result, ComparisonDocumentBase doc, int index, IDocumentElementFactory factory)
    {
        if (index < doc.GetChanges().Count && doc.GetChanges()[index].GetHeader() != null)
        {
            IMetadataList header = factory.CreateCollection(doc.GetChanges()[index].GetHeader().Entries());
            ((ChangeElement)header).SetDepth(index + 1);
            ((ChangeElement)header).SetLayout(doc.GetChanges()[index].GetHeader().GetLayout());
            header.SetOwner(DocumentSection.Header);
            result.Add(header);
        }
    }

    /// <summary>
    /// Footer counterpart of AddHeader, with the same bounds and null checks.
    /// </summary>
    private static void AddFooter(ICollection<IMetadataList> result, ComparisonDocumentBase doc, int index, IDocumentElementFactory factory)
    {
        if (index < doc.GetChanges().Count && doc.GetChanges()[index].GetFooter() != null)
        {
            IMetadataList footer = factory.CreateCollection(doc.GetChanges()[index].GetFooter().Entries());
            ((ChangeElement)footer).SetDepth(index + 1);
            ((ChangeElement)footer).SetLayout(doc.GetChanges()[index].GetFooter().GetLayout());
            footer.SetOwner(DocumentSection.Footer);
            result.Add(footer);
        }
    }

    /// <summary>
    /// Copies the collection's change type onto every paragraph and every row, so the collection's
    /// type must be set before this call.
    /// </summary>
    private static void MarkParagraphs(IMetadataList list)
    {
        foreach (IRecordSet paragraph in list.Entries())
        {
            ((ChangeElement)paragraph).SetChangeType(list.GetChangeType());
            // Paragraphs without rows receive only their own change type.
            if (paragraph.Rows().Count <= 0)
            {
                continue;
            }
            foreach (StyleChangeBase row in paragraph.Rows())
            {
                row.SetChangeType(list.GetChangeType());
            }
        }
    }

    /// <summary>
    /// Gathers each page's runs, in page order, into one list that serves as TableAligner's input.
    /// </summary>
    private static List<IMatrixHolder> CollectTables(ComparisonDocumentBase doc)
    {
        var result = new List<IMatrixHolder>();
        foreach (PageChangeBase page in doc.GetChanges())
        {
            result.AddRange(page.GetRuns());
        }
        return result;
    }

    /// <summary>
    /// Concatenates the paragraphs of all pages in page order.
    /// </summary>
    private static List<IRecordSet> CollectParagraphs(ComparisonDocumentBase doc)
    {
        var result = new List<IRecordSet>();
        foreach (PageChangeBase page in doc.GetChanges())
        {
            result.AddRange(page.GetParagraphs());
        }
        return result;
    }

    /// <summary>
    /// Concatenates the sections of all pages in page order.
    /// </summary>
    private static List<ComparisonOptionsBase> CollectSections(ComparisonDocumentBase doc)
    {
        var result = new List<ComparisonOptionsBase>();
        foreach (PageChangeBase page in doc.GetChanges())
        {
            result.AddRange(page.GetSections());
        }
        return result;
    }
}
