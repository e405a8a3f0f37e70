/*
 * Converts parsed CDR objects into drawable data. Rectangles, NURBS outlines and polygon or star
 * definitions are first written as CdrPath segment lists, and BuildPath then turns those segments
 * into GarmenixPath figures. Other helpers fold transform children into a single matrix, copy
 * single-channel bitmap rows into the fourth byte of 4-byte pixels, and count how many characters
 * fit in a text box. BuildRectanglePath and BuildNurbsPath both finish in BuildPath with
 * saveFigure true, so their move-to segments never split the outline. The transform collectors
 * append matrices in child order, so later children act after earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using Aspose.Rendering;

/// <summary>
/// Helper functionality for CDR/CMX rendering.
/// </summary>
internal static class CdrPathBuilder
{
    #region Bitmap helpers

    /// <summary>
    /// Byte offset of the alpha byte inside a 4-byte pixel; both copy loops start here and step by
    /// 4.
    /// </summary>
    private const int AlphaChannelOffset = 3;

    /// <summary>
    /// Writes single-channel (1 byte per pixel) bitmap data into a 4-byte-per-pixel RGBA buffer
    /// by setting the alpha channel (byte index 3 of each pixel).
    /// </summary>
    /// <param name="destination">Destination RGBA buffer.</param>
    /// <param name="bmp">CDR bitmap object providing the source pixels, dimensions and stride information.</param>
    /// <param name="dstStartIndex">Destination start index in the RGBA buffer.</param>
    public static void CopyBitmapRowsFromSource(ByteBufferHolder destination, CdrBmp bmp, int dstStartIndex)
    {
        // Source rows are BytesPerLine bytes apart and output rows 4·Width bytes apart, and only
        // the first Width bytes of a source row are used, so row padding is skipped. For Width 3
        // and BytesPerLine 4, pixel[0..2] land in output bytes 3, 7 and 11, pixel[3] is ignored,
        // and the indices advance by 4 and 12 per row. A BytesPerLine below Width makes pixel[j]
        // throw IndexOutOfRangeException.
        var width = bmp.Width;
        var height = bmp.Height;
        var bytesPerLine = bmp.BytesPerLine;
        var outputBytesPerLine = 4 * width;

        var dstIndex = dstStartIndex;
        var srcIndex = 0;
        var pixel = new byte[bytesPerLine];
        var outputBitmapLine = new byte[outputBytesPerLine];

        for (var h = 0; h < height; h++)
        {
            bmp.dqtf.WriteBlock(srcIndex, pixel, 0, bytesPerLine);
            // The destination is called with outputBitmapLine at the same index and length on both
            // sides of the alpha loop, and only byte 3 of each pixel is changed in the buffer
            // between the two calls.
            destination.WriteBlock(dstIndex, outputBitmapLine, 0, outputBytesPerLine);

            var i = AlphaChannelOffset;
            for (var j = 0; j < width; j++)
            {
                outputBitmapLine[i] = pixel[j];
                i += 4;
            }

            destination.ReadBlock(dstIndex, outputBitmapLine, 0, outputBitmapLine.Length);

            srcIndex += bytesPerLine;
            dstIndex += outputBytesPerLine;
        }
    }

    /// <summary>
    /// Copies single-channel bitmap data from a stream into a 4-byte-per-pixel RGBA buffer
    /// by setting the alpha channel.
    /// </summary>
    /// <param name="stream">Source stream with bitmap data.</param>
    /// <param name="outputBmp">CDR bitmap object providing dimensions and stride information.</param>
    /// <param name="bitmap">Destination bitmap object for the output pixels.</param>
    /// <param name="dstStartIndex">Destination start index in the RGBA buffer.</param>
    public static void CopyBitmapRowsFromStream(Stream stream, CdrBmp outputBmp, CdrBmp bitmap, int dstStartIndex)
    {
        var dstIndex = dstStartIndex;
        var srcStartIndex = 0;

        var width = outputBmp.Width;
        var height = outputBmp.Height;
        var bytesPerLine = outputBmp.BytesPerLine;
        var outputBytesPerLine = 4 * width;

        var sourceBitmap = bitmap.dqtf;
        var pixel = new byte[bytesPerLine];
        var outputBitmapLine = new byte[outputBytesPerLine];

        for (var h = 0; h < height; h++)
        {
            // Stream.Read may return fewer bytes than asked, so it is repeated until a full row is
            // in. If the stream ends early, the rest of pixel keeps bytes from the previous row,
            // or zeros on the first row.
            var read = 0;
            while (read < bytesPerLine)
            {
                var n = stream.Read(pixel, read, bytesPerLine - read);
                if (n <= 0)
                {
                    break;
                }

                read += n;
            }

            // Output goes to bitmap.dqtf while width, height and stride come from outputBmp. The
            // buffer of bitmap must therefore hold Height rows of 4·Width bytes starting at
            // dstStartIndex.
            sourceBitmap.WriteBlock(dstIndex, outputBitmapLine, 0, outputBytesPerLine);

            var i = AlphaChannelOffset;
            for (var j = 0; j < width; j++)
            {
                outputBitmapLine[i] = pixel[j];
                i += 4;
            }

            sourceBitmap.ReadBlock(dstIndex, outputBitmapLine, 0, outputBitmapLine.Length);

            srcStartIndex += bytesPerLine;
            dstIndex += outputBytesPerLine;
        }
    }

    #endregion

    #region Transform helpers

    /// <summary>
    /// For each CdrFillTransform child of the container, appends the first matrix of every
    /// CdrTransforms inside it, in child order. A non-container, or a container with no such
    /// children, gets a new default Transform2D. Transform lists that are null or empty are
    /// skipped.
    /// </summary>
    public static Transform2D CollectFillTransforms(CdrObject obj, CdrRasterizer rasterizer)
    {
        var m = new Transform2D();
        if (obj is not CdrObjectContainer container)
        {
            return m;
        }

        foreach (var child in container.Childs)
        {
            if (child is not CdrFillTransform fillTransform)
            {
                continue;
            }

            foreach (var child2 in fillTransform.Childs)
            {
                if (child2 is CdrTransforms transforms)
                {
                    var m1 = GetTransform(transforms);
                    if (m1 != null)
                    {
                        m.Multiply(m1, MatrixOrder.Append);
                    }
                }
            }
        }

        return m;
    }

    /// <summary>
    /// Like CollectFillTransforms, but reads only the direct CdrTransforms children of the
    /// container, appending each matrix so that later children apply after earlier ones.
    /// </summary>
    public static Transform2D CollectNestedTransforms(CdrObject obj, CdrRasterizer rasterizer)
    {
        var m = new Transform2D();
        if (obj is not CdrObjectContainer container)
        {
            return m;
        }

        foreach (var child in container.Childs)
        {
            if (child is not CdrTransforms transforms)
            {
                continue;
            }

            var m1 = GetTransform(transforms);
            if (m1 != null)
            {
                m.Multiply(m1, MatrixOrder.Append);
            }
        }

        return m;
    }

    /// <summary>
    /// Uses only the first matrix in the list and returns null when there is none. The translation
    /// is converted to pixels with its Y negated. The off-diagonal terms are negated and passed
    /// crosswise, with M21 as the second argument and M12 as the third.
    /// </summary>
    private static Transform2D GetTransform(CdrTransforms transform)
    {
        if (transform == null || transform.Transforms == null || transform.Transforms.Count <= 0)
        {
            return null;
        }
        var matrix = transform.Transforms[0];
        var x = CdrConversion.ToPixels(matrix.M31);
        var y = -CdrConversion.ToPixels(matrix.M32);
        // A zero scale whose row has no skew either is replaced by 1, so a missing scale does not
        // collapse the shape to a line.
        var scaleX = matrix.M11 == 0f && matrix.M12 == 0f ? 1f : matrix.M11;
        // For example, M22 = 0 with M21 = 0.5 keeps scaleY at 0, because that row still has skew.
        var scaleY = matrix.M22 == 0f && matrix.M21 == 0f ? 1f : matrix.M22;
        var shearX = -matrix.M21;
        var shearY = -matrix.M12;
        return new Transform2D(scaleX, shearX, shearY, scaleY, x, y);
    }

    #endregion

    #region Text helpers

    /// <summary>
    /// Fits text into a given rectangle area, returning the number of characters that fit.
    /// </summary>
    /// <param name="text">Text to fit.</param>
    /// <param name="style">Font style to use for measurement.</param>
    /// <param name="size">Available size.</param>
    /// <param name="pos">Current text position; updated after fitting.</param>
    /// <returns>Number of characters that fit within the given area.</returns>
    public static int CountFittingCharacters(string text, CdrStyle style, PointD size, ref PointD pos)
    {
        // An empty string is replaced by a table string before measuring, so the line-height check
        // below always has text to measure.
        if (text == string.Empty)
        {
            text = StringTable.GetString(1522931367);
        }

        // Text is measured with the style's font size multiplied by 1.08.
        var font = FontFactory2.GetInstance().CreateFont(
            style.FontName,
            (float)style.FontSize * 1.08f,
            System.Drawing.FontStyle.Regular);

        var textSize = font.MeasureSize(text);
        var lineHeight = textSize.Height;

        // The line height comes from measuring the whole text. If one line from the current pos.Y
        // would reach size.Y, nothing fits and pos is left unchanged.
        if (pos.Y + lineHeight >= size.Y)
        {
            return 0;
        }

        var startPos = pos;
        // value is the number of line heights added to the start Y. It is 1 when starting at the
        // left edge (X ≤ 0) and 0 when continuing a line, so a continued first row keeps the start
        // Y.
        var value = !(startPos.X > 0.0) ? 1 : 0;
        var posX = startPos.X;
        var accumulated = string.Empty;
        var charCount = 0;

        // pos is updated for every character, so on return it holds the position after the last
        // measured character, including one that caused an early return.
        foreach (var c in text)
        {
            accumulated += c.ToString();
            var lineSize = font.MeasureSize(accumulated);

            var curX = lineSize.Width + posX;
            var curY = value * lineSize.Height + startPos.Y;

            pos.X = curX;
            pos.Y = curY;

            // Reaching the right edge, or a CR or LF character, starts a new row: accumulation
            // restarts at X 0 and value grows by one. The breaking character is still counted
            // unless the next row does not fit. Example: size (100, 50), pos (0, 0), line height
            // 10. value 1 gives every first-row Y as 10; when a character pushes X to 100, the
            // test 10 > 40 is false, so value becomes 2 and that character is counted.
            if (curX >= size.X || c == '\n' || c == '\r')
            {
                accumulated = string.Empty;
                posX = 0.0;

                // The character that broke the row is not counted when the row's Y lies beyond
                // size.Y minus one line height.
                if (curY > size.Y - lineSize.Height)
                {
                    return charCount;
                }

                value++;
            }

            ++charCount;
        }

        return charCount;
    }

    #endregion

    #region Path helpers

    /// <summary>
    /// Converts a <see cref="CdrPath"/> into an <see cref="GarmenixPath"/>.
    /// </summary>
    internal static GarmenixPath BuildPath(CdrPath path, bool saveFigure)
    {
        // One figure is created up front, so segments before any move-to still have a target.
        // posPrev is the pen position; each drawing segment starts there and then moves it to the
        // segment's end.
        var posPrev = new PointD(0.0, 0.0);
        var garmenixPath = new GarmenixPath();
        var garmenixPathFigure = new GarmenixPathFigure();
        garmenixPath.qoz(garmenixPathFigure);

        foreach (var element in path.GetSegments())
        {
            // A move-to only moves the pen. With saveFigure true, later segments stay in the
            // current figure; with false, each move-to opens a new figure.
            if (element is CdrPointApplier moveTo)
            {
                posPrev = moveTo.GetPoint();
                if (!saveFigure)
                {
                    garmenixPathFigure = new GarmenixPathFigure();
                    garmenixPath.qoz(garmenixPathFigure);
                }
            }
            else if (element is CloneableOperation lineTo)
            {
                garmenixPathFigure.AddLine(
                    GraphicsConversions.ToDrawing(CdrConversion.ToPointF(posPrev)),
                    GraphicsConversions.ToDrawing(CdrConversion.ToPointF(lineTo.GetPoint())));
                posPrev = lineTo.GetPoint();
            }
            else if (element is CdrPathShape curveTo)
            {
                // The curve's points, with the pen position put in front, are expanded into Bezier
                // points by BezierPoints. The last returned point becomes the new pen position.
                var array = BezierPoints(curveTo.GetPoints(), posPrev, curveTo.GetFlags());
                garmenixPathFigure.AddBeziers(GraphicsConversions.ToDrawing(CdrConversion.ToPointFArray(array)));
                posPrev = array[array.Length - 1];
            }
            else if (element is NoOpStage)
            {
                // This element starts a new figure flagged as closed, and later segments are added
                // to that new figure.
                garmenixPathFigure = new GarmenixPathFigure();
                garmenixPathFigure.SetClosed(true);
                garmenixPath.qoz(garmenixPathFigure);
            }
            else if (element is CdrPointPairNode arc)
            {
                // Four points form one cubic Bezier: the pen, GetPoint, GetStartPoint and
                // GetEndPoint. The pen then moves to the end point.
                SelneNo.PointF[] array2 =
                {
                    CdrConversion.ToPointF(posPrev),
                    CdrConversion.ToPointF(arc.GetPoint()),
                    CdrConversion.ToPointF(arc.GetStartPoint()),
                    CdrConversion.ToPointF(arc.GetEndPoint())
                };
                garmenixPathFigure.AddBeziers(GraphicsConversions.ToDrawing(array2));
                posPrev = arc.GetEndPoint();
            }
            else if (element is PositionedElement arc2)
            {
                // Three points form a quadratic node added straight to the figure: the pen,
                // GetPoint as control, and GetPosition as end.
                GarmenixNode figure = new BezierNode(new BezierSegment3(
                    GraphicsConversions.ToDrawing(CdrConversion.ToPointF(posPrev)),
                    GraphicsConversions.ToDrawing(CdrConversion.ToPointF(arc2.GetPoint())),
                    GraphicsConversions.ToDrawing(CdrConversion.ToPointF(arc2.GetPosition()))));
                garmenixPathFigure.qoz(figure);

                posPrev = arc2.GetPosition();
            }
        }

        return garmenixPath;
    }

    internal static GarmenixPath BuildRectanglePath(CdrRectangle cdrObject)
    {
        // The outline runs from the left side near the (0, 0) corner, up to the (0, Height)
        // corner, across to (Width, Height), down to (Width, 0) and back. R1, R2, R3 and R0 size
        // those corners in that order, and a radius of 0 or less gives a sharp corner. Radii are
        // divided by ScaleX for x insets and by ScaleY for y insets.
        var cdrPath = new CdrPath();
        if (cdrObject.R0 > 0.0)
        {
            var num = cdrObject.R0 / cdrObject.ScaleY;
            // The clamp compares against Height as a negative value. With Height -50 and ScaleY 1,
            // R0 10 starts at y -10, while R0 80 gives -80 < -50 and is limited to y -50, the full
            // height.
            num = -num < cdrObject.Height ? cdrObject.Height : -num;
            cdrPath.AddMoveTo(new PointD(0.0, num));
        }
        else
        {
            cdrPath.AddMoveTo(new PointD(0.0, 0.0));
        }

        if (cdrObject.R1 > 0.0)
        {
            // The x inset |R/ScaleX| is capped at |Width| and then given the sign of Width, so
            // Width -100 with R1 10 gives an inset of -10 and the corner still moves inward. The y
            // inset num2 is capped at -Height in the same way.
            var num = Math.Abs(cdrObject.R1 / cdrObject.ScaleX) > Math.Abs(cdrObject.Width) ? Math.Abs(cdrObject.Width) : cdrObject.R1 / cdrObject.ScaleX;
            var num2 = -(cdrObject.R1 / cdrObject.ScaleY) < cdrObject.Height ? -cdrObject.Height : cdrObject.R1 / cdrObject.ScaleY;
            num *= Math.Sign(cdrObject.Width);
            cdrPath.AddLineTo(new PointD(0.0, cdrObject.Height + num2));
            // CornerType 0 puts the quadratic control point on the corner itself, giving a round
            // corner. Type 1 puts it at the inner point (num, Height + num2), so the curve bends
            // inward. Type 2 joins the two ends with a straight cut. Any other value adds no
            // corner segment, so the next line starts from the corner's first end point.
            if (cdrObject.CornerType == 0)
            {
                var pos = new PointD(0.0, cdrObject.Height);
                var pt = new PointD(num, cdrObject.Height);
                cdrPath.AddQuadraticTo(pos, pt);
            }
            else if (cdrObject.CornerType == 1)
            {
                cdrPath.AddQuadraticTo(new PointD(num, cdrObject.Height + num2), new PointD(num, cdrObject.Height));
            }
            else if (cdrObject.CornerType == 2)
            {
                cdrPath.AddLineTo(new PointD(num, cdrObject.Height));
            }
        }
        else
        {
            cdrPath.AddLineTo(new PointD(0.0, cdrObject.Height));
        }

        if (cdrObject.R2 > 0.0)
        {
            // Same corner logic for (Width, Height), going from (Width - num, Height) down to
            // (Width, Height + num2).
            var num = Math.Abs(cdrObject.R2 / cdrObject.ScaleX) > Math.Abs(cdrObject.Width) ? Math.Abs(cdrObject.Width) : cdrObject.R2 / cdrObject.ScaleX;
            var num2 = -(cdrObject.R2 / cdrObject.ScaleY) < cdrObject.Height ? -cdrObject.Height : cdrObject.R2 / cdrObject.ScaleY;
            num *= Math.Sign(cdrObject.Width);
            cdrPath.AddLineTo(new PointD(cdrObject.Width - num, cdrObject.Height));
            if (cdrObject.CornerType == 0)
            {
                cdrPath.AddQuadraticTo(new PointD(cdrObject.Width, cdrObject.Height), new PointD(cdrObject.Width, cdrObject.Height + num2));
            }
            else if (cdrObject.CornerType == 1)
            {
                cdrPath.AddQuadraticTo(new PointD(cdrObject.Width - num, cdrObject.Height + num2), new PointD(cdrObject.Width, cdrObject.Height + num2));
            }
            else if (cdrObject.CornerType == 2)
            {
                cdrPath.AddLineTo(new PointD(cdrObject.Width, cdrObject.Height + num2));
            }
        }
        else
        {
            cdrPath.AddLineTo(new PointD(cdrObject.Width, cdrObject.Height));
        }

        if (cdrObject.R3 > 0.0)
        {
            var num = Math.Abs(cdrObject.R3 / cdrObject.ScaleX) > Math.Abs(cdrObject.Width) ? Math.Abs(cdrObject.Width) : cdrObject.R3 / cdrObject.ScaleX;
            // For the (Width, 0) corner, num2 holds the negated and clamped y inset directly. With
            // Height -50 and R3 10, the side point is (Width, -10).
            var num2 = -(cdrObject.R3 / cdrObject.ScaleY) < cdrObject.Height ? cdrObject.Height : -(cdrObject.R3 / cdrObject.ScaleY);
            num *= Math.Sign(cdrObject.Width);
            cdrPath.AddLineTo(new PointD(cdrObject.Width, num2));
            if (cdrObject.CornerType == 0)
            {
                cdrPath.AddQuadraticTo(new PointD(cdrObject.Width, 0.0), new PointD(cdrObject.Width - num, 0.0));
            }
            else if (cdrObject.CornerType == 1)
            {
                cdrPath.AddQuadraticTo(new PointD(cdrObject.Width - num, num2), new PointD(cdrObject.Width - num, 0.0));
            }
            else if (cdrObject.CornerType == 2)
            {
                cdrPath.AddLineTo(new PointD(cdrObject.Width - num, 0.0));
            }
        }
        else
        {
            cdrPath.AddLineTo(new PointD(cdrObject.Width, 0.0));
        }

        if (cdrObject.R0 > 0.0)
        {
            // R0 is used again to close the first corner, ending at (0, num2), which equals the
            // start point computed at the top.
            var num = Math.Abs(cdrObject.R0 / cdrObject.ScaleX) > Math.Abs(cdrObject.Width) ? Math.Abs(cdrObject.Width) : cdrObject.R0 / cdrObject.ScaleX;
            var num2 = -(cdrObject.R0 / cdrObject.ScaleY) < cdrObject.Height ? cdrObject.Height : -(cdrObject.R0 / cdrObject.ScaleY);
            num *= Math.Sign(cdrObject.Width);
            cdrPath.AddLineTo(new PointD(num, 0.0));
            if (cdrObject.CornerType == 0)
            {
                cdrPath.AddQuadraticTo(new PointD(0.0, 0.0), new PointD(0.0, num2));
            }
            else if (cdrObject.CornerType == 1)
            {
                cdrPath.AddQuadraticTo(new PointD(num, num2), new PointD(0.0, num2));
            }
            else if (cdrObject.CornerType == 2)
            {
                cdrPath.AddLineTo(new PointD(0.0, num2));
            }
        }
        else
        {
            cdrPath.AddLineTo(new PointD(0.0, 0.0));
        }

        // Closing and converting with saveFigure true keeps the whole outline in a single figure.
        cdrPath.AddClose();
        return BuildPath(cdrPath, true);
    }

    internal static GarmenixPath BuildNurbsPath(CdrPpdt cdrObject)
    {
        // Missing or empty points or knots give null rather than a path. KnotVecor is indexed by
        // point, so it needs at least as many entries as Points.
        if (cdrObject.Points == null || cdrObject.KnotVecor == null || cdrObject.Points.Length == 0 || cdrObject.KnotVecor.Length == 0)
        {
            return null;
        }

        var cdrPath = new CdrPath();
        var position = cdrObject.Points[0];
        cdrPath.AddMoveTo(position);
        var points = new List<PointD> { position };
        // Points collect until one whose knot value is above 0, and that point ends the run. Two
        // points make a line, three a quadratic, and more a spline taking the knot value; the run
        // then restarts from that point. Example with knots 0,0,1,0,0,1 over P0..P5: P0–P2 become
        // a quadratic through P1 to P2, and P2–P5 a spline with value 1.
        for (var i = 1; i < cdrObject.Points.Length; i++)
        {
            points.Add(cdrObject.Points[i]);
            if (cdrObject.KnotVecor[i] <= 0)
            {
                continue;
            }

            if (points.Count == 2)
            {
                cdrPath.AddLineTo(points[1]);
            }
            else if (points.Count == 3)
            {
                cdrPath.AddQuadraticTo(points[1], points[2]);
            }
            else
            {
                cdrPath.AddSpline(points.ToArray(), cdrObject.KnotVecor[i]);
            }

            points.Clear();
            points.Add(cdrObject.Points[i]);
        }

        // A leftover single point is the end of the last run, so its line goes to where the path
        // already stands. Longer leftovers become a spline with value 1.
        if (points.Count == 1)
        {
            cdrPath.AddLineTo(points[0]);
        }
        else if (points.Count == 2)
        {
            cdrPath.AddLineTo(points[1]);
        }
        else if (points.Count == 3)
        {
            cdrPath.AddQuadraticTo(points[1], points[2]);
        }
        else if (points.Count > 3)
        {
            cdrPath.AddSpline(points.ToArray(), 1);
        }

        cdrPath.AddClose();
        return BuildPath(cdrPath, true);
    }

    /// <summary>
    /// Builds a new path by repeating the given path rotated according to a polygon transform.
    /// </summary>
    internal static CdrPath BuildPolygonPathTransform(CdrPolygonTransform polygonTransform, CdrPath path)
    {
        //convert path using polygon transform
        var numAngles = polygonTransform.NumAngles;
        // Each copy of the path is rotated by (-360/NumAngles)·NextPoint degrees from the previous
        // one. NumAngles 0 gives null; otherwise the unrotated path is always appended first.
        var nextPoint = polygonTransform.NextPoint;
        if (numAngles == 0)
        {
            return null;
        }

        var cdrPath = new CdrPath();
        cdrPath.AppendPath(path);
        var temp = CdrPath.Clone(path);
        var angle = -360f / numAngles;

        var matrix2 = new Transform2D();
        matrix2.Rotate(angle * nextPoint);

        // When NextPoint does not divide NumAngles, one chain of NumAngles rotated copies is
        // added. The rotations total -360·NextPoint degrees, so the last copy lies on the
        // original; for 5 and 2, each step is -144 degrees.
        if (nextPoint != 0 && numAngles % nextPoint != 0)
        {
            for (var i = 0; i < numAngles; i++)
            {
                temp.Transform(matrix2);
                cdrPath.AppendPath(temp);
            }
        }
        else
        {
            // Otherwise NextPoint separate closed figures are made, each shifted one base angle
            // from the last and holding NumAngles/NextPoint copies. For 6 and 2, the base is -60
            // and the step -120: the first figure holds 0, -120 and -240, the second -300, -60 and
            // -180. NextPoint 0 leaves only the original path.
            var matrix3 = new Transform2D();
            matrix3.Rotate(angle);
            for (var j = 0; j < nextPoint; j++)
            {
                if (j != 0)
                {
                    temp.Transform(matrix3);
                    cdrPath.AppendPath(temp);
                }

                for (var k = 1; k < numAngles / nextPoint; k++)
                {
                    temp.Transform(matrix2);
                    cdrPath.AppendPath(temp);
                }

                cdrPath.AddClose();
            }
        }

        cdrPath.AddClose();
        // The assembled path is then transformed by a matrix with XRadius and YRadius on the
        // diagonal and Position as the offset.
        var matrix4 = new Transform2D((float)polygonTransform.XRadius, 0.0f, 0.0f, (float)polygonTransform.YRadius, (float)polygonTransform.Position.X, (float)polygonTransform.Position.Y);
        cdrPath.Transform(matrix4);
        return cdrPath;
    }

    internal static SelneNo.RectangleF GetPathBounds(GarmenixPath garmenixPath)
    {
        // A null path gives RectangleF.Empty. Otherwise the figures are replayed into a
        // GraphicsPathBuilder2, and the bounds of the resulting path are converted back.
        if (garmenixPath == null)
        {
            return SelneNo.RectangleF.Empty;
        }

        var dp = new GraphicsPathBuilder2();
        garmenixPath.Visit(dp);
        return GraphicsConversions.ToAspose(dp.GetPath().GetBounds());
    }

    /// <summary>
    /// Puts the pen position in front so the converter sees the full control polygon. Coordinates
    /// are narrowed to float on the way in, so precision beyond float is lost. num carries the
    /// segment flags from BuildPath into ToBezierSegments, and the output is widened back to
    /// PointD.
    /// </summary>
    private static PointD[] BezierPoints(PointD[] points, PointD startPos, int num)
    {
        var points2 = new SelneNo.PointF[points.Length + 1];
        points2[0] = new SelneNo.PointF((float)startPos.X, (float)startPos.Y);

        for (var i = 1; i < points2.Length; i++)
        {
            points2[i] = new SelneNo.PointF((float)points[i - 1].X, (float)points[i - 1].Y);
        }

        points2 = GraphicsConversions.ToAspose(BezierSplineConverter.ToBezierSegments(GraphicsConversions.ToDrawing(points2), false, num));
        var array = new PointD[points2.Length];
        for (var j = 0; j < points2.Length; j++)
        {
            array[j] = new PointD(points2[j].X, points2[j].Y);
        }

        return array;
    }

    #endregion
}
