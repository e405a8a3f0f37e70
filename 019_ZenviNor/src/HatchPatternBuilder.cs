/*
 * Turns a CAD hatch pattern line into drawable line geometry clipped to a boundary. A caller first
 * fills in the state through the setters (pattern data, boundary points, transform, base points,
 * dash index, angle, quality flags, cancellation token). It then calls BuildDashedLines and reads
 * the result through GetHatchFill. Patterns with no dash lengths go through CreateSolidLines,
 * which steps horizontal scan lines across the boundary after rotating it. Dashed patterns go
 * through CreateDashedFill, which scans one or both sides of the base line through
 * GetLinesAndDrawPath, AddSegments and CreateSegmentNodes, ending in CreateDashedPath or
 * PathAccumulation. ExtractColors is a separate static helper that reads two colors from a hatch.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class HatchPatternBuilder
{
    /// <summary>
    /// Result of the last successful BuildDashedLines call; it is assigned only there, so a failed
    /// or skipped build leaves the previous value in place.
    /// </summary>
    private ShapeGroup _hatchFill;
    private CadHatchPatternData _patternData;
    private TransformEntry _document;
    private Matrix4 _transform;
    private List<Vector3D2> _points;
    /// <summary>
    /// Quality passed to every point transform when line endpoints are mapped to output space.
    /// </summary>
    private RasterizationQualityValue _quality;
    private CancellationToken _cancellation;
    /// <summary>
    /// When true, each scan returns as soon as the group or result list holds any node, giving at
    /// most the first hit instead of the full fill.
    /// </summary>
    private bool _stopOnFirst;
    /// <summary>
    /// Base points keyed by dash index; BuildDashedLines stores the pattern's LineBasePoint here
    /// only when the key is missing, so later builds for the same index reuse the first stored
    /// point.
    /// </summary>
    private Dictionary<int, Cad2DPoint> _basePoints;
    private int _dashIndex;
    /// <summary>
    /// Hatch angle in degrees; BuildDashedLines normalizes a copy of it and never writes it back.
    /// </summary>
    private double _angle;
    /// <summary>
    /// Together with _highQuality, decides whether the dashed iteration budget is cut to a third.
    /// </summary>
    private RasterizationQualityValue _rasterQuality;
    private bool _highQuality;
    private Vector3D2 _startPoint;
    /// <summary>
    /// Passed to CreateDashedFill as its isClosed argument, which selects the single dash-patterned
    /// path output.
    /// </summary>
    private bool _reversed;
    /// <summary>
    /// CreateSegmentNodes compares this with FillMode.Solid to choose between one dash-patterned
    /// path and separate line pieces.
    /// </summary>
    private FillMode _hatchStyle;

    internal ShapeGroup GetHatchFill()
    {
        return _hatchFill;
    }

    private void SetHatchFill(ShapeGroup value)
    {
        _hatchFill = value;
    }

    internal CadHatchPatternData GetPatternData()
    {
        return _patternData;
    }

    internal void SetPatternData(CadHatchPatternData value)
    {
        _patternData = value;
    }

    internal TransformEntry GetDocument()
    {
        return _document;
    }

    internal void SetDocument(TransformEntry value)
    {
        _document = value;
    }

    internal Matrix4 GetTransform()
    {
        return _transform;
    }

    internal void SetTransform(Matrix4 value)
    {
        _transform = value;
    }

    internal List<Vector3D2> GetPoints()
    {
        return _points;
    }

    internal void SetPoints(List<Vector3D2> value)
    {
        _points = value;
    }

    internal RasterizationQualityValue GetQuality()
    {
        return _quality;
    }

    internal void SetQuality(RasterizationQualityValue value)
    {
        _quality = value;
    }

    internal CancellationToken GetCancellation()
    {
        return _cancellation;
    }

    internal void SetCancellation(CancellationToken value)
    {
        _cancellation = value;
    }

    internal bool GetStopOnFirst()
    {
        return _stopOnFirst;
    }

    internal void SetStopOnFirst(bool value)
    {
        _stopOnFirst = value;
    }

    internal Dictionary<int, Cad2DPoint> GetBasePoints()
    {
        return _basePoints;
    }

    internal void SetBasePoints(Dictionary<int, Cad2DPoint> value)
    {
        _basePoints = value;
    }

    internal int GetDashIndex()
    {
        return _dashIndex;
    }

    internal void SetDashIndex(int value)
    {
        _dashIndex = value;
    }

    internal double GetAngle()
    {
        return _angle;
    }

    internal void SetAngle(double value)
    {
        _angle = value;
    }

    internal RasterizationQualityValue GetRasterQuality()
    {
        return _rasterQuality;
    }

    internal void SetRasterQuality(RasterizationQualityValue value)
    {
        _rasterQuality = value;
    }

    internal bool IsHighQuality()
    {
        return _highQuality;
    }

    internal void SetHighQuality(bool value)
    {
        _highQuality = value;
    }

    internal Vector3D2 GetStartPoint()
    {
        return _startPoint;
    }

    internal void SetStartPoint(Vector3D2 value)
    {
        _startPoint = value;
    }

    internal bool IsReversed()
    {
        return _reversed;
    }

    internal void SetReversed(bool value)
    {
        _reversed = value;
    }

    internal FillMode GetHatchStyle()
    {
        return _hatchStyle;
    }

    internal void SetHatchStyle(FillMode value)
    {
        _hatchStyle = value;
    }

    internal void BuildDashedLines()
    {
        try
        {
            // A missing pattern returns at once and leaves the hatch fill unchanged.
            if (GetPatternData() == null)
            {
                return;
            }

            CadHatchPatternData lineData = GetPatternData();

            // An empty dash list means a continuous line pattern, which is built by scan lines
            // without dashing.
            if (lineData.DashLengths.Count == 0)
            {
                this.SetHatchFill(this.CreateSolidLines(
                    GetDocument(),
                    lineData,
                    GetTransform(),
                    GetPoints(),
                    GetStopOnFirst()));
                return;
            }

            if (!GetBasePoints().ContainsKey(GetDashIndex()))
            {
                GetBasePoints().Add(GetDashIndex(), lineData.LineBasePoint);
            }

            // One period of the dash pattern, as the sum of absolute lengths; for example [0.5,
            // -0.25] gives 0.75.
            double sum = 0;
            for (int i = 0; i < lineData.DashLengths.Count; i++)
            {
                sum += Math.Abs(lineData.DashLengths[i]);
            }

            var basePoint = new Vector3D2(GetBasePoints()[GetDashIndex()].X, GetBasePoints()[GetDashIndex()].Y);
            var rotatedBase = new Vector3D2(GetBasePoints()[GetDashIndex()].X, GetBasePoints()[GetDashIndex()].Y);
            double baseY = GetBasePoints()[GetDashIndex()].Y;

            // Negative angles wrap into 0..360, and angles strictly between 90 and 270 get 180
            // added: -45 becomes 315, 120 becomes 300, 200 becomes 380 (there is no further
            // reduction).
            double angle = GetAngle();
            if (angle < 0)
            {
                angle += 360;
            }

            if (angle > 90 && angle < 270)
            {
                angle += 180;
            }

            // The pattern's own line angle is taken out so the offset vector is expressed in the
            // frame of the scan lines; its Y component is then the spacing between parallel lines.
            double relativeAngle = angle - lineData.LineAngle;
            var lineOffset = PointQuantizer2.Rotate(new Vector3D2(lineData.LineOffset.X, lineData.LineOffset.Y), relativeAngle, new Vector3D2(0, 0), true);

            Vector3D2 minLinePoint, maxLinePoint;
            // Projects the boundary in that rotated frame to get its min and max corners, and
            // extent is the largest side of the triangle formed with the base point, used as the
            // distance the lines must cover.
            HatchEntityConverter2.ProjectLoop(GetPoints(), relativeAngle, basePoint, false, out minLinePoint, out maxLinePoint);
            double extent = HatchEntityConverter2.MaxTriangleSide(basePoint, minLinePoint, maxLinePoint);

            rotatedBase = PointQuantizer2.Rotate(rotatedBase, relativeAngle, basePoint, true);
            var center = new Vector3D2(rotatedBase.GetX(), rotatedBase.GetY());
            // A horizontal line at the base Y spanning the projected X range is rotated about the
            // rotated base point, then translated so its start sits exactly on that point.
            var lineStart = new Vector3D2(minLinePoint.GetX(), baseY);
            var lineEnd = new Vector3D2(maxLinePoint.GetX(), baseY);
            lineStart = PointQuantizer2.Rotate(lineStart, angle, center, true);
            lineEnd = PointQuantizer2.Rotate(lineEnd, angle, center, true);

            double shiftX = center.GetX() - lineStart.GetX();
            double shiftY = center.GetY() - lineStart.GetY();
            lineStart.SetX(lineStart.GetX() + shiftX);
            lineStart.SetY(lineStart.GetY() + shiftY);
            lineEnd.SetX(lineEnd.GetX() + shiftX);
            lineEnd.SetY(lineEnd.GetY() + shiftY);

            // The spacing magnitude is floored at 0.0001 with its sign kept, so -0.00002 becomes
            // -0.0001 and the divisions below do not blow up.
            var offset = lineOffset.GetY();
            bool isNegative = offset < 0;
            offset = Math.Max(Math.Abs(offset), Math.Abs(0.0001f));
            if (isNegative)
            {
                offset = -offset;
            }

            // At these exact angle combinations the raw pattern offset component replaces the
            // rotated spacing.
            if (Math.Abs(angle - 90 + lineData.LineAngle) < 0.0001f)
            {
                offset = lineData.LineOffset.Y;
            }

            if (Math.Abs(angle - 270 + lineData.LineAngle) < 0.0001f)
            {
                offset = lineData.LineOffset.X;
            }

            int countOfStrings = 0;
            // The line count is extent over the measured perpendicular step, rounded and capped at
            // 500000; for example extent 10 and step 0.3 give 10/0.3 + 0.5 = 33.8, so 33 lines. A
            // near-zero spacing uses a fixed 20000 instead.
            if (Math.Abs(offset) > 0.00001)
            {
                double distance = HatchEntityConverter2.PointLineDistance(
                    lineStart,
                    lineEnd,
                    new Vector3D2(lineEnd.GetX() + lineOffset.GetX(), lineEnd.GetY() + lineOffset.GetY()));
                if (distance > 0)
                {
                    countOfStrings = (int)Math.Min(extent / distance + 0.5, 500000);
                }
            }
            else
            {
                countOfStrings = 20000;
            }

            // The iteration budget adds the line count to at least 100 pattern periods; with
            // extent 10, period 0.75 and 33 lines it is max(100, 13.3) + 33 + 0.5, truncated to
            // 133.
            int iterationCount = (int)(Math.Max(100, extent / sum) + countOfStrings + 0.5);

            // Medium quality without the high-quality flag uses a third of the budget, so 133
            // becomes 44.
            if (GetRasterQuality() == RasterizationQualityValue.Medium && !IsHighQuality())
            {
                iterationCount /= 3;
            }

            // The base point stored for the current dash index is the one the dashed fill is
            // anchored to.
            this.SetHatchFill(this.CreateDashedFill(
                angle,
                GetDocument(),
                lineData,
                GetStartPoint(),
                iterationCount,
                GetTransform(),
                GetPoints(),
                IsReversed(),
                GetStopOnFirst(),
                GetBasePoints()[GetDashIndex()]));
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.ToString());
        }
    }

    /// <summary>
    /// Rotates the boundary by minus the line angle so the pattern lines become horizontal, and
    /// steps Y values at the pattern spacing between the projected min and max. At each Y it
    /// intersects the boundary, then maps the crossing pairs back with pathMatrix and inverseMatrix
    /// into line nodes.
    /// </summary>
    private ShapeGroup CreateSolidLines(TransformEntry document, CadHatchPatternData lineData, Matrix4 inverseMatrix, List<Vector3D2> points, bool stopOnFirst)
    {
        var basePoint = new Vector3D2(lineData.LineBasePoint.X, lineData.LineBasePoint.Y);
        var group = new ShapeGroup(DashPatternHelper.CreatePenForLine(document));

        // Rotates by the positive line angle about the base point, undoing the projection below
        // when output points are built.
        var pathMatrix = new Transform2();
        pathMatrix.RotateAt(lineData.LineAngle, basePoint);

        Vector3D2 minLinePoint, maxLinePoint;
        var boundaryPath = HatchEntityConverter2.ProjectLoop(
            points,
            -lineData.LineAngle,
            basePoint,
            true,
            out minLinePoint,
            out maxLinePoint);

        // The spacing is the Y of the offset rotated into the horizontal frame, floored at 0.0001
        // with its sign kept.
        var offset = PointQuantizer2.Rotate(new Vector3D2(lineData.LineOffset.X, lineData.LineOffset.Y), -lineData.LineAngle, new Vector3D2(0, 0), true).GetY();
        bool isNegative = offset < 0;
        offset = Math.Max(Math.Abs(offset), Math.Abs(0.0001f));
        if (isNegative)
        {
            offset = -offset;
        }

        // At exactly 90 or 270 degrees the X component of the raw offset is used instead, negated
        // for 90.
        if (System.Math.Abs(lineData.LineAngle - 90) < 0.0000001f)
        {
            offset = -lineData.LineOffset.X;
        }

        if (System.Math.Abs(lineData.LineAngle - 270) < 0.0000001f)
        {
            offset = lineData.LineOffset.X;
        }

        // The number of lines is capped at 20000 by widening the spacing; a height of 100 with
        // spacing 0.001 gives 100000 lines, so the spacing is multiplied by 5 to 0.005.
        double countOfStrings = Math.Abs(maxLinePoint.GetY() - minLinePoint.GetY()) / Math.Abs(offset);

        if (countOfStrings > 20000)
        {
            double coef = countOfStrings / 20000;
            offset *= coef;
        }

        // Three cases depend on where the base point lies relative to the projected Y range: below
        // it, above it, or inside it. In each case the lines stay aligned to multiples of the
        // spacing from the base point.
        bool shiftWasMade = false;
        if (basePoint.GetY() <= minLinePoint.GetY())
        {
            // The first line is the next multiple above min counted from the base; with base 0,
            // min 2.3 and spacing 1 the count is 2.3, fraction 0.3, so firstPoint = 2.3 + 1 * 0.7
            // = 3.0.
            double countOfStrAboveBase = (minLinePoint.GetY() - basePoint.GetY()) / offset;
            double firstPoint = minLinePoint.GetY() + offset * (1 - (countOfStrAboveBase - (long)countOfStrAboveBase));
            double maxDelta = Math.Abs(maxLinePoint.GetY() - firstPoint);
            for (double i = firstPoint; i < maxLinePoint.GetY() - 0.00001; i += offset)
            {
                // If a step has moved farther from max than the first line was, the spacing points
                // the wrong way, so its sign is flipped once to head back toward max.
                if (Math.Abs(maxLinePoint.GetY() - i) > maxDelta && !shiftWasMade)
                {
                    offset *= -1;
                    shiftWasMade = true;
                }

                // The 0.00001 margin in the loop bound keeps a line lying on the top edge from
                // being scanned.
                var segmentsFigures = HatchEntityConverter2.FindHorizontalCrossings(
                    boundaryPath,
                    i,
                    minLinePoint.GetX(),
                    maxLinePoint.GetX(),
                    GetCancellation());
                group.AddChildren(this.PathAccumulation(pathMatrix, inverseMatrix, segmentsFigures));
                if (stopOnFirst && group.ChildCount() > 0)
                {
                    return group;
                }
            }
        }

        // Mirror of the case above: the base point is above the range, lines start at the nearest
        // aligned Y below max and step downward, flipping the sign once if they drift away from
        // min.
        if (basePoint.GetY() >= maxLinePoint.GetY())
        {
            double countOfStrUnderBase = (basePoint.GetY() - maxLinePoint.GetY()) / offset;
            double firstPoint = maxLinePoint.GetY() - offset * (1 - (countOfStrUnderBase - (long)countOfStrUnderBase));
            double maxDelta = Math.Abs(minLinePoint.GetY() - firstPoint);
            for (double i = firstPoint; i > minLinePoint.GetY() + 0.00001; i -= offset)
            {
                if (Math.Abs(minLinePoint.GetY() - i) > maxDelta && !shiftWasMade)
                {
                    offset *= -1;
                    shiftWasMade = true;
                }

                var segmentsFigures = HatchEntityConverter2.FindHorizontalCrossings(
                    boundaryPath,
                    i,
                    minLinePoint.GetX(),
                    maxLinePoint.GetX(),
                    GetCancellation());
                group.AddChildren(this.PathAccumulation(pathMatrix, inverseMatrix, segmentsFigures));
                if (stopOnFirst && group.ChildCount() > 0)
                {
                    return group;
                }
            }
        }

        // With the base point inside the range, the spacing is made positive and two passes run,
        // upward from the base Y and downward from one step below it, so the base line is drawn
        // exactly once.
        if (basePoint.GetY() > minLinePoint.GetY() && basePoint.GetY() < maxLinePoint.GetY())
        {
            offset = Math.Abs(offset);
            for (double i = basePoint.GetY(); i < maxLinePoint.GetY() - 0.00001; i += offset)
            {
                var segmentsFigures = HatchEntityConverter2.FindHorizontalCrossings(
                    boundaryPath,
                    i,
                    minLinePoint.GetX(),
                    maxLinePoint.GetX(),
                    GetCancellation());
                group.AddChildren(this.PathAccumulation(pathMatrix, inverseMatrix, segmentsFigures));
                if (stopOnFirst && group.ChildCount() > 0)
                {
                    return group;
                }
            }

            for (double i = basePoint.GetY() - offset; i > minLinePoint.GetY() + 0.00001; i -= offset)
            {
                var segmentsFigures = HatchEntityConverter2.FindHorizontalCrossings(
                    boundaryPath,
                    i,
                    minLinePoint.GetX(),
                    maxLinePoint.GetX(),
                    GetCancellation());
                group.AddChildren(this.PathAccumulation(pathMatrix, inverseMatrix, segmentsFigures));
                if (stopOnFirst && group.ChildCount() > 0)
                {
                    return group;
                }
            }
        }

        return group;
    }

    /// <summary>
    /// Crossings come in entering/leaving pairs along one scan line, and each pair becomes its own
    /// path with a single line. A trailing unpaired crossing is ignored, and cancellation is
    /// checked after every pair.
    /// </summary>
    private NodeBase5[] PathAccumulation(Transform2 pathMatrix, Matrix4 inverseMatrix, List<Vector3D2> segmentsFigures)
    {
        var paths = new List<NodeBase5>();
        for (int figr = 0; figr < segmentsFigures.Count - 1; figr += 2)
        {
            var path = new PathGeometry3();
            paths.Add(path);
            var p1 = HatchEntityConverter2.TransformPoint(
                segmentsFigures[figr],
                pathMatrix,
                inverseMatrix,
                GetQuality());
            var p2 = HatchEntityConverter2.TransformPoint(
                segmentsFigures[figr + 1],
                pathMatrix,
                inverseMatrix,
                GetQuality());
            path.AddLine(p1, p2);

            GetCancellation().ThrowIfCancellationRequested();
        }

        return paths.ToArray();
    }

    /// <summary>
    /// Rasterizes one string of pattern.
    /// </summary>
    internal ShapeGroup CreateDashedFill(double angle, TransformEntry document, CadHatchPatternData pattern, Vector3D2 startPoint, double iterations, Matrix4 inverseMatrix, List<Vector3D2> boundaryPath, bool isClosed, bool stopOnFirst, Cad2DPoint linePoint)
    {
        // The pattern has at least one dash length, because BuildDashedLines calls this method
        // only for a non-empty dash list.
        double ap;
        double[] patternArray;
        double olAngle = angle - pattern.LineAngle;

        // The working dash array has at least two slots, so a single dash [0.5] becomes [0.5, 0]
        // and index 1 is always readable later.
        patternArray = new double[Math.Max(2, pattern.DashLengths.Count)];
        double absSumm = 0;
        double usedForRemainingOffset = 0;
        int idx = 0;

        // A pattern that starts with a gap has that gap moved to the end and remembered as the
        // leading offset; [-0.25, 0.5] becomes [0.5, 0.25] with offset 0.25 and period 0.75.
        if (pattern.DashLengths[0] < 0)
        {
            usedForRemainingOffset = -pattern.DashLengths[0];
            idx = 1;
            patternArray[pattern.DashLengths.Count - 1] = usedForRemainingOffset;
            absSumm = usedForRemainingOffset;
        }

        for (int i = 0; i < pattern.DashLengths.Count - idx; i++)
        {
            patternArray[i] = Math.Abs(pattern.DashLengths[i + idx]);
            absSumm += patternArray[i];
        }

        if (pattern.DashLengths[0] < 0)
        {
            // For a DashLengthCount of 3 or 5, the last two entries are merged and the array
            // shrinks by one; [-0.1, 0.5, -0.2] first becomes [0.5, 0.2, 0.1] and then [0.5, 0.3].
            if (pattern.DashLengthCount == 3 || pattern.DashLengthCount == 5)
            {
                patternArray[pattern.DashLengthCount - 2] += patternArray[pattern.DashLengthCount - 1];
                Array.Resize(ref patternArray, pattern.DashLengthCount - 1);
            }
        }

        // The offset vector is rotated into the scan frame; its Y, floored at 0.0001 with the sign
        // kept, is the step between successive lines.
        var offsetPoint = PointQuantizer2.Rotate(new Vector3D2(pattern.LineOffset.X, pattern.LineOffset.Y), olAngle, new Vector3D2(0, 0), true);

        ap = offsetPoint.GetY();
        bool isNegative = ap < 0;
        ap = Math.Max(Math.Abs(ap), Math.Abs(0.0001f));
        if (isNegative)
        {
            ap = -ap;
        }

        // When the frame angle is exactly -90 or -270, the unfloored rotated Y or the rotated X is
        // used as the step.
        if (Math.Abs(olAngle + 90) < 0.0001f)
        {
            ap = offsetPoint.GetY();
        }

        if (Math.Abs(olAngle + 270) < 0.0001f)
        {
            ap = offsetPoint.GetX();
        }

        var basePoint = new Vector3D2(linePoint.X, linePoint.Y);
        if (patternArray.Length != 0)
        {
            basePoint = PointQuantizer2.Rotate(basePoint, olAngle, startPoint, true);
        }

        var baseP = new Vector3D2(basePoint.GetX(), basePoint.GetY());
        ShapeGroup retPath;

        // The spacing is the iteration count times the pattern period; 133 iterations of a 0.75
        // period give 99.75, and GetLinesAndDrawPath pushes both ends of every line out by that
        // distance.
        var strSize = (int)iterations;
        var offset = iterations * absSumm;

        retPath = new ShapeGroup(DashPatternHelper.CreatePenForLine(document));
        var lineMatrix = new Transform2();
        // Rotates back by the frame angle about the start point so projected dash points return to
        // drawing space.
        lineMatrix.RotateAt(-olAngle, startPoint);

        Vector3D2 minPoint, maxPoint;
        var boundaryPathPoints = HatchEntityConverter2.ProjectLoop(
            boundaryPath,
            olAngle,
            startPoint,
            true,
            out minPoint,
            out maxPoint);

        // One parameter object carries the projected boundary, the line origin, the step and the
        // dash data through the scan, and the scan advances its OriginY in place.
        var calculationAttribute = new HatchEntityConverter2.ScanParameters();
        calculationAttribute.SetContext(document);
        calculationAttribute.SetPoints(boundaryPathPoints);
        calculationAttribute.SetAngle(angle);
        calculationAttribute.SetOriginX(minPoint.GetX());
        calculationAttribute.SetOriginY(linePoint.Y);
        calculationAttribute.SetMaxX(maxPoint.GetX());
        calculationAttribute.SetOrigin(baseP);
        calculationAttribute.SetSpacing(offset);
        calculationAttribute.SetDashLengths(patternArray);
        calculationAttribute.SetOffset(usedForRemainingOffset);
        calculationAttribute.SetTransform(lineMatrix);
        calculationAttribute.SetProjection(inverseMatrix);
        calculationAttribute.SetStep(offsetPoint);
        calculationAttribute.SetStepLength(ap);
        calculationAttribute.SetIterations(strSize);
        calculationAttribute.SetDirection(1);
        calculationAttribute.SetIsClosed(isClosed);

        bool shiftWasMade;
        retPath.AddChildren(this.GetLinesAndDrawPath(calculationAttribute, stopOnFirst, out shiftWasMade));

        // A second pass runs only when the first asks for it: it starts one step behind the base
        // point and walks in direction -1 to cover the opposite side of the base line.
        if (shiftWasMade)
        {
            baseP = new Vector3D2(basePoint.GetX() - offsetPoint.GetX(), basePoint.GetY() - offsetPoint.GetY());
            calculationAttribute.SetOriginY(calculationAttribute.GetOriginY() - ap);
            calculationAttribute.SetOrigin(baseP);
            calculationAttribute.SetDirection(-1);

            retPath.AddChildren(this.GetLinesAndDrawPath(calculationAttribute, stopOnFirst, out shiftWasMade));
        }

        return retPath;
    }

    /// <summary>
    /// Builds one line per iteration through the moving origin, intersects it with the boundary and
    /// turns the crossings into dash nodes. It stops when the lines leave the boundary, and reports
    /// through shiftWasMade whether the opposite direction still needs scanning.
    /// </summary>
    private NodeBase5[] GetLinesAndDrawPath(HatchEntityConverter2.ScanParameters attribute, bool stopOnFirst, out bool shiftWasMade)
    {
        Vector3D2 lineEnd, lineStart;
        int iteration;
        double originX, originY;
        var resultList = new List<NodeBase5>();
        double distance;
        bool hadCrossings = false;

        double radians = GeometryMath.DegreesToRadians(attribute.GetAngle());
        double sin = Math.Sin(radians);
        double cos = Math.Cos(radians);

        int scaleFactor = HatchEntityConverter2.GetScaleFactor(attribute.GetAngle());
        double patternLength = HatchEntityConverter2.SumValues(attribute.GetDashLengths());

        double sumX = 0;
        double sumY = 0;
        // Splits the boundary into X and Y arrays while summing them, so the vertex centroid can
        // be computed without a second pass.
        KeyValuePair<double[], double[]> coordinates = HatchEntityConverter2.SplitCoordinates(
            attribute.GetPoints(),
            new PairCallback<double, double>((x, y) =>
            {
                sumX += x;
                sumY += y;
            }));
        double[] xs = coordinates.Key;
        double[] ys = coordinates.Value;
        double centerX = sumX / xs.Length;
        double centerY = sumY / ys.Length;

        originX = attribute.GetOrigin().GetX();
        originY = attribute.GetOrigin().GetY();
        double firstDistance = 0;
        int direction = attribute.GetDirection();
        int firstContinuedIteration = int.MaxValue;

        for (iteration = 0; iteration < attribute.GetIterations(); iteration++)
        {
            // Both ends of the boundary's X range at OriginY are rotated about the origin, then
            // translated so the line starts at the origin, and both ends are pushed outward by the
            // spacing, the far end scaled by the angle's factor.
            lineStart = PointQuantizer2.Rotate(attribute.GetOriginX(), attribute.GetOriginY(), sin, cos, originX, originY);
            lineEnd = PointQuantizer2.Rotate(attribute.GetMaxX(), attribute.GetOriginY(), sin, cos, originX, originY);
            lineEnd.SetX(lineEnd.GetX() + (originX - lineStart.GetX()));
            lineEnd.SetY(lineEnd.GetY() + (originY - lineStart.GetY()));
            lineStart = HatchEntityConverter2.OffsetPoint(originX, originY, lineEnd.GetX(), lineEnd.GetY(), -attribute.GetSpacing());
            lineEnd = HatchEntityConverter2.OffsetPoint(lineEnd.GetX(), lineEnd.GetY(), lineStart.GetX(), lineStart.GetY(), -attribute.GetSpacing() * scaleFactor);

            // The signed centroid distance of the first line is compared with that of the second.
            // If the second is farther on the same side and nothing was crossed yet, stepping
            // leads away from the boundary, so the scan returns at once and asks for the reverse
            // pass.
            if (iteration == 0)
            {
                distance = GeometryMath.SignedDistanceToLine(centerX, centerY, lineStart.GetX(), lineStart.GetY(), lineEnd.GetX(), lineEnd.GetY());
                firstDistance = distance;
            }
            else if (iteration == 1)
            {
                distance = GeometryMath.SignedDistanceToLine(centerX, centerY, lineStart.GetX(), lineStart.GetY(), lineEnd.GetX(), lineEnd.GetY());
                if (Math.Abs(distance) > Math.Abs(firstDistance) && !hadCrossings && Math.Sign(distance) == Math.Sign(firstDistance))
                {
                    shiftWasMade = true;
                    return resultList.ToArray();
                }
            }

            var segmentsFigures = HatchEntityConverter2.IntersectSegments(xs, ys, lineStart.GetX(), lineStart.GetY(), lineEnd.GetX(), lineEnd.GetY(), GetCancellation());
            // Once an earlier line has crossed the boundary, the first line without crossings ends
            // the scan because the lines have passed out of the boundary.
            if (hadCrossings)
            {
                firstContinuedIteration = Math.Min(firstContinuedIteration, iteration);
                if (segmentsFigures.Count == 0)
                {
                    break;
                }
            }

            hadCrossings = this.AddSegments(attribute, segmentsFigures, lineStart, lineEnd, resultList, patternLength);
            // The origin moves by the step vector and OriginY by the step length, both signed by
            // the direction, so a reverse pass retraces the same spacing.
            originX += direction * attribute.GetStep().GetX();
            originY += direction * attribute.GetStep().GetY();
            attribute.SetOriginY(attribute.GetOriginY() + direction * attribute.GetStepLength());

            if (stopOnFirst && resultList.Count > 0)
            {
                shiftWasMade = false;
                return resultList.ToArray();
            }

            ThrowIfCancelled();
        }

        // The reverse pass is requested when crossings began on the very first line, so the base
        // line sat inside the boundary, or when the budget ran out. If crossings first appear at
        // iteration 3, firstContinuedIteration is 4 and no reverse pass is asked for unless the
        // loop ran to the end.
        shiftWasMade = firstContinuedIteration == 1 || iteration == attribute.GetIterations();
        return resultList.ToArray();
    }

    /// <summary>
    /// Returns whether this line crossed the boundary at all, which drives the stop and reverse
    /// logic of the scan. It also expands each entering/leaving pair of crossings into dash nodes.
    /// </summary>
    private bool AddSegments(HatchEntityConverter2.ScanParameters attribute, List<Vector3D2> crossings, Vector3D2 lineStart, Vector3D2 lineEnd, List<NodeBase5> resultList, double patternLength)
    {
        bool found = false;
        if (crossings.Count > 0)
        {
            found = true;
            // The start shifted by the leading-gap offset is computed once per line and shared by
            // every interval on it, so dashes on separate intervals keep one phase along the line.
            var shiftedStart = HatchEntityConverter2.OffsetPoint(lineStart.GetX(), lineStart.GetY(), lineEnd.GetX(), lineEnd.GetY(), attribute.GetOffset());
            for (int i = 0; i < crossings.Count - 1; i += 2)
            {
                resultList.AddRange(this.CreateSegmentNodes(attribute, attribute.GetIsClosed(), lineStart, lineEnd, crossings[i], crossings[i + 1], patternLength, shiftedStart));
                ThrowIfCancelled();
            }
        }

        return found;
    }

    /// <summary>
    /// A lazy iterator: GenerateHatchLines runs only when AddRange enumerates it, and it turns one
    /// inside interval into dash endpoints. Empty output yields nothing.
    /// </summary>
    private IEnumerable<NodeBase5> CreateSegmentNodes(HatchEntityConverter2.ScanParameters attribute, bool isClosed, Vector3D2 lineStart, Vector3D2 lineEnd, Vector3D2 segmentStart, Vector3D2 segmentEnd, double patternLength, Vector3D2 shiftedStart)
    {
        var points = HatchEntityConverter2.GenerateHatchLines(
            lineStart,
            lineEnd,
            segmentStart,
            segmentEnd,
            attribute.GetDashLengths(),
            patternLength,
            attribute.GetOffset(),
            shiftedStart,
            GetCancellation());
        if (points.Count <= 0)
        {
            yield break;
        }

        // A closed, non-solid hatch draws the whole interval as one path whose pen carries the
        // dash pattern. Otherwise every endpoint pair becomes its own line node.
        if (isClosed && GetHatchStyle() != FillMode.Solid)
        {
            yield return this.CreateDashedPath(attribute.GetTransform(), points, attribute.GetContext(), attribute.GetProjection(), attribute.GetDashLengths(), GetQuality());
            yield break;
        }

        foreach (var node in this.PathAccumulation(attribute.GetTransform(), attribute.GetProjection(), points))
        {
            yield return node;
        }
    }

    /// <summary>
    /// Draws one straight line across the dash points and lets the pen's dash pattern and offset
    /// reproduce the dashes. Dash and gap lengths are converted into output units when the
    /// projection changes lengths.
    /// </summary>
    private ShapeGroup CreateDashedPath(Transform2 pathMatrix, List<Vector3D2> points, TransformEntry context, Matrix4 inverseMatrix, double[] dashLengths, RasterizationQualityValue quality)
    {
        var group = new ShapeGroup();
        group.SetPen(DashPatternHelper.CreatePenForLine(context));
        var path = new PathGeometry3();
        group.AddChild(path);

        bool isScaled = false;
        float segmentLength = 0f;
        // Comparing the first segment's length with and without inverseMatrix shows whether the
        // projection scales distances; a difference above 0.0001 marks the output as scaled.
        if (points.Count > 1)
        {
            var start = HatchEntityConverter2.TransformPoint(points[0], pathMatrix, inverseMatrix, quality);
            var next = HatchEntityConverter2.TransformPoint(points[1], pathMatrix, inverseMatrix, quality);
            segmentLength = (float)Point3D.Distance(new Point3D(start), new Point3D(next));
            var rawStart = HatchEntityConverter2.TransformPoint(points[0], pathMatrix, null, quality);
            var rawNext = HatchEntityConverter2.TransformPoint(points[1], pathMatrix, null, quality);
            if (Math.Abs((float)Point3D.Distance(new Point3D(rawStart), new Point3D(rawNext)) - segmentLength) > 0.0001f)
            {
                isScaled = true;
            }
        }

        float dash = (float)dashLengths[0];
        float gap = (float)dashLengths[1];
        // In scaled output, the first segment whose unprojected length equals the dash, and the
        // first equal to the gap, give their projected lengths; a 0.5 dash drawn at double scale
        // becomes 1.0.
        if (isScaled)
        {
            bool dashFound = false;
            bool gapFound = false;
            for (int i = 0; i < points.Count - 1; i++)
            {
                var p1 = HatchEntityConverter2.TransformPoint(points[i], pathMatrix, inverseMatrix, quality);
                var p2 = HatchEntityConverter2.TransformPoint(points[i + 1], pathMatrix, inverseMatrix, quality);
                var raw1 = HatchEntityConverter2.TransformPoint(points[i], pathMatrix, null, quality);
                var raw2 = HatchEntityConverter2.TransformPoint(points[i + 1], pathMatrix, null, quality);
                double length = Point3D.Distance(new Point3D(p1), new Point3D(p2));
                double rawLength = Point3D.Distance(new Point3D(raw1), new Point3D(raw2));
                if (Math.Abs(rawLength - dash) < 0.0001f && !dashFound)
                {
                    dash = (float)length;
                    dashFound = true;
                }

                if (Math.Abs(rawLength - gap) < 0.0001f && !gapFound)
                {
                    gap = (float)length;
                    gapFound = true;
                }

                if (dashFound && gapFound)
                {
                    break;
                }
            }
        }

        // A dash pattern is applied only when there are more than two points, so a single dash is
        // drawn as a plain line.
        if (points.Count > 2)
        {
            group.GetPen().SetDashPattern(new float[] { dash, gap });
        }

        if (dash > 0f)
        {
            var firstPoint = new Vector3D2(points[0].GetX(), points[0].GetY());
            // The point list is sorted in place by X then Y, so the caller's list is reordered;
            // the first point is copied beforehand to remember the original starting end.
            points.Sort(HatchEntityConverter2.CompareByXThenY);
            // For vertical runs, where the first two sorted points share X, the line is drawn from
            // whichever end lies nearer the original first point, and the dash phase is measured
            // from that end's segment.
            if (Math.Abs(points[0].GetX() - points[1].GetX()) < 0.0001f)
            {
                if (Math.Abs(firstPoint.GetY() - points[0].GetY()) > Math.Abs(firstPoint.GetY() - points[points.Count - 1].GetY()))
                {
                    path.AddLine(
                        HatchEntityConverter2.TransformPoint(points[points.Count - 1], pathMatrix, inverseMatrix, quality),
                        HatchEntityConverter2.TransformPoint(points[0], pathMatrix, inverseMatrix, quality));
                    var last = HatchEntityConverter2.TransformPoint(points[points.Count - 1], pathMatrix, inverseMatrix, quality);
                    var beforeLast = HatchEntityConverter2.TransformPoint(points[points.Count - 2], pathMatrix, inverseMatrix, quality);
                    segmentLength = (float)Point3D.Distance(new Point3D(last), new Point3D(beforeLast));
                    // The dash offset is the dash length minus the clipped end segment; a 0.5 dash
                    // with a 0.3 end piece gives 0.2, so the pattern starts 0.2 into the dash and
                    // the first visible dash is 0.3 long.
                    group.GetPen().SetDashOffset(dash - segmentLength);
                }
                else
                {
                    path.AddLine(
                        HatchEntityConverter2.TransformPoint(points[0], pathMatrix, inverseMatrix, quality),
                        HatchEntityConverter2.TransformPoint(points[points.Count - 1], pathMatrix, inverseMatrix, quality));
                    var first = HatchEntityConverter2.TransformPoint(points[0], pathMatrix, inverseMatrix, quality);
                    var second = HatchEntityConverter2.TransformPoint(points[1], pathMatrix, inverseMatrix, quality);
                    segmentLength = (float)Point3D.Distance(new Point3D(first), new Point3D(second));
                    group.GetPen().SetDashOffset(dash - segmentLength);
                }
            }
            else
            {
                path.AddLine(
                    HatchEntityConverter2.TransformPoint(points[0], pathMatrix, inverseMatrix, quality),
                    HatchEntityConverter2.TransformPoint(points[points.Count - 1], pathMatrix, inverseMatrix, quality));
                // The non-vertical case uses the length between the first two points taken before
                // sorting, or 0 when there was only one point.
                group.GetPen().SetDashOffset(dash - segmentLength);
            }
        }

        return group;
    }

    /// <summary>
    /// Colors are read only when the hatch string matches a resource string and there are exactly
    /// two reserved entries. Each entry with a value in Attribute421 becomes a color with alpha
    /// forced to 255, and missing values stay null. Any other hatch string returns null instead of
    /// an array.
    /// </summary>
    internal static ArgbColor3[] ExtractColors(CadHatch hatch)
    {
        ArgbColor3 firstColor = null;
        ArgbColor3 secondColor = null;
        if (hatch.HatchString == ResourceStrings2.GetString(-923319216))
        {
            if (hatch.ReservedForFutureValues.Count == 2)
            {
                if (hatch.ReservedForFutureValues[0].Attribute421.HasValue)
                {
                    firstColor = new ArgbColor3(hatch.ReservedForFutureValues[0].Attribute421.Value);
                    firstColor = new ArgbColor3(255, firstColor);
                }

                if (hatch.ReservedForFutureValues[1].Attribute421.HasValue)
                {
                    secondColor = new ArgbColor3(hatch.ReservedForFutureValues[1].Attribute421.Value);
                    secondColor = new ArgbColor3(255, secondColor);
                }
            }

            return new ArgbColor3[] { firstColor, secondColor };
        }

        return null;
    }

    /// <summary>
    /// Shared cancellation check used inside the dashed scan loops, so a cancelled token surfaces
    /// as OperationCanceledException and is rethrown by BuildDashedLines.
    /// </summary>
    internal void ThrowIfCancelled()
    {
        GetCancellation().ThrowIfCancellationRequested();
    }
}
