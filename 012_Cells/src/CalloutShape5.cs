/*
 * Builds the outline of a shape made of two horizontal bars of equal thickness, separated by a gap
 * and crossed by a slanted stroke, and keeps the rectangle the bars span as the text area. The
 * constructor seeds that text rectangle from the position and the shape's size, and for shape
 * kinds 2, 3 and 4 it hands a flip matrix to GraphicsCanvas. CreatePath reads thickness, angle and
 * gap from ShapeSettings, computes twenty outline points and overwrites the text rectangle.
 * ApplyBounds returns that rectangle, so its result depends on the latest CreatePath call.
 * ComputeVertices is static and derives six reference points from a rectangle and its own
 * adjustment list, without touching instance state.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class CalloutShape5 : ShapeBase3
{
    /// <summary>
    /// Text area returned by ApplyBounds: the constructor's rectangle until CreatePath replaces it
    /// with the span of the two bars.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RectangleF textBounds;

    /// <summary>
    /// The initial text rectangle sits at (x, y) with the shape's own width and height. Kinds other
    /// than 2, 3 and 4 install no matrix.
    /// </summary>
    internal CalloutShape5(Canvas canvas, float x, float y, Shape2 shape)
        : base(canvas, x, y, shape)
    {
        RectangleF bounds = new RectangleF(x, y, shape.GetBounds().Width, shape.GetBounds().Height);
        switch (ShapeSettings.ShapeKind)
        {
            case 2:
                {
                    // Maps (x, y) to (x, H - y), where H is the render height: a vertical flip
                    // inside the render bounds.
                    Matrix flipVertical = new Matrix(1f, 0f, 0f, -1f, 0f, ShapeSettings.GetRenderBounds().Height);
                    // In each flipping case lpw is called before the matrix is passed to lpn.
                    GraphicsCanvas.lpw();
                    GraphicsCanvas.lpn(flipVertical);
                    break;
                }
            case 3:
                {
                    RectangleF renderBounds = ShapeSettings.GetRenderBounds();
                    float width = renderBounds.Width;
                    renderBounds = ShapeSettings.GetRenderBounds();
                    // Maps (x, y) to (W - x, H - y), flipping both axes inside the render bounds.
                    Matrix matrix = new Matrix(-1f, 0f, 0f, -1f, width, renderBounds.Height);
                    GraphicsCanvas.lpw();
                    GraphicsCanvas.lpn(matrix);
                    break;
                }
            case 4:
                {
                    float width = ShapeSettings.GetRenderBounds().Width;
                    // Maps (x, y) to (W - x, y): a horizontal mirror inside the render width.
                    Matrix matrix = new Matrix(-1f, 0f, 0f, 1f, width, 0f);
                    GraphicsCanvas.lpw();
                    GraphicsCanvas.lpn(matrix);
                    break;
                }
        }

        textBounds = bounds;
    }

    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        GraphicsPath graphicsPath = new GraphicsPath();
        float thickness = 0f;
        float angle = 110f;
        float gap = 0f;
        // The first and third adjustments are fractions of the shape height in units of 1/100000,
        // and the second is an angle in units of 1/60000 degree. The list is read only when it
        // holds all three values; otherwise the defaults apply. The defaults give, for a height
        // of 100, a thickness of 23.52, an angle of 110 and a gap of 11.759.
        if (ShapeSettings.GetAdjustments() != null)
        {
            if (ShapeSettings.GetAdjustments().avsr.Count > 2)
            {
                thickness = ShapeSettings.GetHeight() * Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[0]) / 100000f;
                angle = Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[1]) / 60000f;
                gap = ShapeSettings.GetHeight() * Convert.ToSingle(ShapeSettings.GetAdjustments().avsr[2]) / 100000f;
            }
            else
            {
                thickness = ShapeSettings.GetHeight() * 23520f / 100000f;
                angle = 110f;
                gap = ShapeSettings.GetHeight() * 11759f / 100000f;
            }
        }
        else
        {
            thickness = ShapeSettings.GetHeight() * 23520f / 100000f;
            angle = 110f;
            gap = ShapeSettings.GetHeight() * 11759f / 100000f;
        }

        // Angles of 90 or more are folded to 180 minus the angle, so the default of 110 uses 70.
        // The later angle < 90 tests then choose which way the stroke leans. Math.Cos and Math.Tan
        // below treat the result of bunz as radians.
        float slope = 0f;
        if (angle < 90f)
            slope = (float)AngleMath2.bunz(angle);
        else
            slope = (float)AngleMath2.bunz(180f - angle);
        // The bars start 13.5% of the width in from each side. top is the space above the upper
        // bar, so that bars plus gap are centred vertically. For a width and height of 100 with
        // the defaults: inset 13.5, right 86.5, top = 0.5 * (100 - 47.04 - 11.759) = 20.6005,
        // bottom 79.3995.
        float inset = 0.135f * bounds.Width;
        float right = bounds.Width - inset;
        float top = 0.5f * (bounds.Height - thickness * 2f - gap);
        float bottom = bounds.Height - top;
        float rise = 0f;
        float run = 0f;
        // rise and run are the vertical and horizontal offsets between the two corners that cut
        // each end of the stroke. The end segment from point 2 to point 3 is therefore exactly
        // thickness long.
        rise = (float)((double)thickness * Math.Cos(slope));
        run = (float)((double)thickness * Math.Sin(slope));
        // span is the height of the stroke above the upper bar, not counting the end cut. shift is
        // the horizontal distance the stroke covers over that height.
        float span = top - rise;
        float shift = (float)((double)span / Math.Tan(slope));
        // reach is the horizontal distance the stroke covers from the top of the upper bar down to
        // the bottom edge. margin splits the width left over beyond run plus reach equally on both
        // sides, which centres the stroke.
        float reach = (float)((double)(bounds.Height - top) / Math.Tan(slope));
        float margin = 0.5f * (bounds.Width - run - reach);
        float x1 = 0f;
        float x4 = 0f;
        float x7 = 0f;
        float x8 = 0f;
        float x11 = 0f;
        float x12 = 0f;
        float x14 = 0f;
        float x17 = 0f;
        float x18 = 0f;
        // Each x value is where a horizontal bar edge meets a stroke edge. It divides a vertical
        // drop by tan(slope) to get a horizontal distance, then measures that distance from margin
        // on the left or from width minus margin on the right.
        if (angle < 90f)
        {
            x4 = bounds.Width - margin - (thickness * 2f + gap + span) / (float)Math.Tan(slope);
            x7 = bounds.Width - margin - (span + thickness + gap) / (float)Math.Tan(slope);
            x8 = bounds.Width - margin - (span + thickness) / (float)Math.Tan(slope);
            x11 = bounds.Width - margin - span / (float)Math.Tan(slope);
            x12 = bounds.Width - margin;
            x14 = (span + 2f * thickness + gap) / (float)Math.Tan(slope) + margin;
            x1 = (span + thickness * 2f + gap) / (float)Math.Tan(slope) + margin;
            x17 = (span + thickness + gap) / (float)Math.Tan(slope) + margin;
            x18 = (span + thickness) / (float)Math.Tan(slope) + margin;
        }
        else
        {
            x4 = bounds.Width - margin - shift;
            x7 = bounds.Width - margin - (span + thickness) / (float)Math.Tan(slope);
            x8 = bounds.Width - margin - (span + thickness + gap) / (float)Math.Tan(slope);
            x11 = bounds.Width - margin - (span + thickness * 2f + gap) / (float)Math.Tan(slope);
            x12 = bounds.Width - margin - (span + thickness * 2f + gap + top) / (float)Math.Tan(slope);
            x1 = (span + thickness * 2f + gap) / (float)Math.Tan(slope) + margin;
            x17 = (span + thickness) / (float)Math.Tan(slope) + margin;
            x18 = (span + thickness + gap) / (float)Math.Tan(slope) + margin;
        }

        PointF[] array = new PointF[20];
        // A thickness of 0 skips the outline, so an empty path is returned. The array then still
        // holds only (0, 0) points, which makes the text rectangle empty at the origin.
        if (thickness > 0f)
        {
            if (angle < 90f)
            {
                // The points walk the outline from the upper bar's left end along its top, over
                // the stroke's top end, out to the right ends of both bars, down to the stroke's
                // bottom end and back along the left ends. For angle < 90 the stroke's top end
                // lies at the left margin and its bottom end lies toward the right.
                array[0] = new PointF(currentX + inset, currentY + top);
                array[1] = new PointF(currentX + margin + shift, currentY + top);
                array[2] = new PointF(currentX + margin, currentY + rise);
                array[3] = new PointF(currentX + margin + run, currentY);
                array[4] = new PointF(currentX + x4 + shift, currentY + top);
                array[5] = new PointF(currentX + right, currentY + top);
                array[6] = new PointF(currentX + right, currentY + top + thickness);
                array[7] = new PointF(currentX + x7 + shift, currentY + top + thickness);
                array[8] = new PointF(currentX + x8 + shift, currentY + top + thickness + gap);
                array[9] = new PointF(currentX + right, currentY + top + thickness + gap);
                array[10] = new PointF(currentX + right, currentY + top + 2f * thickness + gap);
                array[11] = new PointF(currentX + x11 + shift, currentY + top + 2f * thickness + gap);
                array[12] = new PointF(currentX + x12 + shift, currentY + bounds.Height - rise);
                array[13] = new PointF(currentX + bounds.Width - margin - run + shift, currentY + bounds.Height);
                array[14] = new PointF(currentX + x14, currentY + bottom);
                array[15] = new PointF(currentX + inset, currentY + bottom);
                array[16] = new PointF(currentX + inset, currentY + top + thickness + gap);
                array[17] = new PointF(currentX + x17, currentY + top + thickness + gap);
                array[18] = new PointF(currentX + x18, currentY + top + thickness);
                array[19] = new PointF(currentX + inset, currentY + top + thickness);
            }
            else
            {
                // Here the stroke leans the other way: its top end starts at margin + reach and
                // its bottom end finishes at margin.
                array[0] = new PointF(currentX + inset, currentY + top);
                array[1] = new PointF(currentX + x1 - shift, currentY + top);
                array[2] = new PointF(currentX + margin + reach, currentY);
                array[3] = new PointF(currentX + margin + reach + run, currentY + rise);
                array[4] = new PointF(currentX + x4, currentY + top);
                array[5] = new PointF(currentX + right, currentY + top);
                array[6] = new PointF(currentX + right, currentY + top + thickness);
                array[7] = new PointF(currentX + x7, currentY + top + thickness);
                array[8] = new PointF(currentX + x8, currentY + top + thickness + gap);
                array[9] = new PointF(currentX + right, currentY + top + thickness + gap);
                array[10] = new PointF(currentX + right, currentY + top + 2f * thickness + gap);
                array[11] = new PointF(currentX + x11, currentY + top + 2f * thickness + gap);
                array[12] = new PointF(currentX + x12, currentY + bounds.Height);
                array[13] = new PointF(currentX + margin - shift, currentY + bounds.Height - rise);
                array[14] = new PointF(currentX + margin, currentY + bottom);
                array[15] = new PointF(currentX + inset, currentY + bottom);
                array[16] = new PointF(currentX + inset, currentY + top + thickness + gap);
                array[17] = new PointF(currentX + x17 - shift, currentY + top + thickness + gap);
                array[18] = new PointF(currentX + x18 - shift, currentY + top + thickness);
                array[19] = new PointF(currentX + inset, currentY + top + thickness);
            }

            // GraphicsPath joins each added line to the previous point of the open figure. The
            // edge from point 14 to point 15 is therefore still part of the outline even though no
            // AddLine names that pair.
            graphicsPath.AddLine(array[0], array[1]);
            graphicsPath.AddLine(array[1], array[2]);
            graphicsPath.AddLine(array[2], array[3]);
            graphicsPath.AddLine(array[3], array[4]);
            graphicsPath.AddLine(array[4], array[5]);
            graphicsPath.AddLine(array[5], array[6]);
            graphicsPath.AddLine(array[6], array[7]);
            graphicsPath.AddLine(array[7], array[8]);
            graphicsPath.AddLine(array[8], array[9]);
            graphicsPath.AddLine(array[9], array[10]);
            graphicsPath.AddLine(array[10], array[11]);
            graphicsPath.AddLine(array[11], array[12]);
            graphicsPath.AddLine(array[12], array[13]);
            graphicsPath.AddLine(array[13], array[14]);
            graphicsPath.AddLine(array[15], array[16]);
            graphicsPath.AddLine(array[16], array[17]);
            graphicsPath.AddLine(array[17], array[18]);
            graphicsPath.AddLine(array[18], array[19]);
            graphicsPath.AddLine(array[19], array[0]);
            graphicsPath.CloseFigure();
        }

        // Text area runs from point 0 (inset, top) across to the right end of the bars and down to
        // the bottom bar's lower edge. With width and height 100 and the defaults it is 73 wide
        // and 58.799 high, offset by currentX and currentY.
        textBounds = new RectangleF(array[0].X, array[0].Y, array[5].X - array[0].X, array[15].Y - array[0].Y);
        return graphicsPath;
    }

    /// <summary>
    /// The argument is ignored: the result is whichever rectangle was stored last.
    /// </summary>
    internal override RectangleF ApplyBounds(RectangleF bounds)
    {
        return textBounds;
    }

    /// <summary>
    /// Points 0 and 1 lie at the right inset, at the vertical centres of the upper and lower bars;
    /// points 3 and 4 lie at the same heights at the left inset. Points 2 and 5 lie on the stroke
    /// line, below and above centerX. Unlike CreatePath, thickness and gap are read by argg as
    /// plain fractions of the height, and the angle is not folded. For a height of 100 with the
    /// defaults, offset is 20.6 and points 0 and 1 sit 32.36 below the top and 32.36 above the
    /// bottom.
    /// </summary>
    internal static PointF[] ComputeVertices(RectangleF bounds, CopyableItem adjustments)
    {
        float left = bounds.X;
        float top = bounds.Y;
        float right = bounds.X + bounds.Width;
        float bottom = bounds.Y + bounds.Height;
        float centerX = bounds.X + bounds.Width / 2f;
        float width = bounds.Width;
        float height = bounds.Height;
        float thickness = height * 0.2352f;
        float angle = 110f;
        float gap = height * 0.1176f;
        if (adjustments != null && adjustments.GetOrCreateItems().Count > 2)
        {
            thickness = height * (float)adjustments.GetOrCreateItems()[0].argg();
            // Here too the angle is in units of 1/60000 degree, and the list is read at indexes 0
            // to 2 only when it holds all three.
            angle = (float)adjustments.GetOrCreateItems()[1].argh() / 60000f;
            gap = height * (float)adjustments.GetOrCreateItems()[2].argg();
        }

        float slope = (float)AngleMath2.bunz(angle);
        float inset = width * 0.135f;
        float offset = 0.5f * (height - thickness * 2f - gap);
        // half is the horizontal distance of points 2 and 5 from centerX. Dividing it again by
        // tan(slope) gives their vertical distance from the bottom and top edges.
        float half = 0.5f * height / (float)Math.Tan(slope);
        PointF[] array = new PointF[6];
        array[0] = new PointF(right - inset, top + offset + thickness / 2f);
        array[1] = new PointF(array[0].X, bottom - offset - thickness / 2f);
        array[2] = new PointF(centerX + half, bottom - half / (float)Math.Tan(slope));
        array[3] = new PointF(left + inset, array[1].Y);
        array[4] = new PointF(array[3].X, array[0].Y);
        array[5] = new PointF(centerX - half, top + half / (float)Math.Tan(slope));
        return array;
    }
}
