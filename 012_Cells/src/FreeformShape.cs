/*
 * Draws one preset shape from fixed geometry laid out in a 21600 by 21600 coordinate space: six
 * vertices, segment data, three connection points, three text rectangles, four guides that join
 * pairs of vertices, and three handles. Draw reads the bounds from RenderContext, saves the canvas
 * graphics state and turns on anti-aliasing. It then picks the adjustment value and packs all the
 * tables into a ShapeGeometry3. A ShapeDrawing renders that geometry into the bounds, and the
 * saved state is restored. Adjustments is instance state that each Draw call overwrites.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class FreeformShape : ShapeBase2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] Vertices = new Point[6] { new Point(10800, 0), new Point(10800, 3262), new Point(0, 7355), new Point(10800, 11417), new Point(10800, 14612), new Point(21600, 7355) };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] SegmentInfo = new ushort[18]
    {
        0, 21600, 1, 2, 3, 0, 1, 4, 2, 32769,
        21600, 0, 2, 5, 6, 4, 2, 32768
    };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] ConnectionPoints = new Point[3]
    {
        new Point(10800, 0),
        new Point(0, 7200),
        new Point(10800, 17000)
    };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] TextRects = new SegmentType[3]
    {
        new SegmentType(new PointF(1f, 0f), new PointF(7200f, 7200f)),
        new SegmentType(new PointF(4350f, 8050f), new PointF(12750f, 10800f)),
        new SegmentType(new PointF(12600f, 10800f), new PointF(17850f, 13500f))
    };

    /// <summary>
    /// Must stay declared after Vertices: static initializers run in textual order, and Vertices is
    /// indexed here. The first guide, for example, runs from (10800, 3262) to (0, 7355).
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Guide[] Guides = new Guide[4]
    {
        new Guide(Vertices[1], Vertices[2]),
        new Guide(Vertices[2], Vertices[3]),
        new Guide(Vertices[5], Vertices[0]),
        new Guide(Vertices[0], Vertices[1])
    };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly bt[] Handles = new bt[3]
    {
        new bt(238, 225),
        new bt(238, 225),
        new bt(238, 225)
    };

    /// <summary>
    /// 10800 is half of 21600; Draw replaces this array on every call.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] Adjustments = new int[1] { 10800 };

    internal FreeformShape(Canvas a, float b, float e, ElementContext g)
        : base(a, b, e, g)
    {
    }

    internal override void Draw()
    {
        int num = (int)RenderContext.rlq();
        int top = (int)RenderContext.rlr();
        int width = (int)RenderContext.rlo();
        int height = (int)RenderContext.rlp();
        RectangleF rectangleF = new RectangleF(num, top, width, height);
        // The state is saved before anti-aliasing is switched on, so the restore at the end of
        // Draw undoes that setting as well.
        GraphicsState graphicsState = Canvas3.lpx();
        Canvas3.lpn(SmoothingMode.AntiAlias, true);
        // Only the first adjustment is read. Without one, the default 10800 is set again so that a
        // value from an earlier call does not carry over.
        if (RenderContext.rkv.amgj.Count > 0)
        {
            int num2 = Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
            Adjustments = new int[1] { num2 };
        }
        else
        {
            Adjustments = new int[1] { 10800 };
        }

        ShapeGeometry3 geometry = new ShapeGeometry3(Vertices, SegmentInfo, TextRects, Adjustments, Guides, 21600, 21600, int.MinValue, int.MinValue, ConnectionPoints,
            Handles);
        // This runs before ShapeDrawing is constructed, so the value given to arwz is already in
        // place when arxa is read below.
        if (RenderContext.rlv().arxc())
        {
            RenderContext.rlv().arwz(Color.White);
        }

        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.Moon, num, top, width, height, RenderContext.rlw().nzp(), RenderContext.rlw().nzt(),
            RenderContext.rlv().arxa(), geometry);
        // The float from rls is passed to drawing first, then the second overload renders onto
        // Canvas3 within rectangleF.
        drawing.uet((float)RenderContext.rls());
        drawing.uet(Canvas3, RenderContext, rectangleF);
        base.pdx();
        // Restored after base.pdx, so anti-aliasing stays on for that call too and is not left on
        // afterwards.
        Canvas3.lpn(graphicsState);
    }
}
