/*
 * Draws a curved right arrow with anti-aliasing inside the shape's bounds, truncated to integers.
 * RenderBorders resolves three adjustment values from the shape's stored adjustments. It builds a
 * ShapeGeometry3 from the static path tables and those values, and hands it to a ShapeDrawing that
 * renders onto the graphics object. The graphics state is saved first and restored at the end, so
 * the smoothing change does not carry over to later drawing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PlotRenderer : ShapeBase2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] pathPoints;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] segmentCommands;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segments;
    /// <summary>
    /// Replaced only when the shape has adjustments; with none, the value already held is passed
    /// on, which is null on a fresh instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Guide[] guides;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] handlePoints;

    internal override void RenderBorders()
    {
        int first;
        int second;
        int third;
        // The casts truncate toward zero, so a left of 10.7 becomes 10 before the float rectangle
        // is built.
        int left = (int) Shape.rlq();
        int top = (int) Shape.rlr();
        int width = (int) Shape.rlo();
        int height = (int) Shape.rlp();
        RectangleF rectf = new RectangleF((float) left, (float) top, (float) width, (float) height);
        GraphicsState graphicsState = bird.lpx();
        bird.lpn(SmoothingMode.AntiAlias, true);
        first = 0;
        second = 0;
        third = 0;
        if (Shape.rkv.amgj.Count > 0)
        {
            switch (Shape.rkv.amgj.Count)
            {
                // Three adjustments are taken in list order without checking their codes.
                case 3:
                    first = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm());
                    second = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[1]).aygm());
                    third = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[2]).aygm());
                    break;

                // Two adjustments fill the slots their codes select, and the slot left over gets
                // its default. For example, codes 0x147 and 0x149 fill first and third from the
                // list and set second to 0x4bc8.
                case 2:
                    if ((((ShapeAdjustment) Shape.rkv.amgj[0]).aygn() == 0x147) && (((ShapeAdjustment) Shape.rkv.amgj[1]).aygn() == 0x148))
                    {
                        first = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm());
                        second = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[1]).aygm());
                        third = 0x3840;
                    }
                    else if ((((ShapeAdjustment) Shape.rkv.amgj[0]).aygn() == 0x147) && (((ShapeAdjustment) Shape.rkv.amgj[1]).aygn() == 0x149))
                    {
                        first = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm());
                        second = 0x4bc8;
                        third = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[1]).aygm());
                    }
                    else if ((((ShapeAdjustment) Shape.rkv.amgj[0]).aygn() == 0x148) && (((ShapeAdjustment) Shape.rkv.amgj[1]).aygn() == 0x149))
                    {
                        first = 0x32c8;
                        second = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm());
                        third = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[1]).aygm());
                    }
                    break;

                // One adjustment goes to first for code 0x147, to second for 0x148, and to third
                // for any other code; the other two slots take their defaults.
                case 1:
                    if (((ShapeAdjustment) Shape.rkv.amgj[0]).aygn() == 0x147)
                    {
                        first = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm());
                        second = 0x4bc8;
                        third = 0x3840;
                    }
                    else if (((ShapeAdjustment) Shape.rkv.amgj[0]).aygn() == 0x148)
                    {
                        first = 0x32c8;
                        second = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm());
                        third = 0x3840;
                    }
                    else
                    {
                        first = 0x32c8;
                        second = 0x4bc8;
                        third = Convert.ToInt32(((ShapeAdjustment) Shape.rkv.amgj[0]).aygm());
                    }
                    break;

                // With more than three adjustments, none are read and all three defaults are used.
                default:
                    first = 0x32c8;
                    second = 0x4bc8;
                    third = 0x3840;
                    break;
            }
            adjustValues = new int[] { first, second, third };
        }
        ShapeGeometry3 handles = new ShapeGeometry3(pathPoints, segmentCommands, segments, adjustValues, guides, 0x5460, 0x5460, int.MinValue, int.MinValue, handlePoints);
        // When arxc holds, the color on rlv() is set to white before the drawing object is built
        // from it.
        if (Shape.rlv().arxc())
        {
            Shape.rlv().arwz(Color.White);
        }
        ShapeDrawing fstyle = new ShapeDrawing(ShapeKind5.CurvedRightArrow, left, top, width, height, Shape.rlw().nzp(), Shape.rlw().nzt(), Shape.rlv().arxa(), handles);
        // The arrow is drawn before base.RenderContent runs, so the content is drawn on top of it.
        fstyle.uet((float) Shape.rls());
        fstyle.uet(bird, Shape, rectf);
        base.RenderContent();
        // Restores the state saved before drawing, undoing the anti-alias setting.
        bird.lpn(graphicsState);
    }
}
