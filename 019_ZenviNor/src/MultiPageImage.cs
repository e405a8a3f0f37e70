/*
 * Holds an ordered list of pages with a shared header, whose page count is kept in step with the
 * list, plus one active page that pixel access goes through. Stream-based construction reads the
 * header and data store with a page reader and creates one page per counted page; the size-based
 * constructor starts with a single blank page. Adding, inserting and removing pages update both
 * the list and the header count and renumber page indices. Saving writes a header, every page in
 * list order and a footer. An inner delegate forwards bitmap reads and writes to whichever page is
 * active at call time.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed partial class MultiPageImage : ImageBase2, IImageContainer, IImageContainer2
{
    /// <summary>
    /// Starts a blank image of the given size with one page, which is also the active page.
    /// </summary>
    public MultiPageImage(CodecOptions options, int width, int height)
    {
        header = PageHeader.CreateDefault();
        InitializePages(width, height);
        // The bitmap source is set after the pages exist; it looks up the active page on every
        // call rather than holding a fixed page.
        SetBitmapSource(new ActivePageDelegate(this));
    }

    public MultiPageImage(global::System.IO.Stream stream, LoadOptions loadOptions) : this(new StreamContainer(stream), loadOptions)
    {
    }

    public MultiPageImage(global::System.IO.Stream stream) : this(stream, new LoadOptions())
    {
    }

    /// <summary>
    /// A null loadOptions is replaced by defaults, which are applied only once, after the pages
    /// load; a non-null one is applied both before and after. DataStreamContainer must be set
    /// before InitializePages, which reads from its stream.
    /// </summary>
    private MultiPageImage(StreamContainer container, LoadOptions loadOptions)
    {
        header = PageHeader.CreateDefault();
        if (loadOptions == null)
        {
            loadOptions = new LoadOptions();
        }
        else
        {
            ApplyLoadOptions(loadOptions);
        }
        SetBitmapSource(new ActivePageDelegate(this));
        DataStreamContainer = container;
        InitializePages(loadOptions);
        ApplyLoadOptions(loadOptions);
    }

    public override int PageCount
    {
        get
        {
            // Taken from the header, not from the length of the page list.
            return header.GetPageCount();
        }
    }

    public override ExportImage[] Pages
    {
        get
        {
            // Returns null rather than an empty array when no page list exists.
            if (pages == null)
            {
                return null;
            }
            // The array is sized from the header count, so the header count and the list length
            // must match for the copy to fill it exactly.
            ExportImage[] result = new ExportImage[PageCount];
            int index = 0;
            foreach (Page page in pages)
            {
                result[index++] = page;
            }
            return result;
        }
    }

    public override ExportImage CurrentPage
    {
        get
        {
            return GetActivePage();
        }
    }

    public PageHeader GetHeader()
    {
        return header;
    }

    public Page[] GetPageArray()
    {
        VerifyNotDisposed();
        // Returns a copy, so callers such as SaveAllPages and ResizeAllPages loop over a snapshot.
        return pages.ToArray();
    }

    public Page GetActivePage()
    {
        VerifyNotDisposed();
        return activePage;
    }

    public void SetActivePage(Page page)
    {
        VerifyNotDisposed();
        if (page == null)
        {
            throw new global::System.ArgumentNullException(StringTable.GetString(-933976812));
        }
        // A reference comparison: only pages whose owner is this image can become active.
        if ((object)page.GetOwner() != (object)this)
        {
            throw new InvalidPageException(StringTable.GetString(-933976601));
        }
        activePage = page;
    }

    public int GetActivePageIndex()
    {
        VerifyNotDisposed();
        Page page = GetActivePage();
        // Returns -1 when no page is active.
        return page != null ? page.GetIndex() : -1;
    }

    public override ImageFormat FileFormat
    {
        get
        {
            return ImageFormat.Dicom;
        }
    }

    public override bool IsCached
    {
        get
        {
            return base.IsCached;
        }
    }

    public override ImageThumbnail Palette
    {
        get
        {
            // Reads return null, and writes always throw.
            return null;
        }
        set
        {
            throw new global::System.NotSupportedException(StringTable.GetString(-933976669));
        }
    }

    internal PageDataStore GetDataStore()
    {
        return dataStore;
    }

    private void SetDataStore(PageDataStore store)
    {
        dataStore = store;
    }

    public void AddPage(RasterImage image)
    {
        if (image == null)
        {
            throw new global::System.ArgumentNullException(StringTable.GetString(-933976978));
        }
        // The new page is appended without becoming active, then receives the image's ARGB pixels
        // over the image's bounds.
        Page page = AddPage();
        Rectangle bounds = image.GetBounds();
        Color[] pixels = image.LoadArgbPixels(bounds);
        page.SaveArgbPixels(bounds, pixels);
    }

    public void SaveAllPages(string fileName, ParentFrame options)
    {
        VerifyNotDisposed();
        int pageNumber = 1;
        // Each page is written to its own file, named by prefixing the 1-based page number to
        // the file name part of fileName. For example, "scan.dcm" gives "1scan.dcm", "2scan.dcm".
        string directory = global::System.IO.Path.GetDirectoryName(fileName) ?? string.Empty;
        string name = global::System.IO.Path.GetFileName(fileName);
        foreach (Page page in GetPageArray())
        {
            page.SaveToFile(global::System.IO.Path.Combine(directory, string.Concat(pageNumber.ToString(), name)), options);
            pageNumber++;
        }
        // Runs once, after every page file has been written, with the container's stream.
        DoAfterSave(DataStreamContainer.Stream);
    }

    public override void SetResolution(double horizontalResolution, double verticalResolution)
    {
        throw new global::System.NotImplementedException(StringTable.GetString(-933976989));
    }

    public void ResizeAllPages(int newWidth, int newHeight, InterpolationMode2 mode)
    {
        VerifyNotDisposed();
        // Scale factors come from the image size and are applied to each page's own size, rounded
        // to the nearest value. Resizing from 200 to 100 wide gives a factor of 0.5, so a 75-wide
        // page becomes (int)(37.5 + 0.5) = 38.
        double widthRatio = (double)newWidth / (double)GetWidth();
        double heightRatio = (double)newHeight / (double)GetHeight();
        foreach (Page page in GetPageArray())
        {
            int pageWidth = (int)(widthRatio * page.GetWidth() + 0.5);
            int pageHeight = (int)(heightRatio * page.GetHeight() + 0.5);
            page.ResizePage(pageWidth, pageHeight, mode);
        }
    }

    public Page AddPage()
    {
        VerifyNotDisposed();
        Page page = Page.Create(this);
        // The index equals the count before the increment, so a page added to three pages gets
        // index 3 and the count becomes 4.
        page.SetIndex(GetHeader().GetPageCount());
        PageHeader pageHeader = GetHeader();
        pageHeader.SetPageCount(pageHeader.GetPageCount() + 1);
        pages.Add(page);
        return page;
    }

    public Page InsertPage(int pageIndex)
    {
        VerifyNotDisposed();
        if (pageIndex < 0)
        {
            throw new global::System.ArgumentOutOfRangeException(StringTable.GetString(-933976993), StringTable.GetString(-933977008));
        }
        // A pageIndex equal to PageCount is allowed and appends the page.
        if (pageIndex > PageCount)
        {
            throw new global::System.ArgumentOutOfRangeException(StringTable.GetString(-933977037), StringTable.GetString(-933977084));
        }
        Page newPage = Page.Create(this);
        pages.Insert(pageIndex, newPage);
        // Pages before pageIndex keep their indices, and the rest are renumbered. Inserting at 1
        // into pages 0, 1, 2 gives the new page index 1 and shifts the old 1 and 2 to 2 and 3.
        int index = 0;
        foreach (Page page in pages)
        {
            if (index >= pageIndex)
            {
                page.SetIndex(index);
            }
            index++;
        }
        PageHeader pageHeader = GetHeader();
        pageHeader.SetPageCount(pageHeader.GetPageCount() + 1);
        return newPage;
    }

    public void RemovePage(int pageIndex)
    {
        VerifyNotDisposed();
        if (pageIndex < 0)
        {
            throw new global::System.ArgumentOutOfRangeException(StringTable.GetString(-933976840), StringTable.GetString(-933977008));
        }
        if (pageIndex >= PageCount)
        {
            throw new global::System.ArgumentOutOfRangeException(StringTable.GetString(-933976883), StringTable.GetString(-933976890));
        }
        // The active index is read before removal, because the renumbering afterwards would change
        // it.
        int activeIndex = GetActivePageIndex();
        // The page is disposed before it leaves the list.
        pages[pageIndex].Dispose();
        pages.RemoveAt(pageIndex);
        PageHeader pageHeader = GetHeader();
        pageHeader.SetPageCount(pageHeader.GetPageCount() - 1);
        int index = 0;
        foreach (Page page in pages)
        {
            if (index >= pageIndex)
            {
                page.SetIndex(index);
            }
            index++;
        }
        // Removing the active page makes the first remaining page active, or no page if the list
        // is now empty; any other active page stays active under its new index.
        if (activeIndex == pageIndex)
        {
            activePage = (GetHeader().GetPageCount() > 0) ? pages[0] : null;
        }
    }

    /// <summary>
    /// This override and the ones that follow only forward to the base implementation.
    /// </summary>
    public override void DrawCurve(float value, bool flag, Color color)
    {
        base.DrawCurve(value, flag, color);
    }

    public override void DrawPolygon(int width, int height, InterpolationMode2 mode)
    {
        base.DrawPolygon(width, height, mode);
    }

    public override void ResizeProportionally(int size, InterpolationMode2 mode)
    {
        base.ResizeProportionally(size, mode);
    }

    public override void DrawRegion(int size, InterpolationMode2 mode)
    {
        base.DrawRegion(size, mode);
    }

    public override void RotateFlipPage(RotateFlipType rotateFlipType)
    {
        base.RotateFlipPage(rotateFlipType);
    }

    public override void SetColorData(ArgbPixelData data, int bits, IColorPalette palette)
    {
        base.SetColorData(data, bits, palette);
    }

    public override void ClipToRectangle(Rectangle rectangle)
    {
        base.ClipToRectangle(rectangle);
    }

    public override void ClipToBounds(int left, int right, int top, int bottom)
    {
        base.ClipToBounds(left, right, top, bottom);
    }

    public override void FillWithByte(byte value)
    {
        base.FillWithByte(value);
    }

    public override void ResetState()
    {
        base.ResetState();
    }

    public override void SetDashOffset(double value, int size)
    {
        base.SetDashOffset(value, size);
    }

    public override void FlushBuffer()
    {
        base.FlushBuffer();
    }

    public override void AdjustGamma(float gamma)
    {
        base.AdjustGamma(gamma);
    }

    public override void AdjustGamma(float red, float green, float blue)
    {
        base.AdjustGamma(red, green, blue);
    }

    public override void SetFontSize(int value)
    {
        base.SetFontSize(value);
    }

    public override void SetOpacity(float value)
    {
        base.SetOpacity(value);
    }

    public override void DrawImageRegion(Rectangle rectangle, FillStyle style)
    {
        base.DrawImageRegion(rectangle, style);
    }

    public override void DrawPixels(int width, int height, BrushStyle style)
    {
        base.DrawPixels(width, height, style);
    }

    public override void SaveToStream(global::System.IO.Stream stream, ParentFrame options, Rectangle bounds)
    {
        base.SaveToStream(stream, options, bounds);
    }

    public override void CacheData()
    {
        base.CacheData();
    }

    internal static MultiPageImage CreateFromContainer(StreamContainer container, LoadOptions loadOptions)
    {
        return new MultiPageImage(container, loadOptions);
    }

    /// <summary>
    /// Left empty, so size updates have no effect here.
    /// </summary>
    protected override void UpdateSize(int width, int height)
    {
    }

    protected override void ReadPixels(Rectangle rectangle, int[] pixels)
    {
        // With no active page, the pixel array is left untouched.
        VerifyNotDisposed();
        Page page = GetActivePage();
        if (page != null)
        {
            page.ReadPagePixels(rectangle, pixels);
        }
    }

    protected override void SaveData(global::System.IO.Stream stream)
    {
        // Writes with default codec options and the header's format options; the pages are written
        // in list order between WriteHeader and WriteFooter.
        CodecOptions options = CodecDefaults.GetDefault();
        ImageWriter2 writer = new ImageWriter2(stream, GetBounds(), GetPixelFormat(), options, PageCount, GetHeader().GetFormatOptions());
        writer.WriteHeader();
        foreach (Page page in pages)
        {
            writer.WritePage(page);
        }
        writer.WriteFooter();
    }

    protected override void ReleaseManagedResources()
    {
        // The page data store is disposed before the base releases its own resources.
        if (GetDataStore() != null)
        {
            GetDataStore().Dispose();
        }
        base.ReleaseManagedResources();
    }

    private void InitializePages(LoadOptions loadOptions)
    {
        if (DataStreamContainer.Stream == null)
        {
            throw new global::System.ArgumentNullException(StringTable.GetString(-933976946));
        }
        // A fresh header with a count of 1 is handed to the reader, which fills it from the
        // stream.
        header = PageHeader.CreateDefault();
        header.SetPageCount(1);
        PageStreamReader reader = new PageStreamReader(DataStreamContainer.Stream, header);
        reader.Read();
        SetDataStore(reader.GetDataStore());
        int count = 1;
        // A page count of zero or less after reading still yields one page, so pages[0] below
        // always exists.
        if (GetHeader().GetPageCount() > 0)
        {
            count = GetHeader().GetPageCount();
        }
        pages = new List<Page>(count);
        for (int index = 0; index < count; index++)
        {
            pages.Add(new Page(this, index, loadOptions));
        }
        activePage = pages[0];
    }

    private void InitializePages(int width, int height)
    {
        // Stores the requested size in the header with a count of 1 and makes the single new page
        // active at index 0.
        header = PageHeader.CreateDefault();
        header.SetWidth(width);
        header.SetHeight(height);
        header.SetPageCount(1);
        activePage = Page.Create(this);
        activePage.SetIndex(0);
        pages = new List<Page> { activePage };
    }

    private sealed partial class ActivePageDelegate : IBitmapSource, ICacheable
    {
        /// <summary>
        /// Keeps the image through an OwnerReference; each member below fetches the active page
        /// from it at call time.
        /// </summary>
        public ActivePageDelegate(MultiPageImage image)
        {
            owner = new OwnerReference<MultiPageImage>(image);
        }

        public bool IsReadable
        {
            get
            {
                Page page = owner.GetTarget().activePage;
                // Reports not readable when no page is active.
                return page != null && page.IsReadable;
            }
        }

        public ColorSpaceInfo GetPageData
        {
            get
            {
                Page page = owner.GetTarget().activePage;
                return (page != null) ? page.GetPageData : null;
            }
        }

        public void ReadPixelsFromPage(Rectangle rectangle, IPixelSink sink)
        {
            MultiPageImage image = owner.GetTarget();
            // Reads and writes check that the image is not disposed and do nothing when no page is
            // active.
            image.VerifyNotDisposed();
            Page page = image.activePage;
            if (page != null)
            {
                page.ReadPixelsFromPage(rectangle, sink);
            }
        }

        public void WritePixelsToPage(Rectangle rectangle, ColorSpaceInfo colorSpace, ClipRegion2 region)
        {
            MultiPageImage image = owner.GetTarget();
            image.VerifyNotDisposed();
            Page page = image.activePage;
            if (page != null)
            {
                page.WritePixelsToPage(rectangle, colorSpace, region);
            }
        }
    }
}
