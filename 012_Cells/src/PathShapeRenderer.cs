/*
 * Draws one preset shape. It reads the shape's bounds, merges up to eight adjustment values over
 * defaults, and builds the geometry in a 21600 by 21600 reference space from the static path
 * tables. It then draws the geometry with the shape's line and fill settings. The graphics state
 * is saved before anti-aliasing is enabled and restored at the end, so the smoothing change does
 * not reach later drawing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;

internal sealed class PathShapeRenderer : ShapeBase2
{
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] Vertices;
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] SegmentCodes;
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] ConnectionSites;
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] Segments;
    /// <summary>
    /// Assigned only when the shape carries adjustments. Otherwise it keeps its earlier value,
    /// which is null before the first such render.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues;
    [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Guide[] Guides;

    internal override void Render()
    {
        // Bounds are truncated to whole numbers before use.
        int x = (int)birh.rlq();
        int y = (int)birh.rlr();
        int width = (int)birh.rlo();
        int height = (int)birh.rlp();
        RectangleF rect = new RectangleF(x, y, width, height);
        GraphicsState gState = bird.lpx();
        bird.lpn(SmoothingMode.AntiAlias, true);
        ArrayList adjustments = birh.rkv.amgj;
        // These defaults are used for any slot the shape does not supply.
        int adjust1 = 23400;
        int adjust2 = 24400;
        int adjust3 = 25200;
        int adjust4 = 21600;
        int adjust5 = 25200;
        int adjust6 = 4050;
        int adjust7 = 23400;
        int adjust8 = 4050;
        if (birh.rkv.amgj.Count > 0)
        {
            // Ids 327 through 334 fill the eight slots in order. Other ids are ignored, and a
            // repeated id keeps its last value.
            foreach (ShapeAdjustment item in adjustments)
            {
                if (item.aygn() == 327)
                {
                    adjust1 = Convert.ToInt32(item.aygm());
                }

                if (item.aygn() == 328)
                {
                    adjust2 = Convert.ToInt32(item.aygm());
                }

                if (item.aygn() == 329)
                {
                    adjust3 = Convert.ToInt32(item.aygm());
                }

                if (item.aygn() == 330)
                {
                    adjust4 = Convert.ToInt32(item.aygm());
                }

                if (item.aygn() == 331)
                {
                    adjust5 = Convert.ToInt32(item.aygm());
                }

                if (item.aygn() == 332)
                {
                    adjust6 = Convert.ToInt32(item.aygm());
                }

                if (item.aygn() == 333)
                {
                    adjust7 = Convert.ToInt32(item.aygm());
                }

                if (item.aygn() == 334)
                {
                    adjust8 = Convert.ToInt32(item.aygm());
                }
            }

            adjustValues = new int[8] { adjust1, adjust2, adjust3, adjust4, adjust5, adjust6, adjust7, adjust8 };
        }

        ShapeGeometry3 geometry = new ShapeGeometry3(Vertices, SegmentCodes, Segments, adjustValues, Guides, 21600, 21600, int.MinValue, int.MinValue, ConnectionSites);
        // When arxc() is true, the fill is forced to white before drawing.
        if (birh.rlv().arxc())
        {
            birh.rlv().arwz(Color.White);
        }

        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.arwn, x, y, width, height, birh.rlw().nzp(), birh.rlw().nzt(), birh.rlv().arxa(), geometry);
        drawing.uet((float)birh.rls());
        drawing.uet(bird, birh, rect);
        base.pdx();
        // Restores the saved state, which undoes the anti-alias setting.
        bird.lpn(gState);
    }
}
