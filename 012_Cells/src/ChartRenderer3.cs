/*
 * Renders a shape of kind EllipseRibbon2 into the bounds read from RenderContext. The stored shape
 * adjustments are keyed by ids 327, 328 and 329, and they become a three-value array. Any slot
 * left unfilled gets its default: 5400, 16200 or 2700. That array and the static path tables build
 * a ShapeGeometry3, which is drawn with anti-aliasing. The graphics state is saved before
 * smoothing is changed and restored at the end, so the change does not reach later drawing.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ChartRenderer3 : ShapeBase2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] connectionSites;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Guide[] guides;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustments;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segments;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] commands;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] vertices;
    internal override void Render()
    {
        int left = (int)RenderContext.rlq();
        int top = (int)RenderContext.rlr();
        int width = (int)RenderContext.rlo();
        int height = (int)RenderContext.rlp();
        RectangleF rect = new RectangleF((float)left, (float)top, (float)width, (float)height);
        GraphicsState state = Canvas3.lpx();
        Canvas3.lpn(SmoothingMode.AntiAlias, true);
        int adjust1 = 0;
        int adjust2 = 0;
        int adjust3 = 0;
        // When no adjustments are stored, the adjustments field is left as it was, so a value from
        // an earlier call, or null, reaches the geometry.
        if (RenderContext.rkv.amgj.Count > 0)
        {
            int count = RenderContext.rkv.amgj.Count;
            // With two stored values in any other pairing, each is matched by its id and the
            // others keep their defaults.
            if (count != 2)
            {
                if (count != 3)
                {
                    // A single value goes into the slot its id selects, and any id other than 327
                    // or 328 fills the third slot. For example, id 329 with value 5000 gives 5400,
                    // 16200, 5000.
                    if (count == 1)
                    {
                        if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 327)
                        {
                            adjust1 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
                            adjust2 = 16200;
                            adjust3 = 2700;
                        }
                        else
                        {
                            if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 328)
                            {
                                adjust1 = 5400;
                                adjust2 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
                                adjust3 = 2700;
                            }
                            else
                            {
                                adjust1 = 5400;
                                adjust2 = 16200;
                                adjust3 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
                            }
                        }
                    }
                    else
                    {
                        // With four or more stored values, all of them are ignored and the three
                        // defaults are used.
                        adjust1 = 5400;
                        adjust2 = 16200;
                        adjust3 = 2700;
                    }
                }
                else
                {
                    // Three values are taken by position, and their ids are not checked.
                    adjust1 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
                    adjust2 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm());
                    adjust3 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[2]).aygm());
                }
            }
            else
            {
                // A 327-then-328 pair fills the first two slots, and the third keeps its default.
                if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == 328)
                {
                    adjust1 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
                    adjust2 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm());
                    adjust3 = 2700;
                }
                else
                {
                    if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == 329)
                    {
                        adjust1 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
                        adjust2 = 16200;
                        adjust3 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm());
                    }
                    else
                    {
                        if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == 329)
                        {
                            adjust1 = 5400;
                            adjust2 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
                            adjust3 = System.Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm());
                        }
                        else
                        {
                            adjust1 = 5400;
                            adjust2 = 16200;
                            adjust3 = 2700;
                            // An id outside 327 to 329 is dropped, and if both entries carry the
                            // same id, the second one wins.
                            for (int i = 0; i < 2; i++)
                            {
                                ShapeAdjustment adj = (ShapeAdjustment)RenderContext.rkv.amgj[i];
                                int value = System.Convert.ToInt32(adj.aygm());
                                if (adj.aygn() == 327)
                                {
                                    adjust1 = value;
                                }
                                else if (adj.aygn() == 328)
                                {
                                    adjust2 = value;
                                }
                                else if (adj.aygn() == 329)
                                {
                                    adjust3 = value;
                                }
                            }
                        }
                    }
                }
            }
            // The array order is 327, 328, 329, and ShapeGeometry3 receives it in that order.
            this.adjustments = new int[]
            {
                adjust1,
                adjust2,
                adjust3
            };
        }
        ShapeGeometry3 geometry = new ShapeGeometry3(ChartRenderer3.vertices, ChartRenderer3.commands, ChartRenderer3.segments, this.adjustments, ChartRenderer3.guides, 21600, 21600, 10800, 10800, ChartRenderer3.connectionSites);
        // This must stay ahead of the ShapeDrawing constructor, which reads arxa from the same rlv
        // object.
        if (RenderContext.rlv().arxc())
        {
            RenderContext.rlv().arwz(Color.White);
        }
        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.EllipseRibbon2, left, top, width, height, RenderContext.rlw().nzp(), RenderContext.rlw().nzt(), RenderContext.rlv().arxa(), geometry);
        drawing.uet((float)RenderContext.rls());
        drawing.uet(Canvas3, RenderContext, rect);
        base.pdx();
        // Restores the state captured before anti-aliasing was switched on.
        Canvas3.lpn(state);
    }
}
