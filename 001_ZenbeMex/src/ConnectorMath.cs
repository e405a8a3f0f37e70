/*
 * Joins, trims and extends paths made of quadratic Bézier segments (start, control and end points)
 * against point lists and against each other. ComputeExtension cuts a path where the line through
 * a point list's first or last two points crosses it, and moves that end of the list onto the
 * crossing; when nothing is crossed, it meets the path's end tangent instead. CreateConnector
 * walks two paths from facing ends to the first crossing and splits both there; otherwise it
 * records where their end tangents meet. Crossings come from polynomial roots, with only roots in
 * [0,1] counting, and splits follow de Casteljau's construction.
 */
using System;
using System.Drawing;

internal static class ConnectorMath
{
    /// <summary>
    /// Needs at least two points in each list. A near miss is snapped first. Then the line through
    /// second's last two points is intersected with the line through first's first two, and on
    /// success both endpoints move to the crossing.
    /// </summary>
    internal static void JoinEndpoints(FirstDeclaration first, FirstDeclaration second)
    {
        int count = second.GetPoints().GetCount();

        if (first.GetPoints().GetCount() > 1 && count > 1)
        {
            if (GeometryUtil.ArePointsClose(second.GetPoints()[count - 1], first.GetPoints()[0]))
            {
                second.GetPoints()[count - 1] = first.GetPoints()[0];
            }
            var secondLine = new Line2D(second.GetPoints()[count - 2], second.GetPoints()[count - 1]);
            var firstLine = new Line2D(first.GetPoints()[0], first.GetPoints()[1]);
            var intersection = new PointF[1] { PointF.Empty };
            if (Line2D.Intersect(secondLine, firstLine, intersection, true))
            {
                second.GetPoints()[count - 1] = intersection[0]; first.GetPoints()[0] = intersection[0];
            }
        }
    }

    /// <summary>
    /// With fewer than two points the input path itself is returned. Otherwise the result holds the
    /// path up to the crossing, or every visited segment when ExtendToPath has to move the end
    /// instead.
    /// </summary>
    internal static PathData ComputeExtension(FirstDeclaration declaration, PathData path, bool atStart)
    {
        if (declaration.GetPoints().GetCount() < 2) return path;
        var result = new PathData();
        PointF first, second;
        if (atStart)
        {
            first = declaration.GetPoints()[0];
            second = declaration.GetPoints()[1];
        }
        else
        {
            first = declaration.GetPoints()[declaration.GetPoints().GetCount() - 2];
            second = declaration.GetPoints()[declaration.GetPoints().GetCount() - 1];
        }
        var line = new PointF[] { first, second };
        if (!TryClipToPath(declaration, path, atStart, line, result))
        {
            ExtendToPath(declaration, path, atStart, line);
        }
        return result;
    }

    /// <summary>
    /// Intersects the declaration's end line with the last segment's control-to-end line (atStart)
    /// or the first segment's control-to-start line, then limits the result through
    /// IntersectExtension.
    /// </summary>
    private static void ExtendToPath(FirstDeclaration declaration, PathData path, bool atStart, PointF[] line)
    {
        var declarationLine = new Line2D(line[0], line[1]);
        Line2D pathLine = atStart ? new Line2D(path.GetControlPoint(path.GetSegmentCount() - 1), path.GetEndPoint(path.GetSegmentCount() - 1)) : new Line2D(path.GetControlPoint(0), path.GetStartPoint(0));
        var intersection = new PointF[] { PointF.Empty };
        Line2D.Intersect(declarationLine, pathLine, intersection);
        intersection[0] = IntersectExtension(path, atStart, line, intersection[0]);
        if (atStart) declaration.GetPoints()[0] = intersection[0];
        else declaration.GetPoints()[declaration.GetPoints().GetCount() - 1] = intersection[0];
    }

    /// <summary>
    /// Keeps point when it lies within the path's extension length of the relevant path end.
    /// Otherwise it returns the point that far along line from line[0] (atStart) or line[1],
    /// negated when point has a smaller X than that origin. Example: length 5 and a gap of 12 give
    /// a point 5 units from the origin.
    /// </summary>
    internal static PointF IntersectExtension(PathData path, bool atStart, PointF[] line, PointF point)
    {
        float distance;
        PointF[] result;
        var extensionLength = path.GetExtensionLength();
        PointF endPoint = atStart ? path.GetEndPoint(path.GetSegmentCount() - 1) : path.GetStartPoint(0);
        var gap = GeometryUtil.GetDistance(point, endPoint);
        distance = extensionLength;
        if (gap <= distance) return point;
        var extension = new Line2D(line[0], line[1]);
        if (point.X < (atStart ? line[0].X : line[1].X)) distance *= -1f;
        result = new PointF[] { PointF.Empty };
        extension.GetPointAtDistance(atStart ? line[0] : line[1], distance, result);
        return result[0];
    }

    /// <summary>
    /// Walks from the first segment (atStart) or the last, adding each uncrossed segment whole to
    /// result; at the first crossed segment ApplyClip adds the cut piece.
    /// </summary>
    private static bool TryClipToPath(FirstDeclaration declaration, PathData path, bool atStart, PointF[] line, PathData result)
    {
        var index = atStart ? 0 : path.GetSegmentCount() - 1;
        while (atStart ? index < path.GetSegmentCount() : index > -1)
        {
            var state = IntersectLineWithSegment(line[0], line[1], path, index);
            // BuildPathState flags a state true only when some root lies in [0,1]; the inside
            // flags are not checked, so the line acts as infinite.
            if (state.GetIsClosed())
            {
                ApplyClip(atStart, path, index, state, declaration, result);
                return true;
            }
            result.AddSegment(path, index);
            index += atStart ? 1 : -1;
        }
        return false;
    }

    /// <summary>
    /// Uses the first crossing. The declaration end moves onto it, and result gets the segment's
    /// piece before the crossing (atStart) or after it.
    /// </summary>
    private static void ApplyClip(bool atStart, PathData path, int index, PathState state, FirstDeclaration declaration, PathData result)
    {
        var point = state.GetPoints()[0];
        var parameter = state.GetWeights()[0];
        if (atStart)
        {
            declaration.GetPoints()[0] = point;
            AddSegmentHead(path, index, result, parameter);
        }
        else
        {
            declaration.GetPoints()[declaration.GetPoints().GetCount() - 1] = point;
            AddSegmentTail(path, index, result, parameter);
        }
    }

    /// <summary>
    /// The forward flags are always set opposite to each other. JoinByTangents runs only when
    /// TryJoinPaths finds no crossing.
    /// </summary>
    internal static Connector CreateConnector(PathData first, PathData second, bool reversed)
    {
        var connector = new Connector();
        connector.SetFirstForward(reversed);
        connector.SetSecondForward(!reversed);
        connector.SetFirstPath(new PathData());
        connector.SetSecondPath(new PathData());
        if (!TryJoinPaths(first, second, connector.GetFirstPath(), connector.GetSecondPath(), reversed))
        {
            JoinByTangents(first, second, reversed, connector);
        }
        return connector;
    }

    /// <summary>
    /// Tangents are intersected only when the facing ends (first's start if reversed, else its end;
    /// second's opposite end) are not already coincident. A joint is recorded only when the result
    /// differs from PointF.Empty, which is also the value left when the ends coincide.
    /// </summary>
    private static void JoinByTangents(PathData first, PathData second, bool reversed, Connector connector)
    {
        var joint = new PointF[] { PointF.Empty };
        if (!GeometryUtil.AreClose(GeometryUtil.GetDistance(reversed ? first.GetStartPoint(0) : first.GetEndPoint(first.GetSegmentCount() - 1), !reversed ? second.GetStartPoint(0) : second.GetEndPoint(second.GetSegmentCount() - 1)), 0f))
        {
            var firstTangent = GetEndTangent(first, reversed);
            var secondTangent = GetEndTangent(second, !reversed);
            Line2D.Intersect(firstTangent, secondTangent, joint);
        }
        if (joint[0] != PointF.Empty)
        {
            connector.SetHasJoint(true);
            connector.SetJointPoint(joint[0]);
        }

    }

    private static Line2D GetEndTangent(PathData path, bool atStart)
    {
        var points = GetEndpoints(path, atStart);
        return new Line2D(points[0], points[1]);
    }

    /// <summary>
    /// Returns the control point, then the endpoint, so the line runs toward that path end.
    /// </summary>
    internal static PointF[] GetEndpoints(PathData path, bool atStart)
    {
        if (!atStart) return new PointF[] { path.GetControlPoint(path.GetSegmentCount() - 1), path.GetEndPoint(path.GetSegmentCount() - 1) };
        return new PointF[] { path.GetControlPoint(0), path.GetStartPoint(0) };
    }

    /// <summary>
    /// For each first segment, in descending order if reversed and ascending otherwise, the second
    /// path is walked the opposite way with secondResult refilled from empty. On the first crossing
    /// pair both are split and true is returned: firstResult then holds earlier first segments
    /// whole, and secondResult holds the second segments tested against the crossing one. This
    /// costs up to one test per segment pair.
    /// </summary>
    private static bool TryJoinPaths(PathData first, PathData second, PathData firstResult, PathData secondResult, bool reversed)
    {
        var firstIndex = reversed ? first.GetSegmentCount() - 1 : 0;
        while (reversed ? firstIndex > -1 : firstIndex < first.GetSegmentCount())
        {
            secondResult.Clear();
            var secondIndex = !reversed ? second.GetSegmentCount() - 1 : 0;
            while (!reversed ? secondIndex > -1 : secondIndex < second.GetSegmentCount())
            {
                SegmentIntersection intersection = IntersectSegments(first, firstIndex, second, secondIndex);
                if (intersection.HasIntersection())
                {
                    SplitAtIntersection(first, firstIndex, second, secondIndex, firstResult, secondResult, reversed, intersection);
                    return true;
                }
                secondResult.AddSegment(second, secondIndex);
                secondIndex += !reversed ? -1 : 1;
            }
            firstResult.AddSegment(first, firstIndex);
            firstIndex += reversed ? -1 : 1;
        }
        return false;
    }

    /// <summary>
    /// Picks the largest first-path parameter when reversed, else the smallest; the &lt;= test
    /// makes a later equal entry win. Example: 0.7, 0.2, 0.5 give index 1 when not reversed and
    /// index 0 when reversed. When not reversed, the first path keeps its head and the second its
    /// tail; the roles swap when reversed.
    /// </summary>
    private static void SplitAtIntersection(PathData first, int firstIndex, PathData second, int secondIndex, PathData firstResult, PathData secondResult, bool reversed, SegmentIntersection intersection)
    {
        var best = reversed ? float.MinValue : float.MaxValue;
        var bestIndex = 0;


        for (int i = 0; i < intersection.GetFirstParameters().GetCount(); i++)
        {
            if (reversed && intersection.GetFirstParameters()[i] > best || !reversed && intersection.GetFirstParameters()[i] <= best)
            {
                best = intersection.GetFirstParameters()[i];
                bestIndex = i;
            }
        }

        var firstParameter = intersection.GetFirstParameters()[bestIndex]; var secondParameter = intersection.GetSecondParameters()[bestIndex];
        if (!reversed)
        {
            AddSegmentHead(first, firstIndex, firstResult, firstParameter);
            AddSegmentTail(second, secondIndex, secondResult, secondParameter);
        }
        else
        {
            AddSegmentTail(first, firstIndex, firstResult, firstParameter);
            AddSegmentHead(second, secondIndex, secondResult, secondParameter);
        }
    }




    /// <summary>
    /// Does nothing below two segments. For neighbours that cross, head and tail pieces are
    /// inserted at their indices from the first reported parameters, and each end point is then set
    /// to the next start so the path has no gaps.
    /// </summary>
    internal static void NormalizePoints(PathData path)
    {
        if (path.GetSegmentCount() < 2) return;
        for (var index = 0; index < path.GetSegmentCount() - 1; index++)
        {
            var intersection = IntersectSegments(path, index, path, index + 1);
            if (intersection.HasIntersection())
            {
                InsertSegmentHead(path, index, path, index, intersection.GetFirstParameters()[0]);
                InsertSegmentTail(path, index + 1, path, index + 1, intersection.GetSecondParameters()[0]);
            }
            path.SetEndPoint(index, path.GetStartPoint(index + 1));
        }
    }

    /// <summary>
    /// Solves for parameters t on the second segment first, then s on the first; no surviving t
    /// gives an empty result.
    /// </summary>
    private static SegmentIntersection IntersectSegments(PathData first, int firstIndex, PathData second, int secondIndex)
    {
        var secondParameters = ParameterList2.Create();
        var firstParameters = ParameterList2.Create();
        var firstCurve = new BezierCurve2(first, firstIndex);
        var secondCurve = new BezierCurve2(second, secondIndex);
        FindSecondParameters(firstCurve, secondCurve, secondParameters);
        FindFirstParameters(firstCurve, secondCurve, secondParameters, firstParameters);
        if (secondParameters.GetCount() == 0) return SegmentIntersection.CreateEmpty();
        return new SegmentIntersection(true, secondParameters.GetCount(), firstParameters, secondParameters);
    }

    /// <summary>
    /// For each t, solves first's x equation against second's x at t, and keeps the first root in
    /// [0,1]. A t with no such root adds nothing.
    /// </summary>
    private static void FindFirstParameters(BezierCurve2 first, BezierCurve2 second, ParameterList2 secondParameters, ParameterList2 firstParameters)
    {
        var a1 = first.GetQuadraticCoefficient(); var b1 = first.GetLinearCoefficient(); var c1 = first.GetConstantCoefficient();
        var a2 = second.GetQuadraticCoefficient(); var b2 = second.GetLinearCoefficient(); var c2 = second.GetConstantCoefficient();
        for (int i = 0; i < secondParameters.GetCount(); i++)
        {
            var t = secondParameters[i];
            var solver = new PolynomialSolver(-a1.X, -b1.X, -c1.X + c2.X + b2.X * t + a2.X * t * t);
            foreach (var root in solver.Solve())
            {
                var s = (float)root;
                if ((s < 0f) || (s > 1f)) continue;
                firstParameters.Add(s);
                break;
            }
        }
    }

    /// <summary>
    /// With the first segment written as a1 s² + b1 s + c1 and the second as a2 t² + b2 t + c2,
    /// equating them gives two coordinate equations. Cross products with a1 and b1 eliminate s,
    /// leaving a quartic in t whose coefficients are passed highest power first. Its roots are only
    /// candidates.
    /// </summary>
    private static void FindSecondParameters(BezierCurve2 first, BezierCurve2 second, ParameterList2 secondParameters)
    {
        double a2CrossA1, b2CrossA1, cDiffA1, a1CrossB1, a2CrossB1, b2CrossB1, cDiffB1;
        var a1 = first.GetQuadraticCoefficient(); var b1 = first.GetLinearCoefficient(); var c1 = first.GetConstantCoefficient();
        var a2 = second.GetQuadraticCoefficient(); var b2 = second.GetLinearCoefficient(); var c2 = second.GetConstantCoefficient();
        a1CrossB1 = a1.X * b1.Y - b1.X * a1.Y;
        a2CrossB1 = a2.X * b1.Y - b1.X * a2.Y;
        b2CrossB1 = b2.X * b1.Y - b1.X * b2.Y;
        cDiffB1 = (b1.X * (c1.Y - c2.Y)) + (b1.Y * (-c1.X + c2.X));

        a2CrossA1 = a2.X * a1.Y - a1.X * a2.Y;
        b2CrossA1 = b2.X * a1.Y - a1.X * b2.Y;
        cDiffA1 = (a1.X * (c1.Y - c2.Y)) + (a1.Y * (-c1.X + c2.X));
        var solver = new PolynomialSolver(-a2CrossA1 * a2CrossA1, -2 * a2CrossA1 * b2CrossA1, a1CrossB1 * a2CrossB1 - b2CrossA1 * b2CrossA1 - (2 * a2CrossA1 * cDiffA1), (a1CrossB1 * b2CrossB1) - (2 * b2CrossA1 * cDiffA1), a1CrossB1 * cDiffB1 - (cDiffA1 * cDiffA1));
        var roots = solver.Solve();
        FilterCandidates(first, second, roots, secondParameters);
    }

    /// <summary>
    /// Keeps a t in [0,1] only when the x and y equations for s share a root in [0,1] within
    /// 0.0001. Example: x roots 0.3 and 1.4 with y root 0.30005 accept t, while a y root of 0.31
    /// rejects it. Each t is added at most once.
    /// </summary>
    private static void FilterCandidates(BezierCurve2 first, BezierCurve2 second, double[] roots, ParameterList2 secondParameters)
    {
        double t;
        int i, j;
        var a1 = first.GetQuadraticCoefficient(); var b1 = first.GetLinearCoefficient(); var c1 = first.GetConstantCoefficient();
        var a2 = second.GetQuadraticCoefficient(); var b2 = second.GetLinearCoefficient(); var c2 = second.GetConstantCoefficient();
        for (i = 0; i < roots.Length; i++)
        {
            t = roots[i];
            if ((t < 0) || (t > 1)) continue;

            var xSolver = new PolynomialSolver(-a1.X, -b1.X, -c1.X + c2.X + t * b2.X + t * t * a2.X);
            var xRoots = xSolver.Solve();
            var ySolver = new PolynomialSolver(-a1.Y, -b1.Y, -c1.Y + c2.Y + t * b2.Y + t * t * a2.Y);
            var yRoots = ySolver.Solve();
            if (xRoots.Length == 0 || yRoots.Length == 0) continue;
            for (j = 0; j < xRoots.Length; j++)
            {
                if (TryMatchRoot(xRoots[j], yRoots, secondParameters, t)) break;
            }
        }
    }

    private static bool TryMatchRoot(double root, double[] candidates, ParameterList2 parameters, double parameter)
    {
        if ((0 > root) || (root > 1)) return false;
        bool matched = false;
        for (int i = 0; i < candidates.Length; i++)
        {
            if (Math.Abs(root - candidates[i]) >= 0.0001)
                continue;
            parameters.Add((float)parameter);
            matched = true;
            break;
        }
        return matched;
    }

    private static PathState IntersectLineWithSegment(PointF start, PointF end, PathData path, int index)
    {
        var curve = new BezierCurve2(path, index);
        // Close Y values are treated as horizontal, so the slope below never divides by a
        // near-zero Y difference.
        var horizontal = GeometryUtil.AreClose(end.Y, start.Y);
        var roots = SolveLineIntersection(start, end, curve, horizontal);
        return BuildPathState(start, end, curve, roots, horizontal);
    }

    /// <summary>
    /// For a horizontal line, solves y(t) = start.Y. Otherwise a point on the line has x = start.X
    /// + slope·(y − start.Y) with slope = dx/dy, and substituting the curve gives (slope·a.Y −
    /// a.X)t² + (slope·b.Y − b.X)t + slope·(c.Y − start.Y) + start.X − c.X = 0.
    /// </summary>
    private static double[] SolveLineIntersection(PointF start, PointF end, BezierCurve2 curve, bool horizontal)
    {

        if (horizontal)
        {
            var coefficient = curve.GetQuadraticCoefficient();
            double a = coefficient.Y;
            coefficient = curve.GetLinearCoefficient();
            double b = coefficient.Y;
            coefficient = curve.GetConstantCoefficient();
            var roots = new PolynomialSolver(a, b, coefficient.Y - start.Y).Solve();
            return roots;
        }
        else
        {
            float slope = (end.X - start.X) / (end.Y - start.Y);
            var a = curve.GetQuadraticCoefficient();
            var b = curve.GetLinearCoefficient();
            var c = curve.GetConstantCoefficient();
            double quadratic = slope * a.Y - a.X;
            double linear = slope * b.Y - b.X;
            float constant = (slope * c.Y) - slope * start.Y + start.X;
            var roots = new PolynomialSolver(quadratic, linear, constant - c.X).Solve();
            return roots;
        }
    }

    /// <summary>
    /// The two-entry arrays match the two roots a quadratic can have. Each root in [0,1] stores its
    /// parameter, its curve point and whether the crossing lies strictly between the line's ends.
    /// </summary>
    private static PathState BuildPathState(PointF start, PointF end, BezierCurve2 curve, double[] roots, bool horizontal)
    {
        var rootCount = roots.Length;
        if (rootCount == 0) return PathState.CreateEmpty();
        bool firstInside = false, secondInside = false;
        var found = 0;
        var points = new[] { PointF.Empty, PointF.Empty };
        var parameters = new float[2];
        for (int i = 0; i < rootCount; i++)
        {
            var parameter = (float)roots[i];
            if ((parameter < 0) || (parameter > 1)) continue;
            found++;
            parameters[found - 1] = parameter;
            float lineParameter = GetLineParameter(parameter, start, end, curve, horizontal);
            bool inside;
            inside = (lineParameter > 0) && (lineParameter < 1);
            if (found == 1)
                firstInside = inside;
            else
                secondInside = inside;
            points[found - 1] = curve.GetPoint(parameter);
        }
        if (found == 0) return PathState.CreateEmpty();
        return new PathState(true, firstInside, secondInside, found, points, parameters);
    }

    /// <summary>
    /// Gives 0 at start and 1 at end, measured on X for horizontal lines and on Y otherwise.
    /// Example: start (0,0), end (0,10) and a curve point at Y 5 give 0.5.
    /// </summary>
    private static float GetLineParameter(float parameter, PointF start, PointF end, BezierCurve2 curve, bool horizontal)
    {
        float lineEnd = horizontal ? end.X : end.Y;
        float lineStart = horizontal ? start.X : start.Y;
        var point = curve.GetPoint(parameter);
        return (((horizontal ? point.X : point.Y) - lineStart) / (lineEnd - lineStart));
    }

    private static void AddSegmentHead(PathData source, int index, PathData target, float parameter)
    {
        InsertSegmentHead(source, index, target, target.GetSegmentCount(), parameter);
    }

    /// <summary>
    /// Keeps the part from the segment start to parameter. The new control lies parameter times the
    /// start-to-control length along that tangent, and the new end is the curve point. At 0 or 1
    /// the segment is copied whole.
    /// </summary>
    private static void InsertSegmentHead(PathData source, int index, PathData target, int targetIndex, float parameter)
    {
        var start = source.GetStartPoint(index); PointF control, newControl, end;
        if (IsInterior(parameter))
        {
            control = source.GetControlPoint(index);
            var tangent = new Line2D(start, control);
            var length = GeometryUtil.GetDistance(start, control);
            newControl = ScaleControlPoint(tangent, source, index, parameter, length, true);
            end = EvaluateSegment(source, index, parameter);
        }
        else
        {
            newControl = source.GetControlPoint(index);
            end = source.GetEndPoint(index);
        }
        target.InsertSegment(targetIndex, start, newControl, end);
    }

    private static void AddSegmentTail(PathData source, int index, PathData target, float parameter)
    {
        InsertSegmentTail(source, index, target, target.GetSegmentCount(), parameter);
    }

    /// <summary>
    /// Keeps the part from parameter to the segment end. It starts at the curve point, and its
    /// control moves from the old control toward the end by parameter times their distance.
    /// </summary>
    private static void InsertSegmentTail(PathData source, int index, PathData target, int targetIndex, float parameter)
    {
        var end = source.GetEndPoint(index); PointF start, newControl;
        if (IsInterior(parameter))
        {
            start = EvaluateSegment(source, index, parameter);
            var control = source.GetControlPoint(index);
            var tangent = new Line2D(control, end);
            var length = GeometryUtil.GetDistance(control, end);
            newControl = ScaleControlPoint(tangent, source, index, parameter, length, false);
        }
        else
        {
            start = source.GetStartPoint(index);
            newControl = source.GetControlPoint(index);
        }
        target.InsertSegment(targetIndex, start, newControl, end);
    }

    /// <summary>
    /// Throws InvalidOperationException outside [0,1]; exact 0 and 1 are not interior.
    /// </summary>
    private static bool IsInterior(float parameter)
    {
        if (parameter < 0f || parameter > 1f) throw new InvalidOperationException();
        return (parameter != 0f && parameter != 1f);
    }

    private static PointF EvaluateSegment(PathData path, int index, float parameter)
    {
        var curve = new BezierCurve2(path, index);
        return curve.GetPoint(parameter);
    }

    /// <summary>
    /// The sign is +1 when the far point has the larger X on a horizontal tangent, or the larger Y
    /// otherwise. Example: head, start (0,0), control (0,-4), parameter 0.25 give a distance of -1.
    /// </summary>
    private static PointF ScaleControlPoint(Line2D tangent, PathData path, int index, float parameter, float length, bool head)
    {
        var start = path.GetStartPoint(index); var control = path.GetControlPoint(index); var end = path.GetEndPoint(index);
        bool increasing;
        if (tangent.GetSlope() == 0f && !tangent.IsVertical())
            increasing = head ? control.X > start.X : end.X > control.X;
        else
            increasing = head ? control.Y > start.Y : end.Y > control.Y;
        var result = new PointF[] { PointF.Empty };
        var direction = -1f;
        if (increasing) direction = 1f;
        tangent.GetPointAtDistance(head ? start : control, direction * parameter * length, result);
        return result[0];
    }
}
