/*
 * Draws a WedgeEllipseCallout shape whose geometry depends on two adjustment values on a
 * 21600-unit grid, then lays out and draws its text. RenderBorders reads up to two ShapeAdjustment
 * entries into adjustValues. It then either paints a plain filled and outlined rectangle or builds
 * a ShapeGeometry3 from the static path tables for ShapeDrawing. Both routes end in DrawContent
 * and restore the graphics state captured at the start.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PathShapeRenderer2 : ShapeBase2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] vertices;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] segmentInfo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] handlePoints;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segmentTypes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Guide[] guides;
    /// <summary>
    /// Defaults used when the shape carries no adjustments. RenderBorders replaces them whenever
    /// adjustments are present, and the new values persist for later calls.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues = new[]
    {
        1350,
        25920
    };

    internal PathShapeRenderer2(Canvas canvas, float x, float y, ElementContext context) : base(canvas, x, y, context)
    {
    }

    internal override void RenderBorders()
    {
        int left = (int)Shape.rlq(), top = (int)Shape.rlr(), width = (int)Shape.rlo(), height = (int)Shape.rlp();
        RectangleF bounds = new RectangleF(left, top, width, height);
        GraphicsState state = bird.lpx();
        bird.lpn(SmoothingMode.AntiAlias, true);
        int adjustX = 0, adjustY = 0, count;
        // Entries are matched by aygn(): 327 supplies adjustX and 328 supplies adjustY, and the
        // missing one falls back to 1350 or 25920. A pair that matches no listed pattern, or a
        // single entry with another id, leaves both values at 0. Three or more entries give the
        // defaults.
        if (Shape.rkv.amgj.Count > 0)
        {
            count = Shape.rkv.amgj.Count;
            if (count != 1)
            {
                if (count != 2)
                {
                    adjustX = 1350;
                    adjustY = 25920;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 328)
                {
                    adjustX = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                    adjustY = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm());
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329)
                {
                    adjustX = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                    adjustY = 25920;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329)
                {
                    adjustX = 1350;
                    adjustY = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                }
            }
            else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327)
            {
                adjustX = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                adjustY = 25920;
            }
            else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328)
            {
                adjustX = 1350;
                adjustY = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
            }

            adjustValues = new[]
            {
                adjustX,
                adjustY
            };
        }

        // Adjustments are fractions of 21600. For example, 1350 on a 200-wide box gives 12.5,
        // while the default 25920 gives 1.2 times the height, which exceeds the box.
        float scaledX = Math.Abs(bounds.Width * (adjustX / 21600F)), scaledY = Math.Abs(bounds.Height * (adjustY / 21600F));
        OutlinePen pen = CanvasPainter.CreateOutlinePen(Shape.rlw());
        Brush fill = default;
        // The shape is drawn as a plain rectangle only when both adjustments are positive and fit
        // inside the box. With no adjustment entries both values stay 0, so the callout geometry
        // is built from the stored adjustValues instead.
        if (adjustX > 0 && adjustY > 0 && scaledX <= bounds.Width && scaledY <= bounds.Height)
        {
            if (!Shape.rlv().arwz())
            {
                using (GraphicsPath fillPath = new GraphicsPath())
                {
                    fillPath.AddRectangle(bounds);
                    fill = CanvasPainter.CreateFillBrush(Shape.rlv(), fillPath);
                    bird.lpn(fill, bounds);
                    // The brush is disposed right after filling; the using block disposes the
                    // path.
                    fill.Dispose();
                }
            }

            if (!Shape.rlw().nzn())
            {
                bird.lpn(pen, bounds);
            }

            DrawContent(Shape.rlu());
            // Restores the state captured before antialiasing was enabled; the return skips the
            // geometry route.
            bird.lpn(state);
            return;
        }

        ShapeGeometry3 geometry = new ShapeGeometry3(vertices, segmentInfo, segmentTypes, adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue,
            handlePoints);
        if (Shape.rlv().arxc())
        {
            Shape.rlv().arwz(Color.White);
        }

        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.WedgeEllipseCallout, left, top, width, height, Shape.rlw().nzp(), Shape.rlw().nzt(), Shape.rlv().arxa(),
            geometry);
        drawing.uet((float)Shape.rls());
        drawing.uet(bird, Shape, bounds);
        DrawContent(Shape.rlu());
        bird.lpn(state);
    }

    internal override void DrawContent(RectangleF rect)
    {
        bird.lpw();
        // The text box is inset for the ellipse, then shrunk on each side by half of rlw().nzt()
        // unless rlw().nzn() holds.
        rect = ItemPainter.InsetForEllipse(rect);
        if (!Shape.rlw().nzn())
        {
            rect.Inflate(-(Shape.rlw().nzt() / 2f), -(Shape.rlw().nzt() / 2f));
        }

        float indent = CanvasPainter.DivideByFour(Shape.rlx().Size);
        // The indent taken from rlx().Size applies only when the matching margin is zero (boag for
        // left, boai for right), so an explicit margin replaces it.
        if (Shape.rlz() == AutoFitMode.Left || Shape.rlz() == AutoFitMode.Top)
        {
            if ((int)Shape.rll().boag() == 0)
            {
                rect.X += indent;
            }
        }
        else if (Shape.rlz() == AutoFitMode.Bottom || Shape.rlz() == AutoFitMode.Right)
        {
            if ((int)Shape.rll().boai() == 0)
            {
                rect.Width -= indent;
            }
        }

        // The margins are then subtracted from each side.
        rect.X += (float)Shape.rll().boag();
        rect.Width -= (float)(Shape.rll().boag() + Shape.rll().boai());
        rect.Y += (float)Shape.rll().boah();
        rect.Height -= (float)(Shape.rll().boah() + Shape.rll().boaj());
        // If the box is now shorter than rlx().Height, it grows equally above and below to that
        // height, but never beyond rlu().Height.
        if (rect.Height < Shape.rlx().Height)
        {
            rect.Inflate(0, (Shape.rlx().Height - rect.Height) / 2);
            if (rect.Height > Shape.rlu().Height)
            {
                rect.Height = Shape.rlu().Height;
            }
        }

        // Returns without drawing the label when rmj() equals the pooled string.
        if (Shape.rmj().Equals(StringPool.Lookup(-187721542)))
        {
            return;
        }

        CanvasPainter.DrawLabel(bird, Shape, rect, Shape.rmj(), Shape.rmc(), Shape.rlx(), Shape.rly(), Shape.rlz(), Shape.rma());
    }
}
