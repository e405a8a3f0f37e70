/*
 * Builds and paints a block-arrow shape from a rectangle, up to two adjustment values and the
 * shape's nesting field. BuildShapePath turns these into a closed seven-point polygon, a full-size
 * triangle, or a stroke-only form when there is no shaft and no head. Draw calls BuildShapePath
 * twice, once for the fill and once for the outline, between SaveState and RestoreState on the
 * canvas. ApplyBounds repeats the same sizing arithmetic to derive a shaft-sized rectangle for one
 * arrow direction. CreateFixedHeightBounds and BuildPointerPoints are separate geometry helpers:
 * one adjusts a layout rectangle, the other returns a four-point pointer outline.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

/// <summary>
/// The overrides read the shape through ShapeSettings. ApplyBounds and Draw take position from
/// originX/originY; ApplyBounds places its points at currentX/currentY.
/// </summary>
internal sealed class PresetShapeRenderer : ShapeBase3
{
    /// <summary>
    /// Returns a new path that the caller must dispose. It returns null only when forFill is true
    /// and the arrow has neither shaft nor head. Adjustments are in 1/100000 units: Values[0] sets
    /// shaft thickness as a fraction of the height, and Values[1] sets head length as a fraction of
    /// the shorter side.
    /// </summary>
    internal static GraphicsPath BuildShapePath(Shape2 shape, RectangleF rect,
            bool forFill)
    {
        // Both start at 1, but each of the three branches below overwrites both before they are
        // read.
        float shaftHeight = 1f, headStart = 1f;
        // Seven vertices: the arrow tip, two head corners, two shaft-to-head junctions and two
        // shaft ends, in drawing order.
        PointF[] p = new PointF[7];
        GraphicsPath path = new GraphicsPath();
        float ratio;
        if (shape.GetAdjustments() != null)
        {
            if (shape.GetAdjustments().Values.Count > 0)
            {
                shaftHeight = rect.Height *
                    Convert.ToSingle(shape.GetAdjustments().Values[0]) / 100000f;
                // ratio scales the head length to the shorter side. With Width 200 and Height 100,
                // ratio is 2, and the default 50000 gives headStart = 200 * (1 - 50000/200000) =
                // 150, so the head is 50 long, half the height.
                ratio = rect.Width > rect.Height ? rect.Width / rect.Height : 1f;
                // Values[1] is read only when present; otherwise the default of 50000 is used.
                headStart = rect.Width * (1f - (shape.GetAdjustments().Values.Count > 1 ?
                    Convert.ToSingle(shape.GetAdjustments().Values[1]) : 50000f) / (100000f * ratio));
            }

            else
            {
                // With an empty value list, the shaft is half the height and the head half the
                // shorter side, the same as Values[0] and Values[1] of 50000.
                shaftHeight = rect.Height * 0.5f;
                ratio = rect.Width < rect.Height ? 1f : rect.Width / rect.Height;
                headStart = rect.Width * (1f - 50000f / (100000f * ratio));
            }
        }

        else
        {
            // A shape with no adjustments gets the same defaults as the empty-list branch above.
            shaftHeight = rect.Height * 0.5f;
            ratio = rect.Width < rect.Height ? 1f : rect.Width / rect.Height;
            headStart = rect.Width * (1f - 50000f / (100000f * ratio));
        }

        // A head length of 0 makes headStart exactly rect.Width, since the product is Width * 1.
        // With no shaft as well, nothing can be filled, so the fill gets null. The outline becomes
        // a horizontal mid-line plus a vertical line along the right edge.
        if (shaftHeight <= 0f && headStart == rect.Width)
        {
            if (forFill)
            {
                return null;
            }

            p[0] = new PointF(rect.X, rect.Height / 2f + rect.Y);
            p[1] = new PointF(rect.Width + rect.X, rect.Y);
            p[2] = new PointF(rect.Width + rect.X, rect.Height / 2f + rect.Y);
            p[3] = new PointF(rect.Width + rect.X, rect.Height + rect.Y);
            path.AddLine(p[0], p[2]);
            path.AddLine(p[1], p[2]);
            path.AddLine(p[2], p[3]);
            return path;
        }

        // headStart at or below zero means the head is at least as long as the rectangle is wide,
        // so the shape becomes a triangle over the whole rectangle. For example, Width 40, Height
        // 100 and Values[1] of 100000 give ratio 1 and headStart 0. Nesting 3 or 4 puts the tip on
        // the right edge; any other value puts it on the left.
        if (headStart <= 0f)
        {
            bool pointsRight = shape.nesting == 3 || shape.nesting == 4;
            p[0] = new PointF(pointsRight ? rect.Width + rect.X : rect.X, rect.Height / 2f + rect.Y);
            p[1] = new PointF(pointsRight ? rect.X : rect.Width + rect.X, rect.Y);
            p[2] = new PointF(pointsRight ? rect.X : rect.Width + rect.X, rect.Height + rect.Y);
            path.AddLine(p[0], p[1]);
            path.AddLine(p[1], p[2]);
            path.AddLine(p[2], p[0]);
            return path;
        }

        // Shaft edges are centred vertically: Height 100 with shaft 50 gives top at Y+25 and
        // bottom at Y+75.
        float top = (rect.Height - shaftHeight) / 2f + rect.Y;
        float bottom = rect.Height - (rect.Height - shaftHeight) / 2f + rect.Y;
        // Nesting 1 and 2 put the tip at rect.X; 3 and 4 put it at the right edge. In the
        // left-pointing case the head's back edge is Width - headStart from X. With the 200 by 100
        // example that is X+50, so the head again spans 50.
        switch (shape.nesting)
        {
            case 1:
            case 2:
                float headX = rect.Width - headStart + rect.X;
                p[0] = new PointF(rect.X, rect.Height / 2f + rect.Y);
                p[1] = new PointF(headX, rect.Y);
                p[2] = new PointF(headX, top);
                p[3] = new PointF(rect.Width + rect.X, top);
                // Same Y as bottom, because (H - s)/2 + s equals H - (H - s)/2.
                p[4] = new PointF(rect.Width + rect.X, (rect.Height - shaftHeight) / 2f + shaftHeight + rect.Y);
                p[5] = new PointF(headX, bottom);
                p[6] = new PointF(headX, rect.Height + rect.Y);
                break;

            case 3:
            case 4:
                p[0] = new PointF(rect.X, top);
                p[1] = new PointF(headStart + rect.X, top);
                p[2] = new PointF(headStart + rect.X, rect.Y);
                p[3] = new PointF(rect.Width + rect.X, rect.Height / 2f + rect.Y);
                p[4] = new PointF(headStart + rect.X, rect.Height + rect.Y);
                p[5] = new PointF(headStart + rect.X, bottom);
                p[6] = new PointF(rect.X, bottom);
                break;
        }

        // Joins each vertex to the next, with the modulo linking p[6] back to p[0], so seven
        // segments make the outline before CloseFigure closes the figure.
        for (int i = 0; i < p.Length; i++)
        {
            path.AddLine(p[i], p[(i + 1) % p.Length]);
        }

        path.CloseFigure();
        return path;
    }

    /// <summary>
    /// Repeats BuildShapePath's sizing on a rectangle the size of the shape's bounds. For nesting 1
    /// only, it overwrites effectSourceBounds with the box running from where the head's upper edge
    /// meets the shaft top to the shaft's right end, at shaft height. For other nesting values the
    /// argument comes back as passed in. Zero-shaft degenerate sizes return an empty rectangle.
    /// </summary>
    internal override System.Drawing.RectangleF ApplyBounds(System.Drawing.RectangleF
            effectSourceBounds)
    {
        System.Drawing.RectangleF fmtR;

        float height = 1f, width = 1f;
        // src takes its position from originX/originY, but the points below are offset by
        // currentX/currentY; only src's width and height feed them.
        float x = originX, y = originY;
        fmtR = ShapeSettings.GetBounds();
        float destWidth = fmtR.Width;
        fmtR = ShapeSettings.GetBounds();
        RectangleF src = new System.Drawing.RectangleF(x, y, destWidth, fmtR.Height);
        PointF[] p = new PointF[7];
        if (ShapeSettings.GetAdjustments() != null)
        {
            if (ShapeSettings.GetAdjustments().Values.Count > 0)
            {
                // height holds the shaft thickness. width first holds the aspect ratio, then is
                // reassigned to the value BuildShapePath calls headStart.
                height = src.Height *
                    Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000;
                if (src.Width > src.Height)
                {
                    width = src.Width / src.Height;
                }

                else
                {
                    width = 1f;
                }

                width = src.Width * (1f - (ShapeSettings.GetAdjustments().Values.Count > 1 ?
                    Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) : 50000f) /
                    (100000f * width));
            }

            else
            {
                height = src.Height * 0.5f;
                width = src.Width / src.Height;
                if (src.Width < src.Height)
                {
                    width = 1f;
                }

                width = src.Width * (1f - 50000f / (100000f * width));
            }
        }

        else
        {
            height = src.Height * 0.5f;
            width = src.Width / src.Height;
            if (src.Width < src.Height)
            {
                width = 1f;
            }

            width = src.Width * (1f - 50000f / (100000f * width));
        }

        // Both exits need a shaft of zero or less: this one with no head length, the next with a
        // head at least as wide as the rectangle. Rectangle.Empty converts implicitly to
        // RectangleF.
        if (height <= 0f && width == src.Width)
        {
            return Rectangle.Empty;
        }

        if (height <= 0f && width <= 0f)
        {
            return Rectangle.Empty;
        }

        switch (ShapeSettings.nesting)
        {
            case 1:
                p[0] = new PointF(currentX, src.Height / 2 + currentY);
                p[1] = new PointF(src.Width - width + currentX, currentY);
                p[2] = new PointF(src.Width - width + currentX, (src.Height - height) /
                    2 + currentY);
                p[3] = new PointF(src.Width + currentX, (src.Height - height) / 2 +
                    currentY);
                p[4] = new PointF(src.Width + currentX, (src.Height - height) / 2 +
                    height + currentY);
                p[5] = new PointF(src.Width - width + currentX, src.Height - (src.Height -
                    height) / 2 + currentY);
                p[6] = new PointF(src.Width - width + currentX, src.Height + currentY);

                // boundsX is the horizontal run of the head's upper slope between p1 and the shaft
                // top, found by similar triangles along p0-p1. With W 200, H 100, shaft 50,
                // headStart 150 and offset 0, the points are p0 (0,50), p1 (50,0) and p2 (50,25).
                // So boundsX = 25*50/50 = 25, giving X 25, Y 25, Width 175, Height 50.
                float boundsX = (p[2].Y - p[1].Y) * (p[1].X - p[0].X) / (p[0].Y -
                    p[1].Y);
                effectSourceBounds.X = p[2].X - boundsX;
                effectSourceBounds.Y = p[2].Y;
                effectSourceBounds.Width = p[3].X - p[2].X + boundsX;
                effectSourceBounds.Height = p[4].Y - p[3].Y;
                break;

            // Nesting 2 builds the same points as nesting 1 but leaves effectSourceBounds as it
            // was.
            case 2:
                p[0] = new PointF(currentX, src.Height / 2 + currentY);
                p[1] = new PointF(src.Width - width + currentX, currentY);
                p[2] = new PointF(src.Width - width + currentX, (src.Height - height) /
                    2 + currentY);
                p[3] = new PointF(src.Width + currentX, (src.Height - height) / 2 +
                    currentY);
                p[4] = new PointF(src.Width + currentX, (src.Height - height) / 2 +
                    height + currentY);
                p[5] = new PointF(src.Width - width + currentX, src.Height - (src.Height -
                    height) / 2 + currentY);
                p[6] = new PointF(src.Width - width + currentX, src.Height + currentY);
                break;

            // Right-pointing layout matching BuildShapePath's cases 3 and 4; effectSourceBounds is
            // returned unchanged here too.
            case 3:
            case 4:
                p[0] = new PointF(currentX, (src.Height - height) / 2 + currentY);
                p[1] = new PointF(width + currentX, (src.Height - height) / 2 + currentY);
                p[2] = new PointF(width + currentX, currentY);
                p[3] = new PointF(src.Width + currentX, src.Height / 2 + currentY);
                p[4] = new PointF(width + currentX, src.Height + currentY);
                p[5] = new PointF(width + currentX, src.Height - (src.Height - height) /
                    2 + currentY);
                p[6] = new PointF(currentX, src.Height - (src.Height - height) / 2 +
                    currentY);
                break;
        }

        return effectSourceBounds;
    }

    /// <summary>
    /// Paints the fill, then the outline, then DrawContent, all with anti-aliasing set inside one
    /// saved canvas state that is restored at the end.
    /// </summary>
    internal override void Draw()
    {
        RectangleF rfAfterShadow;
        float destWidth, destHeight;
        float x = originX, y = originY;
        rfAfterShadow = ShapeSettings.GetBounds();
        destWidth = rfAfterShadow.Width;
        rfAfterShadow = ShapeSettings.GetBounds();
        destHeight = rfAfterShadow.Height;
        // hx places the shape's bounds size at originX/originY, and both paths are built from it.
        RectangleF hx = new System.Drawing.RectangleF(x, y, destWidth, destHeight);
        GraphicsPath shapepath;
        bool bnofill;
        GraphicsState state = GraphicsCanvas.SaveState();
        GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
        if (!(ShapeSettings.GetHandler().IsFillNone()))
        {
            shapepath = BuildShapePath(ShapeSettings, hx, true);
            if (shapepath != null)
            {
                bnofill = false;
                // bnofill marks a gradient fill that does not rotate with the shape.
                if (!(ShapeSettings.GetHandler().IsFillNone()) &&
                    ShapeSettings.GetHandler().GetFillFormat().GetFillType() == FillKind.Gradient &&
                    !(ShapeSettings.GetHandler().GetFillFormat().GetGradientFill().RotateWithShape()))
                {
                    bnofill = true;
                }

                // The gradient angle is saved first so it can be put back after filling. When
                // transformApplied is set, the shape's angle is subtracted for this one fill; a
                // gradient at 90 on a shape at angle 30 fills at 60 and is then reset to 90.
                float fillend = ShapeSettings.GetHandler().GetFillFormat().GetGradientFill().Angle();
                if (transformApplied && bnofill)
                {
                    GradientFill2 fill = ShapeSettings.GetHandler().GetFillFormat().GetGradientFill();
                    fill.SetAngle(fill.Angle() - ShapeSettings.GetAngle());
                }

                // Brush and path are disposed right after use because each Draw call builds new
                // ones.
                Brush b = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), shapepath);
                GraphicsCanvas.FillPath(b, shapepath);
                b.Dispose();
                if (transformApplied && bnofill)
                {
                    ShapeSettings.GetHandler().GetFillFormat().GetGradientFill().SetAngle(fillend);
                }
                shapepath.Dispose();
            }
        }

        // The outline path is built with forFill false, and BuildShapePath never returns null in
        // that mode, so no null check is needed.
        if (!(ShapeSettings.GetOutline().IsNone()))
        {
            GraphicsPath shapepath2;
            shapepath2 = BuildShapePath(ShapeSettings, hx, false);
            OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
            GraphicsCanvas.DrawPath(pen, shapepath2);
            shapepath2.Dispose();
            pen.Dispose();
        }

        // DrawContent runs before RestoreState, so it draws under the same saved state and
        // smoothing setting as the shape.
        DrawContent();
        GraphicsCanvas.RestoreState(state);
    }

    /// <summary>
    /// The clamp branch runs only when the shape has no children, its model kind equals the
    /// Gradient byte value and its end arrow is not AutoFitMode.Normal; it raises negative sizes to
    /// 0.001. Otherwise the rectangle is resized to height smrunnum about its vertical centre:
    /// Height 20 and smrunnum 30 give d 5, so Y moves up 5 and Height becomes 30. A smaller
    /// smrunnum gives a negative d and shrinks the rectangle the same way.
    /// </summary>
    internal override System.Drawing.RectangleF CreateFixedHeightBounds(System.Drawing.RectangleF
            rectSrc, int smrunnum)
    {
        if (ShapeSettings.GetChildren().Count == 0 && ShapeSettings.model.GetKind() == (byte)FillKind.Gradient &&
            ShapeSettings.GetEndArrow() != AutoFitMode.Normal)
        {
            if (rectSrc.Width < 0)
            {
                rectSrc.Width = 0.001f;
            }

            if (rectSrc.Height < 0)
            {
                rectSrc.Height = 0.001f;
            }
        }

        else
        {
            float d = ((((float)smrunnum) - rectSrc.Height) / 2);
            rectSrc = new RectangleF(rectSrc.X, rectSrc.Y - d, rectSrc.Width,
                ((float)smrunnum));
        }

        return rectSrc;
    }

    /// <summary>
    /// Returns four points in order: top, left tip at mid-height, bottom, and right at mid-height.
    /// Adj is how far the slanted edges reach in from the left. With rect (0,0,100,40) and the
    /// default Adj of half the shorter side (20), the points are (20,0), (0,20), (20,40), (100,20).
    /// </summary>
    internal static System.Drawing.PointF[] BuildPointerPoints(System.Drawing.RectangleF rect,
            CopyableItem no)
    {
        float x = rect.X;
        float Adj;
        float y = rect.Y;
        float right = rect.X + rect.Width;
        float bottom = rect.Y + rect.Height;
        // Vertical middle shared by the left tip and the right point.
        float vr = (rect.Y + rect.Height / 2);
        float w = rect.Width;
        float h = rect.Height;
        // Default Adj applies when no is null or holds fewer than two items.
        Adj = (float)(Math.Min(w, h) * 0.5);
        if (no != null)
        {
            if (no.GetOrCreateItems().Count > 1)
            {
                // Reads the second item when present; its value is a
                // fraction of the shorter side.
                Adj = Math.Min(w, h) *
                    (float)no.GetOrCreateItems()[1].GetValue();
            }
        }

        return new PointF[]{
            new PointF(x + Adj, y),
            new PointF(x, vr),
            new PointF(x + Adj, bottom),
            new PointF(right, vr),
                                 };
    }
}
