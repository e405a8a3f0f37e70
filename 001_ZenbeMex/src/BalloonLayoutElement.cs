/*
 * Lays out a page node and arranges its comment balloons in a strip beside it. Layout brackets a
 * fixed sequence of visitor stages around the borders, two lists of floating items, tics and
 * per-column annotations, so any visitor sees them in the same order. ArrangeBalloons sorts the
 * comments, measures them twice, shrinks the tallest ones from the bottom up until the stack fits
 * the node's vertical span, and then places them top to bottom. The border layout is built on
 * first request and cached, and the right-to-left flag read at construction decides which side of
 * the node the strip uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed partial class BalloonLayoutElement : LayoutElement
{
    internal readonly ZenbeMex.Document Document;

    private readonly bool isRightToLeft;

    /// <summary>
    /// Null until the first GetLayout call, then built once from the page node and reused; nothing
    /// shown resets it.
    /// </summary>
    private BorderSet6 layout;
    internal BalloonLayoutElement(ZenbeMex.Document d, LayoutEntity2 e)
        : base(e)
    {
        Document = d;
        // Read once here, so a later change is not seen; it picks the side in GetBalloonLeft,
        // GetBalloonOffset and GetBalloonTextLeft.
        isRightToLeft = LanguageTests.IsDefaultCulture();
    }

    internal BorderSet6 GetLayout()
    {
        if (layout == null)
            layout = BorderBuilder.cpfs(GetLayoutNode());
        return layout;
    }

    internal int GetLineCount()
    {
        PageSetupData q = GetLayoutNode().GetMarker().cbrc();
        if (!GetLayoutNode().StartsNewStory())
            return q.LineNumberOffset();
        return q.LineNumberInterval();
    }

    internal override float GetX()
    {
        return 0;
    }

    internal override float GetY()
    {
        return 0;
    }

    internal PageNode GetLayoutNode()
    {
        return (PageNode)GetSource();
    }

    /// <summary>
    /// Opening and closing the visitor on this element wraps every stage. Floating items whose
    /// bfhi().aqxa().yfg() is false are laid out before the tics; the others are laid out after the
    /// column annotations.
    /// </summary>
    internal override void Layout(DocumentVisitor4 d)
    {
        d.aztd(this);

        // The tic collections must exist before the first stage is visited.
        GetLayoutNode().EnsureTicCollections();
        VisitStage(d, LineStyle2.ape);

        if (GetLayoutNode().StartBorder() != null)
            new BorderStyle2(GetLayoutNode().StartBorder(), GetLayoutNode()).Layout(d);

        if (GetLayoutNode().EndBorder() != null)
            new BorderStyle2(GetLayoutNode().EndBorder(), GetLayoutNode()).Layout(d);

        VisitStage(d, LineStyle2.apf);

        List<FloatingLayoutBase> v = new List<FloatingLayoutBase>();
        List<FloatingLayoutBase> w = new List<FloatingLayoutBase>();
        this.CollectFloatingItems(v, w);

        LayoutElement.LayoutItems(d, w, int.MinValue);

        VisitStage(d, LineStyle2.apg);

        GetLayoutNode().EnsureLayoutTics();

        VisitStage(d, LineStyle2.axn);

        foreach (LayoutColumn ct in GetLayoutNode().CollectSiblings(null, null))
            new AnnotationNode(ct).Layout(d);

        VisitStage(d, LineStyle2.apq);

        LayoutElement.LayoutItems(d, v, int.MinValue);

        VisitStage(d, LineStyle2.awb);

        d.azte(this);
    }

    /// <summary>
    /// Opens and at once closes the marker, so the visitor sees an empty stage that separates the
    /// real work between calls.
    /// </summary>
    private static void VisitStage(DocumentVisitor4 d, LineStyle2 e)
    {
        d.aztd(e);
        d.azte(e);
    }

    /// <summary>
    /// Comments from eiby() on a first row are kept only when HasBalloonItems holds, and the others
    /// only when HasBalloonsToShow(false) holds. Every eibz() item is added once the early return
    /// is passed. When neither check holds, an empty list is returned, not null.
    /// </summary>
    internal IEnumerable<CommentRangeLayout> GetVisibleSpans()
    {
        List<CommentRangeLayout> v = new List<CommentRangeLayout>();

        if (!this.HasBalloonsToShow(false) && !HasBalloonItems())
            return v;

        foreach (CommentFieldInfo t in eiby())
        {
            CommentRangeLayout p = new CommentRangeLayout(t);

            if (p.IsFirstRow() && HasBalloonItems())
                v.Add(p);

            if (!p.IsFirstRow() && this.HasBalloonsToShow(false))
                v.Add(p);
        }

        foreach (CommentFieldInfo w in eibz())
            v.Add(new CommentRangeLayout(w));

        return v;
    }

    internal void ArrangeBalloons()
    {
        // Both checks need eiby() to report at least one comment, so past this point Count is
        // positive and ShrinkBalloons never divides by zero.
        if (!this.HasBalloonsToShow(true) && !HasBalloonItems())
            return;

        // Take all comments and sort them
        List<CommentFieldInfo> v = eiby();
        v.Sort(new ItemOrderComparer3());

        // Calculate the full size of each comment
        MeasureBalloons(v);

        // Calculate the minimum size of each comment and the total height
        int x = MeasureMinimalBalloons(v);

        // Add spacing in between comments
        int y = (v.Count - 1) * CommentFieldInfo.avca;

        // Calculate how much space we have to place all comments
        int z = GetLayoutNode().EndPosition() - GetLayoutNode().StartPosition() - y;

        // Shrink the comments to fit the available space
        x = ShrinkBalloons(v, x, z);

        // Based on the actual sizes, place all comments
        PlaceBalloons(v, GetBalloonTextLeft(), x + y, GetLayoutNode().EndPosition());
    }

    /// <summary>
    /// Hide mode wins over everything. With d true, a node whose only items come from eibz()
    /// reports false; with d false it reports true.
    /// </summary>
    internal bool HasBalloonsToShow(bool d)
    {
        // Comments are hidden
        if (GetLayoutDocument().deju().GetCommentDisplayMode() == ZenbeMex.Layout.CommentDisplayMode.Hide)
            return false;

        // There are comments so balloons should be shown
        if (eiby().Count > 0)
            return true;

        // We don't want to show empty balloons
        if (d)
            return false;

        return eibz().Count > 0;
    }

    /// <summary>
    /// ShowsCommentsInBalloons can make this true even with no comments, so space is reserved
    /// whenever the display mode asks for balloons.
    /// </summary>
    internal bool NeedsBalloonSpace()
    {
        return this.HasBalloonsToShow(false)

            || HasBalloonItems()

            || ShowsCommentsInBalloons();
    }

    internal bool HasBalloonItems()
    {
        // The null check on eiby() comes before Count, so a null list counts as having no items.
        return GetLayoutDocument().deju().GetRevisionSettings().blgm() != 0 && eiby() != null && eiby().Count > 0;
    }

    internal bool ShowsCommentsInBalloons()
    {
        RenderingState j = GetLayoutDocument().deju();
        bool z = j.GetRevisionSettings().blgm() != 0;
        if (GetLayoutDocument().elci() && z)
            return true;
        return GetLayoutDocument().elcj() && j.GetCommentDisplayMode() == ZenbeMex.Layout.CommentDisplayMode.ShowInBalloons;
    }

    /// <summary>
    /// Determines whether background shape is present in a document.
    /// </summary>
    /// <returns>True if background shape is found in the document; otherwise, false.</returns>
    internal bool HasBackgroundShape()
    {
        return Document.BackgroundShape != null;
    }

    internal RectangleF GetBalloonBounds()
    {
        // The strip starts at GetBalloonLeft, is PageWidth wide and as tall as the source, and is
        // converted by UnitConverter.dpqs.
        return UnitConverter.dpqs(new Rectangle(GetBalloonLeft(), 0, CommentFieldInfo.PageWidth, GetSource().Height()));
    }

    internal bool IsRightToLeft()
    {
        return isRightToLeft;
    }

    /// <summary>
    /// Left to right, the strip starts FontSize after ezin(). Right to left, it ends FontSize
    /// before LeftOffset: with LeftOffset 2000, FontSize 100 and PageWidth 500, it spans 1400 to
    /// 1900.
    /// </summary>
    private int GetBalloonLeft()
    {
        if (!IsRightToLeft())
            return GetLayoutNode().ezin() + CommentFieldInfo.FontSize;
        else
            return GetLayoutNode().LeftOffset - CommentFieldInfo.FontSize - CommentFieldInfo.PageWidth;
    }

    internal float GetBalloonOffset()
    {
        return UnitConverter.dpqx(CommentFieldInfo.FontSize + CommentFieldInfo.PageWidth - (IsRightToLeft() ? GetLayoutNode().LeftOffset : GetLayoutNode().TopOffset));
    }

    private int GetBalloonTextLeft()
    {
        return GetBalloonLeft() + (IsRightToLeft() ? CommentFieldInfo.avce : CommentFieldInfo.Indent);
    }

    private void CollectFloatingItems(List<FloatingLayoutBase> d, List<FloatingLayoutBase> e)
    {
        CollectFloatingItems(d, e, GetLayoutNode().HorizontalRangesOrCreate(false));
        CollectFloatingItems(d, e, GetLayoutNode().VerticalRangesOrCreate(false));
        // Sorting comes after both range collections are merged, so the order holds across
        // horizontal and vertical items together.
        NodeOrderComparer.SortNodes(d);
        NodeOrderComparer.SortNodes(e);
    }
    private static void CollectFloatingItems(List<FloatingLayoutBase> d, List<FloatingLayoutBase> e, ElementCollection x)
    {
        // Items with awkj() equal to 25604, or with bfib().ewoo() true, are skipped. The else
        // binds to the inner if, so an item with yfg() false that IsLastInRow reports true goes
        // into neither list.
        if (x != null)
            foreach (FloatingLayoutBase u in x)
                if (u.awkj() != 25604 && !u.bfib().ewoo())
                    if (u.bfhi().aqxa().yfg())
                        d.Add(u);
                    else if (!TableRowLayout.IsLastInRow((StyledNode)u.bfhi()))
                        e.Add(u);
    }

    /// <summary>
    /// Lays each comment out with a very large height limit, so nothing is cut. The index set here
    /// is replaced by MeasureMinimalBalloons, which ArrangeBalloons calls next.
    /// </summary>
    private static void MeasureBalloons(List<CommentFieldInfo> d)
    {
        LayoutCursor2 w = new LayoutCursor2();

        foreach (CommentFieldInfo t in d)
        {
            w.LayoutContainer(t, 1073741823, true, false);

            t.SetIndex(w.ComputeEndPosition() + t.GetMargin());
        }
    }

    /// <summary>
    /// Returns the sum of the comment heights after the second measure; the gaps are added
    /// separately by the caller.
    /// </summary>
    private static int MeasureMinimalBalloons(List<CommentFieldInfo> d)
    {
        int x = 0;

        foreach (CommentFieldInfo t in d)
        {
            NodeCursor3 w = new NodeCursor3(t);
            w.zuv();

            t.SetIndex(w.zuy() + t.GetMargin());

            x += t.Height();
        }

        return x;
    }

    /// <summary>
    /// e is the text left edge, x is the height of the remaining stack including gaps, and y is the
    /// bottom limit. Each balloon takes its own top offset, but never above the end k of the one
    /// before. If the rest of the stack would pass y, it is pulled up by the excess, still not
    /// above k. Example: y 1000, top offset 500 and x 600 give v 1100, so z becomes 400.
    /// </summary>
    private static void PlaceBalloons(List<CommentFieldInfo> d, int e, int x, int y)
    {
        int k = 0;

        for (int w = 0; w < d.Count; w++)
        {
            CommentFieldInfo t = d[w];
            int z = Math.Max(t.GetTopOffset(), k);
            int v = z + x;

            if (v > y)
                z = Math.Max(z - (v - y), k);

            int u = t.Height() + CommentFieldInfo.avca;
            x -= u;
            k = z + u;

            t.efms(z);
            t.SetLeft(e);
        }
    }

    /// <summary>
    /// a is an even share of the available height x. Walking from the last balloon while the total
    /// e exceeds x, a balloon taller than a is cut by the smaller of its excess over a and the
    /// total overflow. Example: x 900, heights 200, 300 and 600 give e 1100 and a 300; the last
    /// balloon gets max(-300, -200), a target of 400.
    /// </summary>
    private static int ShrinkBalloons(List<CommentFieldInfo> d, int e, int x)
    {
        int a = x / d.Count;

        for (int w = d.Count - 1; w >= 0 && e > x; w--)
        {
            CommentFieldInfo t = d[w];
            int c = t.Height();

            if (c > a)
            {
                int v = Math.Max(a - c, x - e);

                TruncateBalloon(t, c + v);
            }

            // The actual height after truncation is used, since the cut falls on node boundaries
            // and can differ from the target.
            e += t.Height() - c;
        }

        return e;
    }

    /// <summary>
    /// w holds the bottom of the last node that fit. If the very first node already passes the
    /// limit, the zuu() call in the condition moves the cursor on, so the following node (or null)
    /// is recorded and the first node is kept whole. Otherwise the overflowing node is recorded and
    /// the index ends at w plus the margin.
    /// </summary>
    private static void TruncateBalloon(CommentFieldInfo d, int e)
    {
        if (d.Height() <= e)
            return;

        int w = -1;
        NodeCursor3 v = new NodeCursor3(d);

        while (v.zuu())
        {
            LayoutNode2 y = v.zuw();
            int t = v.zux();
            int u = t + y.Height() + d.GetMargin();

            if (u > e)
            {
                if (w == -1)
                {
                    d.SetShape((LayoutEntity2)(v.zuu() ? v.zuw() : null));
                    d.SetIndex(u);
                }
                else
                {
                    d.SetShape((LayoutEntity2)y);
                    d.SetIndex(w + d.GetMargin());
                }

                break;
            }
            else
                w = t + y.Height();
        }
    }

    private Document4 GetLayoutDocument()
    {
        return GetSource().aqwz();
    }
}
