/*
 * Draws a curved right arrow into the bounds read from birh. Render saves the graphics state and
 * enables antialiasing, turns the shape's adjustment list into three adjust values, and builds a
 * ShapeGeometry3 from shared static tables in a 21600 by 21600 space. A ShapeDrawing then draws it
 * before the saved state is restored. Any adjustment not supplied falls back to 13000, 19400 or
 * 7200.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;

internal sealed class RenderingSurface : ShapeBase2 {
    /// <summary>
    /// The geometry tables are static and shared by every instance; adjustValues is per instance
    /// and reassigned only when adjustments exist, so with none it keeps its earlier value, null
    /// before any.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]private static readonly System.Drawing.Point[] handlePoints;[DebuggerBrowsable(DebuggerBrowsableState.Never)]private static readonly Guide[] guides;[DebuggerBrowsable(DebuggerBrowsableState.Never)]private int[] adjustValues;[DebuggerBrowsable(DebuggerBrowsableState.Never)]private static readonly SegmentType[] segments;[DebuggerBrowsable(DebuggerBrowsableState.Never)]private static readonly ushort[] segmentInfo;[DebuggerBrowsable(DebuggerBrowsableState.Never)]private static readonly System.Drawing.Point[] vertices;
    internal override void Render() {
        int left = (int)birh.rlq(), top = (int)birh.rlr(), width = (int)birh.rlo(), height = (int)birh.rlp();RectangleF bounds = new RectangleF(left, top, width, height);System.Drawing.Drawing2D.GraphicsState state = bird.lpx();bird.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);int adjust1 = 0, adjust2 = 0, adjust3 = 0;if (birh.rkv.amgj.Count > 0) {
            // Three entries are taken by position with no id check; with two, ids 327, 328 and 329
            // name the first, second and third values and the absent one gets its default, e.g.
            // ids 327 and 329 give adjust2 = 19400. A pair matching none of these leaves all three
            // at zero.
            switch (birh.rkv.amgj.Count) {case 3:adjust1 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[0]).aygm());adjust2 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[1]).aygm());adjust3 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[2]).aygm());break;case 2:if (((ShapeAdjustment)birh.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)birh.rkv.amgj[1]).aygn() == 328) {
                        adjust1 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[0]).aygm());adjust2 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[1]).aygm());adjust3 = 7200;
                    } else if (((ShapeAdjustment)birh.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)birh.rkv.amgj[1]).aygn() == 329) {
                        adjust1 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[0]).aygm());adjust2 = 19400;adjust3 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[1]).aygm());
                    } else if (((ShapeAdjustment)birh.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)birh.rkv.amgj[1]).aygn() == 329) {
                        adjust1 = 13000;adjust2 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[0]).aygm());adjust3 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[1]).aygm());
                    }break;case 1:if (((ShapeAdjustment)birh.rkv.amgj[0]).aygn() == 327) {
                        adjust1 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[0]).aygm());adjust2 = 19400;adjust3 = 7200;
                    } else if (((ShapeAdjustment)birh.rkv.amgj[0]).aygn() == 328) {
                        adjust1 = 13000;adjust2 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[0]).aygm());adjust3 = 7200;
                    } else {
                        // A lone adjustment whose id is neither 327 nor 328 fills the third value;
                        // counts above three use all defaults.
                        adjust1 = 13000;adjust2 = 19400;adjust3 = System.Convert.ToInt32(((ShapeAdjustment)birh.rkv.amgj[0]).aygm());
                    }break;default:adjust1 = 13000;adjust2 = 19400;adjust3 = 7200;break;}adjustValues = new []{adjust1, adjust2, adjust3};
        }ShapeGeometry3 geometry = new ShapeGeometry3(vertices, segmentInfo, segments, adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, handlePoints);if (birh.rlv().arxc()) {
            // The rlv() color is set to white here before arxa() reads it for the drawing.
            birh.rlv().arwz(System.Drawing.Color.White);
        }ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.CurvedRightArrow, left, top, width, height, birh.rlw().nzp(), birh.rlw().nzt(), birh.rlv().arxa(), geometry);drawing.uet((float)birh.rls());drawing.uet(bird, birh, bounds);base.pdx();bird.lpn(state);
    }
}
