/*
 * Draws one callout shape. It reads the shape's bounds from birh and switches bird to
 * anti-aliasing. It then gathers eight adjustment values and builds a ShapeGeometry3 from the
 * static vertex, segment, guide and connection tables in a 21600 by 21600 space. ShapeDrawing
 * renders the result. The GraphicsState taken from bird.lpx before the smoothing change is handed
 * back to bird.lpn at the end.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;

internal sealed class PresetGeometryShape : ShapeBase2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] vertices;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] segmentInfo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] connectionSites;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segmentTypes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Guide[] guides;

    internal override void Render()
    {
        // The bounds pass through int casts before use, so any fractional part is dropped.
        int x = (int)(birh.rlq());
        int y = (int)(birh.rlr());
        int width = (int)(birh.rlo());
        int height = (int)(birh.rlp());
        RectangleF bounds = new RectangleF((float)(x), (float)(y), (float)(width), (float)(height));
        GraphicsState savedState;
        ArrayList adjustments;
        ShapeGeometry3 geometry;
        savedState = bird.lpx();
        bird.lpn(SmoothingMode.AntiAlias, true);
        adjustments = birh.rkv.amgj;
        // These are defaults; each is replaced only by an adjustment whose aygn value matches its
        // id, from 327 to 334.
        int adjust1 = 23400;
        int adjust2 = 24400;
        int adjust3 = 25200;
        int adjust4 = 21600;
        int adjust5 = 25200;
        int adjust6 = 4050;
        int adjust7 = 23400;
        int adjust8 = 4050;
        if ((birh.rkv.amgj.Count > 0))
        {
            // Each id is tested separately, so the last entry with a repeated id wins and unknown
            // ids are ignored.
            foreach (ShapeAdjustment adjustment in adjustments)
            {
                if (adjustment.aygn() == 327)
                {
                    adjust1 = Convert.ToInt32(adjustment.aygm());
                }
                if (adjustment.aygn() == 328)
                {
                    adjust2 = Convert.ToInt32(adjustment.aygm());
                }
                if (adjustment.aygn() == 329)
                {
                    adjust3 = Convert.ToInt32(adjustment.aygm());
                }
                if (adjustment.aygn() == 330)
                {
                    adjust4 = Convert.ToInt32(adjustment.aygm());
                }
                if (adjustment.aygn() == 331)
                {
                    adjust5 = Convert.ToInt32(adjustment.aygm());
                }
                if (adjustment.aygn() == 332)
                {
                    adjust6 = Convert.ToInt32(adjustment.aygm());
                }
                if (adjustment.aygn() == 333)
                {
                    adjust7 = Convert.ToInt32(adjustment.aygm());
                }
                if (adjustment.aygn() == 334)
                {
                    adjust8 = Convert.ToInt32(adjustment.aygm());
                }
            }
            // adjustValues is rebuilt only when at least one adjustment exists; otherwise the
            // field's current value goes to ShapeGeometry3 unchanged.
            adjustValues = new int[8] { adjust1, adjust2, adjust3, adjust4, adjust5, adjust6, adjust7, adjust8 };
        }
        geometry = new ShapeGeometry3(vertices, segmentInfo, segmentTypes, adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, connectionSites);
        if (birh.rlv().arxc())
        {
            birh.rlv().arwz(Color.White);
        }
        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.BorderCallout3, x, y, width, height, birh.rlw().nzp(), birh.rlw().nzt(), birh.rlv().arxa(), geometry);
        drawing.uet((float)birh.rls());
        drawing.uet(bird, birh, bounds);
        base.pdx();
        // Handing back the state taken before the anti-aliasing switch keeps that setting from
        // carrying over to later drawing.
        bird.lpn(savedState);
    }
}
