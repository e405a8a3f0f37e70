/*
 * Read-only page layout value holding two measures, an optional orientation and an optional page
 * size. Create builds it from a ValueCodeBase. The readonly fields are set only during
 * construction, and the nullable ones may be null.
 */
using Aspose.Css.Model.Type;

internal sealed partial class PageLayoutInfo : StyleValueBase
{
    private readonly CssMeasure firstLayout;
    private readonly PageOrientation? orientation;
    private readonly PageSize? pageSize;
    private readonly CssMeasure secondLayout;

    internal static PageLayoutInfo Create(ValueCodeBase a)
    {
        return new PageLayoutInfo(a);
    }

    public CssMeasure GetSecondLayout()
    {
        return secondLayout;
    }
    public CssMeasure GetFirstLayout()
    {
        return firstLayout;
    }
    public PageOrientation? GetOrientation()
    {
        return orientation;
    }
    public PageSize? GetPageSize()
    {
        return pageSize;
    }
}
