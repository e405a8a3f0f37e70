/// <summary>
/// Groups rectangles into horizontal rows and records the horizontal gaps inside each row.
/// GroupIntoRows walks the rectangles in list order and extends the current row while
/// GeometryHelper.boiq accepts the next one against it; otherwise it closes the row and starts a
/// new one spanning the full area width. FindGaps sorts each finished row's members by left edge
/// and emits a gap wherever the next member starts more than gapThreshold (default 5) past the
/// furthest right edge so far.
/// </summary>
internal sealed class RectangleGrouper : fjr
{
    private readonly float gapThreshold;

    public RectangleGrouper()
    {
        gapThreshold = 5f;
    }

    internal RectangleGrouper(float threshold)
    {
        gapThreshold = threshold;
    }

    private System.Collections.Generic.List<HeaderFooterGroup<T>> GroupIntoRows<T>(System.Collections.Generic.List<System.Drawing.RectangleF> rects, System.Drawing.RectangleF area)
    {
        System.Collections.Generic.List<HeaderFooterGroup<T>> rows = new System.Collections.Generic.List<HeaderFooterGroup<T>>();
        HeaderFooterGroup<T> row = new HeaderFooterGroup<T>();
        // A row starts at the full area width and the first rectangle's height; rects must not be
        // empty, because rects[0] is read unconditionally.
        row.ywz(System.Drawing.RectangleF.FromLTRB(area.Left, rects[0].Top, area.Right, rects[0].Bottom));
        System.Collections.Generic.List<System.Drawing.RectangleF> members = new System.Collections.Generic.List<System.Drawing.RectangleF>(){ rects[0] };
        for (int i = 1; i < rects.Count; i++)
        {
            if (GeometryHelper.boiq(row.ywy(), rects[i]))
            {
                row.ywz(System.Drawing.RectangleF.Union(row.ywy(), rects[i]));
                members.Add(rects[i]);
            }
            else
            {
                // A rectangle that fails the test closes the current row even if it would fit an
                // earlier row, since only the open row is compared.
                FindGaps<T>(row, members);
                rows.Add(row);
                row = new HeaderFooterGroup<T>();
                row.ywz(System.Drawing.RectangleF.FromLTRB(area.Left, rects[i].Top, area.Right, rects[i].Bottom));
                members.Clear();
                members.Add(rects[i]);
            }
        }
        FindGaps<T>(row, members);
        rows.Add(row);
        return rows;
    }

    private void FindGaps<T>(HeaderFooterGroup<T> row, System.Collections.Generic.List<System.Drawing.RectangleF> members)
    {
        System.Collections.Generic.List<System.Drawing.RectangleF> gaps = new System.Collections.Generic.List<System.Drawing.RectangleF>();
        System.Drawing.RectangleF rowBounds = row.ywy();
        if (members.Count == 0)
        {
            return;
        }
        members.Sort((first, second) => System.Math.Sign(first.X -second.X));
        float right = members[0].Right;
        for (int i = 1; i < members.Count; i++)
        {
            System.Drawing.RectangleF current = members[i];
            // Example with threshold 5: members spanning 0–10, 12–20 and 30–40 give one gap from
            // 20 to 30, while the 2-unit gap between 10 and 12 is ignored.
            if (current.Left -right > gapThreshold)
            {
                gaps.Add(System.Drawing.RectangleF.FromLTRB(right, rowBounds.Top, current.Left, rowBounds.Bottom));
            }
            // Tracking the furthest right edge keeps a member nested inside a wider one from
            // opening a false gap.
            if (current.Right > right)
            {
                right = current.Right;
            }
        }
        row.yxb(gaps);
    }
}
