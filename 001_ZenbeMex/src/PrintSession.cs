/*
 * Holds the state of one output run over the document from source.Label(). That state covers the
 * printer, page map, output stream, page setup, view settings, layout engine, named styles and
 * output file name. It also keeps a zero-based page range, a current page and sets of
 * LabelWithIndex grouped by integer key. Only the key map is created in the constructor; the rest
 * stays null or zero until set. SetPageRange reads the page count from the page setup, so that
 * must be set first; GetPageNumbers then lists the range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class PrintSession
{
    private readonly Dictionary<int, System.Collections.Generic.HashSet<LabelWithIndex>> mItemsByKey;
    private ack mDocument;
    private SymbolScope mPrinter;
    private System.Collections.Generic.Dictionary<int, PageLayout2> mPageMap;
    private Stream mOutputStream;
    private ItemCollection mPageSetup;
    private DocumentLoader mViewSettings;
    private DocumentProperties3 mLayoutEngine;
    private Dictionary<string, CultureCode> mNamedStyles;
    private int mStartPage;
    private int mEndPage;
    private int mCurrentPage;
    private string mOutputFileName;
    private readonly System.IServiceProvider mServices;

    public PrintSession(IStringSet source, IServiceProvider services)
    {
        mServices = services;
        mItemsByKey = new Dictionary<int, System.Collections.Generic.HashSet<LabelWithIndex>>();
        SetDocument(source.Label());
    }

    public ack GetDocument()
    {
        return mDocument;
    }

    public void SetDocument(ack document)
    {
        mDocument = document;
    }

    public SymbolScope GetPrinter()
    {
        return mPrinter;
    }

    public void SetPrinter(SymbolScope printer)
    {
        mPrinter = printer;
    }

    public System.Collections.Generic.Dictionary<int, PageLayout2> GetPageMap()
    {
        return mPageMap;
    }

    public void SetPageMap(System.Collections.Generic.Dictionary<int, PageLayout2> pageMap)
    {
        mPageMap = pageMap;
    }

    public Stream GetOutputStream()
    {
        return mOutputStream;
    }

    public void SetOutputStream(Stream stream)
    {
        mOutputStream = stream;
    }

    public ItemCollection GetPageSetup()
    {
        return mPageSetup;
    }

    public void SetPageSetup(ItemCollection pageSetup)
    {
        mPageSetup = pageSetup;
    }

    public DocumentLoader GetViewSettings()
    {
        return mViewSettings;
    }

    public void SetViewSettings(DocumentLoader viewSettings)
    {
        mViewSettings = viewSettings;
    }

    public DocumentProperties3 GetLayoutEngine()
    {
        return mLayoutEngine;
    }

    public void SetLayoutEngine(DocumentProperties3 layoutEngine)
    {
        mLayoutEngine = layoutEngine;
    }

    public System.Collections.Generic.Dictionary<string, CultureCode> GetNamedStyles()
    {
        return mNamedStyles;
    }

    public void SetNamedStyles(System.Collections.Generic.Dictionary<string, CultureCode> namedStyles)
    {
        mNamedStyles = namedStyles;
    }

    public int GetStartPage()
    {
        return mStartPage;
    }

    /// <summary>
    /// Start, end and output file name have private setters; the range changes only through
    /// SetPageRange, which validates it.
    /// </summary>
    private void SetStartPage(int startPage)
    {
        mStartPage = startPage;
    }

    public int GetEndPage()
    {
        return mEndPage;
    }

    private void SetEndPage(int endPage)
    {
        mEndPage = endPage;
    }

    public int GetCurrentPage()
    {
        return mCurrentPage;
    }

    public void SetCurrentPage(int currentPage)
    {
        mCurrentPage = currentPage;
    }

    public string GetOutputFileName()
    {
        return mOutputFileName;
    }

    private void SetOutputFileName(string fileName)
    {
        mOutputFileName = fileName;
    }

    public IServiceProvider GetServices()
    {
        return mServices;
    }

    public double GetZoomFactor()
    {
        // Divides the view settings value by 100, e.g. 150 gives 1.5; view settings must be set
        // first.
        return GetViewSettings().Reader().ejsn() / 100.0;
    }

    public System.Collections.Generic.HashSet<LabelWithIndex> GetItemsForKey(int key)
    {
        System.Collections.Generic.HashSet<LabelWithIndex> items;
        mItemsByKey.TryGetValue(key, out items);
        // A missing key yields a new empty set that is not stored, so adding to it registers
        // nothing; AddItem is the way to add.
        return items ?? new System.Collections.Generic.HashSet<LabelWithIndex>();
    }

    public void AddItem(int key, LabelWithIndex item)
    {
        // Creates the set on a key's first use; HashSet drops items equal to ones already present.
        if (!mItemsByKey.ContainsKey(key))
            mItemsByKey[key] = new HashSet<LabelWithIndex>();
        mItemsByKey[key].Add(item);
    }

    public void SetPageRange(int? startPage, int? endPage)
    {
        // Null start means 0 and null end means the last page index; e.g. with 5 pages, (null,
        // null) gives 0 to 4 and (2, null) gives 2 to 4.
        SetStartPage(startPage == null ? 0 : startPage.Value);
        SetEndPage(endPage == null ? GetPageSetup().GetCount() - 1 : endPage.Value);
        // The values are stored before validation, so a rejected range stays in the session after
        // the exception.
        ValidatePageRange();
    }

    public IEnumerable<int> GetPageNumbers()
    {
        // Inclusive range: start 2 and end 4 give a count of 3, yielding 2, 3, 4.
        return Enumerable.Range(GetStartPage(), GetEndPage() - GetStartPage() + 1);
    }

    private void ValidatePageRange()
    {
        // With zero pages and no end given, end becomes -1 and the start-after-end check throws.
        if (GetStartPage() < 0)
            throw new ArgumentException(StringTable2.Lookup(-2077026293));
        if (GetStartPage() > GetEndPage())
            throw new ArgumentException(StringTable2.Lookup(-2077026269));
        if (GetStartPage() > GetPageSetup().GetCount() - 1)
            throw new ArgumentException(StringTable2.Lookup(-2077026189));
        if (GetEndPage() < 0)
            throw new ArgumentException(StringTable2.Lookup(-2077026118));
        if (GetEndPage() > GetPageSetup().GetCount() - 1)
            throw new ArgumentException(StringTable2.Lookup(-2077026084));
    }
}
