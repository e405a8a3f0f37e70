/*
 * Caches the metrics' page size each time the node changes and returns that cached value. Before
 * the first change it holds an empty SizeF.
 */
using System.Drawing;

internal sealed class PageSizeState : ComponentBase2
{
    public PageSizeState() : base()
    {
    }

    protected override void OnNodeChangedCore()
    {
        SetPageSize(GetMetrics().GetSize());
    }

    public SizeF GetPageSize()
    {
        return pageSize;
    }

    private void SetPageSize(SizeF value)
    {
        pageSize = value;
    }

    private SizeF pageSize;
}
