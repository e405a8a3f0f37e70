/*
 * Collects a sequence of segments, each drawn by a subclass-created writer between BeginSegment
 * and EndSegment calls, while tracking the widest segment and the summed heights. Completed
 * writers are kept in call order. EndSegment must follow a BeginSegment, since the current item is
 * null otherwise.
 */
using System.Collections.Generic;

internal abstract class SegmentCollector : SignatureHandlerBase
{
    private SvgMarkupWriter page;
    protected int MaxSize;
    private int pageHeight;

    [MarkerAttribute2(true)]
    internal abstract void InitializeState();

    [MarkerAttribute2(true)]
    internal abstract void FinishState();

    [MarkerAttribute2(true)]
    protected abstract SvgMarkupWriter CreateCurrentItem();

    private readonly IList<SvgMarkupWriter> BumpmapPages = new List<SvgMarkupWriter>();

    protected SegmentCollector(ResourceHandler log) : base(log)
    {
    }

    internal void BeginSegment(SizeDescriptor measures)
    {
        // Widths keep the maximum and heights add up: segments of 100x50 and 80x30 give a max size
        // of 100 and a total of 80.
        if (this.MaxSize < measures.WidthPixels())
        {
            this.MaxSize = measures.WidthPixels();
        }

        this.pageHeight += measures.HeightPixels();
        this.page = CreateCurrentItem();
        this.page.Visit(measures);
    }

    internal void EndSegment()
    {
        this.page.Leave();
        this.BumpmapPages.Add(this.page); //add page into the collection
        this.page = null;
    }

    internal SvgMarkupWriter GetCurrentItem()
    {
        return this.page;
    }

    protected int GetMaxSize()
    {
        return this.MaxSize;
    }

    protected int GetTotalSize()
    {
        return this.pageHeight;
    }

    protected void SetTotalSize(int setTexturePageHeight)
    {
        this.pageHeight = setTexturePageHeight;
    }

    protected IList<SvgMarkupWriter> GetCompletedItems()
    {
        return this.BumpmapPages;
    }
}
