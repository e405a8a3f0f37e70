/*
 * Gathers named rectangles (awk) for text nodes in a drawing element tree, with positions taken
 * relative to the root passed to Collect. Paragraphs with an etjh() node and shapes with an aifj()
 * node add an entry at the current depth, and the name is prefixed "_GoBack" when eutc() is true.
 * Once a paragraph adds its entry, later paragraph bounds are no longer passed to agef on stored
 * entries until the visitor leaves the paragraph at that stop depth. Results come out deepest
 * level first.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PositionedTextCollector : IElementVisitor
{
    private PositionedTextCollector(GradientBrush d)
    {
        root = d;
        bookmarksByDepth = new System.Collections.Generic.SortedList<int, System.Collections.Generic.List<awk>>();
        // depth starts at -1, so the first paragraph visited is at depth 0. A stopDepth of -1
        // means collecting is active.
        depth = -1;
        stopDepth = -1;
    }

    internal static System.Collections.Generic.List<awk> Collect(GradientBrush d)
    {
        var x = new PositionedTextCollector(d);
        d.zwb(x);
        return x.GetBookmarks();
    }

    public override void VisitParagraph(GradientBrush d)
    {
        depth++;
        base.VisitParagraph(d);
        // The paragraph's bounds are passed to agef on every stored entry at this depth or
        // shallower, unless collecting is stopped.
        RectangleF x = GetBounds(d, root);
        if (!IsCollectingStopped())
            ExtendBookmarks(x);

        if (d.etjh() == null)
            return;

        AddBookmark(d, x);
        StopCollecting();
    }

    public override void LeaveParagraph(GradientBrush d)
    {
        if (depth == stopDepth)
            ResumeCollecting();

        depth--;
        base.LeaveParagraph(d);
    }

    public override void VisitShape(TextRun d)
    {
        // Shapes whose aifp() is true or that have no aifj() node are skipped.
        if (d.aifp() || d.aifj() == null)
            return;

        // The temporary increment files the shape one level deeper than its enclosing paragraph.
        depth++;
        AddBookmark(d, GetBounds(d, root));
        depth--;
    }

    private void StopCollecting()
    {
        // Only the first stop is kept, so a deeper stop cannot move stopDepth.
        if (!IsCollectingStopped())
            stopDepth = depth;
    }

    private bool IsCollectingStopped()
    {
        return stopDepth >= 0;
    }

    private void ResumeCollecting()
    {
        stopDepth = -1;
    }

    private System.Collections.Generic.List<awk> GetBookmarks()
    {
        var d = new System.Collections.Generic.List<awk>();
        // Reads depths from highest to lowest, and within a depth from last added to first.
        for (int e = bookmarksByDepth.Count - 1; e >= 0; e--)
        {
            var x = bookmarksByDepth.Values[e];
            for (int y = x.Count - 1; y >= 0; y--)
                d.Add(x[y]);
        }
        return d;
    }

    private System.Collections.Generic.List<awk> GetBookmarksAt(int d)
    {
        System.Collections.Generic.List<awk> e;
        if (!bookmarksByDepth.TryGetValue(depth, out e))
        {
            e = new System.Collections.Generic.List<awk>();
            bookmarksByDepth.Add(d, e);
        }
        return e;
    }

    private void AddBookmark(DrawingElement d, RectangleF e)
    {
        var x = GetBookmarksAt(depth);
        ITextNode y = GetTextNode(d);
        if (y == null)
            return;
        string z = y.eutd();
        if (y.eutc())
            z = "_GoBack" + z;
        awk aa = new awk(z, e);
        x.Add(aa);
    }

    private void ExtendBookmarks(RectangleF d)
    {
        for (int e = 0; e < bookmarksByDepth.Count; e++)
        {
            int x = bookmarksByDepth.Keys[e];
            if (x <= depth)
            {
                foreach (awk y in bookmarksByDepth[x])
                    y.agef(d);
            }
        }
    }

    private static RectangleF GetBounds(DrawingElement d, DrawingElement e)
    {
        // Starts from the element's own bounds and adds cdpm() and cdpn() from the aifb() matrix
        // of each lmp ancestor below e. Example: bounds at (10, 5) under one lmp with offsets
        // (100, 50) give (110, 55). The size is unchanged.
        var x = new BoundsCalculator().ejfk(d);
        var y = new System.Drawing.PointF(x.Left, x.Top);

        for (DrawingElement z = d.andn(); z != null && z != e; z = z.andn())
        {
            if (z is lmp && ((lmp)z).aifb() != null)
            {
                TransformMatrix aa = ((lmp)z).aifb();
                y = new System.Drawing.PointF(y.X + aa.cdpm(), y.Y + aa.cdpn());
            }
        }
        return new RectangleF(y.X, y.Y, x.Width, x.Height);
    }

    private static ITextNode GetTextNode(DrawingElement d)
    {
        if (d is TextRun)
            return ((TextRun)d).aifj();

        if (d is GradientBrush)
            return ((GradientBrush)d).etjh() as ITextNode;

        return null;
    }

    /// <summary>
    /// Keys are depths sorted ascending.
    /// </summary>
    private readonly System.Collections.Generic.SortedList<int, System.Collections.Generic.List<awk>> bookmarksByDepth;
    /// <summary>
    /// Current depth.
    /// </summary>
    private int depth;
    private readonly GradientBrush root;
    /// <summary>
    /// The depth when we stopped collecting rectangle info.
    /// </summary>
    private int stopDepth;
}
