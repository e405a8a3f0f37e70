/*
 * Helpers that turn parsed CDR drawing records into pixels and geometry. Two routines copy one
 * byte per pixel from a source into byte 3 of each 4-byte target pixel, row by row. Two gather
 * transform matrices from an object's children, and one counts how many characters of a string fit
 * a given width and height. The rest build CdrPath segment lists for rounded rectangles,
 * knot-split curves and rotated polygon copies, then pass them to ConvertToPath, which walks the
 * segments with a current point and emits a CompositeShape of figures. GetPathBounds measures such
 * a shape, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal static class CdrPathHelpers
{
    /// <summary>
    /// Reads the image from data.
    /// </summary>
    /// <param name="bitmapData">The bitmap data.</param>
    /// <param name="bmp">The BMP.</param>
    /// <param name="offset">The offset.</param>
    public static void MergeAlphaChannel(ImageBufferHolder bitmapData, CdrBmp bmp, int offset)
    {
        var posSrcData = 0;
        var width = bmp.Width;
        var bytesPerLine = bmp.BytesPerLine;
        // Target rows are packed at 4 bytes per pixel while source rows advance by BytesPerLine,
        // and only the first Width bytes of each source row are used, so any extra bytes in the
        // source stride are skipped; for example, Width 3 and BytesPerLine 4 give 12-byte target
        // rows and a source stride of 4.
        var sizeBeforeConvert = 4 * width;
        var offSetBitmap = offset;
        var data = bmp.Data;
        var resultBitmap = bitmapData;
        var sourceArr = new byte[bytesPerLine];
        var beforeConv = new byte[sizeBeforeConvert];
        for (var y = 0; y < bmp.Height; y++)
        {
            data.WriteBytes(posSrcData, sourceArr, 0, bytesPerLine);
            resultBitmap.WriteBytes(offSetBitmap, beforeConv, 0, sizeBeforeConvert);

            // Byte 3 of every 4-byte pixel takes the source byte of the same column: for Width 3
            // the bytes at 3, 7 and 11 receive sourceArr[0], [1] and [2], while bytes 0 to 2 of
            // each pixel stay as they are in beforeConv.
            var pos = 3;
            for (var i = 0; i < width; i++)
            {
                beforeConv[pos] = sourceArr[i];
                pos += 4;
            }
            resultBitmap.ReadBytes(offSetBitmap, beforeConv, 0, beforeConv.Length);
            // The two offsets move by different strides, BytesPerLine for the source and 4 × Width
            // for the target, with the target starting at offset.
            posSrcData += bytesPerLine;
            offSetBitmap += sizeBeforeConvert;
        }
    }

    /// <summary>
    /// Reads the image from data.
    /// </summary>
    /// <param name="bitmapData">The bitmap data.</param>
    /// <param name="bmp">The BMP.</param>
    /// <param name="bmpExternal">The BMP external.</param>
    /// <param name="offset">The offset.</param>
    public static void MergeAlphaChannel(System.IO.Stream bitmapData, CdrBmp bmp, CdrBmp bmpExternal, int offset)
    {
        // Same per-row merge as the overload above, but source rows come from the stream and the
        // target is bmpExternal.Data starting at offset; bmp supplies only the width, height and
        // stride.
        var width = bmp.Width;
        var bytesPerLine = bmp.BytesPerLine;
        var sizeBeforeConvert = 4 * width;

        int offSetBitmap;

        offSetBitmap = offset;

        var data = bmpExternal.Data;
        var resultBitmap = data;
        var sourceArr = new byte[bytesPerLine];
        var beforeConv = new byte[sizeBeforeConvert];
        for (var y = 0; y < bmp.Height; y++)
        {
            // Stream.Read may return fewer bytes than asked, so this repeats until a full
            // BytesPerLine row is in sourceArr or Read returns 0 at the end of the stream; after a
            // short read the tail of sourceArr still holds the previous row's bytes, since the
            // array is reused.
            var read = 0;
            while (read < bytesPerLine)
            {
                var n = bitmapData.Read(sourceArr, read, bytesPerLine - read);
                if (n <= 0)
                {
                    break;
                }

                read += n;
            }
            resultBitmap.WriteBytes(offSetBitmap, beforeConv, 0, sizeBeforeConvert);

            int pos = 3;
            for (var i = 0; i < width; i++)
            {
                beforeConv[pos] = sourceArr[i];
                pos += 4;
            }
            resultBitmap.ReadBytes(offSetBitmap, beforeConv, 0, beforeConv.Length);
            offSetBitmap += sizeBeforeConvert;
        }
    }

    /// <summary>
    /// Gets the fill transforms.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="context">The render context.</param>
    /// <returns></returns>
    public static TransformMatrix CollectFillTransforms(CdrObject obj, CdrRenderContext context)
    {
        // Only direct children that are CdrFillTransform are examined, and within them only direct
        // CdrTransforms children; each converted matrix is multiplied in with MatrixOrder.Append
        // in child order. A non-container, or one with no such children, yields the newly
        // constructed matrix with nothing multiplied in.
        var matrix = new TransformMatrix();
        var container = obj as CdrObjectContainer;
        if (container == null)
            return matrix;

        foreach (var child in container.Childs)
        {
            if (child is CdrFillTransform)
            {
                var transAll = child as CdrFillTransform;
                foreach (var t in transAll.Childs)
                {
                    if (t is CdrTransforms)
                    {
                        var tr = GetTransform(t as CdrTransforms);
                        if (tr != null)
                            matrix.Multiply(tr, System.Drawing.Drawing2D.MatrixOrder.Append);
                    }
                }
            }
        }

        return matrix;
    }

    /// <summary>
    /// Gets the transforms.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="context">The render context.</param>
    /// <returns></returns>
    public static TransformMatrix CollectTransformMatrix(CdrObject obj, CdrRenderContext context)
    {
        // Unlike CollectFillTransforms, this takes CdrTransforms that are direct children of the
        // object itself and ignores those nested under fill transforms; a child whose GetTransform
        // result is null adds nothing.
        var matrix = new TransformMatrix();
        var container = obj as CdrObjectContainer;
        if (container == null)
            return matrix;

        foreach (var child in container.Childs)
        {
            if (child is CdrTransforms)
            {
                var tr = GetTransform(child as CdrTransforms);
                if (tr != null)
                    matrix.Multiply(tr, System.Drawing.Drawing2D.MatrixOrder.Append);
            }
        }

        return matrix;
    }

    /// <summary>
    /// Calculates count of characters that could be captured
    /// in the remaining area.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="style">The string style.</param>
    /// <param name="rect">The rectangle.</param>
    /// <param name="pos">The position.</param>
    /// <returns>Count of characters that are used with passed parameters.</returns>
    public static int FitTextToBounds(string text, CdrStyle style, PointD rect, ref PointD pos)
    {
        // An empty string is measured as a single space so the first-line height check has
        // something to measure; such a call returns 0 or 1.
        if (string.Empty == text)
            text = " ";

        // The font is enlarged by 8% before measuring, so a style size of 10 is measured at 10.8.
        var font = FontRegistry2.GetDefaultInstance().CreateFont(style.FontName, (float)style.FontSize * 1.08f, System.Drawing.FontStyle.Regular);
        var string1Height = font.MeasureString(text).Height;
        // rect carries the available width in X and height in Y, in the same space as pos; if one
        // line placed at pos would reach the bottom, nothing fits, 0 is returned and pos is left
        // unchanged.
        if (pos.Y + string1Height >= rect.Y)
            return 0;

        PointD point = pos;

        // style1Margin is the line multiplier in the Y formula: when pos.X is above 0 the text
        // continues a line already started, so the first line sits at pos.Y (multiplier 0);
        // otherwise it sits one line height below pos.Y (multiplier 1).
        var style1Margin = (point.X > 0.0) ? 0 : 1;
        var style1MarginWidth = point.X;

        string string1 = string.Empty;
        int lenght = 0;

        // Each character is appended and the whole current line remeasured, and pos is set to the
        // end of that line on every pass, so on return pos reflects the last character examined,
        // including one that was not counted.
        foreach (char c in text)
        {
            string1 += c.ToString();
            var frontStringRect = font.MeasureString(string1);
            double string1NextPointY = frontStringRect.Width + style1MarginWidth;
            double string1Height1 = style1Margin * frontStringRect.Height + point.Y;
            pos.X = string1NextPointY;
            pos.Y = string1Height1;

            // A line ends when its width reaches rect.X or at a CR or LF; if there is then no room
            // for another line (Y above rect.Y minus one line height) the count is returned
            // without the breaking character. Example: line height 10, rect.Y 35, pos (0, 0):
            // breaks happen at Y 10, 20 and 30, and the third returns because 30 > 25.
            if (string1NextPointY >= rect.X || c == '\x0D' || c == '\x0A')
            {
                string1 = string.Empty;
                style1MarginWidth = 0;
                if (string1Height1 > (rect.Y - frontStringRect.Height))
                {
                    return lenght;
                }
                else
                    ++style1Margin;
            }
            lenght++;
        }

        return lenght;
    }

    /// <summary>
    /// Converts the path to a shape.
    /// </summary>
    /// <param name="linePath">The line path.</param>
    /// <param name="continueFigure">if set to <c>true</c> a move keeps the current figure.</param>
    /// <returns></returns>
    internal static CompositeShape ConvertToPath(CdrPath linePath, bool continueFigure)
    {
        // The shape starts with one empty figure so segments before any move have somewhere to go.
        // Each segment is tested against the casts below in order and the first match wins; a
        // segment matching none is skipped and leaves the current point, which starts at (0, 0),
        // unchanged.
        var shape = new CompositeShape();
        var currentPoint = new PointD(0d, 0d);
        var figure = new ClosedShape();
        shape.AddChild(figure);
        for (int i = 0; i < linePath.GetSegments().Count; i++)
        {
            BrushOperationBase segment = linePath.GetSegments()[i];

            // A BrushOperation only moves the current point. With continueFigure true, later
            // segments keep going into the same figure; otherwise a new figure is started and
            // added to the shape.
            var moveTo = segment as BrushOperation;
            if (moveTo != null)
            {
                currentPoint = moveTo.GetPosition();
                if (continueFigure)
                    continue;

                figure = new ClosedShape();
                shape.AddChild(figure);
                continue;
            }

            // A CloneableNode adds a straight line from the current point to its position, which
            // becomes the new current point.
            var line = segment as CloneableNode;
            if (line != null)
            {
                figure.AddLine(
                    GeometryConverter2.ToDrawing(CdrConversion.ToPointF(currentPoint)),
                    GeometryConverter2.ToDrawing(CdrConversion.ToPointF(line.GetPosition())));
                currentPoint = line.GetPosition();
                continue;
            }

            // A PolylineObject's points go through BuildCurve with the current point put in front,
            // its flags are passed along, and the last generated point becomes the current point.
            var polyline = segment as PolylineObject;
            if (polyline != null)
            {
                var points = BuildCurve(polyline.GetPoints(), currentPoint, polyline.GetFlags());
                figure.AddBezierSegments(GeometryConverter2.ToDrawing(CdrConversion.ToPointFArray(points)));
                currentPoint = points[points.Length - 1];
                continue;
            }

            // A NoOpVisitor makes later segments go into a fresh figure marked closed; the figure
            // filled until now is left as it was.
            if (segment is NoOpVisitor)
            {
                figure = new ClosedShape();
                figure.SetIsClosed(true);
                shape.AddChild(figure);
                continue;
            }

            // A PointPairShape becomes a four-point Bézier run from the current point through its
            // position and first point to its second point, which becomes the current point.
            var bezier = segment as PointPairShape;
            if (bezier != null)
            {
                PointF[] bezierPoints = new PointF[]
                {
                    CdrConversion.ToPointF(currentPoint),
                    CdrConversion.ToPointF(bezier.GetPosition()),
                    CdrConversion.ToPointF(bezier.GetFirstPoint()),
                    CdrConversion.ToPointF(bezier.GetSecondPoint())
                };
                figure.AddBezierSegments(GeometryConverter2.ToDrawing(bezierPoints));
                currentPoint = bezier.GetSecondPoint();
                continue;
            }

            // A CdrPointShape becomes a quadratic curve from the current point, with its position
            // as the middle point and GetPoint() as the end.
            var quad = segment as CdrPointShape;
            if (quad != null)
            {
                SceneNode curve = new BezierCurve2(new BezierCurve3(
                    GeometryConverter2.ToDrawing(CdrConversion.ToPointF(currentPoint)),
                    GeometryConverter2.ToDrawing(CdrConversion.ToPointF(quad.GetPosition())),
                    GeometryConverter2.ToDrawing(CdrConversion.ToPointF(quad.GetPoint()))));
                figure.AddChild(curve);
                currentPoint = quad.GetPoint();
            }
        }

        return shape;
    }

    /// <summary>
    /// Creates the path of a rectangle with rounded corners.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <returns></returns>
    internal static CompositeShape CreateRoundedRectanglePath(CdrRectangle rectangle)
    {
        // Corners are visited in the order Radius1 at (0, Height), Radius2 at (Width, Height),
        // Radius3 at (Width, 0) and Radius0 at (0, 0), with each radius divided by ScaleX and
        // ScaleY. The start point is computed the same way as the end of the Radius0 corner, so
        // the outline returns to where it began.
        var path = new CdrPath();

        if (rectangle.Radius0 > 0d)
        {
            double startY = rectangle.Radius0 / rectangle.ScaleY;
            // Y offsets are clamped so a radius cannot run past the far edge: with Height -100,
            // Radius0 10 and ScaleY 1, startY is -10, while a radius of 150 gives -150 < -100, so
            // startY becomes -100.
            startY = -startY < rectangle.Height ? rectangle.Height : -startY;
            path.AddLine(new PointD(0d, startY));
        }
        else
        {
            path.AddLine(new PointD(0d, 0d));
        }

        if (rectangle.Radius1 > 0d)
        {
            double radiusX = rectangle.Radius1 / rectangle.ScaleX;
            double radiusY = rectangle.Radius1 / rectangle.ScaleY;
            // radiusX is limited to |Width| and then multiplied by the sign of Width. radiusY is
            // limited so that Height + radiusY stays between Height and 0 for a negative Height;
            // for example, Height -100 and radius 10 give the point (0, -90).
            radiusX = Math.Abs(radiusX) > Math.Abs(rectangle.Width) ? Math.Abs(rectangle.Width) : radiusX;
            radiusY = -radiusY < rectangle.Height ? -rectangle.Height : radiusY;
            radiusX *= Math.Sign(rectangle.Width);
            path.AddMove(new PointD(0d, rectangle.Height + radiusY));
            // CornerType 0 uses the corner point itself as the quadratic control, giving a round
            // corner; 1 uses the point diagonally inside the corner, so the curve bows inward; 2
            // adds just the point on the next edge. Any other value adds nothing beyond the first
            // corner point.
            if (rectangle.CornerType == 0)
            {
                path.AddQuad(new PointD(0d, rectangle.Height), new PointD(radiusX, rectangle.Height));
            }
            else if (rectangle.CornerType == 1)
            {
                path.AddQuad(new PointD(radiusX, rectangle.Height + radiusY), new PointD(radiusX, rectangle.Height));
            }
            else if (rectangle.CornerType == 2)
            {
                path.AddMove(new PointD(radiusX, rectangle.Height));
            }
        }
        else
        {
            path.AddMove(new PointD(0d, rectangle.Height));
        }

        if (rectangle.Radius2 > 0d)
        {
            double radiusX = rectangle.Radius2 / rectangle.ScaleX;
            double radiusY = rectangle.Radius2 / rectangle.ScaleY;
            radiusX = Math.Abs(radiusX) > Math.Abs(rectangle.Width) ? Math.Abs(rectangle.Width) : radiusX;
            radiusY = -radiusY < rectangle.Height ? -rectangle.Height : radiusY;
            radiusX *= Math.Sign(rectangle.Width);
            // Same pattern for the corner at (Width, Height): the first point lies on the Y =
            // Height edge radiusX in from X = Width, and the second lies on the X = Width edge.
            path.AddMove(new PointD(rectangle.Width - radiusX, rectangle.Height));
            if (rectangle.CornerType == 0)
            {
                path.AddQuad(new PointD(rectangle.Width, rectangle.Height), new PointD(rectangle.Width, rectangle.Height + radiusY));
            }
            else if (rectangle.CornerType == 1)
            {
                path.AddQuad(new PointD(rectangle.Width - radiusX, rectangle.Height + radiusY), new PointD(rectangle.Width, rectangle.Height + radiusY));
            }
            else if (rectangle.CornerType == 2)
            {
                path.AddMove(new PointD(rectangle.Width, rectangle.Height + radiusY));
            }
        }
        else
        {
            path.AddMove(new PointD(rectangle.Width, rectangle.Height));
        }

        if (rectangle.Radius3 > 0d)
        {
            double radiusX = rectangle.Radius3 / rectangle.ScaleX;
            double radiusY = rectangle.Radius3 / rectangle.ScaleY;
            radiusX = Math.Abs(radiusX) > Math.Abs(rectangle.Width) ? Math.Abs(rectangle.Width) : radiusX;
            // For the two corners on the Y = 0 edge the sign is reversed: radiusY is negated after
            // clamping, so the points sit at -radius, limited to Height.
            radiusY = -radiusY < rectangle.Height ? rectangle.Height : -radiusY;
            radiusX *= Math.Sign(rectangle.Width);
            path.AddMove(new PointD(rectangle.Width, radiusY));
            if (rectangle.CornerType == 0)
            {
                path.AddQuad(new PointD(rectangle.Width, 0d), new PointD(rectangle.Width - radiusX, 0d));
            }
            else if (rectangle.CornerType == 1)
            {
                path.AddQuad(new PointD(rectangle.Width - radiusX, radiusY), new PointD(rectangle.Width - radiusX, 0d));
            }
            else if (rectangle.CornerType == 2)
            {
                path.AddMove(new PointD(rectangle.Width - radiusX, 0d));
            }
        }
        else
        {
            path.AddMove(new PointD(rectangle.Width, 0d));
        }

        if (rectangle.Radius0 > 0d)
        {
            double radiusX = rectangle.Radius0 / rectangle.ScaleX;
            double radiusY = rectangle.Radius0 / rectangle.ScaleY;
            radiusX = Math.Abs(radiusX) > Math.Abs(rectangle.Width) ? Math.Abs(rectangle.Width) : radiusX;
            radiusY = -radiusY < rectangle.Height ? rectangle.Height : -radiusY;
            radiusX *= Math.Sign(rectangle.Width);
            path.AddMove(new PointD(radiusX, 0d));
            if (rectangle.CornerType == 0)
            {
                path.AddQuad(new PointD(0d, 0d), new PointD(0d, radiusY));
            }
            else if (rectangle.CornerType == 1)
            {
                path.AddQuad(new PointD(radiusX, radiusY), new PointD(0d, radiusY));
            }
            else if (rectangle.CornerType == 2)
            {
                path.AddMove(new PointD(0d, radiusY));
            }
        }
        else
        {
            path.AddMove(new PointD(0d, 0d));
        }

        path.AddClose();
        // With continueFigure true, move segments in this path do not split it into separate
        // figures.
        return ConvertToPath(path, true);
    }

    /// <summary>
    /// Creates the path of a curve.
    /// </summary>
    /// <param name="curve">The curve.</param>
    /// <returns></returns>
    internal static CompositeShape CreateCurvePath(CdrNurbsCurve curve)
    {
        // A curve with no points or no knots yields null, which GetPathBounds reports as
        // RectangleF.Empty.
        if (curve.Points == null || curve.KnotVecor == null || curve.Points.Length == 0 || curve.KnotVecor.Length == 0)
        {
            return null;
        }

        var path = new CdrPath();
        PointD startPoint = curve.Points[0];
        path.AddLine(startPoint);
        var segment = new List<PointD>();
        segment.Add(startPoint);
        // Points are grouped into runs that end at each index whose knot value is positive, and
        // the ending point also starts the next run. A run of 2 adds its end point, a run of 3
        // adds a quadratic with the middle point as control, and a longer run adds a poly segment
        // carrying that knot value. KnotVecor is indexed by point index, so a shorter array throws
        // IndexOutOfRangeException. Example: knots [0, 1, 0, 2] over P0 to P3 give AddMove(P1),
        // then AddQuad(P2, P3), then AddMove(P3) for the leftover run.
        for (int i = 1; i < curve.Points.Length; i++)
        {
            segment.Add(curve.Points[i]);
            if (curve.KnotVecor[i] > 0)
            {
                if (segment.Count == 2)
                {
                    path.AddMove(segment[1]);
                }
                else if (segment.Count == 3)
                {
                    path.AddQuad(segment[1], segment[2]);
                }
                else
                {
                    path.AddPoly(segment.ToArray(), curve.KnotVecor[i]);
                }

                segment.Clear();
                segment.Add(curve.Points[i]);
            }
        }

        // The run left after the last positive knot is emitted the same way, with 1 as the value
        // for a poly run; a run of one point adds that point again.
        if (segment.Count == 1)
        {
            path.AddMove(segment[0]);
        }
        else if (segment.Count == 2)
        {
            path.AddMove(segment[1]);
        }
        else if (segment.Count == 3)
        {
            path.AddQuad(segment[1], segment[2]);
        }
        else if (segment.Count > 3)
        {
            path.AddPoly(segment.ToArray(), 1);
        }

        path.AddClose();
        return ConvertToPath(path, true);
    }

    /// <summary>
    /// Creates the path of a polygon transform.
    /// </summary>
    /// <param name="polygon">The polygon transform.</param>
    /// <param name="source">The source path.</param>
    /// <returns></returns>
    internal static CdrPath CreatePolygonTransform(CdrPolygonTransform polygon, CdrPath source)
    {
        int numAngles = polygon.NumAngles;
        int nextPoint = polygon.NextPoint;
        // With zero angles nothing is repeated and null is returned; the division by numAngles
        // below relies on this check.
        if (numAngles == 0)
        {
            return null;
        }

        var result = new CdrPath();
        result.AppendSegments(source);
        var copy = CdrPath.Clone(source);
        // angle is one step of -360 / numAngles degrees, and rotation jumps nextPoint steps. The
        // same copy is rendered again on every pass, so each append is turned one more rotation
        // than the last.
        float angle = -360f / numAngles;
        var rotation = new TransformMatrix();
        rotation.Rotate(angle * nextPoint);

        // When nextPoint does not divide numAngles, numAngles copies are appended in a single
        // chain, each a further nextPoint steps round.
        if (nextPoint != 0 && numAngles % nextPoint != 0)
        {
            for (int i = 0; i < numAngles; i++)
            {
                copy.Render(rotation);
                result.AppendSegments(copy);
            }
        }
        else
        {
            // Otherwise nextPoint separate loops are built, each closed on its own: loop i starts
            // one step past where the previous one ended, then adds numAngles / nextPoint - 1
            // copies spaced by rotation. Example: 6 angles with nextPoint 2 give the source plus
            // copies at -120 and -240 degrees, a close, then -300, -60 and -180 degrees. With
            // nextPoint 0 no loop runs and only the source is kept.
            var step = new TransformMatrix();
            step.Rotate(angle);
            for (int i = 0; i < nextPoint; i++)
            {
                if (i != 0)
                {
                    copy.Render(step);
                    result.AppendSegments(copy);
                }

                for (int j = 1; j < numAngles / nextPoint; j++)
                {
                    copy.Render(rotation);
                    result.AppendSegments(copy);
                }

                result.AddClose();
            }
        }

        result.AddClose();
        // The whole result is then scaled by XRadius and YRadius and translated by Position with
        // one matrix.
        var scale = new TransformMatrix((float)polygon.XRadius, 0f, 0f, (float)polygon.YRadius, (float)polygon.Position.X, (float)polygon.Position.Y);
        result.Render(scale);
        return result;
    }

    /// <summary>
    /// Calculates the bounds.
    /// </summary>
    /// <param name="shape">The shape.</param>
    /// <returns></returns>
    internal static RectangleF GetPathBounds(CompositeShape shape)
    {
        // A null shape gives RectangleF.Empty; otherwise a GraphicsPathBuilder visits the shape
        // and the bounds of the path it built are returned.
        if (shape == null)
        {
            return RectangleF.Empty;
        }

        var builder = new GraphicsPathBuilder();
        shape.Accept(builder);
        return GeometryConverter2.FromDrawing(builder.GetPath().GetBounds());
    }

    /// <summary>
    /// Use cardinal spline to generate cardinal curve.
    /// </summary>
    /// <param name="points">Points</param>
    /// <param name="startPoint">Start point</param>
    /// <param name="isClosed">The curve flags.</param>
    /// <returns>Points converted using cardinal spline.</returns>
    private static PointD[] BuildCurve(PointD[] points, PointD startPoint, int isClosed)
    {
        // The start point is put in front of the given points so the spline begins at the current
        // point; coordinates pass through float, so any precision beyond float is lost.
        PointF[] pt2 = new PointF[points.Length + 1];
        pt2[0] = new PointF((float)startPoint.X, (float)startPoint.Y);
        for (int i = 1; i < pt2.Length; i++)
        {
            pt2[i] = new PointF((float)points[i - 1].X, (float)points[i - 1].Y);
        }

        pt2 = GeometryConverter2.FromDrawing(CurveGeometry.CalculateCardinalCurve(
            GeometryConverter2.ToDrawing(pt2), false, isClosed));
        PointD[] result = new PointD[pt2.Length];
        for (int i = 0; i < pt2.Length; i++)
        {
            result[i] = new PointD(pt2[i].X, pt2[i].Y);
        }

        return result;
    }

    /// <summary>
    /// Gets the transform.
    /// </summary>
    /// <param name="cdrTransforms">The CDR transforms.</param>
    /// <returns></returns>
    private static TransformMatrix GetTransform(CdrTransforms cdrTransforms)
    {
        // Only the first matrix in Transforms is used; a null or empty list gives null, which both
        // collectors skip.
        if (cdrTransforms != null
            && cdrTransforms.Transforms != null
            && 0 < cdrTransforms.Transforms.Count)
        {
            var matrix = cdrTransforms.Transforms[0];
            // Offsets go to pixel units and Y is negated. A zero M11 or M22 whose row has no skew
            // either becomes 1 so a missing scale does not collapse the shape.
            var offsetX = CdrConversion.ToPixelUnits(matrix.M31);
            var offsetY = -CdrConversion.ToPixelUnits(matrix.M32);
            var m11 = matrix.M11 == 0 && matrix.M12 == 0 ? 1.0f : matrix.M11;
            var m22 = matrix.M22 == 0 && matrix.M21 == 0 ? 1.0f : matrix.M22;
            // Both off-diagonal terms are negated, which is what flipping Y on both sides of the
            // matrix does, so rotations keep their direction alongside the negated Y offset.
            var m21 = -matrix.M21;
            var m12 = -matrix.M12;
            return new TransformMatrix(m11, m21, m12, m22, offsetX, offsetY);
        }
        return null;
    }
}
