/// <summary>
/// Overflow check that marks the line dirty at this row's page and breaks after it.
/// </summary>
internal sealed class MHtmlLayoutRowHeight : LayoutRowHeight
{
    public MHtmlLayoutRowHeight(float height, LayoutLine line) : base(height, line)
    {
    }

    public override void CheckHaveMoreEscapeArea()
    {
        LayoutLine.DirtyPageIndex = PageIndex;
        LayoutLine.BreakAfter = true;
    }
}
