/*
 * Positions layout entities for a visitor. An element reads its position and size from its source
 * entity, converted through UnitConverter.dpqx, unless SetX or SetY stored an override.
 * LayoutChain walks a sibling chain, builds a ChartAxisLayoutCache or an ElementInfo for each
 * entity and follows its Next, and hands merged runs to LayoutFrameChain. LayoutItems then lays
 * out each frame's content inside a transform, with the work bracketed by the visitor's aztd and
 * azte calls.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class LayoutElement
{
    /// <summary>
    /// Set during a subclass's Layout; LayoutChain continues from it, and null ends the chain.
    /// </summary>
    internal LayoutEntity2 Next;
    private readonly LayoutEntity2 source;
    private TransformMatrix transform;
    /// <summary>
    /// A boxed float where null means no override, while the Y override uses NaN instead, so
    /// SetY(float.NaN) falls back to the source's Top.
    /// </summary>
    private object xOverride;
    private float yOverride = float.NaN;
    private RectangleF bounds = RectangleF.Empty;
    internal LayoutElement(LayoutEntity2 d)
    {
        source = d;
    }
    internal virtual void Layout(DocumentVisitor4 d)
    {
    }

    internal virtual PointF GetPosition()
    {
        return new PointF(GetX(), GetY());
    }
    internal virtual void SetPosition(PointF d)
    {
        SetX(d.X);
        SetY(d.Y);
    }
    internal virtual float GetX()
    {
        if (xOverride == null)
        {
            return UnitConverter.dpqx(GetSource().Left());
        }
        return (float)xOverride;
    }
    internal virtual void SetX(float d)
    {
        xOverride = d;
    }
    internal virtual float GetY()
    {
        if (HasCachedY() == false)
        {
            return UnitConverter.dpqx(GetSource().Top());
        }
        return yOverride;
    }
    internal virtual void SetY(float d)
    {
        yOverride = d;
    }
    protected bool HasCachedY()
    {
        return !float.IsNaN(yOverride);
    }
    /// <summary>
    /// Size is never overridden: width and height always come from the source.
    /// </summary>
    internal virtual float GetWidth()
    {
        return UnitConverter.dpqx(GetSource().Width());
    }
    internal virtual float GetHeight()
    {
        return UnitConverter.dpqx(GetSource().Height());
    }
    internal RectangleF GetBounds()
    {
        return new RectangleF(GetX(), GetY(), GetWidth(), GetHeight());
    }
    /// <summary>
    /// Stored apart from GetBounds, which is recomputed from position and size; LayoutItems sets it
    /// only for frames whose awkj() is 21537.
    /// </summary>
    internal virtual RectangleF Bounds
    {
        get
        {
            return bounds;
        }
        set
        {
            bounds = value;
        }
    }
    /// <summary>
    /// Anything equal to RectangleF.Empty counts as no bounds, so a zero-size box at the origin
    /// also reads as unset.
    /// </summary>
    internal bool HasBounds()
    {
        return !Bounds.Equals(RectangleF.Empty);
    }
    internal TransformMatrix GetTransform()
    {
        return transform;
    }
    internal void SetTransform(TransformMatrix d)
    {
        transform = d;
    }
    /// <summary>
    /// A merged entity is either handed, with its run, to LayoutFrameChain (a Line whose style data
    /// has ewoo() set) or skipped. Any other entity gets a ChartAxisLayoutCache if it is a Line and
    /// an ElementInfo if not, is laid out, and the walk resumes at its Next.
    /// </summary>
    internal static void LayoutChain(DocumentVisitor4 d, LayoutEntity2 e)
    {
        while (e != null)
        {
            if (TableHelper2.HasMerge(e))
            {
                if (e.Kind() == LayoutElementKinds.Line && ((LayoutNode2)e).GetStyleData() != null && ((LayoutNode2)e).GetStyleData().bfib().ewoo())
                {
                    e = LayoutFrameChain(d, (LayoutNode2)e);
                }
                else
                {
                    e = e.NextSibling();
                }
            }
            else
            {
                LayoutElement t0;
                if (e.Kind() == LayoutElementKinds.Line)
                {
                    t0 = new ChartAxisLayoutCache(e);
                }
                else
                {
                    t0 = new ElementInfo(e);
                }

                t0.Layout(d);
                e = t0.Next;
            }
        }
    }
    /// <summary>
    /// Walks backwards while entities are merged and their style flag is set, collecting each
    /// entity's style data and stepping from its bfhj() to the previous sibling. The entity where
    /// the walk stops is returned for LayoutChain to process next. If it is an unmerged Line, its
    /// dhez().dyon() value goes to LayoutItems; otherwise int.MinValue does.
    /// </summary>
    private static StyledNode LayoutFrameChain(DocumentVisitor4 d, LayoutNode2 e)
    {
        var t0 = new List<FloatingLayoutBase>();
        StyledNode t1;
        for (t1 = e; TableHelper2.HasMerge(t1) && t1.GetStyleData().bfib().ewoo(); t1 = ((StyledNode)t1.GetStyleData().bfhj()).GetPreviousSibling())
        {
            t0.Add(t1.GetStyleData());
        }

        var t2 = int.MinValue;
        if (t1.Kind() == LayoutElementKinds.Line && !TableHelper2.HasMerge(t1))
        {
            t2 = ((LayoutNode2)t1).dhez().dyon();
        }
        LayoutItems(d, t0, t2);
        return t1;
    }
    /// <summary>
    /// A null sequence is ignored, and items where awkk() is true or awkj() is 25604 are skipped.
    /// </summary>
    internal static void LayoutItems(DocumentVisitor4 d, IEnumerable<FloatingLayoutBase> e, int x)
    {
        if (e == null)
        {
            return;
        }

        foreach (var t0 in e)
        {
            if (t0.awkk() || t0.awkj() == 25604)
            {
                continue;
            }

            // The wrapper gets a fresh transform built up by the steps below; each step is
            // appended, so it applies after the earlier ones.
            var t1 = new LayoutElement(t0.bfhi());
            t1.SetTransform(new TransformMatrix());
            var t2 = t0.bfhr();
            // When ewoo() is set, the rectangle is made relative to its container by subtracting
            // the container's Left and Top from its origin.
            if (t0.bfib().ewoo())
            {
                var t4 = t0.bfhi().GetContainer();
                t2 = new LayoutRect(t2.dwte() - t4.Left(), t2.dwti() - t4.Top(), t2.dwtg(), t2.dwtk());
            }

            var t6 = UnitConverter.dpqs(t2.dwtb());
            // Rotation comes first: -90 degrees for Upward text and 90 otherwise. A shift by the
            // converted width for +90, or by the height for -90, follows, and only then the move
            // to the rectangle's position.
            if (t0.bfib().ewor())
            {
                var t5 = t0.bfib().ewom() == TextOrientation.Upward ? -90f : 90f;
                t1.GetTransform().elfq(t5, MatrixOrder.Append);
                if (t5 > 0f)
                {
                    t1.GetTransform().elfp(t6.Width, 0f, MatrixOrder.Append);
                }
                else
                {
                    t1.GetTransform().elfp(0f, t6.Height, MatrixOrder.Append);
                }
            }

            t1.GetTransform().elfp(t6.X, t6.Y, MatrixOrder.Append);
            if (t0.awkj() == 21537)
            {
                t1.Bounds = ComputeFrameBounds(t0, t1.GetTransform());
            }
            // aztd here and azte after the loop bracket the laying out of the frame's content.
            d.aztd(t1);
            var t7 = ((StyledNode)t0.bfhj()).GetPreviousSibling();
            var t8 = (StyledNode)t0.bfhi();
            // Walks from bfhi() until it reaches the previous sibling of bfhj(); every branch
            // below must move t8, or the loop does not end.
            while (t8 != t7)
            {
                var t9 = UnitConverter.dpqs(new Point(t8.Left(), t8.Top()));
                LayoutElement t10;
                switch (t0.awkj())
                {
                    // This kind lays out a single ElementInfo and jumps straight to the end of the
                    // range.
                    case 21595:
                        t10 = new ElementInfo(t8);
                        t8 = t7;
                        break;
                    default:
                        // Lines are built through ChartAxisLayoutCache.Create with the value from
                        // LayoutFrameChain; both branches jump to a further node and then step to
                        // its previous sibling.
                        if (t8.Kind() == LayoutElementKinds.Line)
                        {
                            t10 = ChartAxisLayoutCache.Create(t8, x);
                            t8 = ((StyledNode)t8.clex().yfc());
                        }
                        else
                        {
                            t10 = new ElementInfo(t8);
                            t8 = ((ParagraphNode3)t8).cxis().bgpu().bgpb().epfm();
                        }

                        t8 = t8.GetPreviousSibling();
                        break;
                    // These items were skipped at the top of the outer loop, so reaching this case
                    // throws.
                    case 25604:
                        throw new System.InvalidOperationException();
                }

                // Each piece is placed at its node's Left and Top, converted by dpqs, before its
                // own Layout runs.
                t10.SetPosition(t9);
                t10.Layout(d);
            }
            d.azte(t1);
        }
    }
    /// <summary>
    /// Example with no rotation and bfht() equal to int.MinValue: an outer origin of (10, 20) and
    /// an inner rectangle of (15, 30, 50, 40) give (5, 10, 50, 40). Inflate then adds 0.4 to each
    /// side horizontally and 0.6 vertically, which gives (4.6, 9.4, 50.8, 41.2). With rotation,
    /// both rectangles are first mapped through the transform, and the box widens by ewti() on the
    /// left and ewtj() on the right. Any other bfht() adds its converted value to Y.
    /// </summary>
    private static RectangleF ComputeFrameBounds(FloatingLayoutBase d, TransformMatrix e)
    {
        var t0 = d.bfib().ewor();
        var t1 = 0f;
        var t2 = 0f;
        var t3 = d.bfht() == int.MinValue ? 0f : UnitConverter.dpqx(d.bfht());
        var t4 = UnitConverter.dpqs(d.bfhr().dwtb());
        var t5 = UnitConverter.dpqs(d.bfhw().dwtb());
        if (t0)
        {
            t4 = e.elfp(t4);
            t5 = e.elfp(t5);
            t1 = UnitConverter.dpqx(((wtj)d).ewti());
            t2 = UnitConverter.dpqx(((wtj)d).ewtj());
        }
        return RectangleF.Inflate(new RectangleF(t5.X - t4.X - t1, t5.Y - t4.Y + t3, t5.Width + t1 + t2, t5.Height), 0.4f, 0.6f);
    }
    internal ZenbeMex.StoryType GetStoryType()
    {
        return GetSource().aqxa().yez();
    }
    internal bool IsTlsNode()
    {
        return GetSource() is LayerNode;
    }
    internal bool IsDmbNode()
    {
        return GetSource() is CommentFieldInfo;
    }
    internal bool IsWyaNode()
    {
        return GetSource() is NoteSeparatorStory;
    }
    /// <summary>
    /// True for the six header and footer story types; any other story type gives false.
    /// </summary>
    internal bool IsInHeaderOrFooter()
    {
        switch (GetStoryType())
        {
            case ZenbeMex.StoryType.EvenPagesHeader:
            case ZenbeMex.StoryType.PrimaryHeader:
            case ZenbeMex.StoryType.EvenPagesFooter:
            case ZenbeMex.StoryType.PrimaryFooter:
            case ZenbeMex.StoryType.FirstPageHeader:
            case ZenbeMex.StoryType.FirstPageFooter:
                return true;
        }
        return false;
    }
    internal LayoutEntity2 GetSource()
    {
        return source;
    }
}
