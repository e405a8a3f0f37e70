/*
 * Builds the outline of a rounded-rectangle callout whose pointer runs from one edge to a tip
 * point set by two adjustment values, and draws the shape's text inside it. The constructor
 * replaces the canvas transform with a mirror about the shape's center, chosen by
 * ShapeSettings.nesting, and stores the text area. CreatePath passes the settings' adjustments to
 * the static CreateCalloutPath, which chooses the pointer's edge from the tip's angle. DrawContent
 * insets the text area to clear the rounded corners with ShrinkToInnerRect, may add a horizontal
 * mirror, then draws the text.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

sealed class CalloutShape2 : ShapeBase3
{
    /// <summary>
    /// Text area. It starts at the constructor's left/top with the preset shape's size, and
    /// DrawContent shrinks it in place through ShrinkToInnerRect.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RectangleF textRect;

    /// <summary>
    /// Works out the shape's center from ShapeSettings, sets a mirror transform about that center
    /// for nesting 2 to 4, then sizes the text area from presetShape.
    /// </summary>
    internal CalloutShape2(Canvas shapesInterior, float left, float top, Shape2 presetShape)
        : base(shapesInterior, left, top, presetShape)
    {
        RectangleF bounds;
        float shapeLeft = ShapeSettings.GetLeft();
        bounds = ShapeSettings.GetBounds();
        // Example: left 10 with bounds width 200 gives centerX 10 + 100 = 110.
        float centerX = shapeLeft + bounds.Width / 2f;
        float shapeTop = ShapeSettings.GetTop();
        bounds = ShapeSettings.GetBounds();
        float centerY = shapeTop + bounds.Height / 2f;
        // Only nesting 2, 3 and 4 touch the transform; any other value leaves GraphicsCanvas as it
        // was.
        switch (ShapeSettings.nesting)
        {
            case 2:
                // Vertical flip about y = centerY: (x, y) maps to (x, 2*centerY - y), so with
                // centerY 60 a y of 10 becomes 110.
                Matrix matrix = new Matrix(1f, 0f, 0f, -1f, 0f, centerY * 2f);
                // Resetting first puts the flip on an identity matrix instead of stacking it on
                // whatever transform the canvas already had.
                GraphicsCanvas.ResetTransform();
                GraphicsCanvas.MultiplyTransform(matrix);
                matrix.Dispose();
                break;
            case 3:
                // Negating both axes about (centerX, centerY) turns the drawing half a turn: (x,
                // y) maps to (2*centerX - x, 2*centerY - y).
                Matrix matrix2 = new Matrix(-1f, 0f, 0f, -1f, centerX * 2f, centerY * 2f);
                GraphicsCanvas.ResetTransform();
                GraphicsCanvas.MultiplyTransform(matrix2);
                matrix2.Dispose();
                break;
            case 4:
                // Horizontal mirror about x = centerX: (x, y) maps to (2*centerX - x, y).
                Matrix matrix3 = new Matrix(-1f, 0f, 0f, 1f, centerX * 2f, 0f);
                GraphicsCanvas.ResetTransform();
                GraphicsCanvas.MultiplyTransform(matrix3);
                matrix3.Dispose();
                break;
        }

        bounds = presetShape.GetBounds();
        // The text area takes the given left/top but the preset shape's width and height, not the
        // bounds read from ShapeSettings above.
        textRect = new RectangleF(left, top, bounds.Width, bounds.Height);
    }

    internal override GraphicsPath CreatePath(RectangleF shapeRect)
    {
        // A null result from GetAdjustments selects the default tip in CreateCalloutPath.
        return CreateCalloutPath(ShapeSettings.GetAdjustments(), shapeRect);
    }

    /// <summary>
    /// Returns a closed path of four quarter-circle corners joined clockwise (top-left, top-right,
    /// bottom-right, bottom-left). For the pointer, two lines run from the base on the chosen edge
    /// to the tip and back, and they are inserted between the corners that border that edge.
    /// Adjustment values are offsets in 1/100000 of the width or height. Their absolute values
    /// place the tip, and their signs pick the quadrant of the angle that chooses the edge.
    /// </summary>
    internal static GraphicsPath CreateCalloutPath(AdjustValues Adjustments, RectangleF shapeRect)
    {
        PointF[] points = new PointF[7];
        RectangleF corner;
        float tipAngle;
        float diagonalAngle;
        float adjustX;
        float adjustY;
        float mirroredX;
        float offsetX;
        float offsetY;
        float tipX = 0f;
        float tipY = 0f;
        adjustX = 0f;
        adjustY = 0f;
        // Each corner arc uses a square whose side is 0.3 times the shorter side, a radius of 0.15
        // of it: a 200 x 100 rectangle gets 30 x 30 squares.
        float cornerSize = 2f * Math.Min(shapeRect.Width, shapeRect.Height) * 0.15f;
        if (Adjustments != null)
        {
            if (Adjustments.Values.Count > 1)
            {
                adjustX = Convert.ToSingle(Adjustments.Values[0]);
                adjustY = Convert.ToSingle(Adjustments.Values[1]);
                // Tip offsets are measured from the rectangle's top-left. Because of Math.Abs they
                // are always at least half the width or height: adjustment 25000 on width 200
                // gives 100 + 200 * 0.25 = 150.
                tipX = shapeRect.Width / 2f + shapeRect.Width * Math.Abs(Convert.ToSingle(Adjustments.Values[0]) / 100000f);
                tipY = shapeRect.Height / 2f + shapeRect.Height * Math.Abs(Convert.ToSingle(Adjustments.Values[1]) / 100000f);
            }
            else
            {
                // With fewer than two adjustment values the default tip offsets of -20473 and 61957 apply,
                // the same as when no adjustments are given.
                adjustX = -20473f;
                adjustY = 61957f;
                tipX = shapeRect.Width / 2f + shapeRect.Width * Math.Abs(-0.20473f);
                tipY = shapeRect.Height / 2f + shapeRect.Height * Math.Abs(0.61957f);
            }

            // A plain rounded rectangle with no pointer is returned only when explicit adjustments
            // put the tip inside the rectangle. The defaults never do, since 0.5 + 0.61957 of the
            // height exceeds the height.
            if (tipX <= shapeRect.Width && tipY <= shapeRect.Height)
            {
                SizeF size = new SizeF(cornerSize, cornerSize);
                // The corner square starts at the top-left and is moved to each other corner by
                // changing only X or Y, so these assignments must keep this order.
                corner = new RectangleF(shapeRect.Location, size);
                GraphicsPath path = new GraphicsPath();
                path.AddArc(corner, 180f, 90f);
                corner.X = shapeRect.Right - cornerSize;
                path.AddArc(corner, 270f, 90f);
                corner.Y = shapeRect.Bottom - cornerSize;
                path.AddArc(corner, 0f, 90f);
                corner.X = shapeRect.Left;
                path.AddArc(corner, 90f, 90f);
                path.CloseFigure();
                return path;
            }
        }
        else
        {
            // With no adjustments the same defaults apply. For a 200 x 100 rectangle the tip lands
            // at (140.946, 111.957), below the bottom edge.
            adjustX = -20473f;
            adjustY = 61957f;
            tipX = shapeRect.Width / 2f + shapeRect.Width * Math.Abs(-0.20473f);
            tipY = shapeRect.Height / 2f + shapeRect.Height * Math.Abs(0.61957f);
        }

        // Angle of the diagonal measured from the vertical, atan(width / height): 63.43 degrees
        // for 200 x 100. In each quadrant, 90 minus this angle is the diagonal's angle from the
        // horizontal and marks the switch between a side edge and the top or bottom edge.
        diagonalAngle = (float)(Math.Atan((float)shapeRect.Width / (float)shapeRect.Height) * 180.0 / Math.PI);
        // The quadrant comes from the signs of the raw adjustments, since tipX and tipY are never
        // negative. x >= 0 with y > 0 gives 0-90, x < 0 with y > 0 gives 90-180, and both negative
        // gives 180-270. Any other case, including adjustY equal to 0, gives 270-360.
        if (adjustX >= 0f && adjustY > 0f)
        {
            tipAngle = (float)(Math.Atan(tipY / tipX) * 180.0 / Math.PI);
        }
        else if (adjustX < 0f && adjustY > 0f)
        {
            // Default example: atan(111.957 / 140.946) = 38.46, so tipAngle = 141.54. That lies
            // between 90 and 90 + 63.43 and picks the bottom-left branch.
            tipAngle = 180f - (float)(Math.Atan(tipY / tipX) * 180.0 / Math.PI);
        }
        else if (adjustX < 0f && adjustY < 0f)
        {
            tipAngle = 180f + (float)(Math.Atan(tipY / tipX) * 180.0 / Math.PI);
        }
        else
        {
            tipAngle = 360f - (float)(Math.Atan(tipY / tipX) * 180.0 / Math.PI);
        }

        // Right edge, lower part: the base runs from 0.58 to 0.83 of the height, and the lines sit
        // between the top-right and bottom-right arcs so the outline stays one clockwise loop. An
        // angle exactly on a band boundary matches both bands, and the earlier test wins.
        if (tipAngle >= 0f && tipAngle <= 90f - diagonalAngle)
        {
            SizeF size = new SizeF(cornerSize, cornerSize);
            corner = new RectangleF(shapeRect.Location, size);
            points[0] = new PointF((float)shapeRect.X + (float)shapeRect.Width, (float)shapeRect.Y + (float)shapeRect.Height * 0.58f);
            points[1] = new PointF((float)shapeRect.X + tipX, (float)shapeRect.Y + tipY);
            points[2] = new PointF((float)shapeRect.X + (float)shapeRect.Width, (float)shapeRect.Y + (float)shapeRect.Height * 0.83f);
            GraphicsPath path = new GraphicsPath();
            path.AddArc(corner, 180f, 90f);
            corner.X = shapeRect.Right - cornerSize;
            path.AddArc(corner, 270f, 90f);
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
            corner.Y = shapeRect.Bottom - cornerSize;
            path.AddArc(corner, 0f, 90f);
            corner.X = shapeRect.Left;
            path.AddArc(corner, 90f, 90f);
            path.CloseFigure();
            return path;
        }

        // Bottom edge, right side: the base runs from 0.83 to 0.58 of the width. It comes after
        // the bottom-right arc because the outline runs right to left along the bottom.
        if (tipAngle >= 90f - diagonalAngle && tipAngle <= 90f)
        {
            SizeF size = new SizeF(cornerSize, cornerSize);
            corner = new RectangleF(shapeRect.Location, size);
            points[0] = new PointF((float)shapeRect.X + (float)shapeRect.Width * 0.83f, (float)shapeRect.Y + (float)shapeRect.Height);
            points[1] = new PointF((float)shapeRect.X + tipX, (float)shapeRect.Y + tipY);
            points[2] = new PointF((float)shapeRect.X + (float)shapeRect.Width * 0.58f, (float)shapeRect.Y + (float)shapeRect.Height);
            GraphicsPath path = new GraphicsPath();
            path.AddArc(corner, 180f, 90f);
            corner.X = shapeRect.Right - cornerSize;
            path.AddArc(corner, 270f, 90f);
            corner.Y = shapeRect.Bottom - cornerSize;
            path.AddArc(corner, 0f, 90f);
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
            corner.X = shapeRect.Left;
            path.AddArc(corner, 90f, 90f);
            path.CloseFigure();
            return path;
        }

        // Bottom edge, left side: the base runs from 0.42 to 0.17 of the width, and the tip's x is
        // mirrored to width - tipX so it falls left of center.
        if (tipAngle > 90f && tipAngle <= 90f + diagonalAngle)
        {
            if (tipX > (float)shapeRect.Width)
            {
                SizeF size = new SizeF(cornerSize, cornerSize);
                corner = new RectangleF(shapeRect.Location, size);
                // Example: tipX 250 on width 200 gives offsetX -50, putting the tip left of the
                // rectangle.
                offsetX = 0f - tipX + (float)shapeRect.Width;
                points[0] = new PointF(0.42f * (float)shapeRect.Width + (float)shapeRect.X, (float)shapeRect.Height + (float)shapeRect.Y);
                points[1] = new PointF((float)shapeRect.X + offsetX, tipY + (float)shapeRect.Y);
                points[2] = new PointF(0.17f * (float)shapeRect.Width + (float)shapeRect.X, (float)shapeRect.Height + (float)shapeRect.Y);
                GraphicsPath path = new GraphicsPath();
                path.AddArc(corner, 180f, 90f);
                corner.X = shapeRect.Right - cornerSize;
                path.AddArc(corner, 270f, 90f);
                corner.Y = shapeRect.Bottom - cornerSize;
                path.AddArc(corner, 0f, 90f);
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
                corner.X = shapeRect.Left;
                path.AddArc(corner, 90f, 90f);
                path.CloseFigure();
                return path;
            }

            SizeF innerSize = new SizeF(cornerSize, cornerSize);
            corner = new RectangleF(shapeRect.Location, innerSize);
            points[0] = new PointF(0.42f * (float)shapeRect.Width + (float)shapeRect.X, (float)shapeRect.Height + (float)shapeRect.Y);
            // Default 200 x 100 example: the tip is at (59.05, 111.96) from the origin, joined to
            // bottom points at x 84 and 34.
            points[1] = new PointF((float)shapeRect.X + (float)shapeRect.Width - tipX, tipY + (float)shapeRect.Y);
            points[2] = new PointF(0.17f * (float)shapeRect.Width + (float)shapeRect.X, (float)shapeRect.Height + (float)shapeRect.Y);
            GraphicsPath innerPath = new GraphicsPath();
            innerPath.AddArc(corner, 180f, 90f);
            corner.X = shapeRect.Right - cornerSize;
            innerPath.AddArc(corner, 270f, 90f);
            corner.Y = shapeRect.Bottom - cornerSize;
            innerPath.AddArc(corner, 0f, 90f);
            innerPath.AddLine(points[0], points[1]);
            innerPath.AddLine(points[1], points[2]);
            corner.X = shapeRect.Left;
            innerPath.AddArc(corner, 90f, 90f);
            innerPath.CloseFigure();
            return innerPath;
        }

        // Left edge, lower part: the base runs from 0.83 to 0.58 of the height and is added after
        // the bottom-left arc, where the outline runs upward. CloseFigure then returns to the
        // top-left arc.
        if (tipAngle >= 90f + diagonalAngle && tipAngle <= 180f)
        {
            SizeF size = new SizeF(cornerSize, cornerSize);
            corner = new RectangleF(shapeRect.Location, size);
            mirroredX = (0f - tipX) + (float)shapeRect.Width;
            points[0] = new PointF((float)shapeRect.X, (float)shapeRect.Height * 0.83f + (float)shapeRect.Y);
            points[1] = new PointF((float)shapeRect.X + mirroredX, tipY + (float)shapeRect.Y);
            points[2] = new PointF((float)shapeRect.X, (float)shapeRect.Height * 0.58f + (float)shapeRect.Y);
            GraphicsPath path = new GraphicsPath();
            path.AddArc(corner, 180f, 90f);
            corner.X = shapeRect.Right - cornerSize;
            path.AddArc(corner, 270f, 90f);
            corner.Y = shapeRect.Bottom - cornerSize;
            path.AddArc(corner, 0f, 90f);
            corner.X = shapeRect.Left;
            path.AddArc(corner, 90f, 90f);
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
            path.CloseFigure();
            return path;
        }

        // Left edge, upper part: the base runs from 0.42 to 0.17 of the height. The tip is
        // mirrored on both axes to (width - tipX, height - tipY), which puts it above and left of
        // center.
        if (tipAngle > 180f && tipAngle <= 180f + (90f - diagonalAngle))
        {
            if (tipY > (float)shapeRect.Height)
            {
                SizeF size = new SizeF(cornerSize, cornerSize);
                corner = new RectangleF(shapeRect.Location, size);
                offsetX = 0f - tipX + (float)shapeRect.Width;
                // Example: tipY 130 on height 100 gives offsetY -30, a tip above the top edge.
                offsetY = 0f - tipY + (float)shapeRect.Height;
                points[0] = new PointF((float)shapeRect.X, (float)shapeRect.Height * 0.42f + (float)shapeRect.Y);
                points[1] = new PointF((float)shapeRect.X + offsetX, (float)shapeRect.Y + offsetY);
                points[2] = new PointF((float)shapeRect.X, (float)shapeRect.Height * 0.17f + (float)shapeRect.Y);
                GraphicsPath path = new GraphicsPath();
                path.AddArc(corner, 180f, 90f);
                corner.X = shapeRect.Right - cornerSize;
                path.AddArc(corner, 270f, 90f);
                corner.Y = shapeRect.Bottom - cornerSize;
                path.AddArc(corner, 0f, 90f);
                corner.X = shapeRect.Left;
                path.AddArc(corner, 90f, 90f);
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
                path.CloseFigure();
                return path;
            }

            SizeF innerSize = new SizeF(cornerSize, cornerSize);
            corner = new RectangleF(shapeRect.Location, innerSize);
            offsetX = 0f - tipX + (float)shapeRect.Width;
            points[0] = new PointF((float)shapeRect.X, (float)shapeRect.Height * 0.42f + (float)shapeRect.Y);
            points[1] = new PointF((float)shapeRect.X + offsetX, (float)shapeRect.Height - tipY + (float)shapeRect.Y);
            points[2] = new PointF((float)shapeRect.X, (float)shapeRect.Height * 0.17f + (float)shapeRect.Y);
            GraphicsPath innerPath = new GraphicsPath();
            innerPath.AddArc(corner, 180f, 90f);
            corner.X = shapeRect.Right - cornerSize;
            innerPath.AddArc(corner, 270f, 90f);
            corner.Y = shapeRect.Bottom - cornerSize;
            innerPath.AddArc(corner, 0f, 90f);
            corner.X = shapeRect.Left;
            innerPath.AddArc(corner, 90f, 90f);
            innerPath.AddLine(points[0], points[1]);
            innerPath.AddLine(points[1], points[2]);
            innerPath.CloseFigure();
            return innerPath;
        }

        // Top edge, left side: the base runs from 0.17 to 0.42 of the width and is inserted right
        // after the top-left arc, since the outline runs left to right along the top.
        if (tipAngle >= 180f + (90f - diagonalAngle) && tipAngle <= 270f)
        {
            if (tipX > (float)shapeRect.Width)
            {
                SizeF size = new SizeF(cornerSize, cornerSize);
                corner = new RectangleF(shapeRect.Location, size);
                offsetX = 0f - tipX + (float)shapeRect.Width;
                offsetY = 0f - tipY + (float)shapeRect.Height;
                points[0] = new PointF((float)shapeRect.X + (float)shapeRect.Width * 0.17f, shapeRect.Y);
                points[1] = new PointF((float)shapeRect.X + offsetX, shapeRect.Y + offsetY);
                points[2] = new PointF((float)shapeRect.X + (float)shapeRect.Width * 0.42f, shapeRect.Y);
                GraphicsPath path = new GraphicsPath();
                path.AddArc(corner, 180f, 90f);
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
                corner.X = shapeRect.Right - cornerSize;
                path.AddArc(corner, 270f, 90f);
                corner.Y = shapeRect.Bottom - cornerSize;
                path.AddArc(corner, 0f, 90f);
                corner.X = shapeRect.Left;
                path.AddArc(corner, 90f, 90f);
                path.CloseFigure();
                return path;
            }

            SizeF innerSize = new SizeF(cornerSize, cornerSize);
            corner = new RectangleF(shapeRect.Location, innerSize);
            offsetY = 0f - tipY + (float)shapeRect.Height;
            points[0] = new PointF((float)shapeRect.Width * 0.17f + (float)shapeRect.X, (float)shapeRect.Y);
            // The tip is mirrored on both axes to (width - tipX, height - tipY).
            points[1] = new PointF((float)shapeRect.X + (float)shapeRect.Width - tipX, (float)shapeRect.Y + offsetY);
            points[2] = new PointF((float)shapeRect.X + (float)shapeRect.Width * 0.42f, (float)shapeRect.Y);
            GraphicsPath innerPath = new GraphicsPath();
            innerPath.AddArc(corner, 180f, 90f);
            innerPath.AddLine(points[0], points[1]);
            innerPath.AddLine(points[1], points[2]);
            corner.X = shapeRect.Right - cornerSize;
            innerPath.AddArc(corner, 270f, 90f);
            corner.Y = shapeRect.Bottom - cornerSize;
            innerPath.AddArc(corner, 0f, 90f);
            corner.X = shapeRect.Left;
            innerPath.AddArc(corner, 90f, 90f);
            innerPath.CloseFigure();
            return innerPath;
        }

        // Top edge, right side: the base runs from 0.58 to 0.83 of the width. Only y is mirrored,
        // so the tip is (tipX, height - tipY).
        if (tipAngle > 270f && tipAngle <= 270f + diagonalAngle)
        {
            SizeF size = new SizeF(cornerSize, cornerSize);
            corner = new RectangleF(shapeRect.Location, size);
            offsetY = 0f - tipY + (float)shapeRect.Height;
            points[0] = new PointF((float)shapeRect.X + (float)shapeRect.Width * 0.58f, shapeRect.Y);
            points[1] = new PointF((float)shapeRect.X + tipX, (float)shapeRect.Y + offsetY);
            points[2] = new PointF((float)shapeRect.X + (float)shapeRect.Width * 0.83f, shapeRect.Y);
            GraphicsPath path = new GraphicsPath();
            path.AddArc(corner, 180f, 90f);
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
            corner.X = shapeRect.Right - cornerSize;
            path.AddArc(corner, 270f, 90f);
            corner.Y = shapeRect.Bottom - cornerSize;
            path.AddArc(corner, 0f, 90f);
            corner.X = shapeRect.Left;
            path.AddArc(corner, 90f, 90f);
            path.CloseFigure();
            return path;
        }

        // Right edge, upper part: the base runs from 0.17 to 0.42 of the height, between the
        // top-right and bottom-right arcs, with the tip at (tipX, height - tipY).
        if (tipAngle >= 270f + diagonalAngle && tipAngle <= 360f)
        {
            if (tipY > (float)shapeRect.Height)
            {
                SizeF size = new SizeF(cornerSize, cornerSize);
                corner = new RectangleF(shapeRect.Location, size);
                offsetY = 0f - tipY + (float)shapeRect.Height;
                points[0] = new PointF((float)shapeRect.Width + (float)shapeRect.X, (float)shapeRect.Height * 0.17f + (float)shapeRect.Y);
                points[1] = new PointF((float)shapeRect.X + tipX, (float)shapeRect.Y + offsetY);
                points[2] = new PointF((float)shapeRect.Width + (float)shapeRect.X, 0.42f * (float)shapeRect.Height + (float)shapeRect.Y);
                GraphicsPath path = new GraphicsPath();
                path.AddArc(corner, 180f, 90f);
                corner.X = shapeRect.Right - cornerSize;
                path.AddArc(corner, 270f, 90f);
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
                corner.Y = shapeRect.Bottom - cornerSize;
                path.AddArc(corner, 0f, 90f);
                corner.X = shapeRect.Left;
                path.AddArc(corner, 90f, 90f);
                path.CloseFigure();
                return path;
            }

            SizeF innerSize = new SizeF(cornerSize, cornerSize);
            corner = new RectangleF(shapeRect.Location, innerSize);
            points[0] = new PointF((float)shapeRect.Width + (float)shapeRect.X, (float)shapeRect.Height * 0.17f + (float)shapeRect.Y);
            points[1] = new PointF((float)shapeRect.X + tipX, (float)shapeRect.Y + (float)shapeRect.Height - tipY);
            points[2] = new PointF((float)shapeRect.Width + (float)shapeRect.X, 0.42f * (float)shapeRect.Height + (float)shapeRect.Y);
            GraphicsPath innerPath = new GraphicsPath();
            innerPath.AddArc(corner, 180f, 90f);
            corner.X = shapeRect.Right - cornerSize;
            innerPath.AddArc(corner, 270f, 90f);
            innerPath.AddLine(points[0], points[1]);
            innerPath.AddLine(points[1], points[2]);
            corner.Y = shapeRect.Bottom - cornerSize;
            innerPath.AddArc(corner, 0f, 90f);
            corner.X = shapeRect.Left;
            innerPath.AddArc(corner, 90f, 90f);
            innerPath.CloseFigure();
            return innerPath;
        }

        // Reached only when no band matches, for example with a NaN angle. With no adjustments and
        // a zero-size rectangle, tipX and tipY are 0, so atan(0 / 0) is NaN and fails every
        // comparison; the returned path then holds no points.
        GraphicsPath emptyPath = new GraphicsPath();
        emptyPath.CloseFigure();
        return emptyPath;
    }

    /// <summary>
    /// textRect is passed by ref, so the stored field is inset again from its current size on every
    /// call. For nesting 2 or 4 a horizontal mirror about the text area's center is then added
    /// before the text is drawn.
    /// </summary>
    internal override void DrawContent()
    {
        ShrinkToInnerRect(ref textRect);
        switch (ShapeSettings.nesting)
        {
            case 2:
            case 4:
            {
                float centerX = textRect.X + textRect.Width / 2f;
                // MultiplyTransform combines this mirror with the transform set in the constructor
                // rather than replacing it. For nesting 4 that transform is already a horizontal
                // mirror about the shape's center.
                using (Matrix matrix = new Matrix(-1f, 0f, 0f, 1f, centerX * 2f, 0f))
                {
                    GraphicsCanvas.MultiplyTransform(matrix);
                }
                break;
            }
        }

        DrawText(textRect);
    }

    /// <summary>
    /// Insets r equally on every side to the point where each corner arc meets its 45-degree
    /// diagonal. The corner square side c matches CreateCalloutPath, and the inset is c/2 -
    /// (c/2)/sqrt 2, about 0.146c. Example: 200 x 100 gives c = 30 and an inset of 15 - 10.607 =
    /// 4.393, leaving 191.21 x 91.21.
    /// </summary>
    public static void ShrinkToInnerRect(ref RectangleF r)
    {
        float cornerSize = 2f * Math.Min(r.Width, r.Height) * 0.15f;
        float innerLeft = r.X + cornerSize / 2f - (float)Math.Sqrt(cornerSize * cornerSize / 8f);
        float outerLeft = r.X + cornerSize / 2f + (float)Math.Sqrt(cornerSize * cornerSize / 8f);
        // For non-negative sizes innerLeft is the smaller value, so the inset equals the radius
        // minus the radius divided by sqrt 2.
        float inset = Math.Min(innerLeft, outerLeft) - r.X;
        float y = inset + r.Y;
        r.X = inset + r.X;
        r.Y = y;
        r.Width -= 2f * inset;
        r.Height -= 2f * inset;
    }
}
