/*
 * Draws a cylinder-like shape into a saved graphics state and then lays out its text. Draw sizes a
 * rectangle at (birj, birk) and derives capHeight from the first shape adjustment. It then fills a
 * shaded cap band plus a body made of two half-ellipses joined by vertical edges, and strokes the
 * same outline. Shape types 1 and 4 put the cap at the top, and types 2 and 3 put it at the
 * bottom. DrawContent reads the capHeight that Draw stored, so it must run after Draw. Draw calls
 * it before restoring the graphics state.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BorderPainter4 : ShapeBase2
{
    /// <summary>
    /// Set by Draw and read by DrawContent to push the text box down. It stays 0 until Draw has run
    /// on this instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float capHeight;

    internal override void Draw()
    {
        PointF[] points;
        OutlinePen outlinePen;
        float height;
        float x = birj;
        float y = birk;
        float num;
        Brush brush;
        GraphicsPath graphicsPath3;
        int drawingShapeType;
        // Only the size of birh.rlu() is used. The position comes from birj and birk, so
        // rectangleF is that size placed at (birj, birk).
        RectangleF rectangle = birh.rlu();
        num = rectangle.Width;
        rectangle = birh.rlu();
        height = rectangle.Height;
        RectangleF rectangleF = new RectangleF(x, y, num, height);
        // The state saved here is restored only at the end of Draw, after DrawContent. The
        // anti-alias setting made next therefore covers both the shape and its text.
        GraphicsState gs = bird.lpx();
        bird.lpn(SmoothingMode.AntiAlias, true);
        graphicsPath3 = new GraphicsPath();
        graphicsPath3.AddRectangle(rectangleF);
        brush = CanvasPainter.CreateFillBrush(birh.rlv(), graphicsPath3);
        outlinePen = CanvasPainter.CreateOutlinePen(birh.rlw());
        // With an adjustment of 5400 and a height of 80, capHeight is 80 * 5400 / 21600 = 20. With
        // no adjustments the cap takes a quarter of the height, which is also 20 for that height.
        if (birh.rkv.amgj.Count > 0)
        {
            capHeight = rectangleF.Height * (float)((ShapeAdjustment)birh.rkv.amgj[0]).aygm() / 21600f;
        }
        else
        {
            capHeight = rectangleF.Height * 0.25f;
        }
        points = new PointF[4];
        // Filling is skipped when birh.rlv().arwz() is true. Whether the outline is drawn is
        // decided separately, by birh.rlw().nzn().
        if (!birh.rlv().arwz())
        {
            // A cap height of 0 leaves nothing for the arcs to span, so the plain rectangle is
            // filled instead.
            if (capHeight == 0f)
            {
                bird.lpo(brush, rectangleF);
            }
            else
            {
                Brush brush2 = null;
                drawingShapeType = birh.rki;
                // Types 1 and 4 draw the shaded cap at the top and types 2 and 3 at the bottom.
                // Any other type value fills nothing here.
                switch (drawingShapeType)
                {
                    case 1:
                    case 4:
                        {
                            // rectangleF2 is the cap area for the shaded fill. rectangleF3 is a
                            // copy whose Y is moved later to trace the bottom arc.
                            RectangleF rectangleF2 = new RectangleF(rectangleF.Location, new SizeF(rectangleF.Width, capHeight));
                            RectangleF rectangleF3 = new RectangleF(rectangleF.Location, new SizeF(rectangleF.Width, capHeight));
                            // points[0] and points[1] sit at the vertical middle of the top cap
                            // band on the left and right edges. points[2] and points[3] sit at the
                            // middle of a cap-high band at the bottom. With height 80, capHeight
                            // 20 and birk 0, that gives y = 10 and y = 20 + 40 + 10 = 70.
                            points[0] = new PointF(birj, capHeight / 2f + birk);
                            points[1] = new PointF(rectangleF.Width + birj, capHeight / 2f + birk);
                            points[2] = new PointF(rectangleF.Width + birj, capHeight + (rectangleF.Height - 2f * capHeight) + capHeight / 2f + birk);
                            points[3] = new PointF(birj, capHeight + (rectangleF.Height - 2f * capHeight) + capHeight / 2f + birk);
                            // Picks the cap brush. When arxc() is true, the brush comes from
                            // CreateFillBrushAt with 0.8 and 0. A non-white color gets an offset
                            // brush over the cap area. White reuses the body brush, so a white
                            // shape shows no separate cap tone.
                            if (birh.rlv().arxc())
                            {
                                brush2 = CanvasPainter.CreateFillBrushAt(birh.rlv(), graphicsPath3, 0.8f, 0f);
                            }
                            else
                            {
                                Color color = birh.rlv().arxa();
                                if (color.ToArgb() != Color.White.ToArgb())
                                {
                                    brush2 = CanvasPainter.CreateFillBrushForRectOffset(birh.rlv(), rectangleF2, 0.8f, 80f);
                                }
                                else
                                {
                                    brush2 = brush;
                                }
                            }
                            // The cap is painted first. The body path starts on the cap's lower
                            // arc, so the body does not cover the cap.
                            bird.lpn(brush2, rectangleF2);
                            GraphicsPath graphicsPath = new GraphicsPath();
                            // With y growing downward, sweeping 0 to 180 degrees runs along the
                            // lower half of the cap ellipse from right to left, ending at
                            // points[0].
                            graphicsPath.AddArc(rectangleF3, 0f, 180f);
                            graphicsPath.AddLine(points[0], points[3]);
                            // Moves the arc box down to birk + height - capHeight, the bottom
                            // band. With the numbers above that is y = 60.
                            rectangleF3.Y = capHeight + (rectangleF.Height - 2f * capHeight + birk);
                            // Starting at 180 and sweeping -180 traces the lower half of the
                            // bottom ellipse from left to right. The next line then closes the
                            // figure up the right edge.
                            graphicsPath.AddArc(rectangleF3, 180f, -180f);
                            graphicsPath.AddLine(points[2], points[1]);
                            graphicsPath.CloseFigure();
                            bird.lpn(brush, graphicsPath);
                            graphicsPath.Dispose();
                            break;
                        }
                    case 2:
                    case 3:
                        {
                            // Here the cap band sits at the bottom, at y + height - capHeight (60
                            // for y 0, height 80, capHeight 20). points[0] and points[1] lie at
                            // its middle (70), and points[2] and points[3] at the middle of the
                            // top band (10).
                            RectangleF rectangleF4 = new RectangleF(x, y + height - capHeight, num, capHeight);
                            RectangleF rectangleF6 = new RectangleF(x, y + height - capHeight, num, capHeight);
                            points[0] = new PointF(birj, height - capHeight / 2f + birk);
                            points[1] = new PointF(rectangleF.Width + birj, height - capHeight / 2f + birk);
                            points[2] = new PointF(rectangleF.Width + birj, capHeight / 2f + birk);
                            points[3] = new PointF(birj, capHeight / 2f + birk);
                            Brush brush3 = null;
                            // Same brush choice as the top-cap case, except the offset brush is
                            // built over the bottom band rectangleF4.
                            if (birh.rlv().arxc())
                            {
                                brush3 = CanvasPainter.CreateFillBrushAt(birh.rlv(), graphicsPath3, 0.8f, 0f);
                            }
                            else
                            {
                                Color color = birh.rlv().arxa();
                                if (color.ToArgb() != Color.White.ToArgb())
                                {
                                    brush3 = CanvasPainter.CreateFillBrushForRectOffset(birh.rlv(), rectangleF4, 0.8f, 80f);
                                }
                                else
                                {
                                    brush3 = brush;
                                }
                            }
                            bird.lpn(brush3, rectangleF4);
                            GraphicsPath graphicsPath2 = new GraphicsPath();
                            // Sweeping 0 to -180 traces the upper half of the bottom ellipse from
                            // right to left. After the box moves to birk, the 180 to 360 sweep
                            // traces the upper half of the top ellipse.
                            graphicsPath2.AddArc(rectangleF6, 0f, -180f);
                            graphicsPath2.AddLine(points[0], points[3]);
                            rectangleF6.Y = birk;
                            graphicsPath2.AddArc(rectangleF6, 180f, 180f);
                            graphicsPath2.AddLine(points[2], points[1]);
                            graphicsPath2.CloseFigure();
                            bird.lpn(brush, graphicsPath2);
                            graphicsPath2.Dispose();
                            break;
                        }
                }
            }
        }
        // The outline is drawn after the fill so it lies on top of it.
        if (!birh.rlw().nzn())
        {
            if (capHeight == 0f)
            {
                // The rectangle is stroked with coordinates truncated to int, so an x of 10.7
                // becomes 10.
                bird.lpr(outlinePen, (int)x, (int)y, (int)num, (int)height);
            }
            else
            {
                drawingShapeType = birh.rki;
                switch (drawingShapeType)
                {
                    case 1:
                    case 4:
                        {
                            RectangleF rect6 = new RectangleF(rectangleF.Location, new SizeF(rectangleF.Width, capHeight));
                            RectangleF rect7 = new RectangleF(rectangleF.Location, new SizeF(rectangleF.Width, capHeight));
                            points[0] = new PointF(birj, capHeight / 2f + birk);
                            points[1] = new PointF(rectangleF.Width + birj, capHeight / 2f + birk);
                            points[2] = new PointF(rectangleF.Width + birj, capHeight + (rectangleF.Height - 2f * capHeight) + capHeight / 2f + birk);
                            points[3] = new PointF(birj, capHeight + (rectangleF.Height - 2f * capHeight) + capHeight / 2f + birk);
                            // Repeats the fill geometry as separate strokes rather than one path:
                            // the whole cap box first, then the cap's lower arc, the left edge,
                            // the bottom arc and the right edge.
                            bird.lpn(outlinePen, rect6);
                            bird.lpn(outlinePen, rect7, 0f, 180f);
                            bird.lpn(outlinePen, points[0], points[3]);
                            rect7.Y = capHeight + (rectangleF.Height - 2f * capHeight + birk);
                            bird.lpn(outlinePen, rect7, 180f, -180f);
                            bird.lpn(outlinePen, points[2], points[1]);
                            break;
                        }
                    case 2:
                    case 3:
                        {
                            RectangleF rectangleF2 = new RectangleF(x, y + height - capHeight, num, capHeight);
                            RectangleF rectangleF3 = new RectangleF(x, y + height - capHeight, num, capHeight);
                            points[0] = new PointF(birj, height - capHeight / 2f + birk);
                            points[1] = new PointF(rectangleF.Width + birj, height - capHeight / 2f + birk);
                            points[2] = new PointF(rectangleF.Width + birj, capHeight / 2f + birk);
                            points[3] = new PointF(birj, capHeight / 2f + birk);
                            bird.lpn(outlinePen, rectangleF2);
                            // Same stroke order as the top-cap case, using the upper arcs of the
                            // bottom band and then the top band.
                            bird.lpn(outlinePen, rectangleF3, 0f, -180f);
                            bird.lpn(outlinePen, points[0], points[3]);
                            rectangleF3.Y = birk;
                            bird.lpn(outlinePen, rectangleF3, 180f, 180f);
                            bird.lpn(outlinePen, points[2], points[1]);
                            break;
                        }
                }
            }
        }
        // Runs after capHeight is set and before the saved graphics state is restored.
        DrawContent();
        bird.lpn(gs);
        graphicsPath3.Dispose();
    }

    internal override void DrawContent()
    {
        bird.lpw();
        RectangleF rectangle = birh.rlu();
        if (!birh.rlw().nzn())
        {
            // With an outline, the text box shrinks by half the pen width on each side. A width of
            // 2 takes 1 off every edge.
            rectangle.Inflate(0f - birh.rlw().nzt() / 2f, 0f - birh.rlw().nzt() / 2f);
        }
        // For Left/Near, this amount replaces a zero left offset boag(). For Far/Right, it trims
        // the width when boai() is zero. Other modes get neither adjustment.
        float inflatedSize = CanvasPainter.DivideByFour(birh.rlx().Size);
        if (birh.rlz() == AutoFitMode.Left || birh.rlz() == AutoFitMode.Near)
        {
            if ((int)birh.rll().boag() == 0)
            {
                rectangle.X += inflatedSize;
            }
        }
        else if (birh.rlz() == AutoFitMode.Far || birh.rlz() == AutoFitMode.Right)
        {
            if ((int)birh.rll().boai() == 0)
            {
                rectangle.Width -= inflatedSize;
            }
        }
        rectangle.X += (float)birh.rll().boag();
        // Adding capHeight moves the text below the top band. The offset uses the value Draw set,
        // whichever side the cap was drawn on.
        rectangle.Y += (float)birh.rll().boah() + capHeight;
        rectangle.Width -= (float)birh.rll().boai();
        rectangle.Height -= (float)birh.rll().boaj();
        int height = birh.rlx().Height;
        // A box shorter than rlx().Height is grown to that height and kept centred. For a box
        // height of 10 and a target of 14, num is 2, so Y moves up 2 and the height becomes 14.
        if (rectangle.Height < (float)height)
        {
            float num = ((float)height - rectangle.Height) / 2f;
            rectangle = new RectangleF(rectangle.X, rectangle.Y - num, rectangle.Width, height);
        }
        // When rmj() equals this pooled string, no label is drawn.
        if (birh.rmj().Equals(StringPool.Lookup(-187721542)))
        {
            return;
        }
        CanvasPainter.DrawLabel(bird, birh, rectangle, birh.rmj(), birh.rmc(), birh.rlx(), birh.rly(), birh.rlz(), birh.rma());
    }
}
