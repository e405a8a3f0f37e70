/// <summary>
/// Adds segment results to one PathFigure, which is created and registered through
/// digo().dbye().aeha() on construction, and counts every call.
/// </summary>
internal sealed class ListEntryCollector : ItemRouterBase
{
    private PathFigure figure;

    private int count;

    internal ListEntryCollector()
    {
        CreateFigure();
    }

    internal override void AppendOrInsertEntry(int kind, BezierSegment2 segment, int total)
    {
        switch (kind)
        {
        case 0:
            int lastIndex = total - 1;
            // Kind 0 appends only near the ends. With total 10, lastIndex is 9, and appends happen
            // while count is 0, 1 or at least 7.
            if (count < 2 || count >= lastIndex - 2)
            {
                figure.copk().Add(segment.bfrp());
            }
            break;
        case 1:
            figure.copk().Insert(figure.copj() / 2, segment.bfrp());
            break;
        }
        count++;
    }

    private void CreateFigure()
    {
        figure = new PathFigure();
        digo().dbye().aeha().Add(figure);
    }
}
